/*
 * Shows a string as a DataMatrix barcode in a modal overlay on the main window, and can send a
 * white-background copy of it to the printer. The constructor encodes the string and sets the
 * image. Show adds the control to the main grid and blocks in a nested dispatcher frame. The frame
 * ends when Abort_Button_Click stores the slider value and clears the frame's Continue flag.
 * PrintButton_Click encodes the stored string again. Each method catches its own exceptions and
 * passes them to a ThreadingHelper log.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using toolmanager.Threads;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using DataMatrix.net;

using toolmanager;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Eine Benutzerkontrolle zur Darstellung von DataMatrix.
    /// </summary>
    public partial class DataMatrix : UserControl
    {
        /// <summary>
        /// Entwickler DataMatrix
        /// </summary>
        public DataMatrix()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Created in Show and ended by Abort_Button_Click; it is null until Show has run.
        /// </summary>
        private DispatcherFrame frame;
        /// <summary>
        /// Holds the text that was actually encoded, including the short-input replacement, so the
        /// printed code matches the displayed one.
        /// </summary>
        private string barcodeString { get; set; }

        /// <summary>
        /// GetHbitmap returns a GDI handle that the garbage collector does not free, so it is
        /// released through this native call.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Entwickler DataMatrix
        /// </summary>
        public DataMatrix(string barcodeString) : this()
        {
            try
            {
                // Input of fewer than 3 characters is swapped for a fixed text, so "AB" is shown
                // as that text. A null string throws here and is only logged, which leaves the
                // field null and no image set.
                if (barcodeString.Length < 3)
                    barcodeString = "Fehler";
                this.barcodeString = barcodeString;
                // Starts the slider at the saved scale; Abort_Button_Click writes the slider value
                // back when the dialog closes.
                ScaleSlider.Value = App.configuration.barcodeScale;
                DmtxImageEncoder encoder = new DmtxImageEncoder();
                DmtxImageEncoderOptions options = new DmtxImageEncoderOptions();
                options.MarginSize = 0;
                options.ModuleSize = 6;
                // The light grey background is used only on screen; PrintButton_Click uses white.
                options.BackColor = System.Drawing.Color.FromArgb(255, 209,209,209 ); ;
                var bitmap = encoder.EncodeImage(barcodeString, options);
                IntPtr hBitmap = bitmap.GetHbitmap();
                var barcodeImage = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                        hBitmap,
                        IntPtr.Zero,
                        Int32Rect.Empty,
                        BitmapSizeOptions.FromEmptyOptions());
                // Frees the GDI handle once the BitmapSource has been built from it; skipping this
                // leaks one GDI object per barcode.
                DeleteObject(hBitmap);
                bitmap.Dispose();

                BarcodeImage.Source = barcodeImage;
            }
            catch (Exception exc)
            { 
                new ThreadingHelper("DataMatrix.DataMatrix()", null, null).addLog("Hat eine Ausnahme ausgelöst: " + exc.ToString());
            }
        }

        /// <summary>
        /// Zeigt den Dialog an.
        /// </summary>
        public void Show()
        {
          try
          {
              // A fresh frame is needed for each Show call because a frame whose Continue was
              // cleared cannot be pushed again.
              frame = new DispatcherFrame();
              App.mainWindow.MainGrid.Children.Add(this);
              bool temp = App.mainFrame.backGroundView;
              App.mainFrame.backGroundView = true;
              // Blocks here while the dispatcher keeps handling input, and returns once
              // Abort_Button_Click sets Continue to false.
              Dispatcher.PushFrame(frame);
              Visibility = Visibility.Hidden;
              // Restores the flag saved before the frame, so a nested overlay does not clear a
              // background view set by an outer one.
              App.mainFrame.backGroundView = temp;
              App.mainWindow.MainGrid.Children.Remove(this);
          }
          catch (Exception exc)
          {
              new ThreadingHelper("DataMatrix.Show()", null, null).addLog("Hat eine Ausnahme ausgelöst: " + exc.ToString());
          }
        }

        /// <summary>
        /// Bricht den Dispatcher ab.
        /// </summary>
        private void Abort_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                App.configuration.barcodeScale = (int)ScaleSlider.Value;
                // Ends the nested frame, so Show continues after its PushFrame call and removes
                // the control.
                frame.Continue = false;
            }
            catch (Exception exc)
            { 
                new ThreadingHelper("DataMatrix.Abort_Button_Click()", null, null).addLog("Hat eine Ausnahme ausgelöst: " + exc.ToString());
            }
        }

        /// <summary>
        /// Druckt den Barcode.
        /// </summary>
        private void PrintButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing is printed unless a current tool is set.
                if (App.ccurrentTool != null)
                {
                    DmtxImageEncoder encoder = new DmtxImageEncoder();
                    DmtxImageEncoderOptions options = new DmtxImageEncoderOptions();
                    options.MarginSize = 0;
                    options.ModuleSize = 6;
                    // Same encoding settings as the display except for a white background.
                    options.BackColor = System.Drawing.Color.FromArgb(255, 255, 255, 255);
                    var bitmap = encoder.EncodeImage(barcodeString, options);
                    IntPtr hBitmap = bitmap.GetHbitmap();
                    var barcodeImage = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                            hBitmap,
                            IntPtr.Zero,
                            Int32Rect.Empty,
                            BitmapSizeOptions.FromEmptyOptions());
                    DeleteObject(hBitmap);
                    bitmap.Dispose();
                    Image i = new Image();
                    i.Source = barcodeImage;
                    PrintWindow.PrintBarcode(i);
                }
            }
            catch (Exception exc)
            { 
                new ThreadingHelper("DataMatrix.PrintButton_Click()", null, null).addLog("Hat eine Ausnahme ausgelöst: " + exc.ToString());
            }
        }
    }
}
