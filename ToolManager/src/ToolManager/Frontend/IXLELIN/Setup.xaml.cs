using System;
using System.Windows;
using System.Windows.Controls;

using toolmanager.Parameter;

using System.Windows.Threading;

namespace toolmanager.Frontend.IXLELIN
{
    /// <summary>
    /// Interaction logic for Setup.xaml
    /// </summary>
    public partial class Setup : System.Windows.Controls.UserControl
    {
        private Parameter.Tool tool { get; set; }

        // Newest page built for each tool, held weakly so it does not keep the page alive.
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Parameter.Tool, WeakReference> latestPages =
            new System.Runtime.CompilerServices.ConditionalWeakTable<Parameter.Tool, WeakReference>();

        bool basicSettingsAdvanced { get; set; }



        /// <summary>
        /// Shows "???" until a page label is assigned.
        /// </summary>
        public static readonly DependencyProperty pageLabelProperty = DependencyProperty.Register("pageLabel", typeof(String), typeof(toolmanager.Frontend.IXLELIN.Setup), new UIPropertyMetadata("???"));
        public String pageLabel
        {
            get { return (string)GetValue(pageLabelProperty); }
            set { SetValue(pageLabelProperty, value); }
        }

        
        /// <summary>
        /// The default DateTime.Now is read once, when the type registers the property, so every
        /// instance shares that same moment until a value is set.
        /// </summary>
        public static readonly DependencyProperty CalibrationDateProperty = DependencyProperty.Register("CalibrationDate", typeof(System.DateTime), typeof(Setup), new PropertyMetadata(DateTime.Now));


        private static void PropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Setup Setup = (Setup)obj;
        }
        
        /// <summary>
        /// toolTypeChangedCallback fires whenever the value actually changes.
        /// </summary>
        public static readonly DependencyProperty toolTypeProperty = DependencyProperty.Register("toolType", typeof(String), typeof(toolmanager.Frontend.IXLELIN.Setup), new PropertyMetadata(toolTypeChangedCallback));

        public String toolType
        {
            get { return (string)GetValue(toolTypeProperty); }
            set { SetValue(toolTypeProperty, value); }
        }


        /// <summary>
        /// Runs only when the garbage collector reclaims this control, on the finalizer thread and
        /// at a time it picks, not at the moment the screen is left. Clearing both flags lets the
        /// tool's live adjustment and data reading stop.
        /// </summary>
        ~Setup()//Destructor to stop acitve Thread when changeing User Control
        {
            if (tool == null) return;
            WeakReference latest;
            if (latestPages.TryGetValue(tool, out latest) && latest.Target != null) return;
            tool.environment.adjustionIsActive = false;
            tool.environment.readDateIsActive = false;
        }

        // The Setup() constructor stands in RIVSetup.xaml.cs with the InitializeComponent that
        // builds this page.

    }
}
