/*
 * Loads ToolsWrapper.ToolsWrapper, calls its init and prefix exports, then asks GetFileMetadata
 * about each command-line path for three info types. For each query it prints the boolean result
 * with the returned text, and releases the buffer through ReleaseBuffer after printing it. Each
 * path is copied once to unmanaged ANSI memory and freed after its three queries.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

// Does what the native host does: loads the DLL, finds its exported functions by name
// (reflection stands in for the native loader), calls them, prints the results.
unsafe class Program
{
    delegate int InitFn();
    delegate int PrefixFn(char* buffer, int size);
    delegate bool MetadataFn(char* fileName, int infoType, byte** output, uint instanceRef);
    delegate bool ReleaseFn(void* buffer);

    /// <summary>
    /// Takes the type explicitly. With no matching method, CreateDelegate throws.
    /// </summary>
    static T Export<T>(Type type, string name) where T : Delegate =>
        (T)Delegate.CreateDelegate(typeof(T), type.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy));

    static void Main(string[] args)
    {
        Assembly dll = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ToolsWrapper.dll"));
        Type wrapper = dll.GetType("ToolsWrapper.ToolsWrapper");
        Console.WriteLine("Init: " + Export<InitFn>(wrapper, "DalrivoCSDll_Init")());

        byte* prefix = stackalloc byte[64];
        int length = Export<PrefixFn>(wrapper, "GetDalrivoDllPrefix")((char*)prefix, 64);
        Console.WriteLine("Prefix: " + Marshal.PtrToStringAnsi((IntPtr)prefix) + " (" + length + " bytes)");

        var getFileMetadata = Export<MetadataFn>(wrapper, "GetFileMetadata");
        var releaseBuffer = Export<ReleaseFn>(wrapper, "ReleaseBuffer");
        foreach (string file in args)
        {
            IntPtr name = Marshal.StringToHGlobalAnsi(file);
            foreach (int info in new[] { 1, 10, 13 }) // ProductName, FileVersion, CompanyName
            {
                byte* output = null;
                // Instance 0 is passed, since no client is registered.
                bool ok = getFileMetadata((char*)name, info, &output, 0);
                Console.WriteLine(file + " [" + info + "] " + ok + ": " + Marshal.PtrToStringAnsi((IntPtr)output));
                // Released only after the text has been read out of it.
                releaseBuffer(output);
            }
            Marshal.FreeHGlobal(name);
        }
    }
}
