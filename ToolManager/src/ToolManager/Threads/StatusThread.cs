/*
 * Polls every 500 ms, refreshing two flags on App.mainFrame: whether the ETC client socket is
 * still live, and whether the ETC lock indicator shows. It runs while App.statusThreadState stays
 * RUN, so another thread stops it by changing that shared field.
 */
using System;
using System.Net.Sockets;
using System.Threading;

namespace toolmanager.Threads
{
    class StatusThread
    {
        public static void UpdateStatusThread(Object param)
        {
            App.statusThreadState = THREAD_STATE.RUN;
            while (App.statusThreadState == THREAD_STATE.RUN)
            {
                if (App.etcClient != null)
                {
                    try
                    {
                        if (App.etcClient.Connected)
                        {
                            // Poll reports readable with zero bytes available when the peer has
                            // closed the connection, so a socket still flagged Connected is
                            // treated as down.
                            if (App.etcClient.tcpClient.Client.Poll(1, SelectMode.SelectRead) && App.etcClient.tcpClient.Client.Available == 0)
                            { App.mainFrame.etcClientState = false; }
                            else
                            { App.mainFrame.etcClientState = true; }
                        }
                        else
                        { App.mainFrame.etcClientState = false; }
                    }
                    catch
                    { App.mainFrame.etcClientState = false; }
                }
                if (App.ccurrentTool != null && App.ccurrentTool.connection != null)
                {
                    // The lock indicator shows only while the current tool uses an ETC connection
                    // and its communication thread is running.
                    if (App.ccurrentTool.connection.GetType() == typeof(ETCConnection) && App.ccurrentTool.comThreadActive == THREAD_STATE.RUN)
                    { App.mainFrame.etcLockVisibility = true; }
                    else
                    { App.mainFrame.etcLockVisibility = false; }
                }
                else
                { App.mainFrame.etcLockVisibility = false; }
                Thread.Sleep(500);
            }
            // Records that the loop has exited after the state left RUN.
            App.statusThreadState = THREAD_STATE.TERMINATED;
        }
    }
}
