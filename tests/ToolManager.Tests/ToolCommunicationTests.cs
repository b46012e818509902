/*
 * Covers the tool communication layer. It tests the static framing methods of the internal
 * ComThread, reached through reflection, the telegram field lists DataStruct builds from its
 * schema, and the ETC envelope. It also covers FileThread's tool file, the value conversions of
 * number, hex and bit parameters, and a full read and write against the tool simulator over
 * loopback TCP. The TCP test keeps its listener, client, simulator thread and Tool in fields so
 * that Dispose can stop them in order: it suspends the com thread, waits for it to terminate,
 * closes the socket, then joins the simulator. Each test instance gets its own temporary file
 * path, deleted in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Xml;
using toolmanager;
using toolmanager.Parameter;
using toolmanager.Threads;
using Xunit;

namespace ToolManager.Tests
{
    /// <summary>003 toolmanager tool communication: the com thread's telegram framing, the telegram
    /// schema DataStruct loads, the ETC envelope, the tool file FileThread writes and reads, and a tool
    /// (the simulator) read and written by the com thread over TCP.</summary>
    public class ToolCommunicationTests : IDisposable
    {
        /// <summary>
        /// xUnit creates one instance per test, and the GUID gives each instance its own file.
        /// </summary>
        readonly string file = Path.Combine(Path.GetTempPath(), "tm-tool-" + Guid.NewGuid().ToString("N") + ".dat");
        TcpListener listener;
        TcpClient client;
        Thread simulator;
        Tool tool;

        /// <summary>
        /// Dispose runs after every test; the fields stay null in tests that never open TCP, hence
        /// the null checks.
        /// </summary>
        public void Dispose()
        {
            if (File.Exists(file))
                File.Delete(file);
            // the com thread first (as searchTools stops one), then the socket, which ends the simulator
            if (tool != null && tool.comThreadActive == THREAD_STATE.RUN)
                tool.comThreadActive = THREAD_STATE.SUSPENDED;
            // Polls at most 40 × 50 ms, about two seconds, for TERMINATED, and goes on either way.
            for (int i = 0; tool != null && i < 40 && tool.comThreadActive != THREAD_STATE.TERMINATED; i++)
                Thread.Sleep(50);
            client?.Close();
            listener?.Stop();
            // Join waits at most two seconds, and the thread is a background thread, so a
            // simulator that does not end cannot hold up the run.
            simulator?.Join(2000);
        }

        // ComThread is internal to the program: its static framing methods are called where they stand.
        static object ComThread(string method, params object[] args)
        {
            Type comThread = typeof(DataStruct).Assembly.GetType("toolmanager.Threads.ComThread");
            // Invoke writes changed ref arguments back into the args array, which is why the pack
            // and unpack tests pass arrays and read element 0 afterwards.
            return comThread.GetMethod(method, BindingFlags.Public | BindingFlags.Static).Invoke(null, args);
        }

        [Fact]
        public void Crc16IsReflected8408WithInitZeroAndPackAppendsItUpperCaseWithTerminator()
        {
            Assert.Equal("2189", ComThread("crc_16", "123456789"));   // the CRC-16 check string
            // The empty string gives "0000".
            Assert.Equal("0000", ComThread("crc_16", ""));
            object[] args = { "RVERSION;0;00000000;7;0;0;" };
            // pack rewrites its argument in place and reports success with its return value.
            Assert.True((bool)ComThread("pack", args));
            // The CRC is compared upper-cased, because pack appends it upper-cased, followed by
            // ';' and CRLF.
            string crc = ((string)ComThread("crc_16", "RVERSION;0;00000000;7;0;0;")).ToUpper();
            Assert.Equal("RVERSION;0;00000000;7;0;0;" + crc + ";\r\n", args[0]);
        }

        [Fact]
        public void UnpackChecksAndStripsCrcAndTerminatorAndRefusesATruncatedAnswer()
        {
            object[] good = { "AVERSION;1;12345678;7;0;PROG3;" };
            // Packing first gives the answer a valid CRC, which unpack then checks and removes
            // together with the terminator and the separator before the CRC.
            ComThread("pack", good);
            Assert.True((bool)ComThread("unpack", good));
            Assert.Equal("AVERSION;1;12345678;7;0;PROG3", good[0]);

            object[] truncated = { "AB;" };
            // unpack returns false for this short input.
            Assert.False((bool)ComThread("unpack", truncated));
        }

        [Fact]
        public void SchemaGivesVersionProgramRecordAndRivetCurveTheirFieldsInTelegramOrder()
        {
            string[] version = DataStruct.getTelegramFields("VERSION", "READ_RESPONSE");
            // A VERSION answer has 10 fields, beginning with the five header fields in this order.
            Assert.Equal(10, version.Length);
            Assert.Equal(new[] { "HEADER_READ_RESPONSE_COMMAND", "HEADER_TG_VERSION", "HEADER_TOOL_SN", "HEADER_TG_NUMBER", "HEADER_STATUS" },
                new ArraySegment<string>(version, 0, 5));
            Assert.Contains("TOOL_NAME", version);
            Assert.Contains("FW_VERSION", version);
            // The request for the same struct has 6 fields.
            Assert.Equal(6, DataStruct.getTelegramFields("VERSION", "READ_REQUEST").Length);

            string[] record = DataStruct.getTelegramFields("PROGRECORD", "READ_RESPONSE");
            Assert.Equal(15, record.Length);
            // Index 14 is the last of the 15 record fields.
            Assert.Equal("PROGRAMS_7", record[14]);
            // a rivet curve's answer: 7 fields, then the 68 tab-separated values ComThread reads in order
            string[] rivet = DataStruct.getTelegramFields("GRAPH_PRIV", "READ_RESPONSE");
            Assert.Equal(7 + 68, rivet.Length);
            Assert.Contains("LEN_BIN_BLOCK", rivet);
            // An unknown struct yields an empty array rather than null or an exception.
            Assert.Empty(DataStruct.getTelegramFields("NO_SUCH_STRUCT", "READ_RESPONSE"));
        }

        // ComThread reads command, version, serial number and status (fields 0, 1, 2, 4) of every answer
        // and sends TGparameter in list order: every list must name defined parameters in that layout.
        [Fact]
        public void EveryStructAnswersWithTheHeaderComThreadReadsAndNamesOnlyDefinedParameters()
        {
            XmlDocument schema = DataStruct.Schema;
            HashSet<string> common = new HashSet<string>();
            // Parameters under COMMON count as defined for every struct.
            foreach (XmlElement p in schema.DocumentElement["COMMON"].ChildNodes)
                common.Add(p.GetAttribute("name"));
            foreach (XmlElement s in schema.DocumentElement.GetElementsByTagName("STRUCT"))
            {
                string name = s.GetAttribute("name");
                // Each struct starts from a fresh copy of the common names, so its own PARAM and
                // BITFIELD names are checked for duplicates against the common names as well.
                HashSet<string> defined = new HashSet<string>(common);
                foreach (XmlNode n in s.ChildNodes)
                    if (n is XmlElement e && (e.Name == "PARAM" || e.Name == "BITFIELD"))
                        Assert.True(defined.Add(e.GetAttribute("name")), name + " defines twice " + e.GetAttribute("name"));
                string[] answer = DataStruct.getTelegramFields(name, "READ_RESPONSE");
                Assert.Equal("HEADER_READ_RESPONSE_COMMAND", answer[0]);
                Assert.Equal("HEADER_STATUS", answer[4]);
                foreach (string telegram in new[] { "READ_REQUEST", "READ_RESPONSE", "WRITE_REQUEST" })
                    foreach (string field in DataStruct.getTelegramFields(name, telegram))
                        Assert.True(defined.Contains(field), name + "/" + telegram + " names undefined " + field);
                // Every struct must declare its answer command as "A" plus its name and its write
                // answer as ASAL.
                Assert.Equal("A" + name, s.GetAttribute("answer"));
                Assert.Equal("ASAL", s.GetAttribute("written"));
            }
        }

        [Fact]
        public void EtcEnvelopeIsCompleteOnlyWithTheWholeTelegramAndUnpacksToIt()
        {
            // The 3 passed here reappears as the second envelope field.
            ETCConnection box = new ETCConnection(new ETCClient(), 3);
            string telegram = "ASAL;1;12345678;7;OK;ABCD;\r\n";
            string wrapped = telegram;
            // pack wraps the telegram by ref, and the 7 passed here becomes the third envelope
            // field.
            box.pack(ref wrapped, 7);
            Assert.StartsWith("EATO;3;7;", wrapped);

            // Dropping the last four characters leaves an incomplete envelope, which both
            // checkIfAll and upack must reject.
            string part = wrapped.Substring(0, wrapped.Length - 4);
            Assert.False(box.checkIfAll(ref part));
            Assert.False(box.upack(ref part));
            string other = telegram;
            // An unwrapped telegram is not accepted by upack.
            Assert.False(box.upack(ref other));
            Assert.True(box.checkIfAll(ref wrapped));
            Assert.True(box.upack(ref wrapped));
            // Unpacking a complete envelope returns the exact original telegram, including its
            // CRLF.
            Assert.Equal(telegram, wrapped);

            // With wrapped cleared, pack leaves the telegram untouched.
            box.wrapped = false;
            string plain = telegram;
            box.pack(ref plain, 8);
            Assert.Equal(telegram, plain);
        }

        [Fact]
        public void ToolFileWrittenIsReadBackWithItsValues()
        {
            FileThread.Block config = new FileThread.Block { name = "TOOLCONFIG", version = 2 };
            config.parameters.Add(new KeyValuePair<string, string>("HEADER_TOOL_SN", "12345678"));
            // The name holds non-breaking spaces, a non-ASCII letter and trailing spaces, so the
            // round trip must keep whitespace and encoding exactly.
            config.parameters.Add(new KeyValuePair<string, string>("TOOL_NAME", "PROG3 \u00a0 \u00e4  "));
            // The second curve is empty, to check that an empty list survives the round trip.
            FileThread.Block chart = new FileThread.Block { name = "CHART:4", version = 1, curves = new List<List<int>> { new List<int> { 1, -2, 3 }, new List<int>() } };
            chart.parameters.Add(new KeyValuePair<string, string>("STEPS_COUNT", "3"));

            // The comment ends in a space, which must also come back unchanged.
            FileThread.writeToolFile(file, "PROG3", "12345678", new[] { 2, 6, 0, 20 }, "Copy ", new List<FileThread.Block> { config, chart });
            string type, serial, comment;
            int[] firmware;
            List<FileThread.Block> read = FileThread.readToolFile(file, out type, out serial, out firmware, out comment);

            Assert.Equal("PROG3", type);
            Assert.Equal("12345678", serial);
            Assert.Equal("Copy ", comment);
            Assert.Equal(new[] { 2, 6, 0, 20 }, firmware);
            // The blocks come back in this order, not in the order they were written.
            Assert.Equal(new[] { "CHART:4", "TOOLCONFIG" }, read.ConvertAll(b => b.name));
            Assert.Equal(config.parameters, read[1].parameters);
            Assert.Equal(2, read[1].version);
            Assert.Equal(new[] { 1, -2, 3 }, read[0].curves[0]);
            Assert.Empty(read[0].curves[1]);
            // A block written without curves reads back with null curves, not an empty list.
            Assert.Null(read[1].curves);
        }

        // Decimal position -1 shows ten times the stored value; a parameter below -32768 goes out as a
        // 32-bit number; a negative field of a hex field takes its 4 hex digits.
        [Fact]
        public void NumberParametersKeepTenfoldAndNegativeValuesInTextAndTelegram()
        {
            // With this parameter's settings, the text "50" is stored as 5 and its realValue is
            // 50.
            ToolNumberParameter tenfold = new ToolNumberParameter("TENFOLD", "0", "1000", "", "-1", "0");
            tenfold.textValue = "50";
            Assert.Equal(5, tenfold.numberValue);
            Assert.Equal(50, tenfold.realValue, 9);
            tenfold.InvariantCultureTextValue = "120";
            Assert.Equal("120", tenfold.InvariantCultureTextValue);

            ToolNumberParameter wide = new ToolNumberParameter("WIDE", "-100000", "100000", "", "0", "-1");
            ToolNumberParameter read = new ToolNumberParameter("WIDE", "-100000", "100000", "", "0", "0");
            // read, built with "0" in place of wide's last argument, takes wide's telegram string
            // and must decode it to -1.
            read.telegramValue = wide.telegramValue;
            Assert.Equal(-1, read.numberValue);

            HexFieldParameter hex = new HexFieldParameter("HEX");
            hex.parameterList.Add(new ToolNumberParameter("VALUE", "-32768", "32767", "", "0", "0"));
            hex.parameterList.Add(new ToolNumberParameter("CRC", "0", "65535", "", "0", "0"));
            // The first four hex digits, 8000, are read into VALUE as a signed 16-bit number,
            // -32768.
            hex.telegramValue = "80000000";
            Assert.Equal(-32768, hex.parameterList[0].numberValue);
            // On output, the CRC field is recomputed over the VALUE digits and appended
            // upper-cased.
            Assert.Equal("8000" + ((string)ComThread("crc_16", "8000")).ToUpper(), hex.telegramValue);
        }

        [Fact]
        public void EditAfterARefusedLoadedValueStillMarksTheBlockChanged()
        {
            DataStruct block = new DataStruct("VERSION", null);
            ToolBitParameter bits = new ToolBitParameter(block, "BITS", "4", "0");
            ToolStringParameter text = new ToolStringParameter(block, "TEXT", "4");
            // ThrowsAny also accepts types derived from ArgumentOutOfRangeException.
            Assert.ThrowsAny<ArgumentOutOfRangeException>(() => bits.InvariantCultureTextValue = "16");
            Assert.ThrowsAny<ArgumentOutOfRangeException>(() => text.InvariantCultureTextValue = "12345");
            // After a refused value, a later valid edit must still set the block to CHANGED.
            block.state = STATE.SYNCRONIZED;
            bits.textValue = "3";
            Assert.Equal(STATE.CHANGED, block.state);
            block.state = STATE.SYNCRONIZED;
            text.textValue = "ab";
            Assert.Equal(STATE.CHANGED, block.state);
        }

        /// <summary>
        /// Polls at most 100 × 50 ms, about five seconds, then fails if the block is still not
        /// SYNCRONIZED.
        /// </summary>
        static DataStruct Synchronized(Tool tool, string name)
        {
            DataStruct block = (DataStruct)tool.dataStructsHash[name];
            for (int i = 0; i < 100 && block.state != STATE.SYNCRONIZED; i++)
                Thread.Sleep(50);
            Assert.Equal(STATE.SYNCRONIZED, block.state);
            return block;
        }

        // The tool simulator connects to the program's port and announces itself; the connection is
        // taken as TcpServer takes it, its tool started as the search starts one (VERSION queued, com
        // thread on the pool), then read on as the read thread does and a change written as Apply does.
        [Fact]
        public void ComThreadReadsTheSimulatedToolOverTcpAndWritesAChangeItKeeps()
        {
            // CurrentDispatcher creates a dispatcher for the calling thread if it has none, before
            // Tool is built.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.GetType();   // the Tool's dispatcher (Mono)
            // Port 0 lets the system pick a free port, which is read back and given to the
            // simulator.
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string port = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
            // The simulator's Main is static and non-public, so it is found with NonPublic |
            // Static.
            MethodInfo main = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ToolSimulator.exe"))
                .GetType("ToolSimulator.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            // The simulator's exceptions are swallowed because it stops with an error once Dispose
            // closes the socket; the arguments are port, serial and host.
            simulator = new Thread(() => { try { main.Invoke(null, new object[] { new[] { port, "87654321", "localhost" } }); } catch { } }) { IsBackground = true };
            simulator.Start();
            var accept = listener.AcceptTcpClientAsync();
            // The simulator has five seconds to connect.
            Assert.True(accept.Wait(5000));
            client = accept.Result;

            NetworkConnection connection = new NetworkConnection(client);
            Assert.True(connection.open());
            string[] hello = connection.streamReader.ReadLine().Split(';');
            Assert.Equal(new[] { "RMSG", "87654321" }, new[] { hello[0], hello[2] });
            // The reply echoes the serial and the fourth field of the greeting.
            connection.streamWriter.Write("AMSG;01;" + hello[2] + ";" + hello[3] + ";OK;CCCC;\r\n");
            connection.streamWriter.Flush();

            tool = new Tool();
            tool.connection = connection;
            tool.dataStructsHash.Add("VERSION", new DataStruct("VERSION", null));
            // estimateStructs is raised with each block the com thread is to read, and raised
            // again before the re-read below.
            tool.environment.estimateStructs++;
            MethodInfo start = typeof(DataStruct).Assembly.GetType("toolmanager.Threads.ComThread").GetMethod("ComThreadStart");
            // CreateDelegate binds the static ComThreadStart to WaitCallback, so it must take a
            // single object, here the ThreadingHelper carrying the Tool.
            ThreadPool.QueueUserWorkItem((WaitCallback)Delegate.CreateDelegate(typeof(WaitCallback), start), new ThreadingHelper("", tool, null));

            DataStruct version = Synchronized(tool, "VERSION");
            Assert.Equal("PROG3 SIMULATOR", version.getGuiParameter("TOOL_NAME").textValue);
            Assert.Equal("2.6.0.20", version.getGuiParameter("FW_VERSION").textValue);
            // The serial comes from the simulator, which was started with 87654321.
            Assert.Equal("87654321", tool.toolSerienNumber);
            // Setting stringToolType is what sets toolType.
            tool.stringToolType = version.getGuiParameter("TOOL_NAME").textValue;
            Assert.Equal(TOOL_TYPE.PROG3, tool.toolType);

            tool.addNewStruct("TOOLCONFIG");
            DataStruct config = Synchronized(tool, "TOOLCONFIG");
            Assert.Equal("2.6.0.20", config.getGuiParameter("SOFTWARE_VERSION").textValue);
            Assert.Equal(0, config.getGuiParameter("RPM_SPINDLE").numberValue);

            // Setting numberValue marks its block CHANGED.
            config.getGuiParameter("RPM_SPINDLE").numberValue = 1500;
            Assert.Equal(STATE.CHANGED, config.state);
            // The com thread writes only with this permission; the wait below ends once the
            // written block is SYNCRONIZED again.
            tool.environment.comThreadPermitWrite = true;
            Synchronized(tool, "TOOLCONFIG");
            config.getGuiParameter("RPM_SPINDLE").telegramValue = "0";   // so only the tool's answer gives 1500
            config.state = STATE.UNKNOWN;   // read again, as the updaters re-arm a block
            tool.environment.estimateStructs++;
            // Since the local telegram value was cleared, 1500 here can only have come back from
            // the tool.
            Assert.Equal(1500, Synchronized(tool, "TOOLCONFIG").getGuiParameter("RPM_SPINDLE").numberValue);
            // The com thread is still running after the write and the re-read, and Dispose then
            // suspends it.
            Assert.Equal(THREAD_STATE.RUN, tool.comThreadActive);
        }
    }
}
