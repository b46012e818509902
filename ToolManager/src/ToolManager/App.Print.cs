/*
 * Adds static App fields holding the PrintWindow and the ThreadSafePrintDialog.
 */
using toolmanager.Frontend;

namespace toolmanager
{
    public partial class App
    {
        public static PrintWindow printWindow;
        public static ThreadSafePrintDialog printDialog;
    }
}
