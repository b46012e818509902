/*
 * Holds a string that cannot become null: the setter throws NullReferenceException on null, and
 * the constructor defaults to an empty string.
 */
using System;

namespace ToolManager.ViewModel
{
    internal class Buffer
    {
        private string value_ = "";
        public string Value { get {
                return value_;
            }
            set
            {
                value_ = value ?? throw new NullReferenceException();
            }
        }

        public Buffer(string value = "")
        {
            Value = value;
        }
    }
}
