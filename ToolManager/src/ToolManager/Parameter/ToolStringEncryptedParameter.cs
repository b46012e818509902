/*
 * Holds a string parameter whose length limit depends on a leading '§': such values may have up to
 * length*2+1 characters, others only length. The textValue setter applies that limit, and the
 * telegramValue getter applies the same limit when it pads or trims. Setting textValue rejects
 * longer text by logging and throwing. A changed value marks the shared dataStruct as CHANGED when
 * notifyChange is set.
 */
using System;

namespace toolmanager.Parameter
{
    public class ToolStringEncryptedParameter : ToolStringParameter
    {
        public override string textValue
        {
            get
            {
                return _data;
            }
            set
            {
                int tempLength = length;

                if (value.Length > 0 && value[0] == '§')
                {
                    // For example, with length 10 a value starting with '§' may have 21
                    // characters, while any other value may have only 10.
                    tempLength = length*2 + 1;
                }

                if (value.Length <= tempLength)
                {
                    // Only a value that differs is stored, so setting the same text again leaves
                    // the state untouched.
                    if (_data != value)
                    {
                        data = value;

                        if (notifyChange)
                        {
                            dataStruct.state = STATE.CHANGED;
                        }
                    }
                }
                else
                {
                    // Writes the parameter name and the rejected value to the log before throwing.
                    new toolmanager.Threads.ThreadingHelper("ToolStringEncryptedParameter:textValue",null,null).addLog("ArgumentOutOfRangeException absichtlich ausgelöst. Parametername: " + name + " Wert:" + value);
                    throw new ArgumentOutOfRangeException("Außer Bereiches" + name);
                }
            }
        }

        public override string telegramValue
        {
            get
            {
                string tmpdata = data;
                int tmpLength = length;

                if (tmpdata.Length>0 && tmpdata[0] == '§')
                {
                    tmpLength = length*2 + 1;
                }

                if (tmpdata.Length > tmpLength)
                {   // Data gets trimmed if its longer than possible to store in telegram
                    tmpdata = tmpdata.Substring(0, tmpLength);
                }
                else
                {   // Fills empty space with ' ' if data is shorter than possable to store in telegram
                    tmpdata = tmpdata.PadRight(tmpLength, ' ');
                }

                // Semicolons become non-breaking spaces here, and the telegramValue setter turns
                // them back into semicolons.
                tmpdata = tmpdata.Replace(';', '\u00A0');
                    
                return tmpdata;
            }
            set
            {
                value = value.Replace('\u00A0', ';');
                // Trim removes the padding added by the getter. It runs after semicolons are
                // restored, so semicolons at the ends are kept.
                data = value.Trim();
            }
        }

        public ToolStringEncryptedParameter(string name, string length)
            : base(name, length)
        {

        }

        public ToolStringEncryptedParameter(DataStruct dataStruct, string name, string length)
            : base(dataStruct, name, length)
        {

        }

        public ToolStringEncryptedParameter(DataStruct dataStruct, string name, string length, string defaultData)
            : base(dataStruct, name, length, defaultData)
        {
                
        }
    }
}
