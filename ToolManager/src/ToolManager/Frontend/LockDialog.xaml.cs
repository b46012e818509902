/*
 * Shows a modal lock dialog and drives the lock and unlock exchange for a tool box through static
 * state on App. Show places the control on the main grid and makes it the active dialog and text
 * target. It then queues lockDialogThread on the thread pool and blocks in a nested dispatcher
 * frame until Ok, Abort or unlockThread ends that frame. lockDialogThread puts ETC_LOCK requests
 * into the current tool's control queue and polls each request's state, which other code updates.
 * It posts status text back to the UI through App.mainFrame.changeText. unlockThread sends one
 * unlock request, waits a bounded time and then closes the tool connection.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using toolmanager.Threads;
using toolmanager.Parameter;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaktionslogik für LockDialog.xaml
    /// </summary>
    public partial class LockDialog : UserControl
    {
        /// <summary>
        /// Created anew in each Show call; setting its Continue to false makes Dispatcher.PushFrame
        /// in Show return.
        /// </summary>
        DispatcherFrame frame;

        public LockDialog()
        {
            InitializeComponent();
        }

 

        public struct DialogArgs
        {
            public DIALOGTYPE type;
            public string titel;
            public string message;
        }

        /// <summary>
        /// Fills title and message. The type only decides which buttons show; Hidden still keeps
        /// each button's layout space. A type not in the switch keeps the visibility from the XAML.
        /// </summary>
        public LockDialog(DIALOGTYPE type, string titel, string message) :  this()
        {
            this.TitelTextBlock.Text = titel;
         
            this.MessageTextBlock.Text = message;

            switch (type)
            {
                case DIALOGTYPE.OK:
                    this.Ok_Button.Visibility = Visibility.Visible;
                    this.Abort_Button.Visibility = Visibility.Hidden;
                    break;
                case DIALOGTYPE.OK_ABBR:
                    this.Ok_Button.Visibility = Visibility.Visible;
                    this.Abort_Button.Visibility = Visibility.Visible;
                    break;
                case DIALOGTYPE.ABBR:
                    this.Ok_Button.Visibility = Visibility.Hidden;
                    this.Abort_Button.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread and expects a ThreadingHelper as its argument, as passed by
        /// Show.
        /// </summary>
        public static void lockDialogThread(object param)
        {
            ThreadingHelper th = (ThreadingHelper)param;
            th.threadName = "LOCK-THREAD";
            th.addLog("gestartet");

            try
            {

                // Read once at start; Show assigns changeText before queuing this method, so it
                // targets that dialog's changeDialogText.
                delChangeText changeText = App.mainFrame.changeText;


                if (App.ccurrentTool != null)
                {
                    // Turns UNKNOWN into RUN. Any other state stays as it is, so the loop below is
                    // skipped and the dialog is closed at once.
                    if (App.ccurrentTool.lockThreadActive == THREAD_STATE.RUN || App.ccurrentTool.lockThreadActive == THREAD_STATE.UNKNOWN) //Thread starten
                    {
                        App.ccurrentTool.lockThreadActive = THREAD_STATE.RUN;
                    }

                    int count = 0;
                    string state = "";
                    // Abort_Button_Click sets lockThreadActive to SUSPENDED, so this condition
                    // ends the loop at its next check.
                    while (App.ccurrentTool.lockThreadActive == THREAD_STATE.RUN && (App.ccurrentTool.comThreadActive == THREAD_STATE.RUN || App.ccurrentTool.comThreadActive == THREAD_STATE.UNKNOWN))
                    {
                        // count grows only on passes where the tool is not yet locked. The request
                        // goes out at counts 0, 3, 6 and so on, which is about every three seconds
                        // with the one-second sleep below.
                        if (count % 3 == 0)
                        {
                            Parameter.DataStruct send = new Parameter.DataStruct("ETC_LOCK", null);
                            send.getGuiParameter("COMMAND_PARAM").numberValue = 1; //LOCK
                            send.getGuiParameter("BOX_NUMBER").numberValue = ((ETCConnection)App.ccurrentTool.connection).boxNumber;
                            send.controlStruct = true;
                            send.state = STATE.UNKNOWN;

                            App.ccurrentTool.controlMessages.Enqueue(send);
                            App.ccurrentTool.environment.estimateStructs++;
                            // Waits in 100 ms steps for send.state to leave UNKNOWN. The only
                            // other way out is the com thread leaving RUN or UNKNOWN.
                            while (send.state == STATE.UNKNOWN && (App.ccurrentTool.comThreadActive == THREAD_STATE.RUN || App.ccurrentTool.comThreadActive == THREAD_STATE.UNKNOWN))
                            {
                                Thread.Sleep(100);
                            }

                            // Only a synchronized ETC_LOCK reply updates state. Otherwise the text
                            // from the previous reply is shown again.
                            if (send.dataStructName == "ETC_LOCK" && send.state == STATE.SYNCRONIZED)
                            {
                                // RESPONSE is read as a ComThread.LOCK_STATE. A value with no case
                                // here leaves state unchanged. FREE also shows the number from
                                // RESPONSE_PARAM.
                                switch ((ComThread.LOCK_STATE)send.getGuiParameter("RESPONSE").numberValue)
                                {
                                    case ComThread.LOCK_STATE.UNLOCK_OK:
                                        state = (string)App.mainWindow.FindResource("Lock_Label_1");
                                        break;
                                    case ComThread.LOCK_STATE.UNLOCK_NO:
                                        state = (string)App.mainWindow.FindResource("Lock_Label_2");
                                        break;
                                    case ComThread.LOCK_STATE.LOCK_OK:
                                        state = (string)App.mainWindow.FindResource("Lock_Label_3");
                                        break;
                                    case ComThread.LOCK_STATE.LOCK_NO:
                                        state = (string)App.mainWindow.FindResource("Lock_Label_4");
                                        break;
                                    case ComThread.LOCK_STATE.FREE:
                                        state = (string)App.mainWindow.FindResource("Lock_Label_5") + ": " + send.getGuiParameter("RESPONSE_PARAM").numberValue;
                                        break;
                                    case ComThread.LOCK_STATE.SCAN:
                                        state = (string)App.mainWindow.FindResource("Lock_Label_6");
                                        break;
                                    case ComThread.LOCK_STATE.BOX:
                                        state = (string)App.mainWindow.FindResource("Lock_Label_7");
                                        break;
                                }
                            }

                        }

                        // Checked on every pass, including passes that send nothing, so the loop
                        // ends as soon as toolStateDP reports LOCKED.
                        if (App.ccurrentTool.toolStateDP == TOOL_STATE.LOCKED)
                        {
                            try
                            {
                                // Marshalled to the dialog's dispatcher because MessageTextBlock
                                // belongs to the UI thread. The 500 ms sleep after it leaves the
                                // text visible before the dialog closes.
                                App.mainFrame.activeDialog.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, changeText, "Lock gesetzt");
                                th.addLog("Lock gesetzt");
                            }
                            catch
                            {
                                th.addLog("Lock-Dialog-Thread: Fehler Textausgabe");
                            }
                            System.Threading.Thread.Sleep(500);
                            break;
                        }
                        else
                        {
                            count++;
                            String message = (string)App.mainWindow.FindResource("Lock_Label_8") + ": " + state;
                            // Appends count % 4 dots as a moving ellipsis: count 1 gives one dot,
                            // 3 gives three, 4 gives none.
                            message = message.PadRight(message.Length + count % 4, '.');
                            App.mainFrame.activeDialog.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, changeText, message);
                        }

                        Thread.Sleep(1000);
                    }

                    // Reached however the loop ended, so Show returns with Result OK_ABBR here.
                    // The cast requires activeDialog to still be a LockDialog.
                    App.mainFrame.activeDialog.Dispatcher.BeginInvoke(DispatcherPriority.DataBind,
                        new Action(() =>
                        {
                            ((LockDialog)App.mainFrame.activeDialog).Abort_Button_Click(null, null);
                        })
                     );
                }
            }
            catch (Exception e)
            {
                // An exception is only logged; the dialog then stays open until a button or
                // unlockThread ends its frame.
                th.addLog("Abgefangen: " + e.ToString());
            }
        }


        /// <summary>
        /// Sends a single unlock request and does not re-send it. Every exit that the loop or catch
        /// takes sets the com thread to SUSPENDED and closes the connection.
        /// </summary>
        public static void unlockThread(object param)
        {
            ThreadingHelper th = (ThreadingHelper)param;
            th.threadName = "UNLOCK-THREAD";
            th.addLog("gestartet");

            try
            {
                delChangeText changeText = App.mainFrame.changeText;

                if (App.ccurrentTool != null)
                {
                    Parameter.DataStruct send = new Parameter.DataStruct("ETC_LOCK", null);
                    send.getGuiParameter("COMMAND_PARAM").numberValue = 0; //UNLOCK
                    send.getGuiParameter("BOX_NUMBER").numberValue = ((ETCConnection)App.ccurrentTool.connection).boxNumber;
                    send.controlStruct = true;
                    send.state = STATE.UNKNOWN;

                    App.ccurrentTool.controlMessages.Enqueue(send);
                    App.ccurrentTool.environment.estimateStructs++;
                    // Budget of 50 passes at 100 ms each. Since count is decremented before the
                    // checks, the method gives up on the 50th pass, after 49 sleeps, about 4.9 s.
                    int count = 50;
                    while (App.ccurrentTool.comThreadActive == THREAD_STATE.RUN || App.ccurrentTool.comThreadActive == THREAD_STATE.UNKNOWN)
                    {
                        count--;
                        if (count == 0)
                        {
                            th.addLog("Lock entfernen nicht möglich");
                            th.tool.comThreadActive = THREAD_STATE.SUSPENDED;
                            App.ccurrentTool.connection.close();
                            break;
                        }

                        // The request counts as done only once it reaches SYNCRONIZED. No response
                        // value is read for the unlock.
                        if (send.state == STATE.SYNCRONIZED)
                        {
                            th.addLog("Lock entfernt");
                            th.tool.comThreadActive = THREAD_STATE.SUSPENDED;
                            App.ccurrentTool.connection.close();
                            break;
                        }
                        // Ends the frames of open lock dialogs on the UI thread on each 100 ms
                        // pass, so they return out of PushFrame while the unlock is pending.
                        App.mainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                        {
                            foreach (DispatcherFrame openFrame in App.mainFrame.openDialogsFrames)
                                openFrame.Continue = false;
                        }));
                        System.Threading.Thread.Sleep(100);
                    }

                    th.addLog("beendet");
                }
            }
            catch (Exception e)
            {
                // Stops the com thread and closes the connection here as well, so a failure still
                // releases the connection.
                th.tool.comThreadActive = THREAD_STATE.SUSPENDED;
                App.ccurrentTool.connection.close();
                th.addLog("Abgefangen: " + e.ToString());
            }
        }

        /// <summary>
        /// Target of App.mainFrame.changeText; it touches a UI element, so it must run on the
        /// dispatcher thread, as the worker's BeginInvoke calls ensure.
        /// </summary>
        private void changeDialogText(string text)
        {
            this.MessageTextBlock.Text = text;
        }

        /// <summary>
        /// Set by Ok_Button_Click to OK, and to OK_ABBR by Abort_Button_Click or in command mode.
        /// </summary>
        public DIALOGRESULT Result { get; set; }

        /// <summary>
        /// Modal on the calling UI thread: it returns only after the frame ends, then removes the
        /// control and restores the shared view flag.
        /// </summary>
        public void Show()
        {
            this.frame = new DispatcherFrame();

            App.mainWindow.MainGrid.Children.Add(this as UserControl);

            // Saved so that a nested Show restores the flag the caller had, not simply false.
            bool oldBackGroundView = App.mainFrame.backGroundView;
            App.mainFrame.backGroundView = true;
            App.mainFrame.activeDialog = this;
            App.mainFrame.changeText = changeDialogText;

            // Must come after changeText and activeDialog are set, because the worker reads both
            // of them.
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(lockDialogThread), new ThreadingHelper("LOCK-DIALOG-THREAD", App.ccurrentTool, this));

            // In command mode nothing blocks and Result is OK_ABBR at once, while the queued
            // worker still runs on its own.
            if (!App.mainFrame.cmdMode)
            {
                App.mainFrame.openDialogsFrames.Add(this.frame);
                // Blocks here while still pumping messages, until Continue is false; the frame is
                // in openDialogsFrames only for this span, where unlockThread can end it.
                Dispatcher.PushFrame(this.frame);
                App.mainFrame.openDialogsFrames.Remove(this.frame);
            }
            else
            {
                this.Result = DIALOGRESULT.OK_ABBR;
            }

            this.Visibility = Visibility.Hidden;
            App.mainFrame.backGroundView = oldBackGroundView;

            App.mainWindow.MainGrid.Children.Remove(this as UserControl);
        }

        /// <summary>
        /// Ends the nested frame so that Show continues after PushFrame.
        /// </summary>
        private void Ok_Button_Click(object sender, RoutedEventArgs e)
        {
            this.Result = DIALOGRESULT.OK;
            this.frame.Continue = false;
        }

        /// <summary>
        /// Also called by lockDialogThread with null arguments. Setting SUSPENDED stops the worker
        /// loop; the empty catch lets the frame still end when App.ccurrentTool is null.
        /// </summary>
        private void Abort_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                App.ccurrentTool.lockThreadActive = THREAD_STATE.SUSPENDED;
            }
            catch { }

            this.Result = DIALOGRESULT.OK_ABBR;
            this.frame.Continue = false;
        }

    }
}
