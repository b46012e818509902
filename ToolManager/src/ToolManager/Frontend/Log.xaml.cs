using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaction logic for Log.xaml
    /// </summary>
    public partial class Log : System.Windows.Window
    {
        public Log()
        {
            InitializeComponent();

            // globale Referenz auf dieses Fenster
            App.logWindow = this;

            // Brechung vergrößern
            App.logWindow.LogText.Document.PageWidth = 10000;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Inhalt der Textbox löschen
            if (LogText.Document != null)
                LogText.Document.Blocks.Clear(); 
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // nur verstecken
            Visibility = System.Windows.Visibility.Hidden;

            // Cancelling the close keeps this instance alive, so App.logWindow stays valid and the
            // window can be shown again later.
            e.Cancel = true;
        }

        private void SaveLog_Click(object sender, RoutedEventArgs e)
        {
            if (LogText.Document != null)
            {
                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
                dlg.Filter = "*.txt|*.txt"; 

                if (dlg.ShowDialog() != true) return;

                // Datei zum Schreiben oeffnen
                using (System.IO.FileStream stream = new System.IO.FileStream(dlg.FileName, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {
                    // Covers the whole document, so every entry is saved as plain text without
                    // formatting.
                    TextRange range = new TextRange(LogText.Document.ContentStart, LogText.Document.ContentEnd);

                    // in Datei schreiben
                    range.Save(stream, System.Windows.DataFormats.Text);
                }
            }
        }

        public void addTextLog(string text)
        {
            // Parameter in für richtige Anzeige umwandeln
            Run tr = new System.Windows.Documents.Run(text);
            // The second name is a fallback used when the first font is not installed.
            tr.FontFamily = new System.Windows.Media.FontFamily("Global Monospace, Courier New");

            // Dokument mit Text füllen
            LogText.Document.Blocks.Add(new Paragraph(tr));

            // wenn gefüllter Speicher für den Textblock zu groß wird (haengt von Anzahl und Laenge der Zeilen ab) -> älteste 1000 Eintraege entfernen (ca. 200kb Text)
            if (LogText.Document.Blocks.Count > 10000) 
            {
                // Each call adds one paragraph, so trimming starts at 10001 blocks and removing
                // the oldest 1000 leaves 9001, keeping the newest entries.
                for (int x = 0; x < 1000; x++)
                {
                    LogText.Document.Blocks.Remove(LogText.Document.Blocks.FirstBlock);
                }
                Trace.WriteLine("1000 Einträge aus dem Log gelöscht"); 
            }
        }
    }
}
