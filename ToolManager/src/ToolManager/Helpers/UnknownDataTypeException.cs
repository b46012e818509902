/*
 * Exception type that carries an optional message and adds no fields.
 */
using System;

namespace ToolManager.Helpers
{
    public class UnknownDataTypeException : Exception
    {
        public UnknownDataTypeException() { }
        public UnknownDataTypeException(string message) : base(message) { }
    }
}
