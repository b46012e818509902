using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using toolmanager.Frontend;
using toolmanager.Threads;

namespace toolmanager
{
    /// <summary>
    /// The application: holds the objects every page reaches through App.* and starts the main window.
    /// </summary>
    public partial class App : Application
    {
        public static MainWindow mainWindow;
        public static Log logWindow;

        public static AppConfiguration configuration;
        public static AppPwdConfiguration configurationPwd;
        public static AppEtcConfiguration configurationEtc;
        public static AppMeasToolsConfiguration configurationMeasTools;

        public static FixedDocument fixedDocumentToPrint;
        public static bool[] printSetupElements;
        public static UserControl userControlHelper;
        public static THREAD_STATE statusThreadState;

        /// <summary>
        /// Default log target of every ThreadingHelper: the text goes to the log window on its own thread.
        /// </summary>
        public static void addTextLog(string text)
        {
            if (logWindow != null)
                logWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => logWindow.addTextLog(text)));
        }
    }
}
