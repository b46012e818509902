/*
 * Shows one chain slot of a tool as a tile in a WrapPanel. The slot number indexes
 * tool.chain_record, where 1 marks a used slot and 0 a free one, and a used slot's data lives in
 * tool.dataStructsHash under "CHAIN:" plus the number. The three-argument constructor either binds
 * the tile's text blocks to that DataStruct or shows a placeholder with an add button. Adding,
 * closing and duplicating change chain_record, the hash and the panel's children together, and
 * adding or duplicating also offers the first free slot from 1 to 9 as a new placeholder tile. A
 * change of the tool's STANDARD_PROGRAM parameter reaches each tile through
 * standardProgramProperty and toggles its favorite button.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using toolmanager.Parameter;
using System.Windows.Data;


namespace toolmanager.Frontend.CustomControls
{
    public partial class Chain : UserControl
    {
        public static readonly DependencyProperty ProgramIsActiveProperty;

        public static readonly DependencyProperty ProgramIsStandardProperty;

        // Using a DependencyProperty as the backing store for standardProgram.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty standardProgramProperty = DependencyProperty.Register("standardProgram", typeof(int),
            typeof(Chain), new PropertyMetadata(0, new PropertyChangedCallback(PropertyChangedCallback)));

        public static readonly DependencyProperty timeStampProperty;

        public bool ElementState
        {
            get { return (bool)GetValue(ProgramIsActiveProperty); }
            set { SetValue(ProgramIsActiveProperty, value); }
        }

        /// <summary>
        /// Runs whenever standardProgram changes, and the constructor and addButton_Click bind that
        /// property to the tool's STANDARD_PROGRAM parameter. Standard program numbers carry an
        /// offset: 100 when compareFWVersion against releaseProgramsVersion is negative, else 1000.
        /// Subtracting it gives the chain number. For example, with offset 100 a value of 103 shows
        /// the favorite button on the tile whose OPT_PROG_NUMBER is 3 and hides it on the others.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Chain c = (Chain)obj;
            if (e.Property.Name == "standardProgram")
            {
                int val = (int)e.NewValue;
                int num;
                if (c.tool.compareFWVersion(c.tool.releaseProgramsVersion) < 0) num = 100; else num = 1000;
  
                if ((val-num) == c.chain.getGuiParameter("OPT_PROG_NUMBER").numberValue)
                {
                    c.FavoriteButton.Visibility = Visibility.Visible;
                } else
                {
                    c.FavoriteButton.Visibility = Visibility.Hidden;
                }
            }
        }
   
        /// <summary>
        /// Set only by the three-argument constructor; the other constructors leave it null, and
        /// the button handlers read it.
        /// </summary>
        private toolmanager.Parameter.Tool tool;
        public System.Windows.Controls.WrapPanel wrapPanel { get; set; }
        private bool _present = false;
        /// <summary>
        /// The slot's DataStruct. It stays null on a placeholder tile until addButton_Click assigns
        /// it, and mainButton is disabled meanwhile through ChainIsPresent.
        /// </summary>
        toolmanager.Parameter.DataStruct chain;

        /// <summary>
        /// Slot index into tool.chain_record and suffix of the "CHAIN:" hash key; the free-slot
        /// searches below only hand out 1 to 9.
        /// </summary>
        public byte tempNumber{get;set;}

        /// <summary>
        /// Switches the tile between a used chain (main button enabled, close button shown) and a
        /// free placeholder (main button disabled, add button shown), so exactly one of closeButton
        /// and addButton is visible.
        /// </summary>
        public bool ChainIsPresent {
            get { return _present; }
            set {
                _present = value;
                if (value == true)
                {
                    mainButton.IsEnabled = true;
                    closeButton.Visibility = Visibility.Visible;
                    addButton.Visibility = Visibility.Hidden;
                }
                else
                {
                    mainButton.IsEnabled = false;
                    closeButton.Visibility = Visibility.Hidden;
                    addButton.Visibility = Visibility.Visible;
                }
            } 
        }

        public Chain()
        {
            this.InitializeComponent();
        }
        public Chain(System.Windows.Controls.WrapPanel wrapPanel) : this()
        {
            this.wrapPanel=wrapPanel;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached; with none the call does nothing.
        /// </summary>
        public virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// A slot counts as used only when its chain_record value is exactly 1. The lock on the
        /// hash's SyncRoot makes the lookup and the possible Add one step for any code taking the
        /// same lock, so two tiles cannot both create a DataStruct for the same key.
        /// </summary>
        public Chain(toolmanager.Parameter.Tool tool, System.Windows.Controls.WrapPanel wrapPanel, byte number) : this()
        {
            this.wrapPanel = wrapPanel;
            this.tool = tool;
            this.tempNumber = number;
            
            if (this.tool.chain_record[(int)number].numberValue == 1)
            {
                lock (this.tool.dataStructsHash.SyncRoot)
                {
                    if (this.tool.dataStructsHash["CHAIN:" + number.ToString()] != null)
                    {
                        this.chain = (toolmanager.Parameter.DataStruct)this.tool.dataStructsHash["CHAIN:" + number.ToString()];
                    }
                    else
                    {
                        this.chain = new toolmanager.Parameter.DataStruct("CHAIN:" + number.ToString(), null);
                        this.tool.dataStructsHash.Add("CHAIN:" + number.ToString(), this.chain);
                    }
                }
                this.ChainIsPresent = true;

                // Bindings keep the tile's number and memo text following the chain's parameters
                // instead of copying them once.
                ElementNumberField.SetBinding(TextBlock.TextProperty, this.chain.getGuiParameter("OPT_PROG_NUMBER").getBindingNumberValue());
                DescriptField.SetBinding(TextBlock.TextProperty, this.chain.getGuiParameter("MEMO").getBindigTextValue());
                this.SetBinding(standardProgramProperty, this.tool.getParameter("TOOLSETUP", "STANDARD_PROGRAM").getBindingNumberValue());

          
                // The eight PROG_0 to PROG_7 values feed one OneWay MultiBinding whose
                // chainedProgrammsToCount converter produces StepCount's text, so editing any
                // program entry updates the tile.
                MultiBinding bind = new MultiBinding();
                bind.Bindings.Add(this.chain.getGuiParameter("PROG_0").getBindingNumberValue());
                bind.Bindings.Add(this.chain.getGuiParameter("PROG_1").getBindingNumberValue());
                bind.Bindings.Add(this.chain.getGuiParameter("PROG_2").getBindingNumberValue());
                bind.Bindings.Add(this.chain.getGuiParameter("PROG_3").getBindingNumberValue());
                bind.Bindings.Add(this.chain.getGuiParameter("PROG_4").getBindingNumberValue());
                bind.Bindings.Add(this.chain.getGuiParameter("PROG_5").getBindingNumberValue());
                bind.Bindings.Add(this.chain.getGuiParameter("PROG_6").getBindingNumberValue());
                bind.Bindings.Add(this.chain.getGuiParameter("PROG_7").getBindingNumberValue());
                bind.Mode = BindingMode.OneWay;
                bind.Converter = new chainedProgrammsToCount();
                
                StepCount.SetBinding(TextBlock.TextProperty, bind);
            }
            else
            {
                // A free slot shows its own number, 0 steps and a *** memo as fixed text rather
                // than bindings.
                this.ChainIsPresent = false;
                ElementNumberField.Text = this.tempNumber.ToString();
                StepCount.Text = "0";
                DescriptField.Text = "***";
            }

            // Time and date both bind to the chain's timeStamp and differ only in the converter
            // that formats it.
            Binding timeBinding = new Binding("timeStamp");
                        timeBinding.Converter = new UIProgram.dateTimeToTextTimeConverter();
                        timeBinding.Mode = BindingMode.OneWay;

                        Binding dateBinding = new Binding("timeStamp");
                        dateBinding.Converter = new UIProgram.dateTimeToTextDateConverter();
                        dateBinding.Mode = BindingMode.OneWay;

                        timeBinding.Source = this.chain;
                        dateBinding.Source = this.chain;
                    
                        TimeTextBlock.SetBinding(TextBlock.TextProperty, timeBinding);
                        DateTextBlock.SetBinding(TextBlock.TextProperty, dateBinding);
            
        }

        /// <summary>
        /// Opens the chain's page only for a chain in CHANGED or SYNCRONIZED state; in any other
        /// state the click does nothing.
        /// </summary>
        private void mainButton_Click(object sender, RoutedEventArgs e)
        {
            if ((chain.state == STATE.CHANGED) || (chain.state == STATE.SYNCRONIZED))
            {
                new NavigationElement(new toolmanager.Frontend.ChainPage(tool, chain));
            }
        }

        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            // Deleting needs confirmation; nothing changes unless the dialog's Result is OK.
            toolmanager.Frontend.Dialog dlg = new toolmanager.Frontend.Dialog(toolmanager.Frontend.DIALOGTYPE.OK_ABBR, (string)toolmanager.App.mainWindow.FindResource("Dialog_Titel_1"), (string)toolmanager.App.mainWindow.FindResource("Dialog_Message_20b"));
            dlg.Show();

            if (dlg.Result == DIALOGRESULT.OK)
            {
                int num;
                // Same offset rule as PropertyChangedCallback: if this chain is the standard
                // program, the standard is set back to 1 so it no longer names the removed chain.
                if (tool.compareFWVersion(tool.releaseProgramsVersion) < 0) num = 100; else num = 1000;
                if ((tool.getParameter("TOOLSETUP", "STANDARD_PROGRAM").numberValue-num) == chain.getGuiParameter("OPT_PROG_NUMBER").numberValue)
                {
                    tool.getParameter("TOOLSETUP", "STANDARD_PROGRAM").numberValue = 1;
                }
                // The tile leaves the panel, the hash entry is removed unless the number is 0, and
                // the slot is marked free in chain_record.
                this.wrapPanel.Children.Remove(this);
                e.Handled = true;
                if(chain.getGuiParameter("OPT_PROG_NUMBER").numberValue!=0) this.tool.dataStructsHash.Remove("CHAIN:" + chain.getGuiParameter("OPT_PROG_NUMBER").numberValue.ToString());
                this.tool.chain_record[chain.getGuiParameter("OPT_PROG_NUMBER").numberValue].numberValue = 0;
                
            }
        }

        /// <summary>
        /// Turns this placeholder into a new chain. The DataStruct starts as CHANGED, its parent is
        /// the CHAINRECORD struct and its version is taken from CHAIN:0, so CHAIN:0 must already be
        /// in the hash.
        /// </summary>
        private void addButton_Click(object sender, RoutedEventArgs e)
        {
            // adding a new chain

            toolmanager.Parameter.DataStruct chain = new toolmanager.Parameter.DataStruct("CHAIN:" + tempNumber.ToString(),null);
            chain.state = STATE.CHANGED;
            chain.parent = (toolmanager.Parameter.DataStruct)this.tool.dataStructsHash["CHAINRECORD"];
            chain.version = 1;
            chain.version = ((toolmanager.Parameter.DataStruct)this.tool.dataStructsHash["CHAIN:0"]).version;
            // Hashtable.Add throws on a duplicate key, so the Add is skipped when the key is
            // already present.
            if (this.tool.dataStructsHash["CHAIN:"+tempNumber.ToString()] == null)
            {
                this.tool.dataStructsHash.Add("CHAIN:" + tempNumber.ToString(), chain);
            }
            this.chain = chain;
            // Marking the slot 1 records it as used and keeps the free-slot search below from
            // picking this same slot.
            this.tool.chain_record[this.tempNumber].numberValue = 1;
            this.ChainIsPresent = true;
            // Same bindings as the constructor's used-slot path; a change to one set should be
            // matched in the other.
            ElementNumberField.SetBinding(TextBlock.TextProperty, this.chain.getGuiParameter("OPT_PROG_NUMBER").getBindingNumberValue());
            DescriptField.SetBinding(TextBlock.TextProperty, this.chain.getGuiParameter("MEMO").getBindigTextValue());
            this.SetBinding(standardProgramProperty, this.tool.getParameter("TOOLSETUP", "STANDARD_PROGRAM").getBindingNumberValue());
          
            MultiBinding bind = new MultiBinding();
            bind.Bindings.Add(this.chain.getGuiParameter("PROG_0").getBindingNumberValue());
            bind.Bindings.Add(this.chain.getGuiParameter("PROG_1").getBindingNumberValue());
            bind.Bindings.Add(this.chain.getGuiParameter("PROG_2").getBindingNumberValue());
            bind.Bindings.Add(this.chain.getGuiParameter("PROG_3").getBindingNumberValue());
            bind.Bindings.Add(this.chain.getGuiParameter("PROG_4").getBindingNumberValue());
            bind.Bindings.Add(this.chain.getGuiParameter("PROG_5").getBindingNumberValue());
            bind.Bindings.Add(this.chain.getGuiParameter("PROG_6").getBindingNumberValue());
            bind.Bindings.Add(this.chain.getGuiParameter("PROG_7").getBindingNumberValue());
            bind.Mode = BindingMode.OneWay;
            bind.Converter = new chainedProgrammsToCount();
                
            StepCount.SetBinding(TextBlock.TextProperty, bind);

            Binding timeBinding = new Binding("timeStamp");
            timeBinding.Converter = new UIProgram.dateTimeToTextTimeConverter();
            timeBinding.Mode = BindingMode.OneWay;
                        
            Binding dateBinding = new Binding("timeStamp");
            dateBinding.Converter = new UIProgram.dateTimeToTextDateConverter();
            dateBinding.Mode = BindingMode.OneWay;

            timeBinding.Source = this.chain;
            dateBinding.Source = this.chain;
            TimeTextBlock.SetBinding(TextBlock.TextProperty, timeBinding);
            DateTextBlock.SetBinding(TextBlock.TextProperty, dateBinding);

            // look for an empty chain to display
            byte startAt = 0;
            // The search starts at slot 1, so slot 0 is never offered. With slots 1 to 3 used,
            // startAt stops at 4 and a placeholder for slot 4 is appended; with 1 to 9 all used it
            // reaches 10 and no placeholder is added.
            startAt=1;
            while (startAt < 10)
            {

                if (this.tool.chain_record[startAt].numberValue == 0) break;
                startAt++;
            }

            if (startAt != 10)
            {
                Chain newChain = new Chain(this.tool, this.wrapPanel, startAt);
                this.wrapPanel.Children.Add(newChain);
            }


        }

        /// <summary>
        /// Copies this chain into the first free slot from 1 to 9. The existing placeholder tile, a
        /// child whose slot is free, is removed first because the new tile takes that slot, and
        /// addButton_Click on the new tile appends the next placeholder.
        /// </summary>
        private void DuplicateChainMenuItem_Click(object sender, RoutedEventArgs e)
        {
            //add chain in free position
            //search for empty position
            
                foreach (Chain c in this.wrapPanel.Children)
                    {
                        // Every child of the panel is cast to Chain, so the panel must hold only
                        // Chain tiles. The loop stops right after Remove, since enumerating the
                        // changed collection further would throw.
                        if (this.tool.chain_record[c.tempNumber].numberValue == 0)
                        {
                            //try this position first..
                            this.wrapPanel.Children.Remove(c);
                            break;
                        }
                    }

                byte startAt = 0;
                startAt = 1;
                while (startAt < 10)
                {

                    if (this.tool.chain_record[startAt].numberValue == 0) break;
                    startAt++;
                }

                // When no slot from 1 to 9 is free, nothing is duplicated.
                if (startAt != 10)
                {

                    Chain newChain;

                    newChain = new Chain(this.tool, this.wrapPanel, startAt);
                    this.wrapPanel.Children.Add(newChain);
                    // Calling addButton_Click directly creates the new DataStruct, marks the slot
                    // used and appends the following placeholder; the handler never reads the null
                    // sender and args.
                    newChain.addButton_Click(null, null);//now chain exists
                    // Every GUI parameter is copied as invariant-culture text except
                    // OPT_PROG_NUMBER, which keeps the new slot's own number. MEMO is then
                    // overwritten with the Chain_Element_Duplicate resource followed by the source
                    // number, so copying chain 3 gives that text with 3 appended.
                    int oldNumber = this.chain.getGuiParameter("OPT_PROG_NUMBER").numberValue;
                    foreach (DictionaryEntry entry in this.chain.GuiParameterHash)
                    {
                        toolmanager.Parameter.ToolParameter tempParam = (toolmanager.Parameter.ToolParameter)entry.Value;

                        if(tempParam.name!="OPT_PROG_NUMBER") newChain.chain.getGuiParameter(tempParam.name).InvariantCultureTextValue = tempParam.InvariantCultureTextValue;
                        if (tempParam.name == "MEMO") newChain.chain.getGuiParameter(tempParam.name).InvariantCultureTextValue = (string)App.mainWindow.FindResource("Chain_Element_Duplicate")+oldNumber.ToString();
                    }
                }
      
            }
            
        }
    }
