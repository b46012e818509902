/*
 * A modal WPF dialog for changing the stored password of one run level. The constructor picks a
 * title from the level, and Show dims the current top element of the main grid and blocks in a
 * nested dispatcher frame until Save, Abort or Escape clears that frame. Each password change
 * checks that the new password and its confirmation match and are at least four characters long,
 * and that the old password's hash matches the stored one. Only then is Start enabled. Start
 * stores the new hash in App.configurationPwd and saves the configuration.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaction logic for ChangePasswordDialog.xaml
    /// </summary>
    public partial class ChangePasswordDialog : UserControl
    {

        /// <summary>
        /// Created anew by each Show call; the Start, Abort and Escape handlers set its Continue to
        /// false, which ends the blocking PushFrame in Show.
        /// </summary>
        private DispatcherFrame frame;
        /// <summary>
        /// Selects both the dialog title and which stored hash and suffix are checked and replaced.
        /// </summary>
        private RUNLEVEL runlevel { get; set; }
        /// <summary>
        /// Read by the caller after Show returns: OK after a save, and OK_ABBR after Abort, Escape
        /// or command mode.
        /// </summary>
        public DIALOGRESULT result { get; set; }

        public ChangePasswordDialog(RUNLEVEL level)
        {
            InitializeComponent();
            // Start stays disabled until OldPasswortPasswordBox_PasswordChanged has checked all
            // three password boxes.
            StartButton.IsEnabled = false;
            this.runlevel = level;
            // Each listed level maps to a string resource key on the main window; any other level
            // leaves the title text unchanged.
            switch(level)
            {
                case RUNLEVEL.EVALUATOR:
                    this.TitelTextBlock.Text = (string)App.mainWindow.FindResource("Login_User_DRALERIA_0");
                    break;
                case RUNLEVEL.PROGRAMMER:
                    this.TitelTextBlock.Text = (string)App.mainWindow.FindResource("Login_User_DRALERIA_1");
                    break;
                case RUNLEVEL.ADMINISTRATOR:
                    this.TitelTextBlock.Text = (string)App.mainWindow.FindResource("Login_User_DRALERIA_2");
                    break;
                case RUNLEVEL.GAUGING:
                    this.TitelTextBlock.Text = (string)App.mainWindow.FindResource("Login_User_DRALERIA_4");
                    break;
                case RUNLEVEL.NET_ADMINISTRATOR:
                    this.TitelTextBlock.Text = (string)App.mainWindow.FindResource("Login_User_DRALERIA_3");
                    break;
                case RUNLEVEL.MANUFACTURER:
                    this.TitelTextBlock.Text = (string)App.mainWindow.FindResource("Login_User_DRALERIA_5");
                    break;
                case RUNLEVEL.SERVICE:
                    this.TitelTextBlock.Text = (string)App.mainWindow.FindResource("Login_User_5");
                    break;
                    
                
            }
        }


        /// <summary>
        /// Blocks the caller until the dialog closes, and then undoes every change it made to the
        /// main window.
        /// </summary>
        public void Show()
        {
            frame = new DispatcherFrame();
            UIElement dimmComponent = null;
            // Only the last child of MainGrid is dimmed, through an opacity mask with alpha 95 of
            // 255, and disabled so it takes no input behind the dialog.
            if (App.mainWindow.MainGrid.Children.Count > 0)
            {
                dimmComponent = App.mainWindow.MainGrid.Children[App.mainWindow.MainGrid.Children.Count - 1];
                dimmComponent.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                dimmComponent.IsEnabled = false;

            }
            App.mainWindow.MainGrid.Children.Add(this);
            // The previous backGroundView value is kept so that it can be restored after the
            // dialog closes, even if it was already true.
            bool back = App.mainFrame.backGroundView;
            App.mainFrame.backGroundView = true;
            // In command mode no frame is pushed, so Show returns at once with OK_ABBR and nothing
            // is saved.
            if (App.mainFrame.cmdMode == false)
            {
                // Runs a nested message loop here until a handler sets frame.Continue to false.
                Dispatcher.PushFrame(frame);
            }
            else
            {
                this.result = DIALOGRESULT.OK_ABBR;
            }
            this.Visibility = Visibility.Collapsed;
            App.mainFrame.backGroundView = back;
            App.mainWindow.MainGrid.Children.Remove(this);
            if (dimmComponent != null)
            {
                dimmComponent.IsEnabled = true;
                // Alpha 255 makes the mask fully opaque, which restores the element's normal look.
                dimmComponent.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            }
        }

        /// <summary>
        /// Hashes the UTF-8 bytes with MD5 and returns the 16-byte digest as a 24-character Base64
        /// string. Callers append a per-level suffix first, so the same password yields different
        /// hashes for different levels.
        /// </summary>
        private String calcHash(String password)
        {

            using (var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider())
            {
                password = Convert.ToBase64String(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(password)));
                return password;
            }

        }



        private void StartButton_Click(object sender, RoutedEventArgs e)
        {
            // This guard is needed because passwordBox_KeyDown calls this handler directly on
            // Return, which bypasses the button's disabled state.
            if (!this.StartButton.IsEnabled)
            {
                return;
            }

            this.result = DIALOGRESULT.OK;
            // Clearing Continue only ends the nested frame after this synchronous handler returns,
            // so the hash update and save below still run.
            frame.Continue = false;
                
                
            String pwd = this.NewPasswordTextBoxPasswordBox.Password;
            // Each case must use the same suffix as the matching check in
            // OldPasswortPasswordBox_PasswordChanged, or the next check will not match the stored
            // hash.
            switch(this.runlevel)
            {
                case RUNLEVEL.EVALUATOR:
                    App.configurationPwd.evaluatorPassword = calcHash(pwd + "eval");
                    break;
                case RUNLEVEL.PROGRAMMER:
                    App.configurationPwd.programmerPassword = calcHash(pwd + "prog");
                    break;
                case RUNLEVEL.ADMINISTRATOR:
                    App.configurationPwd.administratorPassword = calcHash(pwd + "admin");
                    break;
                case RUNLEVEL.NET_ADMINISTRATOR:
                    App.configurationPwd.netAdministratorPassword = calcHash(pwd + "netAdmin");
                    break;
                case RUNLEVEL.GAUGING:
                    App.configurationPwd.calibrationPassword = calcHash(pwd + "calibr");
                    break;
                case RUNLEVEL.SERVICE:
                    App.configurationPwd.servicePassword = calcHash(pwd + "serv");
                    break;
                    
        }
            // Writes the configuration whichever case ran in the switch above.
            App.configuration.saveConfiguration();

        }

        /// <summary>
        /// Preview events arrive before the focused password box sees the key, so Escape closes the
        /// dialog from any control.
        /// </summary>
        private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.result = DIALOGRESULT.OK_ABBR;
                frame.Continue = false;
                e.Handled = true;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Initial keyboard focus goes to the Abort button rather than to a password box.
            Keyboard.Focus(this.AbortButton);
        }

        private void passwordBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Passes a null RoutedEventArgs; StartButton_Click never reads it.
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
        }

        /// <summary>
        /// Works out the Start button state again from all three boxes on every call. For example,
        /// "abcd" twice enables Start only if the old password plus the level suffix hashes to the
        /// stored value, while "abc" fails the length check.
        /// </summary>
        private void OldPasswortPasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            String OldPwd = this.OldPasswortPasswordBox.Password;
            String newPwd = this.NewPasswordTextBoxPasswordBox.Password;
            String newPwd2 = this.NewPasswordConfirmTextBoxPasswordBox.Password;
            if ((newPwd == newPwd2) && (newPwd.Length >= 4))
            {
                bool passWordOk = false;
                // A level with no case here leaves passWordOk false, so Start stays disabled for
                // that level.
                switch (this.runlevel)
                {
                    case RUNLEVEL.EVALUATOR:
                        if (calcHash(OldPwd + "eval") == App.configurationPwd.evaluatorPassword)
                        {
                            passWordOk = true;
                        }
                        break;
                    case RUNLEVEL.PROGRAMMER:
                        if (calcHash(OldPwd + "prog") == App.configurationPwd.programmerPassword)
                        {
                            passWordOk = true;
                        }
                        break;
                    case RUNLEVEL.ADMINISTRATOR:
                        if (calcHash(OldPwd + "admin") == App.configurationPwd.administratorPassword)
                        {
                            passWordOk = true;
                        }
                        break;
                    case RUNLEVEL.NET_ADMINISTRATOR:
                        if (calcHash(OldPwd + "netAdmin") == App.configurationPwd.netAdministratorPassword)
                        {
                            passWordOk = true;
                        }
                        break;
                    case RUNLEVEL.GAUGING:
                        if (calcHash(OldPwd + "calibr") == App.configurationPwd.calibrationPassword)
                        {
                            passWordOk = true;
                        }
                        break;
                    case RUNLEVEL.SERVICE:
                        if (calcHash(OldPwd + "serv") == App.configurationPwd.servicePassword)
                        {
                            passWordOk = true;
                        }
                        break;
                }
                if (passWordOk == true)
                {
                    StartButton.IsEnabled = true;
                }
                else
                {
                    StartButton.IsEnabled = false;
                }
            }
            else
            {
                StartButton.IsEnabled = false;
            }

            
            // Writes the same fixed marker to the trace listeners on every call, whatever the
            // outcome.
            Trace.WriteLine("PasswordHandler");
            

        }

    }
}
