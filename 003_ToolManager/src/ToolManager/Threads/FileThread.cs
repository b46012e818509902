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
            ThreadingHelper threadingHelper = (ThreadingHelper)param;
            Tool tool = threadingHelper.tool;
            threadingHelper.threadName = "FILE-WRITE-THREAD";
            try
            {
                lock (tool.dataStructsHash.SyncRoot)
                {
                    writeToolFile(tool.environment.fileName, tool.toolType.ToString(), tool.toolSerienNumber, tool.firmwareVersion,
                        tool.environment.comment, tool.dataStructsHash);
                }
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
                Hashtable structs = readToolFile(tool.environment.fileName, out toolType, out serial, out firmware, out comment);
                lock (tool.dataStructsHash.SyncRoot)
                {
                    foreach (DictionaryEntry item in structs)
                    {
                        tool.dataStructsHash.Remove(item.Key);
                        tool.dataStructsHash.Add(item.Key, item.Value);
                    }
                }
                tool.toolSerienNumber = serial;
                tool.firmwareVersion = firmware;
                tool.environment.comment = comment;
                tool.comThreadActiveDP = tool.comThreadActive = THREAD_STATE.RUN;
                tool.toolType = (TOOL_TYPE)Enum.Parse(typeof(TOOL_TYPE), toolType);
                threadingHelper.addLog("gelesen: " + tool.environment.fileName + " (" + structs.Count + " Strukturen)");

                int quiet = 0;
                while (tool.comThreadActive == THREAD_STATE.RUN && quiet < 50)
                {
                    quiet++;
                    lock (tool.dataStructsHash.SyncRoot)
                    {
                        foreach (DictionaryEntry item in tool.dataStructsHash)
                        {
                            DataStruct dataStruct = (DataStruct)item.Value;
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
            tool.comThreadActiveDP = tool.comThreadActive = THREAD_STATE.TERMINATED;
        }

        /// <summary> Writes the blocks of a tool (hash key → DataStruct) to a tool file. </summary>
        public static void writeToolFile(string fileName, string toolType, string serial, int[] firmware, string comment, Hashtable structs)
        {
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, Encoding = Encoding.UTF8 };
            using (XmlWriter w = XmlWriter.Create(fileName, settings))
            {
                w.WriteStartElement("TOOL");
                w.WriteAttributeString("type", toolType);
                w.WriteAttributeString("serial", serial);
                w.WriteAttributeString("firmware", String.Join(".", firmware));
                w.WriteAttributeString("comment", comment ?? "");
                List<string> keys = new List<string>();
                foreach (object key in structs.Keys)
                    keys.Add((string)key);
                keys.Sort(StringComparer.Ordinal);
                foreach (string key in keys)
                {
                    DataStruct dataStruct = (DataStruct)structs[key];
                    w.WriteStartElement("STRUCT");
                    w.WriteAttributeString("name", key);
                    w.WriteAttributeString("version", dataStruct.version.ToString());
                    foreach (ToolParameter p in dataStruct.parameterDemo)
                    {
                        w.WriteStartElement("PARAM");
                        w.WriteAttributeString("name", p.name);
                        w.WriteString(p.telegramValue);
                        w.WriteEndElement();
                    }
                    if (dataStruct.optionalData != null)
                        foreach (List<int> curve in dataStruct.optionalData)
                            w.WriteElementString("CURVE", String.Join(",", curve));
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
        }

        /// <summary> Reads a tool file written by writeToolFile; the blocks come back SYNCRONIZED. </summary>
        public static Hashtable readToolFile(string fileName, out string toolType, out string serial, out int[] firmware, out string comment)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            XmlElement root = doc.DocumentElement;
            toolType = root.GetAttribute("type");
            serial = root.GetAttribute("serial");
            comment = root.GetAttribute("comment");
            firmware = new int[4];
            string[] parts = root.GetAttribute("firmware").Split('.');
            for (int i = 0; i < parts.Length && i < firmware.Length; i++)
                Int32.TryParse(parts[i], out firmware[i]);

            Hashtable structs = new Hashtable();
            foreach (XmlElement s in root.GetElementsByTagName("STRUCT"))
            {
                DataStruct dataStruct = new DataStruct(s.GetAttribute("name"), null);
                dataStruct.version = UInt16.Parse(s.GetAttribute("version"));
                foreach (XmlElement p in s.GetElementsByTagName("PARAM"))
                {
                    ToolParameter parameter = dataStruct.getGuiParameter(p.GetAttribute("name"));
                    if (parameter != null)
                        parameter.telegramValue = p.InnerText;
                }
                foreach (XmlElement c in s.GetElementsByTagName("CURVE"))
                {
                    if (dataStruct.optionalData == null)
                        dataStruct.optionalData = new List<List<int>>();
                    List<int> curve = new List<int>();
                    foreach (string v in c.InnerText.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                        curve.Add(Int32.Parse(v));
                    dataStruct.optionalData.Add(curve);
                }
                dataStruct.state = STATE.SYNCRONIZED;
                structs[s.GetAttribute("name")] = dataStruct;
            }
            return structs;
        }
    }
}
