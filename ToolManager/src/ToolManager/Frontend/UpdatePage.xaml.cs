/*
 * Loads a hex-encoded update file, checks that it fits the connected tool, streams it block by
 * block to the tool over a serial connection, and can then write the tool's saved parameters back.
 * ReadUpdateFile_Click decodes and checks the file into updateDataBytes and sets updateFileOkay.
 * The recovery combo box and ReadParamFile_Click settle parameterSetOkay and parameterTool, and a
 * multi-binding enables the start button only when these, the tool's read state and its serial
 * thread state allow it. StartUpdate_Click hands the page to the static UpdateThread on the thread
 * pool. That thread sends every block, checks each reply, rereads the tool and restores the
 * structs, reporting through the progress, stateText and state accessors, which marshal onto the
 * dispatcher.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;

using System.IO;
using System.Diagnostics;
using System.Threading;
using Microsoft.Win32;

using toolmanager.Parameter;
using toolmanager.Threads;


namespace toolmanager.Frontend
{
    public partial class UpdatePage : UserControl
    {
        /// <summary>
        /// Phases the worker reports through the state setter; each member selects one localized
        /// resource text, Update_State_1 to Update_State_7 in declaration order.
        /// </summary>
        public enum UPDATE_STATE
        {
            WRITEFLASH,
            WRITEEEPROM,
            CHECKCRC,
            DONE,
            ERROR,
            WAIT,
            WRITEPARAMETER,
        }


        /// <summary>
        /// Each dependency property is registered under the same string as its CLR wrapper below,
        /// because the constructor's bindings look them up by that string; renaming only one side
        /// breaks the binding without an exception.
        /// </summary>
        public static readonly DependencyProperty pageLabelProperty = DependencyProperty.Register("pageLabel", typeof(string), typeof(UpdatePage), new UIPropertyMetadata("???"));
        public static readonly DependencyProperty updateInProcessProperty = DependencyProperty.Register("updateInProcess", typeof(bool), typeof(UpdatePage), new UIPropertyMetadata(false));
        public static readonly DependencyProperty toolTypeFirmwareProperty = DependencyProperty.Register("toolTypeFirmware", typeof(TOOL_TYPE), typeof(UpdatePage), new UIPropertyMetadata(TOOL_TYPE.UNKNOWN));
        public static readonly DependencyProperty parameterSetOkayProperty = DependencyProperty.Register("parameterSetOkay", typeof(bool), typeof(UpdatePage), new UIPropertyMetadata(false));
        public static readonly DependencyProperty updateFileOkayProperty = DependencyProperty.Register("updateFileOkay", typeof(bool), typeof(UpdatePage), new UIPropertyMetadata(false));
        /// <summary>
        /// progress starts at 100, the same value the worker writes on completion or failure; it
        /// drives both the bar's value and, through ProgressBarValueToVisibility, the bar's
        /// visibility.
        /// </summary>
        public static readonly DependencyProperty progressProperty = DependencyProperty.Register("progress", typeof(int), typeof(UpdatePage), new UIPropertyMetadata(100));
        /// <summary>
        /// Registered as stateText, not under the field's name; the StatusTextBlock binding in the
        /// constructor refers to that string.
        /// </summary>
        public static readonly DependencyProperty stateProperty = DependencyProperty.Register("stateText", typeof(string), typeof(UpdatePage), new UIPropertyMetadata(""));


        /// <summary>
        /// Sum of the data lengths of all 0x03 records in the loaded file, reset to zero and
        /// recomputed by ReadUpdateFile_Click on each load.
        /// </summary>
        private uint flashBytesToWrite;
        /// <summary>
        /// Sum of the data lengths of all 0x05 records; UpdateThread divides by it for the EEPROM
        /// share of progress, and a total of zero drops that share rather than dividing.
        /// </summary>
        private uint eepromBytesToWrite;
        /// <summary>
        /// Address shown by the state setter for WRITEFLASH and WRITEEEPROM; UpdateThread copies
        /// its local address here just before setting state, so the status text carries the current
        /// block's address.
        /// </summary>
        private uint actualAddress;

        /// <summary>
        /// The flash share of progress is (highest address + 0x200) × 75 / 0x40000, with 0x40000 =
        /// 262144 and 0x200 = 512. An address of 0 gives 38400 / 262144 = 0 percent, and 0x3FE00
        /// gives exactly 75.
        /// </summary>
        private const uint flashBytesTotal = 0x40000;
        private const uint flashBytesPage = 0x200;
        private const uint eepromBytesTotal = 0x1000;

        /// <summary>
        /// Raw bytes decoded from the update file; ReadUpdateFile_Click replaces the array on each
        /// load and UpdateThread reads it from start to end. It starts empty, so nothing can be
        /// sent before a file is chosen.
        /// </summary>
        private byte[] updateDataBytes = new byte[0];
        private byte[] nonSenseFrameProg3 = new byte[] { 0x00, 0x07, 0xD5, 0xAB, 0x7F, 0x03, 0x08, 0xB4, 0x17 };
        private byte[] nonSenseFrameRenriLor = new byte[] { 0x00, 0x07, 0x4E, 0x55, 0xD0, 0xAF, 0x08, 0x74, 0xB1 };


        /// <summary>
        /// The tool the page works on; UpdateThread uses its connection, struct table and thread
        /// state, and rebuilds its structs after flashing.
        /// </summary>
        public Tool tool { get; set; }
        /// <summary>
        /// Source of the parameters written back after flashing: a clone of tool for recovery index
        /// 0, null for index 1 (no restore), or the tool loaded by ReadParamFile_Click for index 2.
        /// </summary>
        public Tool parameterTool { get; set; }

        /// <summary>
        /// updateInProcess and the other plain accessors below go straight to GetValue and
        /// SetValue, which WPF allows only on the owning thread; the worker therefore changes
        /// updateInProcess only through DisableControls and EnableControl posted to the dispatcher.
        /// </summary>
        public bool updateInProcess
        {
            get { return (bool)GetValue(updateInProcessProperty); }
            set { SetValue(updateInProcessProperty, value); }
        }
        public TOOL_TYPE toolTypeFirmware
        {
            get { return (TOOL_TYPE)GetValue(toolTypeFirmwareProperty); }
            set { SetValue(toolTypeFirmwareProperty, value); }
        }
        public bool parameterSetOkay
        {
            get { return (bool)GetValue(parameterSetOkayProperty); }
            set { SetValue(parameterSetOkayProperty, value); }
        }
        public bool updateFileOkay
        {
            get { return (bool)GetValue(updateFileOkayProperty); }
            set { SetValue(updateFileOkayProperty, value); }
        }

        /// <summary>
        /// Usable from the worker thread: a read goes through Dispatcher.Invoke and blocks until
        /// the UI thread answers, while a write is queued with BeginInvoke and returns at once.
        /// </summary>
        public int progress
        {
            get
            {
                try
                {
                    // Invoke runs the lookup on the UI thread and returns its boxed value; the
                    // trailing argument is handed to the callback, which does not use it.
                    return (int)this.Dispatcher.Invoke(DispatcherPriority.DataBind,
                            new DispatcherOperationCallback(delegate { return GetValue(progressProperty); }),
                            progressProperty
                        );
                }
                catch
                {
                    // Any exception during the marshalled read or the unboxing yields the
                    // registered default of 100.
                    return (int)progressProperty.DefaultMetadata.DefaultValue;
                }
            }
            set
            {
                // The write is only queued, so a read right after a set from another thread can
                // still see the previous value; the new value is captured by the anonymous
                // delegate.
                this.Dispatcher.BeginInvoke(DispatcherPriority.DataBind,
                        new SendOrPostCallback(delegate { SetValue(progressProperty, value); }), value);
            }
        }
        /// <summary>
        /// Same marshalling as progress: blocking reads through Invoke, queued writes, and the
        /// registered default when the read fails.
        /// </summary>
        public string stateText
        {
            get
            {
                try
                {
                    return (string)this.Dispatcher.Invoke(DispatcherPriority.DataBind,
                            new DispatcherOperationCallback(delegate { return GetValue(stateProperty); }),
                            stateProperty
                        );
                }
                catch
                {
                    return (string)stateProperty.DefaultMetadata.DefaultValue;
                }
            }
            set
            {
                // Updates are posted at DataBind priority, so successive state texts appear in the
                // order they were queued.
                this.Dispatcher.BeginInvoke(DispatcherPriority.DataBind,
                        new SendOrPostCallback(delegate { SetValue(stateProperty, value); }), value);
            }
        }
        /// <summary>
        /// The setter turns an UPDATE_STATE into a localized resource string from the main window
        /// and pushes it into stateText; the enum value itself is not kept in any field.
        /// </summary>
        public UPDATE_STATE state
        {
            get
            {
                return UPDATE_STATE.DONE;
            }
            set
            {
                switch (value)
                {
                    case UPDATE_STATE.WRITEFLASH:
                        // The flash and EEPROM texts append the page's actualAddress in lower-case
                        // hex after two spaces, e.g. 130560 gives "  0x1fe00", so that field must
                        // be updated before state is set.
                        stateText = App.mainWindow.FindResource("Update_State_1").ToString() + String.Format("  0x{0:x}", actualAddress); break;
                    case UPDATE_STATE.WRITEEEPROM:
                        stateText = App.mainWindow.FindResource("Update_State_2").ToString() + String.Format("  0x{0:x}", actualAddress); break;
                    case UPDATE_STATE.CHECKCRC:
                        stateText = App.mainWindow.FindResource("Update_State_3").ToString(); break;
                    case UPDATE_STATE.DONE:
                        stateText = App.mainWindow.FindResource("Update_State_4").ToString(); break;
                    case UPDATE_STATE.ERROR:
                        stateText = App.mainWindow.FindResource("Update_State_5").ToString(); break;
                    case UPDATE_STATE.WAIT:
                        stateText = App.mainWindow.FindResource("Update_State_6").ToString(); break;
                    case UPDATE_STATE.WRITEPARAMETER:
                        stateText = App.mainWindow.FindResource("Update_State_7").ToString(); break;
                }
            }
        }

        public string pageLabel
        {
            get { return (string)GetValue(pageLabelProperty); }
            set { SetValue(pageLabelProperty, value); }
        }

        
        /// <summary>
        /// Only loads the XAML; the tool constructor chains to it so that every named control
        /// exists before it is configured.
        /// </summary>
        public UpdatePage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Configures controls by runlevel and tool state, and wires the bindings that drive the
        /// progress bar, the status text and the start button. The whole body sits inside a try
        /// with an empty catch, so an exception stops the remaining setup at that point and nothing
        /// reports it.
        /// </summary>
        public UpdatePage(Tool tool):this()
        {
            try
            {
                 this.tool = tool;

                // Hidden and disabled by default; only the MANUFACTURER runlevel below makes this
                // recovery option selectable.
                RecoveryModeOpt1ComboBoxItem.Visibility = Visibility.Collapsed;
                RecoveryModeOpt1ComboBoxItem.IsEnabled = false;


                // FormatButton is shown for ADMINISTRATOR and MANUFACTURER and hidden for
                // PROGRAMMER, NET_ADMINISTRATOR and GAUGING. Each listed runlevel hides
                // ResetButton, and any other runlevel leaves both buttons as the XAML defines
                // them.
                switch (App.mainFrame.runlevel)
                {
                    case RUNLEVEL.PROGRAMMER:
                    case RUNLEVEL.NET_ADMINISTRATOR:
                    case RUNLEVEL.GAUGING:
                        FormatButton.Visibility = Visibility.Hidden;
                        ResetButton.Visibility = Visibility.Hidden;
                        break;
                    case RUNLEVEL.ADMINISTRATOR:
                        FormatButton.Visibility = Visibility.Visible;
                        ResetButton.Visibility = Visibility.Hidden;
                        break;
                    case RUNLEVEL.MANUFACTURER:
                        FormatButton.Visibility = Visibility.Visible;
                        ResetButton.Visibility = Visibility.Hidden;
                        RecoveryModeOpt1ComboBoxItem.Visibility = Visibility.Visible;
                        RecoveryModeOpt1ComboBoxItem.IsEnabled = true;
                        break;
                }


                

                // The status panel and the bar start hidden. The binding below then takes over the
                // bar's Visibility, and StartUpdate_Click shows the panel.
                pageLabel = "Update_Nav_Element_Label";
                StatusStackPanel.Visibility = Visibility.Hidden;
                UpdateProgressBar.Visibility = Visibility.Hidden;
                // This local false only lasts until the multi-binding further down replaces it.
                UpdateStartButton.IsEnabled = false;


                // ProgressBar.Value follows this page's progress property by name, with the page
                // itself as source rather than the DataContext.
                Binding myBinding = new Binding("progress");
                myBinding.Source = this;
                UpdateProgressBar.SetBinding(ProgressBar.ValueProperty, myBinding);

                // A second binding on the same property drives the bar's Visibility through
                // ProgressBarValueToVisibility.
                Binding updateProgressBarVisibilityBinding = new Binding("progress");
                updateProgressBarVisibilityBinding.Source = this;
                updateProgressBarVisibilityBinding.Converter = new ProgressBarValueToVisibility();
                UpdateProgressBar.SetBinding(ProgressBar.VisibilityProperty, updateProgressBarVisibilityBinding);


                // StatusTextBlock.Text follows stateText, which the state setter fills from the
                // worker thread.
                Binding myStateBinding = new Binding("stateText");
                myStateBinding.Source = this;
                StatusTextBlock.SetBinding(TextBlock.TextProperty, myStateBinding);

                // Index 0 is the default recovery mode; RecoveryModeComboBox_SelectionChanged
                // decides parameterSetOkay for each index.
                RecoveryModeComboBox.SelectedIndex = 0;

                // ResetButton is hidden for every tool type outside this list; listed types keep
                // whatever the runlevel switch left.
                if ((tool.toolType != TOOL_TYPE.PROG3) &&
                    (tool.toolType != TOOL_TYPE.TORQBEE) &&
                    (tool.toolType != TOOL_TYPE.PROG5) &&
                    (tool.toolType != TOOL_TYPE.ACCUTOOL) &&
                    (tool.toolType != TOOL_TYPE.IXLELIN) &&
                    (tool.toolType != TOOL_TYPE.TORQUEFOX2) &&
                    (tool.toolType != TOOL_TYPE.OPTIBLIND) &&
                    (tool.toolType != TOOL_TYPE.PANASONIC))
                {
                    ResetButton.Visibility = Visibility.Hidden;
                }

                // When the VERSION struct's TOOL_TYPE text is BOOT: ResetButton and
                // RecoveryModeOptComboBoxItem are removed, index 2 is forced (the mode that needs
                // a file from ReadParamFile_Click), and toolReadComplete is set so the start
                // button's first condition holds without a full read.
                if ((tool.dataStructsHash["VERSION"] != null) && (((DataStruct)tool.dataStructsHash["VERSION"]).getGuiParameter("TOOL_TYPE").textValue == "BOOT"))
                {
                    ResetButton.Visibility = Visibility.Hidden;
                    RecoveryModeOptComboBoxItem.Visibility = Visibility.Collapsed;
                    RecoveryModeOptComboBoxItem.IsEnabled = false;
                    RecoveryModeComboBox.SelectedIndex = 2;
                    tool.toolReadComplete = true;
                }

                updateInProcess = false;

                // The start button is enabled only through startUpdateButtonConverter, which reads
                // its inputs by position, so the order of Bindings.Add matters: 0
                // toolReadComplete, 1 serialThreadActiveDP, 2 updateInProcess, 3 parameterSetOkay,
                // 4 updateFileOkay.
                MultiBinding myStartUpdateButtonMultiBinding = new MultiBinding();

                Binding myToolBinding = new Binding("toolReadComplete");
                myToolBinding.Source = tool;
                myStartUpdateButtonMultiBinding.Bindings.Add(myToolBinding);
                Binding myCommunicationBinding = new Binding("serialThreadActiveDP");
                myCommunicationBinding.Source = tool;
                myStartUpdateButtonMultiBinding.Bindings.Add(myCommunicationBinding);
                Binding myUpdateBinding = new Binding("updateInProcess");
                myUpdateBinding.Source = this;
                myStartUpdateButtonMultiBinding.Bindings.Add(myUpdateBinding);
                Binding myParameterSetBinding = new Binding("parameterSetOkay");
                myParameterSetBinding.Source = this;
                myStartUpdateButtonMultiBinding.Bindings.Add(myParameterSetBinding);
                Binding myUpdateFileBinding = new Binding("updateFileOkay");
                myUpdateFileBinding.Source = this;
                myStartUpdateButtonMultiBinding.Bindings.Add(myUpdateFileBinding);

                myStartUpdateButtonMultiBinding.Converter = new startUpdateButtonConverter();
                UpdateStartButton.SetBinding(Button.IsEnabledProperty, myStartUpdateButtonMultiBinding);

                if ((tool.dataStructsHash["VERSION"]==null) || (((DataStruct)tool.dataStructsHash["VERSION"]).getGuiParameter("TOOL_TYPE").textValue != "BOOT"))
                {
                    FirmwareTextBlock.Text = tool.firmwareVersion[0].ToString() + "." + tool.firmwareVersion[1] + "." + tool.firmwareVersion[2].ToString() + "." + tool.firmwareVersion[3].ToString();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Start is allowed only when the tool was read completely, its serial thread is NOT_ACTIVE
        /// or RUN, no update is in progress, the parameter source is settled and the update file
        /// fits the tool. Any other thread state, READY for example, keeps the button disabled.
        /// </summary>
        public class startUpdateButtonConverter : IMultiValueConverter
        {
            public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // The inputs must arrive in binding order as bool, THREAD_STATE, bool, bool, bool;
                // each is unboxed by index.
                return ((bool)value[0]) && ((((THREAD_STATE)value[1]) == THREAD_STATE.NOT_ACTIVE) || ((THREAD_STATE)value[1] == THREAD_STATE.RUN))  && (!((bool)value[2]) && ((bool)value[3])) && ((bool)value[4]);
            }

            /// <summary>
            /// Only one-way use is supported; a two-way binding would throw here.
            /// </summary>
            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }


        /// <summary>
        /// Lets the user pick a .upd file, decodes its hex text, walks every block to check the
        /// structure and a single protocol version, totals the flash and EEPROM payloads, and maps
        /// the version to a tool label. updateFileOkay ends true only when the walk completes and
        /// the version fits the connected tool.
        /// </summary>
        private void ReadUpdateFile_Click(object sender, RoutedEventArgs e)
        {

            OpenFileDialog openFileDialog;
            try
            {
                openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = "*.upd|*.upd";
                // Cancelling or a failing dialog returns before anything is touched, so the
                // previously loaded file and its updateFileOkay stay in place.
                if (openFileDialog.ShowDialog() != true)
                {
                    return;
                }
            }
            catch
            {
                return;
            }

            try
            {
                string hexString;
                using (StreamReader streamReader = new StreamReader(openFileDialog.FileName))
                {
                    hexString = streamReader.ReadToEnd();
                }
                // Cleared only once the new file has been read; from here on any early return
                // leaves the file rejected, even if updateDataBytes already holds part of the new
                // data.
                updateFileOkay = false;
                // Two hex characters per byte: the text "0A1F" (length 4) gives {0x0A, 0x1F}. An
                // odd length makes the last pair index past the string, and a non-hex pair fails
                // Byte.Parse; both end in the catch below.
                updateDataBytes = new byte[hexString.Length / 2];
                for (int i = 0; i < hexString.Length; i += 2)
                {
                    updateDataBytes[i / 2] = Byte.Parse(hexString[i].ToString() + hexString[i + 1].ToString(), System.Globalization.NumberStyles.HexNumber);
                }
            }
            catch
            {
                return;
            }

            // protocolVersion stays 0 until the first block supplies it; each later block must
            // repeat that value.
            uint protocolVersion = 0;
            flashBytesToWrite = 0;
            eepromBytesToWrite = 0;

            // A block is a 2-byte big-endian length L followed by L bytes: a 4-byte protocol
            // version, then L − 4 bytes of records. jumpForward always points at the next block's
            // length field.
            int jumpForward = 0;
            while (jumpForward < updateDataBytes.Length)
            {
                ushort blockLength = 0;
                // Here blockLength is L + 2, the block including its length field; the length
                // bytes 00 0A give blockLength 12.
                if (jumpForward + 2 < updateDataBytes.Length)
                {
                    blockLength = (ushort)((updateDataBytes[jumpForward] << 8 | updateDataBytes[jumpForward + 1]) + 2);
                }
                else
                {
                    // A trailing fragment too short for a length field ends parsing with
                    // updateFileOkay still false and the tool label untouched.
                    return;
                }
                jumpForward += 2;
                // After the length field, all L bytes of the block must lie inside the buffer; a
                // truncated block rejects the file.
                if (jumpForward + blockLength - 2 > updateDataBytes.Length) return;
                // The first four bytes of the block are a big-endian version, e.g. 12 34 56 78
                // reads as 0x12345678.
                uint tempVersion = (uint)(updateDataBytes[jumpForward] << 24) | (uint)(updateDataBytes[jumpForward + 1] << 16) | (uint)(updateDataBytes[jumpForward + 2] << 8) | updateDataBytes[jumpForward + 3];

                // A block whose version reads 0 leaves protocolVersion unset, so the next block's
                // value is taken instead.
                if (protocolVersion == 0)
                {
                    protocolVersion = tempVersion;
                }


                // Mixed versions reject the file with updateFileOkay still false.
                if (protocolVersion != tempVersion)
                {
                    return;
                }

 
                // i counts bytes within the record area of L − 4 bytes, i.e. blockLength − 6. Each
                // record is one opcode byte plus a body whose size depends on the opcode; the
                // bound is checked only before each record, and an opcode with no case below
                // consumes just its own byte.
                jumpForward += 4;
                ushort i = 0;
                while (i < blockLength - 6)
                {
                    switch (updateDataBytes[i++ + jumpForward])
                    {
                        // Opcode 0x00 has two body bytes, which are skipped.
                        case 0x00:
                            i += 2;
                            break;

                        // Opcodes 0x01, 0x02 and 0x04 carry three address bytes and a two-byte
                        // field; only their size matters here, 1 + 3 + 2 = 6 bytes in all.
                        case 0x01:
                            {
                                byte a;
                                ushort h;

                                /*6*/
                                a = updateDataBytes[i + jumpForward];
                                a = updateDataBytes[i + jumpForward + 1];
                                a = updateDataBytes[i + jumpForward + 2];
                                i += 3;
                                /*9*/
                                h = (ushort)(updateDataBytes[i + jumpForward] << 8 | updateDataBytes[i + jumpForward + 1]);
                                i += 2;
                                /*11*/
                            }
                            break;
                        case 0x02:
                            {
                                byte a;
                                ushort h;
                                /*6*/
                                a = updateDataBytes[i + jumpForward];
                                a = updateDataBytes[i + jumpForward + 1];
                                a = updateDataBytes[i + jumpForward + 2];
                                i += 3;
                                /*9*/
                                h = (ushort)(updateDataBytes[i + jumpForward] << 8 | updateDataBytes[i + jumpForward + 1]);
                                i += 2;
                                /*11*/
                            }

                            break;
                        // Opcode 0x03 has a 3-byte address, a 2-byte big-endian count h and h data
                        // bytes, and h adds to flashBytesToWrite. Count bytes 01 00 give h = 256,
                        // so the record spans 1 + 3 + 2 + 256 = 262 bytes.
                        case 0x03:
                            {
                                byte a;
                                ushort h;
                                /*6*/
                                a = updateDataBytes[i + jumpForward];
                                a = updateDataBytes[i + jumpForward + 1];
                                a = updateDataBytes[i + jumpForward + 2];
                                i += 3;
                                /*9*/
                                h = (ushort)(updateDataBytes[i + jumpForward] << 8 | updateDataBytes[i + jumpForward + 1]);
                                i += 2;
                                /*11*/
                                i += h;

                                /*h+11*/
                                flashBytesToWrite += h;
                            }
                            break;
                        case 0x04:
                            {
                                byte a;
                                ushort h;
                                /*6*/
                                a = updateDataBytes[i + jumpForward];
                                a = updateDataBytes[i + jumpForward + 1];
                                a = updateDataBytes[i + jumpForward + 2];
                                i += 3;
                                /*9*/
                                h = (ushort)(updateDataBytes[i + jumpForward] << 8 | updateDataBytes[i + jumpForward + 1]);
                                i += 2;
                                /*11*/
                            }
                            break;
                        // Opcode 0x05 has the same layout as 0x03, but its count h adds to
                        // eepromBytesToWrite.
                        case 0x05:
                            {
                                byte a;
                                ushort h;

                                /*6*/
                                a = updateDataBytes[i + jumpForward];
                                a = updateDataBytes[i + jumpForward + 1];
                                a = updateDataBytes[i + jumpForward + 2];
                                i += 3;
                                /*9*/
                                h = (ushort)(updateDataBytes[i + jumpForward] << 8 | updateDataBytes[i + jumpForward + 1]);
                                i += 2;
                                /*11*/
                                i += h;
                                /*h+11*/
                                eepromBytesToWrite += h;
                            }
                            break;
                        // Opcode 0x06 has one byte and four more, six bytes with the opcode.
                        case 0x06:
                            {
                                byte a;
                                a = updateDataBytes[i + jumpForward];
                                i += 1;
                                /*6*/
                                i += 4;
                                /*10*/
                            }
                            break;
                        // Opcode 0x07 has five body bytes; UpdateThread treats this record as the
                        // start of the CRC check phase.
                        case 0x07:
                            /*6*/
                            i += 5;
                            /*11*/
                            break;
                    }
                }
                // jumpForward already moved past the length field and the version, so adding the
                // record bytes lands on the next length field: start + 2 + 4 + (L − 4) = start + L
                // + 2.
                jumpForward += i;
            }

            // Reached only once the whole buffer has been walked. An empty file skips the loop and
            // arrives here with protocolVersion 0, which falls into the default case.
            FirmwareInfosStackPanel.Visibility = Visibility.Visible;
            FileNameTextBlock.Text = openFileDialog.SafeFileName;
            // Set true provisionally; the switch below clears it when the file's version does not
            // fit the tool.
            updateFileOkay = true;

            ToolTextBlock.Foreground = new SolidColorBrush(Colors.Black);
            // Each known protocol version selects a label and the tool types it fits; some pairs
            // of versions differ only in requiring Is_U_Type to be false or true. A mismatch
            // paints the label red and rejects the file.
            switch (protocolVersion)
            {
                case 0xD5AB7F03:
                    ToolTextBlock.Text = "PROG3";
                    if (tool.toolType != TOOL_TYPE.PROG3)
                    {
                        ToolTextBlock.Foreground = new SolidColorBrush(Colors.Red);
                        updateFileOkay = false;
                    }                    
                    break;
                case 0xD5AB7F04:
                    ToolTextBlock.Text = "PROG3";
                    if (tool.toolType != TOOL_TYPE.PROG3)
                    {
                        ToolTextBlock.Foreground = new SolidColorBrush(Colors.Red);
                        updateFileOkay = false;
                    }
                    break;
                case 0xCB135E12:
                    ToolTextBlock.Text = "TorqBee";
                    // This version fits three tool types, and only while Is_U_Type is false; its
                    // neighbour below needs Is_U_Type true.
                    if ((tool.toolType != TOOL_TYPE.TORQBEE && tool.toolType != TOOL_TYPE.PROG5 && tool.toolType != TOOL_TYPE.PANASONIC) || tool.Is_U_Type)
                    {
                        ToolTextBlock.Foreground = new SolidColorBrush(Colors.Red);
                        updateFileOkay = false;
                    }
                    break;
                case 0xCB135E15:
                    ToolTextBlock.Text = "TorqBee - U";
                    if ((tool.toolType != TOOL_TYPE.TORQBEE && tool.toolType != TOOL_TYPE.PROG5 && tool.toolType != TOOL_TYPE.PANASONIC) || !tool.Is_U_Type)
                    {
                        ToolTextBlock.Foreground = new SolidColorBrush(Colors.Red);
                        updateFileOkay = false;
                    }
                    break;
                case 0x4E55D0AF:
                    ToolTextBlock.Text = "RENRILOR";
                    if (tool.toolType != TOOL_TYPE.RENRILOR)
                    {
                        ToolTextBlock.Foreground = new SolidColorBrush(Colors.Red);
                        updateFileOkay = false;
                    }
                    break;
                case 0x4E55D0B0:
                    ToolTextBlock.Text = "RENRILOR";
                    if (tool.toolType != TOOL_TYPE.RENRILOR)
                    {
                        ToolTextBlock.Foreground = new SolidColorBrush(Colors.Red);
                        updateFileOkay = false;
                    }
                    break;

                case 0xC9C5C844:
                    ToolTextBlock.Text = "NIET2";
                    if (tool.toolType != TOOL_TYPE.NIET2)
                    {
                        ToolTextBlock.Foreground = new SolidColorBrush(Colors.Red);
                        updateFileOkay = false;
                    }
                    break;
                case 0x1ABF45A3:
                    ToolTextBlock.Text = "MV3";
                    if (tool.toolType != TOOL_TYPE.MV3)
                    {
                        ToolTextBlock.Foreground = new SolidColorBrush(Colors.Red);
                        updateFileOkay = false;
                    }
                    break;
                case 0xC5907AB4:
                    ToolTextBlock.Text = "TCB";
                    if (tool.toolType != TOOL_TYPE.TCB)
                    {
                        ToolTextBlock.Foreground = new SolidColorBrush(Colors.Red);
                        updateFileOkay = false;
                    }
                    break;

                case 0xF3AA125E:
                    ToolTextBlock.Text = "IXLELIN";
                    if (tool.toolType != TOOL_TYPE.IXLELIN || tool.Is_U_Type)
                    {
                        ToolTextBlock.Foreground = new SolidColorBrush(Colors.Red);
                        updateFileOkay = false;
                    }

                    break;
                case 0xF3AA125F:
                    ToolTextBlock.Text = "IXLELIN - U";
                    if (tool.toolType != TOOL_TYPE.IXLELIN || !tool.Is_U_Type)
                    {
                        ToolTextBlock.Foreground = new SolidColorBrush(Colors.Red);
                        updateFileOkay = false;
                    }
                    break;
                case 0xCB135E13:
                    ToolTextBlock.Text = "TORQUEFOX2";
                    if (tool.toolType != TOOL_TYPE.TORQUEFOX2)
                    {
                        ToolTextBlock.Foreground = new SolidColorBrush(Colors.Red);
                        updateFileOkay = false;
                    }
                    break;
                case 0x34ECF742:
                    ToolTextBlock.Text = "OPTIBLIND";
                    if (tool.toolType != TOOL_TYPE.OPTIBLIND || tool.Is_U_Type)
                    {
                        ToolTextBlock.Foreground = new SolidColorBrush(Colors.Red);
                        updateFileOkay = false;
                    }
                    break;
                case 0x34ECF743:
                    ToolTextBlock.Text = "OPTIBLIND - U";
                    if (tool.toolType != TOOL_TYPE.OPTIBLIND || !tool.Is_U_Type)
                    {
                        ToolTextBlock.Foreground = new SolidColorBrush(Colors.Red);
                        updateFileOkay = false;
                    }
                    break;
                // Any version not listed, including 0 from an empty file, rejects the file.
                default:
                    ToolTextBlock.Text = "unbekannt";
                    ToolTextBlock.Foreground = new SolidColorBrush(Colors.Red);
                    updateFileOkay = false;
                    break;
            }
        }
        /// <summary>
        /// Loads a saved tool from an .xml or .dat file and accepts it as the parameter source only
        /// when its serial number equals the connected tool's. On a mismatch a dialog reports it,
        /// and parameterSetOkay and parameterTool keep their previous values.
        /// </summary>
        private void ReadParamFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog;
            try
            {
                openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = "*.xml;*.dat|*.xml;*.dat";
                if (openFileDialog.ShowDialog() != true)
                {
                    return;
                }
            }
            catch
            {
                return;
            }

            // The file is read once for the serial-number comparison and read again on a match to
            // fill parameterTool.
            Tool tempTool = App.mainFrame.ReadToolFromFile(openFileDialog.FileName);

            if (tool.toolSerienNumber == tempTool.toolSerienNumber)
            {
                parameterTool = App.mainFrame.ReadToolFromFile(openFileDialog.FileName);
                ParameterFileNameTextBlock.Text = openFileDialog.SafeFileName;
                parameterSetOkay = true;
            }
            else
            {
                Dialog myDialog = new Dialog(DIALOGTYPE.OK, ((string)App.mainWindow.FindResource("Dialog_Titel_2")), ((string)App.mainWindow.FindResource("Dialog_Message_28")));
                myDialog.Show();
            }
        }

        /// <summary>
        /// Starts the worker only while the tool's com thread is RUN or NOT_ACTIVE, the same states
        /// the start button converter accepts. Index 0 snapshots the current tool as the parameter
        /// source, index 1 clears it so nothing is restored, and index 2 keeps the tool loaded by
        /// ReadParamFile_Click.
        /// </summary>
        private void StartUpdate_Click(object sender, RoutedEventArgs e)
        {

            if ((tool.comThreadActive != THREAD_STATE.RUN) && (tool.comThreadActive != THREAD_STATE.NOT_ACTIVE)) return;

            StatusStackPanel.Visibility = Visibility.Visible;

            switch (RecoveryModeComboBox.SelectedIndex)
            {
                case 0:
                    // Taken here, before UpdateThread clears the tool's struct table after
                    // flashing, as the source for the restore.
                    parameterTool = (Tool)tool.Clone();

                    Trace.WriteLine("Firmware alt: " + parameterTool.firmwareVersion[0].ToString() + "." + parameterTool.firmwareVersion[1].ToString() + "." + parameterTool.firmwareVersion[2].ToString() + "." + parameterTool.firmwareVersion[3].ToString());
                    Trace.WriteLine("Firmware neu: " + tool.firmwareVersion[0].ToString() + "." + tool.firmwareVersion[1].ToString() + "." + tool.firmwareVersion[2].ToString() + "." + tool.firmwareVersion[3].ToString());
                    
                    break;
                case 1:
                    parameterTool = null;
                    break;
                case 2:
                    break;
            }
        

            // Runs UpdateThread on a pool thread; the page travels as the activeWindow of a
            // ThreadingHelper.
            ThreadPool.QueueUserWorkItem(new WaitCallback(UpdateThread), new ThreadingHelper("", null, this));
        }




        /// <summary>
        /// Reached on the UI thread through the worker's dispatcher post; setting updateInProcess
        /// feeds the third converter input, which disables the start button for the whole update.
        /// </summary>
        public void DisableControls()
        {
            ReadFirmwareButton.IsEnabled = false;
            RecoveryModeComboBox.IsEditable = false;
            ReadParameterButton.IsEnabled = false;
            updateInProcess = true;
        }
        /// <summary>
        /// Re-enables file selection and clears updateInProcess, so the start button converter
        /// evaluates again. ReadParameterButton is enabled here only for recovery index 3 and
        /// disabled for indices 0 to 2.
        /// </summary>
        public void EnableControl()
        {
            ReadFirmwareButton.IsEnabled = true;
            switch (RecoveryModeComboBox.SelectedIndex)
            {
                case 0:
                    ReadParameterButton.IsEnabled = false;
                    break;
                case 1:
                    ReadParameterButton.IsEnabled = false;
                    break;
                case 2:
                    ReadParameterButton.IsEnabled = false;
                    break;
                case 3:
                    ReadParameterButton.IsEnabled = true;
                    break;
            }
            updateInProcess = false;
        }


        /// <summary>
        /// Carries out the whole update on a pool thread. Unless the tool already reports BOOT, it
        /// first writes a BOOTLOADER struct through the com thread. It then reopens the port for
        /// MV3 or waits, drains stale input, sends each file block and checks its one-character
        /// reply, and reopens or waits again. With a parameter source, it restarts the com thread,
        /// rereads the tool and writes the saved structs back.
        /// </summary>
        public static void UpdateThread(object param)
        {
            ThreadingHelper paramHelper = (ThreadingHelper)param;
            paramHelper.threadName = "BOOTLOADER-THREAD";

            UpdatePage page = (UpdatePage)paramHelper.activeWindow;

            // Only a SerialPortConnection has the bootloaderActive flag used throughout; any other
            // connection ends with ERROR before anything is sent.
            if (page.tool.connection.GetType() != typeof(SerialPortConnection))
            {
                page.state = UPDATE_STATE.ERROR;
                return;
            }
            ((SerialPortConnection)page.tool.connection).bootloaderActive = true;

            paramHelper.addLog("Start");

            int i = 0;

            // These locals are separate from the page field of the same name, which is copied from
            // the local before each state change. maxActualAddress only grows, so the flash share
            // of progress does not move backward when address records come out of order.
            uint actualAddress = 0;
            uint maxActualAddress = 0;
            // The phase reported after each block; it holds whatever the latest phase-setting
            // record chose and starts as ERROR.
            UPDATE_STATE actualState = UPDATE_STATE.ERROR;

            // This byte is separate from page.progress: it becomes 1 once a 0x07 record is seen
            // and then adds the final 5 percent. actualEeprom holds the end address of the latest
            // EEPROM record.
            byte progress = 0;
            uint actualEeprom = 0;

            page.state = UPDATE_STATE.WAIT;

            // parameterTool is null for recovery index 1, so these trace lines sit in a try that
            // swallows the resulting exception.
            try
            {
                Trace.WriteLine("Firmware alt: " + page.parameterTool.firmwareVersion[0].ToString() + "." + page.parameterTool.firmwareVersion[1].ToString() + "." + page.parameterTool.firmwareVersion[2].ToString() + "." + page.parameterTool.firmwareVersion[3].ToString());
                Trace.WriteLine("Firmware neu: " + page.tool.firmwareVersion[0].ToString() + "." + page.tool.firmwareVersion[1].ToString() + "." + page.tool.firmwareVersion[2].ToString() + "." + page.tool.firmwareVersion[3].ToString());
            }
            catch { }
            
            // Posted, not invoked: the worker goes on without waiting for the controls to be
            // disabled.
            App.mainFrame.Dispatcher.BeginInvoke(DispatcherPriority.DataBind,
                new Action(
                    delegate
                    {
                        page.DisableControls();
                    }
                ));

            // A tool not reporting BOOT first gets Shadow_FileSave("Update") posted to the UI
            // thread and then the BOOTLOADER struct written; a tool already reporting BOOT skips
            // both.
            if ((page.tool.dataStructsHash["VERSION"] == null) || (((DataStruct)page.tool.dataStructsHash["VERSION"]).getGuiParameter("TOOL_TYPE").textValue != "BOOT"))
            {
                if (page.tool.connection != null)
                {
                    App.mainFrame.Dispatcher.BeginInvoke(DispatcherPriority.DataBind,
                            new Action(
                                delegate
                                {
                                    App.mainFrame.Shadow_FileSave("Update");
                                }
                            ));
                }

                Thread.Sleep(1000);

                // BOOTLOADER is created on demand in SYNCRONIZED state. Every struct is then set
                // SYNCRONIZED before BOOTLOADER is flipped to CHANGED, which leaves it the single
                // CHANGED entry.
                if (page.tool.dataStructsHash["BOOTLOADER"] == null)
                {
                    DataStruct myStruct = new DataStruct("BOOTLOADER", null);
                    myStruct.state = STATE.SYNCRONIZED;
                    page.tool.dataStructsHash.Add("BOOTLOADER", myStruct);
                }
                foreach (DictionaryEntry DictName in page.tool.dataStructsHash)
                {
                    ((DataStruct)DictName.Value).state = STATE.SYNCRONIZED;
                }

                ((DataStruct)page.tool.dataStructsHash["BOOTLOADER"]).state = STATE.CHANGED;
                // Allows the com thread to write and counts one more expected struct for
                // BOOTLOADER.
                page.tool.environment.comThreadPermitWrite = true;
                page.tool.environment.estimateStructs++;
                // Waits for the com thread to mark BOOTLOADER SYNCRONIZED, at most 500 polls of
                // 100 ms, about 50 s. If the com thread leaves RUN and NOT_ACTIVE, the wait ends
                // and flashing continues; if the polls run out, the worker logs, re-enables the
                // controls, clears bootloaderActive and returns.
                int di = 500;
                while (((DataStruct)page.tool.dataStructsHash["BOOTLOADER"]).state != STATE.SYNCRONIZED)
                {
                    if ((page.tool.comThreadActive != THREAD_STATE.RUN) && (page.tool.comThreadActive != THREAD_STATE.NOT_ACTIVE)) break;
                    if (--di == 0)
                    {
                        paramHelper.addLog("Fehler beim Initialisieren");

                        App.mainFrame.Dispatcher.BeginInvoke(DispatcherPriority.DataBind,
                            new Action(
                                delegate
                                {
                                    page.EnableControl();
                                }
                            ));

                        
                        ((SerialPortConnection)page.tool.connection).bootloaderActive = false;
                        return;
                    }
                    Thread.Sleep(100);
                }
            }

            // For MV3 the port is closed, the worker waits 2 s, and opening is retried every 100
            // ms up to 1500 times, about 150 s. Other types only wait 3 s.
            if (page.tool.toolType == TOOL_TYPE.MV3)
            {
                try
                {
                    if (page.tool.connection.isOpen) page.tool.connection.close();

                    Thread.Sleep(2000);

                    int tryOpen = 1500;
                    while (!page.tool.connection.isOpen)
                    {
                        if (tryOpen == 0) break;
                        Thread.Sleep(100);
                        try { page.tool.connection.open(); }
                        catch { }
                        tryOpen--;
                    }

                    paramHelper.addLog("COM-Port für Bootloader geöffnet");
                }
                catch
                {
                    paramHelper.addLog("COM-Port für Bootloader kann nicht geöffnet werden!");
                }
            }
            else
            {
                Thread.Sleep(3000);
            }

            // Reads at most 1024 characters the tool has already sent and discards them, so the
            // first block reply is not mixed with earlier output.
            try
            {
                string loSt = "";


                if (page.tool.connection.DataAvailable)
                {
                    char[] cArr = new char[1024];
                    int anz = page.tool.connection.streamReader.Read(cArr, 0, cArr.Length);
                    loSt += new string(cArr, 0, anz);
                }         
            }
            catch
            {
                paramHelper.addLog("Fehler beim Aufräumen");

                page.state = UPDATE_STATE.ERROR;
                ((SerialPortConnection)page.tool.connection).bootloaderActive = false;
                return;
            }

            // Sends the file block by block. i is the offset of the current block's length field,
            // and here blockLength is the raw L, so each block spans L + 2 bytes.
            while (i < page.updateDataBytes.Length)
            {
                int j = 0;
                ushort blockLength = (ushort)(page.updateDataBytes[j + i] << 8 | page.updateDataBytes[j + i + 1]);

                j += 2;

                /* Protokollversion in KeepAlive */
                j += 4;

                // The records are walked only to update the address, phase and progress for
                // display; the block is sent unchanged. Offsets mirror ReadUpdateFile_Click: the
                // records run from j = 6 up to L + 2.
                while (j < blockLength + 2)
                {
                    switch (page.updateDataBytes[j++ + i])
                    {
                        case 0x00:
                            j += 2;
                            break;
                        // Address records read a 24-bit big-endian address, e.g. 01 FE 00 gives
                        // 0x1FE00, and keep the largest address seen as the shown address.
                        case 0x01:
                            {
                                uint a;

                                /*6*/
                                a = (uint)(page.updateDataBytes[j + i] << 16 | page.updateDataBytes[j + i + 1] << 8 | page.updateDataBytes[j + i + 2]);
                                if (a > maxActualAddress) maxActualAddress = a;
                                j += 3;
                                /*9*/
                                j += 2;
                                /*11*/

                                actualAddress = maxActualAddress;
                                actualState = UPDATE_STATE.WRITEFLASH;
                            }
                            break;
                        case 0x02:
                            {
                                uint a;

                                /*6*/
                                a = (uint)(page.updateDataBytes[j + i] << 16 | page.updateDataBytes[j + i + 1] << 8 | page.updateDataBytes[j + i + 2]);
                                if (a > maxActualAddress) maxActualAddress = a;
                                j += 3;
                                /*9*/
                                j += 2;
                                /*11*/

                                actualAddress = maxActualAddress;
                                actualState = UPDATE_STATE.WRITEFLASH;
                            }

                            break;
                        case 0x03:
                            {
                                uint a;
                                ushort h;

                                /*6*/
                                a = (uint)(page.updateDataBytes[j + i] << 16 | page.updateDataBytes[j + i + 1] << 8 | page.updateDataBytes[j + i + 2]);
                                if (a > maxActualAddress) maxActualAddress = a;
                                j += 3;
                                /*9*/
                                h = (ushort)(page.updateDataBytes[j + i] << 8 | page.updateDataBytes[j + i + 1]);
                                j += 2;
                                /*11*/

                                j += h;

                                /*h+11*/
                                actualAddress = maxActualAddress;
                                actualState = UPDATE_STATE.WRITEFLASH;
                            }
                            break;
                        case 0x04:
                            {
                                uint a;

                                /*6*/
                                a = (uint)(page.updateDataBytes[j + i] << 16 | page.updateDataBytes[j + i + 1] << 8 | page.updateDataBytes[j + i + 2]);
                                if (a > maxActualAddress) maxActualAddress = a;
                                j += 3;
                                /*9*/
                                j += 2;
                                /*11*/

                                actualAddress = maxActualAddress;
                                actualState = UPDATE_STATE.WRITEFLASH;
                            }
                            break;
                        // Opcode 0x05 uses only the lower two of its three address bytes and then
                        // adds the data count. Address bytes 00 08 00 with h = 0x100 give
                        // actualEeprom 0x900, which is also shown as the current address.
                        case 0x05:
                            {
                                actualEeprom = (uint)(page.updateDataBytes[j + i + 1] << 8 | page.updateDataBytes[j + i + 2]);
                                j += 3;
                                /*9*/
                                ushort h = (ushort)(page.updateDataBytes[j + i] << 8 | page.updateDataBytes[j + i + 1]);
                                j += 2;
                                /*11*/

                                j += h;

                                /*h+11*/
                                actualEeprom += h;
                                actualAddress = actualEeprom;
                                actualState = UPDATE_STATE.WRITEEEPROM;
                            }
                            break;
                        case 0x06:
                            {
                                byte a;
                                a = page.updateDataBytes[j + i];
                                j += 1;

                                /*6*/
                                j += 4;
                                /*10*/
                            }
                            break;
                        // Opcode 0x07 switches the phase to CHECKCRC, clears the shown address and
                        // enables the final 5 percent.
                        case 0x07:
                            {
                                /*6*/
                                j += 5;
                                /*11*/
                                progress = 1;
                                actualAddress = 0;
                                actualState = UPDATE_STATE.CHECKCRC;
                            }
                            break;
                    }
                }

                try
                {
                    // AutoFlush pushes each Write to the underlying stream at once, so the reply
                    // wait below starts after the block has gone out.
                    page.tool.connection.streamWriter.AutoFlush = true;

                    if (page.tool.connection.isOpen)
                    {
                        // The whole block, including its length field (L + 2 bytes from offset i),
                        // is turned into a string through code page 1252 for the connection's text
                        // writer. A closed port clears bootloaderActive and ends the worker.
                        page.tool.connection.streamWriter.Write(Encoding.GetEncoding(1252).GetString(page.updateDataBytes, i, blockLength + 2));
                    }
                    else
                    {
                        ((SerialPortConnection)page.tool.connection).bootloaderActive = false;
                        return;
                    }
                }
                catch
                {
                    // A failed write closes the port, posts EnableControl, clears bootloaderActive
                    // and ends the worker.
                    page.tool.connection.close();

                    App.mainFrame.Dispatcher.BeginInvoke(DispatcherPriority.DataBind,
                    new Action(
                        delegate
                        {
                            page.EnableControl();
                        }
                        ));

                    ((SerialPortConnection)page.tool.connection).bootloaderActive = false;
                    return;
                }
                
                // Progress is up to 75 for flash from the highest address, up to 20 for EEPROM and
                // 5 once the CRC record has been seen, all in integer division. With
                // maxActualAddress 0x1FE00, actualEeprom 0x800 of 0x1000 and CRC seen: 0x20000 ×
                // 75 / 0x40000 = 37, 0x800 × 20 / 0x1000 = 10, plus 5, gives 52.
                page.progress = (int)((((((maxActualAddress + flashBytesPage) * 75) / flashBytesTotal) + (page.eepromBytesToWrite == 0 ? 0 : (actualEeprom * 20) / page.eepromBytesToWrite)) + (progress * 5)));
                // Field first, then state: the state setter formats the page field into the status
                // text.
                page.actualAddress = actualAddress;
                page.state = actualState;
                // Waits for a reply for at most 1000 polls of 10 ms, about 10 s. The first
                // successful read ends the wait however short it is, and only that chunk is
                // checked; a read error reports ERROR, re-enables the controls and stops.
                int maxTimeout = 1000;
                string loSt = "";
                while (maxTimeout > 0)
                {
                    try
                    {
                        if (page.tool.connection.DataAvailable)
                        {
                            char[] cArr = new char[1024];
                            int anz = page.tool.connection.streamReader.Read(cArr, 0, cArr.Length);
                            loSt += new string(cArr, 0, anz);                           
                            break;
                        }
                    }
                    catch
                    {       
                        page.state = UPDATE_STATE.ERROR;
                        paramHelper.addLog("Fehler beim Lesen des Antworts beim Programmieren");

                        App.mainFrame.Dispatcher.BeginInvoke(DispatcherPriority.DataBind,
                            new Action(
                                delegate
                                {
                                    page.EnableControl();
                                }
                                ));

                        ((SerialPortConnection)page.tool.connection).bootloaderActive = false;
                        return;
                    }

                    Thread.Sleep(10);
                    maxTimeout--;
                }
                // Only the first character of the reply counts, and 17 accepts the block. An empty
                // reply is replaced by 68 so that it takes the timeout branch below; the other
                // codes map to the messages in the switch.
                char[] feedback = new char[1];
                if (loSt != "")
                {
                    feedback = loSt.ToCharArray();
                    Trace.WriteLine("Adresse: " + actualAddress.ToString() + " Antwort:" + CMD.stringToHexEditorLike(ref loSt));
                }
                else
                {
                    feedback[0] = (char)68;
                }

                // A rejected block sets progress to 100 and ERROR, closes the port, re-enables the
                // controls, clears bootloaderActive and stops; no later block is sent.
                if (feedback[0] != 17)
                {
                    string error = "";

                    switch (feedback[0])
                    {
                        case (char)34:
                            error = "Flash, CRC-Fehler.";
                            break;
                        case (char)51:
                            error = "Falsche Signatur.";
                            break;
                        case (char)68:
                            error = "Timeout, keine Antwort vom Bootloader.";
                            break;
                        default:
                            error = "unbekannter Fehler.";
                            break;
                    }
                    paramHelper.addLog("falsche Antwort beim Programmieren: " + error + " 0x" + ((int)feedback[0]).ToString("X2"));

                    page.progress = 100;
                    page.state = UPDATE_STATE.ERROR;

                    try
                    {
                        page.tool.connection.close();
                    }
                    catch { }

                    App.mainFrame.Dispatcher.BeginInvoke(DispatcherPriority.DataBind,
                        new Action(
                            delegate
                            {
                                page.EnableControl();
                            }
                        ));

                    ((SerialPortConnection)page.tool.connection).bootloaderActive = false;
                    return;
                }
                // Moves on by the full block, length field included.
                i += blockLength + 2;
            }
            // All blocks were accepted. MV3 reopens its port with the same retry scheme as before
            // flashing; every type then waits 3 s and drains pending input once more.
            page.progress = 100;
            if (page.tool.toolType == TOOL_TYPE.MV3)
            {
                try
                {
                    if (page.tool.connection.isOpen) page.tool.connection.close();

                    Thread.Sleep(2000);

                    int tryOpen = 1500;
                    while (!page.tool.connection.isOpen)
                    {
                        if (tryOpen == 0) break;
                        Thread.Sleep(100);
                        try { page.tool.connection.open(); }
                        catch { }
                        tryOpen--;
                    }

                    paramHelper.addLog("COM-Port für Hauptprogramm geöffnet");
                }
                catch
                {
                    paramHelper.addLog("COM-Port für Hauptprogramm kann nicht geöffnet werden!");
                }
            }

            Thread.Sleep(3000);

            // Second drain, done as before flashing; a read error reports ERROR, clears
            // bootloaderActive and returns.
            try
            {
                string loSt = "";


                if (page.tool.connection.DataAvailable)
                {
                    char[] cArr = new char[1024];
                    int anz = page.tool.connection.streamReader.Read(cArr, 0, cArr.Length);
                    loSt += new string(cArr, 0, anz);
                }
            }
            catch
            {
                paramHelper.addLog("Fehler beim Aufräumen");

                page.state = UPDATE_STATE.ERROR;
                ((SerialPortConnection)page.tool.connection).bootloaderActive = false;
                return;
            }

            // Everything after flashing runs in one try; any exception lands in the catch at the
            // end, which reports ERROR and closes the port.
            try
            {
                // With a parameter source, the tool is reread under the new firmware and the saved
                // structs are written back; without one, the port is closed and the update is
                // reported DONE.
                if (page.parameterTool != null)
                {
                    Trace.WriteLine("Firmware alt: " + page.parameterTool.firmwareVersion[0].ToString() + "." + page.parameterTool.firmwareVersion[1].ToString() + "." + page.parameterTool.firmwareVersion[2].ToString() + "." + page.parameterTool.firmwareVersion[3].ToString());
                    Trace.WriteLine("Firmware neu: " + page.tool.firmwareVersion[0].ToString() + "." + page.tool.firmwareVersion[1].ToString() + "." + page.tool.firmwareVersion[2].ToString() + "." + page.tool.firmwareVersion[3].ToString());
                    // For MV3 the com thread state is set to READY and ComThreadStart is queued
                    // only if the reopened port is open; a closed port aborts the restore through
                    // the catch.
                    if (page.tool.toolType == TOOL_TYPE.MV3)
                    {
                        page.tool.comThreadActive = THREAD_STATE.READY;
                        if (page.tool.connection.isOpen)
                        {
                            ThreadPool.QueueUserWorkItem(new WaitCallback(ComThread.ComThreadStart), new ThreadingHelper("", page.tool, null));
                        }
                        else
                        {
                            throw new Exception();
                        }

                    }
                    // Gives the com thread up to 50 × 100 ms = 5 s to leave NOT_ACTIVE; any state
                    // other than RUN afterwards aborts the restore.
                    for (int f = 50; ((page.tool.comThreadActive == THREAD_STATE.NOT_ACTIVE) && (f > 0)); f--)
                    {
                        Thread.Sleep(100);
                    }
                    if (page.tool.comThreadActive != THREAD_STATE.RUN)
                    {
                        throw new Exception();
                    }


                    // Under the table's SyncRoot lock, every known struct is dropped, readOutQuick
                    // is set and plausibilityControl is cleared before the reread.
                    lock (page.tool.dataStructsHash.SyncRoot)
                    {
                        page.tool.dataStructsHash.Clear();
                        page.tool.readOutQuick = true;
                        page.tool.plausibilityControl = false;
                    }

                    if (page.tool.comThreadActive == THREAD_STATE.RUN)
                    {
                        // VERSION is read on its own first, with the connection's timeoutSek
                        // handed to waitForStructure; a VERSION that is not SYNCRONIZED afterwards
                        // aborts before the full read starts.
                        page.tool.addNewStruct("VERSION", null);

                        DataStruct actVer = (DataStruct)page.tool.dataStructsHash["VERSION"];

                        Tool readTool = page.tool;
                        ToolReadThreadProg3.waitForStructure(ref readTool, ref actVer, readTool.connection.timeoutSek);
                        if (actVer.state == STATE.SYNCRONIZED)
                        {
                            page.tool.stringToolType = actVer.getGuiParameter("TOOL_NAME").textValue;
                        }
                        else
                        {
                            paramHelper.addLog("Fehler: Werkzeugtyp nicht erkannt");
                            throw new Exception();
                        }

                        // The full read runs on its own pool thread.
                        ThreadPool.QueueUserWorkItem(new WaitCallback(ToolReadThreadProg3.ReadThread), new ThreadingHelper("", page.tool, null));
                    }
                    else
                    {
                        throw new Exception();
                    }

                    // Allows up to 50 × 100 ms for the read thread to raise toolReadActive. The
                    // worker then clears bootloaderActive and waits, with no limit, until
                    // toolReadActive falls.
                    for (int f = 50; ((page.tool != null) && (!page.tool.toolReadActive) && (f > 0)); f--)
                    {
                        Thread.Sleep(100);
                    }


                    ((SerialPortConnection)page.tool.connection).bootloaderActive = false;

                    while (page.tool != null && page.tool.toolReadActive) Thread.Sleep(100);

                    // Only a complete read leads to a restore; otherwise no final state is set
                    // here and the controls are re-enabled at the end.
                    if (page.tool.toolReadComplete)
                    {
                        paramHelper.addLog("Werkzeug ausgelesen");

                        // Versions of the structs just read from the new firmware; each restored
                        // struct takes the version of its counterpart.
                        ushort progRecordVersion;
                        ushort scanRecordVersion;
                        ushort chainRecordVersion;
                        ushort toolConfigVersion;
                        ushort toolSetupVersion;
                        ushort wlanSetupVersion;
                        ushort ledSetupVersion;
                        ushort rf868SetupVersion;
                        ushort progFlowVersion;
                        ushort progStepVersion;
                        ushort barcodeVersion;
                        ushort chainVersion;
                        ushort toolStoreVersion;
                        string softwareVersion;

                        switch (page.tool.toolType)
                        {
                            case TOOL_TYPE.PROG3:
                            case TOOL_TYPE.TORQBEE:
                            case TOOL_TYPE.ACCUTOOL:
                            case TOOL_TYPE.PROG5:
                            case TOOL_TYPE.IXLELIN:
                            case TOOL_TYPE.TORQUEFOX2:
                            case TOOL_TYPE.OPTIBLIND:
                            case TOOL_TYPE.PANASONIC:

                                // Each of these keys must exist after the read; a missing one
                                // throws into the outer catch.
                                progRecordVersion = ((DataStruct)page.tool.dataStructsHash["PROGRECORD"]).version;
                                scanRecordVersion = ((DataStruct)page.tool.dataStructsHash["SCANRECORD"]).version;
                                chainRecordVersion = ((DataStruct)page.tool.dataStructsHash["CHAINRECORD"]).version;
                                toolConfigVersion = ((DataStruct)page.tool.dataStructsHash["TOOLCONFIG"]).version;
                                toolSetupVersion = ((DataStruct)page.tool.dataStructsHash["TOOLSETUP"]).version;
                                wlanSetupVersion = ((DataStruct)page.tool.dataStructsHash["WLANSETUP"]).version;
                                ledSetupVersion = ((DataStruct)page.tool.dataStructsHash["LEDSETUP"]).version;
                                rf868SetupVersion = ((DataStruct)page.tool.dataStructsHash["RF868SETUP"]).version;
                                progFlowVersion = ((DataStruct)page.tool.dataStructsHash["PROGFLOW:0"]).version;
                                progStepVersion = ((DataStruct)page.tool.dataStructsHash["PROGSTEP:0:0"]).version;
                                barcodeVersion = ((DataStruct)page.tool.dataStructsHash["BARCODE:0"]).version;
                                chainVersion = ((DataStruct)page.tool.dataStructsHash["CHAIN:0"]).version;
                                toolStoreVersion = ((DataStruct)page.tool.dataStructsHash["TOOLSTORE"]).version;
                                // SOFTWARE_VERSION of the new firmware is kept and later written
                                // into the restored TOOLCONFIG, so the value from parameterTool
                                // does not replace it.
                                softwareVersion = page.tool.getParameter("TOOLCONFIG", "SOFTWARE_VERSION").InvariantCultureTextValue;


                          


                                Trace.WriteLine("Firmware alt: " + page.parameterTool.firmwareVersion[0].ToString() + "." + page.parameterTool.firmwareVersion[1].ToString() + "." + page.parameterTool.firmwareVersion[2].ToString() + "." + page.parameterTool.firmwareVersion[3].ToString());
                                Trace.WriteLine("Firmware neu: " + page.tool.firmwareVersion[0].ToString() + "." + page.tool.firmwareVersion[1].ToString() + "." + page.tool.firmwareVersion[2].ToString() + "." + page.tool.firmwareVersion[3].ToString());

                                // The table is rebuilt from parameterTool alone. It is cleared,
                                // CHART and VERSION are skipped, and only names that have a case
                                // in the switch are added back, each marked CHANGED and stamped
                                // with the new version; any other name is dropped.
                                lock (page.tool)
                                {
                                    page.tool.dataStructsHash.Clear();
                                    page.tool.program_record.Clear();
                                    page.tool.barcode_record.Clear();
                                    page.tool.chain_record.Clear();

                                    page.tool.environment.estimateStructs = 0;
                                    page.tool.environment.completeStructs = 0;


                                    foreach (DictionaryEntry dE in page.parameterTool.dataStructsHash)
                                    {
                                        if (((DataStruct)dE.Value).dataStructName == "CHART") continue;
                                        if (((DataStruct)dE.Value).dataStructName == "VERSION") continue;

                                        DataStruct myDataStruct = (DataStruct)((DataStruct)dE.Value).Clone();
                                        myDataStruct.state = STATE.CHANGED;

                                        switch (myDataStruct.dataStructName)
                                        {
                                            // CHAIN, PROGFLOW and PROGSTEP entries with
                                            // OPT_RESERVE0 = 1 are not restored. CHAIN, BARCODE
                                            // and PROGFLOW are keyed name:program and PROGSTEP
                                            // name:program:step, so program 2, step 5 gives
                                            // PROGSTEP:2:5. Hashtable.Add throws on a duplicate
                                            // key, which ends in the outer catch.
                                            case "CHAIN":
                                                if (myDataStruct.getGuiParameter("OPT_RESERVE0").numberValue == 1) continue;
                                                myDataStruct.version = chainVersion;
                                                page.tool.dataStructsHash.Add(myDataStruct.dataStructName + ":" + myDataStruct.getGuiParameter("OPT_PROG_NUMBER").textValue, myDataStruct);
                                                break;
                                            case "BARCODE":
                                                myDataStruct.version = barcodeVersion;
                                                page.tool.dataStructsHash.Add(myDataStruct.dataStructName + ":" + myDataStruct.getGuiParameter("OPT_PROG_NUMBER").textValue, myDataStruct);
                                                break;
                                            case "PROGFLOW":
                                                if (myDataStruct.getGuiParameter("OPT_RESERVE0").numberValue == 1) continue;
                                                myDataStruct.version = progFlowVersion;
                                                page.tool.dataStructsHash.Add(myDataStruct.dataStructName + ":" + myDataStruct.getGuiParameter("OPT_PROG_NUMBER").textValue, myDataStruct);
                                                break;
                                            case "PROGSTEP":
                                                if (myDataStruct.getGuiParameter("OPT_RESERVE0").numberValue == 1) continue;
                                                myDataStruct.version = progStepVersion;
                                                page.tool.dataStructsHash.Add(myDataStruct.dataStructName + ":" + myDataStruct.getGuiParameter("OPT_PROG_NUMBER").textValue + ":" + myDataStruct.getGuiParameter("OPT_STEP_NUMBER").textValue, myDataStruct);
                                                break;
                                            case "WLANSETUP":
                                                myDataStruct.version = wlanSetupVersion;
                                                page.tool.dataStructsHash.Add(myDataStruct.dataStructName, myDataStruct);
                                                break;
                                            case "TOOLCONFIG":
                                                myDataStruct.version = toolConfigVersion;
                                                myDataStruct.getGuiParameter("SOFTWARE_VERSION").InvariantCultureTextValue = softwareVersion;
                                                page.tool.dataStructsHash.Add(myDataStruct.dataStructName, myDataStruct);
                                                break;
                                            case "TOOLSETUP":
                                                myDataStruct.version = toolSetupVersion;
                                                page.tool.dataStructsHash.Add(myDataStruct.dataStructName, myDataStruct);
                                                break;
                                            case "RF868SETUP":
                                                myDataStruct.version = rf868SetupVersion;
                                                page.tool.dataStructsHash.Add(myDataStruct.dataStructName, myDataStruct);
                                                break;
                                            case "LEDSETUP":
                                                myDataStruct.version = ledSetupVersion;
                                                page.tool.dataStructsHash.Add(myDataStruct.dataStructName, myDataStruct);
                                                break;
                                            case "PROGRECORD":
                                                myDataStruct.version = progRecordVersion;
                                                page.tool.dataStructsHash.Add(myDataStruct.dataStructName, myDataStruct);
                                                break;
                                            case "SCANRECORD":
                                                myDataStruct.version = scanRecordVersion;
                                                page.tool.dataStructsHash.Add(myDataStruct.dataStructName, myDataStruct);
                                                break;
                                            case "CHAINRECORD":
                                                myDataStruct.version = chainRecordVersion;
                                                page.tool.dataStructsHash.Add(myDataStruct.dataStructName, myDataStruct);
                                                break;
                                        }
                                    }

                                    // program_record, barcode_record and chain_record are rebuilt
                                    // in order from the eight bit-field parameters PROGRAMS_0 to
                                    // 7, BARCODES_0 to 7 and CHAINS_0 to 7 of the restored record
                                    // structs.
                                    for (int n = 0; n < 8; n++)
                                    {
                                        foreach (ToolBitParameter myBitParameter in ((ToolBitFieldParameter)page.tool.getParameter("PROGRECORD", "PROGRAMS_" + n.ToString())).bits)
                                        {
                                            page.tool.program_record.Add(myBitParameter);
                                        }
                                        foreach (ToolBitParameter myBitParameter in ((ToolBitFieldParameter)page.tool.getParameter("SCANRECORD", "BARCODES_" + n.ToString())).bits)
                                        {
                                            page.tool.barcode_record.Add(myBitParameter);
                                        }
                                        foreach (ToolBitParameter myBitParameter in ((ToolBitFieldParameter)page.tool.getParameter("CHAINRECORD", "CHAINS_" + n.ToString())).bits)
                                        {
                                            page.tool.chain_record.Add(myBitParameter);
                                        }
                                    }
                                    // Applies when the new firmware is at or above
                                    // Tool.storeVersion and the old one below it. TOOLSTORE has no
                                    // case in the loop above, so it is cloned from parameterTool
                                    // here and filled field by field from the old TOOLCONFIG and
                                    // TOOLSETUP values in the name pairs shown. A parameterTool
                                    // without TOOLSTORE throws into the outer catch.
                                    if (page.tool.compareFWVersion(Tool.storeVersion) >= 0 && page.parameterTool.compareFWVersion(Tool.storeVersion) < 0)
                                    {
                                        DataStruct myDataStruct = (DataStruct)((DataStruct)page.parameterTool.dataStructsHash["TOOLSTORE"]).Clone();
                                        myDataStruct.state = STATE.CHANGED;
                                        page.tool.dataStructsHash.Add(myDataStruct.dataStructName, myDataStruct);
                                        page.tool.getParameter("TOOLSTORE", "ACCU_VALUE").InvariantCultureTextValue = page.parameterTool.getParameter("TOOLCONFIG", "ACCU_VALUE").InvariantCultureTextValue;
                                        page.tool.getParameter("TOOLSTORE", "ACCU_OFFSET").InvariantCultureTextValue = page.parameterTool.getParameter("TOOLCONFIG", "ACCU_OFFSET").InvariantCultureTextValue;
                                        page.tool.getParameter("TOOLSTORE", "CURRENT_FACTOR").InvariantCultureTextValue = page.parameterTool.getParameter("TOOLCONFIG", "CURRENT_FACTOR").InvariantCultureTextValue;
                                        page.tool.getParameter("TOOLSTORE", "CURRENT_OFFSET").InvariantCultureTextValue = page.parameterTool.getParameter("TOOLCONFIG", "CURRENT_OFFSET").InvariantCultureTextValue;
                                        page.tool.getParameter("TOOLSTORE", "TEMP_FET_FACTOR").InvariantCultureTextValue = page.parameterTool.getParameter("TOOLCONFIG", "TEMP_FET_FACTOR").InvariantCultureTextValue;
                                        page.tool.getParameter("TOOLSTORE", "TEMP_FET_OFFSET").InvariantCultureTextValue = page.parameterTool.getParameter("TOOLCONFIG", "TEMP_FET_OFFSET").InvariantCultureTextValue;
                                        page.tool.getParameter("TOOLSTORE", "TEMP_MOTOR_FACTOR").InvariantCultureTextValue = page.parameterTool.getParameter("TOOLCONFIG", "TEMP_MOTOR_FACTOR").InvariantCultureTextValue;
                                        page.tool.getParameter("TOOLSTORE", "TEMP_MOTOR_OFFSET").InvariantCultureTextValue = page.parameterTool.getParameter("TOOLCONFIG", "TEMP_MOTOR_OFFSET").InvariantCultureTextValue;
                                        page.tool.getParameter("TOOLSTORE", "SERVICE_1_1").InvariantCultureTextValue = page.parameterTool.getParameter("TOOLCONFIG", "KI_4").InvariantCultureTextValue;
                                        page.tool.getParameter("TOOLSTORE", "SERVICE_1_0").InvariantCultureTextValue = page.parameterTool.getParameter("TOOLCONFIG", "KP_4").InvariantCultureTextValue;
                                        page.tool.getParameter("TOOLSTORE", "SERVICE_1_INTERVAL").InvariantCultureTextValue = page.parameterTool.getParameter("TOOLCONFIG", "KI_5").InvariantCultureTextValue;
                                        page.tool.getParameter("TOOLSTORE", "CAL_TIME_ACT_1").InvariantCultureTextValue = page.parameterTool.getParameter("TOOLCONFIG", "KI_3").InvariantCultureTextValue;
                                        page.tool.getParameter("TOOLSTORE", "CAL_TIME_ACT_0").InvariantCultureTextValue = page.parameterTool.getParameter("TOOLCONFIG", "KP_3").InvariantCultureTextValue;
                                        page.tool.getParameter("TOOLSTORE", "CAL_TIME_NEXT_1").InvariantCultureTextValue = page.parameterTool.getParameter("TOOLCONFIG", "K_SCAL_3").InvariantCultureTextValue;
                                        page.tool.getParameter("TOOLSTORE", "CAL_TIME_NEXT_0").InvariantCultureTextValue = page.parameterTool.getParameter("TOOLCONFIG", "KD_3").InvariantCultureTextValue;
                                        page.tool.getParameter("TOOLSTORE", "POTI_MIN_VALUE").InvariantCultureTextValue = page.parameterTool.getParameter("TOOLCONFIG", "KD_2").InvariantCultureTextValue;
                                        page.tool.getParameter("TOOLSTORE", "POTI_MAX_VALUE").InvariantCultureTextValue = page.parameterTool.getParameter("TOOLCONFIG", "K_SCAL_2").InvariantCultureTextValue;
                                        page.tool.getParameter("TOOLSTORE", "COUNT_MAX_CLEAN_BOX").InvariantCultureTextValue = page.parameterTool.getParameter("TOOLSETUP", "PARAM_47").InvariantCultureTextValue;
                                        page.tool.getParameter("TOOLSTORE", "COUNT_MAX_CLEAN_CHUCK").InvariantCultureTextValue = page.parameterTool.getParameter("TOOLSETUP", "PARAM_48").InvariantCultureTextValue;
                                        page.tool.getParameter("TOOLSTORE", "COUNT_MAX_SERVICE").InvariantCultureTextValue = page.parameterTool.getParameter("TOOLSETUP", "PARAM_49").InvariantCultureTextValue;
                                        page.tool.getParameter("TOOLSTORE", "COUNT_MAX_SERVICE_BLOCK").InvariantCultureTextValue = page.parameterTool.getParameter("TOOLSETUP", "PARAM_50").InvariantCultureTextValue;

                                        // When the old SMALL_TG_SENSOR is 1, SENSOR_PRESENT in the
                                        // restored TOOLCONFIG becomes 1; otherwise it keeps its
                                        // restored value.
                                        if (page.parameterTool.getParameter("TOOLCONFIG", "SMALL_TG_SENSOR").numberValue == 1)
                                        {
                                            page.tool.getParameter("TOOLCONFIG", "SENSOR_PRESENT").numberValue = 1;
                                        }
                                    }

                                    // Applies only when the old firmware is exactly Tool.piezoBit
                                    // and the new one is later. SOFTWARE_DATE is split on dots as
                                    // day, month, year. If it equals one of the two dates in the
                                    // code, SD_CARD_EXT_PART flips: 0 becomes 1 and any other
                                    // value 0. Text that fails to parse leaves datum at
                                    // DateTime.Now.
                                    if (page.parameterTool.compareFWVersion(Tool.piezoBit) == 0 && page.tool.compareFWVersion(Tool.piezoBit) > 0)
                                    {
                                        DateTime datum = DateTime.Now;

                                        try
                                        {
                                            string[] datumSTR = page.tool.getParameter("TOOLCONFIG", "SOFTWARE_DATE").textValue.Split('.');
                                            datum = new DateTime(int.Parse(datumSTR[2]), int.Parse(datumSTR[1]), int.Parse(datumSTR[0]));
                                        }
                                        catch { }
                                        if (datum.Equals(new DateTime(2019, 02, 12)) || datum.Equals(new DateTime(2019, 05, 03)))
                                        {
                                            page.tool.getParameter("TOOLCONFIG", "SD_CARD_EXT_PART").numberValue = (page.tool.getParameter("TOOLCONFIG", "SD_CARD_EXT_PART").numberValue == 0 ? 1 : 0);
                                        }
                                    }

                                    // When the update crosses wlanExperimental, these WLAN fields
                                    // are set to fixed defaults rather than restored.
                                    if (page.tool.compareFWVersion(Tool.wlanExperimental) >= 0 && page.parameterTool.compareFWVersion(Tool.wlanExperimental) < 0)
                                    {
                                        page.tool.getParameter("WLANSETUP", "SSID_BC_ACTIVE").numberValue = 0;
                                        page.tool.getParameter("WLANSETUP", "SERVER_UDP_A").numberValue = 500;
                                        page.tool.getParameter("WLANSETUP", "SERVER_UDP_B").numberValue = 500;
                                        page.tool.getParameter("WLANSETUP", "SERVER_UDP_C").numberValue = 5;
                                        page.tool.getParameter("WLANSETUP", "SERVER_UDP_D").numberValue = 5;
                                        page.tool.getParameter("WLANSETUP", "DEFAULT_DSN_A").numberValue = 150;
                                        page.tool.getParameter("WLANSETUP", "DEFAULT_DSN_B").numberValue = 55;
                                        page.tool.getParameter("WLANSETUP", "DEFAULT_DSN_C").numberValue = 70;
                                    }
                                    // Crossing V2_2_5_18 resets LIVE_TIMER to 0; a failure, such
                                    // as a missing parameter, is ignored.
                                    if (page.tool.compareFWVersion(Tool.V2_2_5_18) >= 0 && page.parameterTool.compareFWVersion(Tool.V2_2_5_18) < 0)
                                    {
                                        try
                                        {
                                            page.tool.getParameter("WLANSETUP", "LIVE_TIMER").numberValue = 0;
                                        }
                                        catch { }
                                    }


                                    // Crossing V2_2_5_32 adds the four structs CURTAB_TEXT:0 to
                                    // CURTAB_TEXT:3, each marked CHANGED; a failure stops the loop
                                    // and is ignored.
                                    if (page.tool.compareFWVersion(Tool.V2_2_5_32) >= 0 && page.parameterTool.compareFWVersion(Tool.V2_2_5_32) < 0)
                                    {
                                        try
                                        {
                                            for (byte n = 0; n < 4; n++)
                                            {
                                                page.tool.addNewStruct("CURTAB_TEXT:" + n.ToString(), null);
                                                ((DataStruct)page.tool.dataStructsHash["CURTAB_TEXT:" + n.ToString()]).state = STATE.CHANGED;
                                            }
                                        }
                                        catch { }
                                    }
                                    // Applied on every restore for types other than OPTIBLIND,
                                    // whatever the versions.
                                    if (page.tool.toolType != TOOL_TYPE.OPTIBLIND)
                                    {
                                        page.tool.getParameter("TOOLCONFIG", "BIT10_RESERVE").numberValue = 1;
                                    }
                                }
                                break;

                            // RENRILOR keeps the struct table just read and replaces only the
                            // listed structs. Each replacement takes the version of the struct it
                            // replaces.
                            case TOOL_TYPE.RENRILOR:

                                // Unlike the branch above, the table read from the new firmware is
                                // not cleared, so structs with no case in the switch keep their
                                // freshly read content.
                                lock (page.tool)
                                {
                                    page.tool.program_record.Clear();

                                    page.tool.environment.estimateStructs = 0;
                                    page.tool.environment.completeStructs = 0;


                                    foreach (DictionaryEntry dE in page.parameterTool.dataStructsHash)
                                    {
                                        DataStruct myDataStruct = (DataStruct)((DataStruct)dE.Value).Clone();
                                        myDataStruct.state = STATE.CHANGED;

                                        switch (myDataStruct.dataStructName)
                                        {
                                            // Structs with plain names are restored only if the
                                            // reread table has the same key; a missing one is
                                            // skipped, not added.
                                            case "TOOLDATAA_PRIV":
                                            case "TOOLDATAB_PRIV":
                                            case "TOOLDATAC_PRIV":
                                            case "TOOLDATAD_PRIV":
                                            case "TOOLDATAE_PRIV":
                                            case "WLANA_PRIV":
                                            case "WLANB_PRIV":
                                            case "WLANC_PRIV":
                                            case "WLAND_PRIV":
                                            case "WLANE_PRIV":
                                            case "WLANF_PRIV":
                                            case "WLANG_PRIV":
                                            case "WLANH_PRIV":
                                            case "VOLTAGEA_DATA_PRIV":
                                            case "VOLTAGEB_DATA_PRIV":
                                            case "CONTROLA_DATA_PRIV":
                                            case "CONTROLB_DATA_PRIV":
                                            case "CONTROLC_DATA_PRIV":
                                            case "CONTROLD_DATA_PRIV":
                                            case "CONTROLE_DATA_PRIV":
                                            case "CONTROLF_DATA_PRIV":
                                            case "JOB_PRIV":
                                            case "PROGRECORD":
                                                DataStruct dataStruct = (DataStruct)page.tool.dataStructsHash[myDataStruct.dataStructName];
                                                if (dataStruct != null)
                                                {
                                                    myDataStruct.version = dataStruct.version;
                                                    page.tool.dataStructsHash.Remove(myDataStruct.dataStructName);
                                                }
                                                else
                                                {
                                                    continue;
                                                }
                                                page.tool.dataStructsHash.Add(myDataStruct.dataStructName, myDataStruct);
                                                break;

                                            // Structs keyed name:program are added even without a
                                            // matching entry, taking the version of the name:0
                                            // entry instead; a missing name:0 throws into the
                                            // outer catch.
                                            case "SYNC_PRIV":
                                            case "CURRENT_DATA_PRIV":
                                            case "PROGRAM_SELECT_PRIV":
                                            case "MEASURE_DATA_PRIV":
                                            case "BARCODE_PRIV":
                                            case "WINDOWB_PRIV":
                                                DataStruct progNumberStruct = (DataStruct)page.tool.dataStructsHash[myDataStruct.dataStructName + ":" + myDataStruct.getGuiParameter("OPT_PROG_NUMBER").textValue];
                                                if (progNumberStruct != null)
                                                {
                                                    myDataStruct.version = progNumberStruct.version;
                                                    page.tool.dataStructsHash.Remove(myDataStruct.dataStructName + ":" + myDataStruct.getGuiParameter("OPT_PROG_NUMBER").textValue);
                                                }
                                                else
                                                {
                                                    myDataStruct.version = ((DataStruct)page.tool.dataStructsHash[myDataStruct.dataStructName + ":0"]).version;
                                                }
                                                page.tool.dataStructsHash.Add(myDataStruct.dataStructName + ":" + myDataStruct.getGuiParameter("OPT_PROG_NUMBER").textValue, myDataStruct);
                                                break;

                                            // The same rule for structs keyed name:program:step,
                                            // falling back to name:0:0.
                                            case "WINDOWA_PRIV":
                                            case "PROGRAM_STEP_PRIV":
                                                DataStruct progStepStruct = (DataStruct)page.tool.dataStructsHash[myDataStruct.dataStructName + ":" + myDataStruct.getGuiParameter("OPT_PROG_NUMBER").textValue + ":" + myDataStruct.getGuiParameter("OPT_STEP_NUMBER").textValue];
                                                if (progStepStruct != null)
                                                {
                                                    myDataStruct.version = progStepStruct.version;
                                                    page.tool.dataStructsHash.Remove(myDataStruct.dataStructName + ":" + myDataStruct.getGuiParameter("OPT_PROG_NUMBER").textValue + ":" + myDataStruct.getGuiParameter("OPT_STEP_NUMBER").textValue);
                                                }
                                                else
                                                {
                                                    myDataStruct.version = ((DataStruct)page.tool.dataStructsHash[myDataStruct.dataStructName + ":0:0"]).version;
                                                }
                                                page.tool.dataStructsHash.Add(myDataStruct.dataStructName + ":" + myDataStruct.getGuiParameter("OPT_PROG_NUMBER").textValue + ":" + myDataStruct.getGuiParameter("OPT_STEP_NUMBER").textValue, myDataStruct);
                                                break;
                                        }
                                    }

                                    // Only program_record is rebuilt for this type, from
                                    // PROGRAMS_0 to PROGRAMS_7.
                                    for (int n = 0; n < 8; n++)
                                    {
                                        foreach (ToolBitParameter myBitParameter in ((ToolBitFieldParameter)page.tool.getParameter("PROGRECORD", "PROGRAMS_" + n.ToString())).bits)
                                        {
                                            page.tool.program_record.Add(myBitParameter);
                                        }
                                    }
                                }
                                break;

                            case TOOL_TYPE.MV3:

                                // Replaces only TOOL_TEXT_VALUES_MV3 and TOOL_VALUES_MV3, each
                                // only when the reread table has it; everything else stays as
                                // read.
                                lock (page.tool)
                                {
                                    page.tool.program_record.Clear();
                                    page.tool.environment.estimateStructs = 0;
                                    page.tool.environment.completeStructs = 0;

                                    foreach (DictionaryEntry dE in page.parameterTool.dataStructsHash)
                                    {
                                        DataStruct myDataStruct = (DataStruct)((DataStruct)dE.Value).Clone();
                                        myDataStruct.state = STATE.CHANGED;

                                        switch (myDataStruct.dataStructName)
                                        {
                                            case "TOOL_TEXT_VALUES_MV3":
                                            case "TOOL_VALUES_MV3":
                                                DataStruct dataStruct = (DataStruct)page.tool.dataStructsHash[myDataStruct.dataStructName];
                                                if (dataStruct != null)
                                                {
                                                    myDataStruct.version = dataStruct.version;
                                                    page.tool.dataStructsHash.Remove(myDataStruct.dataStructName);
                                                }
                                                else
                                                {
                                                    continue;
                                                }
                                                page.tool.dataStructsHash.Add(myDataStruct.dataStructName, myDataStruct);
                                                break;
                                        }
                                    }




                                    // Crossing V1_0_3_0 sets SN_ITEM_1 to a fixed date formatted
                                    // as dd.MM.yyyy; failures are ignored.
                                    if (page.tool.compareFWVersion(Tool.V1_0_3_0) >= 0 && page.parameterTool.compareFWVersion(Tool.V1_0_3_0) < 0)
                                    {
                                        try
                                        {
                                            page.tool.getParameter("TOOL_TEXT_VALUES_MV3", "SN_ITEM_1").textValue = new DateTime(2015, 1, 1).ToString("dd.MM.yyyy");
                                        }
                                        catch { }
                                    }
                                }
                                break;

                            // Replaces only RF868SETUP and WLANSETUP, each only when present after
                            // the reread.
                            case TOOL_TYPE.TCB:
                                lock (page.tool)
                                {
                                    page.tool.program_record.Clear();

                                    page.tool.environment.estimateStructs = 0;
                                    page.tool.environment.completeStructs = 0;

                                    foreach (DictionaryEntry dE in page.parameterTool.dataStructsHash)
                                    {
                                        DataStruct myDataStruct = (DataStruct)((DataStruct)dE.Value).Clone();
                                        myDataStruct.state = STATE.CHANGED;

                                        switch (myDataStruct.dataStructName)
                                        {
                                            case "RF868SETUP":
                                            case "WLANSETUP":
                                                DataStruct dataStruct = (DataStruct)page.tool.dataStructsHash[myDataStruct.dataStructName];
                                                if (dataStruct != null)
                                                {
                                                    myDataStruct.version = dataStruct.version;
                                                    page.tool.dataStructsHash.Remove(myDataStruct.dataStructName);
                                                }
                                                else
                                                {
                                                    continue;
                                                }
                                                page.tool.dataStructsHash.Add(myDataStruct.dataStructName, myDataStruct);
                                                break;
                                        }
                                    }
                                }
                                break;
                        }

                        // The write itself is started by Shadow_ToolWrite on the UI thread; the
                        // worker only watches serialThreadChangesToApply.
                        page.state = UPDATE_STATE.WRITEPARAMETER;
                        paramHelper.addLog("Parameter werden wiederhergestellt.");

                        App.mainFrame.Dispatcher.BeginInvoke(DispatcherPriority.DataBind,
                            new Action(
                                delegate
                                {
                                    App.mainFrame.Shadow_ToolWrite();
                                }
                            ));
                        // Two waits with no time limit: first until serialThreadChangesToApply
                        // turns true, then until it turns false again. Either wait ends early if
                        // the com thread leaves RUN and NOT_ACTIVE.
                        while ((page.tool.comThreadActive == THREAD_STATE.RUN || page.tool.comThreadActive == THREAD_STATE.NOT_ACTIVE) && (page.tool.serialThreadChangesToApply == false))
                        {
                            Thread.Sleep(50);
                        }

                        while ((page.tool.comThreadActive == THREAD_STATE.RUN || page.tool.comThreadActive == THREAD_STATE.NOT_ACTIVE) && (page.tool.serialThreadChangesToApply == true))
                        {
                            Thread.Sleep(50);
                        }
                        // DONE requires a com thread still in RUN or NOT_ACTIVE and no changes
                        // left to apply; every other outcome reports ERROR.
                        if (page.tool.comThreadActive == THREAD_STATE.RUN || page.tool.comThreadActive == THREAD_STATE.NOT_ACTIVE)
                        {
                            if (page.tool.serialThreadChangesToApply == false)
                            {
                                page.state = UPDATE_STATE.DONE;
                                paramHelper.addLog("Es wurde alles übertragen");
                            }
                            else
                            {
                                page.state = UPDATE_STATE.ERROR;
                                paramHelper.addLog("Es wurde nicht alles übertragen");
                            }
                        }
                        else
                        {
                            page.state = UPDATE_STATE.ERROR;
                            paramHelper.addLog("Es wurde nicht alles übertragen");
                        }
                    }
                }
                else
                {
                    // Recovery index 1: nothing to restore, so the port is closed and the update
                    // reported as done.
                    try
                    {
                        page.tool.connection.close();
                    }
                    catch { }

                    page.state = UPDATE_STATE.DONE;
                    paramHelper.addLog("Firmware wurde erneuert");
                }
            }
            catch
            {
                ((SerialPortConnection)page.tool.connection).bootloaderActive = false;
                // Any exception from the restore path ends here: bootloaderActive is cleared,
                // ERROR reported, and the port closed, with a failing close ignored.
                page.state = UPDATE_STATE.ERROR;
                try
                {
                    page.tool.connection.close();
                }
                catch { }
                paramHelper.addLog("Beim Wiederherstellen trat ein Fehler auf");
            }

            // Reached after success, after a handled restore failure, or when the read did not
            // complete; re-enables the controls on the UI thread.
            App.mainFrame.Dispatcher.BeginInvoke(DispatcherPriority.DataBind,
            new Action(
                delegate
                {
                    page.EnableControl();
                }
            ));
        }
        /// <summary>
        /// Indices 0 and 1 need no parameter file, so parameterSetOkay becomes true and any shown
        /// file name is cleared. Index 2 sets it false until ReadParamFile_Click accepts a file,
        /// and any other index changes nothing.
        /// </summary>
        private void RecoveryModeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (((ComboBox)sender).SelectedIndex)
            {
                case 0:
                    ReadParameterButton.IsEnabled = false;
                    ParameterFileNameTextBlock.Text = "";
                    parameterSetOkay = true;
                    break;
                case 1:
                    ReadParameterButton.IsEnabled = false;
                    ParameterFileNameTextBlock.Text = "";
                    parameterSetOkay = true;
                    break;
                case 2:
                    ReadParameterButton.IsEnabled = true;
                    parameterSetOkay = false;
                    break;
            }
        }

        /// <summary>
        /// After the user confirms, queues the FORMAT struct as the only CHANGED struct and lets
        /// the com thread write it. The wait runs on the UI thread for up to 500 × 100 ms, about 50
        /// s. It ends early once the struct is SYNCRONIZED or the com thread leaves RUN and
        /// NOT_ACTIVE, and a timeout returns without a message.
        /// </summary>
        private void FormatSDCard_Click(object sender, RoutedEventArgs e)
        {
            Dialog myDialog = new Dialog(DIALOGTYPE.OK_ABBR, ((string)App.mainWindow.FindResource("Dialog_Titel_1")), ((string)App.mainWindow.FindResource("Update_Warning_5")));
            myDialog.Show();

            if (myDialog.Result == DIALOGRESULT.OK)
            {
                // FORMAT is created on demand and starts SYNCRONIZED, so it already sits in the
                // table when every struct is reset below.
                DataStruct format = (DataStruct)tool.dataStructsHash["FORMAT"];
                if (format == null)
                {
                    format = new DataStruct("FORMAT", null);
                    format.state = STATE.SYNCRONIZED;
                    tool.dataStructsHash.Add("FORMAT", format);
                }

                // Setting every struct to SYNCRONIZED before flipping FORMAT to CHANGED leaves it
                // the single changed entry.
                foreach (DictionaryEntry DictName in tool.dataStructsHash)
                {
                    ((DataStruct)DictName.Value).state = STATE.SYNCRONIZED;
                }

                format.state = STATE.CHANGED;
                tool.environment.comThreadPermitWrite = true;

                int di = 500;
                while (format.state != STATE.SYNCRONIZED)
                {
                    if ((tool.comThreadActive != THREAD_STATE.RUN) && (tool.comThreadActive != THREAD_STATE.NOT_ACTIVE)) break;
                    if (--di == 0)
                    {
                        return;
                    }
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Works like FormatSDCard_Click but without a confirmation dialog: FORMAT's
        /// OPT_PROG_NUMBER is set to 3 before the struct is queued as the only CHANGED entry.
        /// </summary>
        private void ResetTool_Click(object sender, RoutedEventArgs e)
        {
            DataStruct format = (DataStruct)tool.dataStructsHash["FORMAT"];
            if (format == null)
            {
                format = new DataStruct("FORMAT", null);
                format.state = STATE.SYNCRONIZED;
                tool.dataStructsHash.Add("FORMAT", format);
            }
            format.getGuiParameter("OPT_PROG_NUMBER").numberValue = 3;

            foreach (DictionaryEntry DictName in tool.dataStructsHash)
            {
                ((DataStruct)DictName.Value).state = STATE.SYNCRONIZED;
            }

            format.state = STATE.CHANGED;
            tool.environment.comThreadPermitWrite = true;

            int di = 500;
            // The same wait as for formatting: at most about 50 s on the UI thread, with a silent
            // return on timeout.
            while (format.state != STATE.SYNCRONIZED)
            {
                if ((tool.comThreadActive != THREAD_STATE.RUN) && (tool.comThreadActive != THREAD_STATE.NOT_ACTIVE)) break;
                if (--di == 0)
                {
                    return;
                }
                Thread.Sleep(100);
            }
        }


    }
}
