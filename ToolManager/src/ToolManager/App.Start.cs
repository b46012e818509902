using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using toolmanager.Frontend;
using toolmanager.Parameter;
using toolmanager.Threads;

namespace toolmanager
{
    public partial class App
    {
        public static MainFrame mainFrame;
        public static TcpServer server;
        public static ETCClient etcClient;
        public static Tool ccurrentTool;

        /// <summary>
        /// The start: the main window, the server object (TcpServer.StartServer reads App.server, also in
        /// its catch), MainFrame in MainGrid (it loads the configurations and languages, starts the TM server
        /// and the ETC client as configured and the log window on its own thread), the status thread behind
        /// the ETC indicators, then the logon the program requires before use.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            App app = new App();
            mainWindow = new MainWindow();
            server = new TcpServer();
            mainFrame = new MainFrame(false);
            mainWindow.MainGrid.Children.Add(mainFrame);
            ThreadPool.QueueUserWorkItem(new WaitCallback(StatusThread.UpdateStatusThread));
            mainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => new LogonPageDraleria().Show()));
            // The log window's thread is no background thread: it ends only when its dispatcher does.
            app.Exit += (sender, e) =>
            {
                if (logWindow != null)
                    logWindow.Dispatcher.InvokeShutdown();
            };
            app.Run(mainWindow);
        }
    }
}
