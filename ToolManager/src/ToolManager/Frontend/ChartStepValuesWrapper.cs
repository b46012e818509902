/*
 * Exposes one chart or step record's values as WPF dependency properties that a view can bind to.
 * The constructor picks a DataStruct, either the caller's or a placeholder loaded by
 * getParameterFromXML. It then switches on the struct's dataStructName and binds the properties to
 * that struct's GUI parameters, often through converters and multibindings, so each struct kind
 * maps different parameters onto the same properties. Several CLR accessors pass their reads and
 * writes to the control's Dispatcher, so other threads can use them: reads block and fall back to
 * the registered default on any exception, and writes are queued.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;
using toolmanager.Parameter;
using System.ComponentModel;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Holds no visual content of its own here. It serves as a binding target, collecting the
    /// converted parameter values of one DataStruct into dependency properties.
    /// </summary>
    public class ChartStepValuesWrapper : UserControl
    {
        /// <summary>
        /// Always non-null after construction: the parameterless constructor creates a placeholder,
        /// and the numbered constructor replaces it only with a non-null argument.
        /// </summary>
        public DataStruct dataStruct
        {
            get;
            set;
        }

        /// <summary>
        /// Set by the numbered constructor from its argument. The parameterless constructor leaves
        /// it at 0.
        /// </summary>
        public int number
        {
            get;
            set;
        }

        public bool additionFilter
        {
            get;
            set;
        }

        /// <summary>
        /// Set to the MI_MAX parameter for CHARTSTEP and to BREAK_CURRENT for GRAPH_PRIV. For the
        /// other struct kinds it stays null, so callers must check before use.
        /// </summary>
        public ToolParameter MisValueParam { get; set; }
        /// <summary>
        /// Assigned only in the GRAPH_PRIV branch, where it holds the DMS parameter that is also
        /// passed to the FAIL converter. For every other struct kind it stays null.
        /// </summary>
        public ToolParameter dmsParam { get; set; }
        #region DependencyPropererties



        
       
        /// <summary>
        /// Strings default to "???", which is what a reader sees until a binding delivers a value.
        /// For CHARTSTEP and GRAPH_MV3 the VIN properties are never bound, so they keep "???".
        /// </summary>
        public static readonly DependencyProperty VINTextValueProperty =
                    DependencyProperty.Register("VINTextValue",
                                                typeof(String),
                                                typeof(ChartStepValuesWrapper),
                                                new UIPropertyMetadata("???"));
       

        public static readonly DependencyProperty VIN2TextValueProperty =
            DependencyProperty.Register("VIN2TextValue",
                                        typeof(String),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata("???"));
        
        

        public static readonly DependencyProperty RealFailTextValueProperty =
            DependencyProperty.Register("RealFailTextValue",
                                        typeof(String),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata("???"));

        public static readonly DependencyProperty StepFailTextValueProperty =
            DependencyProperty.Register("StepFailTextValue",
                                        typeof(String),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata("???"));
        

        public static readonly DependencyProperty ResultTextValueProperty =
            DependencyProperty.Register("ResultTextValue",
                                        typeof(String),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata("???"));
       
        
        /// <summary>
        /// DateTime.Now in the metadata is evaluated once, when the type is initialised. The
        /// default is therefore that fixed moment, not the current time at each read.
        /// </summary>
        public static readonly DependencyProperty DateValueProperty =
            DependencyProperty.Register("DateValue",
                                        typeof(DateTime),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata(DateTime.Now));
       
        /// <summary>
        /// Bound for every struct kind to OPT_PROG_NUMBER before the switch. It has no CLR accessor
        /// in this class.
        /// </summary>
        public static readonly DependencyProperty ScrewNumberProperty =
            DependencyProperty.Register("ScrewNumber",
                                        typeof(Int32),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata(0));

        /// <summary>
        /// Defaults to "0/0". No binding targets it in this class, so its value changes only
        /// through the ScrewNumberProg setter.
        /// </summary>
        public static readonly DependencyProperty ScrewNumberProgProperty =
            DependencyProperty.Register("ScrewNumberProg",
                                        typeof(String),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata("0/0"));

        /// <summary>
        /// Every dispatcher-wrapped accessor below follows this same pattern. Only the property and
        /// the cast differ.
        /// </summary>
        public String ScrewNumberProg
        {
            get
            {
                try
                {
                    // Dispatcher.Invoke runs the delegate on the thread that owns this control and
                    // blocks the caller until it returns. This lets a non-UI thread read the value
                    // without an access exception. The property passed as the last argument is
                    // delivered to the delegate, which ignores it.
                    return (string)Dispatcher.Invoke(
                                    DispatcherPriority.DataBind,
                                     new DispatcherOperationCallback(
                                             delegate
                                             {
                                                 return this.GetValue(ScrewNumberProgProperty);
                                             }),
                                             ScrewNumberProgProperty);
                }
                catch (Exception e)
                {
                    // Any exception from the invoke or the cast is swallowed, and the registered
                    // default is returned instead. For this property that is "0/0", so a caller
                    // cannot tell a failed read from a real "0/0".
                    return (string)ScrewNumberProgProperty.DefaultMetadata.DefaultValue;
                }
            }
            set
            {
                // BeginInvoke only queues the write and returns at once. A read made right after
                // the setter returns, from another thread, may still see the previous value. The
                // value is passed through the callback's argument, not captured from the setter.
                Dispatcher.BeginInvoke(DispatcherPriority.DataBind,
                new SendOrPostCallback(delegate(object avalue)
                {
                    SetValue(ScrewNumberProgProperty, avalue);
                }), value);
            }
        }
        
        /// <summary>
        /// Bound through Int32plusOneConverter: to NUMBER for CHARTSTEP, and to OPT_STEP_NUMBER for
        /// CHART, GRAPH and GRAPH_PRIV. GRAPH_MV3 leaves it at 0.
        /// </summary>
        public static readonly DependencyProperty StepValueProperty =
            DependencyProperty.Register("StepValue",
                                        typeof(Int32),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata(0));
       

        public static readonly DependencyProperty ProgramValueProperty =
            DependencyProperty.Register("ProgramValue",
                                        typeof(Int32),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata(0));

        public static readonly DependencyProperty RPMValueProperty =
            DependencyProperty.Register("RPMValue",
                                        typeof(double),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata((double)0));

        /// <summary>
        /// Registered under the name "GyroAngleValue" even though the field is GyroAngleProperty.
        /// Binding paths must use the registered name.
        /// </summary>
        public static readonly DependencyProperty GyroAngleProperty =
            DependencyProperty.Register("GyroAngleValue",
                                        typeof(int),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata(0));

        /// <summary>
        /// The double-valued properties below hold different parameters depending on the struct
        /// kind. For example, MisValue is MI_MAX for CHARTSTEP but BREAK_CURRENT for GRAPH_PRIV, so
        /// their names describe only the CHARTSTEP meaning.
        /// </summary>
        public static readonly DependencyProperty MisValueProperty =
            DependencyProperty.Register("MisValue",
                                        typeof(double),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty MmaxValueProperty =
            DependencyProperty.Register("MmaxValue",
                                        typeof(double),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty MfricValueProperty =
            DependencyProperty.Register("MfricValue",
                                        typeof(double),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty MsValueProperty =
            DependencyProperty.Register("MsValue",
                                        typeof(double),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty MSpValueProperty =
            DependencyProperty.Register("MSpValue",
                                        typeof(double),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty WisValueProperty =
            DependencyProperty.Register("WisValue",
                                        typeof(double),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty WtotalValueProperty =
            DependencyProperty.Register("WtotalValue",
                                        typeof(double),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata(0.0));
     
        public static readonly DependencyProperty WSpValueProperty =
            DependencyProperty.Register("WSpValue",
                                        typeof(double),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata(0.0));

        /// <summary>
        /// In CHARTSTEP this property ends up bound to WI_DIG regardless of the MI_ABS_MAX check.
        /// The unconditional binding later in the constructor replaces the guarded one.
        /// </summary>
        public static readonly DependencyProperty WAbsMaxValueProperty =
             DependencyProperty.Register("WAbsMaxValue",
                                         typeof(double),
                                         typeof(ChartStepValuesWrapper),
                                         new UIPropertyMetadata(0.0));
       
        public static readonly DependencyProperty IisValueProperty =
            DependencyProperty.Register("IisValue",
                                        typeof(double),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty TisValueProperty =
            DependencyProperty.Register("TisValue",
                                        typeof(double),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata(0.0));

        /// <summary>
        /// Like WAbsMaxValue, this is rebound to WI_ANA unconditionally in CHARTSTEP after the
        /// guarded block. The later SetBinding is the one that stays.
        /// </summary>
        public static readonly DependencyProperty TAbsMaxValueProperty =
            DependencyProperty.Register("TAbsMaxValue",
                                        typeof(double),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata(0.0));
       
        public static readonly DependencyProperty UisValueProperty =
            DependencyProperty.Register("UisValue",
                                        typeof(double),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata(0.0));    

        public static readonly DependencyProperty TtotalValueProperty =
            DependencyProperty.Register("TtotalValue",
                                        typeof(double),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty TstartValueProperty =
            DependencyProperty.Register("TstartValue",
                                        typeof(double),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty GisValueProperty =
            DependencyProperty.Register("GisValue",
                                        typeof(double),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty GmaxValueProperty =
            DependencyProperty.Register("GmaxValue",
                                        typeof(double),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata(0.0));


        public static readonly DependencyProperty TempMotIsValueProperty =
            DependencyProperty.Register("TempMotIsValue",
                                        typeof(double),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata(0.0));


        public static readonly DependencyProperty TempFetIsValueProperty =
            DependencyProperty.Register("TempFetIsValue",
                                        typeof(double),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata(0.0));

        /// <summary>
        /// Bound only in the CHART, GRAPH and GRAPH_PRIV path, through a multibinding. Its input
        /// count depends on the struct kind: five for CHART and GRAPH, four for GRAPH_PRIV.
        /// </summary>
        public static readonly DependencyProperty ScrewNumberProgramTextValueProperty =
           DependencyProperty.Register("ScrewNumberProgramTextValue",
                                       typeof(String),
                                       typeof(ChartStepValuesWrapper),
                                       new UIPropertyMetadata("???"));

        public static readonly DependencyProperty ScrewNumberTextValueProperty =
            DependencyProperty.Register("ScrewNumberTextValue",
                                        typeof(String),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata("???"));


        /// <summary>
        /// Default Collapsed. Nothing in this class binds it, so it changes only through
        /// checkBoxVisibility.
        /// </summary>
        public static readonly DependencyProperty CheckBoxVisibilityValueProperty =
            DependencyProperty.Register("CheckBoxVisibilityValue",
                                        typeof(Visibility),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty CheckBoxIsCheckedValueProperty =
            DependencyProperty.Register("CheckBoxIsCheckedValue",
                                        typeof(Boolean),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata(false));

        /// <summary>
        /// Bound to the threadState of the GraphCalculatedData created for CHART, GRAPH and
        /// GRAPH_PRIV. For other kinds it stays Brushes.Black.
        /// </summary>
        public static readonly DependencyProperty ColorValueProperty =
            DependencyProperty.Register("ColorValue",
                                        typeof(Brush),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata(Brushes.Black));


        /// <summary>
        /// For CHARTSTEP, bound to the RESERVE_00 parameter through its real-value binding.
        /// Otherwise it keeps 0.
        /// </summary>
        public static readonly DependencyProperty EvalFieldValueProperty =
            DependencyProperty.Register("EvalFieldValue",
                                        typeof(int),
                                        typeof(ChartStepValuesWrapper),
                                        new UIPropertyMetadata(0));

        /// <summary>
        /// Unlike the dispatcher-wrapped accessors, these three call GetValue and SetValue
        /// directly. They must therefore run on the thread that owns the control, or WPF throws
        /// InvalidOperationException.
        /// </summary>
        public Brush colorValue
        {
            get { return (Brush)GetValue(ColorValueProperty); }
            set { SetValue(ColorValueProperty, value); }
        }

        /// <summary>
        /// Direct access with no dispatcher hop. The default read before any write is
        /// Visibility.Collapsed.
        /// </summary>
        public Visibility checkBoxVisibility
        {
            get { return (Visibility)GetValue(CheckBoxVisibilityValueProperty); }
            set { SetValue(CheckBoxVisibilityValueProperty, value); }
        }

        public Boolean checkBoxIsChecked
        {
            get { return (Boolean)GetValue(CheckBoxIsCheckedValueProperty); }
            set { SetValue(CheckBoxIsCheckedValueProperty, value); }
        }

        /// <summary>
        /// Unboxes the object returned by Invoke. On failure it returns the DateTime captured when
        /// the property was registered.
        /// </summary>
        public DateTime Date
        {
            get
            {
                try
                {
                    return (DateTime)Dispatcher.Invoke(
                                    DispatcherPriority.DataBind,
                                     new DispatcherOperationCallback(
                                             delegate
                                             {
                                                 return this.GetValue(DateValueProperty);
                                             }),
                                             DateValueProperty);
                }
                catch (Exception e)
                {
                    // The fallback is the same fixed timestamp on every failed read, since the
                    // default metadata is created only once.
                    return (DateTime)DateValueProperty.DefaultMetadata.DefaultValue;
                }
            }
            set
            {
                // Queued like every other dispatcher setter. Date is not bound in this class, so
                // this setter is its only source of values.
                Dispatcher.BeginInvoke(DispatcherPriority.DataBind,
                new SendOrPostCallback(delegate(object avalue)
                {
                    SetValue(DateValueProperty, avalue);
                }), value);
            }
        }

        /// <summary>
        /// The read returns whatever the PROGRAM_NUMBER binding last pushed. A write through this
        /// setter replaces that binding's local value with the set value.
        /// </summary>
        public Int32 Program
        {
            get
            {
                try
                {
                    return (Int32)Dispatcher.Invoke(
                                    DispatcherPriority.DataBind,
                                     new DispatcherOperationCallback(
                                             delegate
                                             {
                                                 return this.GetValue(ProgramValueProperty);
                                             }),
                                             ProgramValueProperty);
                }
                catch (Exception e)
                {
                    return (Int32)ProgramValueProperty.DefaultMetadata.DefaultValue;
                }
            }
            set
            {
                Dispatcher.BeginInvoke(DispatcherPriority.DataBind,
                new SendOrPostCallback(delegate(object avalue)
                {
                    SetValue(ProgramValueProperty, avalue);
                }), value);
            }
        }

        /// <summary>
        /// Reads the first VIN part. In CHART, GRAPH and GRAPH_PRIV, when a VIN parameter exists,
        /// it is filled by VINDeviderConverter with parameter true.
        /// </summary>
        public String VINText
        {
            get
            {
                try
                {
                    return (String)Dispatcher.Invoke(
                                    DispatcherPriority.DataBind,
                                     new DispatcherOperationCallback(
                                             delegate
                                             {
                                                 return this.GetValue(VINTextValueProperty);
                                             }),
                                             VINTextValueProperty);
                }
                catch (Exception e)
                {
                    return (String)VINTextValueProperty.DefaultMetadata.DefaultValue;
                }
            }
            set
            {
                Dispatcher.BeginInvoke(DispatcherPriority.DataBind,
                new SendOrPostCallback(delegate(object avalue)
                {
                    SetValue(VINTextValueProperty, avalue);
                }), value);
            }
        }

        /// <summary>
        /// Counterpart of VINText: bound to the same VIN parameter through VINDeviderConverter,
        /// with parameter false.
        /// </summary>
        public String VIN2Text
        {
            get
            {
                try
                {
                    return (String)Dispatcher.Invoke(
                                    DispatcherPriority.DataBind,
                                     new DispatcherOperationCallback(
                                             delegate
                                             {
                                                 return this.GetValue(VIN2TextValueProperty);
                                             }),
                                             VIN2TextValueProperty);
                }
                catch (Exception e)
                {
                    return (String)VIN2TextValueProperty.DefaultMetadata.DefaultValue;
                }
            }
            set
            {
                Dispatcher.BeginInvoke(DispatcherPriority.DataBind,
                new SendOrPostCallback(delegate(object avalue)
                {
                    SetValue(VIN2TextValueProperty, avalue);
                }), value);
            }
        }
        
        /// <summary>
        /// Which converter feeds this depends on the struct kind. CHARTSTEP uses
        /// statusToTextConterver on RESULT. CHART, GRAPH and GRAPH_PRIV end with
        /// statusToTextConterverInverted on RESULT.
        /// </summary>
        public String ResultText
        {
            get
            {
                try
                {
                    return (String)Dispatcher.Invoke(
                                    DispatcherPriority.DataBind,
                                     new DispatcherOperationCallback(
                                             delegate
                                             {
                                                 return this.GetValue(ResultTextValueProperty);
                                             }),
                                             ResultTextValueProperty);
                }
                catch (Exception e)
                {
                    return (String)ResultTextValueProperty.DefaultMetadata.DefaultValue;
                }
            }
            set
            {
                Dispatcher.BeginInvoke(DispatcherPriority.DataBind,
                new SendOrPostCallback(delegate(object avalue)
                {
                    SetValue(ResultTextValueProperty, avalue);
                }), value);
            }
        }
        
        /// <summary>
        /// For CHART and GRAPH this comes from OPT_PROG_NUMBER text. For GRAPH_MV3 it comes from
        /// the program-and-progress multibinding instead.
        /// </summary>
        public String ScrewNumberTextValue
        {
            get
            {
                try
                {
                    return (String)Dispatcher.Invoke(
                                    DispatcherPriority.DataBind,
                                     new DispatcherOperationCallback(
                                             delegate
                                             {
                                                 return this.GetValue(ScrewNumberTextValueProperty);
                                             }),
                                             ScrewNumberTextValueProperty);
                }
                catch (Exception e)
                {
                    return (String)ScrewNumberTextValueProperty.DefaultMetadata.DefaultValue;
                }
            }
            set
            {
                Dispatcher.BeginInvoke(DispatcherPriority.DataBind,
                new SendOrPostCallback(delegate(object avalue)
                {
                    SetValue(ScrewNumberTextValueProperty, avalue);
                }), value);
            }
        }

        #endregion
        /// <summary>
        /// Every wrapper starts from a placeholder struct, so the numbered constructor always has a
        /// usable instance even when given null.
        /// </summary>
        public ChartStepValuesWrapper()
        {
            // The placeholder's name is built as "CHARTSTEP:0:0" and its second constructor
            // argument is null.
            dataStruct = new DataStruct("CHARTSTEP:" + 0.ToString() + ":" + 0.ToString(), null);
            // Loads the placeholder's parameters. The bindings below query it with getGuiParameter
            // whenever no struct is passed in.
            dataStruct.getParameterFromXML();
        }

        #region constructorsection

        /// <summary>
        /// When the dataStruct argument is null, the placeholder built by the parameterless
        /// constructor is kept and used for every binding below.
        /// </summary>
        public ChartStepValuesWrapper(int number, DataStruct dataStruct)
            : this()
        {
            // A null argument keeps the placeholder made by this(), which runs before this body.
            if (dataStruct != null)
            {
                this.dataStruct = dataStruct;
            }
            // Reassigns the parameter so every later use of the local name refers to the instance
            // actually kept, including the null case.
            dataStruct = this.dataStruct;
            this.number = number;

            // These two bindings apply to every struct kind, including names that match no case
            // below, which receive only these.
            SetBinding(ScrewNumberProperty, dataStruct.getGuiParameter("OPT_PROG_NUMBER").getBindingNumberValue());
            
            SetBinding(ProgramValueProperty, dataStruct.getGuiParameter("PROGRAM_NUMBER").getBindingNumberValue());
            // Cases are matched by the exact dataStructName string. An unknown name hits no case
            // and adds nothing further. GRAPH_PRIV jumps into the CHART and GRAPH code after its
            // own bindings.
            switch (dataStruct.dataStructName)
            {
                case "CHARTSTEP":
                    // MisValue is bound and MisValueParam is kept together, so callers can reach
                    // both the value and the parameter object for MI_MAX.
                    SetBinding(MisValueProperty, dataStruct.getGuiParameter("MI_MAX").getBindingRealValue());
                    MisValueParam = dataStruct.getGuiParameter("MI_MAX");
                    // Compares the invariant-culture text of MI_ABS_MAX to the literal "-327.67".
                    // Only when they differ are the three absolute-max bindings made here.
                    if (dataStruct.getGuiParameter("MI_ABS_MAX").InvariantCultureTextValue != "-327.67")
                    {
                        // MmaxValue stays at 0.0 when the check fails, because only this block
                        // binds it for CHARTSTEP. The other two properties are rebound below
                        // anyway.
                        SetBinding(WAbsMaxValueProperty, dataStruct.getGuiParameter("WI_DIG").getBindingRealValue());
                        SetBinding(MmaxValueProperty, dataStruct.getGuiParameter("MI_ABS_MAX").getBindingRealValue());

                        SetBinding(TAbsMaxValueProperty, dataStruct.getGuiParameter("WI_ANA").getBindingRealValue());
                    }

                    SetBinding(MfricValueProperty, dataStruct.getGuiParameter("FRICTION_VALUE").getBindingRealValue());
                    SetBinding(MsValueProperty, dataStruct.getGuiParameter("MS").getBindingRealValue());
                    SetBinding(MSpValueProperty, dataStruct.getGuiParameter("MSp").getBindingRealValue());

                    SetBinding(IisValueProperty, dataStruct.getGuiParameter("Iis").getBindingRealValue());
                    SetBinding(UisValueProperty, dataStruct.getGuiParameter("Uis").getBindingRealValue());
                    SetBinding(TstartValueProperty, dataStruct.getGuiParameter("START_POINTER").getBindingRealValue());
                    SetBinding(TisValueProperty, dataStruct.getGuiParameter("Ttotal").getBindingRealValue());
                    // Combines START_POINTER and Tis into one value through tTotalConverter. The
                    // converter receives them in this order.
                    MultiBinding tTotalBinding = new MultiBinding();
                    tTotalBinding.Bindings.Add(dataStruct.getGuiParameter("START_POINTER").getBindingRealValue());
                    tTotalBinding.Bindings.Add(dataStruct.getGuiParameter("Tis").getBindingRealValue());
                    tTotalBinding.Converter = new tTotalConverter();

                    // By contrast, TisValue above is bound to the Ttotal parameter, while
                    // TtotalValue here comes from the START_POINTER and Tis combination.
                    SetBinding(TtotalValueProperty, tTotalBinding);
                    // Unconditional rebind, so TAbsMaxValue is bound to WI_ANA even when the
                    // MI_ABS_MAX check above failed.
                    SetBinding(TAbsMaxValueProperty, dataStruct.getGuiParameter("WI_ANA").getBindingRealValue());

                    SetBinding(WisValueProperty, dataStruct.getGuiParameter("Wis").getBindingRealValue());
                    SetBinding(WSpValueProperty, dataStruct.getGuiParameter("WSp").getBindingRealValue());
                    SetBinding(WtotalValueProperty, dataStruct.getGuiParameter("Wtotal").getBindingRealValue());
                    // Same for WAbsMaxValue: this binding replaces any earlier one, whatever the
                    // MI_ABS_MAX check decided.
                    SetBinding(WAbsMaxValueProperty, dataStruct.getGuiParameter("WI_DIG").getBindingRealValue());
                    SetBinding(RPMValueProperty, dataStruct.getGuiParameter("RPMis").getBindingRealValue());
                    // A real-value binding feeds an int property, so the value goes through WPF's
                    // binding type conversion.
                    SetBinding(GyroAngleProperty, dataStruct.getGuiParameter("GYRO_ANGLE").getBindingRealValue());

                    SetBinding(GisValueProperty, dataStruct.getGuiParameter("GI").getBindingRealValue());
                    SetBinding(GmaxValueProperty, dataStruct.getGuiParameter("GI_MAX").getBindingRealValue());

                    SetBinding(TempMotIsValueProperty, dataStruct.getGuiParameter("TEMP_MOTOR").getBindingRealValue());
                    SetBinding(TempFetIsValueProperty, dataStruct.getGuiParameter("TEMP_FET").getBindingRealValue());

                    SetBinding(EvalFieldValueProperty, dataStruct.getGuiParameter("RESERVE_00").getBindingRealValue());

                    // Each call to getBindingNumberValue is used here as a separate Binding, so
                    // setting a converter on it does not affect the other bindings of RESULT.
                    Binding resultBinding = dataStruct.getGuiParameter("RESULT").getBindingNumberValue();
                    resultBinding.Converter = new statusToTextConterver();

                    SetBinding(ResultTextValueProperty, resultBinding);

                    // NUMBER passes through Int32plusOneConverter before reaching StepValue.
                    Binding stepValueBinding = dataStruct.getGuiParameter("NUMBER").getBindingNumberValue();
                    stepValueBinding.Converter = new Int32plusOneConverter();
                    SetBinding(StepValueProperty, stepValueBinding);


                    // REAL_FAIL is turned into text by switchOffreasonBitsToText. The converter
                    // gets a two-flag array as its parameter.
                    Binding realFailValueBinding = dataStruct.getGuiParameter("REAL_FAIL").getBindingNumberValue();
                    realFailValueBinding.Converter = new switchOffreasonBitsToText();
                    // Both flags are computed once, from App.ccurrentTool at construction. If the
                    // current tool or its TORQUE_SOURCE changes later, this binding does not
                    // change. The first flag is true for TORQBEE, TORQUEFOX2, OPTIBLIND and
                    // PANASONIC. The second is true when TORQUE_SOURCE equals CURRENT_WRENCH.
                    realFailValueBinding.ConverterParameter = new Boolean[] { (App.ccurrentTool.toolType == TOOL_TYPE.TORQBEE 
                        || App.ccurrentTool.toolType == TOOL_TYPE.TORQUEFOX2
                        || App.ccurrentTool.toolType == TOOL_TYPE.OPTIBLIND
                        || App.ccurrentTool.toolType == TOOL_TYPE.PANASONIC) ,
                        (App.ccurrentTool.getParameter("TOOLCONFIG","TORQUE_SOURCE").numberValue == (int)TORQUE_SOURCE.CURRENT_WRENCH)};

                    SetBinding(RealFailTextValueProperty, realFailValueBinding);
                   
                    // STEP_FAIL and RESERVE_02 are combined in this order for
                    // NIOreasonBitsToText2.
                    MultiBinding stepFailValueBinding = new MultiBinding();
                    stepFailValueBinding.Bindings.Add(dataStruct.getGuiParameter("STEP_FAIL").getBindingNumberValue());
                    stepFailValueBinding.Bindings.Add(dataStruct.getGuiParameter("RESERVE_02").getBindingNumberValue());
                    stepFailValueBinding.Converter = new NIOreasonBitsToText2();
                    // The first flag uses the same tool-type list as REAL_FAIL. For the second
                    // flag, IXLELIN tools count any TORQUE_SOURCE other than 1, and all other tools
                    // require exactly 2.
                    stepFailValueBinding.ConverterParameter = new Boolean[] { (App.ccurrentTool.toolType == TOOL_TYPE.TORQBEE 
                                                                                || App.ccurrentTool.toolType == TOOL_TYPE.TORQUEFOX2 
                                                                                || App.ccurrentTool.toolType == TOOL_TYPE.OPTIBLIND
                                                                                || App.ccurrentTool.toolType == TOOL_TYPE.PANASONIC)
                                                     , (App.ccurrentTool.toolType == TOOL_TYPE.IXLELIN) ? (App.ccurrentTool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue != 1) : (App.ccurrentTool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == (int)TORQUE_SOURCE.CURRENT_WRENCH) };
                    
                    // Like the REAL_FAIL flags, this parameter array is fixed at construction.
                    SetBinding(StepFailTextValueProperty, stepFailValueBinding);


           
                    break;
                // Sets the GRAPH_PRIV-specific bindings first, then continues with the shared
                // CHART and GRAPH bindings through goto.
                case "GRAPH_PRIV":
                    // ResultText is bound from ACTION_IO here, but the shared code after the goto
                    // rebinds it to RESULT with the inverted converter, and that later binding
                    // stays.
                    Binding resultBindingPriv = dataStruct.getGuiParameter("ACTION_IO").getBindingNumberValue();
                    resultBindingPriv.Converter = new statusToTextConterver();

                    SetBinding(ResultTextValueProperty, resultBindingPriv);

                    // A plain VIN text binding. If GuiParameterHash has a VIN entry, the shared
                    // code rebinds VINText through VINDeviderConverter.
                    SetBinding(VINTextValueProperty, dataStruct.getGuiParameter("VIN").getBindigTextValue());

                    // In this kind the double properties carry break and start values. For
                    // example, MisValue holds BREAK_CURRENT and WisValue holds RIVET_ACT_NUMBER.
                    SetBinding(MisValueProperty, dataStruct.getGuiParameter("BREAK_CURRENT").getBindingRealValue());

                    MisValueParam = dataStruct.getGuiParameter("BREAK_CURRENT");

                    // dmsParam is set only in this branch, to the same DMS parameter that the FAIL
                    // converter receives below.
                    dmsParam = dataStruct.getGuiParameter("DMS");
                    
                    SetBinding(MmaxValueProperty, dataStruct.getGuiParameter("BREAK_WAY").getBindingRealValue());
                    SetBinding(MsValueProperty, dataStruct.getGuiParameter("BREAK_SPEED").getBindingRealValue());
                    SetBinding(UisValueProperty, dataStruct.getGuiParameter("BREAK_VOLTAGE").getBindingRealValue());
                    SetBinding(WisValueProperty, dataStruct.getGuiParameter("RIVET_ACT_NUMBER").getBindingRealValue());
                    SetBinding(MSpValueProperty, dataStruct.getGuiParameter("START_VOLTAGE").getBindingRealValue());
                    SetBinding(MfricValueProperty, dataStruct.getGuiParameter("MAX_WAY").getBindingRealValue());
                    SetBinding(IisValueProperty, dataStruct.getGuiParameter("START_TEMP_FET").getBindingRealValue());

                    // FAIL uses its text binding, not the number binding. NIOreasonPrivBitsToText
                    // gets the DMS parameter object as its converter parameter.
                    Binding failValueBinding = dataStruct.getGuiParameter("FAIL").getBindigTextValue();
                    failValueBinding.Converter = new NIOreasonPrivBitsToText();
                    // The parameter is the ToolParameter object itself, taken once at
                    // construction. The converter therefore sees that object as it is when it
                    // converts.
                    failValueBinding.ConverterParameter = dataStruct.getGuiParameter("DMS");

                    SetBinding(StepFailTextValueProperty, failValueBinding);
                    // Continues into the GRAPH case, so GRAPH_PRIV also gets the shared
                    // ScrewNumberText, StepValue, multibinding, VIN and colour bindings.
                    goto case "GRAPH";

                // CHART and GRAPH share this code, and GRAPH_PRIV reaches it through goto. Checks
                // of dataStructName inside it tell the three apart.
                case "CHART":
                case "GRAPH":
                    // For GRAPH_PRIV this binding also applies, on top of the bindings made before
                    // the goto.
                    SetBinding(ScrewNumberTextValueProperty, dataStruct.getGuiParameter("OPT_PROG_NUMBER").getBindigTextValue());

                    Binding optStepValueBinding = dataStruct.getGuiParameter("OPT_STEP_NUMBER").getBindingNumberValue();
                    optStepValueBinding.Converter = new Int32plusOneConverter();
                    SetBinding(StepValueProperty, optStepValueBinding);

                    // The first three inputs are always OPT_PROG_NUMBER, PROGRAM_NUMBER and
                    // RESULT. The rest depend on the struct kind, so
                    // screwNumberAndProgramConverter must accept either five or four values.
                    MultiBinding screwNumberAndProgramBinding = new MultiBinding();
                    screwNumberAndProgramBinding.Bindings.Add(dataStruct.getGuiParameter("OPT_PROG_NUMBER").getBindingNumberValue());
                    screwNumberAndProgramBinding.Bindings.Add(dataStruct.getGuiParameter("PROGRAM_NUMBER").getBindingNumberValue());
                    screwNumberAndProgramBinding.Bindings.Add(dataStruct.getGuiParameter("RESULT").getBindingNumberValue());
                    // Can only be false after the goto from GRAPH_PRIV, because CHART and GRAPH
                    // enter this code directly.
                    if (dataStruct.dataStructName != "GRAPH_PRIV")
                    {
                        screwNumberAndProgramBinding.Bindings.Add(dataStruct.getGuiParameter("SCREW_NUMBER").getBindingNumberValue());
                        screwNumberAndProgramBinding.Bindings.Add(dataStruct.getGuiParameter("SCREW_NUMBER_NOM").getBindingNumberValue());
                    }
                    else
                    {
                        // GRAPH_PRIV supplies RIVET_ACT_NUMBER as its single fourth input instead
                        // of the two screw-number parameters.
                        screwNumberAndProgramBinding.Bindings.Add(dataStruct.getGuiParameter("RIVET_ACT_NUMBER").getBindingNumberValue());
                    }
                    screwNumberAndProgramBinding.Converter = new screwNumberAndProgramConverter();

                    SetBinding(ScrewNumberProgramTextValueProperty, screwNumberAndProgramBinding);

                    // This binding replaces the ResultText binding that GRAPH_PRIV made before the
                    // goto. As a result, all three kinds that reach this code show RESULT through
                    // the inverted converter.
                    Binding resultBindingInverted = dataStruct.getGuiParameter("RESULT").getBindingNumberValue();
                    resultBindingInverted.Converter = new statusToTextConterverInverted();

                    SetBinding(ResultTextValueProperty, resultBindingInverted);

                    // Binds the two VIN parts only when GuiParameterHash holds a non-null VIN
                    // entry. Otherwise both VIN properties keep their earlier value or "???".
                    if (dataStruct.GuiParameterHash["VIN"] != null)
                    {

                        // Two separate bindings to the same VIN text differ only in the converter
                        // parameter: true feeds VINText and false feeds VIN2Text.
                        Binding vinDeviderBinding1 = dataStruct.getGuiParameter("VIN").getBindigTextValue();
                        vinDeviderBinding1.Converter = new VINDeviderConverter();
                        vinDeviderBinding1.ConverterParameter = true;
                        SetBinding(VINTextValueProperty, vinDeviderBinding1);

                        // Uses a fresh Binding rather than reusing the first one, so each binding
                        // has its own converter parameter.
                        Binding vinDeviderBinding2 = dataStruct.getGuiParameter("VIN").getBindigTextValue();
                        vinDeviderBinding2.Converter = new VINDeviderConverter();
                        vinDeviderBinding2.ConverterParameter = false;
                        SetBinding(VIN2TextValueProperty, vinDeviderBinding2);
                    }
                   
                    // Each construction assigns a new GraphCalculatedData to the struct. If
                    // several wrappers share one DataStruct, only the last one created is bound to
                    // the object the struct now holds.
                    dataStruct.optionalDataGraph = new GraphCalculatedData(null);
                    
                    // The colour follows the threadState property of that new object through
                    // threadStateToColorConverter. It updates only if that object raises change
                    // notifications.
                    Binding bindingToGraphCalc = new Binding("threadState");
                    bindingToGraphCalc.Source = (GraphCalculatedData)dataStruct.optionalDataGraph;
                    bindingToGraphCalc.Converter = new threadStateToColorConverter();
                    SetBinding(ColorValueProperty, bindingToGraphCalc);


                    break;


                // GRAPH_MV3 makes only one binding beyond the two common ones. Its step, result,
                // VIN and colour properties keep their defaults.
                case "GRAPH_MV3":
                    

                    // OPT_PROG_NUMBER and PROGRESS, in this order, are turned into one text by
                    // screwNumberAndProgressConverter.
                    MultiBinding progAndProgressBinding = new MultiBinding();
                    progAndProgressBinding.Bindings.Add(dataStruct.getGuiParameter("OPT_PROG_NUMBER").getBindingNumberValue());
                    progAndProgressBinding.Bindings.Add(dataStruct.getGuiParameter("PROGRESS").getBindingNumberValue());
                    progAndProgressBinding.Converter = new screwNumberAndProgressConverter();

                    

                    SetBinding(ScrewNumberTextValueProperty, progAndProgressBinding);
                
                    break;
                
            }


        }
        #endregion
    }
}
