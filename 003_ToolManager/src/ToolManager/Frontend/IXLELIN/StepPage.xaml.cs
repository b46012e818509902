using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Windows.Markup;
using toolmanager.Parameter;
using toolmanager.Frontend.CustomControls;

namespace toolmanager.Frontend.IXLELIN
{
	/// <summary>
    /// Interaction logic for StepPage
	/// </summary>
    public partial class StepPage : UserControl
	{
        #region variables
        #region parameter, steps
        // Allgemeine Schrauberdaten
        DataStruct step;
        /// <summary>
        /// Neighbouring steps of the program, held next to the edited step. They are left
        /// unassigned here and stay null until set, so code that reads them must handle a first or
        /// last step.
        /// </summary>
        DataStruct previousStep;
        DataStruct nextStep;

        #region Limit
        /// <summary>
        /// The percent-based limit parameters start as null and are only usable once assigned. Any
        /// reader must check for null before using the percent form of a limit.
        /// </summary>
        ToolNumberParameter forceMaxLimitPercentParameter = null;
        ToolNumberParameter forceMinLimitPercentParameter = null;

        /// <summary>
        /// Two separate control-threshold parameters, the second one matching the
        /// controlThresHoldAbsolute2 dependency property.
        /// </summary>
        ToolNumberParameter controlThresholdAbsoluteParameter = null;
        ToolNumberParameter controlThresholdAbsoluteParameter2 = null;
        ToolNumberParameter stopThresholdAbsoluteParameter = null;

        ToolNumberParameter angleMaxLimitPercentParameter = null;
        ToolNumberParameter angleMinLimitPercentParameter = null;

        ToolNumberParameter currentMaxLimitPercentParameter = null;
        ToolNumberParameter currentMinLimitPercentParameter = null;
        #endregion
        #endregion
        #region general
        Tool tool;
        /// <summary>
        /// Backing field for echoPropertyChange. It is static, so all pages read and write the same
        /// value.
        /// </summary>
        private static int _echoPropertyChange = 0;
        /// <summary>
        /// Per-instance flag, unlike the two static members around it.
        /// </summary>
        private bool percentCallBackInvolved { get; set; }
        /// <summary>
        /// Static, so one counter is shared by every StepPage instance, not kept per page. Every
        /// write, including a reset to 0, sends a line to the trace output, so a frequently changed
        /// counter will flood the trace.
        /// </summary>
        private static int echoPropertyChange { get => _echoPropertyChange; set { _echoPropertyChange = value; Trace.WriteLine("\"echoPropertyChange\" Wert: " + _echoPropertyChange.ToString()); } }
        /// <summary>
        /// Static, so switching between current and torque on one page changes the flag for every
        /// StepPage in the process. It starts as false, meaning torque, until something sets it.
        /// </summary>
        private static bool currentInsteadOfTorque { get; set; } = false;
        
        #endregion
        #endregion

        #region dependenyProperties
        #region DP

        /// <summary>
        /// Registered without a CLR wrapper, so it can only be reached by XAML bindings or by
        /// GetValue/SetValue on this field.
        /// </summary>
        public static readonly DependencyProperty ratingWindowsProperty = DependencyProperty.Register("ratingWindows", typeof(bool), typeof(StepPage), new PropertyMetadata(false));
        /// <summary>
        /// The name suggests a flag, but the registered type is DataStruct with a null default. Any
        /// value bound or set here must be a DataStruct.
        /// </summary>
        public static readonly DependencyProperty showAngleAxisProperty = DependencyProperty.Register("showAngleAxis", typeof(DataStruct), typeof(StepPage), new PropertyMetadata(null));

        /// <summary>
        /// Every wrapper below only forwards to GetValue/SetValue. Bindings bypass the wrapper, so
        /// any logic added inside a getter or setter would not run when the value comes from XAML.
        /// </summary>
        public string pageLabel
        {
            get { return (string)GetValue(pageLabelProperty); }
            set { SetValue(pageLabelProperty, value); }
        }
        /// <summary>
        /// The string given to Register is the name XAML binds to. It must stay equal to the
        /// wrapper name, and it must be unique per owner type, because registering the same name
        /// twice on StepPage throws when the type is initialised.
        /// </summary>
        public static readonly DependencyProperty pageLabelProperty = DependencyProperty.Register("pageLabel", typeof(string), typeof(StepPage), new PropertyMetadata(null));

        public bool multipleTriggers
        {
            get { return (bool)GetValue(multipleTriggersProperty); }
            set { SetValue(multipleTriggersProperty, value); }
        }
        public static readonly DependencyProperty multipleTriggersProperty = DependencyProperty.Register("multipleTriggers", typeof(bool), typeof(StepPage), new PropertyMetadata(false));

        public bool noTriggers
        {
            get { return (bool)GetValue(noTriggersProperty); }
            set { SetValue(noTriggersProperty, value); }
        }
        public static readonly DependencyProperty noTriggersProperty = DependencyProperty.Register("noTriggers", typeof(bool), typeof(StepPage), new PropertyMetadata(false));

        public int MSwitchTriggerState
        {
            get { return (int)GetValue(MSwitchTriggerStateProperty); }
            set { SetValue(MSwitchTriggerStateProperty, value); }
        }
        /// <summary>
        /// The default must be a boxed int (0, not 0.0 or 0L). Otherwise Register rejects it, and
        /// the (int) cast in the wrapper depends on the stored type matching.
        /// </summary>
        public static readonly DependencyProperty MSwitchTriggerStateProperty = DependencyProperty.Register("MSwitchTriggerState", typeof(int), typeof(StepPage), new PropertyMetadata(0));

        /// <summary>
        /// The field is declared before its wrapper here. Static field order does not matter for
        /// wrappers, because properties are not initialised in textual order.
        /// </summary>
        public static readonly DependencyProperty MSwitchEdgeStateProperty = DependencyProperty.Register("MSwitchEdgeState", typeof(int), typeof(StepPage), new PropertyMetadata(0));
        public int MSwitchEdgeState
        {
            get { return (int)GetValue(MSwitchEdgeStateProperty); }
            set { SetValue(MSwitchEdgeStateProperty, value); }
        }

        public static readonly DependencyProperty MATriggerStateProperty = DependencyProperty.Register("MATriggerState", typeof(int), typeof(StepPage), new PropertyMetadata(0));
        public int MATriggerState
        {
            get { return (int)GetValue(MATriggerStateProperty); }
            set { SetValue(MATriggerStateProperty, value); }
        }

        public static readonly DependencyProperty MSTriggerStateProperty = DependencyProperty.Register("MSTriggerState", typeof(int), typeof(StepPage), new PropertyMetadata(0));
        public int MSTriggerState
        {
            get { return (int)GetValue(MSTriggerStateProperty); }
            set { SetValue(MSTriggerStateProperty, value); }
        }

        /// <summary>
        /// The only bool among the trigger and mode states. Its wrapper casts to bool, so a binding
        /// must supply a bool, not an int.
        /// </summary>
        public static readonly DependencyProperty UnscrewModeStateProperty = DependencyProperty.Register("UnscrewModeState", typeof(bool), typeof(StepPage), new PropertyMetadata(false));
        public bool UnscrewModeState
        {
            get { return (bool)GetValue(UnscrewModeStateProperty); }
            set { SetValue(UnscrewModeStateProperty, value); }
        }

        public static readonly DependencyProperty MOTriggerStateProperty = DependencyProperty.Register("MOTriggerState", typeof(int), typeof(StepPage), new PropertyMetadata(0));
        public int MOTriggerState
        {
            get { return (int)GetValue(MOTriggerStateProperty); }
            set { SetValue(MOTriggerStateProperty, value); }
        }

        public static readonly DependencyProperty MUTriggerStateProperty = DependencyProperty.Register("MUTriggerState", typeof(int), typeof(StepPage), new PropertyMetadata(0));
        public int MUTriggerState
        {
            get { return (int)GetValue(MUTriggerStateProperty); }
            set { SetValue(MUTriggerStateProperty, value); }
        }

        public static readonly DependencyProperty IATriggerStateProperty = DependencyProperty.Register("IATriggerState", typeof(int), typeof(StepPage), new PropertyMetadata(0));
        public int IATriggerState
        {
            get { return (int)GetValue(IATriggerStateProperty); }
            set { SetValue(IATriggerStateProperty, value); }
        }

        public static readonly DependencyProperty IOTriggerStateProperty = DependencyProperty.Register("IOTriggerState", typeof(int), typeof(StepPage), new PropertyMetadata(0));
        public int IOTriggerState
        {
            get { return (int)GetValue(IOTriggerStateProperty); }
            set { SetValue(IOTriggerStateProperty, value); }
        }

        public static readonly DependencyProperty TOTriggerStateProperty = DependencyProperty.Register("TOTriggerState", typeof(int), typeof(StepPage), new PropertyMetadata(0));
        public int TOTriggerState
        {
            get { return (int)GetValue(TOTriggerStateProperty); }
            set { SetValue(TOTriggerStateProperty, value); }
        }

        public static readonly DependencyProperty TATriggerStateProperty = DependencyProperty.Register("TATriggerState", typeof(int), typeof(StepPage), new PropertyMetadata(0));
        public int TATriggerState
        {
            get { return (int)GetValue(TATriggerStateProperty); }
            set { SetValue(TATriggerStateProperty, value); }
        }

        public static readonly DependencyProperty WATriggerStateProperty = DependencyProperty.Register("WATriggerState", typeof(int), typeof(StepPage), new PropertyMetadata(0));
        public int WATriggerState
        {
            get { return (int)GetValue(WATriggerStateProperty); }
            set { SetValue(WATriggerStateProperty, value); }
        }

        public static readonly DependencyProperty WOTriggerStateProperty = DependencyProperty.Register("WOTriggerState", typeof(int), typeof(StepPage), new PropertyMetadata(0));
        public int WOTriggerState
        {
            get { return (int)GetValue(WOTriggerStateProperty); }
            set { SetValue(WOTriggerStateProperty, value); }
        }

        public static readonly DependencyProperty GATriggerStateProperty = DependencyProperty.Register("GATriggerState", typeof(int), typeof(StepPage), new PropertyMetadata(0));
        public int GATriggerState
        {
            get { return (int)GetValue(GATriggerStateProperty); }
            set { SetValue(GATriggerStateProperty, value); }
        }

        public static readonly DependencyProperty MisRateStateProperty = DependencyProperty.Register("MisRateState", typeof(int), typeof(StepPage), new PropertyMetadata(0));
        public int MisRateState
        {
            get { return (int)GetValue(MisRateStateProperty); }
            set { SetValue(MisRateStateProperty, value); }
        }

        public static readonly DependencyProperty WisRateStateProperty = DependencyProperty.Register("WisRateState", typeof(int), typeof(StepPage), new PropertyMetadata(0));
        public int WisRateState
        {
            get { return (int)GetValue(WisRateStateProperty); }
            set { SetValue(WisRateStateProperty, value); }
        }

        public static readonly DependencyProperty IisRateStateProperty = DependencyProperty.Register("IisRateState", typeof(int), typeof(StepPage), new PropertyMetadata(0));
        public int IisRateState
        {
            get { return (int)GetValue(IisRateStateProperty); }
            set { SetValue(IisRateStateProperty, value); }
        }

        public static readonly DependencyProperty GisRateStateProperty = DependencyProperty.Register("GisRateState", typeof(int), typeof(StepPage), new PropertyMetadata(0));
        public int GisRateState
        {
            get { return (int)GetValue(GisRateStateProperty); }
            set { SetValue(GisRateStateProperty, value); }
        }

        public static readonly DependencyProperty TisRateStateProperty = DependencyProperty.Register("TisRateState", typeof(int), typeof(StepPage), new PropertyMetadata(0));
        public int TisRateState
        {
            get { return (int)GetValue(TisRateStateProperty); }
            set { SetValue(TisRateStateProperty, value); }
        }

        /// <summary>
        /// The field name StopModeProperty differs from the registered name "stopMode". Bindings
        /// must use "stopMode". It has no wrapper, so code reads it through GetValue.
        /// </summary>
        public static readonly DependencyProperty StopModeProperty = DependencyProperty.Register("stopMode", typeof(string), typeof(StepPage), new PropertyMetadata(null));



        /// <summary>
        /// Int with default 0 until the host sets it.
        /// </summary>
        public int elementNumber
        {
            get { return (int)GetValue(elementNumberProperty); }
            set { SetValue(elementNumberProperty, value); }
        }

        public static readonly DependencyProperty elementNumberProperty = DependencyProperty.Register("elementNumber", typeof(int), typeof(StepPage), new PropertyMetadata(0));
        /// <summary>
        /// percentActive and percentActive1 are separate properties. The trailing 1 keeps the
        /// registered name unique, and renaming it to match the first would make Register throw.
        /// </summary>
        public static readonly DependencyProperty percentActiveProperty = DependencyProperty.Register("percentActive", typeof(bool), typeof(StepPage), new PropertyMetadata(false));
        public static readonly DependencyProperty percentActiveProperty1 = DependencyProperty.Register("percentActive1", typeof(bool), typeof(StepPage), new PropertyMetadata(false));
        /// <summary>
        /// Each percent flag defaults to false, so every limit group starts in absolute mode until
        /// it is switched.
        /// </summary>
        public static readonly DependencyProperty percentAngleActiveProperty= DependencyProperty.Register("percentAngleActive", typeof(bool), typeof(StepPage), new PropertyMetadata(false));
        public static readonly DependencyProperty percentCurrentActiveProperty = DependencyProperty.Register("percentCurrentActive", typeof(bool), typeof(StepPage), new PropertyMetadata(false));

        public static readonly DependencyProperty deltaRateStateProperty = DependencyProperty.Register("deltaRateState", typeof(int), typeof(StepPage), new PropertyMetadata(0));
        /// <summary>
        /// Set values and limits are held as strings with a null default. A consumer must treat
        /// null as "not yet filled" and parse the text itself.
        /// </summary>
        public static readonly DependencyProperty forceSetProperty = DependencyProperty.Register("forceSet", typeof(string), typeof(StepPage), new PropertyMetadata(null));

        /// <summary>
        /// Each limit has an absolute and a percent property side by side. The percent*Active flags
        /// above show which form is in use for each group.
        /// </summary>
        public static readonly DependencyProperty forceLimitMaxAbsoluteProperty = DependencyProperty.Register("forceLimitMaxAbsolute", typeof(string), typeof(StepPage), new PropertyMetadata(null));
        public static readonly DependencyProperty forceLimitMaxPercentProperty = DependencyProperty.Register("forceLimitMaxPercent", typeof(string), typeof(StepPage), new PropertyMetadata(null));

        public static readonly DependencyProperty forceLimitMinAbsoluteProperty = DependencyProperty.Register("forceLimitMinAbsolute", typeof(string), typeof(StepPage), new PropertyMetadata(null));
        public static readonly DependencyProperty forceLimitMinPercentProperty = DependencyProperty.Register("forceLimitMinPercent", typeof(string), typeof(StepPage), new PropertyMetadata(null));


        #region ControlThremhold
        /// <summary>
        /// The region name is kept as spelled. The registered names use "ThresHold" with a capital
        /// H, and bindings must match that spelling exactly.
        /// </summary>
        public static readonly DependencyProperty controlThresHoldPercentProperty = DependencyProperty.Register("controlThresHoldPercent", typeof(string), typeof(StepPage), new PropertyMetadata(null));
        public static readonly DependencyProperty controlThresHoldAbsoluteProperty2 = DependencyProperty.Register("controlThresHoldAbsolute2", typeof(string), typeof(StepPage), new PropertyMetadata(null));
        #endregion

        #region StopThremhold
        public static readonly DependencyProperty stopThresHoldPercentProperty = DependencyProperty.Register("stopThresHoldPercent", typeof(string), typeof(StepPage), new PropertyMetadata(null));
        /// <summary>
        /// Although placed in the StopThremhold region, this registers "controlThresHoldAbsolute".
        /// It pairs with controlThresHoldAbsolute2 above, and stopThresHoldAbsolute is the next
        /// line.
        /// </summary>
        public static readonly DependencyProperty controlThresHoldAbsoluteProperty = DependencyProperty.Register("controlThresHoldAbsolute", typeof(string), typeof(StepPage), new PropertyMetadata(null));
        public static readonly DependencyProperty stopThresHoldAbsoluteProperty = DependencyProperty.Register("stopThresHoldAbsolute", typeof(string), typeof(StepPage), new PropertyMetadata(null));
        #endregion

        public static readonly DependencyProperty angleSetProperty = DependencyProperty.Register("angleSet", typeof(string), typeof(StepPage), new PropertyMetadata(null));

        public static readonly DependencyProperty angleLimitMaxAbsoluteProperty = DependencyProperty.Register("angleLimitMaxAbsolute", typeof(string), typeof(StepPage), new PropertyMetadata(null));
        public static readonly DependencyProperty angleLimitMaxPercentProperty = DependencyProperty.Register("angleLimitMaxPercent", typeof(string), typeof(StepPage), new PropertyMetadata(null));

        public static readonly DependencyProperty angleLimitMinAbsoluteProperty = DependencyProperty.Register("angleLimitMinAbsolute", typeof(string), typeof(StepPage), new PropertyMetadata(null));
        public static readonly DependencyProperty angleLimitMinPercentProperty = DependencyProperty.Register("angleLimitMinPercent", typeof(string), typeof(StepPage), new PropertyMetadata(null));

        public static readonly DependencyProperty currentSetProperty = DependencyProperty.Register("currentSet", typeof(string), typeof(StepPage), new PropertyMetadata(null));

        public static readonly DependencyProperty currentLimitMaxAbsoluteProperty = DependencyProperty.Register("currentLimitMaxAbsolute", typeof(string), typeof(StepPage), new PropertyMetadata(null));
        public static readonly DependencyProperty currentLimitMaxPercentProperty = DependencyProperty.Register("currentLimitMaxPercent", typeof(string), typeof(StepPage), new PropertyMetadata(null));

        public static readonly DependencyProperty currentLimitMinAbsoluteProperty = DependencyProperty.Register("currentLimitMinAbsolute", typeof(string), typeof(StepPage), new PropertyMetadata(null));
        public static readonly DependencyProperty currentLimitMinPercentProperty = DependencyProperty.Register("currentLimitMinPercent", typeof(string), typeof(StepPage), new PropertyMetadata(null));

        public static readonly DependencyProperty MLimitHelperProperty = DependencyProperty.Register("MLimitHelper", typeof(int), typeof(StepPage), new PropertyMetadata(0));
        public int MLimitHelper
        {
            get { return (int)GetValue(MLimitHelperProperty); }
            set { SetValue(MLimitHelperProperty, value); }
        }

        public static readonly DependencyProperty WLimitHelperProperty = DependencyProperty.Register("WLimitHelper", typeof(int), typeof(StepPage), new PropertyMetadata(0));
        public int WLimitHelper
        {
            get { return (int)GetValue(WLimitHelperProperty); }
            set { SetValue(WLimitHelperProperty, value); }
        }

        public static readonly DependencyProperty TLimitHelperProperty = DependencyProperty.Register("TLimitHelper", typeof(int), typeof(StepPage), new PropertyMetadata(0));
        public int TLimitHelper
        {
            get { return (int)GetValue(TLimitHelperProperty); }
            set { SetValue(TLimitHelperProperty, value); }
        }

        public static readonly DependencyProperty ILimitHelperProperty = DependencyProperty.Register("ILimitHelper", typeof(int), typeof(StepPage), new PropertyMetadata(0));
        public int ILimitHelper
        {
            get { return (int)GetValue(ILimitHelperProperty); }
            set { SetValue(ILimitHelperProperty, value); }
        }

        /// <summary>
        /// Registered names end with an underscore ("Enable_W1_"), and XAML must bind to that exact
        /// text. All four are strings with a null default, not bools.
        /// </summary>
        public static readonly DependencyProperty Enable_W1_Property = DependencyProperty.Register("Enable_W1_", typeof(string), typeof(StepPage), new PropertyMetadata(null));
        public static readonly DependencyProperty Enable_W2_Property = DependencyProperty.Register("Enable_W2_", typeof(string), typeof(StepPage), new PropertyMetadata(null) );
        public static readonly DependencyProperty Enable_Upper_W3_Property = DependencyProperty.Register("Enable_Upper_W3_", typeof(string), typeof(StepPage), new PropertyMetadata(null));
        public static readonly DependencyProperty Enable_Lower_W3_Property = DependencyProperty.Register("Enable_Lower_W3_", typeof(string), typeof(StepPage), new PropertyMetadata(null));


        /// <summary>
        /// The only non-zero numeric default on the page is 1. Without a wrapper, code has to read
        /// it as (int)GetValue(toolTypeProperty).
        /// </summary>
        public static readonly DependencyProperty toolTypeProperty = DependencyProperty.Register("toolType", typeof(int), typeof(StepPage), new PropertyMetadata(1));
        /// <summary>
        /// Also string-typed with a null default, like the other value properties.
        /// </summary>
        public static readonly DependencyProperty MmaxMisRateProperty = DependencyProperty.Register("MmaxMisRate", typeof(string), typeof(StepPage), new PropertyMetadata(null));

        /// <summary>
        /// Follows the same int trigger-state pattern as the M, I, T, W and G triggers, with
        /// default 0.
        /// </summary>
        public static readonly DependencyProperty ContactSwitchTriggerStateProperty = DependencyProperty.Register("ContactSwitchTriggerState", typeof(int), typeof(StepPage), new PropertyMetadata(0));
        public int ContactSwitchTriggerState
        {
            get { return (int)GetValue(ContactSwitchTriggerStateProperty); }
            set { SetValue(ContactSwitchTriggerStateProperty, value); }
        }
        #endregion
        #endregion
    }
}
