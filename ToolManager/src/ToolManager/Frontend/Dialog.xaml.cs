/*
 * Shows a modal title-and-message dialog over the main window's grid and records which button
 * closed it. A constructor picks the visible buttons and their captions from a DIALOGTYPE. Show
 * dims and disables the grid's topmost child and adds the dialog. It then blocks in a nested
 * dispatcher frame until a button handler sets Result and ends the frame. Afterwards it restores
 * the grid and the background-view flag. Callers read Result after Show returns.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Eine Benutzerkontrolle zur Darstellung boolscher Dialoge.
    /// </summary>
    public partial class Dialog : UserControl
    {
        /// <summary>
        /// Beschreibt das Resultat des Dialoges.
        /// </summary>
        public DIALOGRESULT Result { get; set; }


        /// <summary>
        /// Beschreibt die Parameter für den generischen Dialogkonstruktor.
        /// </summary>
        public struct DialogArgs
        {
            /// <summary>
            /// Der Type, der den Dialog beschreibt.
            /// </summary>
            public DIALOGTYPE type;

            /// <summary>
            /// Der Titel des Dialoges.
            /// </summary>
            public string titel;

            /// <summary>
            /// Die Nachricht des Dialoges.
            /// </summary>
            public string message;
        }

        /// <summary>
        /// Entwickler Dialog
        /// </summary>
        public Dialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Entwickler Dialog
        /// </summary>
        public Dialog(DIALOGTYPE type, string titel, string message) : this()
        {
            TitelTextBlock.Text = titel;
            MessageTextBlock.Text = message;
            // Only the visible buttons change here; ABBR and any other value keep the visibilities
            // set by InitializeComponent.
            switch (type)
            { 
                case (DIALOGTYPE.OK):
                    Ok_Button.Visibility = Visibility.Visible;
                    Abort_Button.Visibility = Visibility.Hidden;
                    break;
                case (DIALOGTYPE.OK_ABBR):
                    Ok_Button.Visibility = Visibility.Visible;
                    Abort_Button.Visibility = Visibility.Visible;
                    break;
                case (DIALOGTYPE.OK_NOK):
                    Ok_Button.Visibility = Visibility.Visible;
                    Abort_Button.Visibility = Visibility.Visible;
                    // OK_NOK keeps both buttons visible but takes the abort caption from a
                    // resource, so it follows the active resource dictionary.
                    Abort_Button.SetResourceReference(ContentProperty, "Dialog_Label_3");
                    break;
                case (DIALOGTYPE.ABBR):
                    break;
            }
        }

        /// <summary>
        /// Entwickler Dialog
        /// </summary>
        public Dialog(DIALOGTYPE type, string titel, string message, string okButtonCaption, string abortButtonCaption)
            : this()
        {
            TitelTextBlock.Text = titel;
            MessageTextBlock.Text = message;
            // Only OK and OK_ABBR change visibility here; the other types keep the defaults from
            // InitializeComponent.
            switch (type)
            {
                case (DIALOGTYPE.OK):
                    Ok_Button.Visibility = Visibility.Visible;
                    Abort_Button.Visibility = Visibility.Hidden;
                    break;
                case (DIALOGTYPE.OK_ABBR):
                    Ok_Button.Visibility = Visibility.Visible;
                    Abort_Button.Visibility = Visibility.Visible;
                    break;
            }
            // Both captions are taken from the given parameters. This happens
            // after the switch and for every dialog type.
            Ok_Button.Content = okButtonCaption;
            Abort_Button.Content = abortButtonCaption;
        }


        /// <summary>
        /// Zeigt den Dialog an.
        /// </summary>
        public void Show()
        {
            // Both click handlers need this frame, so it is set before the dialog can be clicked.
            frame = new DispatcherFrame();
            UIElement focusedElementTemp = null;
            if (App.mainWindow.MainGrid.Children.Count != 0)
            {
                // The last child of the grid is the one drawn on top. It is dimmed with a 95 alpha
                // mask and disabled so it cannot be used while the dialog is open.
                focusedElementTemp = App.mainWindow.MainGrid.Children[App.mainWindow.MainGrid.Children.Count - 1];
                focusedElementTemp.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                focusedElementTemp.IsEnabled = false;
            }
            App.mainWindow.MainGrid.Children.Add(this);
            bool temp = App.mainFrame.backGroundView;
            App.mainFrame.backGroundView = true;
            // In command mode no frame is pushed and the dialog closes at once. Otherwise the
            // calling thread sleeps 500 ms before the frame begins.
            if (!App.mainFrame.cmdMode)
            {
                Thread.Sleep(500);
                Dispatcher.PushFrame(frame);
            }
            else
            {
                // Command mode always returns the abort result without waiting for input.
                Result = DIALOGRESULT.OK_ABBR;
            }

            Visibility = Visibility.Hidden;
            App.mainFrame.backGroundView = temp;
            App.mainWindow.MainGrid.Children.Remove(this);
            // Re-enables the element dimmed above and sets a mask with 255 alpha, so it is fully
            // opaque.
            if (focusedElementTemp != null)
            {
                focusedElementTemp.IsEnabled = true;
                focusedElementTemp.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            }
        }

        private DispatcherFrame frame;

        private void Ok_Button_Click(object sender, RoutedEventArgs e)
        {
            // Result is set before the frame ends so that it is in place when Show returns to its
            // caller.
            Result = DIALOGRESULT.OK;
            frame.Continue = false;
        }

        private void Abort_Button_Click(object sender, RoutedEventArgs e)
        {
            // This result is also the command-mode result, so both paths report the same value.
            Result = DIALOGRESULT.OK_ABBR;
            frame.Continue = false;
        }
    }
}
