// Stands in for the attribute of the DllExport build tool (not served). On Windows that tool rewrites
// the built DLL so each static method marked with it becomes a native export under ExportName with the
// given calling convention. Here nothing is rewritten: the attribute only carries the export name, and a
// host (the examples, the tests) finds the method by that name through reflection.
namespace System.Runtime.InteropServices
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public sealed class DllExportAttribute : Attribute
    {
        public DllExportAttribute(string exportName)
        {
            ExportName = exportName;
        }

        /// <summary>The name the native host imports.</summary>
        public string ExportName { get; }

        public CallingConvention CallingConvention { get; set; } = CallingConvention.StdCall;
    }
}
