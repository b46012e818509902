/*
 * Provides a WPF control for editing one barcode entry of a Tool: a text box for the barcode,
 * start/length fields for an evaluation range and a display range, draggable canvas sliders for
 * both ranges, and a program selection combo box. A numbered control finds or creates its
 * DataStruct in tool.dataStructsHash and then calls setBindings, which wires every field and
 * slider to that entry's GUI parameters. The sliders map between pixels and character positions at
 * 9.6 pixels per position through the converter classes, and ConvertBack writes dragged positions
 * back into the parameters. The add and close buttons add or remove sibling controls in the shared
 * WrapPanel and keep tool.barcode_record, which marks used slots, in step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using toolmanager.Frontend.CustomControls;
using toolmanager.Parameter;

namespace toolmanager.Frontend.RENRILOR.CustomControls
{
    public partial class Barcode : UserControl
    {
        /// <summary>
        /// The panel that holds this control and its siblings: closing removes this control from
        /// it, and adding appends a new control for the next free slot.
        /// </summary>
        public WrapPanel wrapPanel { get; set; }

        /// <summary>
        /// Slot number of this control; it selects the hash keys and the tool.barcode_record entry
        /// used by the add button.
        /// </summary>
        public byte tempNumber { get; set; }
        private bool _present;
        private DataStruct barcode;
        private bool isWildcard;
        /// <summary>
        /// Registers mouseIsOver as a Visibility dependency property that starts as Collapsed.
        /// </summary>
        public static readonly DependencyProperty mouseIsOverProperty =
          DependencyProperty.Register("mouseIsOver", typeof(Visibility), typeof(Barcode), new PropertyMetadata(Visibility.Collapsed));

        public Tool tool { get; set; }

        private bool isDragIn { get; set; }

        public Barcode()
        {
            InitializeComponent();
            // Passing true as handledEventsToo means CommandExecuted still runs after the TextBox
            // has already handled a command such as Paste.
            BarcodeTextBox.AddHandler(CommandManager.ExecutedEvent, new RoutedEventHandler(CommandExecuted), true);
        }

        public Barcode(Tool tool, WrapPanel wrapPanel)
            : this()
        {
            this.wrapPanel = wrapPanel;
            this.tool = tool;
        }

        public Barcode(Tool tool, WrapPanel wrapPanel, byte number)
            : this()
        {
            this.wrapPanel = wrapPanel;
            this.tool = tool;
            this.tempNumber = number;
            // The lookup and the Add run under the hash's SyncRoot, so the check and the insert
            // form one step for any code that locks the same object; a missing key reads as null
            // here.
            lock (this.tool.dataStructsHash.SyncRoot)
            {
                if (this.tool.dataStructsHash["BARCODE_PRIV:" + number.ToString()] != null)
                {
                    this.barcode = (DataStruct)this.tool.dataStructsHash["BARCODE_PRIV:" + number.ToString()];
                }
                else
                {
                    this.barcode = new DataStruct("BARCODE_PRIV:" + number.ToString(), null);
                    this.tool.dataStructsHash.Add("BARCODE_PRIV:" + number.ToString(), this.barcode);
                }
            }
            // The two-argument constructor neither sets this flag nor binds, so controls built
            // that way have no entry until addButton_Click creates one and calls setBindings.
            barcodeIsPresent = true;
            this.setBindings();
        }

        public bool barcodeIsPresent
        {
            get
            {
                return _present;
            }
            set
            {
                _present = value;
                // When present, the buttons and text grid are enabled and Eval gets an opaque
                // mask; otherwise the mask has alpha 0, which hides Eval's content.
                if (value == true)
                {
                    this.mainButton.IsEnabled = true;
                    this.TextGrid.IsEnabled = true;
                    Eval.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                }
                else
                {
                    this.mainButton.IsEnabled = false;
                    this.TextGrid.IsEnabled = false;
                    Eval.OpacityMask = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                }
            }
        }

        /// <summary>
        /// Set the binding context for this 
        /// </summary>
        public void setBindings()
        {
            Binding b2 = this.barcode.getGuiParameter("OPT_PROG_NUMBER").getBindingNumberValue();
            b2.Converter = new indexToPlusOneStringConverter();
            this.ElementNumberField.SetBinding(TextBlock.TextProperty, b2);

            //-------------unaccessible Fields
            this.BarcodeTextBox.SetBinding(TextBox.TextProperty, this.barcode.getGuiParameter("BARCODE").getBindigTextValue());

            //----Eval Fields 
            this.BarcodePartStartTextBox.SetBinding(TextBox.TextProperty, this.barcode.getGuiParameter("CODE_EVAL_START_POS").getBindingNumberValue());

            this.BarcodePartLenTextBox.SetBinding(TextBox.TextProperty, this.barcode.getGuiParameter("CODE_EVAL_LEN").getBindingNumberValue());

            this.BarcodeDispStartTextBox.SetBinding(TextBox.TextProperty, this.barcode.getGuiParameter("CODE_DISP_START_POS").getBindingNumberValue());



            this.BarcodeDispLenTextBox.SetBinding(TextBox.TextProperty, this.barcode.getGuiParameter("CODE_DISP_LEN").getBindingNumberValue());
            // binding for positioning Slider
            MultiBinding b3 = new MultiBinding();
            // The first binding is the start and the second is the length, so the converter
            // receives the start as value[0].
            b3.Bindings.Add(barcode.getGuiParameter("CODE_EVAL_START_POS").getBindingNumberValue());
            b3.Bindings.Add(barcode.getGuiParameter("CODE_EVAL_LEN").getBindingNumberValue());

            ((Binding)b3.Bindings[0]).Mode = BindingMode.TwoWay;
            ((Binding)b3.Bindings[1]).Mode = BindingMode.TwoWay;
            b3.Mode = BindingMode.TwoWay;

            // The same two parameter objects go in as ConverterParameter, so ConvertBack can read
            // the current start and length and, for the display range, write to the length
            // directly.
            List<ToolParameter> parameters = new List<ToolParameter>();
            parameters.Add(barcode.getGuiParameter("CODE_EVAL_START_POS"));
            parameters.Add(barcode.getGuiParameter("CODE_EVAL_LEN"));
            b3.ConverterParameter = parameters;
            b3.Converter = new StartPosToMousePos();
            b3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Inside Barcode the simple name StartPosToMousePos resolves to the nested class, so
            // the slider uses that version, not the namespace-level one.
            SliderCanvasStartEval.SetBinding(Canvas.LeftProperty, b3);


            MultiBinding b4 = new MultiBinding();
            b4.Bindings.Add(barcode.getGuiParameter("CODE_DISP_START_POS").getBindingNumberValue());
            b4.Bindings.Add(barcode.getGuiParameter("CODE_DISP_LEN").getBindingNumberValue());


            ((Binding)b4.Bindings[0]).Mode = BindingMode.TwoWay;
            ((Binding)b4.Bindings[1]).Mode = BindingMode.TwoWay;
            b4.Mode = BindingMode.TwoWay;
            parameters = new List<ToolParameter>();
            parameters.Add(barcode.getGuiParameter("CODE_DISP_START_POS"));
            parameters.Add(barcode.getGuiParameter("CODE_DISP_LEN"));
            b4.ConverterParameter = parameters;
            b4.Converter = new StartPosToMousePos();
            b4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SliderCanvasStartDisp.SetBinding(Canvas.LeftProperty, b4);


            // The end slider binds the length and gets the start parameter as ConverterParameter,
            // so PosToMousePos can place it at (start + length) * 9.6 when that parameter's type
            // is exactly ToolNumberParameter.
            Binding b5 = barcode.getGuiParameter("CODE_EVAL_LEN").getBindingNumberValue();
            b5.Converter = new PosToMousePos();
            b5.ConverterParameter = barcode.getGuiParameter("CODE_EVAL_START_POS");
            b5.Mode = BindingMode.TwoWay;
            SliderCanvasEndEval.SetBinding(Canvas.LeftProperty, b5);

            Binding b6 = barcode.getGuiParameter("CODE_DISP_LEN").getBindingNumberValue();
            b6.Converter = new PosToMousePos();
            b6.ConverterParameter = barcode.getGuiParameter("CODE_DISP_START_POS");
            b6.Mode = BindingMode.TwoWay;
            SliderCanvasEndDisp.SetBinding(Canvas.LeftProperty, b6);


            // binding for the temporary rectangle
            Binding evalB = barcode.getGuiParameter("CODE_EVAL_LEN").getBindingNumberValue();
            evalB.Converter = new PosToMousePos();
            // An int parameter takes the non-ToolNumberParameter branch of PosToMousePos, so the
            // width is length * 9.6 + 1; for a length of 5 that is 49.
            evalB.ConverterParameter = 1;
            EvalRectangle.SetBinding(Rectangle.WidthProperty, evalB);

            Binding dispB = barcode.getGuiParameter("CODE_DISP_LEN").getBindingNumberValue();
            dispB.Converter = new PosToMousePos();
            dispB.ConverterParameter = 1;
            DispRectangle.SetBinding(Rectangle.WidthProperty, dispB);

            Binding b = barcode.getGuiParameter("PROGRAM").getBindingNumberValue();
            ProgramSelectionComboBox.SetBinding(ComboBox.SelectedIndexProperty, b);
            // setBindings also runs again from addButton_Click, and this guard keeps the 102 combo
            // items from being added twice.
            if (ProgramSelectionComboBox.Items.Count == 0)
                fillCombo(ref ProgramSelectionComboBox);
        }

        public void fillCombo(ref ComboBox combo)
        {
            // Items 0 to 99 are programs labelled 1 to 100; each is shown and enabled from
            // tool.program_record[i] through one-way bindings, so the combo index equals the
            // PROGRAM value.
            for (int i = 0; i < 100; i++)
            {
                StackPanel panel = new StackPanel();
                panel.Orientation = System.Windows.Controls.Orientation.Horizontal;
                TextBlock Program_Element_Label = new TextBlock();
                Program_Element_Label.SetResourceReference(TextBlock.TextProperty, "Program_Element_Label_0");
                panel.Children.Add(Program_Element_Label);
                panel.Children.Add(new TextBlock(new Run(" " + (i + 1).ToString())));
                ComboBoxItem item = new ComboBoxItem();
                item.Content = panel;
                Binding vis = tool.program_record[i].getBindingNumberValue();
                vis.Mode = BindingMode.OneWay;
                vis.Converter = new valueToVisibility();
                item.SetBinding(ComboBoxItem.VisibilityProperty, vis);
                Binding enable = tool.program_record[i].getBindingNumberValue();
                enable.Mode = BindingMode.OneWay;
                enable.Converter = new valueToEnable();
                item.SetBinding(ComboBoxItem.IsEnabledProperty, enable);
                combo.Items.Add(item);
            }

            // Index 100 is a disabled, hidden, blank item, so index 101 can be the chain entry.
            StackPanel panel1 = new StackPanel();
            panel1.Orientation = System.Windows.Controls.Orientation.Horizontal;
            TextBlock Program_Element_Label1 = new TextBlock();
            panel1.Children.Add(Program_Element_Label1);
            ComboBoxItem emptyitem = new ComboBoxItem();
            emptyitem.IsEnabled = false;
            emptyitem.Visibility = Visibility.Hidden;
            emptyitem.Content = panel1;
            combo.Items.Add(emptyitem);

            // Index 101 is the chain entry; a PROGRAM value of 101 selects it.
            StackPanel panel2 = new StackPanel();
            panel2.Orientation = System.Windows.Controls.Orientation.Horizontal;
            TextBlock Program_Element_Label2 = new TextBlock();
            Program_Element_Label2.SetResourceReference(TextBlock.TextProperty, "Chain_Element_Label_0");
            panel2.Children.Add(Program_Element_Label2);
            ComboBoxItem item2 = new ComboBoxItem();
            item2.Content = panel2;
            combo.Items.Add(item2);
        }

        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            Dialog d = new Dialog(DIALOGTYPE.OK_ABBR, (string)App.mainWindow.FindResource("Dialog_Titel_1"), (string)App.mainWindow.FindResource("Dialog_Message_20a"));
            d.Show();
            // Only the OK result removes the control and frees its slot; any other result leaves
            // everything in place.
            if (d.Result == DIALOGRESULT.OK)
            {
                this.wrapPanel.Children.Remove(this);
                e.Handled = true;
                // The hash entry for slot 0 is never removed here; addButton_Click reads the
                // version of "BARCODE:0".
                if (this.barcode.getGuiParameter("OPT_PROG_NUMBER").numberValue != 0)
                {
                    tool.dataStructsHash.Remove("BARCODE:" + barcode.getGuiParameter("OPT_PROG_NUMBER").numberValue.ToString());
                }
                // The record is cleared for every slot, including 0, so the add button can later
                // reuse it.
                tool.barcode_record[barcode.getGuiParameter("OPT_PROG_NUMBER").numberValue].numberValue = 0;
            }
        }

        private void addButton_Click(object sender, RoutedEventArgs e)
        {
            // The new entry copies its version from "BARCODE:0", and that entry must already
            // exist. An entry that is already stored under this key is not replaced, and this
            // control then binds to that stored entry.
            DataStruct barcode1 = new DataStruct("BARCODE:" + this.tempNumber.ToString(), null);
            barcode1.state = STATE.CHANGED;
            barcode1.parent = (DataStruct)tool.dataStructsHash["SCANRECORD"];
            barcode1.version = ((DataStruct)tool.dataStructsHash["BARCODE:0"]).version;

            if (tool.dataStructsHash["BARCODE:" + this.tempNumber.ToString()] == null)
            {
                tool.dataStructsHash.Add("BARCODE:" + this.tempNumber.ToString(), barcode1);
            }
            barcode = (DataStruct)tool.dataStructsHash["BARCODE:" + this.tempNumber.ToString()];

            // The slot is marked used before the scan below, so the scan skips it and picks a
            // different number for the new control.
            tool.barcode_record[this.tempNumber].numberValue = 1;
            this.barcodeIsPresent = true;
            this.setBindings();

            byte i = 0;
            i = 1;
            // Scans slots 1 to 99 for the first one whose record is 0; if records 1 and 2 are used
            // and 3 is free, the new control gets number 3.
            while (i < 100)
            {
                if (tool.barcode_record[i].numberValue == 0)
                {
                    break;
                }
                i++;
            }
            // i reaches 100 only when slots 1 to 99 are all in use, and then no new control is
            // added.
            if (i != 100)
            {
                Barcode barcodeaddon = new Barcode(tool, this.wrapPanel, i);
                wrapPanel.Children.Add(barcodeaddon);
            }

        }


        private void sliderMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Capturing the mouse keeps move and button-up events on this slider while the pointer
            // is outside it.
            this.isDragIn = true;
            ((Canvas)sender).CaptureMouse();
        }
        private void sliderMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.isDragIn = false;
            ((Canvas)sender).ReleaseMouseCapture();
        }

        private void sliderMouseMove(object sender, MouseEventArgs e)
        {
            if (!this.isDragIn) return;

            Point mousePos = e.GetPosition(Eval);
            // Snaps the pointer to whole positions: an X of 50 gives (int)(50 / 9.6) = 5, so Left
            // becomes 48.
            double mouseX = (int)(mousePos.X / 9.6) * 9.6;
            // The Left bindings from setBindings are two-way, so this value goes back through the
            // converter's ConvertBack into the parameters.
            Canvas.SetLeft((Canvas)sender, mouseX);
            // Clearing and restoring the text raises two text changes with the same final value,
            // which makes whatever depends on the barcode text update for the new positions.
            string temp = this.BarcodeTextBox.Text;
            this.BarcodeTextBox.Text = "";
            this.BarcodeTextBox.Text = temp;
        }

        /// <summary>
        /// A variant of PosToMousePos whose parameter is a list: entry 0 is the start and entry 1,
        /// when present, sets the upper limit.
        /// </summary>
        public class PosToMousePosEnhanced : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                if (parameter != null)
                {
                    List<ToolParameter> param = (List<ToolParameter>)parameter;
                    // Returns the pixel position of the range end, (start + length) * 9.6.
                    return (param[0].numberValue + (int)value) * 9.6;
                }
                else
                {
                    return (int)value * 9.6 + 1;

                }

            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                if (parameter != null)
                {
                    List<ToolParameter> param = (List<ToolParameter>)parameter;
                    ToolParameter parameter1 = param[0];
                    int maxlength = 64;
                    try
                    {
                        // The limit is the second parameter's value minus one; if the list has no
                        // second entry, the index throws and the limit stays 64.
                        maxlength = param[1].numberValue - 1;
                    }
                    catch { }
                    // Turns a pixel position into a length past the start: with 96 pixels and a
                    // start of 2, (int)(96 / 9.6) - 2 = 8.
                    int chachedValue = (int)(((double)value) / 9.6) - parameter1.numberValue;

                    // Caps the length so that start + length stays within the limit.
                    if (((chachedValue + parameter1.numberValue) > maxlength))
                    {
                        chachedValue = maxlength - parameter1.numberValue;
                    }

                    if (chachedValue < 0)
                        chachedValue = 0;

                    // The display range keeps at most 10 positions: a length of 12 from start 2
                    // moves the start to 4 and gives a length of 10, so dragging the end further
                    // pulls the start along.
                    if (parameter1.name == "CODE_DISP_START_POS" && chachedValue > 10)
                    {
                        parameter1.numberValue += (chachedValue - 10);
                        chachedValue -= (chachedValue - 10);
                    }
                    return chachedValue;
                }
                else
                    return (int)(((double)value) / 9.6);
            }
        }

        /// <summary>
        /// Converts the start slider's Left to a new start while keeping the end fixed, by
        /// adjusting the length.
        /// </summary>
        public class StartPosToMousePos : IMultiValueConverter
        {
            public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return (int)value[0] * 9.6;
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
            {
                List<ToolParameter> param = (List<ToolParameter>)parameter;

                int start_pos_temp = param[0].numberValue;
                int len_temp = param[1].numberValue;
                int lastDispPos = 0;
                try
                {
                    // With the two-entry lists built in setBindings, param[2] throws and
                    // lastDispPos becomes -1, so only a start below 0 takes the early return
                    // below.
                    lastDispPos = param[2].numberValue + param[3].numberValue;
                }
                catch { lastDispPos = -1; }


                int start_pos = (int)(((double)value) / 9.6);
                // The end stays where it was: start 4 and length 6 end at 10, and dragging to 19.2
                // pixels gives start 2 and length 4 + 6 - 2 = 8.
                int len = len_temp + start_pos_temp - start_pos;

                if (((start_pos - lastDispPos) < 1))
                {

                    return new object[] { start_pos_temp, len_temp };

                }


                // adapt the len and dispLen Value if start_pos relative equals 65
                if (start_pos_temp == 65)
                {
                    param[1].numberValue = 0;
                    param[1].numberValue = 1;
                    return new object[] { 64, 0 };
                }

                // The display range is capped at 10: the returned length is 10, and the length
                // parameter is written directly, first 0 and then 9.
                if ((param[1].name) == "CODE_DISP_LEN" && len > 10)
                {
                    len = 10;
                    param[1].numberValue = 0;
                    param[1].numberValue = 9;
                }

                // if length is negativ, return the parameters from the param-list
                if (start_pos < 0 || len < 0)
                {
                    start_pos = start_pos_temp;
                    len = len_temp;
                }

                return new object[] { start_pos, len };
            }
        }

        private void CommandExecuted(object sender, RoutedEventArgs e)
        {
            // Only a Paste that the TextBox has handled gets the same text refresh as a slider
            // drag.
            if (((ExecutedRoutedEventArgs)e).Command == ApplicationCommands.Paste && e.Handled)
            {
                string temp = this.BarcodeTextBox.Text;
                this.BarcodeTextBox.Text = "";
                this.BarcodeTextBox.Text = temp;
            }
        }

    }

    /// <summary>
    /// Converts between a range length and an end or width in pixels at 9.6 per position, depending
    /// on the kind of parameter it gets.
    /// </summary>
    public class PosToMousePos : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter != null)
            {
                if (parameter.GetType() == typeof(ToolNumberParameter))
                {
                    return (((ToolParameter)parameter).numberValue + (int)value) * 9.6;
                }
                else
                {
                    return (int)value * 9.6 + 1;

                }
            }
            else
                return (int)value * 9.6;

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter != null)
            {
                ToolParameter parameter1 = (ToolParameter)parameter;
                // The pixel position becomes a length after the start: 134.4 pixels with a start
                // of 2 gives 14 - 2 = 12.
                int chachedValue = (int)(((double)value) / 9.6) - parameter1.numberValue;
                if (chachedValue < 0)
                    chachedValue = 0;


                // The end of the range, start + length, is capped at 18.
                if (chachedValue + parameter1.numberValue > 18)
                {
                    chachedValue = 18 - parameter1.numberValue;
                }

                // For the display range, a length over 10 moves the start right by the excess and
                // sets the length to 10: start 2 with length 12 becomes start 4 with length 10.
                if ((((ToolParameter)parameter).name) == "CODE_DISP_START_POS" && chachedValue > 10)
                {
                    parameter1.numberValue += (chachedValue - 10);
                    chachedValue -= (chachedValue - 10);
                }


                return chachedValue;
            }
            else
                return (int)(((double)value) / 9.6);
        }
    }

    /// <summary>
    /// Values 0 to 99 pass through; Convert maps larger values to 100 and ConvertBack maps them to
    /// 101, which in fillCombo's list are the hidden blank item and the chain item.
    /// </summary>
    public class indexToProgrammNumber : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int tempValue = (int)value;
            if (tempValue < 100)
                return tempValue;
            else
                return 100;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int tempValue = (int)value;

            return tempValue < 100 ? tempValue : 101; 
        }
    }

    /// <summary>
    /// Like the nested Barcode.StartPosToMousePos, but without the lastDispPos check and the 65
    /// rule; code inside Barcode resolves the name to the nested class.
    /// </summary>
    public class StartPosToMousePos : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (int)value[0] * 9.6;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            List<ToolParameter> param = (List<ToolParameter>)parameter;

            int start_pos = (int)(((double)value) / 9.6);
            int start_pos_temp = param[0].numberValue;
            int len_temp = param[1].numberValue;
            // Keeps the end fixed: start 4 with length 6 dragged to start 2 gives length 8.
            int len = len_temp + start_pos_temp - start_pos;

            if ((param[1].name) == "CODE_DISP_LEN" && len > 10)
            {
                len = 10;
                param[1].numberValue = 0;
                param[1].numberValue = 9;
            }

            // a negative position or length keeps the parameters from the param-list
            if (start_pos >= 0 && len >= 0)
            {
                return new object[] { start_pos, len };
            }
            return new object[] { start_pos_temp, len_temp };
        }
    }


    /// <summary>
    /// Builds a string that places the barcode at its start position inside a field of '~'
    /// characters, and splits such a string back into its parts.
    /// </summary>
    public class BarcodeParamsToText : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string barcode = (string)value[0];
            int barcodeLen = (int)value[1];

            List<ToolParameter> param = ((List<ToolParameter>)parameter);
            int startPos = param[0].numberValue;
            int len = param[1].numberValue;
            string temp = "";
            // The left padding is the start position, limited to the overall length; with "ABC", a
            // length of 8, start 2 and length 3, the result is "~~ABC~~~".
            for (int i = 0; i < (startPos <= barcodeLen ? startPos : barcodeLen); i++)
            {
                temp += "~";
            }

            temp += barcode;
            // The right padding fills up to the overall length; when start + length reaches or
            // passes it, the loop does not run.
            for (int i = 0; i < (barcodeLen - (startPos + len)); i++)
            {
                temp += "~";
            }
            return temp;
        }


        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            List<ToolParameter> param = ((List<ToolParameter>)parameter);
            int startpos = param[0].numberValue;
            int len = param[1].numberValue;

            int l = ((String)value).Length;
            string res = "";



            // "~~ABC~~~" with start 2 and length 3 gives "ABC"; a 4-character string with the same
            // settings gives "BC", and a string no longer than the start gives an empty result.
            if (l >= (startpos + len))
            {
                res = ((String)value).Substring(startpos, len);
            }
            else
            {
                // if the string is longer than startpos, return substring from startpos to last char
                if (l > startpos && l < (startpos + len))
                {
                    res = ((String)value).Substring(startpos, l - startpos);
                }
            }
            // Returns the cut-out barcode, the full string length and the unchanged start and
            // length values, in the order Convert reads them.
            return new object[] { res, ((string)value).Length, startpos, len };
        }
    }
}
