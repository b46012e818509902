/*
 * Tests load the HHWrapper assembly and collect every static method carrying a DllExportAttribute
 * into a dictionary keyed by export name. They bind each one to a delegate of the native shape: a
 * pointer to an output pointer, optionally a JSON text as an ANSI buffer, and an instance
 * identifier. Each call reads the ANSI text the export left in the output pointer and frees it
 * with FreeHGlobal, so the export must allocate that buffer with the matching HGlobal allocator. A
 * class fixture registers and connects one client that the read tests share and destroys it at the
 * end. Tests that follow a lifecycle register their own clients.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using HeidenhainDNCLib;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ToolManager.Tests
{
    /// <summary>
    /// 002: the HHWrapper exports called as the native host calls them, found by their export names,
    /// against the controller stand-in on localhost.
    /// </summary>
    public unsafe class HHWrapperTests : IClassFixture<HHWrapperTests.Connected>
    {
        /// <summary>
        /// Registration returns the new identifier. The other exports report success as a bool and
        /// leave their text in the output pointer.
        /// </summary>
        delegate uint RegisterFn(byte** output);
        delegate bool CallFn(byte** output, uint instanceRef);
        /// <summary>
        /// The char* receives ANSI bytes made by StringToHGlobalAnsi, not UTF-16 characters; the
        /// cast only matches the export's signature.
        /// </summary>
        delegate bool JsonFn(byte** output, char* json, uint instanceRef);

        /// <summary>
        /// The tests expect the part count to grow over time and the tool length to read 42.5.
        /// </summary>
        const string PartCount = "\\PLC\\program\\symbol\\global\\PART_COUNT";
        const string ToolLength = "\\TABLE\\TOOL\\T\\1\\L";

        /// <summary>
        /// This is built once, when the class is first used. ToDictionary throws if two methods
        /// share an export name, and looking up an absent name throws KeyNotFoundException.
        /// DeclaredOnly with Static lists each type's own static methods, public or not.
        /// </summary>
        static readonly Dictionary<string, MethodInfo> Exports =
            (from type in Assembly.Load("HHWrapper").GetTypes()
             from method in type.GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly)
             let export = method.GetCustomAttribute<DllExportAttribute>()
             where export != null
             select new { export.ExportName, method }).ToDictionary(e => e.ExportName, e => e.method);

        /// <summary>
        /// xUnit builds a new test class instance for each test, so every test copies the
        /// identifier of the single shared connected client.
        /// </summary>
        readonly uint id;

        public HHWrapperTests(Connected connected)
        {
            id = connected.Id;
        }

        /// <summary>One client registered and connected for the tests that read the controller.</summary>
        public sealed class Connected : IDisposable
        {
            /// <summary>
            /// The field initializer runs before the constructor body, so Id already holds the
            /// registered identifier when Connect is called.
            /// </summary>
            public readonly uint Id = Register();

            public Connected()
            {
                // A direct connection (UseConnectRequest false) must succeed at once; otherwise
                // the fixture cannot be built and every test in the class fails.
                Assert.True(Call("Connect", Config("HHWrapperTests", false), Id).ok);
            }

            /// <summary>
            /// The destroy result is ignored, so disposal never fails the run.
            /// </summary>
            public void Dispose() => Call("DestroyHHClient", Id);
        }

        /// <summary>
        /// Every export name is a fixed prefix followed by the short name passed here.
        /// CreateDelegate throws if the method's signature does not fit T.
        /// </summary>
        static T Export<T>(string name) where T : Delegate =>
            (T)Delegate.CreateDelegate(typeof(T), Exports["CIMCOHH" + name]);

        /// <summary>
        /// The text is copied into a managed string before the native buffer is freed. The pointer
        /// must not be read again afterwards.
        /// </summary>
        static string Take(byte* output)
        {
            string text = Marshal.PtrToStringAnsi((IntPtr)output);
            Marshal.FreeHGlobal((IntPtr)output);
            return text;
        }

        static uint Register()
        {
            byte* output = null;
            // The registration text is taken only so that its buffer is freed; the identifier
            // comes from the return value.
            uint registered = Export<RegisterFn>("RegistrClient")(&output);
            Take(output);
            return registered;
        }

        static (bool ok, string text) Call(string name, uint instance)
        {
            byte* output = null;
            bool ok = Export<CallFn>(name)(&output, instance);
            return (ok, Take(output));
        }

        static (bool ok, string text) Call(string name, string json, uint instance)
        {
            byte* output = null;
            // The JSON buffer is freed in finally, even when the export or Take throws.
            IntPtr text = Marshal.StringToHGlobalAnsi(json);
            try
            {
                bool ok = Export<JsonFn>(name)(&output, (char*)text, instance);
                return (ok, Take(output));
            }
            finally { Marshal.FreeHGlobal(text); }
        }

        /// <summary>
        /// With useConnectRequest true, Connect is expected to return false and report the machine
        /// state until the machine is available; with false, it connects directly.
        /// </summary>
        static string Config(string alias, bool useConnectRequest) => JsonConvert.SerializeObject(new HHClient.HHConnectParams
        {
            Alias = alias,
            IPAddress = "localhost",
            CNCType = DNC_CNC_TYPE.DNC_CNC_TYPE_MILL,
            DNCProtocol = DNC_PROTOCOL.DNC_PROTOCOL_TCPIP,
            ComInProcess = true,
            UseConnectRequest = useConnectRequest,
        });

        /// <summary>
        /// The result is a JSON array with one object per path, in the order given. Order matters:
        /// SetDataAccessPath stops at the first unknown path and returns the value of the last path
        /// it sets.
        /// </summary>
        static string Paths(params string[] paths) =>
            JsonConvert.SerializeObject(paths.Select(p => new HHClient.DataAceesPath { dataAccessPath = p }));

        /// <summary>
        /// The wrapper's text is passed as the assertion message, so a failing call shows its error
        /// before parsing is attempted.
        /// </summary>
        static JToken Json(string name, uint instance)
        {
            var result = Call(name, instance);
            Assert.True(result.ok, result.text);
            return JToken.Parse(result.text);
        }

        [Fact]
        public void RegisterReusesTheLowestFreedIdentifier()
        {
            // Identifiers are above zero and increase, and a freed identifier is handed out again.
            // For example, with the fixture holding 1, first is 2 and second is 3; destroying 2
            // makes the next Register return 2.
            uint first = Register();
            uint second = Register();
            Assert.NotEqual(0u, first);
            Assert.True(second > first);
            Assert.True(Call("DestroyHHClient", first).ok);
            Assert.Equal(first, Register());
        }

        [Fact]
        public void ConnectRequestReportsTheMachineStateUntilTheMachineIsAvailable()
        {
            uint client = Register();
            // The first request is refused, and its text starts with the machine state as given
            // here.
            var first = Call("Connect", Config("HHWrapperTests.Request", true), client);
            Assert.False(first.ok);
            Assert.StartsWith("JMachine state: DNC_STATE_", first.text);
            bool connected = false;
            // The loop retries up to 250 times with 20 ms pauses, about 5 seconds in all, before
            // the assertion fails.
            for (int attempt = 0; attempt < 250 && !connected; attempt++)
            {
                Thread.Sleep(20);
                connected = Call("Connect", Config("HHWrapperTests.Request", true), client).ok;
            }
            Assert.True(connected);
        }

        [Fact]
        public void ProgramStatusGivesQueuedTransitionsInTheirOrder()
        {
            int running = (int)DNC_STS_PROGRAM.DNC_PRG_STS_RUNNING;
            int finished = (int)DNC_STS_PROGRAM.DNC_PRG_STS_FINISHED;
            int idle = (int)DNC_STS_PROGRAM.DNC_PRG_STS_IDLE;
            // Each status maps to the one expected after it: running to finished, finished to
            // idle, idle to running.
            var next = new Dictionary<int, int> { [running] = finished, [finished] = idle, [idle] = running };
            Thread.Sleep(2000); // polls slowly: the controller runs its program twice meanwhile
            // Four back-to-back reads must step through the cycle pair by pair. Running, finished,
            // idle, running passes; running followed by idle fails, as would a repeated status.
            int[] statuses = Enumerable.Range(0, 4).Select(_ => (int)Json("GetProgramStatus", id)["programStatus"]).ToArray();
            for (int i = 1; i < statuses.Length; i++)
            {
                Assert.Equal(next[statuses[i - 1]], statuses[i]);
            }
        }

        [Fact]
        public void ExecutionPointNamesTheSelectedAndTheActiveProgram()
        {
            JToken point = Json("GetExecutionPoint", id);
            Assert.Equal("NC:\\nc_prog\\PART.H", (string)point["selectedProgram"]);
            // Depending on when the read lands, the active program is empty or either of the two
            // programs.
            Assert.Contains((string)point["activeProgram"], new[] { "", "NC:\\nc_prog\\PART.H", "NC:\\nc_prog\\CONTOUR.H" });
        }

        [Fact]
        public void ExecutionModeIsAutomaticWhileTheProgramRuns()
        {
            // A short pause lets the program start before the mode is read.
            Thread.Sleep(100);
            Assert.Equal((int)DNC_EXEC_MODE.DNC_EXEC_MODE_AUTOMATIC, (int)Json("GetExecutionMode", id)["executionMode"]);
        }

        [Fact]
        public void OverrideInfoGivesTheControllerOverrides()
        {
            JToken overrides = Json("GetOverrideInfo", id);
            foreach (string name in new[] { "feed", "speed", "rapid" })
            {
                // Each override is read again by data access from the matching PLC symbol, for
                // example "feed" from FEED_OVERRIDE. Its text must equal the override info field
                // of the same name.
                var value = Call("SetDataAccessPath", Paths("\\PLC\\program\\symbol\\global\\" + name.ToUpper() + "_OVERRIDE"), id);
                Assert.True(value.ok, value.text);
                Assert.Equal(value.text, (string)overrides[name]);
            }
        }

        [Fact]
        public void VersionsGiveTheInterfaceVersionAndAlwaysFiveSoftwareEntries()
        {
            Assert.False(string.IsNullOrEmpty((string)Json("GetVersionComInterface", id)["comVersion"]));
            JArray software = (JArray)Json("GetVersionNcSoftware", id);
            Assert.Equal(5, software.Count);
            Assert.Equal("NCK", (string)software[0]["swVersion"]);
            Assert.Equal(JTokenType.Null, software[4]["swVersion"].Type);
        }

        [Fact]
        public void ErrorQueueIsWalkedFromTheFirstToItsEnd()
        {
            // The queue is expected to hold two distinct errors. The call after them fails with
            // text naming the method, and GetFirstError then starts over with the same first
            // entry.
            JToken first = Json("GetFirstError", id);
            JToken second = Json("GetNextError", id);
            Assert.NotEqual((string)first["bstrError"], (string)second["bstrError"]);
            var end = Call("GetNextError", id);
            Assert.False(end.ok);
            Assert.Contains("Methode: GetNextError", end.text);
            Assert.Equal(first.ToString(), Json("GetFirstError", id).ToString());
        }

        [Fact]
        public void DataAccessGivesTheLastPathsValueAndRereadsItLive()
        {
            var set = Call("SetDataAccessPath", Paths(ToolLength, PartCount), id);
            Assert.True(set.ok, set.text);
            // GetDataAccessValue takes a single path object, not an array.
            Assert.Equal("42.5", Call("GetDataAccessValue", JsonConvert.SerializeObject(new HHClient.DataAceesPath { dataAccessPath = ToolLength }), id).text);
            // After 1.5 s the reread part count must exceed the value returned when the paths were
            // set, which shows the value is read live.
            Thread.Sleep(1500);
            var reread = Call("GetDataAccessValue", JsonConvert.SerializeObject(new HHClient.DataAceesPath { dataAccessPath = PartCount }), id);
            Assert.True(reread.ok);
            Assert.True(int.Parse(reread.text) > int.Parse(set.text));
        }

        [Fact]
        public void DataAccessStopsAtTheFirstUnknownPathAndKeepsTheEarlierOnes()
        {
            // The unknown second path makes the call fail with text naming it, but ToolLength, set
            // before it, stays readable.
            var set = Call("SetDataAccessPath", Paths(ToolLength, "\\PLC\\program\\symbol\\global\\NO_SUCH"), id);
            Assert.False(set.ok);
            Assert.Contains("NO_SUCH", set.text);
            Assert.True(Call("GetDataAccessValue", JsonConvert.SerializeObject(new HHClient.DataAceesPath { dataAccessPath = ToolLength }), id).ok);
        }

        [Fact]
        public void ValueOfAPathNeverSetIsFalse()
        {
            // No SetDataAccessPath call has set row 9 of the tool table, so the call gives false
            // with empty text.
            var value = Call("GetDataAccessValue", JsonConvert.SerializeObject(new HHClient.DataAceesPath { dataAccessPath = "\\TABLE\\TOOL\\T\\9\\L" }), id);
            Assert.False(value.ok);
            Assert.Equal("", value.text);
        }

        [Fact]
        public void ExecutionMessagesArriveAndAnEmptyQueueIsFalse()
        {
            var message = Call("GetExecutionMessage", id);
            // The loop polls up to 250 times at 20 ms until a message arrives, which must be
            // "Contour done". It then drains the queue until a call fails, and an empty queue
            // gives empty text.
            for (int attempt = 0; attempt < 250 && !message.ok; attempt++)
            {
                Thread.Sleep(20);
                message = Call("GetExecutionMessage", id);
            }
            Assert.Equal((true, "Contour done"), message);
            while (message.ok)
            {
                message = Call("GetExecutionMessage", id);
            }
            Assert.Equal("", message.text);
        }

        [Fact]
        public void DisconnectThenDestroyEndTheClient()
        {
            uint client = Register();
            // After Disconnect, calls on this client fail, but it stays registered until
            // DestroyHHClient; a second destroy gives the lookup error.
            Assert.True(Call("Connect", Config("HHWrapperTests.Direct", false), client).ok);
            Assert.True(Call("Disconnect", client).ok);
            Assert.False(Call("GetExecutionMode", client).ok);
            Assert.True(Call("DestroyHHClient", client).ok);
            Assert.Equal((false, "Cannot find client instance in the wrapper."), Call("DestroyHHClient", client));
        }

        [Fact]
        public void UnknownInstanceGivesFalseAndTheLookupError()
        {
            // uint.MaxValue is used as an identifier that no registration here gives out.
            Assert.Equal((false, "Cannot find client instance in the wrapper."), Call("GetProgramStatus", uint.MaxValue));
            Assert.Equal((false, "Cannot find client instance in the wrapper."), Call("Connect", Config("HHWrapperTests", false), uint.MaxValue));
        }

        [Fact]
        public void MalformedJsonGivesFalseAndTheParseErrorBeforeTheLookup()
        {
            foreach (string name in new[] { "Connect", "SetDataAccessPath", "GetDataAccessValue" })
            {
                var result = Call(name, "{\"Alias\": ", uint.MaxValue);
                Assert.False(result.ok);
                Assert.Contains("line 1, position", result.text);
            }
        }

        [Fact]
        public void CallBeforeConnectFailsNamingTheMethod()
        {
            uint client = Register();
            // A registered but unconnected client fails, and the text names both the class and the
            // method.
            var status = Call("GetProgramStatus", client);
            Assert.False(status.ok);
            Assert.Contains("Class: HHClient. Methode: GetProgramStatus", status.text);
            Assert.True(Call("DestroyHHClient", client).ok);
        }
    }
}
