/*
 * Shows a modal logon overlay over the main window. Show adds the control to the main grid and
 * blocks inside a nested dispatcher frame. A successful logon, Escape or Abort ends that frame by
 * setting its Continue to false, and Show then removes the overlay. Logon hashes the typed
 * password and compares it with configured hashes for the chosen runlevel, and an administrator
 * choice may be raised to a higher runlevel. On leaving, the main area and navigation bar are
 * cleared and rebuilt with a tool-info view chosen by the current tool's type. The constructor
 * binds the language selection and per-item visibility to App.mainFrame.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Security.Cryptography;
using System.Windows.Threading;
using static toolmanager.Frontend.GuiSetup;
using toolmanager.Parameter;
using toolmanager.Frontend;  

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaktionslogik für LogonPage.xaml
    /// </summary>
    public partial class LogonPage : UserControl
    {
        /// <summary>
        /// Created anew by each Show call; the three exit paths set its Continue to false to return
        /// control to Show.
        /// </summary>
        private DispatcherFrame frame;

        public LogonPage()
        {
            InitializeComponent();

            // Index 0 only holds until the binding below takes its value from
            // App.mainFrame.language; SelectedIndex binds two-way by default, so choosing an item
            // writes the index back to that property.
            LanguageComboBox.SelectedIndex = 0;
            Binding bindingLanguageCombobox = new Binding("language");
            bindingLanguageCombobox.Source = App.mainFrame;
            LanguageComboBox.SetBinding(Selector.SelectedIndexProperty, bindingLanguageCombobox);

            // Abbruch-Button nur aktiv, wenn bereits ein Runlevel gesetzt ist
            if (App.mainFrame.runlevel == RUNLEVEL.UNKNOWN)
                AbortButton.IsEnabled = false;
            else
                AbortButton.IsEnabled = true;

            // Anzeige der Sprachauswahl je nach Konfigurationsdatei
            ComboBoxItem[] cbi = new ComboBoxItem[16];
            // Collected into an array so the loop below can bind all 16 items by their position.
            cbi[0] = LanguageComboBoxItem0;
            cbi[1] = LanguageComboBoxItem1;
            cbi[2] = LanguageComboBoxItem2;
            cbi[3] = LanguageComboBoxItem3;
            cbi[4] = LanguageComboBoxItem4;
            cbi[5] = LanguageComboBoxItem5;
            cbi[6] = LanguageComboBoxItem6;
            cbi[7] = LanguageComboBoxItem7;
            cbi[8] = LanguageComboBoxItem8;
            cbi[9] = LanguageComboBoxItem9;
            cbi[10] = LanguageComboBoxItem10;
            cbi[11] = LanguageComboBoxItem11;
            cbi[12] = LanguageComboBoxItem12;
            cbi[13] = LanguageComboBoxItem13;
            cbi[14] = LanguageComboBoxItem14;
            cbi[15] = LanguageComboBoxItem15;

            for (int i = 0; i < cbi.Length; i++)
            {
                // Both bindings watch the same showLanguage property, but each converter gets the
                // item's own index i, so item 3, for example, is shown and enabled according to
                // entry 3 only.
                Binding bindingShowItem = new Binding("showLanguage");
                bindingShowItem.Source = App.mainFrame;
                bindingShowItem.Converter = new showLanguageToVisibility((byte)i);
                cbi[i].SetBinding(ComboBoxItem.VisibilityProperty, bindingShowItem);

                Binding bindingShowIsEnabled = new Binding("showLanguage");
                bindingShowIsEnabled.Source = App.mainFrame;
                bindingShowIsEnabled.Converter = new showLanguageToBoolean((byte)i, App.mainFrame);
                cbi[i].SetBinding(ComboBoxItem.IsEnabledProperty, bindingShowIsEnabled); 
            }
        }

        /// <summary>
        /// Blocks the caller until one of the handlers ends the frame, then undoes its own setup in
        /// reverse order.
        /// </summary>
        public void Show()
        {
            // A frame whose Continue was already false would return at once, so a fresh one is
            // needed per call.
            frame = new DispatcherFrame();

            App.mainWindow.MainGrid.Children.Add(this);

            // Hintergrundansicht soll nicht gerendert werden
            bool tempBackGroundView = App.mainFrame.backGroundView;
            // The prior value is saved and later restored rather than reset to false, so a caller
            // that had already set it keeps its state.
            App.mainFrame.backGroundView = true;

            // Runs a nested message loop here, so input to this control is still handled while
            // Show waits.
            Dispatcher.PushFrame(frame);

            this.Visibility = Visibility.Collapsed;

            // Hintergrundansicht darf wieder gerendert werden 
            App.mainFrame.backGroundView = tempBackGroundView;
            App.mainWindow.MainGrid.Children.Remove(this);
        }

        /// <summary>
        /// Only PROGRAMMER and ADMINISTRATOR can succeed; any other selected runlevel leaves
        /// pwdCorrect false and just clears the box.
        /// </summary>
        private void LogOnButton_Click(object sender, RoutedEventArgs e)
        {
            string pwd = passwordBox.Password;
            bool pwdCorrect = false;

            // The cast takes the item index as the RUNLEVEL value, so the combo items must stay in
            // enum order.
            RUNLEVEL runlevel = (RUNLEVEL)RunLevelComboBox.SelectedIndex;

            // Passwort in MD5-Hash wandeln
            using (MD5CryptoServiceProvider cryptoMD5 = new MD5CryptoServiceProvider())
            {
                // The UTF-8 bytes are hashed and the 16-byte digest is stored as a 24-character
                // Base64 string, the form the configured passwords must have for the comparisons
                // below to match.
                pwd = Convert.ToBase64String(cryptoMD5.ComputeHash(Encoding.UTF8.GetBytes(pwd)));
            }

            // Passwort für den Administrator, Evaluator liegt in config/config_window.xml
            switch (runlevel)
            {
                // The PROGRAMMER choice is checked against the evaluator password.
                case RUNLEVEL.PROGRAMMER:
                    if (pwd == App.configurationPwd.evaluatorPassword)
                        pwdCorrect = true;
                    break;

                // Checked in this order and the first match wins; the password that matched, not
                // the combo choice, sets the final runlevel.
                case RUNLEVEL.ADMINISTRATOR:
                    if (pwd == App.configurationPwd.administratorPassword)
                        pwdCorrect = true;

                    else if (pwd == App.configurationPwd.netAdministratorPassword)
                    {
                        runlevel = RUNLEVEL.NET_ADMINISTRATOR; // ändert Runlevel auf NET_ADMINISTRATOR wenn korrektes erweitertes Passwort   
                        pwdCorrect = true;
                    }
                    else if (pwd == App.configurationPwd.calibrationPassword)
                    {
                        runlevel = RUNLEVEL.GAUGING; // ändert Runlevel auf GAUGING wenn korrektes erweitertes Passwort
                        pwdCorrect = true;
                    }
                    else if (pwd == App.configurationPwd.manufacturerPassword)
                    {
                        runlevel = RUNLEVEL.MANUFACTURER; // ändert Runlevel auf Hersteller wenn korrektes erweitertes Passwort
                        pwdCorrect = true;
                    }
  
                    break;
            }

            // Runlevel wenn richtig gesetzt und Tool angezeigt
            if (pwdCorrect)
            {
                // The runlevel is stored before the views are rebuilt.
                App.mainFrame.runlevel = runlevel;
                App.mainFrame.MainArea.Children.Clear();
                App.mainFrame.NavigationBar.Children.Clear();

                if (App.ccurrentTool != null)
                {
                    // A tool whose VERSION TOOL_TYPE reads BOOT gets no tool-info view, only empty
                    // areas.
                    if (App.ccurrentTool.dataStructsHash["VERSION"] != null && App.ccurrentTool.getParameter("VERSION", "TOOL_TYPE").textValue == "BOOT")
                    {
                        // do nothing
                    }
                    else
                    {
                        // Toolinfo anzeigen
                        switch (App.ccurrentTool.toolType)
                        {
                            // anderes Tool angeschlossen -> anzeigen
                            case TOOL_TYPE.PROG3:
                            case TOOL_TYPE.TORQBEE:
                            case TOOL_TYPE.ACCUTOOL:
                            case TOOL_TYPE.PROG5:
                            case TOOL_TYPE.IXLELIN:
                            case TOOL_TYPE.TORQUEFOX2:
                            case TOOL_TYPE.OPTIBLIND:
                            case TOOL_TYPE.PANASONIC:
                                // Eight tool types share the common ToolInfo view; NIET2 and
                                // RENRILOR use the RENRILOR one, TCB its own, and any other type
                                // throws before the frame is ended.
                                new CustomControls.NavigationElement(new ToolInfo(App.ccurrentTool));
                                break;
                            case TOOL_TYPE.NIET2:
                            case TOOL_TYPE.RENRILOR:
                                new CustomControls.NavigationElement(new RENRILOR.ToolInfo(App.ccurrentTool));
                                break;
                            case TOOL_TYPE.TCB:
                                new CustomControls.NavigationElement(new TCB.ToolInfo(App.ccurrentTool));
                                break;
                            default:
                                throw new Exception("Unbekanntes Werkzeug in LogonPage.LogOnButton_Click(...)");
                        }
                    }
                }

                // Anmelden-Dialog schließen
                frame.Continue = false;
            }
            else
            {
                // zurücksetzen wenn falsches Password
                passwordBox.Clear();
            }
        }

        /// <summary>
        /// Escape acts only once someone is logged in; before that it passes through and the dialog
        /// stays. The runlevel is left unchanged.
        /// </summary>
        private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // nur reagieren wenn eingeloggt
            if (e.Key == Key.Escape && App.mainFrame.runlevel != RUNLEVEL.UNKNOWN)
            {
                App.mainFrame.MainArea.Children.Clear();
                App.mainFrame.NavigationBar.Children.Clear();

                // nur anzeigen wenn Kommunikation aktiv -> bzw. das Tool schon bekannt
                if (App.ccurrentTool != null)
                {
                    // Toolinfo anzeigen
                    switch (App.ccurrentTool.toolType)
                    {
                        // anderes Tool angeschlossen -> anzeigen
                        case TOOL_TYPE.PROG3:
                        case TOOL_TYPE.TORQBEE:
                        case TOOL_TYPE.ACCUTOOL:
                        case TOOL_TYPE.PROG5:
                        case TOOL_TYPE.IXLELIN:
                        case TOOL_TYPE.TORQUEFOX2:
                        case TOOL_TYPE.OPTIBLIND:
                        case TOOL_TYPE.PANASONIC:
                            new CustomControls.NavigationElement(new ToolInfo(App.ccurrentTool));
                            break;
                        case TOOL_TYPE.NIET2:
                        case TOOL_TYPE.RENRILOR:
                            new CustomControls.NavigationElement(new RENRILOR.ToolInfo(App.ccurrentTool));
                            break;
                        case TOOL_TYPE.TCB:
                            new CustomControls.NavigationElement(new TCB.ToolInfo(App.ccurrentTool));
                            break;
                        default:
                            throw new Exception("Unbekanntes Werkzeug in LogonPage.UserControl_PreviewKeyDown(...)");
                    }
                }
                // Handled keeps the Escape key from reaching other handlers after the dialog
                // closes.
                frame.Continue = false;
                e.Handled = true;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Keyboard focus goes to the logon button when the control loads.
            Keyboard.Focus(LogonButton);
        }

        private void passwordBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter submits like the button; the handler never reads its event arguments, so
                // passing null works.
                LogOnButton_Click(sender, null);
            }
        }

        /// <summary>
        /// Leaves without changing the runlevel; the constructor enables this button only when a
        /// runlevel is already set, and this check repeats that rule.
        /// </summary>
        private void AbortButton_Click(object sender, RoutedEventArgs e)
        {
            if (App.mainFrame.runlevel != RUNLEVEL.UNKNOWN)
            {
                App.mainFrame.MainArea.Children.Clear();
                App.mainFrame.NavigationBar.Children.Clear();

                // nur zeichnen wenn nicht gerade ein Live-Test durchgeführt wird
                if (App.ccurrentTool != null && !App.ccurrentTool.readOutQuick)
                {
                    // Toolinformationen wieder anzeigen, wenn diese nicht gerade ausgelesen werden
                    if (!App.ccurrentTool.toolReadActive && !App.ccurrentTool.toolReadComplete)
                    {

                    }
                    else
                    {
                        // Tool info is redrawn only while a read is active or already complete and
                        // no quick read-out is running; otherwise both areas stay empty.
                        switch (App.ccurrentTool.toolType)
                        {
                            // anderes Tool angeschlossen -> anzeigen
                            case TOOL_TYPE.PROG3:
                            case TOOL_TYPE.TORQBEE:
                            case TOOL_TYPE.ACCUTOOL:
                            case TOOL_TYPE.PROG5:
                            case TOOL_TYPE.IXLELIN:
                            case TOOL_TYPE.TORQUEFOX2:
                            case TOOL_TYPE.OPTIBLIND:
                            case TOOL_TYPE.PANASONIC:
                                new CustomControls.NavigationElement(new ToolInfo(App.ccurrentTool));
                                break;
                            case TOOL_TYPE.NIET2:
                            case TOOL_TYPE.RENRILOR:
                                new CustomControls.NavigationElement(new RENRILOR.ToolInfo(App.ccurrentTool));
                                break;
                            case TOOL_TYPE.TCB:
                                new CustomControls.NavigationElement(new TCB.ToolInfo(App.ccurrentTool));
                                break;
                            default:
                                throw new Exception("Unbekanntes Werkzeug in LogonPage.AbortButton_Click(...)");
                        }
                    }
                }
                // Ends Show's nested frame whenever a runlevel was set, whether or not a view was
                // redrawn.
                frame.Continue = false;
            }
        }
    }
}
