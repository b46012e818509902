/*
 * Shows a list of certificates as an overlay on the main window and blocks the caller until the
 * user confirms or aborts. The constructor builds one CertificateElement per certificate and
 * pushes the button of the first element that was rendered. Show then adds the control to the main
 * grid and runs a nested dispatcher frame. The OK and abort handlers end that frame by setting
 * Result and clearing the frame's Continue flag, after which Show restores the background view
 * flag and removes the control.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using toolmanager.Frontend.CustomControls;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;
using System.Windows.Threading;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaktionslogik für CertificateSelection.xaml
    /// </summary>
    public partial class CertificateSelectionDialog : UserControl
    {
        private X509Certificate2 _selectedCertificate; 
        public DIALOGRESULT Result { get; set; }

        /// <summary>
        /// Before storing the new value, the setter resets the background of every listed element's
        /// main button to its default, so no element keeps an earlier highlight.
        /// </summary>
        public X509Certificate2 selectedCertificate { get { return _selectedCertificate; } set {
            foreach (CertificateElement child in CertificatsListStackPanel.Children) {
                child.mainButton.ClearValue(Control.BackgroundProperty);
            }
            _selectedCertificate = value;
        } }

        public CertificateSelectionDialog()
        {
            InitializeComponent();
        }

        public CertificateSelectionDialog(X509Certificate2Collection collection) 
            :this() 
        {
            foreach (X509Certificate2 cert in collection) {
                try
                {
                    // A certificate whose element cannot be built is traced and skipped, so the
                    // list can be shorter than the collection.
                    CertificateElement tmpCertElement = new CertificateElement(cert, this, true);
                    tmpCertElement.addButton.Visibility = Visibility.Hidden;
                    CertificatsListStackPanel.Children.Add(tmpCertElement);
                }
                catch {
                    Trace.WriteLine("Upps! Zertifikat darstellen");
                }
            }
            // Children[0] is used, not collection[0]: if the first certificate failed to render,
            // the first shown one is pushed, and if all failed nothing is pushed.
            if (CertificatsListStackPanel.Children.Count > 0)
            {
                ((CertificateElement)CertificatsListStackPanel.Children[0]).pushButton();
            }

        }

        private DispatcherFrame frame;

        public void Show()
        {
            // Each call makes a new frame; Abort_Button_Click uses it without a guard, so Show
            // must have run before either button is pressed.
            frame = new DispatcherFrame();
            
            App.mainWindow.MainGrid.Children.Add(this);

            // The previous flag is kept here so it can be put back after the dialog closes instead
            // of being left on.
            bool viewStatus = App.mainFrame.backGroundView;
            App.mainFrame.backGroundView = true;

            // Blocks here in a nested message loop that keeps processing UI input until a button
            // handler sets Continue to false.
            Dispatcher.PushFrame(frame);
            
            //Cleanup...
            this.Visibility = Visibility.Hidden;
            App.mainFrame.backGroundView = viewStatus;
            App.mainWindow.MainGrid.Children.Remove(this);
        }

        public void pressOkButton() {
            Ok_Button_Click(null, null);
        }

        private void Ok_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Result = DIALOGRESULT.OK;
                frame.Continue = false;
            }
            catch
            {
                Trace.WriteLine("Fehler beim Importieren");
            }
        }

        private void Abort_Button_Click(object sender, RoutedEventArgs e)
        {
            Result = DIALOGRESULT.OK_ABBR;
            frame.Continue = false;
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            String tmpName = ((CheckBox)sender).Name;
        }
    }
}
