/*
 * A WPF value converter that turns a hex string of reason flags into a comma-separated list of
 * texts, each looked up as a resource on the main window. The low 16 bits each add one text when
 * set. The high 16 bits are read as eight two-bit fields: the first four and the last four get
 * different labels, and each group is numbered 1 to 4. The converter parameter must be a
 * ToolParameter, whose numberValue selects alternative texts for bit 9 and for the first four
 * fields.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace toolmanager.Frontend
{
    // Convert the bits representing the PRIV NIO reason into text

    public class NIOreasonPrivBitsToText : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a string of hex digits with no "0x" prefix, and it must fit in 32
            // bits. For example, "00C10000" parses to 0x00C10000. A non-string value, null, or
            // non-hex text throws.
            uint reasonbits = uint.Parse((string)value, System.Globalization.NumberStyles.HexNumber); ;
            // A null parameter passes this cast and only fails when numberValue is read, which
            // happens only if bit 9 or one of the first four fields is set.
            Parameter.ToolParameter tpar = (Parameter.ToolParameter)parameter;

            // The ", " separator is added only when text is already non-empty, so it appears
            // between entries and never at the start. An input of zero returns an empty string.
            string text = "";
            // bits 0 - 15
            if ((reasonbits & (uint)(1 << 0)) != 0) { text += (text != "" ? ", " : "") +  (string)App.mainWindow.FindResource("NioReasonPRIV_0"); }
            if ((reasonbits & (uint)(1 << 1)) != 0) { text += (text != "" ? ", " : "") + (string)App.mainWindow.FindResource("NioReasonPRIV_1"); }
            if ((reasonbits & (uint)(1 << 2)) != 0) { text += (text != "" ? ", " : "") + (string)App.mainWindow.FindResource("NioReasonPRIV_2"); }
            if ((reasonbits & (uint)(1 << 3)) != 0) { text += (text != "" ? ", " : "") + (string)App.mainWindow.FindResource("NioReasonPRIV_3"); }
            if ((reasonbits & (uint)(1 << 4)) != 0) { text += (text != "" ? ", " : "") + (string)App.mainWindow.FindResource("NioReasonPRIV_4"); }
            if ((reasonbits & (uint)(1 << 5)) != 0) { text += (text != "" ? ", " : "") + (string)App.mainWindow.FindResource("NioReasonPRIV_5"); }
            if ((reasonbits & (uint)(1 << 6)) != 0) { text += (text != "" ? ", " : "") + (string)App.mainWindow.FindResource("NioReasonPRIV_6"); }
            if ((reasonbits & (uint)(1 << 7)) != 0) { text += (text != "" ? ", " : "") + (string)App.mainWindow.FindResource("NioReasonPRIV_7"); }
            if ((reasonbits & (uint)(1 << 8)) != 0) { text += (text != "" ? ", " : "") + (string)App.mainWindow.FindResource("NioReasonPRIV_8"); }
            // Bit 9 takes the plain text when numberValue is 0 and the "a" variant for any other
            // value.
            if ((reasonbits & (uint)(1 << 9)) != 0) { text += (text != "" ? ", " : "") + (tpar.numberValue == 0 ? (string)App.mainWindow.FindResource("NioReasonPRIV_9") : (string)App.mainWindow.FindResource("NioReasonPRIV_9a")); }
            if ((reasonbits & (uint)(1 << 10)) != 0) { text += (text != "" ? ", " : "") + (string)App.mainWindow.FindResource("NioReasonPRIV_10"); }
            if ((reasonbits & (uint)(1 << 11)) != 0) { text += (text != "" ? ", " : "") + (string)App.mainWindow.FindResource("NioReasonPRIV_11"); }
            if ((reasonbits & (uint)(1 << 12)) != 0) { text += (text != "" ? ", " : "") + (string)App.mainWindow.FindResource("NioReasonPRIV_12"); }
            if ((reasonbits & (uint)(1 << 13)) != 0) { text += (text != "" ? ", " : "") + (string)App.mainWindow.FindResource("NioReasonPRIV_13"); }
            if ((reasonbits & (uint)(1 << 14)) != 0) { text += (text != "" ? ", " : "") + (string)App.mainWindow.FindResource("NioReasonPRIV_14"); }
            // Bit 15 maps to the _23 text. The _15 key is used further down as the label of the
            // first four fields.
            if ((reasonbits & (uint)(1 << 15)) != 0) { text += (text != "" ? ", " : "") + (string)App.mainWindow.FindResource("NioReasonPRIV_23"); }
            
            // loop over 8 entities

            for (int i = 0; i < 8; i++)
            {
                // Field i occupies bits 16+2i and 17+2i. For 0x00C10000, the value shifted right
                // by 16 is 0xC1 (binary 11000001). Field 0 is therefore 1, field 3 is 3, and the
                // rest are 0.
                uint bits = (reasonbits >> (16 + i * 2)) & 3;
                if (bits != 0)
                {
                    text += (text != "" ? ", " : "");

                    // Fields 0 to 3 are labelled with _15 and numbered 1 to 4. Fields 4 to 7 are
                    // labelled with _15a and renumbered 1 to 4 by subtracting 4.
                    if (i < 4)
                    {
                        text += (string)App.mainWindow.FindResource("NioReasonPRIV_15") + " " + (i + 1).ToString() + ": ";

                        // Only numberValue 1 selects the plain texts for values 1 and 2; every
                        // other value selects the "a" variants. Value 3 gives the same text either
                        // way. For 0x00C10000 with numberValue 1, the result is "<_15> 1: <_16>,
                        // <_15> 4: <_18>".
                        if (tpar.numberValue == 1)
                        {
                            switch (bits)
                            {
                                case 1:
                                    text += (string)App.mainWindow.FindResource("NioReasonPRIV_16");
                                    break;
                                case 2:
                                    text += (string)App.mainWindow.FindResource("NioReasonPRIV_17");
                                    break;
                                case 3:
                                    text += (string)App.mainWindow.FindResource("NioReasonPRIV_18");
                                    break;
                            }
                        }
                        else
                        {
                            switch (bits)
                            {
                                case 1:
                                    text += (string)App.mainWindow.FindResource("NioReasonPRIV_16a");
                                    break;
                                case 2:
                                    text += (string)App.mainWindow.FindResource("NioReasonPRIV_17a");
                                    break;
                                case 3:
                                    text += (string)App.mainWindow.FindResource("NioReasonPRIV_18");
                                    break;
                            }
                        }
                    }
                    else
                    {
                        text += (string)App.mainWindow.FindResource("NioReasonPRIV_15a") + " " + (i + 1 - 4).ToString() + ": ";

                        // The last four fields do not depend on numberValue.
                        switch (bits)
                        {
                            case 1:
                                text += (string)App.mainWindow.FindResource("NioReasonPRIV_19");
                                break;
                            case 2:
                                text += (string)App.mainWindow.FindResource("NioReasonPRIV_20");
                                break;
                            case 3:
                                text += (string)App.mainWindow.FindResource("NioReasonPRIV_21");
                                break;
                        }
                    }
                }
            }

            return text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter only supports one-way bindings; any attempt to convert back throws.
            throw new NotSupportedException();
        }
    }
}
