/*
 * Builds a WPF editor page for one chain of up to eight positions, each with a selectable program
 * and a screw count, and binds every control straight to the chain's GUI parameters. The
 * constructor first fills the eight program combo boxes, then attaches the bindings, and only then
 * clears initPhase, so the selection handlers ignore the values loaded during setup. Clearing a
 * position resets every later position to zero, and each stack panel's visibility follows the
 * previous position's program number. StandardChainNumberToBoolean maps the tool's
 * standard-program value to a checkbox by using an offset, and ProgNumberToVisibility turns zero
 * into Collapsed. GraphCalculatedData holds computed graph data plus a thread state whose reads
 * and writes are sent to its dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;


namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaction logic for ChainPage.xaml
    /// </summary>
    public partial class ChainPage : UserControl
    {
        /// <summary>
        /// Both properties are registered under names that match the CLR wrappers below, so
        /// bindings and SetValue reach the same value; elementNumber starts at 0 and pageLabel at
        /// "???" until the constructor sets them.
        /// </summary>
        public static readonly DependencyProperty elementNumberProperty = DependencyProperty.Register("elementNumber", typeof(int), typeof(ChainPage), new UIPropertyMetadata(0));
        public static readonly DependencyProperty pageLabelProperty = DependencyProperty.Register("pageLabel", typeof(string), typeof(ChainPage), new UIPropertyMetadata("???"));

        /// <summary>
        /// Both are null after the parameterless constructor, so programNumber and fillCombo need
        /// the two-argument constructor to have run first.
        /// </summary>
        public Parameter.DataStruct chain;
        public Parameter.Tool tool;
        /// <summary>
        /// True from the start of construction until all bindings are attached; the
        /// SelectionChanged handlers check it so that setting SelectedIndex from stored values does
        /// not zero later positions.
        /// </summary>
        bool initPhase { get; set; }

        public int elementNumber
        {
            get { return (int)GetValue(elementNumberProperty); }
            set { SetValue(elementNumberProperty, value); }
        }
        public string pageLabel
        {
            get { return (string)GetValue(pageLabelProperty); }
            set { SetValue(pageLabelProperty, value); }
        }
        
        /// <summary>
        /// Reads OPT_PROG_NUMBER on every get and casts it to ushort; the empty setter drops any
        /// written value, so the ChainNumber binding only displays it.
        /// </summary>
        public ushort programNumber
        {
            get { return (ushort)chain.getGuiParameter("OPT_PROG_NUMBER").numberValue; }
            set { }
        }
        public ChainPage()
        {
            initPhase = true;
            InitializeComponent();
        }
        /// <summary>
        /// Adds 100 items: index 0 is the resource-labelled entry and indices 1 to 99 carry their
        /// own program number, so a combo's SelectedIndex is the program number itself.
        /// </summary>
        public void fillCombo(ref ComboBox combo)
        {
            ComboBoxItem item = new ComboBoxItem();
            item.SetResourceReference(ComboBoxItem.ContentProperty, "Chain_Label_6");
            combo.Items.Add(item);
            // Hidden items are still added rather than skipped, so the index stays equal to the
            // program number; for example, item 5 always stands for program 5 even when programs 1
            // to 4 are collapsed.
            for (int ii = 1; ii < 100; ii++)
            {
                ComboBoxItem item1 = new ComboBoxItem();
                item1.Content = ii.ToString();
                Parameter.DataStruct temp;
                // A null result from the lookup does not throw here, because the null check below
                // hides the item before getGuiParameter is reached.
                temp = (Parameter.DataStruct)tool.dataStructsHash["PROGFLOW:" + ii.ToString()];

                // A program can be chosen only when its program_record entry is 1, its PROGFLOW
                // data struct exists, and that struct's UNSREW_PROGRAM value is not -1; otherwise
                // the item is collapsed and disabled.
                if (tool.program_record[ii].numberValue == 1 && temp != null && temp.getGuiParameter("UNSREW_PROGRAM").numberValue != -1)
                {
                    item1.Visibility = Visibility.Visible;
                    item1.IsEnabled = true;
                }
                else
                {
                    item1.Visibility = Visibility.Collapsed;
                    item1.IsEnabled = false;
                }
                combo.Items.Add(item1);
            }
        }

        /// <summary>
        /// Chains to the parameterless constructor so that initPhase is true and
        /// InitializeComponent has created the named controls before anything below uses them.
        /// </summary>
        public ChainPage( Parameter.Tool tool, Parameter.DataStruct chain ) : this() 
        {
            this.chain = chain;
            this.tool = tool;


            // The combos are filled before their SelectedIndex bindings are set, so that a bound
            // program number can select an item that already exists.
            this.fillCombo(ref position0ComboBox);
            this.fillCombo(ref position1ComboBox);
            this.fillCombo(ref position2ComboBox);
            this.fillCombo(ref position3ComboBox);
            this.fillCombo(ref position4ComboBox);
            this.fillCombo(ref position5ComboBox);
            this.fillCombo(ref position6ComboBox);
            this.fillCombo(ref position7ComboBox);



            // Screw counts for positions 0 to 7 are bound as text to SCREWS_0 to SCREWS_7, and
            // program selections to PROG_0 to PROG_7 through SelectedIndex.
            this.ScrewsCount0TextBox.SetBinding(TextBox.TextProperty, this.chain.getGuiParameter("SCREWS_0").getBindigTextValue());
            this.ScrewsCount1TextBox.SetBinding(TextBox.TextProperty, this.chain.getGuiParameter("SCREWS_1").getBindigTextValue());
            this.ScrewsCount2TextBox.SetBinding(TextBox.TextProperty, this.chain.getGuiParameter("SCREWS_2").getBindigTextValue());
            this.ScrewsCount3TextBox.SetBinding(TextBox.TextProperty, this.chain.getGuiParameter("SCREWS_3").getBindigTextValue());
            this.ScrewsCount4TextBox.SetBinding(TextBox.TextProperty, this.chain.getGuiParameter("SCREWS_4").getBindigTextValue());
            this.ScrewsCount5TextBox.SetBinding(TextBox.TextProperty, this.chain.getGuiParameter("SCREWS_5").getBindigTextValue());
            this.ScrewsCount6TextBox.SetBinding(TextBox.TextProperty, this.chain.getGuiParameter("SCREWS_6").getBindigTextValue());
            this.ScrewsCount7TextBox.SetBinding(TextBox.TextProperty, this.chain.getGuiParameter("SCREWS_7").getBindigTextValue());

            this.position0ComboBox.SetBinding(ComboBox.SelectedIndexProperty, this.chain.getGuiParameter("PROG_0").getBindingNumberValue());
            this.position1ComboBox.SetBinding(ComboBox.SelectedIndexProperty, this.chain.getGuiParameter("PROG_1").getBindingNumberValue());
            this.position2ComboBox.SetBinding(ComboBox.SelectedIndexProperty, this.chain.getGuiParameter("PROG_2").getBindingNumberValue());
            this.position3ComboBox.SetBinding(ComboBox.SelectedIndexProperty, this.chain.getGuiParameter("PROG_3").getBindingNumberValue());
            this.position4ComboBox.SetBinding(ComboBox.SelectedIndexProperty, this.chain.getGuiParameter("PROG_4").getBindingNumberValue());
            this.position5ComboBox.SetBinding(ComboBox.SelectedIndexProperty, this.chain.getGuiParameter("PROG_5").getBindingNumberValue());
            this.position6ComboBox.SetBinding(ComboBox.SelectedIndexProperty, this.chain.getGuiParameter("PROG_6").getBindingNumberValue());
            this.position7ComboBox.SetBinding(ComboBox.SelectedIndexProperty, this.chain.getGuiParameter("PROG_7").getBindingNumberValue());
            
            // Each panel from program1StackPanel to program7StackPanel is bound one-way to the
            // previous position's PROG value; ProgNumberToVisibility cannot convert back, so these
            // bindings must stay OneWay.
            Binding bind0 = this.chain.getGuiParameter("PROG_0").getBindingNumberValue();
            bind0.Mode = BindingMode.OneWay;
            bind0.Converter = new ProgNumberToVisibility();
            this.program1StackPanel.SetBinding(StackPanel.VisibilityProperty, bind0);

            Binding bind1 = this.chain.getGuiParameter("PROG_1").getBindingNumberValue();
            bind1.Mode = BindingMode.OneWay;
            bind1.Converter = new ProgNumberToVisibility();
            this.program2StackPanel.SetBinding(StackPanel.VisibilityProperty, bind1);

            Binding bind2 = this.chain.getGuiParameter("PROG_2").getBindingNumberValue();
            bind2.Mode = BindingMode.OneWay;
            bind2.Converter = new ProgNumberToVisibility();
            this.program3StackPanel.SetBinding(StackPanel.VisibilityProperty, bind2);

            Binding bind3 = this.chain.getGuiParameter("PROG_3").getBindingNumberValue();
            bind3.Mode = BindingMode.OneWay;
            bind3.Converter = new ProgNumberToVisibility();
            this.program4StackPanel.SetBinding(StackPanel.VisibilityProperty, bind3);

            Binding bind4 = this.chain.getGuiParameter("PROG_4").getBindingNumberValue();
            bind4.Mode = BindingMode.OneWay;
            bind4.Converter = new ProgNumberToVisibility();
            this.program5StackPanel.SetBinding(StackPanel.VisibilityProperty, bind4);

            Binding bind5 = this.chain.getGuiParameter("PROG_5").getBindingNumberValue();
            bind5.Mode = BindingMode.OneWay;
            bind5.Converter = new ProgNumberToVisibility();
            this.program6StackPanel.SetBinding(StackPanel.VisibilityProperty, bind5);

            Binding bind6 = this.chain.getGuiParameter("PROG_6").getBindingNumberValue();
            bind6.Mode = BindingMode.OneWay;
            bind6.Converter = new ProgNumberToVisibility();
            this.program7StackPanel.SetBinding(StackPanel.VisibilityProperty, bind6);

            this.ChainName.SetBinding(TextBox.TextProperty, this.chain.getGuiParameter("MEMO").getBindigTextValue());
            // Binds to this page's programNumber property rather than to a parameter;
            // ValidatesOnExceptions turns exceptions during the binding update into validation
            // errors.
            Binding placeholder = new Binding("programNumber");
            placeholder.Source = this;
            placeholder.ValidatesOnExceptions = true;
            this.ChainNumber.SetBinding(TextBlock.TextProperty, placeholder);

            // The checkbox is bound to the tool's TOOLSETUP/STANDARD_PROGRAM value, and the
            // converter compares it with this chain's OPT_PROG_NUMBER.
            Binding bind = this.tool.getParameter("TOOLSETUP", "STANDARD_PROGRAM").getBindingNumberValue();
            // The offset is 100 when compareFWVersion returns a negative result for
            // releaseProgramsVersion, and 1000 otherwise.
            bind.Converter = new StandardChainNumberToBoolean(this.chain.getGuiParameter("OPT_PROG_NUMBER"), this.tool.compareFWVersion(tool.releaseProgramsVersion) < 0 ? 100 : 1000);
            bind.ValidatesOnExceptions = false;
            this.StandardChainCheckBox.SetBinding(CheckBox.IsCheckedProperty, bind);


            // Rivet tools use the IxleLin counter labels and tooltips. Every other tool type uses
            // the TorqBee labels.
            if (this.tool.toolType != Parameter.TOOL_TYPE.IXLELIN)
            {
                this.ConterTextIxleLin1.Visibility = Visibility.Collapsed;
                this.ConterTextIxleLin2.Visibility = Visibility.Collapsed;
                this.ConterTextIxleLin3.Visibility = Visibility.Collapsed;
                this.ConterTextIxleLin4.Visibility = Visibility.Collapsed;
                this.ConterTextIxleLin5.Visibility = Visibility.Collapsed;
                this.ConterTextIxleLin6.Visibility = Visibility.Collapsed;
                this.ConterTextIxleLin7.Visibility = Visibility.Collapsed;
                this.ConterTextIxleLin8.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.ConterTextTorqBee1.Visibility = Visibility.Collapsed;
                this.ConterTextTorqBee2.Visibility = Visibility.Collapsed;
                this.ConterTextTorqBee3.Visibility = Visibility.Collapsed;
                this.ConterTextTorqBee4.Visibility = Visibility.Collapsed;
                this.ConterTextTorqBee5.Visibility = Visibility.Collapsed;
                this.ConterTextTorqBee6.Visibility = Visibility.Collapsed;
                this.ConterTextTorqBee7.Visibility = Visibility.Collapsed;
                this.ConterTextTorqBee8.Visibility = Visibility.Collapsed;

                // Only IXLELIN tools get the IXLELIN tooltip on all eight screw count boxes; other
                // tool types keep whatever tooltip the boxes already have.
                this.ScrewsCount0TextBox.SetResourceReference(TextBox.ToolTipProperty, "Chain_ToolTip_3_IXLELIN");
                this.ScrewsCount1TextBox.SetResourceReference(TextBox.ToolTipProperty, "Chain_ToolTip_3_IXLELIN");
                this.ScrewsCount2TextBox.SetResourceReference(TextBox.ToolTipProperty, "Chain_ToolTip_3_IXLELIN");
                this.ScrewsCount3TextBox.SetResourceReference(TextBox.ToolTipProperty, "Chain_ToolTip_3_IXLELIN");
                this.ScrewsCount4TextBox.SetResourceReference(TextBox.ToolTipProperty, "Chain_ToolTip_3_IXLELIN");
                this.ScrewsCount5TextBox.SetResourceReference(TextBox.ToolTipProperty, "Chain_ToolTip_3_IXLELIN");
                this.ScrewsCount6TextBox.SetResourceReference(TextBox.ToolTipProperty, "Chain_ToolTip_3_IXLELIN");
                this.ScrewsCount7TextBox.SetResourceReference(TextBox.ToolTipProperty, "Chain_ToolTip_3_IXLELIN");
            }

            // The value assigned is a plain string, not a resource lookup.
            pageLabel = "Chain_Nav_Element_Label";
            // elementNumber then follows OPT_PROG_NUMBER through the binding, so it changes
            // whenever the chain's program number changes.
            this.SetBinding(elementNumberProperty, this.chain.getGuiParameter("OPT_PROG_NUMBER").getBindingNumberValue());

            // Cleared last, after every binding has pushed its stored value, so that from here on
            // a user choice of index 0 clears the later positions.
            initPhase = false;
        }

        /// <summary>
        /// Picking index 0 at a position zeroes every PROG value after it; for example, clearing
        /// position 2 sets PROG_3 to PROG_7 to 0, so a chain keeps no programs after its first
        /// empty slot.
        /// </summary>
        private void position0ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedIndex == 0 && !initPhase)
            {
                this.chain.getGuiParameter("PROG_1").numberValue = 0;
                this.chain.getGuiParameter("PROG_2").numberValue = 0;
                this.chain.getGuiParameter("PROG_3").numberValue = 0;
                this.chain.getGuiParameter("PROG_4").numberValue = 0;
                this.chain.getGuiParameter("PROG_5").numberValue = 0;
                this.chain.getGuiParameter("PROG_6").numberValue = 0;
                this.chain.getGuiParameter("PROG_7").numberValue = 0;
            }
        }

        private void position1ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedIndex == 0 && !initPhase)
            {
                this.chain.getGuiParameter("PROG_2").numberValue = 0;
                this.chain.getGuiParameter("PROG_3").numberValue = 0;
                this.chain.getGuiParameter("PROG_4").numberValue = 0;
                this.chain.getGuiParameter("PROG_5").numberValue = 0;
                this.chain.getGuiParameter("PROG_6").numberValue = 0;
                this.chain.getGuiParameter("PROG_7").numberValue = 0;
            }
        }

        private void position2ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedIndex == 0 && !initPhase)
            {
                this.chain.getGuiParameter("PROG_3").numberValue = 0;
                this.chain.getGuiParameter("PROG_4").numberValue = 0;
                this.chain.getGuiParameter("PROG_5").numberValue = 0;
                this.chain.getGuiParameter("PROG_6").numberValue = 0;
                this.chain.getGuiParameter("PROG_7").numberValue = 0;
            }
        }

        private void position3ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedIndex == 0 && !initPhase)
            {
                this.chain.getGuiParameter("PROG_4").numberValue = 0;
                this.chain.getGuiParameter("PROG_5").numberValue = 0;
                this.chain.getGuiParameter("PROG_6").numberValue = 0;
                this.chain.getGuiParameter("PROG_7").numberValue = 0;
            }
        }

        private void position4ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedIndex == 0 && !initPhase)
            {
                this.chain.getGuiParameter("PROG_5").numberValue = 0;
                this.chain.getGuiParameter("PROG_6").numberValue = 0;
                this.chain.getGuiParameter("PROG_7").numberValue = 0;
            }
        }

        private void position5ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedIndex == 0 && !initPhase)
            {
                this.chain.getGuiParameter("PROG_6").numberValue = 0;
                this.chain.getGuiParameter("PROG_7").numberValue = 0;
            }
        }

        /// <summary>
        /// Position 6 is the last one with a handler because only PROG_7 follows it; position 7 has
        /// nothing after it to clear.
        /// </summary>
        private void position6ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedIndex == 0 && !initPhase)
            {
                this.chain.getGuiParameter("PROG_7").numberValue = 0;
            }
        }
    }
    /// <summary>
    /// konvertiert den Wert aus dem Parameter zur Checkbox und den gewünschten Wert zurück
    /// der Programm Parameter entspricht dem Wert im UI ( 101, 27, 35,...)
    /// der zu bindende Mode Programm Parameter ist um den Offset (100 oder 1000) größer
    /// </summary>
    public class StandardChainNumberToBoolean : IValueConverter
    {
        /// <summary>
        /// Holds the chain's OPT_PROG_NUMBER parameter and is read on every conversion, so later
        /// changes to it are taken into account; it is null with the parameterless constructor, and
        /// Convert would then throw.
        /// </summary>
        private Parameter.ToolParameter programNumber;
        /// <summary>
        /// Defaults to 100 when the caller gives no offset.
        /// </summary>
        private int chainOffset = 100;
        public StandardChainNumberToBoolean() { }
        public StandardChainNumberToBoolean( Parameter.ToolParameter programNumber)
        {
            this.programNumber = programNumber;
        }
        public StandardChainNumberToBoolean(Parameter.ToolParameter programNumber, int chainOffset)
        {
            this.programNumber = programNumber;
            this.chainOffset = chainOffset;
        }
        /// <summary>
        /// Returns true only when the standard-program value minus the offset equals the chain's
        /// program number; for example, with offset 100 and program 27, a value of 127 checks the
        /// box and 27 does not. The value must be an int, or the cast throws.
        /// </summary>
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            if ((int)value - chainOffset == this.programNumber.numberValue) return true;
            return false;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // Checking the box writes the program number plus the offset back, which is 127 for
            // program 27 with offset 100.
            if ((bool)value) return this.programNumber.numberValue + chainOffset;
            // Unchecking always writes 1, whatever the previous standard program was.
            return 1;
        }
    }
    public class ProgNumberToVisibility : IValueConverter
    {
        /// <summary>
        /// Any nonzero program number makes the target visible and 0 collapses it; the value must
        /// be a boxed int.
        /// </summary>
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            return ((int)value) != 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        
    }
    

    /// <summary>
    /// Holds the inputs and results of a graph calculation; only threadState is a dependency
    /// property, and all the others are plain properties with no change notification.
    /// </summary>
    public class GraphCalculatedData : DependencyObject
    {

        public List<List<double>[]> yValues { get; set; }
        public List<double> xValues { get; set; }
        
        public Threads.THREAD_STATE status { get; set; }
        public SUPERPOS_METHOD offsetMethod { get; set; }
        public int offsetStep { get; set; }
        public Parameter.Tool tool { get; set; }
        public double timeOffset { get; set; }
        public double angleOffset { get; set; }
        public double[] anlgeStepBegin { get; set; }
        public double[] anlgeStepEnd { get; set; }
        public Double[] anlgeMIsPoint { get; set; }
        public Double[] anlgeMStartPoint { get; set; }

        public Double angleMin { get; set; }
        public Double angleMax { get; set; }

        /// <summary>
        /// Defaults to READY, which is also what the getter returns if the dispatcher call fails.
        /// </summary>
        public static readonly DependencyProperty threadStateProperty = DependencyProperty.Register("threadState", typeof(Threads.THREAD_STATE), typeof(GraphCalculatedData), new PropertyMetadata(Threads.THREAD_STATE.READY));

        public Threads.THREAD_STATE threadState
        {
            get
            {
                try
                {
                    // The read is run synchronously on the object's dispatcher at DataBind
                    // priority, so callers on other threads get the current value; the extra
                    // argument is passed to a callback that ignores it.
                    return (Threads.THREAD_STATE)(Threads.THREAD_STATE)this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.DataBind, new System.Windows.Threading.DispatcherOperationCallback(delegate
                    {
                        return this.GetValue(threadStateProperty);
                    }), threadStateProperty);
                }
                catch
                {
                    // Any exception from the dispatcher call is caught here and reported as the
                    // default state instead of being passed on.
                    return (Threads.THREAD_STATE)threadStateProperty.DefaultMetadata.DefaultValue;
                }
            }
            set
            {
                // The write is only queued with BeginInvoke and does not wait, so a get that runs
                // before the queued write completes can still return the previous state.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.DataBind, new System.Threading.SendOrPostCallback(delegate(object arg)
                {
                    this.SetValue(threadStateProperty, value);
                }), value);
            }
        }   
        /// <summary>
        /// The four angle arrays are created with six elements, each starting at zero; yValues,
        /// xValues and the remaining properties stay at their defaults until callers set them.
        /// </summary>
        public GraphCalculatedData(Parameter.Tool tool)
        {
            this.tool = tool;
            this.offsetMethod = SUPERPOS_METHOD.NONE;
            this.offsetStep = 0;
            this.anlgeStepBegin = new double[6];
            this.anlgeStepEnd = new double[6];
            
            this.anlgeMIsPoint = new double[6];
            this.anlgeMStartPoint = new double[6];
        }
    }
}
