/*
 * Shows a password prompt modally inside the main window. Show adds the control to MainGrid, turns
 * backGroundView on and runs a nested DispatcherFrame, which blocks until a handler sets
 * frame.Continue to false. Log-on stores the entered password, whether by button or Return; Abort
 * stores null. Show then hides and removes the control, restores the saved backGroundView and
 * returns password.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using toolmanager;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaktionslogik für PasswordDialog.xaml
    /// </summary>
    public partial class PasswordDialog : UserControl
    {

        #region PROPERTIES

        /// <summary>
        /// Created by Show, so the handlers below assume Show is already running.
        /// </summary>
        DispatcherFrame frame;
        private String password
        {
            get;
            set;
        }

        #endregion PROPERTIES

        public PasswordDialog()
        {
            InitializeComponent();
        }

        public String Show()
        {
            frame = new DispatcherFrame();
            App.mainWindow.MainGrid.Children.Add(this);
             bool  abgv = App.mainFrame.backGroundView ;
             App.mainFrame.backGroundView = true;

            
            // Waits here, still processing input, until one of the handlers ends the frame.
            Dispatcher.PushFrame(frame);
            this.Visibility = Visibility.Collapsed;
            App.mainFrame.backGroundView = abgv;
            App.mainWindow.MainGrid.Children.Remove(this);
            return password;
        }

        private void LogOnButton_Click(object sender, RoutedEventArgs e)
        {
            password = passwordBox.Password;
            frame.Continue = false;
        }

        private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape does nothing while runlevel is UNKNOWN. Otherwise it ends the frame without
            // setting password, which is null on a fresh instance.
            if (e.Key == Key.Escape && App.mainFrame.runlevel != RUNLEVEL.UNKNOWN)
            {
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
            if (e.Key == Key.Return)
            {
                // Null event args are fine here because LogOnButton_Click does not read them.
                LogOnButton_Click(sender, null);
            }
        }

        private void AbortButton_Click(object sender, RoutedEventArgs e)
        {
            password = null;
            frame.Continue = false;
        }

    }
}
