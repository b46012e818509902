// Stands in for the OpcLabs.BaseLib part of OpcLabs QuickOPC (not served): licence registration,
// operation results and the error raised by the simulated server.
using System;
using System.Reflection;

namespace OpcLabs.BaseLib
{
    /// <summary>Outcome of one operation: succeeded when it carries no exception.</summary>
    public abstract class OperationResult
    {
        protected OperationResult(Exception exception) { Exception = exception; }

        public Exception Exception { get; set; }

        public bool Succeeded => Exception == null;
    }
}

namespace OpcLabs.BaseLib.OperationModel
{
    public class ValueResult : OperationResult
    {
        public ValueResult(object value) : base(null) { Value = value; }

        public ValueResult(Exception exception) : base(exception) { }

        public object Value { get; }
    }
}

namespace OpcLabs.BaseLib.Diagnostics
{
    /// <summary>An error reported by a server, named by its status or error code.</summary>
    public class OperationException : Exception
    {
        public OperationException(string errorCode, string message) : base(errorCode + ": " + message) { }
    }
}

namespace OpcLabs.BaseLib.ComponentModel
{
    /// <summary>
    /// Licence registration: the stand-in checks no licence and refuses every registration.
    /// </summary>
    public class LicensingManagement
    {
        public static LicensingManagement Instance { get; } = new LicensingManagement();

        public void RegisterManagedResourceWithExistenceCheck(string componentName, string licenseType,
            Assembly assembly, string resourceName)
        {
            throw new InvalidOperationException("The license resource \"" + resourceName + "\" of " + componentName + " is not accepted.");
        }
    }
}
