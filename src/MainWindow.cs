/*
 * Connect opens a Connection to the typed host and port, and the link's events are posted to the
 * UI thread. Once linked, the window requests players, maps and settings; received bytes become
 * lines, each adding a player or map name, setting one of six public flags, or showing as the
 * status. SetSettings sends six 'name 0/1' lines; the flags change only through lines from the
 * server.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace RemoteAdmin
{
    public class MainWindow : Form
    {
        public bool myAllowSpectatingFlag;
        public bool myAllowFreeSpectatingFlag;
        public bool myLockedSpectatorTeams0;
        public bool myLockedSpectatorTeams1;
        public bool myMatchModeFlag;
        public bool myTeamsAreLockedFlag;

        // The server's names of the settings, in the order of the dialog's boxes.
        static readonly string[] ourSettings = { "allowspectating", "allowfreespectating",
            "lockspectatingteam0", "lockspectatingteam1", "matchmode", "lockteams" };
        Connection myConnection = new Connection();
        /// <summary>
        /// Keeps a partial UTF-8 sequence from the end of one read for the next; OnMyConnect resets
        /// it.
        /// </summary>
        Decoder myDecoder = Encoding.UTF8.GetDecoder();
        string myPending = "";

        public MainWindow()
        {
            InitializeComponent();
            myConnection.OnConnect += () => Post(new OnConnectDelegate(OnMyConnect));
            myConnection.OnDisconnect += () => Post(new OnDisconnectDelegate(OnMyDisconnect));
            myConnection.OnRecieveData += (aByteBuffer, aLength) =>
                Post(new RecieveDataDelegate(OnMyRecieveData), aByteBuffer, aLength);
        }

        // Hands an event of the link's thread on to the UI thread, while the window is open.
        void Post(Delegate aMethod, params object[] anArgs)
        {
            // BeginInvoke throws without a handle, so events before the window is shown or after
            // it is destroyed are dropped.
            if (IsHandleCreated)
            {
                BeginInvoke(aMethod, anArgs);
            }
        }

        /// <summary>
        /// Arguments follow ourSettings' order; e.g. aMatchMode true sends 'matchmode 1' as the
        /// fifth line.
        /// </summary>
        public void SetSettings(bool aAllowSpectating, bool aAllowFreeSpectating, bool aLockSpectatingTeam0,
            bool aLockSpectatingTeam1, bool aMatchMode, bool aLockTeams)
        {
            bool[] lValues = { aAllowSpectating, aAllowFreeSpectating, aLockSpectatingTeam0,
                aLockSpectatingTeam1, aMatchMode, aLockTeams };
            for (int i = 0; i < lValues.Length; i++)
            {
                myConnection.Send(ourSettings[i] + (lValues[i] ? " 1" : " 0"));
            }
        }

        void connect_Click(object sender, EventArgs e)
        {
            try
            {
                // int.Parse throws on a non-numeric port and Connect on a refused link; both
                // become the status. This blocks the UI thread while connecting.
                myConnection.Connect(myHost.Text, int.Parse(myPort.Text));
            }
            catch (Exception lException)
            {
                myStatus.Text = "Connect failed: " + lException.Message;
            }
        }

        void disconnect_Click(object sender, EventArgs e)
        {
            // Does nothing before a first Connect; otherwise the reading thread ends and
            // OnMyDisconnect follows.
            myConnection.Disconnect();
        }

        void settings_Click(object sender, EventArgs e)
        {
            using (ServerSettingsModalDialog lDialog = new ServerSettingsModalDialog(this))
            {
                lDialog.ShowDialog(this);
            }
        }

        void OnMyConnect()
        {
            // Nothing partial or listed from an earlier link carries over.
            myDecoder.Reset();
            myPending = "";
            myPlayers.Items.Clear();
            myMaps.Items.Clear();
            // Connect stays disabled while linked, so a second Connect can't replace the live
            // client.
            myConnect.Enabled = false;
            mySettings.Enabled = true;
            myStatus.Text = "Connected to " + myHost.Text + ":" + myPort.Text;
            myConnection.Send("listplayers");
            myConnection.Send("listmaps");
            myConnection.Send("listsettings");
        }

        /// <summary>
        /// Lists and flags keep their last values; only the lists are cleared, on the next connect.
        /// </summary>
        void OnMyDisconnect()
        {
            myConnect.Enabled = true;
            mySettings.Enabled = false;
            myStatus.Text = "Disconnected";
        }

        // A character or a line may be split across reads: what is not yet a whole line waits.
        void OnMyRecieveData(byte[] aByteBuffer, int aLength)
        {
            char[] lChars = new char[myDecoder.GetCharCount(aByteBuffer, 0, aLength)];
            myDecoder.GetChars(aByteBuffer, 0, aLength, lChars, 0);
            myPending += new string(lChars);
            int lEnd;
            // E.g. pending 'Map: 0 A\nMa' handles 'Map: 0 A' and keeps 'Ma'.
            while ((lEnd = myPending.IndexOf('\n')) >= 0)
            {
                OnMyLine(myPending.Substring(0, lEnd).TrimEnd('\r'));
                myPending = myPending.Substring(lEnd + 1);
            }
        }

        void OnMyLine(string aLine)
        {
            string[] lTokens = aLine.Split(' ');
            // Only exactly two tokens can be a setting: 'matchmode 1' gives index 4, while
            // 'matchmode 1 x' goes to the status.
            int lSetting = lTokens.Length == 2 ? Array.IndexOf(ourSettings, lTokens[0]) : -1;
            if (aLine.StartsWith("Player:"))
            {
                AddName(myPlayers, new Player(aLine).myName);
            }
            else if (aLine.StartsWith("Map:"))
            {
                AddName(myMaps, new Map(aLine).myName);
            }
            else if (lSetting >= 0)
            {
                // Any value but '1' clears the flag, e.g. 'lockteams 2'.
                SetFlag(lSetting, lTokens[1] == "1");
            }
            else
            {
                // The status keeps the last line that matched nothing, such as 'Unknown command:
                // x'.
                myStatus.Text = aLine;
            }
        }

        // A ListBox refuses null: a line that leaves the name null is skipped.
        static void AddName(ListBox aList, string aName)
        {
            if (aName != null)
            {
                aList.Items.Add(aName);
            }
        }

        void SetFlag(int aSetting, bool aValue)
        {
            switch (aSetting)
            {
                case 0: myAllowSpectatingFlag = aValue; break;
                case 1: myAllowFreeSpectatingFlag = aValue; break;
                case 2: myLockedSpectatorTeams0 = aValue; break;
                case 3: myLockedSpectatorTeams1 = aValue; break;
                case 4: myMatchModeFlag = aValue; break;
                case 5: myTeamsAreLockedFlag = aValue; break;
            }
        }

        /// <summary>
        /// The tests find controls by these Name values, so renaming one breaks them.
        /// </summary>
        private void InitializeComponent()
        {
            myHost = new TextBox();
            myPort = new TextBox();
            myConnect = new Button();
            myDisconnect = new Button();
            myPlayers = new ListBox();
            myMaps = new ListBox();
            mySettings = new Button();
            myStatus = new Label();
            SuspendLayout();

            myHost.Location = new Point(12, 12);
            myHost.Name = "myHost";
            myHost.Size = new Size(150, 20);
            myHost.Text = "localhost";

            myPort.Location = new Point(168, 12);
            myPort.Name = "myPort";
            myPort.Size = new Size(60, 20);

            myConnect.Location = new Point(234, 10);
            myConnect.Name = "myConnect";
            myConnect.Size = new Size(75, 23);
            myConnect.Text = "Connect";
            myConnect.Click += new EventHandler(connect_Click);

            myDisconnect.Location = new Point(315, 10);
            myDisconnect.Name = "myDisconnect";
            myDisconnect.Size = new Size(75, 23);
            myDisconnect.Text = "Disconnect";
            myDisconnect.Click += new EventHandler(disconnect_Click);

            myPlayers.Location = new Point(12, 41);
            myPlayers.Name = "myPlayers";
            myPlayers.Size = new Size(216, 160);

            myMaps.Location = new Point(234, 41);
            myMaps.Name = "myMaps";
            myMaps.Size = new Size(156, 160);

            mySettings.Enabled = false;
            mySettings.Location = new Point(12, 207);
            mySettings.Name = "mySettings";
            mySettings.Size = new Size(110, 23);
            mySettings.Text = "Server settings...";
            mySettings.Click += new EventHandler(settings_Click);

            myStatus.AutoSize = true;
            myStatus.Location = new Point(128, 212);
            myStatus.Name = "myStatus";
            myStatus.Text = "Disconnected";

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(402, 240);
            Controls.AddRange(new Control[] {
                myHost, myPort, myConnect, myDisconnect,
                myPlayers, myMaps, mySettings, myStatus });
            Name = "MainWindow";
            Text = "RemoteAdmin";
            ResumeLayout(false);
            PerformLayout();
        }
        private TextBox myHost;
        private TextBox myPort;
        private Button myConnect;
        private Button myDisconnect;
        private ListBox myPlayers;
        private ListBox myMaps;
        private Button mySettings;
        private Label myStatus;
    }
}
