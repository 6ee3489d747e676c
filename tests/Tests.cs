/*
 * xUnit tests driving MainWindow through its named controls. The constructor starts the listener
 * and shows the window, and Dispose tears both down with any accepted link. The window posts link
 * events to this thread's message queue, so WaitFor pumps it while polling, and ReadLines reads
 * the window's output on a task so that pumping can go on.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace RemoteAdmin
{
    // One class, so the tests run one at a time; each plays the server on a loopback port.
    public class Tests : IDisposable
    {
        /// <summary>
        /// Port 0 lets the OS pick a free port; Connect reads it back from LocalEndpoint.
        /// </summary>
        TcpListener myListener = new TcpListener(IPAddress.Loopback, 0);
        MainWindow myWindow = new MainWindow();
        TcpClient myServer;
        StreamReader myReader;

        public Tests()
        {
            myListener.Start();
            // Showing creates the handle, without which Post drops every link event.
            myWindow.Show();
        }

        public void Dispose()
        {
            myWindow.Dispose();
            // Null when the test accepted no link.
            myServer?.Close();
            myListener.Stop();
        }

        static void WaitFor(Func<bool> aCondition)
        {
            // Up to 500 rounds of 10 ms, about five seconds, each running the window's posted
            // handlers; then it asserts.
            for (int i = 0; i < 500 && !aCondition(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(aCondition());
        }

        static Control Find(Control aForm, string aName)
        {
            return aForm.Controls[aName];
        }

        void Connect()
        {
            Find(myWindow, "myPort").Text = ((IPEndPoint)myListener.LocalEndpoint).Port.ToString();
            ((Button)Find(myWindow, "myConnect")).PerformClick();
        }

        void ConnectToListener()
        {
            Connect();
            myServer = myListener.AcceptTcpClient();
            myReader = new StreamReader(myServer.GetStream());
            // These come from OnMyConnect, which runs only once ReadLines pumps the queue.
            Assert.Equal(new[] { "listplayers", "listmaps", "listsettings" }, ReadLines(3));
        }

        string[] ReadLines(int aCount)
        {
            // ReadLine blocks, so it runs on a task while WaitFor keeps pumping.
            Task<string[]> lLines = Task.Run(() => Enumerable.Range(0, aCount).Select(i => myReader.ReadLine()).ToArray());
            WaitFor(() => lLines.IsCompleted);
            return lLines.Result;
        }

        // Once it has copied the window's flags in, match mode among them (the flag set last).
        ServerSettingsModalDialog ShowDialog()
        {
            ServerSettingsModalDialog lDialog = new ServerSettingsModalDialog(myWindow);
            lDialog.Show();
            WaitFor(() => ((CheckBox)Find(lDialog, "myMatchMode")).Checked);
            return lDialog;
        }

        [Fact]
        public void ConnectSendsTheRequestsAndShowsADroppedLinkOrAFailedConnect()
        {
            ConnectToListener();
            Assert.StartsWith("Connected to localhost:", Find(myWindow, "myStatus").Text);
            Assert.True(Find(myWindow, "mySettings").Enabled);
            myServer.Close();
            WaitFor(() => Find(myWindow, "myStatus").Text == "Disconnected");
            Assert.False(Find(myWindow, "mySettings").Enabled);
            // With the listener stopped, the connect is refused.
            myListener.Stop();
            Connect();
            Assert.StartsWith("Connect failed: ", Find(myWindow, "myStatus").Text);
        }

        [Fact]
        public void PlayerAndMapLinesGiveTheirFields()
        {
            Player lPlayer = new Player("Player: 3 Role: R Score: 5 Name: Bob van Smith");
            // The expected myName carries the role and score after the name, as in '(R/5)'.
            Assert.Equal("3 R 5 Bob van Smith (R/5)",
                string.Join(" ", lPlayer.mySlot, lPlayer.myRole, lPlayer.myScore, lPlayer.myName));
            Assert.Null(new Player("Player: 3 Role: R Score: 5").myName);
            Map lMap = new Map("Map: 2 Dust Bowl");
            Assert.Equal("2 Dust Bowl", lMap.mySlot + " " + lMap.myName);
            Assert.Null(new Map("Map: 2").mySlot);
        }

        [Fact]
        public void ServerLinesFillTheListsAndStatus()
        {
            ConnectToListener();
            byte[] lBytes = Encoding.UTF8.GetBytes("Player: 0 Role: R Score: 5 Name: Zoë\r\nPlayer: 1\nMap: 0 Dust Bowl\n" +
                "Unknown command: x\n");
            // The first write ends just after 0xC3, the lead byte of 'ë', so the decoder must
            // carry it to the next read.
            int lSplit = Array.IndexOf(lBytes, (byte)0xC3) + 1;
            myServer.GetStream().Write(lBytes, 0, lSplit);
            // Gives the window time to read the first part alone.
            Thread.Sleep(100);
            myServer.GetStream().Write(lBytes, lSplit, lBytes.Length - lSplit);
            // The last line, so all before it were handled; the player list holding only Zoë shows
            // 'Player: 1' added nothing and the '\r' was trimmed.
            WaitFor(() => Find(myWindow, "myStatus").Text == "Unknown command: x");
            Assert.Equal(new[] { "Zoë (R/5)" }, ((ListBox)Find(myWindow, "myPlayers")).Items.Cast<string>());
            Assert.Equal(new[] { "Dust Bowl" }, ((ListBox)Find(myWindow, "myMaps")).Items.Cast<string>());
        }

        [Fact]
        public void DialogShowsTheServersFlagsOkSendsThemInOrderCancelNothing()
        {
            ConnectToListener();
            byte[] lBytes = Encoding.UTF8.GetBytes("lockspectatingteam0 1\nlockteams 1\nlockteams 0\nmatchmode 1\n");
            myServer.GetStream().Write(lBytes, 0, lBytes.Length);
            // Lines apply in order, so matchmode set means lockteams already ended at 0.
            WaitFor(() => myWindow.myMatchModeFlag);
            using (ServerSettingsModalDialog lDialog = ShowDialog())
            {
                ((CheckBox)Find(lDialog, "myAllowSpectating")).Checked = true;
                ((Button)Find(lDialog, "cancel")).PerformClick();
            }
            using (ServerSettingsModalDialog lDialog = ShowDialog())
            {
                ((Button)Find(lDialog, "ok")).PerformClick();
            }
            // Anything the cancelled dialog sent would come first here, and its checked box would
            // show as 'allowspectating 1', so this also covers Cancel.
            Assert.Equal(new[] { "allowspectating 0", "allowfreespectating 0", "lockspectatingteam0 1",
                "lockspectatingteam1 0", "matchmode 1", "lockteams 0" }, ReadLines(6));
        }
    }
}
