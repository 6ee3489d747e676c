/*
 * Dialog for editing six server flags held on the main window. Each time it is shown, the window's
 * current flags are copied into the checkboxes, so reopening discards unsaved ticks. Ok sends all
 * six checkbox states back through SetSettings in one call and closes. Cancel only hides the form
 * and leaves the window's flags untouched.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RemoteAdmin
{
	public class ServerSettingsModalDialog : Form
	{
	    MainWindow myMainWindow;
	    public ServerSettingsModalDialog(MainWindow aForm)
	    {
	        InitializeComponent();
	        myMainWindow = aForm;
	        // Refreshing on Shown rather than in the constructor means each display reads the
	        // flags as they are at that moment.
	        this.Shown += new EventHandler(OnMyShow);
	    }
	    
	    void OnMyShow(object sender, EventArgs e)
	    {
	        myAllowSpectating.Checked = myMainWindow.myAllowSpectatingFlag;
	        myAllowFreeSpectating.Checked = myMainWindow.myAllowFreeSpectatingFlag;
	        myLockSpectatingTeam0.Checked = myMainWindow.myLockedSpectatorTeams0;
	        myLockSpectatingTeam1.Checked = myMainWindow.myLockedSpectatorTeams1;
	        myMatchMode.Checked = myMainWindow.myMatchModeFlag;
            myLockTeams.Checked = myMainWindow.myTeamsAreLockedFlag;
	    }

        void cancel_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        void ok_Click(object sender, EventArgs e)
        {
            // Argument order must match SetSettings: spectating, free spectating, the two team
            // locks, match mode, then team lock.
            myMainWindow.SetSettings(
                myAllowSpectating.Checked,
                myAllowFreeSpectating.Checked,
                myLockSpectatingTeam0.Checked,
                myLockSpectatingTeam1.Checked,
                myMatchMode.Checked,
                myLockTeams.Checked);
            Close();
        }
	    

        
		private void InitializeComponent()
		{
            this.myAllowSpectating = new System.Windows.Forms.CheckBox();
            this.myAllowFreeSpectating = new System.Windows.Forms.CheckBox();
            this.myLockSpectatingTeam0 = new System.Windows.Forms.CheckBox();
            this.myLockSpectatingTeam1 = new System.Windows.Forms.CheckBox();
            this.myMatchMode = new System.Windows.Forms.CheckBox();
            this.myLockTeams = new System.Windows.Forms.CheckBox();
            this.ok = new System.Windows.Forms.Button();
            this.cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // myAllowSpectating
            // 
            this.myAllowSpectating.AutoSize = true;
            this.myAllowSpectating.Location = new System.Drawing.Point(12, 9);
            this.myAllowSpectating.Name = "myAllowSpectating";
            this.myAllowSpectating.Size = new System.Drawing.Size(103, 17);
            this.myAllowSpectating.TabIndex = 1;
            this.myAllowSpectating.Text = "Allow spectating";
            this.myAllowSpectating.UseVisualStyleBackColor = true;
            // 
            // myAllowFreeSpectating
            // 
            this.myAllowFreeSpectating.AutoSize = true;
            this.myAllowFreeSpectating.Location = new System.Drawing.Point(12, 32);
            this.myAllowFreeSpectating.Name = "myAllowFreeSpectating";
            this.myAllowFreeSpectating.Size = new System.Drawing.Size(126, 17);
            this.myAllowFreeSpectating.TabIndex = 2;
            this.myAllowFreeSpectating.Text = "Alllow free spectating";
            this.myAllowFreeSpectating.UseVisualStyleBackColor = true;
            // 
            // myLockSpectatingTeam0
            // 
            this.myLockSpectatingTeam0.AutoSize = true;
            this.myLockSpectatingTeam0.Location = new System.Drawing.Point(12, 55);
            this.myLockSpectatingTeam0.Name = "myLockSpectatingTeam0";
            this.myLockSpectatingTeam0.Size = new System.Drawing.Size(152, 17);
            this.myLockSpectatingTeam0.TabIndex = 3;
            this.myLockSpectatingTeam0.Text = "Lock spectating for team 1";
            this.myLockSpectatingTeam0.UseVisualStyleBackColor = true;
            // 
            // myLockSpectatingTeam1
            // 
            this.myLockSpectatingTeam1.AutoSize = true;
            this.myLockSpectatingTeam1.Location = new System.Drawing.Point(12, 78);
            this.myLockSpectatingTeam1.Name = "myLockSpectatingTeam1";
            this.myLockSpectatingTeam1.Size = new System.Drawing.Size(152, 17);
            this.myLockSpectatingTeam1.TabIndex = 4;
            this.myLockSpectatingTeam1.Text = "Lock spectating for team 2";
            this.myLockSpectatingTeam1.UseVisualStyleBackColor = true;
            // 
            // myMatchMode
            // 
            this.myMatchMode.AutoSize = true;
            this.myMatchMode.Location = new System.Drawing.Point(12, 101);
            this.myMatchMode.Name = "myMatchMode";
            this.myMatchMode.Size = new System.Drawing.Size(82, 17);
            this.myMatchMode.TabIndex = 5;
            this.myMatchMode.Text = "Matchmode";
            this.myMatchMode.UseVisualStyleBackColor = true;
            // 
            // myLockTeams
            // 
            this.myLockTeams.AutoSize = true;
            this.myLockTeams.Location = new System.Drawing.Point(12, 124);
            this.myLockTeams.Name = "myLockTeams";
            this.myLockTeams.Size = new System.Drawing.Size(81, 17);
            this.myLockTeams.TabIndex = 6;
            this.myLockTeams.Text = "Lock teams";
            this.myLockTeams.UseVisualStyleBackColor = true;
            // 
            // ok
            // 
            this.ok.Location = new System.Drawing.Point(12, 161);
            this.ok.Name = "ok";
            this.ok.Size = new System.Drawing.Size(75, 23);
            this.ok.TabIndex = 7;
            this.ok.Text = "Ok";
            this.ok.UseVisualStyleBackColor = true;
            this.ok.Click += new System.EventHandler(ok_Click);
            // 
            // cancel
            // 
            this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel.Location = new System.Drawing.Point(93, 161);
            this.cancel.Name = "cancel";
            this.cancel.Size = new System.Drawing.Size(75, 23);
            this.cancel.TabIndex = 8;
            this.cancel.Text = "Cancel";
            this.cancel.UseVisualStyleBackColor = true;
            this.cancel.Click += new System.EventHandler(cancel_Click);
            // 
            // ServerSettings
            // 
            this.AcceptButton = this.ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancel;
            this.ClientSize = new System.Drawing.Size(185, 197);
            this.ControlBox = false;
            this.Controls.Add(this.cancel);
            this.Controls.Add(this.ok);
            this.Controls.Add(this.myLockTeams);
            this.Controls.Add(this.myMatchMode);
            this.Controls.Add(this.myLockSpectatingTeam1);
            this.Controls.Add(this.myLockSpectatingTeam0);
            this.Controls.Add(this.myAllowFreeSpectating);
            this.Controls.Add(this.myAllowSpectating);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ServerSettings";
            this.Text = "Server settings";
            this.ResumeLayout(false);
            this.PerformLayout();

		    
		}
        private System.ComponentModel.IContainer components;
        private CheckBox myAllowSpectating;
        private CheckBox myAllowFreeSpectating;
        private CheckBox myLockSpectatingTeam0;
        private CheckBox myLockSpectatingTeam1;
        private CheckBox myMatchMode;
        private CheckBox myLockTeams;
        private Button ok;
        private Button cancel;

		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				// components is never assigned in this class, so it stays null and this check
				// keeps Dispose from throwing.
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}
