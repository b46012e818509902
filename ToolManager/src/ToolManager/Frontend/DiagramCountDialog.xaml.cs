/*
 * A modal overlay asks for a range of screws, given as a count, a start number and an end number,
 * within the total number of screws that the current tool reports. The constructor chooses a label
 * resource and a data struct by tool type, waits for that struct up to the connection timeout,
 * reads ALL_SCREWS into ActNumber, and binds three number parameters to the text boxes. Show
 * places the control on the main grid and runs a nested dispatcher frame until Start, Abort,
 * Escape or a preset button sets result and ends the frame. A multi-value converter recomputes the
 * two values the user is not editing, clamps them, and enables Start only when start ≤ end.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using System.Globalization;
using toolmanager.Threads;
using toolmanager.Parameter;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaction logic for DiagramCountDialog.xaml
    /// </summary>
    public partial class DiagramCountDialog : UserControl
    {
        /// <summary>
        /// Read and written by ScrewsNumberToEnabled, which reaches these fields through the
        /// binding's ConverterParameter.
        /// </summary>
        public ToolNumberParameter ScrewsCount;
        public ToolNumberParameter StartScrewNumber;
        public ToolNumberParameter EndScrewNumber;
        /// <summary>
        /// Total screw count read from the tool; stays 0 when no data struct was fetched.
        /// </summary>
        public int ActNumber = 0;
        /// <summary>
        /// Created only in Show; every handler that ends the dialog sets Continue on it, so those
        /// handlers need Show to have run first.
        /// </summary>
        private DispatcherFrame frame;

        public DiagramCountDialog()
        {
            InitializeComponent();
            Tool tool = App.ccurrentTool;
            DataStruct dataStruct = null;
            // Only chooses the label resource; any tool type not listed throws, so the dialog
            // cannot be built for it. IXLELIN gets the PRIV label here but the DIAGNOSIS struct
            // below.
            switch (App.ccurrentTool.toolType)
            {
                case TOOL_TYPE.PROG3:
                case TOOL_TYPE.TORQBEE:
                case TOOL_TYPE.ACCUTOOL:
                case TOOL_TYPE.PROG5:
                case TOOL_TYPE.TORQUEFOX2:
                case TOOL_TYPE.OPTIBLIND:
                case TOOL_TYPE.PANASONIC:
                    this.ActAbsScrewLabel.SetResourceReference(TextBlock.TextProperty,"Dialog_Screws_Count_Label_0");
                    break;
                case TOOL_TYPE.NIET2:
                case TOOL_TYPE.RENRILOR:
                case TOOL_TYPE.IXLELIN:
                    this.ActAbsScrewLabel.SetResourceReference(TextBlock.TextProperty, "Dialog_Screws_Count_Label_PRIV_0");
                    break;
                case TOOL_TYPE.MV3:
                    this.ActAbsScrewLabel.SetResourceReference(TextBlock.TextProperty, "Dialog_Screws_Count_Label_MV3_0");
                    break;
                default:
                    throw new Exception("Unbekanntes Werkzeug in DiagramCountDialog.DiagramCountDialog(...)");
            }
            
            // Alle Konfigurationsparameter empfangen
            if (App.ccurrentTool.comThreadActive == THREAD_STATE.UNKNOWN || App.ccurrentTool.comThreadActive == THREAD_STATE.RUN)
            {
                // The struct table is locked while the struct is added, looked up and its state
                // changed, so these steps form one unit against other users of the same SyncRoot.
                lock (App.ccurrentTool.dataStructsHash.SyncRoot)
                {
                    switch (App.ccurrentTool.toolType)
                    {
                        case TOOL_TYPE.PROG3:
                        case TOOL_TYPE.TORQBEE:
                        case TOOL_TYPE.ACCUTOOL:
                        case TOOL_TYPE.PROG5:
                        case TOOL_TYPE.IXLELIN:
                        case TOOL_TYPE.TORQUEFOX2:
                        case TOOL_TYPE.OPTIBLIND:
                        case TOOL_TYPE.PANASONIC:
                            App.ccurrentTool.addNewStruct("DIAGNOSIS", null);
                            // addNewStruct is called first, so the lookup by the same key is
                            // expected to find an entry.
                            dataStruct = (DataStruct)(App.ccurrentTool.dataStructsHash["DIAGNOSIS"]);
                            break;
                        case TOOL_TYPE.NIET2:
                        case TOOL_TYPE.RENRILOR:
                            App.ccurrentTool.addNewStruct("GRAPH_PRIV:0", null);
                            dataStruct = (DataStruct)(App.ccurrentTool.dataStructsHash["GRAPH_PRIV:0"]);
                            // Only the GRAPH_PRIV:0 and GRAPH_NUMBER_MV3 cases decrement
                            // completeStructs for a struct still in state UNKNOWN.
                            if (dataStruct.state == STATE.UNKNOWN)
                            {
                                App.ccurrentTool.environment.completeStructs--;
                            }
                            break;
                        case TOOL_TYPE.MV3:
                            App.ccurrentTool.addNewStruct("GRAPH_NUMBER_MV3", null);
                            dataStruct = (DataStruct)(App.ccurrentTool.dataStructsHash["GRAPH_NUMBER_MV3"]);
                            if (dataStruct.state == STATE.UNKNOWN)
                            {
                                App.ccurrentTool.environment.completeStructs--;
                            }
                            break;
                        default:
                            throw new Exception("Unbekanntes Werkzeug in DiagramCountDialog.DiagramCountDialog(...)");
                    }
                    
                    // A struct already SYNCRONIZED is reset to UNKNOWN before the wait, and
                    // completeStructs is decremented to match.
                    if (dataStruct.state == STATE.SYNCRONIZED)
                    {
                        dataStruct.state = STATE.UNKNOWN;
                        App.ccurrentTool.environment.completeStructs--;
                    }
                }
                // Any exception from the wait, such as a timeout, is swallowed, and the dialog
                // goes on with whatever the struct holds.
                try
                {
                    ToolReadThreadProg3.waitForStructure(ref tool, 
                        ref dataStruct, 
                        tool.connection.timeoutSek);
                }
                catch { }
            }

            // dataStruct is null only when the communication thread state is neither UNKNOWN nor
            // RUN, because the fetch above is skipped.
            if (dataStruct != null)
            {
                this.ActNumber = dataStruct.getGuiParameter("ALL_SCREWS").numberValue;
            }
            this.ActAbsScrewTextBlock.Text = this.ActNumber.ToString();

            this.ScrewsCount = new ToolNumberParameter("ScrewCount","1",500.ToString(),"","0",1.ToString());
            // Start and end are built from ActNumber, so both depend on the value just read; with
            // no data they are built from 0.
            this.StartScrewNumber = new ToolNumberParameter("StartScrewNumber","1",ActNumber.ToString(),"","0",ActNumber.ToString());
            this.EndScrewNumber = new ToolNumberParameter("EndScrewNumber", "1", ActNumber.ToString(), "", "0", ActNumber.ToString());

            CountTextBox.SetBinding(TextBox.TextProperty, ScrewsCount.getBindingNumberValue());
            StartNumberTextBox.SetBinding(TextBox.TextProperty, StartScrewNumber.getBindingNumberValue());
            EndNumberTextBox.SetBinding(TextBox.TextProperty, EndScrewNumber.getBindingNumberValue());

            // Each of the three values feeds the converter, so a change to any one reruns it.
            // ConverterParameter hands it this dialog, which it needs in order to check focus and
            // to write corrected values back.
            MultiBinding binding = new MultiBinding();
            binding.Bindings.Add(ScrewsCount.getBindingNumberValue());
            binding.Bindings.Add(StartScrewNumber.getBindingNumberValue());
            binding.Bindings.Add(EndScrewNumber.getBindingNumberValue());
            binding.ConverterParameter = this;
            binding.Converter = new ScrewsNumberToEnabled();
            StartButton.SetBinding(IsEnabledProperty, binding);
        }

        public DIALOGRESULT result
        {
            get;
            set;
        }

        /// <summary>
        /// Blocks the caller inside PushFrame while input is still dispatched; the code after it
        /// runs only once a handler sets frame.Continue to false.
        /// </summary>
        public void Show()
        {
            frame = new DispatcherFrame();
            App.mainWindow.MainGrid.Children.Add(this);
            bool oldBackGroundView = App.mainFrame.backGroundView;
            App.mainFrame.backGroundView = true;
            Dispatcher.PushFrame(frame);
            // The previous backGroundView value is restored and the control is removed, so Show
            // can be called again and builds a new frame each time.
            this.Visibility = Visibility.Collapsed;
            App.mainFrame.backGroundView = oldBackGroundView;
            App.mainWindow.MainGrid.Children.Remove(this);
        }

        private void StartButton_Click(object sender, RoutedEventArgs e)
        {
            // IsEnabled is checked here because Return and the preset buttons also call this
            // handler, and they must not close the dialog with an invalid range.
            if (StartButton.IsEnabled)
            {
                result = DIALOGRESULT.OK;
                frame.Continue = false;
            }
        }

        private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // A preview handler sees Escape before the focused child does; it aborts with OK_ABBR
            // and marks the key handled.
            if (e.Key == Key.Escape)
            {
                this.result = DIALOGRESULT.OK_ABBR;
                frame.Continue = false;
                e.Handled = true;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(StartButton);
        }

        private void passwordBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Passing null for the event args is harmless because StartButton_Click never
                // reads them.
                this.StartButton_Click(sender, null);
            }
        }

        private void AbortButton_Click(object sender, RoutedEventArgs e)
        {
            this.result = DIALOGRESULT.OK_ABBR;
            frame.Continue = false;
        }

        private void lostFocus(object sender, RoutedEventArgs e)
        {
            // Refreshes all three boxes from their parameters, so values the converter corrected
            // while another box had focus become visible.
            CountTextBox.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            StartNumberTextBox.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            EndNumberTextBox.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The preset buttons set the count and then try to start; the converter treats focus
            // on Button25, Button50 or Button100 like an edit of the count box.
            CountTextBox.Text = "25";
            CountTextBox.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            StartButton_Click(sender, null);
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            CountTextBox.Text = "50";
            CountTextBox.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            StartButton_Click(sender, null);
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            CountTextBox.Text = "100";
            CountTextBox.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            StartButton_Click(sender, null);
        }
    }

    public class ScrewsNumberToEnabled : IMultiValueConverter
    {
        /// <summary>
        /// Static, so shared by every converter instance. While it is positive, each call uses up
        /// one unit and returns true without any recalculation.
        /// </summary>
        static int deep = 0;
        #region IMultiValueConverter Members

        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DiagramCountDialog owner = (parameter as DiagramCountDialog);
            if (deep > 0)
            {
                deep--;
                return true;
            }

            int screwsCount = owner.ScrewsCount.numberValue;
            int startScrewNumber = owner.StartScrewNumber.numberValue;
            int endScrewNumber = owner.EndScrewNumber.numberValue;
            int actScrewNumber = owner.ActNumber;

            // Count edited: the range is kept at the top end if it would overflow or already ends
            // at ActNumber. Example with ActNumber 200, start 150, count 100: 150+99=249>200, so
            // start=101 and end=200. With start 10 and count 25, end becomes 34.
            if (owner.CountTextBox.IsFocused || owner.Button25.IsFocused || owner.Button50.IsFocused || owner.Button100.IsFocused)
            {
                if (startScrewNumber + (screwsCount - 1) > actScrewNumber || endScrewNumber == actScrewNumber)
                {
                    startScrewNumber = actScrewNumber - (screwsCount - 1);
                    endScrewNumber = actScrewNumber;
                }
                else
                {
                    endScrewNumber = startScrewNumber + (screwsCount - 1);
                }
            }
            else if (owner.StartNumberTextBox.IsFocused)
            {
                // Start edited: the count shrinks to fit. Example with ActNumber 200, start 180,
                // count 50: 229>200, so count=21 and end=200.
                if(startScrewNumber + (screwsCount - 1) > actScrewNumber)
                {
                    screwsCount = actScrewNumber-startScrewNumber+1;
                    endScrewNumber = actScrewNumber;
                }
                else
                {
                    endScrewNumber = startScrewNumber + (screwsCount - 1);
                }
            }
            else if (owner.EndNumberTextBox.IsFocused)
            {
                // End edited: the count follows from the range, for example end 30 and start 10
                // give 21. A zero or negative result is raised to the count's minimum below.
                screwsCount = endScrewNumber - startScrewNumber + 1;
            }

            // Each value is clamped to its own parameter's min and max and written back only when
            // it differs from the current value, which limits needless writes to the bound
            // sources.
            if (owner.ScrewsCount.numberValue != screwsCount)
            {
                if (screwsCount < owner.ScrewsCount.min)
                {
                    screwsCount = owner.ScrewsCount.min;
                }
                if (screwsCount > owner.ScrewsCount.max)
                {
                    screwsCount = owner.ScrewsCount.max;
                }
                owner.ScrewsCount.numberValue = screwsCount;
            }
            if (owner.StartScrewNumber.numberValue != startScrewNumber)
            {
                if (startScrewNumber < owner.StartScrewNumber.min)
                {
                    startScrewNumber = owner.StartScrewNumber.min;
                }
                if (startScrewNumber > owner.StartScrewNumber.max)
                {
                    startScrewNumber = owner.StartScrewNumber.max;
                }
                owner.StartScrewNumber.numberValue = startScrewNumber;
            }
            if(owner.EndScrewNumber.numberValue != endScrewNumber)
            {
                if (endScrewNumber < owner.EndScrewNumber.min)
                {
                    endScrewNumber = owner.EndScrewNumber.min;
                }
                if(endScrewNumber > owner.EndScrewNumber.max)
                {
                    endScrewNumber = owner.EndScrewNumber.max;
                }
                owner.EndScrewNumber.numberValue = endScrewNumber;
            }

            // The locals compared here are the clamped values, so Start is enabled only when the
            // stored range is not reversed.
            if (startScrewNumber <= endScrewNumber)
            {
                return true;
            }
            else
                return false;
        }

        #endregion

        #region IMultiValueConverter Members


        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The binding only drives StartButton.IsEnabled, so no value ever flows back through
            // this converter.
            throw new NotImplementedException();
        }

        #endregion
    }
}
