/*
 * Builds a page where ten combo boxes pick the programs of a chain in order. Each box lists a
 * "none" entry at index 0, followed by programs 1 to 100, shown only where the tool's program
 * record marks them. The parameterized constructor fills the boxes and binds each box's selected
 * index to the chain parameters PROG_0 to PROG_9. It also shows or hides the panels of later
 * positions through converters on the previous position's value, and binds the standard-chain
 * check box to a tool parameter. The selection handlers keep the chain contiguous: setting a
 * position to none zeroes every later position. The initPhase flag holds that clearing back while
 * the constructor is still wiring bindings.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using toolmanager.Parameter;

namespace toolmanager.Frontend.RENRILOR
{
    /// <summary>
    /// Interaktionslogik für ChainPage.xaml
    /// </summary>
    public partial class ChainPage : UserControl
    {
        /// <summary>
        /// Backing dependency property for pageLabel, registered under that name so XAML bindings
        /// and styles can target it; it reads "???" until a label is assigned.
        /// </summary>
        public static readonly DependencyProperty pageLabelProperty =
             DependencyProperty.Register("pageLabel", typeof(string), typeof(ChainPage), new UIPropertyMetadata("???"));
        /// <summary>
        /// Chain parameter set whose PROG_0 to PROG_9 and OPT_PROG_NUMBER entries this page reads
        /// and writes; it is assigned only by the parameterized constructor.
        /// </summary>
        public DataStruct chain;
        /// <summary>
        /// Tool whose program_record decides which program numbers the combo boxes offer, and whose
        /// JOB_PRIV/PROG_EXE parameter backs the standard-chain check box.
        /// </summary>
        public Tool tool;
        /// <summary>
        /// True from construction until the parameterized constructor has finished binding. While
        /// it is true, the selection handlers do not zero later positions, so setting up the
        /// bindings cannot overwrite stored chain values. A page built only with the parameterless
        /// constructor keeps it true.
        /// </summary>
        private bool initPhase { get; set; }

        /// <summary>
        /// Label für das Navigationselement
        /// </summary>
        public string pageLabel
        {
            get { return (string)GetValue(pageLabelProperty); }
            set { SetValue(pageLabelProperty, value); }
        }

        public ushort programNumber
        {
            get
            {
                // Reads the chain's OPT_PROG_NUMBER value and casts it to ushort; chain must
                // already be set, which only the parameterized constructor does.
                return (ushort)chain.getGuiParameter("OPT_PROG_NUMBER").numberValue;
            }
            // The setter discards the value, so the program number can only be changed through the
            // chain parameter itself.
            set { }
        }

        public ChainPage()
        {
            // Set before InitializeComponent so that selection events raised while the XAML loads
            // are ignored by the handlers.
            initPhase = true;
            InitializeComponent();
        }

        /// <summary>
        /// Adds 101 items so that an item's index equals its program number: index 0 is the none
        /// entry and index i holds program i. Programs whose program_record entry at i - 1 is not 1
        /// are collapsed and disabled rather than left out, which keeps that index mapping intact
        /// for the SelectedIndex bindings. Example: if only program_record[4] is 1, the list shows
        /// the none entry and "5" at index 5. Requires tool to be set and program_record to hold at
        /// least 100 entries.
        /// </summary>
        public void fillCombo(ref ComboBox combo)
        {
            ComboBoxItem zero = new ComboBoxItem();
            // A resource reference rather than fixed text, so the entry follows the Chain_Label_6
            // resource if it changes at run time.
            zero.SetResourceReference(ComboBoxItem.ContentProperty, "Chain_Label_6");
            combo.Items.Add(zero);

            for (int i = 1; i < 101; i++)
            {
                ComboBoxItem item = new ComboBoxItem();
                item.Content = i.ToString();
                if (tool.program_record[i - 1].numberValue == 1)
                {
                    item.Visibility = Visibility.Visible;
                    item.IsEnabled = true;
                }
                else
                {
                    item.Visibility = Visibility.Collapsed;
                    item.IsEnabled = false;
                }
                combo.Items.Add(item);
            }
        }

        /// <summary>
        /// Stores chain and tool before filling the combos, because fillCombo reads
        /// tool.program_record. The bindings come after the items exist, so a stored index can
        /// select a real item.
        /// </summary>
        public ChainPage(Tool tool, DataStruct chain)
            : this()
        {
            this.chain = chain;
            this.tool = tool;

            fillCombo(ref position0ComboBox);
            fillCombo(ref position1ComboBox);
            fillCombo(ref position2ComboBox);
            fillCombo(ref position3ComboBox);
            fillCombo(ref position4ComboBox);
            fillCombo(ref position5ComboBox);
            fillCombo(ref position6ComboBox);
            fillCombo(ref position7ComboBox);
            fillCombo(ref position8ComboBox);
            fillCombo(ref position9ComboBox);

            // SelectedIndex is bound directly to the program number, relying on fillCombo's
            // index-equals-number layout; a stored value of 7 selects the item "7".
            position0ComboBox.SetBinding(Selector.SelectedIndexProperty, this.chain.getGuiParameter("PROG_0").getBindingNumberValue());
            position1ComboBox.SetBinding(Selector.SelectedIndexProperty, this.chain.getGuiParameter("PROG_1").getBindingNumberValue());
            position2ComboBox.SetBinding(Selector.SelectedIndexProperty, this.chain.getGuiParameter("PROG_2").getBindingNumberValue());
            position3ComboBox.SetBinding(Selector.SelectedIndexProperty, this.chain.getGuiParameter("PROG_3").getBindingNumberValue());
            position4ComboBox.SetBinding(Selector.SelectedIndexProperty, this.chain.getGuiParameter("PROG_4").getBindingNumberValue());
            position5ComboBox.SetBinding(Selector.SelectedIndexProperty, this.chain.getGuiParameter("PROG_5").getBindingNumberValue());
            position6ComboBox.SetBinding(Selector.SelectedIndexProperty, this.chain.getGuiParameter("PROG_6").getBindingNumberValue());
            position7ComboBox.SetBinding(Selector.SelectedIndexProperty, this.chain.getGuiParameter("PROG_7").getBindingNumberValue());
            position8ComboBox.SetBinding(Selector.SelectedIndexProperty, this.chain.getGuiParameter("PROG_8").getBindingNumberValue());
            position9ComboBox.SetBinding(Selector.SelectedIndexProperty, this.chain.getGuiParameter("PROG_9").getBindingNumberValue());

            // Each program panel's visibility follows the previous position's value through
            // ProgNumberToVisibility, so panel n+1 depends on PROG_n. The bindings are one-way, so
            // visibility changes are not written back into the chain.
            Binding bVisibility1 = this.chain.getGuiParameter("PROG_0").getBindingNumberValue();
            bVisibility1.Mode = BindingMode.OneWay;
            bVisibility1.Converter = new ProgNumberToVisibility();
            program1StackPanel.SetBinding(VisibilityProperty, bVisibility1 );


            Binding bVisibility2 = this.chain.getGuiParameter("PROG_1").getBindingNumberValue();
            bVisibility2.Mode = BindingMode.OneWay;
            bVisibility2.Converter = new ProgNumberToVisibility();
            program2StackPanel.SetBinding(VisibilityProperty, bVisibility2);

            Binding bVisibility3 = this.chain.getGuiParameter("PROG_2").getBindingNumberValue();
            bVisibility3.Mode = BindingMode.OneWay;
            bVisibility3.Converter = new ProgNumberToVisibility();
            program3StackPanel.SetBinding(VisibilityProperty, bVisibility3);

            Binding bVisibility4 = this.chain.getGuiParameter("PROG_3").getBindingNumberValue();
            bVisibility4.Mode = BindingMode.OneWay;
            bVisibility4.Converter = new ProgNumberToVisibility();
            program4StackPanel.SetBinding(VisibilityProperty, bVisibility4);

            Binding bVisibility5 = this.chain.getGuiParameter("PROG_4").getBindingNumberValue();
            bVisibility5.Mode = BindingMode.OneWay;
            bVisibility5.Converter = new ProgNumberToVisibility();
            program5StackPanel.SetBinding(VisibilityProperty, bVisibility5);

            Binding bVisibility6 = this.chain.getGuiParameter("PROG_5").getBindingNumberValue();
            bVisibility6.Mode = BindingMode.OneWay;
            bVisibility6.Converter = new ProgNumberToVisibility();
            program6StackPanel.SetBinding(VisibilityProperty, bVisibility6);

            Binding bVisibility7 = this.chain.getGuiParameter("PROG_6").getBindingNumberValue();
            bVisibility7.Mode = BindingMode.OneWay;
            bVisibility7.Converter = new ProgNumberToVisibility();
            program7StackPanel.SetBinding(VisibilityProperty, bVisibility7);

            Binding bVisibility8 = this.chain.getGuiParameter("PROG_7").getBindingNumberValue();
            bVisibility8.Mode = BindingMode.OneWay;
            bVisibility8.Converter = new ProgNumberToVisibility();
            program8StackPanel.SetBinding(VisibilityProperty, bVisibility8);

            Binding bVisibility9 = this.chain.getGuiParameter("PROG_8").getBindingNumberValue();
            bVisibility9.Mode = BindingMode.OneWay;
            bVisibility9.Converter = new ProgNumberToVisibility();
            program9StackPanel.SetBinding(VisibilityProperty, bVisibility9);

            // The check box reflects the tool's JOB_PRIV/PROG_EXE value through
            // StandardChainNumberToBoolean with converter parameter 1. ValidatesOnExceptions is
            // off, so an exception while updating the source is not shown as a validation error on
            // the check box.
            Binding bStandardChain = this.tool.getParameter("JOB_PRIV", "PROG_EXE").getBindingNumberValue();
            bStandardChain.Converter = new StandardChainNumberToBoolean();
            bStandardChain.ConverterParameter = 1;
            bStandardChain.ValidatesOnExceptions = false;
            StandardChainCheckBox.SetBinding(CheckBox.IsCheckedProperty, bStandardChain);

            // Stores the key string itself, not a looked-up text.
            this.pageLabel = "Chain_Nav_Element_Label";
            // Cleared last, so the selection handlers take effect only after every binding is in
            // place.
            initPhase = false;
        }

     

        /// <summary>
        /// Choosing none (index 0) for the first position clears positions 1 to 9, so no program
        /// stays queued behind an empty first slot. Picking a real program leaves later positions
        /// as they are.
        /// </summary>
        private void position0ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The cast requires the handler to be attached to a ComboBox; index 0 is the none
            // entry added by fillCombo.
            if (((ComboBox)sender).SelectedIndex == 0 && !initPhase)
            {

                this.chain.getGuiParameter("PROG_1").numberValue = 0;
                this.chain.getGuiParameter("PROG_2").numberValue = 0;
                this.chain.getGuiParameter("PROG_3").numberValue = 0;
                this.chain.getGuiParameter("PROG_4").numberValue = 0;
                this.chain.getGuiParameter("PROG_5").numberValue = 0;
                this.chain.getGuiParameter("PROG_6").numberValue = 0;
                this.chain.getGuiParameter("PROG_7").numberValue = 0;
                this.chain.getGuiParameter("PROG_8").numberValue = 0;
                this.chain.getGuiParameter("PROG_9").numberValue = 0;

            }

        }

        /// <summary>
        /// Same rule one step further: none at position 1 zeroes PROG_2 to PROG_9 and leaves PROG_0
        /// untouched.
        /// </summary>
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
                this.chain.getGuiParameter("PROG_8").numberValue = 0;
                this.chain.getGuiParameter("PROG_9").numberValue = 0;

            }
        }

        /// <summary>
        /// None at position 2 zeroes PROG_3 to PROG_9; earlier positions keep their programs.
        /// </summary>
        private void position2ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedIndex == 0 && !initPhase)
            {


                this.chain.getGuiParameter("PROG_3").numberValue = 0;
                this.chain.getGuiParameter("PROG_4").numberValue = 0;
                this.chain.getGuiParameter("PROG_5").numberValue = 0;
                this.chain.getGuiParameter("PROG_6").numberValue = 0;
                this.chain.getGuiParameter("PROG_7").numberValue = 0;
                this.chain.getGuiParameter("PROG_8").numberValue = 0;
                this.chain.getGuiParameter("PROG_9").numberValue = 0;
            }
        }

        /// <summary>
        /// None at position 3 zeroes PROG_4 to PROG_9.
        /// </summary>
        private void position3ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedIndex == 0 && !initPhase)
            {

                this.chain.getGuiParameter("PROG_4").numberValue = 0;
                this.chain.getGuiParameter("PROG_5").numberValue = 0;
                this.chain.getGuiParameter("PROG_6").numberValue = 0;
                this.chain.getGuiParameter("PROG_7").numberValue = 0;
                this.chain.getGuiParameter("PROG_8").numberValue = 0;
                this.chain.getGuiParameter("PROG_9").numberValue = 0;
            }
        }

        /// <summary>
        /// None at position 4 zeroes PROG_5 to PROG_9.
        /// </summary>
        private void position4ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedIndex == 0 && !initPhase)
            {


                this.chain.getGuiParameter("PROG_5").numberValue = 0;
                this.chain.getGuiParameter("PROG_6").numberValue = 0;
                this.chain.getGuiParameter("PROG_7").numberValue = 0;
                this.chain.getGuiParameter("PROG_8").numberValue = 0;
                this.chain.getGuiParameter("PROG_9").numberValue = 0;
            }
        }

        /// <summary>
        /// None at position 5 zeroes PROG_6 to PROG_9.
        /// </summary>
        private void position5ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedIndex == 0 && !initPhase)
            {


                this.chain.getGuiParameter("PROG_6").numberValue = 0;
                this.chain.getGuiParameter("PROG_7").numberValue = 0;
                this.chain.getGuiParameter("PROG_8").numberValue = 0;
                this.chain.getGuiParameter("PROG_9").numberValue = 0;
            }
        }

        /// <summary>
        /// None at position 6 zeroes PROG_7 to PROG_9.
        /// </summary>
        private void position6ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedIndex == 0 && !initPhase)
            {


                this.chain.getGuiParameter("PROG_7").numberValue = 0;
                this.chain.getGuiParameter("PROG_8").numberValue = 0;
                this.chain.getGuiParameter("PROG_9").numberValue = 0;
            }
        }

        /// <summary>
        /// None at position 7 zeroes PROG_8 and PROG_9.
        /// </summary>
        private void position7ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedIndex == 0 && !initPhase)
            {


                this.chain.getGuiParameter("PROG_8").numberValue = 0;
                this.chain.getGuiParameter("PROG_9").numberValue = 0;
            }
        }

        /// <summary>
        /// None at position 8 clears only PROG_9, the last position; nothing follows position 9, so
        /// there is nothing further to clear.
        /// </summary>
        private void position8ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedIndex == 0 && !initPhase)
            {


                this.chain.getGuiParameter("PROG_9").numberValue = 0;
            }
        }
    }
}
