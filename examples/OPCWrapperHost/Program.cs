/*
 * Loads OPCWrapper.OPCWrapper from the executable's folder and binds its static methods to typed
 * delegates by name. It then runs two clients: an OPC UA client that reads three variables by
 * polling and then works on files and user rights, and an OPC DA client that subscribes.
 * RegistrClient returns the instance id that each later call for that client takes. Output buffers
 * come back through byte** and go through Print, which relies on ReleaseBuffer being bound first.
 * Both clients are destroyed at the end.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

// Does what the native host does: loads the DLL, finds its exported functions by name
// (reflection stands in for the native loader), calls them, prints the results.
unsafe class Program
{
    delegate int InitFn();
    delegate int PrefixFn(char* buffer, int size);
    delegate int ReleaseFn(void* buffer);
    delegate uint SpawnFn();
    delegate void DestroyFn(uint instanceRef);
    /// <summary>
    /// The arguments are, in order: output, opcType, isolated flag, keepAlive, sessionTimeout,
    /// closeTimeout, retrialDelay, samplingInterval, publishingInterval, then the trusted endpoints
    /// text.
    /// </summary>
    delegate uint RegistrFn(byte** output, uint opcType, uint isolated, uint keepAlive, uint sessionTimeout,
        uint closeTimeout, uint retrialDelay, uint samplingInterval, uint publishingInterval, char* trustedEndpoints);
    delegate uint InitFnJson(char* configJson, uint instanceRef);
    delegate uint AddVariableFn(byte** output, char* tag, uint rangeType, uint beginIndex, uint endIndex, uint instanceRef);
    delegate uint OutputFn(byte** output, uint instanceRef);
    delegate uint OneTextFn(byte** output, char* text, uint instanceRef);
    delegate uint TwoTextFn(byte** output, char* first, char* second, uint instanceRef);
    delegate uint SendFileFn(byte** output, char* targetFileName, char* rawData, bool overwrite, uint instanceRef);

    /// <summary>
    /// Set in Main before any Export call. Export reads its methods from here.
    /// </summary>
    static Type wrapper;
    static ReleaseFn releaseBuffer;

    /// <summary>
    /// When no method has the name, GetMethod returns null and CreateDelegate throws
    /// ArgumentNullException.
    /// </summary>
    static T Export<T>(string name) where T : Delegate =>
        (T)Delegate.CreateDelegate(typeof(T), wrapper.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy));

    static char* Text(string text) => (char*)Marshal.StringToHGlobalAnsi(text); // freed at exit, as a short-lived host may

    // The DLL writes the output only on some paths; each written buffer is released once.
    static void Print(string call, uint result, ref byte* output)
    {
        // The text is read before the release, since the release hands the memory back to the DLL.
        string text = output == null ? "" : Marshal.PtrToStringAnsi((IntPtr)output);
        if (output != null)
            releaseBuffer(output);
        // Resetting to null means a later call that writes nothing prints an empty string instead
        // of reading the released pointer.
        output = null;
        Console.WriteLine(call + " -> " + result + ": " + text);
    }

    static void Main()
    {
        // GetType returns null if the type name is absent, and the first Export then fails.
        wrapper = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OPCWrapper.dll")).GetType("OPCWrapper.OPCWrapper");
        // Bound first because every Print call uses it.
        releaseBuffer = Export<ReleaseFn>("ReleaseBuffer");
        // Init runs before any other export.
        Console.WriteLine("Init: " + Export<InitFn>("DalrivoCSDll_Init")());
        byte* prefix = stackalloc byte[64];
        // The length is whatever the export returns, printed beside the text.
        int length = Export<PrefixFn>("GetDalrivoDllPrefix")((char*)prefix, 64);
        Console.WriteLine("Prefix: " + Marshal.PtrToStringAnsi((IntPtr)prefix) + " (" + length + " bytes)");

        // Each delegate is bound once and reused for both clients, which are told apart only by
        // their ids.
        var spawn = Export<SpawnFn>("SpawnOPCClient");
        var registr = Export<RegistrFn>("RegistrClient");
        var init = Export<InitFnJson>("OPCInit");
        var addVariable = Export<AddVariableFn>("AddVariable");
        var initItems = Export<OutputFn>("InitMultipleOPCItems");
        var read = Export<OutputFn>("ReadOPCMultipleValue");
        var getDirList = Export<OneTextFn>("GetDirList");
        var createFolder = Export<OneTextFn>("CreateFolder");
        var renameFile = Export<TwoTextFn>("RenameFile");
        var deleteFile = Export<OneTextFn>("DeleteFile");
        var sendFile = Export<SendFileFn>("SendFile");
        var receiveFile = Export<OneTextFn>("ReceiveFile");
        var getRights = Export<OneTextFn>("GetUserAccessRights");
        var giveRights = Export<TwoTextFn>("GiveUserAccessRights");
        var destroy = Export<DestroyFn>("DestroyOPCClient");
        byte* output = null;
        uint result;

        // OPC UA (type 2), isolated, polling reads.
        Console.WriteLine("SpawnOPCClient -> " + spawn());
        // Maps to opcType 2, isolated 1, keepAlive 5000, sessionTimeout 60000, closeTimeout 2000,
        // retrialDelay 5000, samplingInterval 500 and publishingInterval 500.
        uint ua = registr(&output, 2, 1, 5000, 60000, 2000, 5000, 500, 500, Text("opc.tcp://localhost:4840"));
        Print("RegistrClient(UA)", ua, ref output);
        // OPCInit writes no output buffer, so its result is printed directly. Subscribe is false
        // here, unlike the DA client.
        Console.WriteLine("OPCInit -> " + init(Text("{\"OpcServer\":\"opc.tcp://localhost:4840\",\"OpcType\":\"UA\",\"Subscribe\":false}"), ua));
        // Each tuple is tag, rangeType, beginIndex, endIndex. The R entry passes rangeType 2 over
        // indices 2 to 4, and the other two pass zeros.
        foreach (var v in new[] { ("ns=2;s=/Channel/ProgramInfo/progName", 0u, 0u, 0u), ("ns=2;s=/Channel/Spindle/actSpeed", 0u, 0u, 0u),
                                  ("ns=2;s=/Channel/Parameter/R", 2u, 2u, 4u) })
        {
            Print("AddVariable(" + v.Item1 + ")", addVariable(&output, Text(v.Item1), v.Item2, v.Item3, v.Item4, ua), ref output);
        }
        // Variables are added one by one, then initialized together, then read together.
        Print("InitMultipleOPCItems", initItems(&output, ua), ref output);
        Print("ReadOPCMultipleValue", read(&output, ua), ref output);

        // OPC DA (type 1), subscribed.
        uint da = registr(&output, 1, 0, 0, 0, 0, 0, 200, 0, Text(""));
        // The DA registration sets only opcType 1 and samplingInterval 200, with an empty
        // endpoints text. Every other setting is zero.
        Print("RegistrClient(DA)", da, ref output);
        Console.WriteLine("OPCInit -> " + init(Text("{\"MachineName\":\"localhost\",\"OpcServer\":\"Simulated.OpcDa.1\",\"OpcType\":\"DA\",\"Subscribe\":true}"), da));
        Print("AddVariable(Machine.ProgramName)", addVariable(&output, Text("Machine.ProgramName"), 0, 0, 0, da), ref output);
        // Range type 2 again, this time over indices 1 to 3.
        Print("AddVariable(Machine.RParameters)", addVariable(&output, Text("Machine.RParameters"), 2, 1, 3, da), ref output);
        Print("InitMultipleOPCItems", initItems(&output, da), ref output);
        // Waits between init and the read on the subscribed client. The UA polling read has no
        // such wait.
        Thread.Sleep(500);
        Print("ReadOPCMultipleValue", read(&output, da), ref output);

        // Files and user rights through the UA client.
        string folder = "\\Sinumerik\\FileSystem\\Part Program";
        // Every path below is built by appending backslash-separated names to this folder.
        Print("GetDirList", getDirList(&output, Text(folder), ua), ref output);
        Print("CreateFolder", createFolder(&output, Text(folder + "\\JOBS"), ua), ref output);
        // Overwrite is true, so a repeated run replaces an existing DEMO.MPF instead of failing on
        // it.
        Print("SendFile", sendFile(&output, Text(folder + "\\JOBS\\DEMO.MPF"), Text("G0 X10 Y10\nM30\n"), true, ua), ref output);
        Print("RenameFile", renameFile(&output, Text(folder + "\\JOBS\\DEMO.MPF"), Text(folder + "\\JOBS\\PART1.MPF"), ua), ref output);
        Print("GetDirList", getDirList(&output, Text(folder + "\\JOBS"), ua), ref output);
        Print("ReceiveFile", receiveFile(&output, Text(folder + "\\JOBS\\PART1.MPF"), ua), ref output);
        // The file is deleted before its folder, so the folder is empty when it is removed.
        Print("DeleteFile", deleteFile(&output, Text(folder + "\\JOBS\\PART1.MPF"), ua), ref output);
        Print("DeleteFile", deleteFile(&output, Text(folder + "\\JOBS"), ua), ref output);
        // The rights go as one comma-separated string.
        Print("GiveUserAccessRights", giveRights(&output, Text("operator"), Text("SinuReadAll,FsRead"), ua), ref output);
        Print("GetUserAccessRights", getRights(&output, Text("operator"), ua), ref output);

        // Each client is destroyed by its own id. The ids are only printed afterwards.
        destroy(da);
        destroy(ua);
        Console.WriteLine("DestroyOPCClient: " + da + ", " + ua);
    }
}
