/*
 * Shows and edits one barcode slot of a Tool as a card inside a shared WrapPanel. A slot is
 * present when tool.barcode_record[slot] is 1. A present slot gets its "BARCODE:n" DataStruct from
 * tool.dataStructsHash and binds its editors to that structure's GUI parameters. An absent slot
 * shows only an add button. Adding a slot registers a new structure, binds it and appends a fresh
 * empty card for the next free slot. Closing a slot removes the card and clears the record.
 * Duplicating builds a new present slot and copies this slot's parameter values into it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections;
using toolmanager.Parameter;
using PosToMousePos = toolmanager.Frontend.RENRILOR.CustomControls.PosToMousePos;
using BarcodeParamsToText = toolmanager.Frontend.RENRILOR.CustomControls.BarcodeParamsToText;
using toolmanager.Frontend;
using System.Collections.Generic;


namespace toolmanager.Frontend.CustomControls
{
    public partial class Barcode : UserControl
    {
        #region Properties

        /// <summary>
        /// Backing field for barcodeIsPresent. Only the setter's branch changes the UI, so assign
        /// through the property.
        /// </summary>
        private bool _present = false;

        /// <summary>
        /// Registered in the static constructor as a Visibility-typed property that defaults to
        /// Collapsed.
        /// </summary>
        public static readonly DependencyProperty mouseIsOverProperty;

        public WrapPanel wrapPanel { get; set; }
        /// <summary>
        /// Slot index into tool.barcode_record and the number used in the "BARCODE:" key. Only the
        /// three-argument constructor sets it; otherwise it stays 0.
        /// </summary>
        public byte tempNumber { get; set; }

        public Tool tool { get; set; }

        /// <summary>
        /// The slot's data structure. It is null until the slot is present, and
        /// DuplicateBarcodeMenuItem_Click checks for that null.
        /// </summary>
        private DataStruct barcode;

        /// <summary>
        /// Set on mouse down and cleared on mouse up; sliderMouseMove ignores movement while it is
        /// false.
        /// </summary>
        private bool isDragIn { get; set; }

        public bool barcodeIsPresent
        {
            get
            {
                return _present;
            }
            set
            {
                _present = value;
                // Toggles between editing mode and placeholder mode: the main button, the text
                // grid and the close button appear together, and the add button appears in their
                // place otherwise.
                if (value)
                {
                    mainButton.IsEnabled = true;
                    closeButton.Visibility = Visibility.Visible;
                    addButton.Visibility = Visibility.Collapsed;
                    TextGrid.IsEnabled = true;
                    // An opaque mask (alpha 255) shows Eval's content; the fully transparent mask
                    // in the other branch (alpha 0) hides it.
                    Eval.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                }
                else
                {
                    mainButton.IsEnabled = false;
                    closeButton.Visibility = Visibility.Collapsed;
                    addButton.Visibility = Visibility.Visible;
                    TextGrid.IsEnabled = false;
                    Eval.OpacityMask = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                }
            }
        }
        #endregion

        #region Init

        static Barcode()
        {
            mouseIsOverProperty = DependencyProperty.Register("mouseIsOver", typeof(Visibility), typeof(Barcode), new PropertyMetadata(Visibility.Collapsed));
        }

        public Barcode()
        {
            InitializeComponent();
            // The last argument is handledEventsToo. It makes CommandExecuted run even after the
            // TextBox has already handled a command such as Paste itself.
            BarcodeTextBox.AddHandler(CommandManager.ExecutedEvent, new RoutedEventHandler(CommandExecuted), true);
        }

        public Barcode(Tool tool, WrapPanel wrapPanel)
            : this()
        {
            this.wrapPanel = wrapPanel;
            this.tool = tool;
        }

        /// <summary>
        /// Reads the slot record to pick present or absent mode. number must be a valid index into
        /// tool.barcode_record.
        /// </summary>
        public Barcode(Tool tool, WrapPanel wrapPanel, byte number)
            : this()
        {
            this.wrapPanel = wrapPanel;
            this.tool = tool;
            this.tempNumber = number;
            if (tool.barcode_record[number].numberValue == 1)
            {
                // The existence check and the Add run under the table's SyncRoot, so other code
                // that locks the same root cannot insert the same key in between.
                lock (tool.dataStructsHash.SyncRoot)
                {
                    // A missing key or a null entry both lead to a new structure. Without the
                    // fallback, setBindings would dereference a null barcode.
                    if (tool.dataStructsHash["BARCODE:" + number.ToString()] != null)
                    {
                        barcode = ((DataStruct)tool.dataStructsHash["BARCODE:" + number.ToString()]);
                    }
                    else
                    {
                        barcode = new DataStruct("BARCODE:" + number.ToString(), null);
                        tool.dataStructsHash.Add("BARCODE:" + number.ToString(), barcode);
                    }
                }

                // The property must be set before setBindings so the controls are enabled in
                // present mode. setBindings needs barcode to be non-null.
                barcodeIsPresent = true;
                setBindings();
                // Group items show "10" to "99", so item index 0 shows 10. The mapping to the
                // GROUPE value is left to valueToMinusOneValue.
                for (int i = 10; i < 100; i++)
                {
                    ComboBoxItem cbi = new ComboBoxItem();
                    cbi.Content = new Run(i.ToString());
                    GroupComboBox.Items.Add(cbi);
                }
                // Group sequence items show " 1" to " 9" at indexes 0 to 8, bound directly to
                // GROUPE_SEQ.
                for (int i = 1; i < 10; i++)
                {
                    ComboBoxItem cbi = new ComboBoxItem();
                    cbi.Content = new Run(" " + i.ToString());
                    GroupNumberComboBox.Items.Add(cbi);
                }
            }
            else
            {
                barcodeIsPresent = false;
                // Absent slots have no structure to bind, so the slot number is written as plain
                // text.
                ElementNumberField.Text = tempNumber.ToString();
            }

        }
        #endregion //Init
        
        #region Bindings

        /// <summary>
        /// Wires every editor to this.barcode's GUI parameters. Each getBinding call returns a new
        /// Binding, so the same parameter can feed several targets with different converters and
        /// modes. barcode and tool must be set before the call.
        /// </summary>
        public void setBindings()
        {
            ElementNameField.SetBinding(TextBox.TextProperty, barcode.getGuiParameter("MEMO").getBindigTextValue());
            ElementNumberField.SetBinding(TextBlock.TextProperty, barcode.getGuiParameter("OPT_PROG_NUMBER").getBindingNumberValue());
            BarcodeLenAllTextBox.SetBinding(TextBox.TextProperty, barcode.getGuiParameter("CODE_LEN_ALL").getBindingNumberValue());
            BarcodePartStartTextBox.SetBinding(TextBox.TextProperty, barcode.getGuiParameter("CODE_EVAL_START_POS").getBindingNumberValue());
            BarcodePartLenTextBox.SetBinding(TextBox.TextProperty, barcode.getGuiParameter("CODE_EVAL_LEN").getBindingNumberValue());
            BarcodeDispStartTextBox.SetBinding(TextBox.TextProperty, barcode.getGuiParameter("CODE_DISP_START_POS").getBindingNumberValue());
            BarcodeDispLenTextBox.SetBinding(TextBox.TextProperty, barcode.getGuiParameter("CODE_DISP_LEN").getBindingNumberValue());
            ScrewsSetTextBox.SetBinding(TextBox.TextProperty, barcode.getGuiParameter("SCREWS").getBindingNumberValue());
            Binding groupeBinding = barcode.getGuiParameter("GROUPE").getBindingNumberValue();
            groupeBinding.Converter = new valueToMinusOneValue();
            // The converted GROUPE value drives the group combo's selected index.
            GroupComboBox.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedIndexProperty, groupeBinding);
            GroupNumberComboBox.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedIndexProperty, barcode.getGuiParameter("GROUPE_SEQ").getBindingNumberValue());
            
            // A second, read-only GROUPE binding hides or shows the group-number panel without
            // writing back.
            Binding groupeVisibilityBinding = barcode.getGuiParameter("GROUPE").getBindingNumberValue();
            groupeVisibilityBinding.Converter = new valueToVisibility();
            groupeVisibilityBinding.Mode = BindingMode.OneWay;
            GroupNumberStackPanel.SetBinding(UIElement.VisibilityProperty, groupeVisibilityBinding);

            // Both PROGRAMM bindings read the same value. ConverterParameter true drives the
            // screw-count panel and false drives the ID panel, each one-way.
            Binding programBinding = barcode.getGuiParameter("PROGRAMM").getBindingNumberValue();
            programBinding.ConverterParameter = true;
            programBinding.Converter = new ProgramNumberToVisibility();
            programBinding.Mode = BindingMode.OneWay;
            ScrewCountStackPanel.SetBinding(UIElement.VisibilityProperty, programBinding);

            Binding programBinding2 = barcode.getGuiParameter("PROGRAMM").getBindingNumberValue();
            programBinding2.ConverterParameter = false;
            programBinding2.Converter = new ProgramNumberToVisibility();
            programBinding2.Mode = BindingMode.OneWay;
            IDStackPanel.SetBinding(UIElement.VisibilityProperty, programBinding2);

            // The checkbox writes SCREWS back through ScrewsTonoticeIdChecked. The SCREWS
            // parameter itself is passed as the converter parameter, so the converter can read its
            // current value.
            Binding screwsToCheckBinding = barcode.getGuiParameter("SCREWS").getBindingNumberValue();
            screwsToCheckBinding.Converter = new ScrewsTonoticeIdChecked();
            screwsToCheckBinding.Mode = BindingMode.TwoWay;
            screwsToCheckBinding.ConverterParameter = barcode.getGuiParameter("SCREWS");
            NoticeIdCheckBox.SetBinding(ToggleButton.IsCheckedProperty, screwsToCheckBinding);

            // The text box shows BARCODE and CODE_LEN_ALL. The eval start and length are
            // OneWayToSource, so the converter can write them when the text changes, but their
            // changes do not reach the text. PropertyChanged pushes on every keystroke.
            MultiBinding barcodeBinding = new MultiBinding();
            barcodeBinding.Bindings.Add(barcode.getGuiParameter("BARCODE").getBindigTextValue());
            barcodeBinding.Bindings.Add(barcode.getGuiParameter("CODE_LEN_ALL").getBindingNumberValue());
            barcodeBinding.Bindings.Add(barcode.getGuiParameter("CODE_EVAL_START_POS").getBindingNumberValue());
            barcodeBinding.Bindings.Add(barcode.getGuiParameter("CODE_EVAL_LEN").getBindingNumberValue());
            List<ToolParameter> Lparams = new List<ToolParameter>();
            Lparams.Add(barcode.getGuiParameter("CODE_EVAL_START_POS"));
            Lparams.Add(barcode.getGuiParameter("CODE_EVAL_LEN"));

            // Passes the parameter objects themselves, not their values, to BarcodeParamsToText.
            barcodeBinding.ConverterParameter = Lparams;
            ((Binding)barcodeBinding.Bindings[0]).Mode = BindingMode.TwoWay;
            ((Binding)barcodeBinding.Bindings[1]).Mode = BindingMode.TwoWay;
            ((Binding)barcodeBinding.Bindings[2]).Mode = BindingMode.OneWayToSource;
            ((Binding)barcodeBinding.Bindings[3]).Mode = BindingMode.OneWayToSource;
            barcodeBinding.Converter = new BarcodeParamsToText();
            barcodeBinding.Mode = BindingMode.TwoWay;
            barcodeBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BarcodeTextBox.SetBinding(TextBox.TextProperty, barcodeBinding);

            // Places the start marker of the eval range from start position and length. The TwoWay
            // mode lets a dragged marker write back through StartPosToMousePos.
            MultiBinding startBarcodePartBinding = new MultiBinding();
            startBarcodePartBinding.Bindings.Add(barcode.getGuiParameter("CODE_EVAL_START_POS").getBindingNumberValue());
            startBarcodePartBinding.Bindings.Add(barcode.getGuiParameter("CODE_EVAL_LEN").getBindingNumberValue());
            ((Binding)startBarcodePartBinding.Bindings[0]).Mode = BindingMode.TwoWay;
            ((Binding)startBarcodePartBinding.Bindings[1]).Mode = BindingMode.TwoWay;
            startBarcodePartBinding.Mode = BindingMode.TwoWay;
            List<ToolParameter> Lparams1 = new List<ToolParameter>();
            Lparams1.Add(barcode.getGuiParameter("CODE_EVAL_START_POS"));
            Lparams1.Add(barcode.getGuiParameter("CODE_EVAL_LEN"));
            startBarcodePartBinding.ConverterParameter = Lparams1;
            startBarcodePartBinding.Converter = new StartPosToMousePos();
            startBarcodePartBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SliderCanvasStartEval.SetBinding(Canvas.LeftProperty, startBarcodePartBinding);

            

            // Same arrangement as the eval marker, applied to the display range.
            MultiBinding startDispPartBinding = new MultiBinding();
            startDispPartBinding.Bindings.Add(barcode.getGuiParameter("CODE_DISP_START_POS").getBindingNumberValue());
            startDispPartBinding.Bindings.Add(barcode.getGuiParameter("CODE_DISP_LEN").getBindingNumberValue());
            ((Binding)startDispPartBinding.Bindings[0]).Mode = BindingMode.TwoWay;
            ((Binding)startDispPartBinding.Bindings[1]).Mode = BindingMode.TwoWay;
            startDispPartBinding.Mode = BindingMode.TwoWay;
            List<ToolParameter> Lparams2 = new List<ToolParameter>();
            Lparams2.Add( barcode.getGuiParameter("CODE_DISP_START_POS"));
            Lparams2.Add(barcode.getGuiParameter("CODE_DISP_LEN"));
            startDispPartBinding.ConverterParameter = Lparams2;
            startDispPartBinding.Converter = new StartPosToMousePos();
            startDispPartBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SliderCanvasStartDisp.SetBinding(Canvas.LeftProperty, startDispPartBinding);

            // The end markers bind only to the length and receive the matching start parameter as
            // converter parameter, so a drag writes back a length relative to that start.
            Binding endEvalPartBinding = barcode.getGuiParameter("CODE_EVAL_LEN").getBindingNumberValue();
            endEvalPartBinding.Converter = new PosToMousePos();
            endEvalPartBinding.ConverterParameter = barcode.getGuiParameter("CODE_EVAL_START_POS");
            endEvalPartBinding.Mode = BindingMode.TwoWay;
            SliderCanvasEndEval.SetBinding(Canvas.LeftProperty, endEvalPartBinding);

            Binding endPartDispBinding = barcode.getGuiParameter("CODE_DISP_LEN").getBindingNumberValue();
            endPartDispBinding.Converter = new PosToMousePos();
            endPartDispBinding.ConverterParameter = barcode.getGuiParameter("CODE_DISP_START_POS");
            endPartDispBinding.Mode = BindingMode.TwoWay;
            SliderCanvasEndDisp.SetBinding(Canvas.LeftProperty, endPartDispBinding);

            // Rectangle widths use PosToMousePos with parameter 1 and the default mode; they only
            // follow the lengths.
            Binding evalPartWidthBinding = barcode.getGuiParameter("CODE_EVAL_LEN").getBindingNumberValue();
            evalPartWidthBinding.Converter = new PosToMousePos();
            evalPartWidthBinding.ConverterParameter = 1;
            EvalRectangle.SetBinding(Rectangle.WidthProperty, evalPartWidthBinding);

            Binding dispPartWidthBinding = barcode.getGuiParameter("CODE_DISP_LEN").getBindingNumberValue();
            dispPartWidthBinding.Converter = new PosToMousePos();
            dispPartWidthBinding.ConverterParameter = 1;
            DispRectangle.SetBinding(Rectangle.WidthProperty, dispPartWidthBinding);

            // Fills the program combo before binding its SelectedIndex, so the bound index already
            // has items to select.
            fillCombo(ref ProgramSelectionComboBox);

            // When compareFWVersion returns zero or less, the index maps straight to PROGRAMM.
            // Otherwise a converter also writes SCREWS from the chosen entry.
            if (tool.compareFWVersion(tool.newChartTGFWVersion) <= 0)
            {
                ProgramSelectionComboBox.SetBinding(Selector.SelectedIndexProperty, barcode.getGuiParameter("PROGRAMM").getBindingNumberValue());
            }
            else
            {
                MultiBinding mbind = new MultiBinding();
                mbind.Bindings.Add(barcode.getGuiParameter("PROGRAMM").getBindingNumberValue());
                mbind.Bindings.Add(barcode.getGuiParameter("SCREWS").getBindingNumberValue());
                mbind.Converter = new pogramIndexToAction();
                mbind.Mode = BindingMode.TwoWay;
                ((Binding)mbind.Bindings[0]).Mode = BindingMode.TwoWay;
                ((Binding)mbind.Bindings[1]).Mode = BindingMode.OneWayToSource;
                mbind.ConverterParameter = barcode.getGuiParameter("SCREWS");
                ProgramSelectionComboBox.SetBinding(Selector.SelectedIndexProperty, mbind);
            }

        }
        #endregion bindings

        #region Combobox Fill

        /// <summary>
        /// Adds 110 entries. Index 0 is a special entry, indexes 1 to 99 are programs and indexes
        /// 100 to 109 are chains 0 to 9. For example, chain 3 sits at index 103, which is the index
        /// SelectedIndex maps to.
        /// </summary>
        public void fillCombo(ref ComboBox combo)
        {
            for (int i = 0; i < 100; i++)
            {
                StackPanel panel = new StackPanel();
                panel.Orientation = Orientation.Horizontal;
                TextBlock txtB = new TextBlock();
                // Entry 0 uses its own label and has no number suffix. Program entries use the
                // program label followed by " i".
                if (i != 0) txtB.SetResourceReference(TextBlock.TextProperty, "Program_Element_Label_0");
                else txtB.SetResourceReference(TextBlock.TextProperty, "Barcode_Element_Label_12");
                panel.Children.Add(txtB);
                if (i != 0) panel.Children.Add(new TextBlock(new Run(" " + i.ToString())));


                ComboBoxItem cbi = new ComboBoxItem();
                cbi.Content = panel;
                if (i != 0)
                {
                    Binding b = tool.program_record[i].getBindingNumberValue();
                    b.Mode = BindingMode.OneWay;
                    // Program entries are shown and enabled from program_record[i], with the
                    // "PROGFLOW:i" structure as extra input to the converters.
                    b.ConverterParameter = ((DataStruct)tool.dataStructsHash["PROGFLOW:" + i.ToString()]);
                    b.Converter = new valueToVisibilityProgram();
                    cbi.SetBinding(Label.VisibilityProperty, b);

                    Binding b1 = tool.program_record[i].getBindingNumberValue();
                    b1.Mode = BindingMode.OneWay;
                    b1.ConverterParameter = ((DataStruct)tool.dataStructsHash["PROGFLOW:" + i.ToString()]);
                    b1.Converter = new valueToEnableProgram();
                    cbi.SetBinding(Label.IsEnabledProperty, b1);
                }
                else
                {
                    // Entry 0 depends on this slot's GROUPE instead of any program record, which
                    // is why fillCombo needs barcode set.
                    Binding b = barcode.getGuiParameter("GROUPE").getBindingNumberValue();
                    b.Mode = BindingMode.OneWay;
                    b.Converter = new valueToVisibilityScann();
                    cbi.SetBinding(Label.VisibilityProperty, b);

                    Binding b1 = barcode.getGuiParameter("GROUPE").getBindingNumberValue();
                    b1.Mode = BindingMode.OneWay;
                    b1.Converter = new valueToEnableScann();
                    cbi.SetBinding(Label.IsEnabledProperty, b1);
                }
                combo.Items.Add(cbi);
            }
            // Chain entries are labelled " 0" to " 9", and each is shown and enabled from
            // chain_record[i].
            for (int i = 0; i < 10; i++)
            {
                StackPanel panel = new StackPanel();
                panel.Orientation = Orientation.Horizontal;
                TextBlock txtB = new TextBlock();
                txtB.SetResourceReference(TextBlock.TextProperty, "Chain_Element_Label_0");
                panel.Children.Add(txtB);
                panel.Children.Add(new TextBlock(new Run(" " + i.ToString())));
                ComboBoxItem cbi = new ComboBoxItem();
                cbi.Content = panel;

                Binding b = tool.chain_record[i].getBindingNumberValue();
                b.Mode = BindingMode.OneWay;
                b.ConverterParameter = true;
                b.Converter = new valueToVisibility();
                cbi.SetBinding(Label.VisibilityProperty, b);

                Binding b1 = tool.chain_record[i].getBindingNumberValue();
                b1.Mode = BindingMode.OneWay;
                b1.Converter = new valueToEnable();
                cbi.SetBinding(Label.IsEnabledProperty, b1);

                combo.Items.Add(cbi);

            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Deletes the slot only after the dialog returns OK. Any other result leaves everything
        /// unchanged.
        /// </summary>
        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            Dialog deleteDialog = new Dialog(DIALOGTYPE.OK_ABBR, (String)App.mainWindow.FindResource("Dialog_Titel_1"), (String)App.mainWindow.FindResource("Dialog_Message_20a"));
            deleteDialog.Show();

            if (deleteDialog.Result == DIALOGRESULT.OK) {
                wrapPanel.Children.Remove(this);
                e.Handled = true;
                // The slot number comes from the structure's OPT_PROG_NUMBER, not tempNumber. When
                // it is 0 the table entry stays registered, but the record below is still cleared.
                if (barcode.getGuiParameter("OPT_PROG_NUMBER").numberValue != 0)
                {
                    tool.dataStructsHash.Remove("BARCODE:" + barcode.getGuiParameter("OPT_PROG_NUMBER").numberValue.ToString());
                }
                tool.barcode_record[barcode.getGuiParameter("OPT_PROG_NUMBER").numberValue].numberValue = 0;
            }
        }

        /// <summary>
        /// Turns this placeholder into a present slot and then appends the next placeholder card.
        /// </summary>
        private void addButton_Click(object sender, RoutedEventArgs e)
        {
            DataStruct datastruct = new DataStruct("BARCODE:" + tempNumber.ToString(), null);
            // New structures start as CHANGED, with SCANRECORD as parent and the version of
            // BARCODE:0. Both SCANRECORD and BARCODE:0 must exist in the table, or the casts and
            // the version read fail.
            datastruct.state = STATE.CHANGED;
            datastruct.parent = (DataStruct)tool.dataStructsHash["SCANRECORD"];
            datastruct.version = ((DataStruct)tool.dataStructsHash["BARCODE:0"]).version;
            
            // An existing structure under this key is replaced in the table by the new one, so
            // this control binds to the registered structure.
            tool.dataStructsHash["BARCODE:" + tempNumber.ToString()] = datastruct;
            barcode = datastruct;
            // Marks the slot as used before the free-slot search below, so the search skips this
            // slot.
            tool.barcode_record[tempNumber].numberValue = 1;
            barcodeIsPresent = true;
            setBindings();
            for (int i = 10; i < 100; i++)
            {
                ComboBoxItem cbi = new ComboBoxItem();
                cbi.Content = new Run(i.ToString());
                GroupComboBox.Items.Add(cbi);
            }
            for (int i = 1; i < 10; i++)
            {
                ComboBoxItem cbi = new ComboBoxItem();
                cbi.Content = new Run(" " + i.ToString());
                GroupNumberComboBox.Items.Add(cbi);
            }

            // Finds the lowest free slot from 1 to 99; slot 0 is never chosen. If all are used the
            // loop ends at 100 and no placeholder is added. For example, with slots 1 to 3 in use
            // the new card gets 4.
            byte unusedindex = 0;


            for (unusedindex = 1; unusedindex < 100; unusedindex++)
            {
                if (tool.barcode_record[unusedindex].numberValue == 0)
                {
                    break;
                }
            }

            if (unusedindex != 100)
            {
                Barcode barcode = new Barcode(tool, wrapPanel, unusedindex);
                wrapPanel.Children.Add(barcode);
                
            }


        }

        /// <summary>
        /// Capturing the mouse keeps move and up events coming to the marker canvas even when the
        /// pointer leaves it during a drag.
        /// </summary>
        private void sliderMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            isDragIn = true;
            ((Canvas)sender).CaptureMouse();
        }
        private void sliderMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            isDragIn = false;
            ((Canvas)sender).ReleaseMouseCapture();
        }
        
        /// <summary>
        /// Moves the dragged marker and lets its TwoWay Canvas.Left binding carry the new position
        /// back into the start or length parameter.
        /// </summary>
        private void sliderMouseMove(object sender, MouseEventArgs e)
        {
            if (isDragIn == false) return;

            Point oPoint = e.GetPosition(this.Eval);
            // Snaps to steps of 9.6 relative to Eval. The int cast truncates, so X = 30 gives 3
            // steps, or 28.8, and X = -5 gives 0.
            double temp = ((int)(oPoint.X / 9.6)) * 9.6;
            Canvas.SetLeft((Canvas)sender, temp);

            // Clearing and restoring the text makes Text change twice, so the PropertyChanged
            // multibinding pushes the current text through BarcodeParamsToText again with the new
            // range. Assigning the same value once would not register a change.
            string check = BarcodeTextBox.Text;

            BarcodeTextBox.Text = "";
            BarcodeTextBox.Text = check;
        }

        private void CommandExecuted(object sender, RoutedEventArgs e)
        {
            ExecutedRoutedEventArgs executedRound = e as ExecutedRoutedEventArgs;
            // Runs only for a Paste that the TextBox has already handled. It re-applies the pasted
            // text the same way as sliderMouseMove does.
            if (executedRound.Command == ApplicationCommands.Paste && e.Handled)
            {
                string check = BarcodeTextBox.Text;

                BarcodeTextBox.Text = "";
                BarcodeTextBox.Text = check;
            }
        }

        #endregion

        #region Context Menu
        /// <summary>
        /// Has no effect on a placeholder card, whose barcode is still null.
        /// </summary>
        private void DuplicateBarcodeMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (this.barcode != null)
            {
                int number = this.barcode.getGuiParameter("OPT_PROG_NUMBER").numberValue;
                // Removes the first card whose slot record is 0, which is the current placeholder.
                // Every child is cast to Barcode. The break is required because continuing to
                // enumerate after Remove would throw.
                foreach (Barcode existingbarcode in wrapPanel.Children)
                {
                    if (tool.barcode_record[existingbarcode.tempNumber].numberValue == 0)
                    {
                        wrapPanel.Children.Remove(existingbarcode);
                        break;
                    }
                }
                // Get a free index and add 
                byte unusedindex = 0;

            
                // As in the add handler, the search here starts at 1.
                for (unusedindex = 1; unusedindex < 100; unusedindex++)
                {
                    if (tool.barcode_record[unusedindex].numberValue == 0)
                        break;
                }

                // Uses the same search as the add handler; with no free slot from 1 to 99, nothing
                // is duplicated.
                if (unusedindex != 100)
                {
                    // Inside this block the local barcode is the new card, which hides the field.
                    // this.barcode is the source structure.
                    Barcode barcode = new Barcode(tool, wrapPanel, unusedindex);
                    wrapPanel.Children.Add(barcode);
                    // The new card starts absent because its record is 0. Calling its add handler
                    // makes it present, registers its structure and appends a new placeholder for
                    // the next free slot.
                    barcode.addButton_Click(null, null);

                    // Copies every GUI parameter by its invariant-culture text except
                    // OPT_PROG_NUMBER, so the copy keeps its own slot number.
                    foreach (DictionaryEntry param in this.barcode.GuiParameterHash)
                    {
                        ToolParameter tp = ((ToolParameter)param.Value);
                        if (tp.name != "OPT_PROG_NUMBER")
                        {
                            barcode.barcode.getGuiParameter(tp.name).InvariantCultureTextValue = tp.InvariantCultureTextValue;
                            
                        }

                        // MEMO is overwritten after the copy with the duplicate label plus the
                        // source number. For example, a source with number 4 gets the label text
                        // followed by "4".
                        if (tp.name == "MEMO")
                        {
                            barcode.barcode.getGuiParameter(tp.name).InvariantCultureTextValue = (string)App.mainWindow.FindResource("Barcode_Element_Duplicate") + number.ToString();
                        }
                    }
                }
            }
        }
        #endregion
    }
}
