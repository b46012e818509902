/*
 * A WPF settings panel that runs modally inside the main window's grid. Show adds the control and
 * blocks in a nested dispatcher frame until the OK, Abort or Escape path sets frame.Continue to
 * false. The constructor fills the controls from the static display units, the configuration
 * objects and the main frame's language state. The language checkboxes are bound to a bitmask
 * through per-bit converters. Each unit handler maps a combo index to a unit enum, refreshes the
 * matching number parameters of the current tool, and merges resource strings for the unit label.
 * Other buttons open password dialogs, restart the program elevated, or import a
 * tightening-strategy XAML file.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Win32;
using System.Drawing.Printing;

using System.Security.Policy;
using System.Security.Cryptography;
using System.Security.Principal;
using toolmanager.Parameter;
using toolmanager.Threads;

namespace toolmanager.Frontend
{
    /// <summary>
    /// GuiSetup.xaml を使い処理するロジック
    /// </summary>
    public partial class GuiSetup : UserControl
    {
        //  Frame for the mechanism which stops loading
        private DispatcherFrame frame;
  
        /// <summary>
        /// Only builds the XAML tree; the MainFrame constructor chains here before it binds and
        /// fills anything.
        /// </summary>
        public GuiSetup()
        {
            InitializeComponent();                                     
        }

        /// <summary>
        /// Registers both int dependency properties once per type, each with a default of 0, before
        /// any instance reads them.
        /// </summary>
        static GuiSetup()
        {
            LanguageGUIProperty = DependencyProperty.Register("LanguageGUI", typeof(int), typeof(GuiSetup), new PropertyMetadata(0));
            ShowLanguageProperty = DependencyProperty.Register("ShowLanguage", typeof(int), typeof(GuiSetup), new PropertyMetadata(0));
        }

        /// <summary>
        /// Fills the panel from global state: App.mainFrame, Parameter.Display, App.configuration
        /// and App.configurationEtc are read here, not the mainFrame argument.
        /// </summary>
        public GuiSetup(MainFrame mainFrame)
            : this()
        {
            // These are working copies; Button_Click writes them back to App.mainFrame, while
            // Abort and Escape leave the main frame's values as they were.
            LanguageGUI = App.mainFrame.language;
            ShowLanguage = App.mainFrame.showLanguage;

            Binding LanguageGUIBinding = new Binding("LanguageGUI");
            LanguageGUIBinding.Source = this;
            // The combo box index and the LanguageGUI property are bound both ways, so the language
            // index equals the item position in the XAML list.
            LanguageComboBox.SetBinding(Selector.SelectedIndexProperty, LanguageGUIBinding);

            // Only the manufacturer, administrator and network administrator run levels see the
            // network tab; Hidden still reserves its layout space.
            if ((App.mainFrame.runlevel == RUNLEVEL.MANUFACTURER) || (App.mainFrame.runlevel == RUNLEVEL.ADMINISTRATOR) || (App.mainFrame.runlevel == RUNLEVEL.NET_ADMINISTRATOR))
            {
                 NetworkTab.Visibility = Visibility.Visible;
            }
            else
            {
                NetworkTab.Visibility = Visibility.Hidden;
            }
            
            // Each index is the enum's numeric value, so the item order in the XAML combo boxes
            // has to follow the enum order.
            ForceUnitsComboBox.SelectedIndex = (int)Parameter.Display.torqueUnits;
            kForceUnitsComboBox.SelectedIndex = (int)Parameter.Display.kforceUnits;
            
            TempUnitsComboBox.SelectedIndex = (int)Parameter.Display.temperatureUnits; 

            distanceUnitsComboBox.SelectedIndex = (int)Parameter.Display.wayUnits;
            ExportFormatComboBox.SelectedIndex = App.configuration.exportFormat;

            // Replace collapses every doubled backslash, including the two at the start of a share
            // path, so one backslash is put back in front. Example: \\server\\share becomes
            // \server\share after Replace and \\server\share after the prefix.
            PfadTextBox.Text = (App.configurationEtc.dataFolder.StartsWith(@"\\") ? @"\" : "") + App.configurationEtc.dataFolder.Replace(@"\\", @"\");

            // Array position i is the bit number in ShowLanguage that checkbox i shows; 17 entries
            // use bits 0 to 16.
            CheckBox[] languageCheckBoxArray = {LanguageCheckBox0, LanguageCheckBox1, LanguageCheckBox2, LanguageCheckBox3, LanguageCheckBox4,
                                            LanguageCheckBox5, LanguageCheckBox6, LanguageCheckBox7, LanguageCheckBox8, LanguageCheckBox9,
                                            LanguageCheckBox10, LanguageCheckBox11, LanguageCheckBox12, LanguageCheckBox13, LanguageCheckBox14,
                                            LanguageCheckBox15, LanguageCheckBox16};

            ComboBoxItem[] ComboBoxItemArray = {LanguageComboBoxItem0, LanguageComboBoxItem1, LanguageComboBoxItem2, LanguageComboBoxItem3,
                                          LanguageComboBoxItem4, LanguageComboBoxItem5, LanguageComboBoxItem6, LanguageComboBoxItem7,
                                          LanguageComboBoxItem8, LanguageComboBoxItem9, LanguageComboBoxItem10, LanguageComboBoxItem11,
                                          LanguageComboBoxItem12, LanguageComboBoxItem13, LanguageComboBoxItem14, LanguageComboBoxItem15,
                                          LanguageComboBoxItem16};

            // Each checkbox gets its own binding to the same ShowLanguage property, and its
            // converter carries its bit. Example: ShowLanguage 5 (binary 101) shows checkboxes 0
            // and 2 checked; checking box 1 writes back 5 | 2 = 7.
            for (int i = 0; i < languageCheckBoxArray.Length; i++)
            {
                Binding LanguageCheckBoxbinding = new Binding("ShowLanguage");
                LanguageCheckBoxbinding.Source = this;
                LanguageCheckBoxbinding.Converter = new showLanguageToBoolean1((byte)i, this);
                languageCheckBoxArray[i].SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, LanguageCheckBoxbinding);
            }

            // Button_Click later reaches this control again by casting NetworkTab.Content, so the
            // tab's content must stay a Networking instance.
            Networking networking = new Networking();
            NetworkTab.Content = networking;
            
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);

            // The elevation-prompt panels are always hidden here, and the password and data-path
            // panels are always shown, in this control and in the networking control.
            RunAsAdminStackPanel.Visibility = Visibility.Hidden;
            ChangePasswordStackPanel.Visibility = Visibility.Visible;
            RunAsAdminStackPanel1.Visibility = Visibility.Hidden;
            DataPfadStackPanel.Visibility = Visibility.Visible;
            networking.RunAsAdminStackPanel1.Visibility = Visibility.Hidden;
            networking.RunAsAdminStackPanel2.Visibility = Visibility.Hidden;
            networking.ETCStackPanel.Visibility = Visibility.Visible;
            networking.TmServerStackPanel.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// Blocks the caller until a close handler ends the frame. While it waits, PushFrame keeps
        /// processing input and rendering, so the panel stays responsive. Afterward the panel is
        /// hidden and removed, and backGroundView gets back the value it had before the call.
        /// </summary>
        public void Show()
        {
            // A new frame is created on every call, and the close handlers only work while this
            // frame is running.
            frame = new DispatcherFrame();

            App.mainWindow.MainGrid.Children.Add(this);

            // Saves the old flag first so it can be restored after the modal loop, whatever value
            // it had.
            bool temp = App.mainFrame.backGroundView;
            App.mainFrame.backGroundView = true;

            // Returns only after frame.Continue is set to false by Button_Click,
            // Abort_Button_Click or Escape.
            Dispatcher.PushFrame(frame);

            this.Visibility = Visibility.Hidden;

            App.mainFrame.backGroundView = temp;

            App.mainWindow.MainGrid.Children.Remove(this);
        }

        #region Language

        public static readonly DependencyProperty LanguageGUIProperty;
        /// <summary>
        /// Index of the GUI language; through the binding it always matches the language combo box
        /// selection.
        /// </summary>
        public int LanguageGUI
        {
            get
            {
                return (int)GetValue(LanguageGUIProperty);
            }
            set
            {
                SetValue(LanguageGUIProperty, value);
            }
        }

        public static readonly DependencyProperty ShowLanguageProperty;
        /// <summary>
        /// Bitmask of the languages offered: when bit i is set, language checkbox i is checked.
        /// </summary>
        public int ShowLanguage
        {
            get { return (int)GetValue(ShowLanguageProperty); }
            set { SetValue(ShowLanguageProperty, value); }
        }

        /// <summary>
        /// Same bit test as showLanguageToBoolean1, but ConvertBack combines the bit with
        /// MainFrame.showLanguage instead of a GuiSetup's working copy. The result therefore
        /// depends on the main frame's stored mask.
        /// </summary>
        public class showLanguageToBoolean : IValueConverter
        {
            private byte bit;
            private MainFrame mainFrame;
            public showLanguageToBoolean(byte bit, MainFrame mainFrame)
            {
                this.bit = bit;
                this.mainFrame = mainFrame;
            }
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // Example: value 6 (binary 110) with bit 1 gives 6 & 2 = 2, so true; with bit 0 it
                // gives 0, so false. The value must be a boxed int or the cast throws.
                if (((int)value & (1 << bit)) != 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // The incoming bool only chooses between setting and clearing; the other bits come
                // from the main frame's current mask.
                if ((bool)value == true)
                {
                    return mainFrame.showLanguage | (1 << bit);
                }
                else
                {
                    return mainFrame.showLanguage & (~(1 << bit));
                }
            }
        }

        
        /// <summary>
        /// Converter used by the constructor. Its ConvertBack starts from the panel's own
        /// ShowLanguage, so several checkbox changes add up in the working copy without touching
        /// MainFrame until OK.
        /// </summary>
        public class showLanguageToBoolean1 : IValueConverter
        {
            private byte bit;
            private GuiSetup mainFrame;
            public showLanguageToBoolean1(byte bit, GuiSetup mainFrame)
            {
                this.bit = bit;
                this.mainFrame = mainFrame;
            }
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                if (((int)value & (1 << bit)) != 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                if ((bool)value == true)
                {
                    // Example: ShowLanguage 3 and bit 2 checked gives 3 | 4 = 7.
                    return mainFrame.ShowLanguage | (1 << bit);
                }
                else
                {
                    // Example: ShowLanguage 7 and bit 2 unchecked gives 7 & ~4 = 3; the other bits
                    // stay as they are.
                    return mainFrame.ShowLanguage & (~(1 << bit));
                }
            }
        }

        #endregion

        /// <summary>
        /// OK path. It commits the language copies, then runs each unit handler with its own combo
        /// box so the display units and unit strings match the selection. Next it refreshes
        /// auxiliary parameters, saves the configuration and networking settings, and finally ends
        /// the modal frame.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            App.mainFrame.language = LanguageGUI;
            App.mainFrame.showLanguage = ShowLanguage;

            // Passing null for the event args works because the handlers read only the sender's
            // SelectedIndex.
            ComboBoxForceUnits_SelectionChanged(ForceUnitsComboBox, null);
            kForceUnitsComboBox_SelectionChanged(kForceUnitsComboBox, null);  
            DistaceUnitsComboBox_SelectionChanged(distanceUnitsComboBox, null);
            TempUnitsComboBox_SelectionChanged(TempUnitsComboBox, null);
      
            // The auxiliary parameters are not part of the dataStructsHash walk in the unit
            // handlers, so they are refreshed here for every unit type at once.
            if (App.ccurrentTool != null)
            {
                if (App.ccurrentTool.auxiliaryParameter != null)
                {
                    foreach (ToolParameter auxiliaryParameter in App.ccurrentTool.auxiliaryParameter)
                    {
                        // The test is an exact type match, so subclasses of ToolNumberParameter
                        // are skipped.
                        if (auxiliaryParameter.GetType() == typeof(ToolNumberParameter))
                        {
                            ((ToolNumberParameter)auxiliaryParameter).updateTextBoxString();
                            ((ToolNumberParameter)auxiliaryParameter).OnPropertyChanged(new PropertyChangedEventArgs("realValue"));
                            Trace.WriteLine(auxiliaryParameter.name + ": " + ((ToolNumberParameter)auxiliaryParameter).type + " Value:" +
                                auxiliaryParameter.realValue.ToString());
                        }
                    }
                }
            }

            // The configuration stores raw combo indices, which the constructor reads back the
            // same way through the display enums.
            App.configuration.forceUnits = ForceUnitsComboBox.SelectedIndex;
            App.configuration.temperatureUnits = TempUnitsComboBox.SelectedIndex;

            App.configuration.language = LanguageComboBox.SelectedIndex;
            // Taken from App.mainFrame, which was set from the panel's ShowLanguage at the start
            // of this method.
            App.configuration.showLanguage = App.mainFrame.showLanguage;

            App.configuration.kForceUnits = kForceUnitsComboBox.SelectedIndex;
            App.configuration.distanceUnits = distanceUnitsComboBox.SelectedIndex;
            App.configuration.exportFormat = ExportFormatComboBox.SelectedIndex;

            ((Networking)NetworkTab.Content).push_Close_Button_Click();

            
            // Stored exactly as typed; the backslash rewriting done on load is not reversed.
            App.configurationEtc.dataFolder = PfadTextBox.Text;

            // Ends the nested frame, so Show resumes after PushFrame.
            frame.Continue = false;
        }

        /// <summary>
        /// Closes without writing the language copies, the configuration or the networking settings
        /// back.
        /// </summary>
        private void Abort_Button_Click(object sender, RoutedEventArgs e)
        {
            frame.Continue = false;
        }

        /// <summary>
        /// Maps index 0–8 to a torque unit; any other index, such as -1 with nothing selected,
        /// leaves the torque unit as it was.
        /// </summary>
        private void ComboBoxForceUnits_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int selectedIndex = ((ComboBox)sender).SelectedIndex;
            switch (selectedIndex)
            {
                case 0:
                    Parameter.Display.torqueUnits = TORQUE.NEWTONMETER;
                    break;
                case 1:
                    Parameter.Display.torqueUnits = TORQUE.KILOGRAMFORCEMETER;
                    break;
                case 2:
                    Parameter.Display.torqueUnits = TORQUE.POUNDFORCEINCH;
                    break;
                case 3:
                    Parameter.Display.torqueUnits = TORQUE.POUNDFORCEFEET;
                    break;
                case 4:
                    Parameter.Display.torqueUnits = TORQUE.OUNCEFORCEINCH;
                    break;
                case 5:
                    Parameter.Display.torqueUnits = TORQUE.OUNCEFORCEFEET;
                    break;
                case 6:
                    Parameter.Display.torqueUnits = TORQUE.POUNDALINCH;
                    break;
                case 7:
                    Parameter.Display.torqueUnits = TORQUE.POUNDALFEET;
                    break;
                case 8:
                    Parameter.Display.torqueUnits = TORQUE.NEWTONCENTIMETER;
                    break;
            }

            // Each "Torque" number parameter rebuilds its text and raises realValue, so bound
            // views re-read the value in the new unit.
            if (App.ccurrentTool != null)
            {
                foreach (DictionaryEntry entry in App.ccurrentTool.dataStructsHash)
                {
                    foreach (DictionaryEntry entry2 in ((DataStruct)entry.Value).GuiParameterHash)
                    {
                        ToolParameter toolParameter = (ToolParameter)entry2.Value;
                        if (toolParameter.GetType() == typeof(ToolNumberParameter))
                        {
                            ToolNumberParameter toolNumberParameter = (ToolNumberParameter)toolParameter;
                            if (toolNumberParameter.type == "Torque")
                            {
                                toolNumberParameter.updateTextBoxString();
                                toolNumberParameter.OnPropertyChanged(new PropertyChangedEventArgs("realValue"));
                            }
                        }
                    }
                    
                    // Marks the struct's optional graph READY again. If the graph is not a
                    // GraphCalculatedData, the cast throws and the empty catch skips it.
                    DataStruct dataStruct = (DataStruct)entry.Value;
                    if (dataStruct.optionalDataGraph != null)
                    {
                        try
                        {
                            ((GraphCalculatedData)dataStruct.optionalDataGraph).status = THREAD_STATE.READY;
                        }
                        catch
                        {
                        }
                    }
                }
            }

            // A new dictionary is appended on every call. WPF resolves a key from the last merged
            // dictionary added, so the newest entry wins. Example: index 2 copies the string at
            // "Force_Unit_2" into "Force_Unit".
            ResourceDictionary currentResource = new ResourceDictionary();
            currentResource.Add("Force_Unit", (string)App.mainWindow.FindResource("Force_Unit_" + selectedIndex.ToString()));
            App.mainWindow.Resources.MergedDictionaries.Add(currentResource);
        }

        /// <summary>
        /// Maps index 0–7 to a temperature unit and refreshes parameters of type "Tempr". Unlike
        /// the other three unit handlers, it does not reset any graph status.
        /// </summary>
        private void TempUnitsComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int selectedIndex = ((ComboBox)sender).SelectedIndex;
            switch (selectedIndex)
            {
                case 0:
                    Parameter.Display.temperatureUnits = TEMPERATURE.KELVIN;
                    break;
                case 1:
                    Parameter.Display.temperatureUnits = TEMPERATURE.CELSIUS;
                    break;
                case 2:
                    Parameter.Display.temperatureUnits = TEMPERATURE.FAHRENHEIT;
                    break;
                case 3:
                    Parameter.Display.temperatureUnits = TEMPERATURE.RANKINE;
                    break;
                case 4:
                    Parameter.Display.temperatureUnits = TEMPERATURE.DELISLE;
                    break;
                case 5:
                    Parameter.Display.temperatureUnits = TEMPERATURE.REAUMUR;
                    break;
                case 6:
                    Parameter.Display.temperatureUnits = TEMPERATURE.NEWTON;
                    break;
                case 7:
                    Parameter.Display.temperatureUnits = TEMPERATURE.ROMER;
                    break;
            }
            
            if (App.ccurrentTool != null)
            {
                foreach (DictionaryEntry entry in App.ccurrentTool.dataStructsHash)
                {
                    foreach (DictionaryEntry entry2 in ((DataStruct)entry.Value).GuiParameterHash)
                    {
                        ToolParameter toolParameter = (ToolParameter)entry2.Value;
                        if (toolParameter.GetType() == typeof(ToolNumberParameter))
                        {
                            ToolNumberParameter toolNumberParameter = (ToolNumberParameter)toolParameter;
                            if (toolNumberParameter.type == "Tempr")
                            {
                                toolNumberParameter.updateTextBoxString();
                                toolNumberParameter.OnPropertyChanged(new PropertyChangedEventArgs("realValue"));
                            }
                        }
                    }
                }
            }

            // Publishes the label for the chosen index under the fixed key "Temperature_Unit"; the
            // newest merged dictionary supplies the value.
            ResourceDictionary currentResource = new ResourceDictionary();
            currentResource.Add("Temperature_Unit", (string)App.mainWindow.FindResource("Temperature_Unit_" + selectedIndex.ToString()));
            App.mainWindow.Resources.MergedDictionaries.Add(currentResource);
        }

                /// <summary>
                /// Maps index 0 to millimetres and 1 to inches; any other index keeps the current
                /// unit.
                /// </summary>
                private void DistaceUnitsComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int selectedIndex = ((ComboBox)sender).SelectedIndex;
            switch (selectedIndex)
            {
                case 0:
                    Parameter.Display.wayUnits = WAY.MM;
                    break;
                case 1:
                    Parameter.Display.wayUnits = WAY.INCH;
                    break;
            }

            if (App.ccurrentTool != null)
            {
                foreach (DictionaryEntry entry in App.ccurrentTool.dataStructsHash)
                {
                    foreach (DictionaryEntry entry2 in ((DataStruct)entry.Value).GuiParameterHash)
                    {
                        ToolParameter toolParameter = (ToolParameter)entry2.Value;
                        if (toolParameter.GetType() == typeof(ToolNumberParameter))
                        {
                            ToolNumberParameter toolNumberParameter = (ToolNumberParameter)toolParameter;
                            // Only parameters whose type string is exactly "Way" are refreshed;
                            // the match is case-sensitive.
                            if (toolNumberParameter.type == "Way")
                            {
                                toolNumberParameter.updateTextBoxString();
                                toolNumberParameter.OnPropertyChanged(new PropertyChangedEventArgs("realValue"));
                            }
                        }
                    }

                    DataStruct dataStruct = (DataStruct)entry.Value;
                    if (dataStruct.optionalDataGraph != null)
                    {
                        try
                        {
                            ((GraphCalculatedData)dataStruct.optionalDataGraph).status = THREAD_STATE.READY;
                        }
                        catch
                        {
                        }
                    }
                }
            }

            // Both the length and the speed label follow the same index. Example: index 1
            // publishes Length_Unit_1 and Speed_Unit_1.
            ResourceDictionary currentResource = new ResourceDictionary();
            currentResource.Add("Length_Unit", (string)App.mainWindow.FindResource("Length_Unit_" + selectedIndex.ToString()));
            currentResource.Add("Speed_Unit", (string)App.mainWindow.FindResource("Speed_Unit_" + selectedIndex.ToString()));
            App.mainWindow.Resources.MergedDictionaries.Add(currentResource);
        }
    
        /// <summary>
        /// Maps index 0 to kilonewton and 1 to kilopound-force, then refreshes both the "kForce"
        /// and "akForce" parameter types.
        /// </summary>
        private void kForceUnitsComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int selectedIndex = ((ComboBox)sender).SelectedIndex;
            switch (selectedIndex)
            {
                case 0:
                    Parameter.Display.kforceUnits = KFORCE.KILONEWTON;
                    break;
                case 1:
                    Parameter.Display.kforceUnits = KFORCE.KILOPOUND_FORCE;
                    break;
            }

            if (App.ccurrentTool != null)
            {
                foreach (DictionaryEntry entry in App.ccurrentTool.dataStructsHash)
                {
                    foreach (DictionaryEntry entry2 in ((DataStruct)entry.Value).GuiParameterHash)
                    {
                        ToolParameter toolParameter = (ToolParameter)entry2.Value;
                        if (toolParameter.GetType() == typeof(ToolNumberParameter))
                        {
                            ToolNumberParameter toolNumberParameter = (ToolNumberParameter)toolParameter;
                            if ((toolNumberParameter.type == "kForce") || (toolNumberParameter.type == "akForce"))
                            {
                                toolNumberParameter.updateTextBoxString();
                                toolNumberParameter.OnPropertyChanged(new PropertyChangedEventArgs("realValue"));
                            }
                        }
                    }

                    DataStruct dataStruct = (DataStruct)entry.Value;
                    if (dataStruct.optionalDataGraph != null)
                    {
                        try
                        {
                            ((GraphCalculatedData)dataStruct.optionalDataGraph).status = THREAD_STATE.READY;
                        }
                        catch
                        {
                        }
                    }
                }
            }

            ResourceDictionary currentResource = new ResourceDictionary();
            currentResource.Add("kForce_Unit", (string)App.mainWindow.FindResource("kForce_Unit_" + selectedIndex.ToString()));
            App.mainWindow.Resources.MergedDictionaries.Add(currentResource);
        }

        /// <summary>
        /// PreviewKeyDown tunnels, so Escape is seen here before child controls handle it; it
        /// closes like Abort, without saving.
        /// </summary>
        private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                frame.Continue = false;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Gives keyboard focus to the element named Button once the panel is in the visual
            // tree.
            Keyboard.Focus(Button);
        }

        /// <summary>
        /// The browser opens at the saved data folder, not at the text in the box. The chosen path
        /// is normalised the same way as in the constructor, and any exception is only traced.
        /// </summary>
        private void SelectDirectory_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
                folderBrowserDialog.SelectedPath = App.configurationEtc.dataFolder;
                System.Windows.Forms.DialogResult filedlg = folderBrowserDialog.ShowDialog();
                if (System.Windows.Forms.DialogResult.OK == filedlg)
                {
                    string str = folderBrowserDialog.SelectedPath;
                    // Doubled backslashes after a leading share prefix are collapsed so the text box shows a plain path.
                    PfadTextBox.Text = str.StartsWith(@"\\") ? @"\" + str.Replace(@"\\", @"\") : str.Replace(@"\\", @"\");
                }
            }
            catch (Exception ex)
            { Trace.WriteLine("Exception aus dem Data-Ordner auswählen-Dialog: " + ex); }
        }

        /// <summary>
        /// The six password handlers differ only in the run level they pass; each opens a dialog
        /// for that level.
        /// </summary>
        private void PasswordChangeClick1(object sender, RoutedEventArgs e)
        {
            ChangePasswordDialog passwordDialog = new ChangePasswordDialog(RUNLEVEL.EVALUATOR);
            passwordDialog.Show();
        }

        private void PasswordChangeClick2(object sender, RoutedEventArgs e)
        {
            ChangePasswordDialog passwordDialog = new ChangePasswordDialog(RUNLEVEL.PROGRAMMER);
            passwordDialog.Show();
        }

        private void PasswordChangeClick3(object sender, RoutedEventArgs e)
        {
            ChangePasswordDialog passwordDialog = new ChangePasswordDialog(RUNLEVEL.ADMINISTRATOR);
            passwordDialog.Show();
        }

        private void PasswordChangeClick4(object sender, RoutedEventArgs e)
        {
            ChangePasswordDialog passwordDialog = new ChangePasswordDialog(RUNLEVEL.NET_ADMINISTRATOR);
            passwordDialog.Show();
        }

        private void PasswordChangeClick5(object sender, RoutedEventArgs e)
        {
            ChangePasswordDialog passwordDialog = new ChangePasswordDialog(RUNLEVEL.GAUGING);
            passwordDialog.Show();
        }

        private void PasswordChangeClick6(object sender, RoutedEventArgs e)
        {
            ChangePasswordDialog passwordDialog = new ChangePasswordDialog(RUNLEVEL.SERVICE);
            passwordDialog.Show();
        }

        /// <summary>
        /// Starts the same executable through the shell with the runas verb and then shuts this
        /// instance down. Edits in this panel are not committed on this path.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.ProcessStartInfo proc = new System.Diagnostics.ProcessStartInfo();
            proc.UseShellExecute = true;
            proc.WorkingDirectory = Environment.CurrentDirectory;
            proc.FileName = System.Reflection.Assembly.GetExecutingAssembly().Location;
            proc.Verb = "runas";

            try
            {
                // If Start throws, the early return keeps the current instance running.
                System.Diagnostics.Process.Start(proc);
            }
            catch
            {
                // The user refused to allow privileges elevation.
                // Do nothing and return directly ...
                return;
            }
            System.Windows.Application.Current.Shutdown();  // Quit itself
        }

        /// <summary>
        /// Imports a tightening-strategy XAML file. The chosen file must load as a
        /// ResourceDictionary that has all 75 expected keys. It is then copied over the shared copy
        /// in the common application data folder, and the user sees a result dialog.
        /// </summary>
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog1;
            try
            {
                openFileDialog1 = new OpenFileDialog();
                openFileDialog1.Filter = "*.xaml|*.xaml";

                // A cancelled dialog, or an exception while creating or showing it, ends the
                // import with no message.
                if (openFileDialog1.ShowDialog() != true) return;

            }
            catch { return; }

            string path = openFileDialog1.FileName;

            bool filecheck = true;

            ResourceDictionary rd = new ResourceDictionary();
            // Loading the source parses the file immediately; an unreadable or malformed file
            // marks the import as rejected.
            try
            {
                rd.Source = new Uri((string)path, UriKind.Absolute);
            }
            catch
            {
                filecheck = false;
            }

            // Checks keys 1 to 25 for each of the three prefixes. If loading failed, the
            // dictionary is empty, so every check fails and the file is rejected.
            for (int i = 1; i <= 25; i++)
            {
                if(!rd.Contains("ScrewMethodAbbrev_"+i.ToString()))
                    filecheck = false;
                if (!rd.Contains("ScrewMethodConfBits0_" + i.ToString()))
                    filecheck = false;
                if (!rd.Contains("ScrewMethodConfBits1_" + i.ToString()))
                    filecheck = false;
            }
            
            if (filecheck)
            {
                try
                {
                    // CreateDirectory does nothing when the folder already exists; Copy overwrites
                    // any earlier import.
                    System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "Toolmanager"));
                    System.IO.File.Copy(path, System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "Toolmanager", "Tightening_Strategie.xaml"), true);

                    // Sets the language index to 99 and then restores the saved index. An
                    // exception from the 99 assignment is ignored, so the restore still runs.
                    int temp = App.mainFrame.language;
                    try
                    {
                        App.mainFrame.language = 99;
                    }
                    catch { }
                    App.mainFrame.language = temp;

                    Dialog dialog = new Dialog(DIALOGTYPE.OK, "", "Importieren abgeschlossen");
                    dialog.Show();
                }
                catch
                {
                    // Any exception while creating the folder, copying or restoring the language
                    // index ends up here.
                    Dialog dialog = new Dialog(DIALOGTYPE.OK, (string)App.mainWindow.FindResource("Dialog_Titel_2"), "Fehler im Dateisystem");
                    dialog.Show();
                }
            }
            else
            {
                // Shown when the file would not load or when any of the required keys is missing.
                Dialog dialog = new Dialog(DIALOGTYPE.OK, (string)App.mainWindow.FindResource("Dialog_Titel_2"), "Datei im falschen Format oder unvollständig");
                dialog.Show();            
            }
        }
    }
}
