/*
 * Holds one numeric tool parameter as a scaled integer _data, with decPointPosition giving the
 * implied decimal places, so 1234 with two places means 12.34. Values enter through numberValue
 * (raw scaled int), textValue (display string converted back through Display by type),
 * textValueWithoutConversion, InvariantCultureTextValue (culture-independent, unconverted) and
 * telegramValue (unsigned decimal wire form). Each path checks min and max, and on failure logs
 * and throws ArgumentOutOfRangeException. numberValue, textValue and textValueWithoutConversion
 * first let checkLinkedParameter take a bound from a sibling in the same DataStruct. After _data
 * changes, updateTextBoxString rebuilds the cached text that the textValue getter returns.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace toolmanager.Parameter
{
    public class ToolNumberParameter : ToolParameter
    {
        /// <summary>
        /// Inclusive bounds in scaled units, so with two decimal places a max of 1000 allows 10.00.
        /// checkLinkedParameter may overwrite one of them.
        /// </summary>
        public int min { get; set; }
        public int max { get; set; }
        /// <summary>
        /// Number of implied decimal places: 0 stores whole units and -1 stores tens, so
        /// InvariantCultureTextValue shows _data 12 as "120". Counts outside -1..7 format as "???".
        /// </summary>
        public short decPointPosition;
        /// <summary>
        /// When nonzero, overrides decPointPosition in the textValue setter and in
        /// updateTextBoxString. It does not apply to InvariantCultureTextValue,
        /// textValueWithoutConversion or realValue. Zero means no override.
        /// </summary>
        public short tempdecPointPosition;
        /// <summary>
        /// Selects the Display conversion: "Torque", "kForce", "akForce", "Tempr" and "Way" are
        /// converted (realValue handles all but "akForce"). Any other value, including null from
        /// the shorter constructor, is used as stored.
        /// </summary>
        public string type;

        /// <summary>
        /// Relation of this value to the linked parameter; NONE disables linking.
        /// </summary>
        public enum Operator : byte { NONE=0, GREATER_THAN, GREATER_OR_EQUAL, LESS_THAN, LESS_OR_EQUAL };

        private Operator op { get; set; }
        /// <summary>
        /// Name of the sibling in dataStruct whose value supplies a bound; empty when unlinked.
        /// </summary>
        private string linkedParameterName { get; set; }
       

        /// <summary>
        /// Stored value in scaled units; writes go through the data setter so change events are
        /// raised.
        /// </summary>
        protected int _data;
        /// <summary>
        /// Cached display text returned by the textValue getter. updateTextBoxString rebuilds it,
        /// and the textValue setters store it verbatim.
        /// </summary>
        protected string stringforTextBox = "";

        /// <summary>
        /// Write-only: stores the value and raises change events for all four value views whether
        /// or not it differed. Callers that must avoid redundant events compare with _data first.
        /// </summary>
        protected int data
        {
            set
            {
                _data = value;
                OnPropertyChanged(new PropertyChangedEventArgs("numberValue"));
                OnPropertyChanged(new PropertyChangedEventArgs("textValue"));
                OnPropertyChanged(new PropertyChangedEventArgs("telegramValue"));
                OnPropertyChanged(new PropertyChangedEventArgs("realValue"));
            }
        }
       

        public override string InvariantCultureTextValue
        {
            get
            {
                // Fixed decimals with a dot separator, e.g. _data 1234 with two places gives
                // "12.34" and -5 with one place gives "-0.5".
                switch (decPointPosition)
                {
                    case -1:
                        return String.Format(CultureInfo.InvariantCulture,"{0:0}", _data * 10.0);
                    case 0:
                        return _data.ToString();
                    case 1:
                        return String.Format(CultureInfo.InvariantCulture,"{0:0.0}", _data / 10.0);
                    case 2:
                        return String.Format(CultureInfo.InvariantCulture,"{0:0.00}", _data / 100.0);
                    case 3:
                        return String.Format(CultureInfo.InvariantCulture,"{0:0.000}", _data / 1000.0);
                    case 4:
                        return String.Format(CultureInfo.InvariantCulture,"{0:0.0000}", _data / 10000.0);
                    case 5:
                        return String.Format(CultureInfo.InvariantCulture,"{0:0.00000}", _data / 100000.0);
                    case 6:
                        return String.Format(CultureInfo.InvariantCulture,"{0:0.000000}", _data / 1000000.0);
                    case 7:
                        return String.Format(CultureInfo.InvariantCulture,"{0:0.0000000}", _data / 10000000.0);
                    default:
                        return "???";
                }
            }
            set
            {
                double newValue;
                // Parsed with invariant culture, so "12.5" is accepted regardless of the user's
                // locale; no Display conversion or tempdecPointPosition applies.
                if(double.TryParse(value, NumberStyles.Float,CultureInfo.InvariantCulture, out newValue))
                {
                    // Converts to the scaled int before the range check, e.g. "12.345" with
                    // decPointPosition 2 becomes 1234.5, which rounds to 1234 (Math.Round rounds
                    // halves to even).
                    newValue = Math.Round(newValue * Math.Pow(10, decPointPosition));
                    // This path skips checkLinkedParameter and does not set dataStruct to CHANGED,
                    // so the bounds used are whatever was last computed.
                    if (newValue <= max && newValue >= min)
                    {
                        // Writes and reformats only on a real change, so loading the same value
                        // again raises no events.
                        if (_data != (int)newValue)
                        {
                            data = (int)newValue;
                            updateTextBoxString();
                        }
                    }
                    else
                    {
                        // An out-of-range value is logged through a ThreadingHelper entry and then
                        // rejected, leaving _data as it was.
                        Threads.ThreadingHelper th = new Threads.ThreadingHelper("ToolNumberParameter:InvariantCultureTextValue", null, null);
                        th.addLog("ArgumentOutOfRangeException absichtlich ausgelöst. Parametername: " + name + " Wert: " + value.ToString());
                        throw new ArgumentOutOfRangeException("Außer Bereiches" + name);
                    }

                }
                else
                {
                    // Unparseable input is logged and rejected with the same exception type as an
                    // out-of-range value.
                    Threads.ThreadingHelper th = new Threads.ThreadingHelper("ToolNumberParameter:InvariantCultureTextValue", null, null);
                    th.addLog("ArgumentOutOfRangeException absichtlich ausgelöst. Parametername: " + name + " Wert: " + value.ToString());
                    throw new ArgumentOutOfRangeException("Ungültiger Wert" + name);
                }
            }
        }


        public override string textValue
        {
            get
            {
                // Returns the cached text, which may be the user's raw entry rather than a freshly
                // formatted value.
                return stringforTextBox;
            }
            set
            {
                // The entered text is stored and announced before validation, so a rejected entry
                // stays visible while _data keeps its old value.
                stringforTextBox = value;
                OnPropertyChanged(new PropertyChangedEventArgs("textValue"));
                double newValue;
                // Parses with the current culture, unlike InvariantCultureTextValue.
                if (double.TryParse(value, out newValue))
                {
                    // Reverses the per-type conversion that updateTextBoxString applies, before
                    // scaling to the stored integer.
                    switch (type)
                    {
                        case "Torque":
                            newValue = Display.calculateBackUpTorque(newValue);
                            break;
                        case "kForce":
                            // With global DMS distribution, the conversion depends on the current
                            // tool. RENRILOR and NIET2 tools need DMS ON in TOOLDATAB_PRIV,
                            // IXLELIN tools need TORQUE_SOURCE 1 in TOOLCONFIG, and other tools
                            // get none. Otherwise this struct's own DMS parameter decides.
                            if (dataStruct.dmsDistribution == DMS.GLOBAL)
                            {
                                if (App.ccurrentTool.toolType == TOOL_TYPE.RENRILOR || App.ccurrentTool.toolType == TOOL_TYPE.NIET2)
                                    if (App.ccurrentTool.dataStructsHash["TOOLDATAB_PRIV"] != null && App.ccurrentTool.getParameter("TOOLDATAB_PRIV", "DMS").numberValue == (int)DMS.ON)
                                        newValue = Display.calculateBackUpkForce(newValue);
                                if (App.ccurrentTool.toolType == TOOL_TYPE.IXLELIN && App.ccurrentTool.dataStructsHash["TOOLCONFIG"] != null
                                    && App.ccurrentTool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == 1)
                                    newValue = Display.calculateBackUpkForce(newValue);
                            }
                            else if (dataStruct.getGuiParameter("DMS").numberValue == (int)DMS.ON)
                                newValue = Display.calculateBackUpkForce(newValue);
                            break;
                        case "akForce":
                            newValue = Display.calculateBackUpkForce(newValue);
                            break;
                        case "Tempr":
                            newValue = Display.calculateBackUpTemperature(newValue);
                            break;
                        case "Way":
                            newValue = Display.calculateBackUpWay(newValue);
                            break;
                    }
                    // E.g. "1.5" with two decimal places becomes 150.
                    if (tempdecPointPosition != 0)
                    {
                        newValue = Math.Round(newValue * Math.Pow(10, tempdecPointPosition));
                    }
                    else
                        newValue = Math.Round(newValue * Math.Pow(10, decPointPosition));
                    // Refreshes min or max from the linked parameter just before the check, so the
                    // bound reflects the sibling's current value.
                    checkLinkedParameter();
                    if (newValue <= max && newValue >= min)
                    {
                        // Marks the owning struct CHANGED only on a real change.
                        // updateTextBoxString is not called, so the display keeps the text as
                        // typed.
                        if (_data != (int)newValue)
                        {
                            data = (int)newValue;
                            if (dataStruct != null)
                                dataStruct.state = STATE.CHANGED;
                        }
                    }
                    else
                    {
                        Threads.ThreadingHelper th = new Threads.ThreadingHelper("ToolNumberParameter:textValue", null, null);
                        th.addLog("ArgumentOutOfRangeException absichtlich ausgelöst. Parametername: " + name + " Wert: " + value.ToString());
                        throw new ArgumentOutOfRangeException("Außer Bereiches" + name);
                    }

                }
                else
                {
                    Threads.ThreadingHelper th = new Threads.ThreadingHelper("ToolNumberParameter:textValue", null, null);
                    th.addLog("ArgumentOutOfRangeException absichtlich ausgelöst. Parametername: " + name + " Wert: " + value.ToString());
                    throw new ArgumentOutOfRangeException("Ungültiger Wert" + name);
                }
            }
        }

        /// <summary>
        /// Same as the textValue setter but without Display conversion or the tempdecPointPosition
        /// override. The entry is taken in stored units, e.g. "2.5" with one decimal place becomes
        /// 25.
        /// </summary>
        public string textValueWithoutConversion
        {
            get
            {
                return stringforTextBox;
            }
            set
            {
                stringforTextBox = value;
                OnPropertyChanged(new PropertyChangedEventArgs("textValue"));
                double newValue;
                if (double.TryParse(value, out newValue))
                {
                    newValue = Math.Round(newValue * Math.Pow(10, decPointPosition));
                    checkLinkedParameter();
                    if (newValue <= max && newValue >= min)
                    {
                        if (_data != (int)newValue)
                        {
                            data = (int)newValue;
                            if (dataStruct != null)
                                dataStruct.state = STATE.CHANGED;
                        }
                    }
                    else
                    {
                        Threads.ThreadingHelper th = new Threads.ThreadingHelper("ToolNumberParameter:textValue", null, null);
                        th.addLog("ArgumentOutOfRangeException absichtlich ausgelöst. Parametername: " + name + " Wert: " + value.ToString());
                        throw new ArgumentOutOfRangeException("Außer Bereiches" + name);
                    }

                }
                else
                {
                    Threads.ThreadingHelper th = new Threads.ThreadingHelper("ToolNumberParameter:textValue", null, null);
                    th.addLog("ArgumentOutOfRangeException absichtlich ausgelöst. Parametername: " + name + " Wert: " + value.ToString());
                    throw new ArgumentOutOfRangeException("Ungültiger Wert" + name);
                }
            }
        }

        public override double realValue
        {
            get
            {
                // Unscaled value, e.g. _data 1234 with two places gives 12.34, then converted by
                // type; unlisted types, including "akForce", return it unchanged.
                double displayValue = ((double)_data / Math.Pow(10, decPointPosition));
                switch (type)
                {
                    case "Torque":
                        return Display.calculateDisplayTorque(displayValue);
                    case "kForce":
                        // Under global DMS, RENRILOR and NIET2 tools convert only when
                        // TOOLDATAB_PRIV has DMS ON. IXLELIN tools convert unconditionally here,
                        // and other tools return the plain value.
                        if (dataStruct.dmsDistribution == DMS.GLOBAL)
                        {
                            if (App.ccurrentTool.toolType == TOOL_TYPE.RENRILOR || App.ccurrentTool.toolType == TOOL_TYPE.NIET2)
                                if (App.ccurrentTool.dataStructsHash["TOOLDATAB_PRIV"] != null && App.ccurrentTool.getParameter("TOOLDATAB_PRIV", "DMS").numberValue == (int)DMS.ON)
                                    return Display.calculateDisplaykForce(displayValue);
                            if (App.ccurrentTool.toolType == TOOL_TYPE.IXLELIN)
                                return Display.calculateDisplaykForce(displayValue);
                            else
                                return displayValue;
                        }
                        if (dataStruct.getGuiParameter("DMS").numberValue == (int)DMS.ON)
                            return Display.calculateDisplaykForce(displayValue);
                        else
                            return displayValue;
                    case "Tempr":
                        return Display.calculateDisplayTemperature(displayValue);
                    case "Way":
                        return Display.calculateDisplayWay(displayValue);
                }
                return displayValue;
            }
            set
            {
                // Assignment always throws; the value can only be read.
                throw new Exception("darf nicht gesetzt werden");
            }
        }

        /// <summary>
        /// Rebuilds stringforTextBox from _data in five steps: unscale, convert by type, pick the
        /// decimal count, round, and format in the current culture. It then raises a textValue
        /// change. Writes that keep the user's text do not call it.
        /// </summary>
        public void updateTextBoxString()
        {
            try
            {
                double displayValue;
                displayValue = _data;
                int tempdecimalpoints;
                if (tempdecPointPosition != 0)
                {
                    // Positive counts divide by an integer power of ten; negative counts divide by
                    // a fraction, e.g. -1 divides by 0.1, which multiplies by ten.
                    if (tempdecPointPosition >= 0)
                        displayValue /= (int)Math.Pow(10, tempdecPointPosition);
                    else
                        displayValue /= Math.Pow(10, tempdecPointPosition);
                    tempdecimalpoints = tempdecPointPosition;
                }
                else
                {
                    if (decPointPosition >= 0)
                        displayValue /= (int)Math.Pow(10, decPointPosition);
                    else
                        displayValue /= Math.Pow(10, decPointPosition);
                    tempdecimalpoints = decPointPosition;
                }
                // Conversion also replaces the decimal count with a fixed one per display unit,
                // e.g. TORQUE.NEWTONMETER shows two decimals; "Tempr" keeps the stored count.
                switch (type)
                {
                    case "Torque":
                        displayValue = Display.calculateDisplayTorque(displayValue);
                        switch (Display.torqueUnits)
                        {
                            case TORQUE.NEWTONMETER:
                                tempdecimalpoints = 2;
                                break;
                            case TORQUE.KILOGRAMFORCEMETER:
                                tempdecimalpoints = 3;
                                break;
                            case TORQUE.POUNDFORCEINCH:
                                tempdecimalpoints = 1;
                                break;
                            case TORQUE.POUNDFORCEFEET:
                                tempdecimalpoints = 2;
                                break;
                            case TORQUE.OUNCEFORCEINCH:
                                tempdecimalpoints = 0;
                                break;
                            case TORQUE.OUNCEFORCEFEET:
                                tempdecimalpoints = 1;
                                break;
                            case TORQUE.POUNDALINCH:
                                tempdecimalpoints = 0;
                                break;
                            case TORQUE.POUNDALFEET:
                                tempdecimalpoints = 1;
                                break;
                        }
                        break;
                    case "kForce":
                        // Same tool-dependent DMS decision as the textValue setter, and a null
                        // current tool also means no conversion. Without conversion, the value is
                        // shown with two decimals.
                        if (dataStruct.dmsDistribution == DMS.GLOBAL)
                        {
                            if (App.ccurrentTool != null
                                && ((App.ccurrentTool.toolType == TOOL_TYPE.RENRILOR || App.ccurrentTool.toolType == TOOL_TYPE.NIET2) 
                                    && App.ccurrentTool.dataStructsHash["TOOLDATAB_PRIV"] != null 
                                    && App.ccurrentTool.getParameter("TOOLDATAB_PRIV", "DMS").numberValue == (int)DMS.ON 
                                    || (App.ccurrentTool.toolType == TOOL_TYPE.IXLELIN && App.ccurrentTool.dataStructsHash["TOOLCONFIG"] != null
                                    && App.ccurrentTool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == 1)))
                            {
                                displayValue = Display.calculateDisplaykForce(displayValue);
                                switch (Display.kforceUnits)
                                {
                                    case KFORCE.KILONEWTON:
                                        tempdecimalpoints = 2;
                                        break;
                                    case KFORCE.KILOPOUND_FORCE:
                                        tempdecimalpoints = 0;
                                        break;
                                }
                            }
                            else
                                tempdecimalpoints = 2;
                        }
                        else if (dataStruct.getGuiParameter("DMS").numberValue == (int)DMS.ON)
                        {

                            displayValue = Display.calculateDisplaykForce(displayValue);

                            switch (Display.kforceUnits)
                            {
                                case KFORCE.KILONEWTON:
                                    tempdecimalpoints = 2;
                                    break;
                                case KFORCE.KILOPOUND_FORCE:
                                    tempdecimalpoints = 0;
                                    break;
                            }
                        }
                        else
                            tempdecimalpoints = 2;
                        break;
                    case "akForce":
                        displayValue = Display.calculateDisplaykForce(displayValue);
                        switch (Display.kforceUnits)
                        {
                            case KFORCE.KILONEWTON:
                                tempdecimalpoints = 2;
                                break;
                            case KFORCE.KILOPOUND_FORCE:
                                tempdecimalpoints = 0;
                                break;
                        }
                        break;
                    case "Tempr":
                        displayValue = Display.calculateDisplayTemperature(displayValue);
                        break;
                    case "Way":
                        displayValue = Display.calculateDisplayWay(displayValue);
                        switch (Display.wayUnits)
                        {
                            case WAY.MM:
                                tempdecimalpoints = 2;
                                break;
                            case WAY.INCH:
                                tempdecimalpoints = 3;
                                break;
                        }
                        break;
                }


                // Negative counts skip rounding, since Math.Round rejects a negative digit count.
                if (tempdecimalpoints >= 0)
                    displayValue = Math.Round(displayValue, tempdecimalpoints);

                // -1 and 0 both show whole numbers, and any other count outside 1..7 gives "???".
                // Formatting uses the current culture, so the separator may be a comma.
                switch (tempdecimalpoints)
                {
                    case -1:
                    case 0:
                        stringforTextBox = String.Format("{0:0}", displayValue);
                        break;
                    case 1:
                        stringforTextBox = String.Format("{0:0.0}", displayValue);
                        break;
                    case 2:
                        stringforTextBox = String.Format("{0:0.00}", displayValue);
                        break;
                    case 3:
                        stringforTextBox = String.Format("{0:0.000}", displayValue);
                        break;
                    case 4:
                        stringforTextBox = String.Format("{0:0.0000}", displayValue);
                        break;
                    case 5:
                        stringforTextBox = String.Format("{0:0.00000}", displayValue);
                        break;
                    case 6:
                        stringforTextBox = String.Format("{0:0.000000}", displayValue);
                        break;
                    case 7:
                        stringforTextBox = String.Format("{0:0.0000000}", displayValue);
                        break;
                    default:
                        stringforTextBox = "???";
                        break;
                }
                OnPropertyChanged(new PropertyChangedEventArgs("textValue"));
            }
            catch (Exception ex)
            {
                // Any exception is only traced, so stringforTextBox keeps its previous text and no
                // change event is raised.
                System.Diagnostics.Trace.WriteLine("Ausnahme aus updateTextBoxString(..):" + ex.ToString());
            }
        }




        public override int numberValue
        {
            get
            {
                return _data;
            }
            set
            {
                // Raw scaled value: linked bounds are refreshed, then min and max are checked. On
                // a real change, dataStruct is set to CHANGED and the text is reformatted.
                checkLinkedParameter();
                if (value <= max && value >= min)
                {
                    if (_data != value)
                    {
                        data = value;
                        if (dataStruct != null)
                            dataStruct.state = STATE.CHANGED;
                        updateTextBoxString();
                    }
                }
                else
                {
                    Threads.ThreadingHelper th = new Threads.ThreadingHelper("ToolNumberParameter:numberValue", null, null);
                    th.addLog("ArgumentOutOfRangeException absichtlich ausgelöst. Parametername: " + name + " Wert: " + value.ToString());
                    throw new ArgumentOutOfRangeException("Außer Bereiches");
                }

            }
        }

        /// <summary>
        /// A signed parameter is sent as an unsigned 16-bit value, e.g. -1 is sent as "65535".
        /// When min is below -32768, the value is wrapped as a 32-bit number instead.
        /// </summary>
        public override string telegramValue
        {
            get
            {
                // With min at 0 or above, the value is sent as plain decimal without wrapping,
                // e.g. 70000 is sent as "70000".
                if (min >= 0)
                    return _data.ToString();
                else
                {
                    if (_data < 0)
                        return (min < -32768 ? 4294967296L + _data : 65536 + _data).ToString();
                    else
                        return _data.ToString();
                }
            }
            set
            {
                long newValue;
                // Parsed as long so wrapped unsigned 32-bit input up to 4294967295 fits before it
                // is mapped back to int.
                if (!long.TryParse(value, out newValue))
                {
                    Threads.ThreadingHelper th = new Threads.ThreadingHelper("ToolNumberParameter:telegramValue", null, null);
                    th.addLog("ArgumentOutOfRangeException absichtlich ausgelöst. Parametername: " + name + " Wert: " + value.ToString());
                    throw new ArgumentOutOfRangeException("Ungültiger Wert");
                }
                // Inverse of the getter: "4294967295" becomes -1 when min is below -32768, and
                // "65535" becomes -1 when min lies between -32768 and -1.
                if (min < 0 && min < -32768 && newValue >= 0x80000000)
                {
                    newValue = newValue - 4294967295 - 1;
                }
                if (min < 0 && min >= -32768 && newValue >= 32768)
                    newValue -= 65536;
                // Unlike numberValue, this path neither consults linked bounds nor sets dataStruct
                // to CHANGED, and it writes data and raises events even when the value is
                // unchanged.
                if (newValue <= max && newValue >= min)
                {
                    data = (int)newValue;
                    updateTextBoxString();
                }
                else
                {
                    Threads.ThreadingHelper th = new Threads.ThreadingHelper("ToolNumberParameter:telegramValue", null, null);
                    th.addLog("ArgumentOutOfRangeException absichtlich ausgelöst. Parametername: " + name + " Wert: " + value.ToString());
                    throw new ArgumentOutOfRangeException("Außer Bereiches");
                }

            }
        }

        /// <summary>
        /// Builds an unlinked parameter with no DataStruct and no type, ignoring linked. The
        /// default is assigned without a range check, and malformed numbers make int.Parse or
        /// short.Parse throw.
        /// </summary>
        public ToolNumberParameter(string name, string min, string max, string linked, string decPointPosition, string defValue)
        {
            this.name = name;

            this.min = int.Parse(min);
            this.max = int.Parse(max);

            data = int.Parse(defValue);

            op = Operator.NONE;
            linkedParameterName = "";

            this.decPointPosition = short.Parse(decPointPosition);
            // Built last because the text depends on decPointPosition, which is parsed after data
            // is set.
            updateTextBoxString();
        }

        public ToolNumberParameter(DataStruct dataStruct, string name, string min, string max, string linked, string decPointPosition, string defValue, string type)
        {
            this.dataStruct = dataStruct;
            this.name = name;

            this.min = int.Parse(min);
            this.max = int.Parse(max);

            data = int.Parse(defValue);

            op = Operator.NONE;
            linkedParameterName = "";
            // linked has the form "operator:name", e.g. ">=:START" takes min from sibling START.
            // Linking needs a DataStruct, and an unrecognised operator leaves op at NONE, which
            // disables linking.
            if (linked != "")
            {
                string[] s = linked.Split(':');

                if (dataStruct != null)
                {
                    linkedParameterName = s[1];
                    switch (s[0])
                    {
                        case ">=":
                            op = Operator.GREATER_OR_EQUAL;
                            break;
                        case ">":
                            op = Operator.GREATER_THAN;
                            break;
                        case "<=":
                            op = Operator.LESS_OR_EQUAL;
                            break;
                        case "<":
                            op = Operator.LESS_THAN;
                            break;
                    }
                }
            }

            this.decPointPosition = short.Parse(decPointPosition);
            this.type = type;
            updateTextBoxString();
        }

        /// <summary>
        /// Copies a bound from the linked sibling, e.g. "&lt;:END" with END at 50 sets max to 49.
        /// The bound stays overwritten until the next call. A missing sibling leaves the bounds
        /// unchanged, and a sibling of a non-numeric parameter type fails the cast with
        /// InvalidCastException.
        /// </summary>
        private void checkLinkedParameter()
        {
            if (op != Operator.NONE && linkedParameterName != "" && dataStruct != null)
            {
                ToolNumberParameter p = ((ToolNumberParameter)dataStruct.getGuiParameter(linkedParameterName));
                if (p != null)
                {
                    switch (op)
                    {
                        case Operator.GREATER_OR_EQUAL:
                            min = p.numberValue;
                            break;
                        case Operator.GREATER_THAN:
                            min = p.numberValue + 1;
                            break;
                        case Operator.LESS_OR_EQUAL:
                            max = p.numberValue;
                            break;
                        case Operator.LESS_THAN:
                            max = p.numberValue - 1;
                            break;
                    }
                }
            }
        }
    }



}
