// Stand-in for the screwdriver tool (the device itself): a simulator peer for the toolmanager program.
// It connects to the program's TCP server port, announces itself with RMSG, answers read requests
// from the values it keeps and stores writes, acknowledging them with ASAL...OK. Framing as in the
// program's ComThread: cp1252 fields each followed by ';', CRC-16 (reflected 0x8408, init 0) as four
// upper-case hex digits, then ";\r\n". Field lists per telegram come from the program's Telegrams.xml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;

namespace ToolSimulator
{
    class Program
    {
        static readonly Encoding Cp1252 = Encoding.GetEncoding(1252);

        /// <summary> Schema entry of one struct: its commands and field lists. </summary>
        class Telegram
        {
            public string name, read, answer, write, written;
            public string[] readResponse, writeRequest;
        }

        readonly Dictionary<string, Telegram> byCommand = new Dictionary<string, Telegram>();
        readonly Dictionary<string, string> defaults = new Dictionary<string, string>();
        // "PROGFLOW:1:0" -> parameter -> telegram value
        readonly Dictionary<string, Dictionary<string, string>> values = new Dictionary<string, Dictionary<string, string>>();
        readonly string serial;

        Program(string schemaFile, string serial)
        {
            this.serial = serial;
            XmlDocument doc = new XmlDocument();
            doc.Load(schemaFile);
            foreach (XmlElement p in doc.DocumentElement.SelectNodes("//PARAM|//BITFIELD"))
                defaults[p.GetAttribute("name")] = p.Name == "BITFIELD" || p.GetAttribute("type") == "number" ? p.GetAttribute("default") == "" ? "0" : p.GetAttribute("default") : "";
            foreach (XmlElement s in doc.DocumentElement.SelectNodes("STRUCT"))
            {
                Telegram t = new Telegram
                {
                    name = s.GetAttribute("name"), read = s.GetAttribute("read"), answer = s.GetAttribute("answer"),
                    write = s.GetAttribute("write"), written = s.GetAttribute("written"),
                    readResponse = s["READ_RESPONSE"].InnerText.Split(';'), writeRequest = s["WRITE_REQUEST"].InnerText.Split(';'),
                };
                byCommand[t.read] = t;
                byCommand[t.write] = t;
            }
            // A PROG3 with firmware new enough for every struct, programs 0 and 1 (two steps each),
            // barcode 0 and chain 0.
            set("VERSION:0:0", "TOOL_NAME", "PROG3 SIMULATOR");
            set("VERSION:0:0", "FW_VERSION", "2.6.0.20");
            set("TOOLCONFIG:0:0", "SOFTWARE_VERSION", "2.6.0.20");
            set("TOOLCONFIG:0:0", "TOOL_NAME", "PROG3 SIMULATOR");
            set("VERSIONING:0:0", "VERSION_1", "2.0.0.0");
            set("VERSIONING:0:0", "VERSION_2", "2.0.0.0");
            set("PROGRECORD:0:0", "PROGRAMS_0", "3");
            set("SCANRECORD:0:0", "BARCODES_0", "1");
            set("CHAINRECORD:0:0", "CHAINS_0", "1");
            for (int p = 0; p < 2; p++)
            {
                set("PROGFLOW:" + p + ":0", "STEP0_PRESENT", "1");
                set("PROGFLOW:" + p + ":0", "STEP1_PRESENT", "1");
            }
        }

        void set(string key, string name, string value)
        {
            if (!values.ContainsKey(key))
                values[key] = new Dictionary<string, string>();
            values[key][name] = value;
        }

        string get(string key, string name)
        {
            Dictionary<string, string> block;
            if (values.TryGetValue(key, out block) && block.ContainsKey(name))
                return block[name];
            return defaults.ContainsKey(name) ? defaults[name] : "0";
        }

        /// <summary> ComThread.crc_16: bitwise, reflected polynomial 0x8408, init 0, no final XOR. </summary>
        public static string Crc16(string str)
        {
            ushort crc = 0;
            foreach (byte t in Cp1252.GetBytes(str))
                for (byte b = 1; b != 0; b <<= 1)
                {
                    if ((t & b) != 0)
                        crc ^= 1;
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0x8408) : (ushort)(crc >> 1);
                }
            return crc.ToString("X4");
        }

        static string Frame(IEnumerable<string> fields)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string f in fields)
                sb.Append(f).Append(';');
            string payload = sb.ToString();
            return payload + Crc16(payload) + ";\r\n";
        }

        /// <summary> The answer to one received telegram (without ";\r\n"), or null to stay silent. </summary>
        string Answer(string line)
        {
            if (line.Length < 6)
                return null;
            string payload = line.Substring(0, line.Length - 5), crc = line.Substring(line.Length - 5, 4);
            string[] f = (payload.EndsWith(";") ? payload.Substring(0, payload.Length - 1) : payload).Split(';');
            Telegram t;
            if (!byCommand.TryGetValue(f[0].Trim(), out t) || f.Length < 6)
                return null;
            if (Crc16(payload) != crc.ToUpperInvariant())
                Console.WriteLine("CRC mismatch: " + crc + " expected " + Crc16(payload));
            string tg = f[3].Trim(), prog = f[4].Trim(), step = f[5].Trim();
            string key = t.name + ":" + prog + ":" + step;
            if (f[0].Trim() == t.write)
            {
                for (int i = 6; i < t.writeRequest.Length && i < f.Length; i++)
                    set(key, t.writeRequest[i], f[i].Trim());
                Console.WriteLine("stored " + key);
                return Frame(new[] { t.written, "1", serial, tg, "OK" });
            }
            if (t.name == "DATE")
            {
                DateTime now = DateTime.Now;
                set(key, "YEAR", now.Year.ToString()); set(key, "MONTH", now.Month.ToString()); set(key, "DAY", now.Day.ToString());
                set(key, "HOUR", now.Hour.ToString()); set(key, "MINUTE", now.Minute.ToString()); set(key, "SECOND", now.Second.ToString());
            }
            List<string> answer = new List<string>();
            foreach (string name in t.readResponse)
            {
                switch (name)
                {
                    case "HEADER_READ_RESPONSE_COMMAND": answer.Add(t.answer); break;
                    case "HEADER_TG_VERSION": answer.Add("1"); break;
                    case "HEADER_TOOL_SN": answer.Add(serial); break;
                    case "HEADER_TG_NUMBER": answer.Add(tg); break;
                    case "HEADER_STATUS": answer.Add("OK"); break;
                    case "OPT_PROG_NUMBER": answer.Add(prog); break;
                    case "OPT_STEP_NUMBER": answer.Add(step); break;
                    default: answer.Add(get(key, name)); break;
                }
            }
            return Frame(answer);
        }

        static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8005;
            string serial = args.Length > 1 ? args[1] : "12345678";
            string host = args.Length > 2 ? args[2] : "localhost";
            Program tool = new Program(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Telegrams.xml"), serial);

            using (TcpClient client = new TcpClient())
            {
                client.Connect(host, port);
                NetworkStream stream = client.GetStream();
                StreamWriter writer = new StreamWriter(stream, Cp1252);
                StreamReader reader = new StreamReader(stream, Cp1252);
                writer.Write("RMSG;1;" + serial + ";1;SIM\r\n");
                writer.Flush();
                Console.WriteLine("connected to " + host + ":" + port + " as tool " + serial);

                string buffer = "";
                char[] chars = new char[4096];
                int count;
                while ((count = reader.Read(chars, 0, chars.Length)) > 0)
                {
                    buffer += new string(chars, 0, count);
                    int end;
                    while ((end = buffer.IndexOf("\r\n", StringComparison.Ordinal)) >= 0)
                    {
                        string line = buffer.Substring(0, end);
                        buffer = buffer.Substring(end + 2);
                        Console.WriteLine("recv " + line);
                        string answer = tool.Answer(line);
                        if (answer == null)
                            continue;
                        writer.Write(answer);
                        writer.Flush();
                        Console.Write("send " + answer);
                    }
                }
            }
            return 0;
        }
    }
}
