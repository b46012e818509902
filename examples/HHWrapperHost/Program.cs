/*
 * Reads each DllExportAttribute's first constructor argument to map export names to static
 * methods, takes the name prefix from the one export ending in GetDalrivoDllPrefix, and binds each
 * call to a typed delegate through Export. The client id from RegistrClient is passed to every
 * later call. Both Call overloads print the result with the text the DLL wrote. The sequence runs
 * connect, status reads, error reads, data-access paths and messages, then Disconnect before
 * DestroyHHClient.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

// Does what the native host does: loads HHWrapper.dll, finds its exported functions by their export names
// (reflection over the DllExport attributes stands in for the native loader), calls them in a host's order
// and prints each result. Each output buffer is HGlobal memory that the host frees.
// Argument: the controller's host address (default localhost).
unsafe class Program
{
    /// <summary>
    /// Each byte** receives a pointer that the DLL allocates. Each char* carries ANSI bytes even
    /// though its type is char.
    /// </summary>
    delegate int PrefixFn(char* buffer, int size);
    delegate uint RegisterFn(byte** output);
    delegate bool CallFn(byte** output, uint instanceRef);
    delegate bool JsonFn(byte** output, char* json, uint instanceRef);

    /// <summary>
    /// Keyed by the full export name, prefix included. It is filled once in Main before the first
    /// Export call.
    /// </summary>
    static Dictionary<string, MethodInfo> exports;
    /// <summary>
    /// Export prepends this, so that with prefix ABC the export ABCRegistrClient is reached as
    /// Export("RegistrClient").
    /// </summary>
    static string prefix;

    /// <summary>
    /// A name absent from the dictionary throws KeyNotFoundException here, before any native-style
    /// call is made.
    /// </summary>
    static T Export<T>(string name) where T : Delegate => (T)Delegate.CreateDelegate(typeof(T), exports[prefix + name]);

    static string Take(byte* output)
    {
        // The text is read up to its first zero byte before the buffer is freed, because reading
        // it afterwards would touch released memory.
        string text = Marshal.PtrToStringAnsi((IntPtr)output);
        Marshal.FreeHGlobal((IntPtr)output);
        return text;
    }

    static bool Call(string name, uint id)
    {
        byte* output = null;
        bool ok = Export<CallFn>(name)(&output, id);
        Console.WriteLine(name + ": " + ok + " " + Take(output));
        return ok;
    }

    static bool Call(string name, string json, uint id)
    {
        byte* output = null;
        // The JSON is copied to unmanaged memory and freed as soon as the call returns, so the DLL
        // cannot use this pointer later.
        IntPtr text = Marshal.StringToHGlobalAnsi(json);
        bool ok = Export<JsonFn>(name)(&output, (char*)text, id);
        Marshal.FreeHGlobal(text);
        Console.WriteLine(name + " " + json + ": " + ok + " " + Take(output));
        return ok;
    }

    static void Main(string[] args)
    {
        Assembly dll = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HHWrapper.dll"));
        // Matches the attribute by type name alone. ToDictionary throws if two methods export the
        // same name.
        exports = (from type in dll.GetTypes()
                   from method in type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly)
                   from attribute in method.GetCustomAttributesData()
                   where attribute.AttributeType.Name == "DllExportAttribute"
                   select new { name = (string)attribute.ConstructorArguments[0].Value, method })
                  .ToDictionary(e => e.name, e => e.method);

        // The size is passed as 64, so the export knows the bound of this stack buffer.
        byte* buffer = stackalloc byte[64];
        // Single throws unless exactly one export ends with this name.
        prefix = exports.Keys.Single(k => k.EndsWith("GetDalrivoDllPrefix")).Replace("GetDalrivoDllPrefix", "");
        Export<PrefixFn>("GetDalrivoDllPrefix")((char*)buffer, 64);
        Console.WriteLine("Prefix: " + Marshal.PtrToStringAnsi((IntPtr)buffer));

        byte* output = null;
        // This id is the handle every later call takes.
        uint id = Export<RegisterFn>("RegistrClient")(&output);
        Console.WriteLine("RegistrClient: " + id + " " + Take(output));

        string host = args.Length > 0 ? args[0] : "localhost";
        string config = "{\"Alias\":\"HHWrapperHost\",\"IPAddress\":\"" + host + "\",\"CNCType\":\"DNC_CNC_TYPE_MILL\","
            + "\"DNCProtocol\":\"DNC_PROTOCOL_TCPIP\",\"ComInProcess\":true,\"UseConnectRequest\":true}";
        // With ConnectRequest the machine becomes available later: the host calls Connect again until it is.
        for (int attempt = 0; attempt < 20 && !Call("Connect", config, id); attempt++)
        {
            // At most 20 tries, 100 apart, then the program goes on even if Connect never returned
            // true.
            Thread.Sleep(100);
        }

        Thread.Sleep(1000); // the controller runs its program meanwhile
        for (int i = 0; i < 4; i++)
        {
            Call("GetProgramStatus", id);
        }
        Call("GetExecutionPoint", id);
        Call("GetExecutionMode", id);
        Call("GetOverrideInfo", id);
        Call("GetVersionNcSoftware", id);
        Call("GetVersionComInterface", id);
        // GetNextError is called only after GetFirstError succeeds. It repeats until it returns
        // false.
        if (Call("GetFirstError", id))
        {
            while (Call("GetNextError", id)) { }
        }
        // Inside the verbatim string, each \\ stays as two characters, which the JSON reader turns
        // into one backslash.
        Call("SetDataAccessPath", @"[{""dataAccessPath"":""\\PLC\\program\\symbol\\global\\PART_COUNT""},{""dataAccessPath"":""\\TABLE\\TOOL\\T\\1\\L""}]", id);
        Call("GetDataAccessValue", @"{""dataAccessPath"":""\\PLC\\program\\symbol\\global\\PART_COUNT""}", id);
        // Drains messages until the export reports false.
        while (Call("GetExecutionMessage", id)) { }
        // Disconnect comes before DestroyHHClient, while the id is still registered.
        Call("Disconnect", id);
        Call("DestroyHHClient", id);
    }
}
