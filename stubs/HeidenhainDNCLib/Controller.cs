// Stands in for the NC controller behind a DNC connection (not served): one simulated controller on this
// machine, reached through "localhost", this machine's name or a loopback address. While a machine object
// is connected it runs the selected NC program from its own program store, one block per step, over and
// over: program status, program changes, tool calls, execution mode and FN 38 messages are raised as events
// of every connected JHAutomatic. It also keeps its power-up error queue, override values, a data tree
// (overrides, part count, tool number, tool table) and its software list.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

namespace HeidenhainDNCLib
{
    internal sealed class Controller
    {
        internal const int StepMilliseconds = 50;
        internal const string MainProgram = "NC:\\nc_prog\\PART.H";
        internal const string Symbols = "\\PLC\\program\\symbol\\global\\";
        static readonly object localLock = new object();
        static Controller local;

        /// <summary>The controller at a host, or null when the host can't be reached.</summary>
        internal static Controller At(string host)
        {
            bool isLocal = !string.IsNullOrEmpty(host)
                && (string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(host, Dns.GetHostName(), StringComparison.OrdinalIgnoreCase)
                    || (IPAddress.TryParse(host, out IPAddress address) && IPAddress.IsLoopback(address)));
            if (!isLocal)
            {
                return null;
            }
            lock (localLock)
            {
                return local ?? (local = new Controller());
            }
        }

        readonly object sync = new object();
        readonly Dictionary<string, string[]> programs = new Dictionary<string, string[]>
        {
            [MainProgram] = new[]
            {
                "0 BEGIN PGM PART MM",
                "1 TOOL CALL 1 Z S3000",
                "2 L X+0 Y+0 R0 FMAX",
                "3 CALL PGM NC:\\nc_prog\\CONTOUR.H",
                "4 FN 38: SEND /\"Contour done\"",
                "5 TOOL CALL 2 Z S5000",
                "6 L Z+100 R0 FMAX",
                "7 END PGM PART MM",
            },
            ["NC:\\nc_prog\\CONTOUR.H"] = new[]
            {
                "0 BEGIN PGM CONTOUR MM",
                "1 L X+50 Y+0 F500",
                "2 L X+50 Y+50",
                "3 END PGM CONTOUR MM",
            },
        };
        readonly Dictionary<string, object> data = new Dictionary<string, object>
        {
            [Symbols + "FEED_OVERRIDE"] = 100,
            [Symbols + "SPEED_OVERRIDE"] = 100,
            [Symbols + "RAPID_OVERRIDE"] = 50,
            [Symbols + "PART_COUNT"] = 0,
            [Symbols + "TOOL_NUMBER"] = 0,
            ["\\TABLE\\TOOL\\T\\1\\L"] = 42.5,
            ["\\TABLE\\TOOL\\T\\1\\R"] = 5.0,
            ["\\TABLE\\TOOL\\T\\2\\L"] = 60.0,
            ["\\TABLE\\TOOL\\T\\2\\R"] = 3.0,
        };
        /// <summary>Group, number, class, text, channel of each pending message, oldest first.</summary>
        readonly List<object[]> errors = new List<object[]>
        {
            new object[] { 1, 100, 1, "Power interrupted", 0 },
            new object[] { 1, 101, 2, "Relay external DC voltage missing", 0 },
        };
        readonly List<JHMachine> machines = new List<JHMachine>();
        readonly List<JHAutomatic> automatics = new List<JHAutomatic>();
        /// <summary>Running programs: the main program at the bottom, each called one above it.</summary>
        readonly Stack<KeyValuePair<string, int>> stack = new Stack<KeyValuePair<string, int>>();
        Timer timer;

        internal string SelectedProgram = MainProgram;
        internal DNC_STS_PROGRAM Status = DNC_STS_PROGRAM.DNC_PRG_STS_IDLE;
        internal DNC_EXEC_MODE Mode = DNC_EXEC_MODE.DNC_EXEC_MODE_MANUAL;

        /// <summary>The program runs while at least one machine object is connected.</summary>
        internal void Attach(JHMachine machine)
        {
            lock (sync)
            {
                machines.Add(machine);
                timer = timer ?? new Timer(_ => Step(), null, StepMilliseconds, StepMilliseconds);
            }
        }

        internal void Detach(JHMachine machine)
        {
            lock (sync)
            {
                machines.Remove(machine);
                automatics.RemoveAll(a => a.Machine == machine);
                if (machines.Count == 0 && timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
            }
        }

        internal void Register(JHAutomatic automatic)
        {
            lock (sync) automatics.Add(automatic);
        }

        void Raise(Action<_IJHAutomaticEvents3> call)
        {
            foreach (JHAutomatic automatic in automatics.ToArray())
            {
                automatic.Events.Raise(call);
            }
        }

        /// <summary>Runs one block of the current program, or starts / completes the selected one.</summary>
        internal void Step()
        {
            lock (sync)
            {
                DateTime now = DateTime.Now;
                if (stack.Count == 0)
                {
                    if (Status == DNC_STS_PROGRAM.DNC_PRG_STS_FINISHED)
                    {
                        Status = DNC_STS_PROGRAM.DNC_PRG_STS_IDLE;
                        Raise(a => a.OnProgramStatusChanged(DNC_EVT_PROGRAM.DNC_PRG_EVT_COMPLETED));
                        return;
                    }
                    if (Mode != DNC_EXEC_MODE.DNC_EXEC_MODE_AUTOMATIC)
                    {
                        Mode = DNC_EXEC_MODE.DNC_EXEC_MODE_AUTOMATIC;
                        Raise(a => a.OnExecutionModeChanged(0, DNC_EXEC_MODE.DNC_EXEC_MODE_AUTOMATIC));
                    }
                    string selected = SelectedProgram;
                    stack.Push(new KeyValuePair<string, int>(selected, 0));
                    Status = DNC_STS_PROGRAM.DNC_PRG_STS_RUNNING;
                    Raise(a => a.OnProgramStatusChanged(DNC_EVT_PROGRAM.DNC_PRG_EVT_STARTED));
                    Raise(a => a.OnProgramChanged(0, now, selected));
                    return;
                }

                KeyValuePair<string, int> frame = stack.Pop();
                stack.Push(new KeyValuePair<string, int>(frame.Key, frame.Value + 1));
                string block = programs[frame.Key][frame.Value];
                string statement = block.Substring(block.IndexOf(' ') + 1);
                if (statement.StartsWith("CALL PGM "))
                {
                    string called = statement.Substring("CALL PGM ".Length);
                    stack.Push(new KeyValuePair<string, int>(called, 0));
                    Raise(a => a.OnProgramChanged(0, now, called));
                }
                else if (statement.StartsWith("TOOL CALL "))
                {
                    var toolOut = new ToolId((int)data[Symbols + "TOOL_NUMBER"]);
                    var toolIn = new ToolId(int.Parse(statement.Split(' ')[2]));
                    data[Symbols + "TOOL_NUMBER"] = toolIn.Number;
                    Raise(a => a.OnToolChanged(0, toolOut, toolIn, now));
                }
                else if (statement.StartsWith("FN 38: SEND /\""))
                {
                    string text = statement.Substring("FN 38: SEND /\"".Length).TrimEnd('"');
                    object value = data[Symbols + "PART_COUNT"];
                    Raise(a => a.OnExecutionMessage(0, value, text));
                }
                else if (statement.StartsWith("END PGM"))
                {
                    stack.Pop();
                    if (stack.Count > 0)
                    {
                        string caller = stack.Peek().Key;
                        Raise(a => a.OnProgramChanged(0, now, caller));
                    }
                    else
                    {
                        data[Symbols + "PART_COUNT"] = (int)data[Symbols + "PART_COUNT"] + 1;
                        Status = DNC_STS_PROGRAM.DNC_PRG_STS_FINISHED;
                        Raise(a => a.OnProgramStatusChanged(DNC_EVT_PROGRAM.DNC_PRG_EVT_FINISHED));
                    }
                }
            }
        }

        /// <summary>The running programs from the main one to the innermost call.</summary>
        internal string[] ExecutionPoint()
        {
            lock (sync) return stack.Select(f => f.Key).Reverse().ToArray();
        }

        internal object Read(string path)
        {
            lock (sync)
            {
                return data.TryGetValue(path, out object value) ? value : throw Error.Fail("No data entry " + path);
            }
        }

        internal object[] ErrorAt(int index)
        {
            lock (sync)
            {
                return index < errors.Count ? errors[index] : throw Error.Fail("No more errors");
            }
        }

        internal IJHSoftwareVersion[] Software(DNC_CNC_TYPE cncType) => new IJHSoftwareVersion[]
        {
            new SoftwareVersion("NCK", "600100-01", "NC kernel, " + cncType),
            new SoftwareVersion("PLC", "600200-01", "PLC basic program"),
            new SoftwareVersion("DNC", "600300-01", "DNC server"),
        };

        sealed class ToolId : IJHToolId
        {
            internal readonly int Number;

            internal ToolId(int number)
            {
                Number = number;
            }
        }

        sealed class SoftwareVersion : IJHSoftwareVersion
        {
            internal SoftwareVersion(string type, string identNr, string description)
            {
                bstrSoftwareType = type;
                bstrIdentNr = identNr;
                bstrDescription = description;
            }

            public string bstrSoftwareType { get; }
            public string bstrIdentNr { get; }
            public string bstrDescription { get; }
        }
    }

    /// <summary>Program state of the controller and its program events.</summary>
    public class JHAutomatic : IConnectionPointContainer
    {
        readonly Controller controller;
        internal readonly JHMachine Machine;
        internal readonly ConnectionPoint<_IJHAutomaticEvents3> Events;

        internal JHAutomatic(Controller controller, JHMachine machine)
        {
            this.controller = controller;
            Machine = machine;
            Events = new ConnectionPoint<_IJHAutomaticEvents3>(this);
            controller.Register(this);
        }

        public DNC_STS_PROGRAM GetProgramStatus() => controller.Status;

        public DNC_EXEC_MODE GetExecutionMode() => controller.Mode;

        /// <summary>One position per running program, main first; "&lt;not available&gt;" when none runs.</summary>
        public JHProgramPositionList GetExecutionPoint(ref object selectedProgram)
        {
            selectedProgram = controller.SelectedProgram;
            string[] running = controller.ExecutionPoint();
            return new JHProgramPositionList(running.Length > 0 ? running : new[] { "<not available>" });
        }

        public void GetOverrideInfo(ref object feed, ref object speed, ref object rapid)
        {
            feed = controller.Read(Controller.Symbols + "FEED_OVERRIDE");
            speed = controller.Read(Controller.Symbols + "SPEED_OVERRIDE");
            rapid = controller.Read(Controller.Symbols + "RAPID_OVERRIDE");
        }

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) => ppCP = Events.Find(riid);

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) => throw new NotSupportedException();
    }

    public class JHProgramPositionList
    {
        readonly string[] programs;

        internal JHProgramPositionList(string[] programs)
        {
            this.programs = programs;
        }

        public int Count => programs.Length;

        public JHProgramPosition this[int index] => new JHProgramPosition(programs[index]);
    }

    public class JHProgramPosition
    {
        internal JHProgramPosition(string programName)
        {
            this.programName = programName;
        }

        public string programName { get; }
    }

    /// <summary>Walks the controller's message queue: GetFirstError, then GetNextError until it throws.</summary>
    public class JHError
    {
        readonly Controller controller;
        int cursor;

        internal JHError(Controller controller)
        {
            this.controller = controller;
        }

        public void GetFirstError(ref object errorGroup, ref object errorNumber, ref object errorClass, ref object errorText, ref object channel)
        {
            cursor = 0;
            Fill(ref errorGroup, ref errorNumber, ref errorClass, ref errorText, ref channel);
        }

        public void GetNextError(ref object errorGroup, ref object errorNumber, ref object errorClass, ref object errorText, ref object channel)
        {
            cursor++;
            Fill(ref errorGroup, ref errorNumber, ref errorClass, ref errorText, ref channel);
        }

        void Fill(ref object errorGroup, ref object errorNumber, ref object errorClass, ref object errorText, ref object channel)
        {
            object[] error = controller.ErrorAt(cursor);
            errorGroup = error[0];
            errorNumber = error[1];
            errorClass = error[2];
            errorText = error[3];
            channel = error[4];
        }
    }

    public class JHVersion
    {
        readonly Controller controller;
        readonly DNC_CNC_TYPE cncType;

        internal JHVersion(Controller controller, DNC_CNC_TYPE cncType)
        {
            this.controller = controller;
            this.cncType = cncType;
        }

        /// <summary>The version of this library.</summary>
        public string GetVersionComInterface() => typeof(JHVersion).Assembly.GetName().Version.ToString();

        public IJHSoftwareVersionList GetVersionNcSoftware() => new SoftwareVersionList(controller.Software(cncType));

        sealed class SoftwareVersionList : IJHSoftwareVersionList
        {
            readonly IJHSoftwareVersion[] versions;

            internal SoftwareVersionList(IJHSoftwareVersion[] versions)
            {
                this.versions = versions;
            }

            public int Count => versions.Length;

            public IJHSoftwareVersion this[int index] => versions[index];
        }
    }

    /// <summary>
    /// Data access: entries of the controller's data tree, each read live. An area needs its access mode
    /// (\PLC: PLC data access, \TABLE: configuration data access) set before its entries are fetched.
    /// </summary>
    internal sealed class JHDataAccess : IJHDataAccess2
    {
        readonly Controller controller;
        DNC_ACCESS_MODE mode = DNC_ACCESS_MODE.DNC_ACCESS_MODE_DEFAULT;

        internal JHDataAccess(Controller controller)
        {
            this.controller = controller;
        }

        public void SetAccessMode(DNC_ACCESS_MODE accessMode, string password)
        {
            mode = accessMode;
        }

        public IJHDataEntry GetDataEntry(string path)
        {
            DNC_ACCESS_MODE needed = path.StartsWith("\\PLC\\") ? DNC_ACCESS_MODE.DNC_ACCESS_MODE_PLCDATAACCESS
                : path.StartsWith("\\TABLE\\") ? DNC_ACCESS_MODE.DNC_ACCESS_MODE_CFGDATAACCESS
                : DNC_ACCESS_MODE.DNC_ACCESS_MODE_DEFAULT;
            if (mode != needed)
            {
                throw Error.Fail("Access mode " + needed + " needed for " + path);
            }
            controller.Read(path);
            return new Entry(controller, path);
        }

        sealed class Entry : IJHDataEntry, IJHDataEntryPropertyList, IJHDataEntryProperty
        {
            readonly Controller controller;
            readonly string path;

            internal Entry(Controller controller, string path)
            {
                this.controller = controller;
                this.path = path;
            }

            public IJHDataEntryPropertyList propertyList => this;

            public IJHDataEntryProperty this[DNC_DATAENTRY_PROPKIND kind] => this;

            public object varValue => controller.Read(path);
        }
    }
}
