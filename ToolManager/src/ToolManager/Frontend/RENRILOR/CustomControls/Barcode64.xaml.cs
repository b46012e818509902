/*
 * Edits one barcode slot of a tool placed in a wrap panel. A DataStruct from the tool's
 * dataStructsHash supplies named parameters, and setBindings ties them to text fields, a program
 * combo box and four slider canvases. Positions map to canvas offsets of 9.6 units each, and
 * converters turn dragged offsets back into start and length values, clamping them and capping
 * display lengths by moving the start. addButton_Click swaps the "BARCODE_PRIV:" struct for a
 * stored "BARCODE:" struct and appends a control for the next free slot. closeButton_Click removes
 * the control and frees its slot.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using toolmanager.Frontend.CustomControls;
using toolmanager.Parameter;

namespace toolmanager.Frontend.RENRILOR.CustomControls
{
    /// <summary>
    /// Interaction logic for Barcode64.xaml
    /// </summary>
    public partial class Barcode64 : UserControl
    {
        public Barcode64()
        {
            InitializeComponent();
            // Passing true for handledEventsToo lets CommandExecuted see commands such as Paste
            // that the TextBox has already handled; a plain handler would miss them.
            BarcodeTextBox.AddHandler(CommandManager.ExecutedEvent, new RoutedEventHandler(this.CommandExecuted), true);
        }

        private bool _present = false;

        public WrapPanel wrapPanel { get; set; }

        public static readonly DependencyProperty mouseIsOverProperty = DependencyProperty.Register("mouseIsOver", typeof(Visibility), typeof(Barcode64), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// Slot number of this control: it names the "BARCODE_PRIV:" and "BARCODE:" keys and
        /// indexes tool.barcode_record. The two-argument constructor leaves it at 0.
        /// </summary>
        public byte tempNumber { get;  set; }

        public Tool tool { get; set; }

        /// <summary>
        /// Every binding in setBindings reads from this struct; addButton_Click replaces the
        /// private struct with the stored one and binds again.
        /// </summary>
        private DataStruct barcode;

        /// <summary>
        /// Leaves barcode unset. setBindings and the close button dereference barcode, so they
        /// must not run on a control built this way before add has set it.
        /// </summary>
        public Barcode64(Tool tool, WrapPanel wrapPanel)
            : this()
        {
            this.wrapPanel = wrapPanel;
            this.tool = tool;
        }

        /// <summary>
        /// Reuses the tool's "BARCODE_PRIV:" struct for this number if one exists, so controls
        /// built for the same number share it; otherwise it creates and stores one.
        /// </summary>
        public Barcode64(Tool tool, WrapPanel wrapPanel, byte number)
            : this()
        {
            this.wrapPanel = wrapPanel;
            this.tool = tool;
            tempNumber = number;

            lock (this.tool.dataStructsHash.SyncRoot)
            {
                if (this.tool.dataStructsHash["BARCODE_PRIV:" + number.ToString()] != null)
                    barcode = (DataStruct)this.tool.dataStructsHash["BARCODE_PRIV:" + number.ToString()];
                else
                {
                    barcode = new DataStruct("BARCODE_PRIV:" + number.ToString());
                    this.tool.dataStructsHash.Add("BARCODE_PRIV:" + number.ToString(), barcode);
                }
            }
            barcodeIsPresent = true;
            this.setBindings();
        }
        

        /// <summary>
        /// True enables the main button and text grid and shows Eval; false disables both and hides
        /// Eval.
        /// </summary>
        public bool barcodeIsPresent
        {
            get { return _present; }
            set
            {
                _present = value;
                if (value == true)
                {
                    this.mainButton.IsEnabled = true;
                    this.TextGrid.IsEnabled = true;
                    this.Eval.OpacityMask = new SolidColorBrush(Color.FromArgb(0xFF, 0x00, 0x00, 0x00));
                }
                else
                {
                    this.mainButton.IsEnabled = false;
                    this.TextGrid.IsEnabled = false;
                    // An opacity mask with alpha 0 makes Eval fully transparent while it keeps its
                    // place in the layout; the 0xFF mask above leaves it unchanged.
                    this.Eval.OpacityMask = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                }
            }
        }

        /// <summary>
        /// Looks up every parameter by name on barcode, so barcode must be set first. Each call
        /// creates fresh bindings, but the combo box items are built only on the first call.
        /// </summary>
        public void setBindings()
        {
            Binding b_0 = barcode.getGuiParameter("OPT_PROG_NUMBER").getBindingNumberValue();
            b_0.Converter = new indexToPlusOneStringConverter();
            ElementNumberField.SetBinding(TextBlock.TextProperty, b_0);
            Binding b_1 = barcode.getGuiParameter("BARCODE_EXT").getBindigTextValue();
            BarcodeTextBox.SetBinding(TextBox.TextProperty, b_1);
            
            Binding b_4 = barcode.getGuiParameter("CODE_EVAL_START_POS").getBindingNumberValue();
            BarcodePartStartTextBox.SetBinding(TextBox.TextProperty, b_4);
            Binding b_5 = barcode.getGuiParameter("CODE_EVAL_LEN").getBindingNumberValue();
            BarcodePartLenTextBox.SetBinding(TextBox.TextProperty, b_5);
            Binding b_6 = barcode.getGuiParameter("CODE_DISP_START_POS").getBindingNumberValue();
            BarcodeDispStartTextBox.SetBinding(TextBox.TextProperty, b_6);
            Binding b_7 = barcode.getGuiParameter("CODE_DISP_LEN").getBindingNumberValue();
            BarcodeDispLenTextBox.SetBinding(TextBox.TextProperty, b_7);

            // The start slider uses a two-way multi-binding over start and length, so a drag can
            // write both back at once. The same two parameters also go in as the converter
            // parameter, so ConvertBack can read their current values.
            MultiBinding mb401 = new MultiBinding();
            mb401.Bindings.Add(barcode.getGuiParameter("CODE_EVAL_START_POS").getBindingNumberValue());
            mb401.Bindings.Add(barcode.getGuiParameter("CODE_EVAL_LEN").getBindingNumberValue());
            ((Binding)mb401.Bindings[0]).Mode = BindingMode.TwoWay;
            ((Binding)mb401.Bindings[1]).Mode = BindingMode.TwoWay;
            mb401.Mode = BindingMode.TwoWay;
            List<ToolParameter> l401 = new List<ToolParameter>();
            l401.Add(barcode.getGuiParameter("CODE_EVAL_START_POS"));
            l401.Add(barcode.getGuiParameter("CODE_EVAL_LEN"));
            mb401.ConverterParameter = l401;
            // Inside this class the name resolves to the nested StartPosToMousePos64 below, not to
            // the namespace-level class.
            mb401.Converter = new StartPosToMousePos64();
            mb401.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged; 
            SliderCanvasStartEval.SetBinding(Canvas.LeftProperty, mb401);

            MultiBinding mb501 = new MultiBinding();
            mb501.Bindings.Add(barcode.getGuiParameter("CODE_DISP_START_POS").getBindingNumberValue());
            mb501.Bindings.Add(barcode.getGuiParameter("CODE_DISP_LEN").getBindingNumberValue());
            ((Binding)mb501.Bindings[0]).Mode = BindingMode.TwoWay;
            ((Binding)mb501.Bindings[1]).Mode = BindingMode.TwoWay;
            mb501.Mode = BindingMode.TwoWay;
            List<ToolParameter> l501 = new List<ToolParameter>();
            l501.Add(barcode.getGuiParameter("CODE_DISP_START_POS"));
            l501.Add(barcode.getGuiParameter("CODE_DISP_LEN"));
            mb501.ConverterParameter = l501;
            mb501.Converter = new StartPosToMousePos64();
            mb501.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SliderCanvasStartDisp.SetBinding(Canvas.LeftProperty, mb501);
         
            // When the start parameter's runtime type is exactly ToolNumberParameter, the end
            // slider sits at (start + length) * 9.6. For example, start 10 and length 5 give Left
            // 144.0. Dragging it sets the length and may also move the start.
            Binding b_402 = barcode.getGuiParameter("CODE_EVAL_LEN").getBindingNumberValue();
            b_402.Converter = new PosToMousePos64();
            b_402.ConverterParameter = barcode.getGuiParameter("CODE_EVAL_START_POS");
            b_402.Mode = BindingMode.TwoWay;
            SliderCanvasEndEval.SetBinding(Canvas.LeftProperty, b_402);

            Binding b_502 = barcode.getGuiParameter("CODE_DISP_LEN").getBindingNumberValue();
            b_502.Converter = new PosToMousePos64();
            b_502.ConverterParameter = barcode.getGuiParameter("CODE_DISP_START_POS");
            b_502.Mode = BindingMode.TwoWay;
            SliderCanvasEndDisp.SetBinding(Canvas.LeftProperty, b_502);

            // The parameter 1 is not a ToolNumberParameter, so PosToMousePos64 computes length *
            // 9.6 + 1.0; a length of 4 gives width 39.4.
            Binding b_403 = barcode.getGuiParameter("CODE_EVAL_LEN").getBindingNumberValue();
            b_403.Converter = new PosToMousePos64();
            b_403.ConverterParameter = 1;
            EvalRectangle.SetBinding(Rectangle.WidthProperty, b_403);
            Binding b_503 = barcode.getGuiParameter("CODE_DISP_LEN").getBindingNumberValue();
            b_503.Converter = new PosToMousePos64();
            b_503.ConverterParameter = 1;
            DispRectangle.SetBinding(Rectangle.WidthProperty, b_503);

            Binding b_9 = barcode.getGuiParameter("PROGRAM").getBindingNumberValue();
            this.ProgramSelectionComboBox.SetBinding(Selector.SelectedIndexProperty, b_9);

            // SelectedIndex is bound before the items are added, and they are added only once.
            // Entries 0 to 99 map to program records, and the entry that follows them is the chain entry.
            if (ProgramSelectionComboBox.Items.Count == 0)
                fillCombo(ref ProgramSelectionComboBox);
        }

        public void fillCombo(ref ComboBox combo)
        {
            // Each item's index matches its program_record index, so a PROGRAM value k selects
            // record k while its label shows k + 1. Visibility and enabled state follow that
            // record's number value.
            for (int index = 0; index < 100; index++)
            {
                StackPanel stack = new StackPanel();
                stack.Orientation = Orientation.Horizontal;

                TextBlock label = new TextBlock();
                label.SetResourceReference(TextBlock.TextProperty, "Program_Element_Label_0");
                stack.Children.Add(label);
                stack.Children.Add(new TextBlock(new Run(" " + (index + 1).ToString())));

                ComboBoxItem item1 = new ComboBoxItem();
                item1.Content = stack;
                Binding b1 = tool.program_record[index].getBindingNumberValue();
                b1.Mode = BindingMode.OneWay;
                b1.Converter = new toolmanager.Frontend.CustomControls.valueToVisibility();
                item1.SetBinding(ComboBoxItem.VisibilityProperty, b1);
                Binding b2 = tool.program_record[index].getBindingNumberValue();
                b2.Mode = BindingMode.OneWay;
                b2.Converter = new toolmanager.Frontend.CustomControls.valueToEnable();
                item1.SetBinding(ComboBoxItem.IsEnabledProperty, b2);
                combo.Items.Add(item1);
            }

            StackPanel stackX = new StackPanel();
            stackX.Orientation = Orientation.Horizontal;
            TextBlock labelX = new TextBlock();
            stackX.Children.Add(labelX);

            ComboBoxItem itemX = new ComboBoxItem();
            itemX.IsEnabled = false;
            itemX.Visibility = Visibility.Hidden;
            itemX.Content = stackX;


            StackPanel stack2 = new StackPanel();
            stack2.Orientation = Orientation.Horizontal;
            TextBlock label2 = new TextBlock();
            label2.SetResourceReference(TextBlock.TextProperty, "Chain_Element_Label_0");
            stack2.Children.Add(label2);
            ComboBoxItem item2 = new ComboBoxItem();
            item2.Content = stack2;
            combo.Items.Add(item2);
        }

        /// <summary>
        /// A variant of PosToMousePos64 whose parameter is a list: the first entry is the start,
        /// and a second entry, if present, sets the last allowed position.
        /// </summary>
        public class PosToMousePosEnhanced : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                if (parameter != null)
                {
                    return (((List<ToolParameter>)parameter)[0].numberValue + (int)value) * 9.6;
                }
                else
                {
                    return ((int)value) * 9.6 + 1.0;
                }
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                if (parameter != null)
                {
                    List<ToolParameter> l = (List<ToolParameter>)parameter;
                    ToolParameter changeParam = l[0];
                    int maxpos = 64;
                    // With fewer than two entries, the indexer throws and the limit stays 64;
                    // otherwise the limit is the second entry's value minus one.
                    try { maxpos = l[1].numberValue - 1; }
                    catch { };
                    // The cast truncates, so offsets from 144.0 up to 153.5 all give 15. With
                    // start 2 this is length 13, which is then clamped to keep the end within the
                    // limit and the length at 0 or above.
                    int result = (int)(((double)value) / 9.6) - changeParam.numberValue;
                    if (result + changeParam.numberValue > maxpos)
                        result = maxpos - changeParam.numberValue;

                    if (result < 0)
                        result = 0;

                    // If a display window is longer than 10, its length is kept at 10 and its
                    // start moves forward by the excess. This writes directly to the start
                    // parameter, so start 2 with length 13 becomes start 5 with length 10.
                    if (changeParam.name == "CODE_DISP_START_POS" && result > 10)
                    {
                        changeParam.numberValue += result - 10;
                        result -= result - 10;
                    }
                    return result;
                }
                else
                {
                    return (int)(((double)value) / 9.6);
                }
            }
        }

        public class StartPosToMousePos64 : IMultiValueConverter
        {
            public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // Start 3 gives Left 28.8; the length value is only used when converting back.
                return ((int)value[0]) * 9.6;
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
            {
                List<ToolParameter> list = (List<ToolParameter>)parameter;
                int start_temp = (list[0].numberValue);
                int len_temp = list[1].numberValue;
                int dispLen = 0;
                try
                {
                    // setBindings passes only two entries, so list[2] throws. The catch then sets
                    // dispLen to -1, and the check below rejects only negative starts.
                    dispLen = list[2].numberValue + list[3].numberValue;
                }
                catch { dispLen = -1; };
                // Convert.ToInt32 rounds to the nearest integer, with ties to even; the other
                // converters truncate.
                int start = System.Convert.ToInt32(((double)value) / 9.6);
                // The length is recomputed so the window's end stays put. Start 10 and length 5
                // end at 15, so dragging to start 12 gives length 3.
                int len = len_temp + start_temp - start;
                Trace.WriteLine("Berechnete Position: " + (((double)value) / 9.6).ToString() + "   " + start.ToString() + "    " + len.ToString());
                if (start - dispLen < 1)
                {
                    Trace.WriteLine("Vorgänger: " + start_temp.ToString() + "    " + len_temp.ToString());
                    return new object[] { start_temp, len_temp };
                }
                else if (start_temp == 65)
                {
                    list[1].numberValue = 0;
                    list[1].numberValue = 1;
                    Trace.WriteLine("Wegziehen: " + (64).ToString() + "    " + (0).ToString());
                    return new object[] { 64, 0 };
                }
                else if (list[1].name == "CODE_DISP_LEN" && len > 8)
                {
                    len = 8;
                    list[1].numberValue = 0;
                    list[1].numberValue = 7;
                }
                
                // A negative start, or a drag past the end that makes the length negative, falls
                // back to the previous pair.
                if (start >= 0 && len >= 0)
                {
                    Trace.WriteLine("Neue Position: " + start.ToString() + "    " + len.ToString());
                    return new object[] { start, len };
                }
                else
                {
                    Trace.WriteLine("Alte Position: " + start_temp.ToString() + "    " + len_temp.ToString());
                    return new object[] { start_temp, len_temp };
                }
            }
        }

        /// <summary>
        /// True only between a left-button press and release on a slider canvas; sliderMouseMove
        /// ignores movement at other times.
        /// </summary>
        private bool isDragIn { get; set; }

        /// <summary>
        /// Asks for confirmation. On a result of 0 it removes this control, drops the "BARCODE:"
        /// entry for its number unless that number is 0, and clears that barcode_record slot.
        /// </summary>
        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            Dialog d = new Dialog(DIALOGTYPE.OK_ABBR, 
                (string)App.mainWindow.FindResource("Dialog_Titel_1"), 
                (string)App.mainWindow.FindResource("Dialog_Message_20a"));
            d.Show();
            if (d.Result == 0)
            {
                wrapPanel.Children.Remove(this);
                e.Handled = true;
                // Key "BARCODE:0" is never removed here. addButton_Click reads its version and
                // would throw a NullReferenceException without it.
                if (barcode.getGuiParameter("OPT_PROG_NUMBER").numberValue != 0)
                    tool.dataStructsHash.Remove("BARCODE:" + barcode.getGuiParameter("OPT_PROG_NUMBER").numberValue.ToString());
                tool.barcode_record[barcode.getGuiParameter("OPT_PROG_NUMBER").numberValue].numberValue = 0;
            }
        }

        /// <summary>
        /// Stores a "BARCODE:" struct for tempNumber, marks the slot used and rebinds the control
        /// to that struct, then appends a control for the next free slot.
        /// </summary>
        private void addButton_Click(object sender, RoutedEventArgs e)
        {
            DataStruct dataStruct = new DataStruct("BARCODE:" + tempNumber);
            dataStruct.state = STATE.CHANGED;
            dataStruct.parent = (DataStruct) tool.dataStructsHash["SCANRECORD"];
            dataStruct.version = ((DataStruct) tool.dataStructsHash["BARCODE:0"]).version;
            // Keeps an existing entry in the table, and the control then binds to that stored
            // struct.
            if(tool.dataStructsHash["BARCODE:" + tempNumber] == null)
                tool.dataStructsHash.Add("BARCODE:" + tempNumber, dataStruct);

            barcode = (DataStruct)tool.dataStructsHash["BARCODE:" + tempNumber];
            // Marking the slot before the search below keeps the search from offering this slot
            // again.
            tool.barcode_record[tempNumber].numberValue = 1;

            this.barcodeIsPresent = true;
            this.setBindings();

            byte i = 0;
            i = 1;
            // The search starts at 1, so slot 0 is never offered. If slots 1 to 99 are all used, i
            // ends at 100 and no control is added.
            for (; i < 100; i++)
            {
                if (tool.barcode_record[i].numberValue == 0)
                {
                    break;
                }
            }
            if (i != 100)
            {
                Barcode newBarcode = new Barcode(tool, wrapPanel, i);
                wrapPanel.Children.Add(newBarcode);
            }
        }

        private void sliderMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Capturing the mouse keeps move and release events coming to this canvas even when
            // the pointer leaves it mid-drag.
            isDragIn = true;
            ((Canvas)sender).CaptureMouse();
        }

        private void sliderMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            isDragIn = false;
            ((Canvas)sender).ReleaseMouseCapture();
        }

        private void sliderMouseMove(object sender, MouseEventArgs e)
        {
            if (!isDragIn)
                return;
            // The pointer's x relative to Eval becomes the canvas Left, and the slider's two-way
            // binding turns it into parameter values through ConvertBack.
            Point relativePoint = e.GetPosition(Eval);
            double posX = relativePoint.X;
            Canvas.SetLeft((Canvas)sender, posX);

            // Clearing the text and setting it back raises two text changes but leaves the final
            // text unchanged.
            string text = BarcodeTextBox.Text;
            BarcodeTextBox.Text = "";
            BarcodeTextBox.Text = text;
        }

        private void CommandExecuted(object sender, RoutedEventArgs e)
        {
            ExecutedRoutedEventArgs args = e as ExecutedRoutedEventArgs;
            // Only a Paste the TextBox has already handled triggers the same text reset. The cast
            // assumes the event carries ExecutedRoutedEventArgs.
            if (args.Command == ApplicationCommands.Paste && e.Handled == true)
            {
                string text = BarcodeTextBox.Text;
                BarcodeTextBox.Text = "";
                BarcodeTextBox.Text = text;
            }
        }
    }

    /// <summary>
    /// Maps a length to a canvas offset and back. The parameter picks the mode: none for a plain
    /// mapping, a start parameter for an end slider, or any other value for a width.
    /// </summary>
    public class PosToMousePos64 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter != null)
            {
                // Only an exact ToolNumberParameter counts as a start; subclasses and other types
                // take the width branch.
                if (parameter.GetType() == typeof(ToolNumberParameter))
                {
                    return (((ToolParameter)parameter).numberValue + (int)value) * 9.6;
                }
                else
                {
                    return ((int)value) * 9.6 + 1.0;
                }
            }
            else
            {
                return ((int)value) * 9.6;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter != null)
            {
                ToolParameter changeParam = (ToolParameter)parameter;
                // Offset 700.0 truncates to 72, so start 10 gives length 62. Negatives are first
                // raised to 0, and then 62 is cut to 53 so that start + length stays at 63.
                int result = (int)(((double)value) / 9.6) - changeParam.numberValue;
                if (result < 0)
                    result = 0;

                if (result + changeParam.numberValue > 63)
                    result = 63 - changeParam.numberValue;

                // A display length above 8 is cut to 8 and its start moves by the excess, written
                // directly: start 10 with length 53 becomes start 55 with length 8.
                if (((ToolParameter)parameter).name == "CODE_DISP_START_POS" && result > 8)
                {
                    changeParam.numberValue += result - 8;
                    result -= (result - 8);
                }
                return result;
            }
            else
            {
                return (int)(((double)value) / 9.6);
            }
        }
    }

    /// <summary>
    /// Unlike the nested converter, this one truncates instead of rounding, has no start-65 case,
    /// and caps the display length at 10.
    /// </summary>
    public class StartPosToMousePos64 : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (int)value[0] * 9.6;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            List<ToolParameter> list = (List<ToolParameter>)parameter;
            int start = (int)(((double)value) / 9.6);
            int start_temp = (list[0].numberValue);
            int len = list[1].numberValue;
            int len_temp = len + start_temp - start;
            // A display length above 10 is returned as 10, while the length parameter itself is
            // written 0 and then 9.
            if (list[1].name == "CODE_DISP_LEN" && len_temp > 10)
            {
                len_temp = 10;
                list[1].numberValue = 0;
                list[1].numberValue = 9;
            }

            // A negative start or length returns the stored start and length unchanged.
            if (start >= 0 && len_temp >= 0)
                return new object[2] { start, len_temp };
            else
                return new object[2] { start_temp, len };
        }
    }
}
