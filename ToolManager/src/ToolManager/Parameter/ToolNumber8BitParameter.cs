/*
 * Variant of ToolNumberParameter whose telegram form is a single unsigned byte. Negative values
 * are sent as 256 plus the value, and when min is below zero, values from 0x80 upward are read
 * back as negative. Range checks and display text come from the base class; realValue is disabled.
 */
using System;

namespace toolmanager.Parameter
{
    public class ToolNumber8BitParameter : ToolNumberParameter
    {
        public override string telegramValue
        {
            get
            {
                if (min >= 0)
                    return _data.ToString();
                else
                {
                    // E.g. -1 is sent as "255" and -128 as "128".
                    if (_data < 0)
                        return (256 + _data).ToString();
                    else
                        return _data.ToString();
                }
            }
            set
            {
                int newValue;
                if (!int.TryParse(value, out newValue))
                {
                    Threads.ThreadingHelper th = new Threads.ThreadingHelper("ToolNumber8BitParameter:telegramValue", null, null);
                    th.addLog("ArgumentOutOfRangeException absichtlich ausgelöst. Parametername: " + name + " Wert: " + value.ToString());
                    throw new ArgumentOutOfRangeException("Ungültiger Wert");
                }
                // Wraps back to signed, e.g. "200" becomes -56; with min at 0 or above the value
                // is kept as parsed, so 200 must lie within max.
                if (min < 0 && newValue >= 0x80)
                    newValue -= 256;
                // Unlike the base numberValue setter, this path neither consults linked bounds nor
                // sets dataStruct to CHANGED, and it writes data even when the value is unchanged.
                if (newValue <= max && newValue >= min)
                {
                    data = newValue;
                    updateTextBoxString();
                }
                else
                {
                    Threads.ThreadingHelper th = new Threads.ThreadingHelper("ToolNumber8BitParameter:telegramValue", null, null);
                    th.addLog("ArgumentOutOfRangeException absichtlich ausgelöst. Parametername: " + name + " Wert: " + value.ToString());
                    throw new ArgumentOutOfRangeException("Außer Bereiches");
                }

            }
        }
       
        public override double realValue
        {
            get
            {
                // Both accessors always throw, so callers must use numberValue or textValue.
                throw new ArgumentOutOfRangeException("8Bit-Paramter " + name + "darf nicht als reele Zahl verwendet werden");
            }
            set
            {
                throw new ArgumentOutOfRangeException("8Bit-garamter " + name + "darf nicht als reele Zahl verwendet werden");
            }
        }
        public ToolNumber8BitParameter(string name, string min, string max, string linked, string decPointPosition, string defValue)
            : base(name, min, max, linked, decPointPosition, defValue)
        { }
        public ToolNumber8BitParameter(DataStruct dataStruct, string name, string min, string max, string linked, string decPointPosition, string defValue, string type)
            : base(dataStruct, name, min, max, linked, decPointPosition, defValue, type)
        { }

    }
}
