/*
 * Packs a list of child parameters into one hex telegram string and splits such a string back into
 * them. Reading walks parameterList in order: plain ToolNumberParameter entries become four hex
 * digits, ToolStringParameter entries add their own telegram text, and an upper-case CRC-16 from
 * ComThread is appended. Writing consumes the string with the same field widths and hands each
 * slice to the matching child. textValue and InvariantCultureTextValue both go through
 * telegramValue; they differ only in whether the owning DataStruct is marked CHANGED.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using toolmanager.Threads;

namespace toolmanager.Parameter
{
    public class HexFieldParameter : ToolParameter
    {
        /// <summary>
        /// Child parameters in telegram order, so the order fixes each field's offset. Type checks
        /// use exact GetType equality, so subclasses such as ToolNumber8BitParameter match neither
        /// branch and contribute nothing.
        /// </summary>
        public List<ToolParameter> parameterList;

        public Hashtable bitsHash;
        /// <summary>
        /// Cleared only while InvariantCultureTextValue assigns, so that path updates the children
        /// without setting dataStruct.state to CHANGED.
        /// </summary>
        private bool notifyChange = true;

        private ushort data
        {
            set
            {
                OnPropertyChanged(new PropertyChangedEventArgs("numberValue"));
                OnPropertyChanged(new PropertyChangedEventArgs("textValue"));
                OnPropertyChanged(new PropertyChangedEventArgs("telegramValue"));
            }
        }      

        public override string InvariantCultureTextValue
        {
            get
            {
                return textValue;
            }
            set
            {
                notifyChange = false;
                textValue = value;
                notifyChange = true;
            }
        }
       

        public override string textValue
        {
            get
            {
                return telegramValue;
            }
            set
            {
                // The comparison rebuilds the whole telegram, CRC included, so assigning an
                // identical string causes no writes and no state change.
                if (textValue != value)
                {
                    telegramValue = value;
                    if (notifyChange) { dataStruct.state = STATE.CHANGED; }
                }
            }
        }

        public override string telegramValue
        {
            get
            {
                string tempstr = "";
                // The loop stops before the last list entry, so that entry is never written here;
                // the CRC is appended after the loop.
                for (int i = 0; i < parameterList.Count - 1; i++)
                {
                    if (parameterList[i].GetType() == typeof(ToolNumberParameter))
                    {
                        // "X4" formats the low 16 bits of the stored scaled int, so a negative
                        // value is written as 4 hex digits in two's complement.
                        tempstr += (parameterList[i].numberValue & 0xFFFF).ToString("X4");
                    }
                    else if (parameterList[i].GetType() == typeof(ToolStringParameter))
                    {
                        tempstr += parameterList[i].telegramValue;
                    }
                }
                tempstr += ComThread.crc_16(tempstr).ToUpper();
                return tempstr;
            }
            set
            {
                string telegramString = value;
                try
                {
                    // Running character offset into the string, e.g. a number followed by a string
                    // of length 6 reads characters 0-3, then 4-9.
                    int start = 0;
                    for (int i = 0; i < parameterList.Count; i++)
                    {
                        if (parameterList[i].GetType() == typeof(ToolNumberParameter))
                        {
                            // Four hex digits become a decimal string, e.g. "FFFF" gives "65535",
                            // which the child's telegramValue setter turns into -1 when its min
                            // lies between -32768 and -1.
                            parameterList[i].telegramValue = int.Parse(telegramString.Substring(start, 4), NumberStyles.HexNumber).ToString();
                            start += 4;
                        }
                        else if (parameterList[i].GetType() == typeof(ToolStringParameter))
                        {
                            parameterList[i].telegramValue = (telegramString.Substring(start, ((ToolStringParameter)parameterList[i]).getLength()));
                            start += ((ToolStringParameter)parameterList[i]).getLength();
                        }
                    }
                }
                catch
                {
                    // Any failure resets every child through textValue: numbers to "0" and strings
                    // to empty. Such failures include a string too short for Substring, a non-hex
                    // digit, or a child rejecting its value. This also overwrites children that
                    // were already filled from the string.
                    for (int i = 0; i < parameterList.Count; i++)
                    {
                        if (parameterList[i].GetType() == typeof(ToolNumberParameter))
                        {
                            parameterList[i].textValue = "0";
                        }
                        else if (parameterList[i].GetType() == typeof(ToolStringParameter))
                        {
                            parameterList[i].textValue = "";
                        }
                    }
                }
            }
        }

        public override double realValue
        {
            get
            {
                // Both accessors always throw; a hex field has no single numeric value.
                throw new ArgumentOutOfRangeException("HexField-Paramter " + name + "darf nicht als reele Zahl verwendet werden");
            }
            set
            {
                throw new ArgumentOutOfRangeException("HexField-Paramter " + name + "darf nicht als reele Zahl verwendet werden");
            }
        }

        public HexFieldParameter(string name)
        {
            this.name = name;
            parameterList = new List<ToolParameter>();
            bitsHash = new Hashtable();
        }
        public HexFieldParameter(DataStruct dataStruct, string name)
        {
            // Only this constructor attaches the owning DataStruct, whose state the textValue
            // setter sets to CHANGED.
            this.dataStruct = dataStruct;
            this.name = name;
            parameterList = new List<ToolParameter>();
            bitsHash = new Hashtable();
        }
    }
}
