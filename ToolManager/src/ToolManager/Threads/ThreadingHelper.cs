/*
 * Stamps each log message with the time and the thread name, then writes it to the console, to the
 * trace output and to the shared log window. Each instance holds one thread's context, and its log
 * delegate defaults to App.addTextLog.
 */
using System;
using System.Windows.Controls;
using System.Windows.Threading;
using toolmanager.Parameter;

namespace toolmanager.Threads
{
    /// <summary>
    /// Contains delegate functions to visualize progress and to log messages.
    /// </summary>
    public class ThreadingHelper
    {
        public string threadName { get; set; }

        public Tool tool { get; set; }
        public DelAddLogEntry delAddLogEntry { get; set; }
        public DelOutputText delOutputText { get; set; }
        public UserControl activeWindow { get; set; }

        public ThreadingHelper(string threadName, Tool tool = null, UserControl activeWindow = null)
        {
            this.threadName = threadName;
            this.tool = tool;
            // Only the log delegate gets a default; delOutputText stays null until a caller sets
            // it.
            delAddLogEntry = App.addTextLog;
            this.activeWindow = activeWindow;
        }

        /// <summary>
        /// Adds a Log-Text to the Logwindow. 
        /// </summary>
        /// <param name="text">The Log-Text which is attached behind the standard 'Log-Lext'.</param>
        public void addLog(string text)
        {
            // The 12-character timestamp is padded to 15, so "done" from thread "Main" becomes
            // "14:05:09.123   [Main]:   done".
            text = DateTime.Now.ToString("HH:mm:ss.fff").PadRight(15, ' ') + "[" + threadName + "]:   " + text;
            Console.WriteLine(text);
            System.Diagnostics.Trace.WriteLine(text);
            try
            {
                if (App.logWindow != null) {
                    // BeginInvoke queues the append on the window's own dispatcher without
                    // waiting, so worker threads never touch the control directly. Exceptions
                    // while queuing are swallowed, so addLog does not throw to its caller.
                    App.logWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                        {
                            App.logWindow.addTextLog(text);
                        })
                    );
                }
            }
            catch { }
        }
    }
}
