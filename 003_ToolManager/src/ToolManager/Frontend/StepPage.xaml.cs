using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using toolmanager.Frontend.CustomControls;
using toolmanager.Parameter;
using toolmanager.ValueConversion;
using toolmanager.DataStorage;

namespace toolmanager.Frontend
{
    public partial class StepPage : UserControl
    {
        /// <summary>
        /// Shared by all the step pages, so reading or writing this field is seen by every open
        /// page.
        /// </summary>
        private Tool tool;
        private DataStruct step;
        private DataStruct previousStep;
        private DataStruct nextStep;
        private bool noTorqSource = false;
        private Boolean percentCallBackInvolved { get; set; }

        /// <summary>
        /// Static, so one counter is shared by every StepPage instance rather than kept per page.
        /// </summary>
        private static int _echoPropertyChange;
        /// <summary>
        /// Every assignment writes the new value to the trace output, which makes each change show
        /// up in a debug log.
        /// </summary>
        private static int echoPropertyChange
        {
            get { return _echoPropertyChange; }
            set { _echoPropertyChange = value; Trace.WriteLine("\"echoPropertyChange\" Wert: " + _echoPropertyChange.ToString()); }
        }

        /// <summary>
        /// Parameter objects for the percentage limits and the absolute thresholds. They are held
        /// here so that one value can be worked out from the other when a limit is switched between
        /// absolute and percent.
        /// </summary>
        ToolNumberParameter forceMaxLimitPercentParameter, forceMinLimitPercentParameter,
                            controlThresholdAbsoluteParameter, controlThresholdAbsoluteParameter2, stopThresholdAbsoluteParameter,
                            angleMaxLimitPercentParameter, angleMinLimitPercentParameter,
                            currentMaxLimitPercentParameter, currentMinLimitPercentParameter;
        private List<screwMethodItem> screwMethodItems;

        /// <summary>
        /// Static, so switching between current and torque on one page affects every StepPage in
        /// the process.
        /// </summary>
        private static bool currentInsteadOfTorque { get; set; }
        #region properties

        /// <summary>
        /// Every dependency property of this page registers the same static OnPropertyChange
        /// callback. That callback must therefore use the property in the change arguments to tell
        /// which value changed.
        /// </summary>
        public static readonly DependencyProperty ratingWindowsProperty =
           DependencyProperty.Register("ratingWindows", typeof(Boolean), typeof(StepPage),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty showAngleAxisProperty =
            DependencyProperty.Register("showAngleAxis", typeof(Boolean), typeof(StepPage),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        /// <summary>
        /// WPF bindings and XAML setters call SetValue directly and skip this wrapper. Any logic
        /// added to the getter or setter would not run for those updates, so keep it to GetValue
        /// and SetValue and put behaviour in OnPropertyChange.
        /// </summary>
        public String pageLabel
        {
            get
            {
                return (String)GetValue(StepPage.pageLabelProperty);
            }
            set
            {
                SetValue(StepPage.pageLabelProperty, value);
            }
        }

        /// <summary>
        /// Setting this to the value it already holds does not raise OnPropertyChange, because WPF
        /// only reports real changes.
        /// </summary>
        public Boolean multipleTriggers
        {
            get
            {
                return (Boolean)GetValue(StepPage.multipleTriggersProperty);
            }
            set
            {
                SetValue(StepPage.multipleTriggersProperty, value);
            }
        }

        public Boolean noTriggers
        {
            get
            {
                return (Boolean)GetValue(StepPage.noTriggersProperty);
            }
            set
            {
                SetValue(StepPage.noTriggersProperty, value);
            }
        }

        /// <summary>
        /// The getter unboxes to int. This works because the property is registered as Int32 with
        /// no default, so it starts at 0 rather than null.
        /// </summary>
        public int elementNumber
        {
            get
            {
                return (int)GetValue(StepPage.elementNumberProperty);
            }
            set
            {
                SetValue(StepPage.elementNumberProperty, value);
            }
        }

        /// <summary>
        /// The trigger state properties are ints with no explicit default, so each starts at 0
        /// until the page sets it.
        /// </summary>
        public int MSwitchTriggerState
        {
            get
            {
                return (int)GetValue(StepPage.MSwitchTriggerStateProperty);
            }
            set
            {
                SetValue(StepPage.MSwitchTriggerStateProperty, value);
            }
        }

        public int MATriggerState
        {
            get
            {
                return (int)GetValue(StepPage.MATriggerStateProperty);
            }
            set
            {
                SetValue(StepPage.MATriggerStateProperty, value);
            }
        }

        public int MSwitchEdgeState
        {
            get
            {
                return (int)GetValue(StepPage.MSwitchEdgeStateProperty);
            }
            set
            {
                SetValue(StepPage.MSwitchEdgeStateProperty, value);
            }
        }

        public int MSTriggerState
        {
            get
            {
                return (int)GetValue(StepPage.MSTriggerStateProperty);
            }
            set
            {
                SetValue(StepPage.MSTriggerStateProperty, value);
            }
        }

        /// <summary>
        /// A bool property with no explicit default, so it starts as false.
        /// </summary>
        public Boolean UnscrewModeState
        {
            get
            {
                return (Boolean)GetValue(StepPage.UnscrewModeStateProperty);
            }
            set
            {
                SetValue(StepPage.UnscrewModeStateProperty, value);
            }
        }

        public int MOTriggerState
        {
            get
            {
                return (int)GetValue(StepPage.MOTriggerStateProperty);
            }
            set
            {
                SetValue(StepPage.MOTriggerStateProperty, value);
            }
        }

        public int MUTriggerState
        {
            get
            {
                return (int)GetValue(StepPage.MUTriggerStateProperty);
            }
            set
            {
                SetValue(StepPage.MUTriggerStateProperty, value);
            }
        }

        public int IATriggerState
        {
            get
            {
                return (int)GetValue(StepPage.IATriggerStateProperty);
            }
            set
            {
                SetValue(StepPage.IATriggerStateProperty, value);
            }
        }

        public int IOTriggerState
        {
            get
            {
                return (int)GetValue(StepPage.IOTriggerStateProperty);
            }
            set
            {
                SetValue(StepPage.IOTriggerStateProperty, value);
            }
        }

        public int TOTriggerState
        {
            get
            {
                return (int)GetValue(StepPage.TOTriggerStateProperty);
            }
            set
            {
                SetValue(StepPage.TOTriggerStateProperty, value);
            }
        }

        public int TATriggerState
        {
            get
            {
                return (int)GetValue(StepPage.TATriggerStateProperty);
            }
            set
            {
                SetValue(StepPage.TATriggerStateProperty, value);
            }
        }

        public int WATriggerState
        {
            get
            {
                return (int)GetValue(StepPage.WATriggerStateProperty);
            }
            set
            {
                SetValue(StepPage.WATriggerStateProperty, value);
            }
        }

        public int WOTriggerState
        {
            get
            {
                return (int)GetValue(StepPage.WOTriggerStateProperty);
            }
            set
            {
                SetValue(StepPage.WOTriggerStateProperty, value);
            }
        }

        public int GATriggerState
        {
            get
            {
                return (int)GetValue(StepPage.GATriggerStateProperty);
            }
            set
            {
                SetValue(StepPage.GATriggerStateProperty, value);
            }
        }

        /// <summary>
        /// The rating state properties are ints that start at 0 until the page sets them.
        /// </summary>
        public int MisRateState
        {
            get
            {
                return (int)GetValue(StepPage.MisRateStateProperty);
            }
            set
            {
                SetValue(StepPage.MisRateStateProperty, value);
            }
        }

        public int WisRateState
        {
            get
            {
                return (int)GetValue(StepPage.WisRateStateProperty);
            }
            set
            {
                SetValue(StepPage.WisRateStateProperty, value);
            }
        }

        public int IisRateState
        {
            get
            {
                return (int)GetValue(StepPage.IisRateStateProperty);
            }
            set
            {
                SetValue(StepPage.IisRateStateProperty, value);
            }
        }

        public int TisRateState
        {
            get
            {
                return (int)GetValue(StepPage.TisRateStateProperty);
            }
            set
            {
                SetValue(StepPage.TisRateStateProperty, value);
            }
        }

        public int GisRateState
        {
            get
            {
                return (int)GetValue(StepPage.GisRateStateProperty);
            }
            set
            {
                SetValue(StepPage.GisRateStateProperty, value);
            }
        }

        /// <summary>
        /// The name passed to Register is "pageLabelProperty", not "pageLabel". Bindings and styles
        /// that refer to the property by name must use the registered string.
        /// </summary>
        public static readonly DependencyProperty pageLabelProperty =
            DependencyProperty.Register("pageLabelProperty", typeof(String), typeof(StepPage),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty multipleTriggersProperty =
            DependencyProperty.Register("multipleTriggers", typeof(Boolean), typeof(StepPage),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty noTriggersProperty =
            DependencyProperty.Register("noTriggers", typeof(Boolean), typeof(StepPage),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        /// <summary>
        /// The trigger state, edge and ignore properties all call the shared OnPropertyChange. A
        /// state change on any of them goes through the same handler as the limit values.
        /// </summary>
        public static readonly DependencyProperty MSwitchTriggerStateProperty =
            DependencyProperty.Register("MSwitchTriggerState", typeof(int), typeof(StepPage),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty MSwitchEdgeStateProperty =
            DependencyProperty.Register("MSwitchEdgeState", typeof(int), typeof(StepPage),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        /// <summary>
        /// This property has no CLR wrapper on the page. It can only be read and written through
        /// GetValue and SetValue, or through a binding to the registered name.
        /// </summary>
        public static readonly DependencyProperty MSwitchIgnoreStateProperty =
            DependencyProperty.Register("MSwitchIgnoreState", typeof(int), typeof(StepPage),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty MATriggerStateProperty =
            DependencyProperty.Register("MATriggerState", typeof(int), typeof(StepPage),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty MSTriggerStateProperty =
            DependencyProperty.Register("MSTriggerState", typeof(int), typeof(StepPage),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty MOTriggerStateProperty =
            DependencyProperty.Register("MOTriggerState", typeof(int), typeof(StepPage),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty MUTriggerStateProperty =
            DependencyProperty.Register("MUTriggerState", typeof(int), typeof(StepPage),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty TOTriggerStateProperty =
            DependencyProperty.Register("TOTriggerState", typeof(int), typeof(StepPage),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty TATriggerStateProperty =
            DependencyProperty.Register("TATriggerState", typeof(int), typeof(StepPage),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty WATriggerStateProperty =
            DependencyProperty.Register("WATriggerState", typeof(int), typeof(StepPage),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty WOTriggerStateProperty =
            DependencyProperty.Register("WOTriggerState", typeof(int), typeof(StepPage),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty GATriggerStateProperty =
            DependencyProperty.Register("GATriggerState", typeof(int), typeof(StepPage),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty IATriggerStateProperty =
            DependencyProperty.Register("IATriggerState", typeof(int), typeof(StepPage),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty IOTriggerStateProperty =
            DependencyProperty.Register("IOTriggerState", typeof(int), typeof(StepPage),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty UnscrewModeStateProperty =
            DependencyProperty.Register("UnscrewModeState", typeof(Boolean), typeof(StepPage),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty MisRateStateProperty =
            DependencyProperty.Register("MisRateState", typeof(int), typeof(StepPage),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty WisRateStateProperty =
            DependencyProperty.Register("WisRateState", typeof(int), typeof(StepPage),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty IisRateStateProperty =
            DependencyProperty.Register("IisRateState", typeof(int), typeof(StepPage),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty TisRateStateProperty =
            DependencyProperty.Register("TisRateState", typeof(int), typeof(StepPage),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty GisRateStateProperty =
            DependencyProperty.Register("GisRateState", typeof(int), typeof(StepPage),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty StopModeProperty =
           DependencyProperty.Register("StopMode", typeof(StopMethod), typeof(StepPage),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty elementNumberProperty =
           DependencyProperty.Register("elementNumber", typeof(Int32), typeof(StepPage),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        /// <summary>
        /// The percent mode flags start as false, so limits are shown as absolute values until a
        /// flag is switched on.
        /// </summary>
        public static readonly DependencyProperty percentActiveProperty =
            DependencyProperty.Register("percentActive", typeof(bool), typeof(StepPage),
                new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnPropertyChange)));

        /// <summary>
        /// A second percent flag, kept apart from percentActive. The two can be switched
        /// independently of each other.
        /// </summary>
        public static readonly DependencyProperty percentActiveProperty1 =
           DependencyProperty.Register("percentActive1", typeof(bool), typeof(StepPage),
               new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty percentAngleActiveProperty =
           DependencyProperty.Register("percentAngleActive", typeof(bool), typeof(StepPage),
               new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty percentCurrentActiveProperty =
           DependencyProperty.Register("percentCurrentActive", typeof(bool), typeof(StepPage),
               new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnPropertyChange)));

        /// <summary>
        /// The limit, threshold and set-point properties are Doubles with no explicit default, so
        /// each starts at 0.0. A percentage worked out against a set value of 0 has no meaningful
        /// base until a set value is entered.
        /// </summary>
        public static readonly DependencyProperty forceSetProperty =
           DependencyProperty.Register("forceSet", typeof(Double), typeof(StepPage),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        /// <summary>
        /// Each measured quantity has both an absolute and a percent form of its maximum and
        /// minimum. Both forms live on the page as separate properties, so after a change the one
        /// not being edited has to be recalculated to keep them in step. For example, with a set
        /// value of 20 and a maximum of 110 percent, the absolute maximum is 22.
        /// </summary>
        public static readonly DependencyProperty forceLimitMaxAbsoluteProperty =
           DependencyProperty.Register("forceLimitMaxAbsolute", typeof(Double), typeof(StepPage),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty forceLimitMaxPercentProperty =
           DependencyProperty.Register("forceLimitMaxPercent", typeof(Double), typeof(StepPage),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty forceLimitMinAbsoluteProperty =
           DependencyProperty.Register("forceLimitMinAbsolute", typeof(Double), typeof(StepPage),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty forceLimitMinPercentProperty =
           DependencyProperty.Register("forceLimitMinPercent", typeof(Double), typeof(StepPage),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        /// <summary>
        /// The control and stop thresholds also come in percent and absolute forms. The control
        /// threshold has two absolute properties.
        /// </summary>
        public static readonly DependencyProperty controlThresHoldPercentProperty =
           DependencyProperty.Register("controlThresHoldPercent", typeof(Double), typeof(StepPage),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty stopThresHoldPercentProperty =
           DependencyProperty.Register("stopThresHoldPercent", typeof(Double), typeof(StepPage),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty controlThresHoldAbsoluteProperty =
           DependencyProperty.Register("controlThresHoldAbsolute", typeof(Double), typeof(StepPage),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty controlThresHoldAbsoluteProperty2 =
           DependencyProperty.Register("controlThresHoldAbsolute2", typeof(Double), typeof(StepPage),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty stopThresHoldAbsoluteProperty =
           DependencyProperty.Register("stopThresHoldAbsolute", typeof(Double), typeof(StepPage),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty angleSetProperty =
           DependencyProperty.Register("angleSet", typeof(Double), typeof(StepPage),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty angleLimitMaxAbsoluteProperty =
           DependencyProperty.Register("angleLimitMaxAbsolute", typeof(Double), typeof(StepPage),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty angleLimitMaxPercentProperty =
           DependencyProperty.Register("angleLimitMaxPercent", typeof(Double), typeof(StepPage),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty angleLimitMinAbsoluteProperty =
           DependencyProperty.Register("angleLimitMinAbsolute", typeof(Double), typeof(StepPage),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty angleLimitMinPercentProperty =
           DependencyProperty.Register("angleLimitMinPercent", typeof(Double), typeof(StepPage),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty currentSetProperty =
           DependencyProperty.Register("currentSet", typeof(Double), typeof(StepPage),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty currentLimitMaxAbsoluteProperty =
           DependencyProperty.Register("currentLimitMaxAbsolute", typeof(Double), typeof(StepPage),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty currentLimitMaxPercentProperty =
           DependencyProperty.Register("currentLimitMaxPercent", typeof(Double), typeof(StepPage),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty currentLimitMinAbsoluteProperty =
           DependencyProperty.Register("currentLimitMinAbsolute", typeof(Double), typeof(StepPage),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty currentLimitMinPercentProperty =
           DependencyProperty.Register("currentLimitMinPercent", typeof(Double), typeof(StepPage),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        /// <summary>
        /// The limit helper properties, one per measured quantity, also raise the shared
        /// OnPropertyChange when they change.
        /// </summary>
        public static readonly DependencyProperty MLimitHelperProperty =
           DependencyProperty.Register("MLimitHelper", typeof(Double), typeof(StepPage),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty WLimitHelperProperty =
           DependencyProperty.Register("WLimitHelper", typeof(Double), typeof(StepPage),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty TLimitHelperProperty =
           DependencyProperty.Register("TLimitHelper", typeof(Double), typeof(StepPage),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty ILimitHelperProperty =
           DependencyProperty.Register("ILimitHelper", typeof(Double), typeof(StepPage),
               new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        /// <summary>
        /// An int with no explicit default, so ScrewMode starts at 0.
        /// </summary>
        public static readonly DependencyProperty ScrewModeProperty =
            DependencyProperty.Register("ScrewMode", typeof(int), typeof(StepPage),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPropertyChange)));

        /// <summary>
        /// Windows W1 and W2 start enabled, while both bounds of W3 start disabled.
        /// </summary>
        public static readonly DependencyProperty Enable_W1_Property =
            DependencyProperty.Register("Enable_W1", typeof(bool), typeof(StepPage),
                new FrameworkPropertyMetadata(true, new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty Enable_W2_Property =
            DependencyProperty.Register("Enable_W2", typeof(bool), typeof(StepPage),
                new FrameworkPropertyMetadata(true, new PropertyChangedCallback(OnPropertyChange)));

        /// <summary>
        /// The upper and lower bounds of W3 are two separate flags, so either bound can be enabled
        /// on its own.
        /// </summary>
        public static readonly DependencyProperty Enable_Upper_W3_Property =
            DependencyProperty.Register("Enable_Upper_W3", typeof(bool), typeof(StepPage),
                new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnPropertyChange)));

        public static readonly DependencyProperty Enable_Lower_W3_Property =
            DependencyProperty.Register("Enable_Lower_W3", typeof(bool), typeof(StepPage),
                new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnPropertyChange)));
        #endregion
    }
}
