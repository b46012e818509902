/*
 * Edits one barcode record of a tool in a WPF card. The record is a DataStruct stored under the
 * key "BARCODE:<n>" in the tool's dataStructsHash, and slot n is flagged in tool.barcode_record,
 * where 1 marks a used slot and 0 a free one. The numbered constructor either loads or creates
 * that struct and wires it up through setBindings, or shows an empty card with an add button.
 * setBindings ties the card's text boxes, combo boxes, marker canvases and rectangles to the
 * struct's GUI parameters through value converters. Cards share one WrapPanel, and the close, add
 * and duplicate handlers add or remove sibling cards there while keeping barcode_record in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Data;
using toolmanager.Parameter;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace toolmanager.Frontend.CustomControls
{
    /// <summary>
    /// Interaction logic for BarcodeEnhanced.xaml
    /// </summary>
    public partial class BarcodeEnhanced : UserControl
    {
        /// <summary>
        /// The panel that holds this card and its sibling cards. Close, add and duplicate all
        /// insert or remove cards in it.
        /// </summary>
        public WrapPanel wrapPanel { get; set; }
        /// <summary>
        /// Slot number of this card, used to build the "BARCODE:&lt;n&gt;" key and to index
        /// barcode_record. Only the three-argument constructor sets it, so it stays 0 when the
        /// other constructors are used.
        /// </summary>
        public byte tempNumber { get; set; }

        /// <summary>
        /// Owner of the hash of data structs and of the barcode, program and chain record arrays
        /// that this card reads and writes.
        /// </summary>
        Tool tool;

        private bool _present;
        /// <summary>
        /// Switches the card between its filled and empty look. True enables the main button and
        /// the text grid, shows close, hides add, and gives Eval an opaque mask. False does the
        /// reverse and uses a mask with alpha 0, which hides Eval's content. It changes no data.
        /// </summary>
        public bool barcodeIsPresent
        {
            get
            {
                return _present;
            }
            set
            {
                this._present = value;
                if (value)
                {
                    this.mainButton.IsEnabled = true;
                    this.closeButton.Visibility = Visibility.Visible;
                    this.addButton.Visibility = Visibility.Hidden;
                    this.TextGrid.IsEnabled = true;
                    // Alpha 255 lets the Eval canvas draw at full opacity.
                    Eval.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                }
                else
                {
                    this.mainButton.IsEnabled = false;
                    this.closeButton.Visibility = Visibility.Hidden;
                    this.addButton.Visibility = Visibility.Visible;
                    this.TextGrid.IsEnabled = false;
                    // Alpha 0 masks the whole Eval canvas out.
                    Eval.OpacityMask = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                }
            }
        }

        /// <summary>
        /// Registers a dependency property "mouseIsOver" of type Visibility, defaulting to
        /// Collapsed. It has no CLR wrapper in this class.
        /// </summary>
        public static readonly DependencyProperty mouseIsOverProperty =
                DependencyProperty.Register("mouseIsOver", typeof(Visibility), typeof(BarcodeEnhanced),
                new PropertyMetadata(Visibility.Collapsed));
        /// <summary>
        /// The barcode's data struct. It is null until the numbered constructor finds a used slot
        /// or addButton_Click creates one, and setBindings and the handlers dereference it.
        /// </summary>
        DataStruct barcode;
        /// <summary>
        /// Keeps the literal barcode text while the wildcard check box shows asterisks, so
        /// unchecking can put the text back.
        /// </summary>
        string BarcodeTemp;
        int GroupOld;

        /// <summary>
        /// Reads the dialog's Result after Show, and only on OK removes the card, the hash entry
        /// and the slot flag. The slot comes from OPT_PROG_NUMBER, not from tempNumber. Example:
        /// with OPT_PROG_NUMBER 5, the hash loses "BARCODE:5" and barcode_record[5] becomes 0. With
        /// 0, the hash removal is skipped but barcode_record[0] is still reset.
        /// </summary>
        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            Dialog d = new Dialog(DIALOGTYPE.OK_ABBR,
                (string)App.mainWindow.FindResource("Dialog_Titel_1"),
                (string)App.mainWindow.FindResource("Dialog_Message_20a"));
                    d.Show();
                    if (d.Result == DIALOGRESULT.OK)
            {
                this.wrapPanel.Children.Remove(this);
                // Marks the routed click as handled so it stops bubbling to parent elements.
                e.Handled = true;

                if (barcode.getGuiParameter("OPT_PROG_NUMBER").numberValue != 0)
                {
                    tool.dataStructsHash.Remove("BARCODE:" + barcode.getGuiParameter("OPT_PROG_NUMBER").numberValue.ToString());
                }
                tool.barcode_record[barcode.getGuiParameter("OPT_PROG_NUMBER").numberValue].numberValue = 0;
            }
        }

        private bool isDragIn { get; set; }

        /// <summary>
        /// Registers the handler with handledEventsToo set to true. This lets CommandExecuted see a
        /// Paste that the text box has already handled itself.
        /// </summary>
        public BarcodeEnhanced()
        {
            InitializeComponent();

            BarcodeTextBox.AddHandler(CommandManager.ExecutedEvent, new RoutedEventHandler(CommandExecuted), true);
        }
        /// <summary>
        /// Stores the tool and the panel only. No struct is loaded and no bindings are set, so
        /// barcode stays null and tempNumber stays 0.
        /// </summary>
        public BarcodeEnhanced(Tool tool,WrapPanel wrapPanel)
            : this()
        {
            this.tool =tool;
            this.wrapPanel = wrapPanel;
        }
        /// <summary>
        /// Builds the card for one slot. If barcode_record[number] is exactly 1, it fetches or
        /// creates the struct, marks the card present, pads the stored text, binds everything and
        /// fills the two group combos. Any other record value takes the empty-card path.
        /// </summary>
        public BarcodeEnhanced(Tool tool,WrapPanel wrapPanel,byte number) : this()
        {
            this.tool = tool;
            this.wrapPanel = wrapPanel;
            this.tempNumber = number;
            if (this.tool.barcode_record[number].numberValue == 1)
            {
                // Holding the hash's SyncRoot keeps the lookup and the Add in one step for any
                // other code that locks the same root.
                lock (tool.dataStructsHash.SyncRoot)
                {
                    // A null from the indexer selects the create branch, which inserts a new
                    // struct so later cards and handlers find it.
                    if (tool.dataStructsHash["BARCODE:" + number.ToString()] != null)
                    {
                        barcode = (DataStruct)tool.dataStructsHash["BARCODE:" + number.ToString()];
                    }
                    else
                    {
                        barcode = new DataStruct("BARCODE:" + number.ToString(), null);
                        tool.dataStructsHash.Add("BARCODE:" + number.ToString(), barcode);
                    }
                }
                barcodeIsPresent = true;
                // When the stored text length differs from CODE_LEN_ALL, the text is padded with
                // '~'. First CODE_EVAL_START_POS tildes go on the left, then tildes go on the
                // right up to CODE_LEN_ALL. Example: "AB", start 2, length 6 gives "~~AB" and then
                // "~~AB~~". PadRight leaves text that is already longer than CODE_LEN_ALL
                // unchanged.
                if (barcode.getGuiParameter("BARCODE").textValue.Length != barcode.getGuiParameter("CODE_LEN_ALL").numberValue)
                {
                    string BarcodeTemp = barcode.getGuiParameter("BARCODE").textValue;
                    int BarcodeStringStartPos = barcode.getGuiParameter("CODE_EVAL_START_POS").numberValue;
                    int BarcodeStringLen = barcode.getGuiParameter("CODE_LEN_ALL").numberValue;

                    BarcodeTemp = BarcodeTemp.PadLeft(BarcodeTemp.Length + BarcodeStringStartPos, '~');
                    BarcodeTemp = BarcodeTemp.PadRight(BarcodeStringLen, '~');
                    barcode.getGuiParameter("BARCODE").textValue = BarcodeTemp;
                }
                // Binding runs after the padding, so the barcode box first shows the padded text.
                setBindings();
                // The group combo gets items "10" to "99", 90 in all, so index 0 shows 10. Its
                // SelectedIndex maps to GROUPE through valueToMinusOneValue.
                for (int i = 10; i <100; i++)
                {
                    ComboBoxItem cbi = new ComboBoxItem();
                    cbi.Content = new Run(i.ToString());
                    this.GroupComboBox.Items.Add(cbi);
                }
                // The group-sequence combo lists " 1" to " 9". Its SelectedIndex is bound straight
                // to GROUPE_SEQ.
                for (int i = 1; i < 10; i++)
                {
                    ComboBoxItem cbi = new ComboBoxItem();
                    cbi.Content = new Run(" "+ i.ToString());
                    this.GroupNumberComboBox.Items.Add(cbi);
                }
            }
            else
            {
                barcodeIsPresent = false;
                // No binding exists on this path, so the label shows the slot number as plain
                // text.
                ElementNumberField.Text = this.tempNumber.ToString();
            }
            // IXLELIN tools replace the screw-count label and tooltip with their own resource keys.
            // DynamicResource-style references are used, so a language switch still updates them.
            if (tool.toolType == TOOL_TYPE.IXLELIN)
            {
                this.ScrewCountTextBlock.SetResourceReference(TextBlock.TextProperty, "Program_Element_label_3_IXLELIN");
                this.ScrewsSetTextBox.SetResourceReference(ToolTipProperty, "Barcode_Element_ToolTip_4_IXLELIN");
            }
        }

        /// <summary>
        /// Wires every control to a GUI parameter of barcode, so barcode must be set first. Each
        /// binding gets its own converter, parameter and mode before SetBinding. Calling this a
        /// second time adds another full set of items to ProgramSelectionComboBox, because
        /// fillCombo only appends.
        /// </summary>
        public void setBindings()
        {
            ElementNameField.SetBinding(TextBox.TextProperty, barcode.getGuiParameter("MEMO").getBindigTextValue());
            ElementNumberField.SetBinding(TextBlock.TextProperty, barcode.getGuiParameter("OPT_PROG_NUMBER").getBindingNumberValue());

            BarcodeLenAllTextBox.SetBinding(TextBox.TextProperty, barcode.getGuiParameter("CODE_LEN_ALL").getBindingNumberValue());
            BarcodePartStartTextBox.SetBinding(TextBox.TextProperty, barcode.getGuiParameter("CODE_EVAL_START_POS").getBindingNumberValue());
            BarcodePartLenTextBox.SetBinding(TextBox.TextProperty, barcode.getGuiParameter("CODE_EVAL_LEN").getBindingNumberValue());
            BarcodePartStartTextBox1.SetBinding(TextBox.TextProperty, barcode.getGuiParameter("CODE_EVAL_START_POS1").getBindingNumberValue());
            BarcodePartLenTextBox1.SetBinding(TextBox.TextProperty, barcode.getGuiParameter("CODE_EVAL_LEN1").getBindingNumberValue());
            BarcodePartStartTextBox2.SetBinding(TextBox.TextProperty, barcode.getGuiParameter("CODE_EVAL_START_POS2").getBindingNumberValue());
            BarcodePartLenTextBox2.SetBinding(TextBox.TextProperty, barcode.getGuiParameter("CODE_EVAL_LEN2").getBindingNumberValue());
            BarcodeDispStartTextBox.SetBinding(TextBox.TextProperty, barcode.getGuiParameter("CODE_DISP_START_POS").getBindingNumberValue());
            BarcodeDispLenTextBox.SetBinding(TextBox.TextProperty, barcode.getGuiParameter("CODE_DISP_LEN").getBindingNumberValue());

            this.ScrewsSetTextBox.SetBinding(TextBox.TextProperty, barcode.getGuiParameter("SCREWS").getBindingNumberValue());

            // GROUPE drives many views: the group combo, the sequence panel, the wildcard check
            // box, Eval, the barcode box's enabled state and the wildcard length controls.
            Binding BarcodeGroupBinding = barcode.getGuiParameter("GROUPE").getBindingNumberValue();
            BarcodeGroupBinding.Converter = new valueToMinusOneValue();
            this.GroupComboBox.SetBinding(ComboBox.SelectedIndexProperty, BarcodeGroupBinding);
            this.GroupNumberComboBox.SetBinding(ComboBox.SelectedIndexProperty, barcode.getGuiParameter("GROUPE_SEQ").getBindingNumberValue());

            Binding GroupNumberBinding = barcode.getGuiParameter("GROUPE").getBindingNumberValue();
            GroupNumberBinding.Converter = new valueToVisibility();
            GroupNumberBinding.Mode = BindingMode.OneWay;
            this.GroupNumberStackPanel.SetBinding(Control.VisibilityProperty, GroupNumberBinding);

            // The screw-count panel is shown from PROGRAMM alone, with true as the converter
            // parameter.
            Binding ScrewCountBinding = barcode.getGuiParameter("PROGRAMM").getBindingNumberValue();
            ScrewCountBinding.ConverterParameter = true;
            ScrewCountBinding.Converter = new ProgramNumberToVisibility();
            ScrewCountBinding.Mode = BindingMode.OneWay;
            this.ScrewCountStackPanel.SetBinding(Control.VisibilityProperty, ScrewCountBinding);

            // The ID panel's visibility depends on both PROGRAMM and GROUPE, with false as the
            // converter parameter.
            MultiBinding IDBinding = new MultiBinding();
            IDBinding.ConverterParameter = false;
            IDBinding.Bindings.Add(barcode.getGuiParameter("PROGRAMM").getBindingNumberValue());
            IDBinding.Bindings.Add(barcode.getGuiParameter("GROUPE").getBindingNumberValue());
            IDBinding.Converter = new ProgramNumberToVisibility2();
            this.IDStackPanel.SetBinding(Control.VisibilityProperty, IDBinding);

            // The check box and the NoticeId combo both bind two-way to SCREWS and get the SCREWS
            // parameter itself as converter parameter. Their edits therefore land in the same
            // value that the screws text box shows.
            Binding NoticeIdBinding = barcode.getGuiParameter("SCREWS").getBindingNumberValue();
            NoticeIdBinding.Converter = new ScrewsTonoticeIdChecked();
            NoticeIdBinding.Mode = BindingMode.TwoWay;
            NoticeIdBinding.ConverterParameter = barcode.getGuiParameter("SCREWS");
            this.NoticeIdCheckBox.SetBinding(ToggleButton.IsCheckedProperty, NoticeIdBinding);

            Binding NoticeIdComboBinding = barcode.getGuiParameter("SCREWS").getBindingNumberValue();
            NoticeIdComboBinding.Converter = new ScrewsTonoticeIdCheckedNew();
            NoticeIdComboBinding.Mode = BindingMode.TwoWay;
            NoticeIdComboBinding.ConverterParameter = barcode.getGuiParameter("SCREWS");
            this.NoticeIdComboBox.SetBinding(Selector.SelectedIndexProperty, NoticeIdComboBinding);


            // The group panel is shown from PROGRAMM, SCREWS and GROUPE together.
            MultiBinding GroupBinding = new MultiBinding();
            GroupBinding.Bindings.Add(barcode.getGuiParameter("PROGRAMM").getBindingNumberValue());
            GroupBinding.Bindings.Add(barcode.getGuiParameter("SCREWS").getBindingNumberValue());
            GroupBinding.Bindings.Add(barcode.getGuiParameter("GROUPE").getBindingNumberValue());
            GroupBinding.Converter = new GroupVisibiltyConverter();
            this.GroupStackPanel.SetBinding(Control.VisibilityProperty, GroupBinding);

            // This binding is one-way, so the check box only reflects GROUPE.
            // CheckBoxBarcodeWildcard_Click is the code that writes GROUPE.
            Binding GruppenBinding = barcode.getGuiParameter("GROUPE").getBindingNumberValue();
            GruppenBinding.Converter = new ValueToCheckedConverter();
            GruppenBinding.ConverterParameter = barcode.getGuiParameter("GROUPE");
            GruppenBinding.Mode = BindingMode.OneWay;
            this.CheckBoxBarcodeWildcard.SetBinding(ToggleButton.IsCheckedProperty, GruppenBinding);

            // One-way from CODE_LEN_ALL. Typing in the length box does not reach the struct;
            // ButtonWildcardLengthOK_Click reads the box instead.
            Binding LengthBinding = barcode.getGuiParameter("CODE_LEN_ALL").getBindingNumberValue();
            LengthBinding.Converter = new LengthToTextConverter();
            LengthBinding.ConverterParameter = barcode.getGuiParameter("CODE_LEN_ALL");
            LengthBinding.Mode = BindingMode.OneWay;

            TextBoxWildcardLength.SetBinding(TextBox.TextProperty, LengthBinding);

            Binding VisibilityBinding = barcode.getGuiParameter("GROUPE").getBindingNumberValue();
            VisibilityBinding.Converter = new checkedToVisibilityConverterInv();
            VisibilityBinding.Mode = BindingMode.OneWay;
            Eval.SetBinding(Canvas.VisibilityProperty, VisibilityBinding);

            Binding BarcodeTextBoxEnabledBinding = barcode.getGuiParameter("GROUPE").getBindingNumberValue();
            BarcodeTextBoxEnabledBinding.Converter = new ValueToEnabledConverter();
            this.BarcodeTextBox.SetBinding(TextBox.IsEnabledProperty, BarcodeTextBoxEnabledBinding);

            // WPF lets one Binding serve several targets, so the OK button, the length box and its
            // label all follow GROUPE through the same converter.
            Binding ButtonWildcardLengthOKVisibilityBinding = barcode.getGuiParameter("GROUPE").getBindingNumberValue();
            ButtonWildcardLengthOKVisibilityBinding.Converter = new checkedToVisibilityConverter();

            this.ButtonWildcardLengthOK.SetBinding(TextBox.VisibilityProperty, ButtonWildcardLengthOKVisibilityBinding);
            this.TextBoxWildcardLength.SetBinding(TextBox.VisibilityProperty, ButtonWildcardLengthOKVisibilityBinding);
            this.TextBlockWildcardLength.SetBinding(TextBox.VisibilityProperty, ButtonWildcardLengthOKVisibilityBinding);


            // The barcode text is computed from BARCODE and CODE_LEN_ALL, with the eval start and
            // length passed as a list. With two-way inner bindings and the PropertyChanged
            // trigger, each keystroke goes back through the converter to the parameters.
            MultiBinding BinBarcode = new MultiBinding();
            BinBarcode.Bindings.Add((barcode.getGuiParameter("BARCODE").getBindigTextValue()));
            BinBarcode.Bindings.Add((barcode.getGuiParameter("CODE_LEN_ALL").getBindingNumberValue()));
            List<ToolParameter> BarcodePara = new List<ToolParameter>();
            BarcodePara.Add(barcode.getGuiParameter("CODE_EVAL_START_POS"));
            BarcodePara.Add(barcode.getGuiParameter("CODE_EVAL_LEN"));
            BinBarcode.ConverterParameter = BarcodePara;
            ((Binding)BinBarcode.Bindings[0]).Mode = BindingMode.TwoWay;
            ((Binding)BinBarcode.Bindings[1]).Mode = BindingMode.TwoWay;
            BinBarcode.Converter = new BarcodeParamsToTextEnhanced();
            BinBarcode.Mode = BindingMode.TwoWay;
            BinBarcode.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.BarcodeTextBox.SetBinding(TextBox.TextProperty, BinBarcode);

            //Eval-Part Startpos
            MultiBinding binSlider = new MultiBinding();
            // The part 0 start marker's Canvas.Left comes from its start and length. Because the
            // binding is two-way, a Canvas.Left set by dragging is converted back into those
            // parameters.
            binSlider.Bindings.Add((barcode.getGuiParameter("CODE_EVAL_START_POS").getBindingNumberValue()));
            binSlider.Bindings.Add((barcode.getGuiParameter("CODE_EVAL_LEN").getBindingNumberValue()));
            ((Binding)binSlider.Bindings[0]).Mode = BindingMode.TwoWay;
            ((Binding)binSlider.Bindings[1]).Mode = BindingMode.TwoWay;
            binSlider.Mode = BindingMode.TwoWay;

            // The converter parameter lists this part's start first and its length second, the
            // same order as the inner bindings.
            List<ToolParameter> paramList = new List<ToolParameter>();
            paramList.Add(barcode.getGuiParameter("CODE_EVAL_START_POS"));
            paramList.Add(barcode.getGuiParameter("CODE_EVAL_LEN"));

            binSlider.ConverterParameter = paramList;
            binSlider.Converter = new StartPosToMousePos();
            binSlider.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SliderCanvasStartEval.SetBinding(Canvas.LeftProperty, binSlider);

            //Eval-Part 0 End Pos
            Binding binSlider2 = barcode.getGuiParameter("CODE_EVAL_LEN").getBindingNumberValue();
            // The part 0 end marker is bound to CODE_EVAL_LEN alone. It gets this part's start and
            // part 1's start as parameters.
            List<ToolParameter> paramList2 = new List<ToolParameter>();
            paramList2.Add(barcode.getGuiParameter("CODE_EVAL_START_POS"));
            paramList2.Add(barcode.getGuiParameter("CODE_EVAL_START_POS1"));
            binSlider2.ConverterParameter = paramList2;
            binSlider2.Converter = new PosToMousePosEnhanced();
            binSlider2.Mode = BindingMode.TwoWay;
            this.SliderCanvasEndEval.SetBinding(Canvas.LeftProperty, binSlider2);
            
            //Eval-Part 0 Länge
            Binding binSlider3 = barcode.getGuiParameter("CODE_EVAL_LEN").getBindingNumberValue();
            // The highlight width follows the length through the same converter class, with no
            // parameter and the binding's default mode.
            binSlider3.Converter = new PosToMousePosEnhanced();
            this.EvalRectangle.SetBinding(Rectangle.WidthProperty, binSlider3);

            //Eval-Part 1 Startpos
            MultiBinding binSlider4 = new MultiBinding();
            binSlider4.Bindings.Add((barcode.getGuiParameter("CODE_EVAL_START_POS1").getBindingNumberValue()));
            binSlider4.Bindings.Add((barcode.getGuiParameter("CODE_EVAL_LEN1").getBindingNumberValue()));
            ((Binding)binSlider4.Bindings[0]).Mode = BindingMode.TwoWay;
            ((Binding)binSlider4.Bindings[1]).Mode = BindingMode.TwoWay;
            binSlider4.Mode = BindingMode.TwoWay;

            // For part 1, the list carries this part's start and length followed by part 0's start
            // and length, so the converter also receives the preceding range.
            List<ToolParameter> paramList4 = new List<ToolParameter>();
            paramList4.Add(barcode.getGuiParameter("CODE_EVAL_START_POS1"));
            paramList4.Add(barcode.getGuiParameter("CODE_EVAL_LEN1"));
            paramList4.Add(barcode.getGuiParameter("CODE_EVAL_START_POS"));
            paramList4.Add(barcode.getGuiParameter("CODE_EVAL_LEN"));

            binSlider4.ConverterParameter = paramList4;
            binSlider4.Converter = new StartPosToMousePos();
            binSlider4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SliderCanvasStartEval1.SetBinding(Canvas.LeftProperty, binSlider4);

            //Eval-Part 1 End Pos
            Binding binSlider5 = barcode.getGuiParameter("CODE_EVAL_LEN1").getBindingNumberValue();
            // The part 1 end marker gets part 1's start and part 2's start as parameters,
            // mirroring part 0's end marker.
            List<ToolParameter> paramList5 = new List<ToolParameter>();
            paramList5.Add(barcode.getGuiParameter("CODE_EVAL_START_POS1"));
            paramList5.Add(barcode.getGuiParameter("CODE_EVAL_START_POS2"));
            binSlider5.ConverterParameter = paramList5;
            binSlider5.Converter = new PosToMousePosEnhanced();
            binSlider5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binSlider5.Mode = BindingMode.TwoWay;
            this.SliderCanvasEndEval1.SetBinding(Canvas.LeftProperty, binSlider5);

            //Eval-Part 1 Länge

            Binding binSlider6 = barcode.getGuiParameter("CODE_EVAL_LEN1").getBindingNumberValue();
            binSlider6.Converter = new PosToMousePosEnhanced();
            this.EvalRectangle1.SetBinding(Rectangle.WidthProperty, binSlider6);

            //görenebilirlik
            //displayEvalPart1

            Binding bindDisplayPart1 = barcode.getGuiParameter("CODE_EVAL_LEN").getBindingNumberValue();
            // Both part 1 markers share one binding driven by part 0's length. Its parameters are
            // part 0's start, part 1's start and part 1's length.
            List<ToolParameter> para3 = new List<ToolParameter>();
            para3.Add(barcode.getGuiParameter("CODE_EVAL_START_POS"));
            para3.Add(barcode.getGuiParameter("CODE_EVAL_START_POS1"));
            para3.Add(barcode.getGuiParameter("CODE_EVAL_LEN1"));
            bindDisplayPart1.ConverterParameter = para3;
            bindDisplayPart1.Converter = new AntecessorLenthToVisibility();
            bindDisplayPart1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            this.SliderCanvasStartEval1.SetBinding(Canvas.VisibilityProperty, bindDisplayPart1);
            this.SliderCanvasEndEval1.SetBinding(Canvas.VisibilityProperty, bindDisplayPart1);

            //Eval-Part 2 Startpos
            MultiBinding binSlider7 = new MultiBinding();
            binSlider7.Bindings.Add((barcode.getGuiParameter("CODE_EVAL_START_POS2").getBindingNumberValue()));
            binSlider7.Bindings.Add((barcode.getGuiParameter("CODE_EVAL_LEN2").getBindingNumberValue()));
            ((Binding)binSlider7.Bindings[0]).Mode = BindingMode.TwoWay;
            ((Binding)binSlider7.Bindings[1]).Mode = BindingMode.TwoWay;
            binSlider7.Mode = BindingMode.TwoWay;

            // Same pattern for part 2, with part 1's start and length appended as the preceding
            // range.
            List<ToolParameter> paramList7 = new List<ToolParameter>();
            paramList7.Add(barcode.getGuiParameter("CODE_EVAL_START_POS2"));
            paramList7.Add(barcode.getGuiParameter("CODE_EVAL_LEN2"));
            paramList7.Add(barcode.getGuiParameter("CODE_EVAL_START_POS1"));
            paramList7.Add(barcode.getGuiParameter("CODE_EVAL_LEN1"));

            binSlider7.ConverterParameter = paramList7;
            binSlider7.Converter = new StartPosToMousePos();
            binSlider7.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SliderCanvasStartEval2.SetBinding(Canvas.LeftProperty, binSlider7);

            //Eval-Part 2 End Pos
            Binding binSlider8 = barcode.getGuiParameter("CODE_EVAL_LEN2").getBindingNumberValue();

            // The part 2 end list holds only part 2's own start, since no later part follows it.
            List<ToolParameter> paramList9 = new List<ToolParameter>();
            paramList9.Add(barcode.getGuiParameter("CODE_EVAL_START_POS2"));
            binSlider8.ConverterParameter = paramList9;
            binSlider8.Converter = new PosToMousePosEnhanced();
            binSlider8.Mode = BindingMode.TwoWay;
            this.SliderCanvasEndEval2.SetBinding(Canvas.LeftProperty, binSlider8);

            //Eval-Part 2 Länge
            Binding binSlider9 = barcode.getGuiParameter("CODE_EVAL_LEN2").getBindingNumberValue();
            binSlider9.Converter = new PosToMousePosEnhanced();
            this.EvalRectangle2.SetBinding(Rectangle.WidthProperty, binSlider9);

            //görenebilirlik
            //displayEvalPart2

            Binding bindDisplayPart2 = barcode.getGuiParameter("CODE_EVAL_LEN1").getBindingNumberValue();
            // The visibility of the part 2 markers hinges on part 1's length, in the same way part
            // 1's hinges on part 0's.
            List<ToolParameter> para4 = new List<ToolParameter>();
            para4.Add(barcode.getGuiParameter("CODE_EVAL_START_POS1"));
            para4.Add(barcode.getGuiParameter("CODE_EVAL_START_POS2"));
            para4.Add(barcode.getGuiParameter("CODE_EVAL_LEN2"));
            bindDisplayPart2.ConverterParameter = para4;
            bindDisplayPart2.Converter = new AntecessorLenthToVisibility();

            this.SliderCanvasStartEval2.SetBinding(Canvas.VisibilityProperty, bindDisplayPart2);
            this.SliderCanvasEndEval2.SetBinding(Canvas.VisibilityProperty, bindDisplayPart2);

            //Disp-Part
            MultiBinding binSlider14 = new MultiBinding();
            // The display range uses the same start-marker, end-marker and rectangle scheme on its
            // own two parameters, independent of the eval parts.
            binSlider14.Bindings.Add((barcode.getGuiParameter("CODE_DISP_START_POS").getBindingNumberValue()));
            binSlider14.Bindings.Add((barcode.getGuiParameter("CODE_DISP_LEN").getBindingNumberValue()));
            ((Binding)binSlider14.Bindings[0]).Mode = BindingMode.TwoWay;
            ((Binding)binSlider14.Bindings[1]).Mode = BindingMode.TwoWay;
            binSlider14.Mode = BindingMode.TwoWay;

            List<ToolParameter> paramList14 = new List<ToolParameter>();
            paramList14.Add(barcode.getGuiParameter("CODE_DISP_START_POS"));
            paramList14.Add(barcode.getGuiParameter("CODE_DISP_LEN"));

            binSlider14.ConverterParameter = paramList14;
            binSlider14.Converter = new StartPosToMousePos();
            binSlider14.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SliderCanvasStartDisp.SetBinding(Canvas.LeftProperty, binSlider14);

            //Disp-Part End Pos
            Binding binSlider15 = barcode.getGuiParameter("CODE_DISP_LEN").getBindingNumberValue();
            List<ToolParameter> paramList15 = new List<ToolParameter>();
            paramList15.Add(barcode.getGuiParameter("CODE_DISP_START_POS"));
            binSlider15.ConverterParameter = paramList15;
            binSlider15.Converter = new PosToMousePosEnhanced();
            binSlider15.Mode = BindingMode.TwoWay;
            this.SliderCanvasEndDisp.SetBinding(Canvas.LeftProperty, binSlider15);

            //Disp-Part Länge
            Binding binSlider16 = barcode.getGuiParameter("CODE_DISP_LEN").getBindingNumberValue();
            binSlider16.Converter = new PosToMousePosEnhanced();
            this.DispRectangle.SetBinding(Rectangle.WidthProperty, binSlider16);


            // The combo is filled before binding so that SelectedIndex lands on real items. Index
            // 0 is the scan entry, 1 to 99 are programs 1 to 99, and 100 to 109 are chains 0 to 9.
            this.fillCombo(ref this.ProgramSelectionComboBox);
            // A compareFWVersion result of 0 or less binds the index straight to PROGRAMM.
            // Otherwise pogramIndexToAction converts between the index and PROGRAMM, and also
            // writes SCREWS one way to its source.
            if (tool.compareFWVersion(tool.newChartTGFWVersion) <= 0)
            {
                this.ProgramSelectionComboBox.SetBinding(Selector.SelectedIndexProperty, barcode.getGuiParameter("PROGRAMM").getBindingNumberValue());
            }
            else
            {
                MultiBinding prgIndexBinding = new MultiBinding();
                prgIndexBinding.Bindings.Add((barcode.getGuiParameter("PROGRAMM").getBindingNumberValue()));
                prgIndexBinding.Bindings.Add(barcode.getGuiParameter("SCREWS").getBindingNumberValue());
                prgIndexBinding.Converter = new pogramIndexToAction();
                prgIndexBinding.Mode = BindingMode.TwoWay;
                ((Binding)prgIndexBinding.Bindings[0]).Mode = BindingMode.TwoWay;
                ((Binding)prgIndexBinding.Bindings[1]).Mode = BindingMode.OneWayToSource;
                prgIndexBinding.ConverterParameter = barcode.getGuiParameter("SCREWS");
                ProgramSelectionComboBox.SetBinding(Selector.SelectedIndexProperty, prgIndexBinding);
            }
        }

        /// <summary>
        /// Appends 110 items to the combo. Item 0 is labelled by the Barcode_Element_Label_12
        /// resource, and its visibility and enabled state follow GROUPE. Items 1 to 99 show the
        /// program label plus the number, and follow program_record[i], with the "PROGFLOW:i"
        /// struct as converter parameter.
        /// </summary>
        public void fillCombo(ref ComboBox combo)
        {
            for (int i = 0; i < 100; i++)
            {
                StackPanel s = new StackPanel();
                s.Orientation = Orientation.Horizontal;
                TextBlock tb = new TextBlock();
                // Resource references rather than fixed text let the labels update when the
                // resources change.
                if (i != 0)
                    tb.SetResourceReference(TextBlock.TextProperty, "Program_Element_Label_0");
                else
                    tb.SetResourceReference(TextBlock.TextProperty, "Barcode_Element_Label_12");

                s.Children.Add(tb);
                if (i != 0)
                    s.Children.Add(new TextBlock(new Run(" " + i.ToString())));

                ComboBoxItem ci = new ComboBoxItem();
                ci.Content = s;
                if (i != 0)
                {
                    Binding valBinding = tool.program_record[i].getBindingNumberValue();
                    valBinding.Mode = BindingMode.OneWay;
                    valBinding.ConverterParameter = (DataStruct)tool.dataStructsHash["PROGFLOW:" + i.ToString()];
                    valBinding.Converter = new valueToVisibilityProgram();
                    ci.SetBinding(Control.VisibilityProperty, valBinding);
                    Binding enbBinding = tool.program_record[i].getBindingNumberValue();
                    enbBinding.Mode = BindingMode.OneWay;
                    enbBinding.ConverterParameter = (DataStruct)tool.dataStructsHash["PROGFLOW:" + i.ToString()];
                    enbBinding.Converter = new valueToEnableProgram();
                    ci.SetBinding(Control.IsEnabledProperty, enbBinding);
                }
                else
                {
                    Binding valBinding = barcode.getGuiParameter("GROUPE").getBindingNumberValue();
                    valBinding.Mode = BindingMode.OneWay;
                    valBinding.Converter = new valueToVisibilityScann();
                    ci.SetBinding(Control.VisibilityProperty, valBinding);
                    Binding enbBinding = barcode.getGuiParameter("GROUPE").getBindingNumberValue();
                    enbBinding.Mode = BindingMode.OneWay;
                    enbBinding.Converter = new valueToEnableScann();
                    ci.SetBinding(Control.IsEnabledProperty, enbBinding);
                }
                combo.Items.Add(ci);
            }

            // Chain items 0 to 9 follow the program items, at combo indices 100 to 109. Each
            // follows chain_record[i], with true as the visibility converter parameter.
            for (int i = 0; i < 10; i++)
            {
                StackPanel s = new StackPanel();
                s.Orientation = Orientation.Horizontal;
                TextBlock tb = new TextBlock();
                tb.SetResourceReference(TextBlock.TextProperty, "Chain_Element_Label_0");
                s.Children.Add(tb);
                s.Children.Add(new TextBlock(new Run(" " + i.ToString())));

                ComboBoxItem ci = new ComboBoxItem();
                ci.Content = s;

                Binding t = tool.chain_record[i].getBindingNumberValue();
                t.Mode = BindingMode.OneWay;
                t.ConverterParameter = true;
                t.Converter = new valueToVisibility();
                ci.SetBinding(Control.VisibilityProperty, t);

                Binding t1 = tool.chain_record[i].getBindingNumberValue();
                t1.Mode = BindingMode.OneWay;
                t1.Converter = new valueToEnable();
                ci.SetBinding(Control.IsEnabledProperty, t1);

                combo.Items.Add(ci);
            }



        }

        /// <summary>
        /// Turns an empty card into a filled one. It creates a struct marked CHANGED, sets its
        /// parent to "SCANRECORD" and copies its version from "BARCODE:0". That line dereferences
        /// the "BARCODE:0" entry, so the entry must already be in the hash. The same group-combo
        /// filling as in the constructor follows the binding.
        /// </summary>
        private void addButton_Click(object sender, RoutedEventArgs e)
        {
            DataStruct structTemp=null;
            structTemp = new DataStruct("BARCODE:" + this.tempNumber.ToString(), null);
            structTemp.state = STATE.CHANGED;
            structTemp.parent = (DataStruct)tool.dataStructsHash["SCANRECORD"];
            structTemp.version = ((DataStruct)this.tool.dataStructsHash["BARCODE:0"]).version;

            // An existing hash entry is replaced, so this card binds to the stored struct.
            if (tool.dataStructsHash["BARCODE:" + this.tempNumber.ToString()] == null)
            {
                tool.dataStructsHash.Add("BARCODE:" + this.tempNumber.ToString(), structTemp);
            }
            else
            {
                tool.dataStructsHash["BARCODE:" + this.tempNumber.ToString()] = structTemp;
            }
            this.barcode = structTemp;
            // The slot is flagged as used before the free-slot search below, so that search cannot
            // pick this slot again.
            tool.barcode_record[this.tempNumber].numberValue = 1;
            this.barcodeIsPresent = true;
            this.setBindings();
            for (int i = 10; i < 100; i++)
            {
                ComboBoxItem cbi = new ComboBoxItem();
                cbi.Content = new Run(i.ToString());
                this.GroupComboBox.Items.Add(cbi);
            }
            for (int i = 1; i < 10; i++)
            {
                ComboBoxItem cbi = new ComboBoxItem();
                cbi.Content = new Run(" " + i.ToString());
                this.GroupNumberComboBox.Items.Add(cbi);
            }

            // Linear search for the first free slot from 1 to 99. Example: with slots 1 and 2 used
            // and 3 free, the loop stops at 3 and a new empty card for slot 3 is appended. If it
            // reaches 100, no card is added.
            byte i1 = 0;
            for (i1 = 1; i1 < 100; ++i1)
                if (tool.barcode_record[i1].numberValue == 0) break;
            if (i1 != 100)
            {
                BarcodeEnhanced b = new BarcodeEnhanced(tool, wrapPanel, i1);
                this.wrapPanel.Children.Add(b);
            }
            // Assigning a local value to a property that is bound one way replaces that binding in
            // WPF. From here on these three controls follow only the click handlers, not GROUPE.
            TextBoxWildcardLength.Visibility = Visibility.Hidden;
            TextBlockWildcardLength.Visibility = Visibility.Hidden;
            ButtonWildcardLengthOK.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Starts a drag. Capturing the mouse on the marker canvas keeps move and release events
        /// arriving even when the pointer leaves the marker.
        /// </summary>
        private void sliderMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.isDragIn = true;
            ((Canvas)sender).CaptureMouse();

        }

        /// <summary>
        /// Ends the drag and releases the capture, so later moves are ignored by the isDragIn
        /// check.
        /// </summary>
        private void sliderMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.isDragIn = false;
            ((Canvas)sender).ReleaseMouseCapture();
        }

        /// <summary>
        /// Snaps the marker to multiples of 9.6 units, measured from Eval, by truncating. Example:
        /// x = 30 gives 30 / 9.6 = 3.125, truncated to 3, so the marker lands at 28.8. An x of -5
        /// truncates to 0. The Canvas.Left that SetLeft writes flows back through the marker's
        /// two-way binding.
        /// </summary>
        private void sliderMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!this.isDragIn) return;
            Point pos = e.GetPosition(Eval);
            double posDouble = (int)(pos.X / 9.6) * 9.6;
            double yDouble = pos.Y;
            Canvas.SetLeft((Canvas)sender, posDouble);

        }
        /// <summary>
        /// Only acts after the text box has handled a Paste. Clearing and then reassigning Text
        /// raises two changes, so the PropertyChanged-triggered barcode multi-binding pushes the
        /// full pasted text back through its converter.
        /// </summary>
        private void CommandExecuted(object sender, RoutedEventArgs e)
        {
            if ((e as ExecutedRoutedEventArgs).Command == ApplicationCommands.Paste)
            {
                if (e.Handled == true)
                {
                    string txt = BarcodeTextBox.Text;
                    BarcodeTextBox.Text = "";
                    BarcodeTextBox.Text = txt;
                }
            }
        }

        /// <summary>
        /// Clones this barcode into the next free slot. The foreach casts every panel child to
        /// BarcodeEnhanced, and it breaks right after Remove so the changed collection is not
        /// enumerated further. The enumerator over this struct's parameters is created first and
        /// only walked after the new card exists.
        /// </summary>
        private void DuplicateBarcodeMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (this.barcode != null)
            {
                System.Collections.IDictionaryEnumerator myEnumerator = barcode.GuiParameterHash.GetEnumerator();
                // Removes the first child whose slot is free, which takes out an empty add card
                // before the clone is placed.
                foreach (BarcodeEnhanced b in this.wrapPanel.Children)
                {
                    if (tool.barcode_record[b.tempNumber].numberValue == 0)
                    {
                        this.wrapPanel.Children.Remove(b);
                        break;
                    }
                }
                byte i_new = 0;
                // This search starts at slot 1, like addButton_Click.
                for (i_new = 1; i_new < 100; ++i_new)
                    if (tool.barcode_record[i_new].numberValue == 0) break;

                // A value of 100 means no slot from 1 to 99 is free, and nothing is created.
                if (i_new != 100)
                {
                    BarcodeEnhanced b = new BarcodeEnhanced(tool, wrapPanel, i_new);
                    this.wrapPanel.Children.Add(b);
                    // addButton_Click reads neither argument, so nulls are enough. It creates the
                    // new struct and also appends a fresh empty card after the clone.
                    b.addButton_Click(null,null);
                    int n = this.barcode.getGuiParameter("OPT_PROG_NUMBER").numberValue;
                    // Copies every parameter except OPT_PROG_NUMBER as invariant-culture text.
                    // MEMO is then overwritten with the Barcode_Element_Duplicate resource text
                    // followed by this card's own number n, for example that text plus "5".
                    while (myEnumerator.MoveNext())
                    {
                        DictionaryEntry i = (DictionaryEntry)myEnumerator.Current;
                        ToolParameter para = (ToolParameter)i.Value;
                        if (para.name != "OPT_PROG_NUMBER")
                            b.barcode.getGuiParameter(para.name).InvariantCultureTextValue = para.InvariantCultureTextValue;

                        if (para.name == "MEMO")
                            b.barcode.getGuiParameter(para.name).InvariantCultureTextValue = (string)App.mainWindow.FindResource("Barcode_Element_Duplicate") + n.ToString(); ;
                    }
                }
            }
        }

        /// <summary>
        /// Checked: the handler zeroes GROUPE and the eval lengths and start, then sets GROUPE to
        /// -2. It hides Eval, disables the barcode box and shows the length controls. It saves the
        /// text and replaces it with one asterisk per character, storing that count in
        /// CODE_EVAL_LEN. Example: "AB12" becomes "****" with length 4. Unchecked: it zeroes the
        /// same values, shows Eval again and restores the saved text.
        /// </summary>
        private void CheckBoxBarcodeWildcard_Click(object sender, RoutedEventArgs e)
        {
            int s1 = 0;

            if (CheckBoxBarcodeWildcard.IsChecked == true)
            {
                this.barcode.getGuiParameter("GROUPE").numberValue = 0;
                this.barcode.getGuiParameter("CODE_EVAL_LEN").numberValue = 0;
                this.barcode.getGuiParameter("CODE_EVAL_LEN1").numberValue = 0;
                this.barcode.getGuiParameter("CODE_EVAL_LEN2").numberValue = 0;
                this.barcode.getGuiParameter("CODE_EVAL_START_POS").numberValue = 0;
                this.barcode.getGuiParameter("CODE_EVAL_START_POS").numberValue = 0;
                this.barcode.getGuiParameter("CODE_EVAL_START_POS").numberValue = 0;

                this.barcode.getGuiParameter("GROUPE").numberValue = -2;
                this.Eval.Visibility = Visibility.Hidden;
                this.BarcodeTextBox.IsEnabled = false;
                this.TextBoxWildcardLength.Visibility = Visibility.Visible;
                this.TextBlockWildcardLength.Visibility = Visibility.Visible;
                this.ButtonWildcardLengthOK.Visibility = Visibility.Visible;

                // The text is saved before it is cleared, because the unchecked branch restores
                // the box from BarcodeTemp.
                BarcodeTemp = this.BarcodeTextBox.Text;

                s1 = BarcodeTextBox.Text.Length;
                this.barcode.getGuiParameter("CODE_EVAL_LEN").numberValue = s1;
                // Each Text assignment goes through the two-way barcode multi-binding, so the
                // asterisks reach the BARCODE parameter one at a time.
                BarcodeTextBox.Text = "";
                if (s1 > 0)
                {
                    for (int i = 0; i < s1; i++)
                        BarcodeTextBox.Text += "*";
                }
                TextBoxWildcardLength.Text = s1.ToString();

            }
            else
            {
                this.barcode.getGuiParameter("GROUPE").numberValue = 0;
                this.barcode.getGuiParameter("CODE_EVAL_LEN").numberValue= 0;
                this.barcode.getGuiParameter("CODE_EVAL_LEN1").numberValue = 0;
                this.barcode.getGuiParameter("CODE_EVAL_LEN2").numberValue = 0;
                this.barcode.getGuiParameter("CODE_EVAL_START_POS").numberValue = 0;
                this.barcode.getGuiParameter("CODE_EVAL_START_POS").numberValue = 0;
                this.barcode.getGuiParameter("CODE_EVAL_START_POS").numberValue = 0;

                this.Eval.Visibility = Visibility.Visible;
                this.BarcodeTextBox.IsEnabled = true;
                this.TextBoxWildcardLength.Visibility = Visibility.Hidden;
                this.TextBlockWildcardLength.Visibility = Visibility.Hidden;
                this.ButtonWildcardLengthOK.Visibility = Visibility.Hidden;
                // If the box was never checked on this card, BarcodeTemp is null here, and a WPF
                // TextBox turns a null Text into an empty string.
                BarcodeTextBox.Text = BarcodeTemp;

            }
        }

        private void TextBoxWildcardLength_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any edit re-enables OK, which the OK handler disables again once the length is
            // applied.
            ButtonWildcardLengthOK.IsEnabled = true;
        }

        /// <summary>
        /// Parses the length, treating non-numbers as 0, and clamps it to 1 through 64, writing the
        /// clamped value back to the box. It then fills the barcode with that many asterisks and
        /// stores the count in CODE_EVAL_LEN. Example: "100" becomes 64, and "abc" becomes 0 and
        /// then 1. Writing the box raises TextChanged, which re-enables the button, so the disable
        /// must stay last.
        /// </summary>
        private void ButtonWildcardLengthOK_Click(object sender, RoutedEventArgs e)
        {
            int BarcodeLen = 0;
            if (!Int32.TryParse(TextBoxWildcardLength.Text, out BarcodeLen))
                BarcodeLen = 0;
            BarcodeTextBox.Text = "";
            if (BarcodeLen > 64)
            {
                BarcodeLen = 64;
                TextBoxWildcardLength.Text = "64";
            }
            else if (BarcodeLen <= 0)
            {
                BarcodeLen = 1;
                TextBoxWildcardLength.Text = "1";
            }
            for (int i = 0; i < BarcodeLen; i++)
                BarcodeTextBox.Text += "*";
            this.barcode.getGuiParameter("CODE_EVAL_LEN").numberValue = BarcodeLen;
            ButtonWildcardLengthOK.IsEnabled = false;
        }




    }
}
