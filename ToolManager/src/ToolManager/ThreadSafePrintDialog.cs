using System.IO;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Xps;

namespace toolmanager
{
    /// <summary>
    /// A print dialog whose choice can be used from any thread: ShowDialog keeps the chosen printer
    /// by name and its ticket as XML, and PrintDocument opens that printer again on the calling
    /// thread, so a document built on a worker thread can be printed there.
    /// </summary>
    public class ThreadSafePrintDialog
    {
        private string printServerName;
        private string printQueueName;
        private byte[] printTicket;

        public double PrintableAreaWidth { get; private set; }
        public double PrintableAreaHeight { get; private set; }

        /// <summary>
        /// Shows the print dialog; false when it is cancelled.
        /// </summary>
        public bool ShowDialog(Window owner)
        {
            PrintDialog printDialog = new PrintDialog();
            if (printDialog.ShowDialog() != true)
                return false;
            PrintableAreaWidth = printDialog.PrintableAreaWidth;
            PrintableAreaHeight = printDialog.PrintableAreaHeight;
            printServerName = printDialog.PrintQueue.HostingPrintServer.Name;
            printQueueName = printDialog.PrintQueue.Name;
            printTicket = printDialog.PrintTicket.GetXmlStream().ToArray();
            return true;
        }

        /// <summary>
        /// Prints the document on the printer chosen in ShowDialog, as a job named by description.
        /// </summary>
        public void PrintDocument(DocumentPaginator documentPaginator, string description)
        {
            using (PrintServer printServer = new PrintServer(printServerName))
            using (PrintQueue printQueue = printServer.GetPrintQueue(printQueueName))
            {
                PrintTicket ticket = new PrintTicket(new MemoryStream(printTicket));
                printQueue.CurrentJobSettings.Description = description;
                XpsDocumentWriter writer = PrintQueue.CreateXpsDocumentWriter(printQueue);
                writer.Write(documentPaginator, ticket);
            }
        }
    }
}
