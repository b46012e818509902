/*
 * Declares the WPF dependency properties of the StepPage user control, together with thin CLR
 * wrappers that forward to GetValue and SetValue. Most properties carry a static change callback,
 * so a new value set by code, a binding or a style goes into the property system and from there
 * into the named callback with its old and new value. Several properties share one callback: the
 * force and threshold values use MLimitOnChanged, the angle values use WLimitOnChanged, the
 * current values use ILimitOnChanged, and the four window enables use WindowsChangedCallback. All
 * registrations run once, in the type's static initializer. The constructor then loads the markup
 * and resets the per-page and shared state.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace toolmanager.Frontend
{
    //--------------------------------------------------------------------------
    public partial class StepPage : UserControl
    {
        /// <summary>
        /// Per-page list, created empty by the constructor after InitializeComponent. Until that
        /// assignment runs it is null, so anything reached during markup loading must not rely on
        /// it.
        /// </summary>
        List<screwMethodItem> screwMethodItems;

        #region properties and their getters/setters
        /// <summary>
        /// Static, so a single value is shared by every StepPage instance and is reachable from the
        /// static change callbacks. Each constructor sets it back to 0, which also resets it for
        /// pages created earlier.
        /// </summary>
        private static int echoPropertyChange { get; set; }
        #region page label
        /// <summary>
        /// UIPropertyMetadata supplies "???" as the default. A page whose label is never set or
        /// bound shows that text rather than an empty string. No change callback is attached to
        /// this property.
        /// </summary>
        public static readonly DependencyProperty pageLabelProperty = DependencyProperty.Register(
            "pageLabel",
             typeof(string),
             typeof(StepPage),
             new UIPropertyMetadata("???")
             );

        /// <summary>
        /// XAML and bindings write the dependency property directly through SetValue, not through
        /// this wrapper. Any logic added to this getter or setter would be skipped for them, so
        /// keep the wrapper a plain forward.
        /// </summary>
        public string pageLabel
        {
            // The cast cannot fail. The property system stores only values of the registered type
            // string, and a null value casts through as null.
            get { return (string)GetValue(pageLabelProperty); }

            set { SetValue(pageLabelProperty, value); }
        }
        #endregion

        #region multiple condition handling

        //Make property available for binding
        public static readonly DependencyProperty multipleTriggersProperty = DependencyProperty.Register(
            "multipleTriggers",
            typeof(bool),
            typeof(StepPage),
            new PropertyMetadata(multipleTriggersChangedCallback)
            );

        /// <summary>
        /// Defaults to false, because the metadata passes only a callback and the registered type's
        /// default is used. multipleTriggersChangedCallback runs when the effective value actually
        /// changes, not when the same value is assigned again.
        /// </summary>
        public bool multipleTriggers
        {
            get { return (bool)GetValue(multipleTriggersProperty); }
            set { SetValue(multipleTriggersProperty, value); }
        }
        #endregion

        #region stop mode selection
        /// <summary>
        /// Registered under the lower-case name "stopMode", with the int default of 0.
        /// StopModeChangedCallback receives the old and new values through
        /// DependencyPropertyChangedEventArgs.
        /// </summary>
        public static readonly DependencyProperty StopModeProperty =
    DependencyProperty.Register("stopMode", typeof(int), typeof(StepPage),
        new PropertyMetadata(StopModeChangedCallback));

        #endregion

        #region element number
        /// <summary>
        /// UIPropertyMetadata(0) sets the default explicitly to 0, and no callback is attached.
        /// Assigning elementNumber therefore only stores the value in the property system.
        /// </summary>
        public static readonly DependencyProperty elementNumberProperty = DependencyProperty.Register(
            "elementNumber",
            typeof(int),
            typeof(StepPage),
            new UIPropertyMetadata(0)
            );

        /// <summary>
        /// Forwards to the dependency property. The int cast holds because only int values can be
        /// stored under elementNumberProperty.
        /// </summary>
        public int elementNumber
        {
            get { return (int)GetValue(elementNumberProperty); }
            set { SetValue(elementNumberProperty, value); }
        }
        #endregion

        #region percent mode torque
        /// <summary>
        /// percentActive and percentActive1 are independent bool properties, each with its own
        /// callback. DependencyProperty.Register throws if the same name is registered twice for
        /// StepPage, so any copy of this block needs a new name string.
        /// </summary>
        public static readonly DependencyProperty percentActiveProperty = DependencyProperty.Register(
            "percentActive",
            typeof(bool),
            typeof(StepPage),
            new PropertyMetadata(PercentPropertyChanged)
            );
        /// <summary>
        /// Same shape as percentActiveProperty, but handled by PercentProperty1Changed. Both
        /// default to false, and changing one does not touch the other through the property system.
        /// </summary>
        public static readonly DependencyProperty percentActiveProperty1 = DependencyProperty.Register(
            "percentActive1",
            typeof(bool),
            typeof(StepPage),
            new PropertyMetadata(PercentProperty1Changed)
            );

        #endregion

        #region percent mode angle
        /// <summary>
        /// Bool flag, default false, handled by PercentAnglePropertyChanged. It is separate from
        /// the two torque flags above.
        /// </summary>
        public static readonly DependencyProperty percentAngleActiveProperty = DependencyProperty.Register(
            "percentAngleActive",
            typeof(bool),
            typeof(StepPage),
            new PropertyMetadata(PercentAnglePropertyChanged)
            );
        #endregion

        #region percent mode current
        /// <summary>
        /// Bool flag, default false, with its own callback PercentCurrentPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty percentCurrentActiveProperty = DependencyProperty.Register(
            "percentCurrentActive",
            typeof(bool),
            typeof(StepPage),
            new PropertyMetadata(PercentCurrentPropertyChanged)
            );

        /// <summary>
        /// forceSet and the force limits and thresholds below all route to MLimitOnChanged, so that
        /// one static callback runs for each of them. The callback can tell which one changed only
        /// from the Property member of its event arguments. All are int properties with a default
        /// of 0.
        /// </summary>
        public static readonly DependencyProperty forceSetProperty = DependencyProperty.Register(
    "forceSet",
    typeof(int),
    typeof(StepPage),
    new PropertyMetadata(MLimitOnChanged)
    );
        /// <summary>
        /// Absolute and percent forms of each limit are stored as separate ints. Setting one does
        /// not change the other through the property system.
        /// </summary>
        public static readonly DependencyProperty forceLimitMaxAbsoluteProperty = DependencyProperty.Register(
            "forceLimitMaxAbsolute",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(MLimitOnChanged)
            );
        /// <summary>
        /// Percent form of the upper force limit, using the same shared callback as the absolute
        /// form.
        /// </summary>
        public static readonly DependencyProperty forceLimitMaxPercentProperty = DependencyProperty.Register(
            "forceLimitMaxPercent",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(MLimitOnChanged)
            );
        /// <summary>
        /// Lower force limit, absolute form, int with a default of 0.
        /// </summary>
        public static readonly DependencyProperty forceLimitMinAbsoluteProperty = DependencyProperty.Register(
            "forceLimitMinAbsolute",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(MLimitOnChanged)
            );
        /// <summary>
        /// Lower force limit, percent form. It has the same callback as the other force values.
        /// </summary>
        public static readonly DependencyProperty forceLimitMinPercentProperty = DependencyProperty.Register(
            "forceLimitMinPercent",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(MLimitOnChanged)
            );
        /// <summary>
        /// Percent control threshold. It is also part of the MLimitOnChanged group, so a change
        /// runs the same callback as forceSet.
        /// </summary>
        public static readonly DependencyProperty controlThresHoldPercentProperty = DependencyProperty.Register(
           "controlThresHoldPercent",
           typeof(int),
           typeof(StepPage),
           new PropertyMetadata(MLimitOnChanged)
           );
        /// <summary>
        /// Percent stop threshold, in the MLimitOnChanged group.
        /// </summary>
        public static readonly DependencyProperty stopThresHoldPercentProperty = DependencyProperty.Register(
            "stopThresHoldPercent",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(MLimitOnChanged)
            );
        /// <summary>
        /// Absolute control threshold, in the MLimitOnChanged group, unlike its counterpart with
        /// the suffix 2 below.
        /// </summary>
        public static readonly DependencyProperty controlThresHoldAbsoluteProperty = DependencyProperty.Register(
            "controlThresHoldAbsolute",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(MLimitOnChanged)
            );
        /// <summary>
        /// This second absolute control threshold is wired to WLimitOnChanged, the callback shared
        /// by angleSet and the angle limits, not to MLimitOnChanged. Moving it between groups
        /// changes which callback runs when it is edited.
        /// </summary>
        public static readonly DependencyProperty controlThresHoldAbsoluteProperty2 = DependencyProperty.Register(
            "controlThresHoldAbsolute2",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(WLimitOnChanged)
            );
        /// <summary>
        /// Absolute stop threshold. It joins the MLimitOnChanged group like the percent stop
        /// threshold above.
        /// </summary>
        public static readonly DependencyProperty stopThresHoldAbsoluteProperty = DependencyProperty.Register(
            "stopThresHoldAbsolute",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(MLimitOnChanged)
            );
        /// <summary>
        /// angleSet and the four angle limits below share WLimitOnChanged. All are int properties
        /// with a default of 0.
        /// </summary>
        public static readonly DependencyProperty angleSetProperty = DependencyProperty.Register(
    "angleSet",
    typeof(int),
    typeof(StepPage),
    new PropertyMetadata(WLimitOnChanged)
    );
        /// <summary>
        /// Upper angle limit, absolute form. It is stored independently of the percent form below.
        /// </summary>
        public static readonly DependencyProperty angleLimitMaxAbsoluteProperty = DependencyProperty.Register(
            "angleLimitMaxAbsolute",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(WLimitOnChanged)
            );
        /// <summary>
        /// Upper angle limit, percent form, in the WLimitOnChanged group.
        /// </summary>
        public static readonly DependencyProperty angleLimitMaxPercentProperty = DependencyProperty.Register(
            "angleLimitMaxPercent",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(WLimitOnChanged)
            );
        /// <summary>
        /// Lower angle limit, absolute form, in the WLimitOnChanged group.
        /// </summary>
        public static readonly DependencyProperty angleLimitMinAbsoluteProperty = DependencyProperty.Register(
            "angleLimitMinAbsolute",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(WLimitOnChanged)
            );
        /// <summary>
        /// Lower angle limit, percent form. This is the last property that uses WLimitOnChanged.
        /// </summary>
        public static readonly DependencyProperty angleLimitMinPercentProperty = DependencyProperty.Register(
            "angleLimitMinPercent",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(WLimitOnChanged)
            );
        /// <summary>
        /// currentSet and the four current limits below share ILimitOnChanged. Like the force and
        /// angle groups, each value is an int with a default of 0.
        /// </summary>
        public static readonly DependencyProperty currentSetProperty = DependencyProperty.Register(
    "currentSet",
    typeof(int),
    typeof(StepPage),
    new PropertyMetadata(ILimitOnChanged)
    );
        /// <summary>
        /// Upper current limit, absolute form, in the ILimitOnChanged group.
        /// </summary>
        public static readonly DependencyProperty currentLimitMaxAbsoluteProperty = DependencyProperty.Register(
            "currentLimitMaxAbsolute",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(ILimitOnChanged)
            );
        /// <summary>
        /// Upper current limit, percent form, kept as its own int.
        /// </summary>
        public static readonly DependencyProperty currentLimitMaxPercentProperty = DependencyProperty.Register(
            "currentLimitMaxPercent",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(ILimitOnChanged)
            );
        /// <summary>
        /// Lower current limit, absolute form, in the ILimitOnChanged group.
        /// </summary>
        public static readonly DependencyProperty currentLimitMinAbsoluteProperty = DependencyProperty.Register(
            "currentLimitMinAbsolute",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(ILimitOnChanged)
            );
        /// <summary>
        /// Lower current limit, percent form. This is the last property that uses ILimitOnChanged.
        /// </summary>
        public static readonly DependencyProperty currentLimitMinPercentProperty = DependencyProperty.Register(
            "currentLimitMinPercent",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(ILimitOnChanged)
            );
        #endregion

        #region M-condition fields
        /// <summary>
        /// Registered as "MSwitchTrigger", which differs from the field name. The string passed to
        /// Register is what the property reports as its Name. This property and the two below all
        /// call MSwitchTriggerChangedCallback.
        /// </summary>
        public static readonly DependencyProperty MSwitchTriggerStateProperty = DependencyProperty.Register(
        "MSwitchTrigger",
        typeof(int),
        typeof(StepPage),
        new PropertyMetadata(MSwitchTriggerChangedCallback)
    );
        /// <summary>
        /// Second of the three properties that share MSwitchTriggerChangedCallback. It is an int
        /// with a default of 0.
        /// </summary>
        public static readonly DependencyProperty MSwitchEdgeStateProperty = DependencyProperty.Register(
        "MSwitchEdgeState",
        typeof(int),
        typeof(StepPage),
        new PropertyMetadata(MSwitchTriggerChangedCallback)
    );
        /// <summary>
        /// Third property that shares MSwitchTriggerChangedCallback. Changing any one of the three
        /// runs the same static method.
        /// </summary>
        public static readonly DependencyProperty MSwitchIgnoreStateProperty = DependencyProperty.Register(
        "MSwitchIgnoreState",
        typeof(int),
        typeof(StepPage),
        new PropertyMetadata(MSwitchTriggerChangedCallback)
    );
        /// <summary>
        /// Int state with a default of 0, handled by its own callback MATriggerChangedCallback.
        /// </summary>
        public static readonly DependencyProperty MATriggerStateProperty = DependencyProperty.Register(
            "MATriggerState",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(MATriggerChangedCallback)
            );
        /// <summary>
        /// Forwards to MATriggerStateProperty. Through this setter, SetValue triggers
        /// MATriggerChangedCallback only when the value differs from the current one.
        /// </summary>
        public int MATriggerState
        {
            get { return (int)GetValue(MATriggerStateProperty); }
            set { SetValue(MATriggerStateProperty, value); }
        }

        /// <summary>
        /// Setting this wrapper runs MSwitchTriggerChangedCallback, the same callback as the other
        /// two switch properties.
        /// </summary>
        public int MSwitchEdgeState
        {
            get { return (int)GetValue(MSwitchEdgeStateProperty); }
            set { SetValue(MSwitchEdgeStateProperty, value); }
        }

        /// <summary>
        /// Variable for handling the state of the Torques trigger
        /// </summary>
        public static readonly DependencyProperty MSTriggerStateProperty = DependencyProperty.Register(
            "MSTriggerState",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(MSTriggerChangedCallback)
            );
        /// <summary>
        /// Forwards to MSTriggerStateProperty. Its change callback is MSTriggerChangedCallback.
        /// </summary>
        public int MSTriggerState
        {
            get { return (int)GetValue(MSTriggerStateProperty); }
            set { SetValue(MSTriggerStateProperty, value); }
        }

        /// <summary>
        /// Bool rather than int like the trigger states around it, so it defaults to false. Its
        /// changes go to UnscrewModeChangedCallback.
        /// </summary>
        public static readonly DependencyProperty UnscrewModeStateProperty = DependencyProperty.Register(
            "UnscrewModeState",
            typeof(bool),
            typeof(StepPage),
            new PropertyMetadata(UnscrewModeChangedCallback)
            );
        /// <summary>
        /// Plain forward to UnscrewModeStateProperty. The bool cast holds because only bool values
        /// can be stored there.
        /// </summary>
        public bool UnscrewModeState {
            get { return (bool)GetValue(UnscrewModeStateProperty); }
            set { SetValue(UnscrewModeStateProperty, value); }
        }

        /// <summary>
        /// Variable for handling the state of the Overshoot trigger
        /// </summary>
        public static readonly DependencyProperty MOTriggerStateProperty = DependencyProperty.Register(
            "MOTriggerState",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(MOTriggerChangedCallback)
            );
        /// <summary>
        /// Forwards to MOTriggerStateProperty. A change runs MOTriggerChangedCallback.
        /// </summary>
        public int MOTriggerState
        {
            get { return (int)GetValue(MOTriggerStateProperty); }
            set { SetValue(MOTriggerStateProperty, value); }
        }

        /// <summary>
        /// Variable for handling the state of the Undershoot trigger
        /// </summary>
        public static readonly DependencyProperty MUTriggerStateProperty = DependencyProperty.Register(
            "MUTriggerState",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(MUTriggerChangedCallback)
            );
        /// <summary>
        /// Forwards to MUTriggerStateProperty. A change runs MUTriggerChangedCallback.
        /// </summary>
        public int MUTriggerState
        {
            get { return (int)GetValue(MUTriggerStateProperty); }
            set { SetValue(MUTriggerStateProperty, value); }
        }
        #endregion

        /// <summary>
        /// Int state with a default of 0, registered as "MisRateState" and handled by
        /// MisRateChangedCallback.
        /// </summary>
        public static readonly DependencyProperty MisRateStateProperty = DependencyProperty.Register (
            "MisRateState",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(MisRateChangedCallback)
            );
        #region M-state properties
        /// <summary>
        /// Wrapper for MisRateStateProperty. Like the other wrappers, it is bypassed when XAML or a
        /// binding sets the value.
        /// </summary>
        public int MisRateState
        {
            get { return (int)GetValue(MisRateStateProperty); }
            set { SetValue(MisRateStateProperty, value); }
        }
        #endregion
        #region T-condition fields
        /// <summary>
        /// Variable for handling the state of the Torques trigger
        /// </summary>
        public static readonly DependencyProperty TOTriggerStateProperty = DependencyProperty.Register(
            "TOTriggerState",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(TOTriggerChangedCallback)
            );
        /// <summary>
        /// Forwards to TOTriggerStateProperty. Its callback is TOTriggerChangedCallback.
        /// </summary>
        public int TOTriggerState
        {
            get { return (int)GetValue(TOTriggerStateProperty); }
            set { SetValue(TOTriggerStateProperty, value); }
        }

        /// <summary>
        /// Variable for handling the state of the Torques trigger
        /// </summary>
        public static readonly DependencyProperty TATriggerStateProperty = DependencyProperty.Register(
            "TATriggerState",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(TATriggerChangedCallback)
            );
        /// <summary>
        /// Forwards to TATriggerStateProperty. Its callback is TATriggerChangedCallback.
        /// </summary>
        public int TATriggerState
        {
            get { return (int)GetValue(TATriggerStateProperty); }
            set { SetValue(TATriggerStateProperty, value); }
        }
        #endregion
        /// <summary>
        /// Int with a default of 0, handled by TisRateChangedCallback.
        /// </summary>
        public static readonly DependencyProperty TisRateStateProperty = DependencyProperty.Register(
           "TisRateState",
           typeof(int),
           typeof(StepPage),
           new PropertyMetadata(TisRateChangedCallback)
           );
        #region T-state properties
        /// <summary>
        /// Forwards to TisRateStateProperty.
        /// </summary>
        public int TisRateState {
            get { return (int)GetValue(TisRateStateProperty); }
            set { SetValue(TisRateStateProperty, value); }
        }
        #endregion

        #region W-condition fields
        /// <summary>
        /// Variable for handling the state of the Angles trigger
        /// </summary>
        public static readonly DependencyProperty WATriggerStateProperty = DependencyProperty.Register(
            "WATriggerState",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(WATriggerChangedCallback)
            );
        /// <summary>
        /// Forwards to WATriggerStateProperty. Its callback is WATriggerChangedCallback.
        /// </summary>
        public int WATriggerState
        {
            get { return (int)GetValue(WATriggerStateProperty); }
            set { SetValue(WATriggerStateProperty, value); }
        }

        /// <summary>
        /// Variable for handling the state of the Overshoot trigger
        /// </summary>
        public static readonly DependencyProperty WOTriggerStateProperty = DependencyProperty.Register(
            "WOTriggerState",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(WOTriggerChangedCallback)
            );
        /// <summary>
        /// Forwards to WOTriggerStateProperty. Its callback is WOTriggerChangedCallback.
        /// </summary>
        public int WOTriggerState
        {
            get { return (int)GetValue(WOTriggerStateProperty); }
            set { SetValue(WOTriggerStateProperty, value); }
        }
        #endregion

        /// <summary>
        /// Int with a default of 0, handled by WisRateChangedCallback.
        /// </summary>
        public static readonly DependencyProperty WisRateStateProperty = DependencyProperty.Register(
            "WisRateState",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(WisRateChangedCallback)
            );

        #region W-state properties
        /// <summary>
        /// Forwards to WisRateStateProperty.
        /// </summary>
        public int WisRateState
        {
            get { return (int)GetValue(WisRateStateProperty); }
            set { SetValue(WisRateStateProperty, value); }
        }

        #region G-condition fields
        /// <summary>
        /// Variable for handling the state of the Angles trigger
        /// </summary>
        public static readonly DependencyProperty GATriggerStateProperty = DependencyProperty.Register(
            "GATriggerState",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(GATriggerChangedCallback)
            );
        /// <summary>
        /// Forwards to GATriggerStateProperty. Its callback is GATriggerChangedCallback.
        /// </summary>
        public int GATriggerState
        {
            get { return (int)GetValue(GATriggerStateProperty); }
            set { SetValue(GATriggerStateProperty, value); }
        }

        #endregion
        /// <summary>
        /// Int with a default of 0, handled by GisRateChangedCallback.
        /// </summary>
        public static readonly DependencyProperty GisRateStateProperty = DependencyProperty.Register(
           "GisRateState",
           typeof(int),
           typeof(StepPage),
           new PropertyMetadata(GisRateChangedCallback)
           );

        #region G-state properties
        /// <summary>
        /// Forwards to GisRateStateProperty.
        /// </summary>
        public int GisRateState {
            get { return (int)GetValue(GisRateStateProperty); }
            set { SetValue(GisRateStateProperty, value); }
        }
        #endregion
        #endregion

        #region I-condition fields
        /// <summary>
        /// Variable for handling the state of the Angles trigger
        /// </summary>
        public static readonly DependencyProperty IATriggerStateProperty = DependencyProperty.Register(
            "IATriggerState",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(IATriggerChangedCallback)
            );
        /// <summary>
        /// Forwards to IATriggerStateProperty. Its callback is IATriggerChangedCallback.
        /// </summary>
        public int IATriggerState
        {
            get { return (int)GetValue(IATriggerStateProperty); }
            set { SetValue(IATriggerStateProperty, value); }
        }

        /// <summary>
        /// Variable for handling the state of the Overshoot trigger
        /// </summary>
        public static readonly DependencyProperty IOTriggerStateProperty = DependencyProperty.Register(
            "IOTriggerState",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(IOTriggerChangedCallback)
            );
        /// <summary>
        /// Forwards to IOTriggerStateProperty. Its callback is IOTriggerChangedCallback.
        /// </summary>
        public int IOTriggerState
        {
            get { return (int)GetValue(IOTriggerStateProperty); }
            set { SetValue(IOTriggerStateProperty, value); }
        }
        #endregion

        /// <summary>
        /// Int with a default of 0, handled by IisRateChangedCallback.
        /// </summary>
        public static readonly DependencyProperty IisRateStateProperty = DependencyProperty.Register(
            "IisRateState",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(IisRateChangedCallback)
            );

        #region I-state properties
        /// <summary>
        /// Forwards to IisRateStateProperty.
        /// </summary>
        public int IisRateState
        {
            get { return (int)GetValue(IisRateStateProperty); }
            set { SetValue(IisRateStateProperty, value); }
        }
        #endregion

        #region M-threshold limit handling

        /// <summary>
        /// Uses MLimitChangedCallback, a different method from MLimitOnChanged, which serves the
        /// force values. Editing a force limit does not run this callback, and setting MLimitHelper
        /// does not run MLimitOnChanged.
        /// </summary>
        public static readonly DependencyProperty MLimitHelperProperty = DependencyProperty.Register(
           "MLimitHelper",
           typeof(int),
           typeof(StepPage),
           new PropertyMetadata(MLimitChangedCallback)
           );
        #region M-threshold limit helper variables
        /// <summary>
        /// Wrapper for MLimitHelperProperty, with a default of 0.
        /// </summary>
        public int MLimitHelper
        {
            get { return (int)GetValue(MLimitHelperProperty); }
            set { SetValue(MLimitHelperProperty, value); }
        }
        #endregion

        #endregion

        #region W-threshold limit handling

        /// <summary>
        /// Uses WLimitChangedCallback, separate from WLimitOnChanged, which the angle values share.
        /// </summary>
        public static readonly DependencyProperty WLimitHelperProperty = DependencyProperty.Register(
           "WLimitHelper",
           typeof(int),
           typeof(StepPage),
           new PropertyMetadata(WLimitChangedCallback)
           );

        #region W-threshold limit helper variables
        /// <summary>
        /// Wrapper for WLimitHelperProperty, with a default of 0.
        /// </summary>
        public int WLimitHelper {
            get { return (int)GetValue(WLimitHelperProperty); }
            set { SetValue(WLimitHelperProperty, value); }
        }
        #endregion
        #endregion

        #region T-threshold limit handling

        /// <summary>
        /// Int helper with its own TLimitChangedCallback and a default of 0.
        /// </summary>
        public static readonly DependencyProperty TLimitHelperProperty = DependencyProperty.Register(
           "TLimitHelper",
           typeof(int),
           typeof(StepPage),
           new PropertyMetadata(TLimitChangedCallback)
           );
        #region T-threshold limit helper variables
        /// <summary>
        /// Wrapper for TLimitHelperProperty.
        /// </summary>
        public int TLimitHelper
        {
            get { return (int)GetValue(TLimitHelperProperty); }
            set { SetValue(TLimitHelperProperty, value); }
        }
        #endregion

        #endregion

        #region I-threshold limit handling

        /// <summary>
        /// Uses ILimitChangedCallback, separate from ILimitOnChanged, which the current values
        /// share.
        /// </summary>
        public static readonly DependencyProperty ILimitHelperProperty = DependencyProperty.Register(
           "ILimitHelper",
           typeof(int),
           typeof(StepPage),
           new PropertyMetadata(ILimitChangedCallback)
           );
        #region I-threshold limit helper variables
        /// <summary>
        /// Wrapper for ILimitHelperProperty, with a default of 0.
        /// </summary>
        public int ILimitHelper
        {
            get { return (int)GetValue(ILimitHelperProperty); }
            set { SetValue(ILimitHelperProperty, value); }
        }
        #endregion

        #endregion
        #region general screw mode
        /// <summary>
        /// Int with a default of 0, handled by ScrewModeChangedCallback. As with every callback
        /// here, the callback runs only when the stored value changes.
        /// </summary>
        public static readonly DependencyProperty ScrewModeProperty = DependencyProperty.Register(
            "ScrewMode",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(ScrewModeChangedCallback)
            );

        /// <summary>
        /// Forwards to ScrewModeProperty.
        /// </summary>
        public int ScrewMode
        {
            get { return (int)GetValue(ScrewModeProperty); }
            set { SetValue(ScrewModeProperty, value); }
        }
        #endregion

        #region enable limits
        /// <summary>
        /// The four enable properties are ints, not bools, with a default of 0. All four share
        /// WindowsChangedCallback, so a change to any of them runs that one method.
        /// </summary>
        public static readonly DependencyProperty Enable_W1_Property = DependencyProperty.Register(
            "Enable_W1",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(WindowsChangedCallback)
            );

        /// <summary>
        /// Wrapper for Enable_W1_Property. Setting it runs WindowsChangedCallback.
        /// </summary>
        public int Enable_W1
        {
            get { return (int)GetValue(Enable_W1_Property); }
            set { SetValue(Enable_W1_Property, value); }
        }

        /// <summary>
        /// Second enable, in the WindowsChangedCallback group.
        /// </summary>
        public static readonly DependencyProperty Enable_W2_Property = DependencyProperty.Register(
            "Enable_W2",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(WindowsChangedCallback)
            );

        /// <summary>
        /// Wrapper for Enable_W2_Property.
        /// </summary>
        public int Enable_W2
        {
            get { return (int)GetValue(Enable_W2_Property); }
            set { SetValue(Enable_W2_Property, value); }
        }

        /// <summary>
        /// Upper and lower W3 are separate properties, so each side can change on its own. Both
        /// still run WindowsChangedCallback.
        /// </summary>
        public static readonly DependencyProperty Enable_Upper_W3_Property = DependencyProperty.Register(
            "Enable_Upper_W3",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(WindowsChangedCallback)
            );

        /// <summary>
        /// Wrapper for Enable_Upper_W3_Property.
        /// </summary>
        public int Enable_Upper_W3
        {
            get { return (int)GetValue(Enable_Upper_W3_Property); }
            set { SetValue(Enable_Upper_W3_Property, value); }
        }

        /// <summary>
        /// Lower side of W3, the fourth property that uses WindowsChangedCallback.
        /// </summary>
        public static readonly DependencyProperty Enable_Lower_W3_Property = DependencyProperty.Register(
            "Enable_Lower_W3",
            typeof(int),
            typeof(StepPage),
            new PropertyMetadata(WindowsChangedCallback)
            );

        /// <summary>
        /// Wrapper for Enable_Lower_W3_Property.
        /// </summary>
        public int Enable_Lower_W3
        {
            get { return (int)GetValue(Enable_Lower_W3_Property); }
            set { SetValue(Enable_Lower_W3_Property, value); }
        }
        #endregion

        #endregion

        /// <summary>
        /// All the static registrations above have already run by this point, because static field
        /// initializers finish before the first instance constructor runs.
        /// </summary>
        public StepPage()
        {
            // Loads the control's markup. Any property value it sets, and any change callback that
            // fires as a result, runs before the two assignments below, while screwMethodItems is
            // still null.
            InitializeComponent();
            // Resets the static value shared by all pages, not only this one. Creating another
            // page later resets it again.
            echoPropertyChange = 0;
            // Each page gets its own empty list, so code that runs after construction can add to
            // it without first checking for null.
            screwMethodItems = new List<screwMethodItem>();
        }
    }
    //--------------------------------------------------------------------------
}
