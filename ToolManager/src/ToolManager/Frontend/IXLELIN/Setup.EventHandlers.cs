/*
 * Event handlers behind the Setup user control, acting on the current tool's DataStructs and
 * ToolParameters. Tab selection starts or stops background updaters through flags in
 * tool.environment. The static tool-type callback rebuilds which tabs and panels are shown from
 * the tool's type code and the main frame's runlevel. The other handlers push edits into
 * parameters: voltage presets, LED pattern cycling, a torque display multiplier and a date write
 * request. One handler also builds a barcode window from the WLANSETUP parameters, with an
 * AES-encrypted tail.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Security;
using System.Security.Cryptography;
using System.IO;
using toolmanager.Parameter;

namespace toolmanager.Frontend.IXLELIN
{
    /// <summary>
    /// Interaktionslogik für Setup.xaml
    /// </summary>
    public partial class Setup : UserControl
    {
        /// <summary>
        /// SelectionChanged is a routed event, so this handler can run many times for one visible
        /// change. It works out its state again each time from which tab is selected, and the
        /// activity flags keep repeated events from queuing duplicate workers.
        /// </summary>
        private void SetupTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (AdjustmentTabItem.IsSelected || DMSTabItem.IsSelected)
            {
                // The Adjustment and DMS tabs share one flag and one AdjustUpdater worker. The
                // flag is set before the work item is queued, so an event that arrives right after
                // finds it already true and queues nothing.
                if (tool != null && !tool.environment.adjustionIsActive)
                {
                    // tool.environment is passed to the worker inside tool, so this flag is state
                    // shared between the UI thread and the pool thread.
                    tool.environment.adjustionIsActive = true;
                    ThreadPool.QueueUserWorkItem(Tool.AdjustUpdater, tool);
                }
            }
            else if (tool != null)
                tool.environment.adjustionIsActive = false;


            // Same pattern for the Date tab, using readDateIsActive and the DateUpdater worker.
            if (DateTabItem.IsSelected && tool != null && !tool.environment.readDateIsActive)
            {
                if (tool != null)
                {
                    tool.environment.readDateIsActive = true;
                    ThreadPool.QueueUserWorkItem(Tool.DateUpdater, tool);
                }
            }
            else if(tool!=null)
                tool.environment.readDateIsActive = false;

        }

        /// <summary>
        /// Pushes the TextBox's current Text into its binding source when focus leaves. A box with
        /// no Text binding is left untouched.
        /// </summary>
        private void TextBoxLostFocusBitParam(object sender, RoutedEventArgs e)
        {
            BindingExpression bindingExpression = ((TextBox)sender).GetBindingExpression(TextBox.TextProperty);
            
            if (bindingExpression != null)
                bindingExpression.UpdateSource();
        }

        /// <summary>
        /// Builds a semicolon-separated command from the WLANSETUP write parameters, encrypts its
        /// tail, packs it and shows it in a DataMatrix window.
        /// </summary>
        private void BarcodeButton_Click(object sender, RoutedEventArgs e)
        {
            // If WLANSETUP is missing, the Hashtable lookup yields null and the next call throws.
            DataStruct wlanSettings = (DataStruct)tool.dataStructsHash["WLANSETUP"];

            // Called before TGparameter is enumerated. The split below depends only on each
            // parameter's position in that list.
            wlanSettings.getOrderedParameterFromXML("WRITE_REQUEST");
            string plainPart="";
            string encryptedPart="";

            // Indices 0–8 go to the plain part, each followed by ';', and index 4 is always
            // replaced by the fixed text WLANX. Index 9 and later go to the encrypted part. With
            // 11 values v0..v10 this gives plain "v0;v1;v2;v3;WLANX;v5;v6;v7;v8;" and encrypted
            // "v9;v10;".
            int fieldIndex = 0;
            foreach (ToolParameter tg in wlanSettings.TGparameter)
            {
                if (fieldIndex < 9)
                    if (fieldIndex == 4)
                    {
                        plainPart += "WLANX;";
                    }
                    else
                        plainPart += tg.telegramValue + ";";
                else
                    encryptedPart += tg.telegramValue + ";";

                fieldIndex++;
            }

            // Drops the trailing ';', so "v9;v10;" becomes "v9;v10". With nine or fewer parameters
            // the part stays empty and this step is skipped.
            if (encryptedPart.Length > 0)
                encryptedPart = encryptedPart.Substring(0, encryptedPart.Length - 1);

            byte[] randBytes = {0x02, 0xe3, 0x6a, 0x2a, 0x18, 0xe0, 0x67, 0xf2, 0x26, 0xc3, 0xe9, 0xe4, 0x80, 0xb5, 0xba, 0x26 } ;
            byte[] keyBytes = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 }; ;


            // AES with 16-byte blocks, CBC mode and zero padding. Both byte arrays above are 16
            // bytes long, which sets AES-128 and matches the block size the IV needs. Zero padding
            // fills the text up to a multiple of 16 bytes, so 20 bytes of text become 32 bytes of
            // ciphertext.
            Aes aes = Aes.Create();

            aes.BlockSize = 128;

            aes.Key = keyBytes;
            aes.IV = randBytes;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.Zeros;

            // The encryptor takes the key and IV at this point, so later changes to the aes object
            // would not reach it.
            ICryptoTransform aests = aes.CreateEncryptor(aes.Key, aes.IV);
            Byte[] encryptedBytes;

            // Stream chain: the StreamWriter encodes the characters as code page 1252, the
            // CryptoStream encrypts them, and the MemoryStream collects the ciphertext. On .NET
            // Core and later, code page 1252 is available only after a code-pages encoding
            // provider has been registered.
            using (var memstr = new MemoryStream())
            {
                using (var crstr = new CryptoStream(memstr, aests, CryptoStreamMode.Write))
                {
                    // Disposing the writer at the end of this block also closes the CryptoStream,
                    // which flushes the final padded block. The ciphertext is read only after
                    // that; MemoryStream.ToArray still works on a closed stream.
                    using (var strw = new StreamWriter(crstr, Encoding.GetEncoding(1252)))
                    {
                         strw.Write(encryptedPart.ToCharArray());
                    }
                    encryptedBytes = memstr.ToArray();
                    string s = "";
                    // Each byte becomes two uppercase hex digits, for example 0x0A becomes "0A",
                    // so 32 ciphertext bytes give 64 characters.
                    for (int i=0;i < encryptedBytes.Length; i++)
                    {
                        s += string.Format("{0:X2}", encryptedBytes[i]);
                    }
                    encryptedPart = s;
                }
            }


            
            // Final layout: the nine plain fields, then the hex ciphertext, then a closing ';'.
            string commandString = plainPart + encryptedPart + ";";
            // Passed by ref, so pack can replace the string before DataMatrix receives it.
            toolmanager.Threads.ComThread.pack(ref commandString);

            DataMatrix dtamtrxwin = new DataMatrix(commandString);
            // The window opens non-modally and the handler returns at once.
            dtamtrxwin.Show();
        }

        /// <summary>
        /// Marks the DATE struct for writing with the current PC time, but only while the
        /// communication thread is in RUN or IDLE. In any other thread state the click does
        /// nothing.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            DataStruct setDate = (DataStruct)tool.dataStructsHash["DATE"];
            if (tool.comThreadActive == Threads.THREAD_STATE.RUN || tool.comThreadActive == Threads.THREAD_STATE.IDLE)
            {
                // Polls up to 10 times at 100 ms, about one second in total, on the calling UI
                // thread, which blocks the UI meanwhile. If DATE never reaches SYNCRONIZED,
                // counter ends at 0 and nothing is written.
                int counter = 10;
                while (setDate.state != STATE.SYNCRONIZED && counter != 0)
                {
                    counter--;
                    Thread.Sleep(100);
                }
                if (counter != 0)
                {
                    // The time stamp is set before the state becomes CHANGED, and Shadow_ToolWrite
                    // is called only after both, so anything that picks up the changed struct sees
                    // the new time.
                    setDate.timeStamp = DateTime.Now;
                    setDate.state = STATE.CHANGED;

                    App.mainFrame.Shadow_ToolWrite();
                }
            }
        }

        private void MultiplicatorComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected index is shifted by -3: index 0 gives -3, index 3 gives 0 and index 5
            // gives 2.
            Display.forceMultiplikator = ((ComboBox)sender).SelectedIndex -3;
            if (App.ccurrentTool != null)
            {
                try
                {
                    // Walks every DataStruct of the current tool and, inside it, every GUI
                    // parameter, so every displayed torque value is refreshed.
                    foreach (DictionaryEntry structDesc in App.ccurrentTool.dataStructsHash)
                    {
                        foreach (DictionaryEntry myDE in ((DataStruct)structDesc.Value).GuiParameterHash)
                        {
                            ToolParameter parameter = (ToolParameter)myDE.Value;
                            // This is an exact type match, so subclasses of ToolNumberParameter
                            // are skipped. Only parameters of type "Torque" rebuild their text box
                            // string.
                            if (parameter.GetType() == typeof(ToolNumberParameter))
                            {
                                ToolNumberParameter tmpPPM = ((ToolNumberParameter)parameter);
                                if (tmpPPM.type == "Torque")
                                {
                                    tmpPPM.updateTextBoxString();
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // Any exception ends the whole refresh early and is not rethrown, which leaves
                    // the remaining torque fields with their old text.
                    Trace.WriteLine("Die Auflistung wurde geändert (Multiplikator)");
                }
            }

        }

        private void AccuVoltageComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
           
            // RemovedItems is empty on the first selection, for example when a binding sets the
            // initial index. The presets are therefore written only when the user moves away from
            // an earlier choice.
            if (e.RemovedItems.Count != 0)
            {
                switch (cb.SelectedIndex)
                {
                    // Preset for index 0. Eleven TOOLCONFIG values are overwritten in one go.
                    case 0:
                        tool.getParameter("TOOLCONFIG", "OVER_VOLTAGE1").numberValue = 1700;
                        tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE1").numberValue = 1500;
                        tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE2").numberValue = 1440;
                        tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE2_TIME").numberValue = 100;
                        tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE3").numberValue = 1470;
                        tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE3_TIME").numberValue = 50;
                        tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE4").numberValue = 1050;
                        tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE4_TIME").numberValue = 75;
                        tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE5").numberValue = 960;
                        tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE5_TIME").numberValue = 25;
                        tool.getParameter("TOOLCONFIG", "DIFF_VOLTAGE").numberValue = 220;
                        break;
                    // Preset for index 1. The under-voltage thresholds are those of index 0 times
                    // 1.25, rounded: 1470 becomes 1837.5, written as 1838, and 1050 becomes
                    // 1312.5, written as 1313. Every *_TIME value stays the same, while
                    // OVER_VOLTAGE1 and DIFF_VOLTAGE have their own values.
                    case 1:
                        tool.getParameter("TOOLCONFIG", "OVER_VOLTAGE1").numberValue = 2400;
                        tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE1").numberValue = 1875;
                        tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE2").numberValue = 1800;
                        tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE2_TIME").numberValue = 100;
                        tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE3").numberValue = 1838;
                        tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE3_TIME").numberValue = 50;
                        tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE4").numberValue = 1313;
                        tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE4_TIME").numberValue = 75;
                        tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE5").numberValue = 1200;
                        tool.getParameter("TOOLCONFIG", "UNDER_VOLTAGE5_TIME").numberValue = 25;
                        tool.getParameter("TOOLCONFIG", "DIFF_VOLTAGE").numberValue = 280;
                        break;

                    // Any other index, including -1 when the selection is cleared, leaves the
                    // parameters unchanged.
                    default:
                        break;
                }
            }
        }

        private void GraphicMaxFileTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// A click on an LED pattern rectangle steps the bound ToolBitParameter through the values
        /// 0 to 7.
        /// </summary>
        private void LedPatternRect_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            BindingExpression bindingExpression = ((Rectangle)sender).GetBindingExpression(Rectangle.FillProperty);
            if (bindingExpression != null)
            {
                // 6 becomes 7 and 7 wraps to 0; a value above 7 also resets to 0. The casts assume
                // Fill is bound to a ToolBitParameter and throw InvalidCastException otherwise.
                if (((ToolBitParameter)bindingExpression.DataItem).numberValue < 7)
                    ((ToolBitParameter)bindingExpression.DataItem).numberValue++;
                else
                    ((ToolBitParameter)bindingExpression.DataItem).numberValue = 0;
            }
        }

        /// <summary>
        /// Static dependency-property callback that runs when the tool-type property changes, with
        /// the new type string in e.NewValue. It first hides everything a branch might show, then
        /// reveals items by runlevel and type code. Because later assignments win, reordering these
        /// steps changes what the user sees.
        /// </summary>
        private static void toolTypeChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Setup mor_setup = (Setup)obj;
            
            // Collapsed removes an element from layout, while Hidden keeps its space but draws
            // nothing. The Hidden items therefore keep their neighbours in place.
            mor_setup.MonitoringTabItem.Visibility = Visibility.Collapsed;
            mor_setup.AdvancedAdjustionStackPanel.Visibility = Visibility.Hidden;
            mor_setup.DMSTabItem.Visibility = Visibility.Collapsed;
            mor_setup.RegulationTabItem.Visibility = Visibility.Collapsed;
            mor_setup.ParameterTab.Visibility = Visibility.Collapsed;

            ((ComboBoxItem)mor_setup.ColumnsComboBox.Items[4]).Visibility = Visibility.Collapsed;
            ((ComboBoxItem)mor_setup.ColumnsComboBox.Items[5]).Visibility = Visibility.Collapsed;
            ((ComboBoxItem)mor_setup.ColumnsComboBox.Items[6]).Visibility = Visibility.Collapsed;
            ((ComboBoxItem)mor_setup.ColumnsComboBox.Items[7]).Visibility = Visibility.Collapsed;
            ((ComboBoxItem)mor_setup.ColumnsComboBox.Items[8]).Visibility = Visibility.Collapsed;

            // disable captions
            ((ComboBoxItem)mor_setup.ColumnsComboBox.Items[4]).IsEnabled = false;
            ((ComboBoxItem)mor_setup.ColumnsComboBox.Items[5]).IsEnabled = false;
            ((ComboBoxItem)mor_setup.ColumnsComboBox.Items[6]).IsEnabled = false;
            ((ComboBoxItem)mor_setup.ColumnsComboBox.Items[7]).IsEnabled = false;
            ((ComboBoxItem)mor_setup.ColumnsComboBox.Items[8]).IsEnabled = false;

            // The Items[4]..Items[8] lookups above assume ColumnsComboBox holds at least nine
            // items; with fewer they throw before this line.
            mor_setup.AccuFullEmptyStackPanel.Visibility = Visibility.Collapsed;
            mor_setup.BasicSettingsAdvancesStackPanel.Visibility = Visibility.Collapsed;
            mor_setup.BasicSetAdvancedStackPanel.Visibility = Visibility.Collapsed;
            mor_setup.BasicSetAdvancedStackPanel2.Visibility = Visibility.Collapsed;
            mor_setup.StartupLEDStackPanel.Visibility = Visibility.Collapsed;

            // MANUFACTURER hides three items and returns early, so the broad reset below is
            // skipped and every other element keeps the visibility it had before this call.
            if (App.mainFrame.runlevel == RUNLEVEL.MANUFACTURER)
            {
                mor_setup.SpindleTabItem.Visibility = Visibility.Collapsed;
                mor_setup.StoreTabItem.Visibility = Visibility.Collapsed;
                mor_setup.DiplayAdvancedStackPanel.Visibility = Visibility.Collapsed;
                return;
            }

            // Hides the communication tabs for every runlevel except ADMINISTRATOR. The
            // NET_ADMINISTRATOR branch shows them again below for P-family tools.
            if (App.mainFrame.runlevel != RUNLEVEL.ADMINISTRATOR && App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER)
            {
                mor_setup.CommunicationTabItem.Visibility = Visibility.Collapsed;
                mor_setup.WlanTabItem.Visibility = Visibility.Collapsed;
                mor_setup.IPTabItem.Visibility = Visibility.Collapsed;
                mor_setup.RF868TabItem.Visibility = Visibility.Collapsed;
            }

            // Broad reset: the switch below shows items only from this all-hidden state.
            mor_setup.TelegramTabItem.Visibility = Visibility.Collapsed;
            mor_setup.DiagramTabItem.Visibility = Visibility.Collapsed;
            mor_setup.CommonTabItem.Visibility = Visibility.Collapsed;
            mor_setup.ManagmentTabItem.Visibility = Visibility.Collapsed;
            mor_setup.IndicatingTabItem.Visibility = Visibility.Collapsed;

            mor_setup.StartupLEDStackPanel.Visibility = Visibility.Collapsed;
            mor_setup.BasisTabItem.Visibility = Visibility.Collapsed;
            mor_setup.AdjustmentTabItem.Visibility = Visibility.Collapsed;
            mor_setup.RegulationTabItem.Visibility = Visibility.Collapsed;
            mor_setup.MonitoringTabItem.Visibility = Visibility.Collapsed;

            mor_setup.AdvancedAdjustionStackPanel.Visibility = Visibility.Collapsed;
            mor_setup.ParameterTab.Visibility = Visibility.Collapsed;
            mor_setup.LedPanel.Visibility = Visibility.Collapsed;
            mor_setup.UpdateTabItem.Visibility = Visibility.Collapsed;
            mor_setup.BasicSettingsAdvancesStackPanel.Visibility = Visibility.Collapsed;
            mor_setup.ScannerTypStackPanel.Visibility = Visibility.Collapsed;

            mor_setup.RadioTypStackPanel.Visibility = Visibility.Collapsed;
            mor_setup.DateTabItem.Visibility = Visibility.Collapsed;

            mor_setup.BasicSetAdvancedStackPanel.Visibility = Visibility.Collapsed;
            mor_setup.BasicSetAdvancedStackPanel2.Visibility = Visibility.Collapsed;
            mor_setup.MFUTabItem.Visibility = Visibility.Collapsed;
            mor_setup.ServiceTabItem.Visibility = Visibility.Collapsed;
            mor_setup.SpindleTabItem.Visibility = Visibility.Collapsed;

            mor_setup.DMSTabItem.Visibility = Visibility.Collapsed;
            mor_setup.DispDirectionCheckBox.Visibility = Visibility.Hidden;
            mor_setup.DiplayAdvancedStackPanel.Visibility = Visibility.Hidden;
            mor_setup.PowerSwitchStackPanel.Visibility = Visibility.Collapsed;
            mor_setup.BasicVoltageStackPanel.Visibility = Visibility.Collapsed;

            mor_setup.TGBlockPRCheckbox.Visibility = Visibility.Hidden;

            // If calcType throws, typeCode stays empty and the code falls into the final else,
            // which only hides CommunicationTabItem.
            string typeCode = "";
            try
            {
                typeCode = ToolInfo.calcType((string)e.NewValue);
            }
            catch
            {
            }

            // Only the L and P families, with their F and S variants, get a runlevel-specific
            // layout.
            if (typeCode == "L"
                || typeCode == "P"
                || typeCode == "PF"
                || typeCode == "PS"
                || typeCode == "LF"
                || typeCode == "LS")
            {
                try
                {
                    switch (App.mainFrame.runlevel)
                    {
                        // PROGRAMMER sees the common, management and indicating tabs. The L family
                        // then hides process control, scanner, WiFi and the Basis tab, and makes
                        // Energie the active tab.
                        case RUNLEVEL.PROGRAMMER:
                            mor_setup.CommonTabItem.Visibility = Visibility.Visible;
                            mor_setup.ManagmentTabItem.Visibility = Visibility.Visible;
                            mor_setup.IndicatingTabItem.Visibility = Visibility.Visible;
                            mor_setup.LedPanel.Visibility = Visibility.Visible;
                            mor_setup.ManagmentTabItem.Visibility = Visibility.Visible;

                            mor_setup.CommunicationTabItem.Visibility = Visibility.Collapsed;

                            if (typeCode == "L"
                                || typeCode == "LF"
                                || typeCode == "LS")
                            {
                                // The 40-unit top margin moves PowerSaveOnCheckBox down into the
                                // room left by the collapsed panels.
                                mor_setup.PowerSaveOnCheckBox.Margin = new Thickness(0, 40, 0, 0);
                                mor_setup.AdvancedToolStackPanel.Visibility = Visibility.Collapsed;
                                mor_setup.ProcessControlTabItem.Visibility = Visibility.Collapsed;
                                mor_setup.ProcessControlTabItem.IsEnabled = false;

                                mor_setup.EnergieTabItem.IsSelected = true;

                                mor_setup.BeepScanCheckBox.Visibility = Visibility.Hidden;
                                mor_setup.EnableDisplayStackPanel.Visibility = Visibility.Collapsed;
                                mor_setup.DiagramTabItem.Visibility = Visibility.Collapsed;

                                // Scanner
                                mor_setup.ScannerStackPanel.Visibility = Visibility.Collapsed;
                                mor_setup.WiFiStackPanel.Visibility = Visibility.Collapsed;

                                mor_setup.BasisTabItem.Visibility = Visibility.Collapsed;
                            }

                            // Plain L, unlike LF and LS, also loses its functions, display, LED,
                            // signal and vibration items.
                            if (typeCode == "L")
                            {
                                mor_setup.FunctionsTabItem.Visibility = Visibility.Collapsed;
                                mor_setup.DelayEmptyMessageCheckBox.Visibility = Visibility.Collapsed;
                                mor_setup.DisplayResultStackPanel.Visibility = Visibility.Hidden;
                                mor_setup.EnableDisplayStackPanel.Visibility = Visibility.Hidden;
                                mor_setup.DisplayUnitsStackPanel.Visibility = Visibility.Hidden;

                                mor_setup.LEDTabItem.Visibility = Visibility.Collapsed;
                                mor_setup.OKSignalStackPanel.Visibility = Visibility.Collapsed;
                                mor_setup.NOKSignalStackPanel.Visibility = Visibility.Collapsed;
                                mor_setup.VibroTabItem.Visibility = Visibility.Collapsed;
                            }

                            mor_setup.PowerSwitchStackPanel.Visibility = Visibility.Collapsed;
                            break;

                        // ADMINISTRATOR adds the Update and Basis tabs and selects the Telegram
                        // tab; for the L family the later Energie selection replaces that choice.
                        case RUNLEVEL.ADMINISTRATOR:
                            mor_setup.UpdateTabItem.Visibility = Visibility.Visible;

                            mor_setup.CommonTabItem.Visibility = Visibility.Visible;
                            mor_setup.IndicatingTabItem.Visibility = Visibility.Visible;
                            mor_setup.LedPanel.Visibility = Visibility.Visible;
                            mor_setup.ManagmentTabItem.Visibility = Visibility.Visible;

                            mor_setup.WlanTabItem.Visibility = Visibility.Collapsed;
                            mor_setup.IPTabItem.Visibility = Visibility.Collapsed;
                            mor_setup.RF868TabItem.Visibility = Visibility.Collapsed;
                            mor_setup.TelegramTabItem.IsSelected = true;
                            mor_setup.BasisTabItem.Visibility = Visibility.Visible;
                            mor_setup.AccuFullEmptyStackPanel.Visibility = Visibility.Collapsed;

                            mor_setup.IPTabItem.Visibility = Visibility.Collapsed;
                            mor_setup.RoamingTabItem.Visibility = Visibility.Collapsed;
                            mor_setup.RadiusTabItem.Visibility = Visibility.Collapsed;

                            if (typeCode == "L"
                                || typeCode == "LF"
                                || typeCode == "LS")
                            {
                                mor_setup.PowerSaveOnCheckBox.Margin = new Thickness(0, 40, 0, 0);
                                mor_setup.AdvancedToolStackPanel.Visibility = Visibility.Collapsed;
                                mor_setup.ProcessControlTabItem.Visibility = Visibility.Collapsed;
                                mor_setup.ProcessControlTabItem.IsEnabled = false;

                                mor_setup.EnergieTabItem.IsSelected = true;

                                mor_setup.BeepScanCheckBox.Visibility = Visibility.Hidden;
                                mor_setup.EnableDisplayStackPanel.Visibility = Visibility.Collapsed;

                                // Scanner
                                mor_setup.ScannerStackPanel.Visibility = Visibility.Collapsed;
                                mor_setup.WiFiStackPanel.Visibility = Visibility.Collapsed;

                                mor_setup.BasisTabItem.Visibility = Visibility.Collapsed;
                            }

                            if (typeCode == "L")
                            {
                                mor_setup.FunctionsTabItem.Visibility = Visibility.Collapsed;
                                mor_setup.DelayEmptyMessageCheckBox.Visibility = Visibility.Collapsed;
                                mor_setup.DisplayResultStackPanel.Visibility = Visibility.Hidden;
                                mor_setup.EnableDisplayStackPanel.Visibility = Visibility.Hidden;
                                mor_setup.DisplayUnitsStackPanel.Visibility = Visibility.Hidden;

                                mor_setup.LEDTabItem.Visibility = Visibility.Collapsed;
                                mor_setup.OKSignalStackPanel.Visibility = Visibility.Collapsed;
                                mor_setup.NOKSignalStackPanel.Visibility = Visibility.Collapsed;
                                mor_setup.VibroTabItem.Visibility = Visibility.Collapsed;
                            }

                            // The P family also gets the Diagram and Date tabs. Selecting Date
                            // later starts the DateUpdater through
                            // SetupTabControl_SelectionChanged.
                            if (typeCode == "P" 
                                || typeCode == "PF" 
                                || typeCode == "PS")
                            {

                                mor_setup.DiagramTabItem.Visibility = Visibility.Visible;

                                //Date
                                mor_setup.DateTabItem.Visibility = Visibility.Visible;
                            }

                            mor_setup.PowerSwitchStackPanel.Visibility = Visibility.Collapsed;
                            mor_setup.DispDirectionCheckBox.Visibility = Visibility.Visible;
                            break;

                        // NET_ADMINISTRATOR shows the communication items only for the P family;
                        // L-family tools are left with the reset state.
                        case RUNLEVEL.NET_ADMINISTRATOR:

                            if (typeCode == "P" 
                                || typeCode == "PF" 
                                || typeCode == "PS")
                            {
                                mor_setup.CommonTabItem.Visibility = Visibility.Visible;
                                mor_setup.EnergieTabItem.Visibility = Visibility.Collapsed;
                                mor_setup.FunctionsTabItem.Visibility = Visibility.Collapsed;
                                mor_setup.AdvancedProcessControl.Visibility = Visibility.Collapsed;
                                mor_setup.CommunicationTabItem.IsSelected = true;

                                mor_setup.CommunicationTabItem.Visibility = Visibility.Visible;
                                mor_setup.TelegramTabItem.Visibility = Visibility.Visible;

                                // A 868MHZ value of 1 takes precedence over the WLAN flags. For
                                // example, 868MHZ = 1 with HST_WLAN1 = 1 shows only RF868. Reading
                                // mor_setup.tool here throws if no tool is set, and that exception
                                // is caught below.
                                if (mor_setup.tool.getParameter("TOOLCONFIG", "868MHZ").numberValue == 1)
                                {
                                    mor_setup.RF868TabItem.IsSelected = true;
                                    mor_setup.RF868TabItem.Visibility = Visibility.Visible;
                                    mor_setup.WlanTabItem.Visibility = Visibility.Collapsed;
                                    mor_setup.IPTabItem.Visibility = Visibility.Collapsed;
                                    mor_setup.RoamingTabItem.Visibility = Visibility.Collapsed;
                                    mor_setup.RadiusTabItem.Visibility = Visibility.Collapsed;
                                }
                                else
                                    if (mor_setup.tool.getParameter("TOOLCONFIG", "HST_WLAN1").numberValue == 1 || mor_setup.tool.getParameter("TOOLCONFIG", "HST_WLAN2").numberValue == 1)
                                    {
                                        mor_setup.WlanTabItem.IsSelected = true;
                                        mor_setup.WlanTabItem.Visibility = Visibility.Visible;
                                        mor_setup.RF868TabItem.Visibility = Visibility.Collapsed;
                                        mor_setup.IPTabItem.Visibility = Visibility.Visible;
                                        mor_setup.RoamingTabItem.Visibility = Visibility.Visible;
                                        mor_setup.RadiusTabItem.Visibility = Visibility.Visible;
                                    }
                                    else
                                    {
                                        // With neither radio enabled, the whole SetupTabControl is
                                        // collapsed.
                                        mor_setup.SetupTabControl.Visibility = Visibility.Collapsed;
                                        mor_setup.CommunicationTabItem.IsSelected = false;
                                        mor_setup.CommunicationTabItem.Visibility = Visibility.Collapsed;
                                        mor_setup.WlanTabItem.Visibility = Visibility.Collapsed;
                                        mor_setup.RF868TabItem.Visibility = Visibility.Collapsed;
                                        mor_setup.IPTabItem.Visibility = Visibility.Collapsed;
                                        mor_setup.RoamingTabItem.Visibility = Visibility.Collapsed;
                                        mor_setup.RadiusTabItem.Visibility = Visibility.Collapsed;
                                    }
                            }
                            break;

                        // GAUGING: LF and PF tools select the Adjustment tab, which through
                        // SetupTabControl_SelectionChanged queues AdjustUpdater if a tool is set
                        // and its flag is clear.
                        case RUNLEVEL.GAUGING: // Measurment

                            if (typeCode == "LF" || typeCode == "PF")
                            {
                                mor_setup.AdjustmentTabItem.IsSelected = true;
                                mor_setup.AdjustmentTabItem.Visibility = Visibility.Visible;
                                mor_setup.AdvancedAdjustionStackPanel.Visibility = Visibility.Hidden;
                                mor_setup.MFUTabItem.Visibility = Visibility.Visible;

                            }
                            else
                            {
                                // Setting Content to null empties the Common tab, and no branch
                                // here sets it again.
                                mor_setup.CommonTabItem.Content = null;
                            }
                            break;

                        // SERVICE shows and selects the Service tab for every type code that
                        // reaches this switch.
                        case RUNLEVEL.SERVICE:
                            if (typeCode == "L" 
                                || typeCode == "P" 
                                || typeCode == "PF" 
                                || typeCode == "PS" 
                                || typeCode == "LF" 
                                || typeCode == "LS")
                            {
                                mor_setup.ServiceTabItem.IsSelected = true;
                                mor_setup.ServiceTabItem.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                mor_setup.CommonTabItem.Content = null;
                            }
                            break;

                        // EVALUATOR and unlisted runlevels leave everything hidden by the reset.
                        case RUNLEVEL.EVALUATOR:
                            break;

                        default:
                            break;
                    }
                }
                catch
                {
                }
            }
            else
                mor_setup.CommunicationTabItem.Visibility = Visibility.Collapsed;
        }

        private void Calibrated_Button_Click(object sender, RoutedEventArgs e)
        {

        }

        private void Service_Button_Click(object sender, RoutedEventArgs e)
        {

        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void TorqueComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void RadioComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
