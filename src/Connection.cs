/*
 * Wraps one TcpClient: Connect opens it on the caller's thread, raises OnConnect, then starts a
 * background thread whose loop raises OnRecieveData for each chunk read. Send writes UTF-8 lines
 * on the caller's thread, and Disconnect closes the client, which ends that loop. Events fire on
 * the calling or the reading thread, so a UI must marshal them itself.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace RemoteAdmin
{
    // One TCP link. A thread raises what arrives, undecoded, and OnDisconnect once at its end.
    class Connection
    {
        public event OnConnectDelegate OnConnect;
        public event OnDisconnectDelegate OnDisconnect;
        public event RecieveDataDelegate OnRecieveData;
        TcpClient myClient;

        public void Connect(string aHost, int aPort)
        {
            TcpClient lClient = new TcpClient();
            // Throws on failure, before myClient, OnConnect or the thread are touched.
            lClient.Connect(aHost, aPort);
            myClient = lClient;
            // Raised before the thread starts, so it precedes every event the thread raises.
            OnConnect();
            Thread lThread = new Thread(() => Read(lClient));
            lThread.IsBackground = true;
            lThread.Start();
        }

        public void Send(string aLine)
        {
            byte[] lBytes = Encoding.UTF8.GetBytes(aLine + "\n");
            myClient.GetStream().Write(lBytes, 0, lBytes.Length);
        }

        public void Disconnect()
        {
            if (myClient != null)
            {
                myClient.Close();
            }
        }

        void Read(TcpClient aClient)
        {
            try
            {
                NetworkStream lStream = aClient.GetStream();
                while (true)
                {
                    // A new buffer each time, as the one raised is read later.
                    byte[] lBuffer = new byte[4096];
                    int lLength = lStream.Read(lBuffer, 0, lBuffer.Length);
                    // Zero means the peer closed its side.
                    if (lLength == 0)
                    {
                        break;
                    }
                    OnRecieveData(lBuffer, lLength);
                }
            }
            catch (Exception)
            {
            }
            aClient.Close();
            OnDisconnect();
        }
    }
}
