/*
 * WPF user control that exposes a page label, a calibration date and a tool type as dependency
 * properties and is tied to a Parameter.Tool. When the control is collected, its finalizer
 * switches off the tool's adjustment and read-date flags, unless the static table records a newer
 * page for that tool that is still alive.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using toolmanager.Parameter;
using Microsoft.Win32;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaction logic for Setup.xaml
    /// </summary>
    public partial class Setup : UserControl
    {
        /// <summary>
        /// Pages that never set a label show "???".
        /// </summary>
        public static readonly DependencyProperty pageLabelProperty = DependencyProperty.Register("pageLabel", typeof(string), typeof(Setup), new UIPropertyMetadata("???"));

        public string pageLabel
        {
            get { return (string)GetValue(pageLabelProperty); }
            set { SetValue(pageLabelProperty, value); }
        }

        private Parameter.Tool tool { get; set; }

        // Newest page built for each tool, held weakly so it does not keep the page alive.
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Parameter.Tool, WeakReference> latestPages =
            new System.Runtime.CompilerServices.ConditionalWeakTable<Parameter.Tool, WeakReference>();

        private bool basicSettingsAdvanced { get; set; }

        #region private void PropertyChangedCallback
        private static void PropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Setup setup = (Setup)obj;
        }
        #endregion private void PropertyChangedCallback

        /// <summary>
        /// DateTime.Now is read once, when the static field is initialised, so every instance
        /// shares that moment as its default rather than its own creation time.
        /// </summary>
        public static readonly DependencyProperty CalibrationDateProperty = DependencyProperty.Register("CalibrationDate", typeof(DateTime), typeof(Setup), new PropertyMetadata(System.DateTime.Now));

        #region Finalizer
        ~Setup()
        {
            // Without a tool there are no flags to reset.
            if (tool == null) return;
            WeakReference latest;
            // If an older page is finalized while a newer page for the same tool is still alive,
            // it returns here and leaves the flags set for that page.
            if (latestPages.TryGetValue(tool, out latest) && latest.Target != null) return;
            tool.environment.adjustionIsActive = false;
            tool.environment.readDateIsActive= false;
        }
        #endregion

        public string toolType
        {
            get { return (string)GetValue(toolTypeProperty); }
            set { SetValue(toolTypeProperty, value); }
        }

        /// <summary>
        /// No default is given, so the value starts as null; each change runs
        /// toolTypeChangedCallback.
        /// </summary>
        public static readonly DependencyProperty toolTypeProperty = DependencyProperty.Register("toolType", typeof(string), typeof(Setup), new PropertyMetadata(toolTypeChangedCallback));

        #region Constructor
        public Setup()
        {
            InitializeComponent();

        }
        #endregion
    }  //...class Setup
}
