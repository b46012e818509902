/*
 * Shows a modal logon overlay where the user picks a run level and enters a password, and sets
 * App.mainFrame.runlevel when the check passes. Show adds the control to the main grid and runs a
 * nested dispatcher loop until a handler sets the shared frame's Continue to false, which happens
 * after a successful logon, Escape or Abort. The password is checked by hashing it with a suffix
 * for the chosen level and comparing the result to the stored configuration value. The
 * manufacturer level also needs an answer to a challenge. RestoreView clears the main area and
 * rebuilds the page for the current tool before the overlay closes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using System.Threading;
using System.Diagnostics;
using System.Security.Cryptography;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaction logic for LogonPageDraleria.xaml
    /// </summary>
    public partial class LogonPageDraleria : UserControl
    {
        /// <summary>
        /// Nested dispatcher frame created in Show. The logon, Escape and Abort paths end the modal
        /// loop by setting its Continue to false, so Show must have run before they do.
        /// </summary>
        DispatcherFrame frame;

        public LogonPageDraleria()
        {
            InitializeComponent();
            
            // The binding set below replaces this local value, so the selected language then
            // follows App.mainFrame.language.
            LanguageComboBox.SelectedIndex = 0;
            Binding lBinding = new Binding("language");
            lBinding.Source = App.mainFrame;
            LanguageComboBox.SetBinding(ComboBox.SelectedIndexProperty, lBinding);

            // Abort is allowed only when a run level is already set. With UNKNOWN, the user must
            // log on before the overlay can close.
            if (App.mainFrame.runlevel == RUNLEVEL.UNKNOWN) AbortButton.IsEnabled = false;
            else AbortButton.IsEnabled = true;

            // Array order matters: each item's position becomes the language index handed to its
            // converters.
            ComboBoxItem[] LanguageComboBoxItems = new ComboBoxItem[] { LanguageComboBoxItem0, 
                                                                        LanguageComboBoxItem1, 
                                                                        LanguageComboBoxItem2, 
                                                                        LanguageComboBoxItem3,
                                                                        LanguageComboBoxItem4,  
                                                                        LanguageComboBoxItem5, 
                                                                        LanguageComboBoxItem6,
                                                                        LanguageComboBoxItem7, 
                                                                        LanguageComboBoxItem8,
                                                                        LanguageComboBoxItem9,
                                                                        LanguageComboBoxItem10,
                                                                        LanguageComboBoxItem11,
                                                                        LanguageComboBoxItem12,
                                                                        LanguageComboBoxItem13,
                                                                        LanguageComboBoxItem14,
                                                                        LanguageComboBoxItem15,
                                                                        LanguageComboBoxItem16};

          
            // Each item gets two bindings to showLanguage, one for visibility and one for enabled
            // state, each converter holding index i as a byte. Seventeen items keep i within byte
            // range.
            for (int i = 0; i < LanguageComboBoxItems.Length; i++)
            {
                Binding tmpBinding = new Binding("showLanguage");
                tmpBinding.Source = App.mainFrame;
                tmpBinding.Converter = new showLanguageToVisibility(Convert.ToByte(i));
                LanguageComboBoxItems[i].SetBinding(UIElement.VisibilityProperty, tmpBinding);

                tmpBinding = new Binding("showLanguage");
                tmpBinding.Source = App.mainFrame;
                tmpBinding.Converter = new GuiSetup.showLanguageToBoolean(Convert.ToByte(i),App.mainFrame);
                LanguageComboBoxItems[i].SetBinding(UIElement.IsEnabledProperty, tmpBinding);
            }

            // Start in the plain password view; the challenge panel is shown only during the
            // manufacturer step.
            AdditionalPasswordStackPanel.Visibility = System.Windows.Visibility.Hidden;
            RunLevelComboBox.Visibility = System.Windows.Visibility.Visible;
            RunLevelComboBox1.Visibility = System.Windows.Visibility.Hidden;
        }

        public void Show()
        {
            // A new frame is made for each call, since a frame whose Continue was set to false
            // ends its loop.
            frame = new DispatcherFrame();

            App.mainWindow.MainGrid.Children.Add(this);

            // Background view is forced on while the overlay is up, and the previous value is put
            // back afterwards.
            bool tmpState = App.mainFrame.backGroundView;
            App.mainFrame.backGroundView = true;

            // Blocks here in a nested message loop that still handles UI input, until a handler
            // sets frame.Continue to false.
            Dispatcher.PushFrame(frame);

            this.Visibility = Visibility.Hidden;
            App.mainFrame.backGroundView = tmpState;

            App.mainWindow.MainGrid.Children.Remove(this);
        }

        /// <summary>
        /// Returns the Base64 text of the MD5 digest of the UTF-8 bytes: 24 characters for the
        /// 16-byte digest. Callers append a run-level suffix to the password before hashing.
        /// </summary>
        private string calcHash(string password)
        {
            using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
            {
                byte[] bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(password));
                return Convert.ToBase64String(bytes);
            }
        }

        /// <summary>
        /// Draws four random bytes, clears the sign bit and keeps the first four hex digits. For
        /// example, 0x1A2B3C4D gives "1A2B", and 0x12 is padded by X4 to "0012".
        /// </summary>
        private static string createChallenge()
        {
            byte[] bytes = new byte[4];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }
            return (BitConverter.ToInt32(bytes, 0) & 0x7FFFFFFF).ToString("X4").Substring(0, 4);
        }

        private void LogOnButton_Click(object sender, RoutedEventArgs e)
        {
            String tmpPW = passwordBox.Password;
            bool pwCorrect = false;

            // The combo box index is cast straight to RUNLEVEL, so item order must match the enum
            // values. An index with no case below, such as -1, falls to default and fails.
            RUNLEVEL tmpRunLevel = (RUNLEVEL)RunLevelComboBox.SelectedIndex;

            // Each level hashes the entered password plus its own suffix and compares the result
            // with the matching stored value in App.configurationPwd.
            switch (tmpRunLevel)
            {
                case RUNLEVEL.EVALUATOR:
                    {
                        if (calcHash(tmpPW + "eval") == App.configurationPwd.evaluatorPassword)
                        {
                            pwCorrect = true;
                        }
                        break;
                    }
                case RUNLEVEL.PROGRAMMER:
                    {
                        if (calcHash(tmpPW + "prog") == App.configurationPwd.programmerPassword)
                        {
                            pwCorrect = true;
                        }
                        break;
                    }
                case RUNLEVEL.ADMINISTRATOR:
                    {
                        if (calcHash(tmpPW + "admin") == App.configurationPwd.administratorPassword)
                        {
                            pwCorrect = true;
                        }
                        break;
                    }
                case RUNLEVEL.NET_ADMINISTRATOR:
                    {
                        if (calcHash(tmpPW + "netAdmin") == App.configurationPwd.netAdministratorPassword)
                        {
                            pwCorrect = true;
                        }
                        break;
                    }
                case RUNLEVEL.GAUGING:
                    {
                        if (calcHash(tmpPW + "calibr") == App.configurationPwd.calibrationPassword)
                        {
                            pwCorrect = true;
                        }
                        break;
                    }
                case RUNLEVEL.SERVICE:
                    {
                        if (calcHash(tmpPW + "serv") == App.configurationPwd.servicePassword)
                        {
                            pwCorrect = true;
                        }
                        break;
                    }
                case RUNLEVEL.MANUFACTURER:
                    {
                        if (calcHash(tmpPW + "manuf") == App.configurationPwd.manufacturerPassword)
                        {
                            // The challenge text is parsed as hex and seeds a Random. The first
                            // four hex digits of its first Next value must equal the uppercased
                            // response.
                            int challenge;
                            bool challengeValid = Int32.TryParse(passwordBox2.Text, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out challenge);
                            Random rand = new Random(challenge);
                            // On the first click the response box is empty, so this branch runs.
                            // It switches to the challenge panel with a new challenge and leaves
                            // the password in passwordBox for the next click.
                            if (!challengeValid || passwordBox3.Text.ToUpper() != rand.Next().ToString("X4").Substring(0, 4))
                            {
                                PasswordStackPanel.Visibility = System.Windows.Visibility.Hidden;
                                AdditionalPasswordStackPanel.Visibility = System.Windows.Visibility.Visible;
                                passwordBox2.Text = createChallenge();
                                passwordBox3.Text = "";
                            }
                            else
                            {
                                pwCorrect = true;
                            }
                        }
                        break;
                    }
                default:
                    break;
            }

            // On success the run level is stored, the view is rebuilt and the modal loop in Show
            // ends.
            if (pwCorrect)
            {
                App.mainFrame.runlevel = tmpRunLevel;
                RestoreView();
                frame.Continue = false;
            }
            else
            {
                // A failed attempt blocks the UI thread for one second. The manufacturer password
                // is kept so the challenge step can be retried without retyping it.
                System.Threading.Thread.Sleep(1000);
                if (tmpRunLevel != RUNLEVEL.MANUFACTURER)
                {
                    passwordBox.Clear();
                }
            }
        }

        private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
       {
            // Escape acts like Abort and is honoured only when a run level is set. Marking it
            // handled keeps the key from being processed further.
            if (e.Key == Key.Escape && App.mainFrame.runlevel != RUNLEVEL.UNKNOWN)
            {
                RestoreView();
                frame.Continue = false;
                e.Handled = true;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(LogonButton);
        }

        private void passwordBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the password box runs the same check as the button, passing null event
            // args, which the click handler does not read.
            if (e.Key == Key.Return) LogOnButton_Click(sender, null);
        }

        private void AbortButton_Click(object sender, RoutedEventArgs e)
        {
            if (App.mainFrame.runlevel != RUNLEVEL.UNKNOWN)
            {
                RestoreView();
                frame.Continue = false;
            }
        }

        private void RestoreView()
        {
			// Both panels are cleared first. They are refilled below only when a loaded tool is
			// being read or has been read, is not a quick readout and is not BOOT; otherwise they
			// stay empty.
			App.mainFrame.MainArea.Children.Clear();
			App.mainFrame.NavigationBar.Children.Clear();

			if ((App.ccurrentTool != null) && (!App.ccurrentTool.readOutQuick))
			{
				if (App.ccurrentTool.toolReadActive || App.ccurrentTool.toolReadComplete)
				{
                    // A tool with no VERSION data, or whose TOOL_TYPE is anything other than BOOT,
                    // gets its page; a BOOT tool gets none.
                    if ((App.ccurrentTool.dataStructsHash["VERSION"] == null) || (App.ccurrentTool.getParameter("VERSION", "TOOL_TYPE").textValue != "BOOT")) 
                    {
						Parameter.Tool curTool = App.ccurrentTool;
						// Each supported tool type maps to its own page wrapped in a new
						// NavigationElement, which is not kept here. A type missing from this list
						// throws.
						switch (curTool.toolType)
						{
						    case Parameter.TOOL_TYPE.PROG3:
							case Parameter.TOOL_TYPE.TORQBEE:
							case Parameter.TOOL_TYPE.ACCUTOOL:
							case Parameter.TOOL_TYPE.PROG5:
							case Parameter.TOOL_TYPE.TORQUEFOX2:
							case Parameter.TOOL_TYPE.OPTIBLIND:
                            case Parameter.TOOL_TYPE.PANASONIC:
							{
								new CustomControls.NavigationElement(new ToolInfo(curTool));
								break;
							}
							case Parameter.TOOL_TYPE.IXLELIN:
							{
								new CustomControls.NavigationElement(new IXLELIN.ToolInfo(curTool));
								break;
							}
							case Parameter.TOOL_TYPE.NIET2:
							case Parameter.TOOL_TYPE.RENRILOR:
							{
								new CustomControls.NavigationElement(new RENRILOR.ToolInfo(curTool));
								break;
							}
                              case Parameter.TOOL_TYPE.MV3:
							{
								new CustomControls.NavigationElement(new MV3.Setup(curTool));
								break;
							}
							case Parameter.TOOL_TYPE.TCB:
							{
								new CustomControls.NavigationElement(new TCB.ToolInfo(curTool));
								break;
							}
							case Parameter.TOOL_TYPE.SHORTY:
							{
								new CustomControls.NavigationElement(new BUMBLE.ToolInfo(curTool));
								break;
							}
							default:
								throw new Exception("Unbekanntes Werkzeug in LogonPage.AbortButton_Click(...)");
						}
	
						// Clears the tool's adjustion and read-date flags. Any exception is only
						// traced, so the overlay still closes.
						try
						{
							App.ccurrentTool.environment.adjustionIsActive = false;
							App.ccurrentTool.environment.readDateIsActive = false;
						}
						catch { System.Diagnostics.Trace.WriteLine("Fehler beim Stoppen von Hilfethreads"); }
					}
				}
			}
        }

        /// <summary>
        /// Changing the run level goes back to the password panel and hides any pending challenge,
        /// so a manufacturer challenge does not carry over to other levels. Exceptions here are
        /// ignored.
        /// </summary>
        private void RunLevelComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                PasswordStackPanel.Visibility = System.Windows.Visibility.Visible;
                AdditionalPasswordStackPanel.Visibility = System.Windows.Visibility.Hidden;
            }
            catch
            { }
        }
    }
}
