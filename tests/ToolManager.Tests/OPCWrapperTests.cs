/*
 * Tests bind static methods of the OPCWrapper.OPCWrapper type, found by name, to delegates
 * matching the native signatures. Strings are passed as ANSI HGlobal buffers. Output text is read
 * back and each output buffer is handed to the wrapper's own ReleaseBuffer export instead of being
 * freed here. Client builds a client in the order the exports expect: registration, OPCInit with a
 * JSON config, one AddVariable per tag, then InitMultipleOPCItems. UA clients (type 2) use the
 * local endpoint and DA clients (type 1) use a named server on localhost. Reads come back as JSON
 * with parallel value, hasValue and errValue lists.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ToolManager.Tests
{
    /// <summary>004: the OPCWrapper exports called as the native host calls them, found by name,
    /// against the simulated server of the QuickOPC stand-in.</summary>
    public unsafe class OPCWrapperTests
    {
        /// <summary>
        /// Call requires ReleaseBuffer to return zero for every output it frees.
        /// </summary>
        delegate int ReleaseFn(void* buffer);
        delegate uint SpawnFn();
        delegate void DestroyFn(uint instanceRef);
        /// <summary>
        /// RegistrClient takes its session and timing settings as plain numbers and the trusted
        /// endpoint list as an ANSI buffer, and returns the instance handle.
        /// </summary>
        delegate uint RegistrFn(byte** output, uint opcType, uint isolated, uint keepAlive, uint sessionTimeout,
            uint closeTimeout, uint retrialDelay, uint samplingInterval, uint publishingInterval, char* trustedEndpoints);
        delegate uint InitFn(char* configJson, uint instanceRef);
        delegate uint AddVariableFn(byte** output, char* tag, uint rangeType, uint beginIndex, uint endIndex, uint instanceRef);
        delegate uint OutputFn(byte** output, uint instanceRef);
        delegate uint OneTextFn(byte** output, char* text, uint instanceRef);
        delegate uint TwoTextFn(byte** output, char* first, char* second, uint instanceRef);
        delegate uint SendFileFn(byte** output, char* targetFileName, char* rawData, bool overwrite, uint instanceRef);

        const string Endpoint = "opc.tcp://localhost:4840";
        const string Programs = "\\Sinumerik\\FileSystem\\Part Program";
        /// <summary>
        /// This is loaded once; every export used here is a static method of this one type.
        /// </summary>
        static readonly Type Wrapper = Assembly.Load("OPCWrapper").GetType("OPCWrapper.OPCWrapper");
        /// <summary>
        /// Static field initializers run in textual order, so Wrapper is already set when this
        /// export is bound.
        /// </summary>
        static readonly ReleaseFn ReleaseBuffer = Export<ReleaseFn>("ReleaseBuffer");

        /// <summary>
        /// FlattenHierarchy also admits static methods inherited from base types. An absent name
        /// makes GetMethod return null, and CreateDelegate then throws.
        /// </summary>
        static T Export<T>(string name) where T : Delegate =>
            (T)Delegate.CreateDelegate(typeof(T), Wrapper.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy));

        /// <summary>Calls an export with the strings as ANSI buffers and returns its result and output text.</summary>
        static (uint result, string text) Call(Func<IntPtr[], IntPtr, uint> call, params string[] strings)
        {
            // There is one buffer per string, in argument order, so a lambda's s[0] and s[1] are
            // the first and second strings given to Call.
            IntPtr[] buffers = strings.Select(Marshal.StringToHGlobalAnsi).ToArray();
            byte* output = null;
            try
            {
                // The address of the local output pointer travels as an IntPtr, and each lambda
                // casts it back to byte**.
                uint result = call(buffers, (IntPtr)(&output));
                // If the export leaves the output null, the text is null and nothing is released.
                string text = output == null ? null : Marshal.PtrToStringAnsi((IntPtr)output);
                if (output != null)
                    Assert.Equal(0, ReleaseBuffer(output));
                return (result, text);
            }
            finally { Array.ForEach(buffers, Marshal.FreeHGlobal); }
        }

        /// <summary>
        /// Sampling and publishing intervals default to 50. The other settings are fixed (isolated
        /// 0, keep-alive 5000, session 60000, close 2000, retrial 1000), and the local endpoint is
        /// passed as the trusted endpoint.
        /// </summary>
        static (uint result, string text) Register(uint opcType, uint samplingInterval = 50) =>
            Call((s, o) => Export<RegistrFn>("RegistrClient")((byte**)o, opcType, 0, 5000, 60000, 2000, 1000, samplingInterval, samplingInterval, (char*)s[0]), Endpoint);

        /// <summary>
        /// Each AddVariable must return 0, and InitMultipleOPCItems must return the number of
        /// variables added; for example, three tags give 3. The OPCInit result is not checked here.
        /// </summary>
        static uint Client(uint opcType, string configJson, params (string tag, uint range, uint begin, uint end)[] variables)
        {
            uint client = Register(opcType).result;
            Call((s, o) => Export<InitFn>("OPCInit")((char*)s[0], client), configJson);
            foreach (var v in variables)
                Assert.Equal(0u, AddVariable(client, v.tag, v.range, v.begin, v.end).result);
            Assert.Equal((uint)variables.Length, Call((s, o) => Export<OutputFn>("InitMultipleOPCItems")((byte**)o, client)).result);
            return client;
        }

        /// <summary>
        /// Subscribe chooses whether the values come from polled reads or from subscription
        /// updates.
        /// </summary>
        static uint UaClient(bool subscribe, params (string, uint, uint, uint)[] variables) =>
            Client(2, "{\"OpcServer\":\"" + Endpoint + "\",\"Subscribe\":" + (subscribe ? "true" : "false") + "}", variables);

        /// <summary>
        /// The DA config names the server by its ProgID on the machine localhost.
        /// </summary>
        static uint DaClient(bool subscribe, params (string, uint, uint, uint)[] variables) =>
            Client(1, "{\"MachineName\":\"localhost\",\"OpcServer\":\"Simulated.OpcDa.1\",\"Subscribe\":" + (subscribe ? "true" : "false") + "}", variables);

        static (uint result, string text) AddVariable(uint client, string tag, uint range, uint begin, uint end) =>
            Call((s, o) => Export<AddVariableFn>("AddVariable")((byte**)o, (char*)s[0], range, begin, end, client), tag);

        static (uint result, string text) Read(uint client) => Call((s, o) => Export<OutputFn>("ReadOPCMultipleValue")((byte**)o, client));

        /// <summary>Reads until every entry has a value (subscriptions fill them as they arrive; an update
        /// seen half-written is read again).</summary>
        static JObject ReadAll(uint client)
        {
            // The loop makes at most 101 reads, 50 ms apart, about 5 seconds in all.
            for (int i = 0; ; i++)
            {
                // A read that meets an update arriving at the same moment gives the internal-error
                // text (result 1); the next poll is taken then.
                var read = Read(client);
                if (read.result == 0)
                {
                    // Because || binds looser than &&, the 101st read (i == 100) is returned
                    // whether complete or not, so the test's own assertions show what is missing.
                    JObject values = JObject.Parse(read.text);
                    // The lists are serialized while updates land, so a value can still be empty when its flags are set.
                    if (values["hasValue"].All(h => (int)h == 1) && values["errValue"].All(e => (string)e == "")
                        && values["value"].All(v => v["val"].All(t => (string)t != "")) || i == 100)
                        return values;
                }
                // This line is reached only after a failed or incomplete read; a failed read at i
                // == 100 stops here with the wrapper's text.
                Assert.True(i < 100, read.text);
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Each variable's val is an array of strings with one entry per element, so a scalar gives
        /// a single entry.
        /// </summary>
        static string[] Value(JObject values, int index) => values["value"][index]["val"].Select(v => (string)v).ToArray();

        /// <summary>
        /// This wraps the exports that take one text and an instance: GetDirList, CreateFolder,
        /// ReceiveFile, DeleteFile and GetUserAccessRights.
        /// </summary>
        static (uint result, string text) File(string export, uint client, string path) =>
            Call((s, o) => Export<OneTextFn>(export)((byte**)o, (char*)s[0], client), path);

        static (uint result, string text) Send(uint client, string path, string content, bool overwrite) =>
            Call((s, o) => Export<SendFileFn>("SendFile")((byte**)o, (char*)s[0], (char*)s[1], overwrite, client), path, content);

        static (uint result, string text) Rename(uint client, string oldName, string newName) =>
            Call((s, o) => Export<TwoTextFn>("RenameFile")((byte**)o, (char*)s[0], (char*)s[1], client), oldName, newName);

        static JArray DirList(uint client, string dir)
        {
            var list = File("GetDirList", client, dir);
            Assert.Equal(0u, list.result);
            return JArray.Parse(list.text);
        }

        static void Destroy(uint client) => Export<DestroyFn>("DestroyOPCClient")(client);

        [Fact]
        public void SpawnGivesTheHandleTheNextRegistrationTakes()
        {
            // The spawned handle is the one the next RegistrClient returns, and that registration
            // reports "No Error.".
            uint spawned = Export<SpawnFn>("SpawnOPCClient")();
            var registered = Register(2);
            Assert.Equal(spawned, registered.result);
            Assert.Equal("No Error.", registered.text);
            Call((s, o) => Export<InitFn>("OPCInit")((char*)s[0], registered.result), "{\"OpcServer\":\"" + Endpoint + "\"}");
            Destroy(registered.result);
        }

        [Fact]
        public void UaReadGivesEachValueAndOnlyTheElementsOfTheIndexRange()
        {
            // Three variables are read: a scalar, elements 2 to 4 of the R array with rangeType 2,
            // and the same array with rangeType 0. The expected values fit element i holding i +
            // 0.5, so 2..4 gives 2.5, 3.5 and 4.5.
            uint client = UaClient(false, ("ns=2;s=/Channel/ProgramInfo/progName", 0, 0, 0), ("ns=2;s=/Channel/Parameter/R", 2, 2, 4),
                ("ns=2;s=/Channel/Parameter/R", 0, 2, 4));
            JObject values = ReadAll(client);
            Assert.Equal(new[] { "MAIN.MPF" }, Value(values, 0));
            Assert.Equal(new[] { 2.5, 3.5, 4.5 }, Value(values, 1).Select(double.Parse));
            Assert.Equal(8, Value(values, 2).Length); // rangeType 0 reads the whole array
            Assert.Equal(new[] { 1, 1, 1 }, values["hasValue"].Select(h => (int)h));
            Destroy(client);
        }

        [Fact]
        public void DaReadGivesTheWholeArrayAndAnUnknownItemItsError()
        {
            uint client = DaClient(false, ("Machine.RParameters", 2, 2, 4), ("Machine.NoSuchItem", 0, 0, 0), ("Machine.ProgramName", 0, 0, 0));
            // A single Read is used rather than ReadAll, because the unknown item never gets a
            // value and ReadAll would keep polling.
            var read = Read(client);
            Assert.Equal(0u, read.result);
            JObject values = JObject.Parse(read.text);
            Assert.Equal(8, Value(values, 0).Length); // a polled DA read is not cut to the range
            // The unknown item gets hasValue 0, an OPC_E_UNKNOWNITEMID error and one empty string,
            // while the other items still read and the call still returns 0.
            Assert.Equal(new[] { 1, 0, 1 }, values["hasValue"].Select(h => (int)h));
            Assert.Contains("OPC_E_UNKNOWNITEMID", (string)values["errValue"][1]);
            Assert.Equal(new[] { "" }, Value(values, 1));
            Assert.Equal(new[] { "MAIN.MPF" }, Value(values, 2));
            Destroy(client);
        }

        [Fact]
        public void UaSubscriptionFillsTheValuesWithTheServersIndexRange()
        {
            // A subscribed range of 1 to 2 gives two elements, 1.5 and 2.5.
            uint client = UaClient(true, ("ns=2;s=/Channel/Spindle/actSpeed", 0, 0, 0), ("ns=2;s=/Channel/Parameter/R", 2, 1, 2));
            JObject values = ReadAll(client);
            Assert.Equal(new[] { 1, 1 }, values["hasValue"].Select(h => (int)h));
            Assert.Equal(new[] { 1.5, 2.5 }, Value(values, 1).Select(double.Parse));
            Destroy(client);
        }

        [Fact]
        public void DaSubscriptionCutsArraysToTheIndexRange()
        {
            // 0xFFFFFFFF is -1 as a signed 32-bit value. Elements 5 to 7 of the R array give 5.5,
            // 6.5 and 7.5.
            uint client = DaClient(true, ("Machine.RParameters", 2, 5, 7), ("Machine.Positions", 0, 0xFFFFFFFF, 0xFFFFFFFF));
            JObject values = ReadAll(client);
            Assert.Equal(new[] { 1, 1 }, values["hasValue"].Select(h => (int)h));
            Assert.Equal(new[] { 5.5, 6.5, 7.5 }, Value(values, 0).Select(double.Parse));
            Assert.Equal(3, Value(values, 1).Length); // -1 bounds keep the whole array
            Destroy(client);
        }

        [Fact]
        public void GetDirListGivesFoldersAndFilesWithTheirSizes()
        {
            uint client = UaClient(false);
            JArray folders = DirList(client, "\\Sinumerik\\FileSystem");
            // fileType 0x40 marks a folder and 0 a file; MAIN.MPF is expected to list a size of
            // 30.
            Assert.Contains(folders, f => (string)f["fileName"] == "Part Program" && (int)f["fileType"] == 0x40);
            JToken main = DirList(client, Programs).Single(f => (string)f["fileName"] == "MAIN.MPF");
            Assert.Equal(0, (int)main["fileType"]);
            Assert.Equal(30, (int)main["size"]);
            Destroy(client);
        }

        [Fact]
        public void CreateFolderAddsAnEmptyFolder()
        {
            uint client = UaClient(false);
            // Success gives result 0 with empty text. Creating the root "\\" gives 1.
            Assert.Equal((0u, ""), File("CreateFolder", client, Programs + "\\NEWDIR"));
            Assert.Contains(DirList(client, Programs), f => (string)f["fileName"] == "NEWDIR" && (int)f["fileType"] == 0x40);
            Assert.Empty(DirList(client, Programs + "\\NEWDIR"));
            Assert.Equal(1u, File("CreateFolder", client, "\\").result);
            Destroy(client);
        }

        [Fact]
        public void SentFileIsReceivedBackAndOverwrittenOnlyWhenAsked()
        {
            uint client = UaClient(false);
            // Without overwrite, sending to an existing name is refused with 1 and
            // BadBrowseNameDuplicated; with overwrite true, the content is replaced. ReceiveFile
            // returns the content as text.
            Assert.Equal((0u, ""), Send(client, Programs + "\\SEND.MPF", "G0 X1\nM30\n", false));
            Assert.Equal((0u, "G0 X1\nM30\n"), File("ReceiveFile", client, Programs + "\\SEND.MPF"));
            var refused = Send(client, Programs + "\\SEND.MPF", "G0 X2\n", false);
            Assert.Equal(1u, refused.result);
            Assert.Contains("BadBrowseNameDuplicated", refused.text);
            Assert.Equal((0u, ""), Send(client, Programs + "\\SEND.MPF", "G0 X2\n", true));
            Assert.Equal((0u, "G0 X2\n"), File("ReceiveFile", client, Programs + "\\SEND.MPF"));
            Destroy(client);
        }

        [Fact]
        public void RenameFileKeepsTheContentUnderTheNewName()
        {
            uint client = UaClient(false);
            // With overwrite true, the send succeeds whether or not OLD.MPF exists already; its
            // result is not checked.
            Send(client, Programs + "\\OLD.MPF", "M30\n", true);
            Assert.Equal((0u, ""), Rename(client, Programs + "\\OLD.MPF", Programs + "\\RENAMED.MPF"));
            string[] names = DirList(client, Programs).Select(f => (string)f["fileName"]).ToArray();
            Assert.Contains("RENAMED.MPF", names);
            Assert.DoesNotContain("OLD.MPF", names);
            Assert.Equal((0u, "M30\n"), File("ReceiveFile", client, Programs + "\\RENAMED.MPF"));
            Destroy(client);
        }

        [Fact]
        public void DeleteFileRemovesItAndAMissingFileGivesOne()
        {
            uint client = UaClient(false);
            Send(client, Programs + "\\GONE.MPF", "M30\n", true);
            Assert.Equal((0u, ""), File("DeleteFile", client, Programs + "\\GONE.MPF"));
            Assert.DoesNotContain(DirList(client, Programs), f => (string)f["fileName"] == "GONE.MPF");
            // Deleting the file again gives 1, and receiving it gives 1 with BadNotFound.
            Assert.Equal(1u, File("DeleteFile", client, Programs + "\\GONE.MPF").result);
            var missing = File("ReceiveFile", client, Programs + "\\GONE.MPF");
            Assert.Equal(1u, missing.result);
            Assert.Contains("BadNotFound", missing.text);
            Destroy(client);
        }

        [Fact]
        public void GivenRightsAreReadBack()
        {
            uint client = UaClient(false);
            // The rights are a comma-separated list. A second grant appends rather than replaces:
            // "SinuReadAll,FsRead" plus "FsWrite" reads back as all three.
            var given = Call((s, o) => Export<TwoTextFn>("GiveUserAccessRights")((byte**)o, (char*)s[0], (char*)s[1], client), "tester", "SinuReadAll,FsRead");
            Assert.Equal((0u, "SinuReadAll,FsRead"), given);
            Call((s, o) => Export<TwoTextFn>("GiveUserAccessRights")((byte**)o, (char*)s[0], (char*)s[1], client), "tester", "FsWrite");
            Assert.Equal((0u, "SinuReadAll,FsRead,FsWrite"), File("GetUserAccessRights", client, "tester"));
            Destroy(client);
        }

        [Fact]
        public void DestroyedOrUnknownInstanceGivesErrors()
        {
            uint client = UaClient(false);
            Destroy(client);
            // A destroyed handle gives a fixed internal-error text on Read and a
            // NullReferenceException text on AddVariable. Handle 999, never registered, gives 1.
            Assert.Equal((1u, "ReadOPCMultipleValue() internal error. Section: 2"), Read(client));
            var add = AddVariable(client, "ns=2;s=/Channel/ProgramInfo/progName", 0, 0, 0);
            Assert.Equal(1u, add.result);
            Assert.Contains("NullReferenceException", add.text);
            Assert.Equal(1u, File("GetDirList", 999, "\\").result);
            Destroy(999); // unknown: does nothing
        }

        [Fact]
        public void InitWithMalformedConfigOrADestroyedHandleGivesZero()
        {
            uint client = UaClient(false);
            // OPCInit returns 0 both for the truncated config and for the handle after it is
            // destroyed.
            Assert.Equal(0u, Call((s, o) => Export<InitFn>("OPCInit")((char*)s[0], client), "{\"OpcServer\": ").result);
            Destroy(client);
            Assert.Equal(0u, Call((s, o) => Export<InitFn>("OPCInit")((char*)s[0], client), "{\"OpcServer\":\"" + Endpoint + "\"}").result);
        }

        [Fact]
        public void OpcTypeOtherThanDaOrUaHasNoClient()
        {
            // Type 3 registers without error but builds no client. AddVariable and
            // InitMultipleOPCItems return 0, Read gives an empty value list, and GetDirList fails
            // with a NullReferenceException text.
            var registered = Register(3);
            Assert.Equal("No Error.", registered.text);
            uint client = registered.result;
            Call((s, o) => Export<InitFn>("OPCInit")((char*)s[0], client), "{\"OpcServer\":\"" + Endpoint + "\"}");
            Assert.Equal(0u, AddVariable(client, "ns=2;s=/Channel/ProgramInfo/progName", 0, 0, 0).result);
            Assert.Equal(0u, Call((s, o) => Export<OutputFn>("InitMultipleOPCItems")((byte**)o, client)).result);
            Assert.Empty(JObject.Parse(Read(client).text)["value"]);
            var list = File("GetDirList", client, "\\");
            Assert.Equal(1u, list.result);
            Assert.Contains("NullReferenceException", list.text);
            Destroy(client);
        }
    }
}
