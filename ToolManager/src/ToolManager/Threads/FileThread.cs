/*
 * Tool files are written and read by two thread bodies that each take a ThreadingHelper as their
 * start argument, name the thread and log the outcome instead of throwing. Writing copies every
 * block of the tool's hash into plain Block records while holding the hash lock, then writes the
 * file with writeToolFile after the lock is released. Reading parses the whole file with
 * readToolFile first, then replaces the matching blocks under the lock, sets the tool's fields and
 * runs the answering loop. Both thread states end TERMINATED once reading stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Xml;
using toolmanager.Parameter;

namespace toolmanager.Threads
{
    /// <summary>
    /// Saves a tool to a .dat/.xml tool file and reads one back. The file is XML:
    /// &lt;TOOL type serial firmware comment&gt; with one &lt;STRUCT name version&gt; per block
    /// (its hash key, e.g. "PROGFLOW:3") holding &lt;PARAM name&gt;telegram value&lt;/PARAM&gt; and,
    /// for curves, &lt;CURVE&gt;v,v,...&lt;/CURVE&gt;.
    /// Reading plays the com thread for a FileConnection: it fills the tool, sets its type last and
    /// then answers every block the read thread asks for (from the file, or as it stands) until the
    /// read thread has been quiet for 5 s.
    /// </summary>
    public class FileThread
    {
        public static void WriteToFileThread(object param)
        {
            // The start argument is cast to ThreadingHelper; the tool and the log both come from
            // it.
            ThreadingHelper threadingHelper = (ThreadingHelper)param;
            Tool tool = threadingHelper.tool;
            threadingHelper.threadName = "FILE-WRITE-THREAD";
            try
            {
                List<Block> blocks = new List<Block>();
                // The snapshot is taken under the hash's SyncRoot so the hash cannot change while
                // it is enumerated; the file I/O happens after the lock is released.
                lock (tool.dataStructsHash.SyncRoot)
                {
                    foreach (DictionaryEntry item in tool.dataStructsHash)
                    {
                        DataStruct dataStruct = (DataStruct)item.Value;
                        Block block = new Block { name = (string)item.Key, version = dataStruct.version, curves = dataStruct.optionalData };
                        // Only each parameter's name and telegram value are kept; the file stores
                        // telegram values as text.
                        foreach (ToolParameter p in dataStruct.parameterDemo)
                            block.parameters.Add(new KeyValuePair<string, string>(p.name, p.telegramValue));
                        blocks.Add(block);
                    }
                }
                // The tool type is written with ToString and read back with Enum.Parse, so the
                // enum member name is what is stored.
                writeToolFile(tool.environment.fileName, tool.toolType.ToString(), tool.toolSerienNumber, tool.firmwareVersion,
                    tool.environment.comment, blocks);
                threadingHelper.addLog("gespeichert: " + tool.environment.fileName);
            }
            catch (Exception e)
            {
                threadingHelper.addLog("Fehler beim Speichern: " + e.Message);
            }
        }

        public static void ReadFromFileThread(object param)
        {
            ThreadingHelper threadingHelper = (ThreadingHelper)param;
            Tool tool = threadingHelper.tool;
            threadingHelper.threadName = "FILE-READ-THREAD";
            try
            {
                string toolType, serial, comment;
                int[] firmware;
                // The file is parsed completely before the lock is taken, so a malformed file
                // throws before any struct in the hash is replaced.
                List<Block> blocks = readToolFile(tool.environment.fileName, out toolType, out serial, out firmware, out comment);
                lock (tool.dataStructsHash.SyncRoot)
                {
                    foreach (Block block in blocks)
                    {
                        // Each block becomes a fresh DataStruct; a parameter name that
                        // getGuiParameter does not know is dropped without a message.
                        DataStruct dataStruct = new DataStruct(block.name, null);
                        dataStruct.version = block.version;
                        foreach (KeyValuePair<string, string> p in block.parameters)
                        {
                            ToolParameter parameter = dataStruct.getGuiParameter(p.Key);
                            if (parameter != null)
                                parameter.telegramValue = p.Value;
                        }
                        dataStruct.optionalData = block.curves;
                        // Blocks taken from the file count as already loaded, so the answering
                        // loop below skips them.
                        dataStruct.state = STATE.SYNCRONIZED;
                        // Remove then Add replaces an entry with the same key, where Add alone
                        // would throw; if a file holds the same STRUCT name twice, the later one
                        // wins.
                        tool.dataStructsHash.Remove(block.name);
                        tool.dataStructsHash.Add(block.name, dataStruct);
                    }
                }
                tool.toolSerienNumber = serial;
                tool.firmwareVersion = firmware;
                tool.environment.comment = comment;
                // The type is set after the blocks and the other fields, so those are already in
                // place when the type changes.
                tool.comThreadActiveDP = tool.comThreadActive = THREAD_STATE.RUN;
                // Enum.Parse throws on an empty or unknown type name; the catch logs it, and the
                // blocks already put into the hash stay there.
                tool.toolType = (TOOL_TYPE)Enum.Parse(typeof(TOOL_TYPE), toolType);
                threadingHelper.addLog("gelesen: " + tool.environment.fileName + " (" + blocks.Count + " Strukturen)");

                // quiet counts 100 ms sleeps in which no block needed an answer; 50 of them make
                // the 5 s limit.
                int quiet = 0;
                // The loop also ends as soon as comThreadActive is set to anything other than RUN.
                while (tool.comThreadActive == THREAD_STATE.RUN && quiet < 50)
                {
                    quiet++;
                    lock (tool.dataStructsHash.SyncRoot)
                    {
                        foreach (DictionaryEntry item in tool.dataStructsHash)
                        {
                            DataStruct dataStruct = (DataStruct)item.Value;
                            // A block still UNKNOWN was asked for and is answered as it stands.
                            // Example: if one is found on pass 30, quiet drops back to 0, so at
                            // least 50 more passes follow.
                            if (dataStruct.state == STATE.UNKNOWN)
                            {
                                dataStruct.state = STATE.SYNCRONIZED;
                                tool.environment.completeStructs++;
                                quiet = 0;
                            }
                        }
                    }
                    Thread.Sleep(100);
                }
            }
            catch (Exception e)
            {
                threadingHelper.addLog("Fehler beim Lesen: " + e.Message);
            }
            // Reached both after normal completion and after an exception has been logged.
            tool.comThreadActiveDP = tool.comThreadActive = THREAD_STATE.TERMINATED;
        }

        /// <summary> One block of a tool file: its hash key, version, telegram values by name and curves. </summary>
        public class Block
        {
            public string name;
            public ushort version;
            public List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();
            /// <summary>
            /// null when the block has no curve; readToolFile creates the list only at the first
            /// CURVE element.
            /// </summary>
            public List<List<int>> curves;
        }

        /// <summary> Writes the blocks of a tool to a tool file, sorted by name. </summary>
        public static void writeToolFile(string fileName, string toolType, string serial, int[] firmware, string comment, List<Block> blocks)
        {
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, Encoding = Encoding.UTF8 };
            using (XmlWriter w = XmlWriter.Create(fileName, settings))
            {
                w.WriteStartElement("TOOL");
                w.WriteAttributeString("type", toolType);
                w.WriteAttributeString("serial", serial);
                w.WriteAttributeString("firmware", String.Join(".", firmware));
                w.WriteAttributeString("comment", comment ?? "");
                // A copy is sorted, so the caller's list keeps its order. The ordinal comparison
                // does not depend on culture, e.g. "A:1" comes before "a:1".
                List<Block> sorted = new List<Block>(blocks);
                sorted.Sort((x, y) => String.CompareOrdinal(x.name, y.name));
                foreach (Block block in sorted)
                {
                    w.WriteStartElement("STRUCT");
                    w.WriteAttributeString("name", block.name);
                    w.WriteAttributeString("version", block.version.ToString());
                    foreach (KeyValuePair<string, string> p in block.parameters)
                    {
                        w.WriteStartElement("PARAM");
                        w.WriteAttributeString("name", p.Key);
                        // WriteString escapes the telegram text, so any characters it holds stay
                        // valid XML.
                        w.WriteString(p.Value);
                        w.WriteEndElement();
                    }
                    if (block.curves != null)
                        foreach (List<int> curve in block.curves)
                            w.WriteElementString("CURVE", String.Join(",", curve));
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
        }

        /// <summary> Reads the blocks of a tool file written by writeToolFile. </summary>
        public static List<Block> readToolFile(string fileName, out string toolType, out string serial, out int[] firmware, out string comment)
        {
            // Preserving whitespace keeps whitespace-only or padded PARAM texts, which would
            // otherwise read back as empty or trimmed values.
            XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
            doc.Load(fileName);
            XmlElement root = doc.DocumentElement;
            toolType = root.GetAttribute("type");
            serial = root.GetAttribute("serial");
            comment = root.GetAttribute("comment");
            // firmware always has four entries: "1.2" gives {1,2,0,0}, extra parts are ignored,
            // and a part that does not parse becomes 0.
            firmware = new int[4];
            string[] parts = root.GetAttribute("firmware").Split('.');
            for (int i = 0; i < parts.Length && i < firmware.Length; i++)
                Int32.TryParse(parts[i], out firmware[i]);

            List<Block> blocks = new List<Block>();
            foreach (XmlElement s in root.GetElementsByTagName("STRUCT"))
            {
                // UInt16.Parse throws on a missing or out-of-range version, and the exception goes
                // to the caller.
                Block block = new Block { name = s.GetAttribute("name"), version = UInt16.Parse(s.GetAttribute("version")) };
                // Only the PARAM elements inside this STRUCT are searched.
                foreach (XmlElement p in s.GetElementsByTagName("PARAM"))
                    block.parameters.Add(new KeyValuePair<string, string>(p.GetAttribute("name"), p.InnerText));
                foreach (XmlElement c in s.GetElementsByTagName("CURVE"))
                {
                    if (block.curves == null)
                        block.curves = new List<List<int>>();
                    List<int> curve = new List<int>();
                    // Empty entries are skipped, so "1,,2" reads as [1,2] and an empty CURVE gives
                    // an empty curve; a non-integer entry makes Int32.Parse throw.
                    foreach (string v in c.InnerText.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                        curve.Add(Int32.Parse(v));
                    block.curves.Add(curve);
                }
                blocks.Add(block);
            }
            return blocks;
        }
    }
}
