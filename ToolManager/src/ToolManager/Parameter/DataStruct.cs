/*
 * Builds one telegram block's parameters from the shared schema XML and tracks whether the block
 * must still be read from or written to the tool. The constructor creates the parameters, COMMON
 * ones first and then the block's own PARAM and BITFIELD entries, before it sets the program and
 * step numbers taken from the name. The schema is loaded on first use and every access to it goes
 * through schemaLock; that lock is reentrant, so readParameters can touch Schema while
 * getParameterFromXML holds it. state drives com_Action, timeStamp maps to the date fields, and
 * Clone rebuilds a block from its name before copying values across.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;

namespace toolmanager.Parameter
{
    /// <summary>
    /// One telegram block of a tool ("VERSION", "PROGFLOW:3", "PROGSTEP:3:1"): its parameters as
    /// built from the telegram schema Telegrams.xml (shipped next to the program), its field order per
    /// telegram and its synchronisation state. The part of the name after ':' gives OPT_PROG_NUMBER
    /// and OPT_STEP_NUMBER.
    /// </summary>
    public class DataStruct : INotifyPropertyChanged, ICloneable
    {
        /// <summary> Index of the curves in optionalData. </summary>
        public enum OptionalModel { Time = 0, Volt = 1, Ampere = 2, Temperatur = 3, Step = 4, Reserve = 5, Reserve1 = 6 }

        public const string SchemaFile = "Telegrams.xml";
        private static XmlDocument schema;
        private static readonly object schemaLock = new object();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Starts as the creation time; it is returned for blocks without YEAR and SECOND, or when
        /// their fields form no valid date.
        /// </summary>
        private DateTime _timeStamp = DateTime.Now;

        public string dataStructName { get; set; }
        public ushort version { get; set; }
        public DataStruct parent { get; set; }
        public bool controlStruct { get; set; }
        public Hashtable GuiParameterHash { get; set; }
        public List<ToolParameter> parameterDemo { get; set; }
        public List<ToolParameter> TGparameter { get; set; }
        public List<List<int>> optionalData { get; set; }
        public object optionalDataGraph { get; set; }
        public DataStruct fake_for_GUI { get; set; }
        public DMS dmsDistribution { get; set; }

        public DataStruct(string name) : this(name, null)
        {
        }

        public DataStruct(string name, DataStruct parent)
        {
            // For example, "PROGSTEP:3:1" gives dataStructName "PROGSTEP", OPT_PROG_NUMBER "3" and
            // OPT_STEP_NUMBER "1"; a name with such parts needs a block whose schema defines these
            // parameters.
            string[] parts = name.Split(':');
            dataStructName = parts[0];
            this.parent = parent;
            version = 1;
            GuiParameterHash = new Hashtable();
            parameterDemo = new List<ToolParameter>();
            TGparameter = new List<ToolParameter>();
            // Must run before the lines below, since the parameters they set exist only after this
            // call.
            getParameterFromXML();
            if (parts.Length > 1)
                getGuiParameter("OPT_PROG_NUMBER").telegramValue = parts[1];
            if (parts.Length > 2)
                getGuiParameter("OPT_STEP_NUMBER").telegramValue = parts[2];
            // A new block starts UNKNOWN, so com_Action asks for it to be read first.
            state = STATE.UNKNOWN;
        }

        public STATE state { get; set; }

        /// <summary> What the com thread has to do with this block: read it while UNKNOWN, write it while CHANGED. </summary>
        public COM_ACTION com_Action
        {
            get
            {
                if (state == STATE.UNKNOWN)
                    return COM_ACTION.SEND_READ_REQUEST;
                if (state == STATE.CHANGED)
                    return COM_ACTION.SEND_WRITE_REQUEST;
                return COM_ACTION.NOP;
            }
        }

        /// <summary> The tool's clock for blocks that carry YEAR..SECOND (DATE); else the time it was set. </summary>
        public DateTime timeStamp
        {
            get
            {
                try
                {
                    // Only YEAR and SECOND are tested; MONTH, DAY, HOUR and MINUTE are assumed to
                    // come with them. A field out of range, such as MONTH 0, throws and falls back
                    // to _timeStamp.
                    if (GuiParameterHash["YEAR"] != null && GuiParameterHash["SECOND"] != null)
                        return new DateTime(getGuiParameter("YEAR").numberValue, getGuiParameter("MONTH").numberValue, getGuiParameter("DAY").numberValue,
                            getGuiParameter("HOUR").numberValue, getGuiParameter("MINUTE").numberValue, getGuiParameter("SECOND").numberValue);
                }
                catch (ArgumentOutOfRangeException)
                {
                }
                return _timeStamp;
            }
            set
            {
                _timeStamp = value;
                // The fields are written as plain decimal strings, e.g. a month of 3 becomes "3",
                // with no leading zero.
                if (GuiParameterHash["YEAR"] != null && GuiParameterHash["SECOND"] != null)
                {
                    getGuiParameter("YEAR").telegramValue = value.Year.ToString();
                    getGuiParameter("MONTH").telegramValue = value.Month.ToString();
                    getGuiParameter("DAY").telegramValue = value.Day.ToString();
                    getGuiParameter("HOUR").telegramValue = value.Hour.ToString();
                    getGuiParameter("MINUTE").telegramValue = value.Minute.ToString();
                    getGuiParameter("SECOND").telegramValue = value.Second.ToString();
                }
            }
        }

        /// <summary> The parameter of this block by name (also the bits of a bit field); null if the block has none. </summary>
        public ToolParameter getGuiParameter(string name)
        {
            // A missing name gives null from the Hashtable, and casting null gives null.
            return (ToolParameter)GuiParameterHash[name];
        }

        /// <summary> Builds the parameters of this block from the schema (COMMON part first). </summary>
        public void getParameterFromXML()
        {
            lock (schemaLock)
                readParameters();
        }

        private void readParameters()
        {
            // COMMON parameters are added even for a block the schema lacks. A block parameter
            // with the same name replaces the COMMON one in GuiParameterHash, but both stay in
            // parameterDemo.
            XmlElement common = (XmlElement)Schema.DocumentElement.SelectSingleNode("COMMON");
            foreach (XmlElement e in common.ChildNodes)
                addParameter(e);
            XmlElement structNode = findStruct(dataStructName);
            if (structNode == null)
                return;
            foreach (XmlNode n in structNode.ChildNodes)
            {
                XmlElement e = n as XmlElement;
                // Other children, such as the per-telegram field lists, are skipped here and read
                // by getTelegramFields.
                if (e != null && (e.Name == "PARAM" || e.Name == "BITFIELD"))
                    addParameter(e);
            }
            // A missing attribute reads as "", which setText ignores, so the header keeps its
            // schema default.
            setText("HEADER_READ_REQUEST_COMMAND", structNode.GetAttribute("read"));
            setText("HEADER_READ_RESPONSE_COMMAND", structNode.GetAttribute("answer"));
            setText("HEADER_WRITE_REQUEST_COMMAND", structNode.GetAttribute("write"));
            setText("HEADER_WRITE_RESPONSE_COMMAND", structNode.GetAttribute("written"));
        }

        /// <summary> Puts the parameters of one telegram (READ_REQUEST, READ_RESPONSE, WRITE_REQUEST) into TGparameter, in schema order. </summary>
        public void getOrderedParameterFromXML(string telegram)
        {
            // Replaced on each call, so it holds the order of the last telegram asked for; names
            // the block lacks are dropped.
            TGparameter = new List<ToolParameter>();
            foreach (string name in getTelegramFields(dataStructName, telegram))
            {
                ToolParameter p = getGuiParameter(name);
                if (p != null)
                    TGparameter.Add(p);
            }
        }

        /// <summary> The field names of one telegram of a block, in telegram order (none for a block the schema lacks). </summary>
        public static string[] getTelegramFields(string dataStructName, string telegram)
        {
            lock (schemaLock)
            {
                XmlElement structNode = findStruct(dataStructName);
                if (structNode == null || structNode[telegram] == null)
                    return new string[0];
                // Returns the text of the first child with that name, split on ';': "A;B;" gives
                // "A", "B" and "" (the empty name matches no parameter later).
                return structNode[telegram].InnerText.Split(';');
            }
        }

        /// <summary> Gives the number parameters of a chart step the scaling of the tool's program steps. </summary>
        public void modifyParamDefinitions(Tool tool)
        {
            // "PROGSTEP:0:0" is the template; without it nothing changes. Only number parameters
            // with a same-named number parameter there are rescaled, and the text is refreshed
            // after the new decimal position.
            DataStruct step = (DataStruct)tool.dataStructsHash["PROGSTEP:0:0"];
            if (step == null)
                return;
            foreach (ToolParameter p in parameterDemo)
            {
                ToolNumberParameter number = p as ToolNumberParameter;
                ToolNumberParameter model = step.getGuiParameter(p.name) as ToolNumberParameter;
                if (number != null && model != null)
                {
                    number.decPointPosition = model.decPointPosition;
                    number.type = model.type;
                    number.updateTextBoxString();
                }
            }
        }

        public object Clone()
        {
            string name = dataStructName;
            if (GuiParameterHash["OPT_PROG_NUMBER"] != null)
                name += ":" + getGuiParameter("OPT_PROG_NUMBER").telegramValue + ":" + getGuiParameter("OPT_STEP_NUMBER").telegramValue;
            // Rebuilding through the constructor creates fresh parameters from the schema; only
            // the values are copied, by name. optionalData is passed on as the same list, not
            // copied.
            DataStruct result = new DataStruct(name, parent);
            result.version = version;
            result.controlStruct = controlStruct;
            result.dmsDistribution = dmsDistribution;
            result.optionalData = optionalData;
            result.optionalDataGraph = optionalDataGraph;
            result._timeStamp = _timeStamp;
            foreach (ToolParameter p in parameterDemo)
            {
                ToolParameter copy = result.getGuiParameter(p.name);
                if (copy != null)
                    copy.telegramValue = p.telegramValue;
            }
            // Set after the values so the clone keeps the source's state instead of the UNKNOWN
            // the constructor sets.
            result.state = state;
            return result;
        }

        public void cleanUp()
        {
            // Afterwards getGuiParameter finds nothing, and the block has to be rebuilt with
            // getParameterFromXML before it is used again.
            GuiParameterHash.Clear();
            parameterDemo.Clear();
            TGparameter.Clear();
            optionalData = null;
            optionalDataGraph = null;
            fake_for_GUI = null;
            parent = null;
        }

        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

        private void setText(string name, string value)
        {
            // An empty value, which is what a missing attribute gives, leaves the parameter as it
            // is.
            if (GuiParameterHash[name] != null && value != "")
                getGuiParameter(name).telegramValue = value;
        }

        private void addParameter(XmlElement e)
        {
            string name = e.GetAttribute("name");
            ToolParameter p;
            if (e.Name == "BITFIELD")
            {
                // Each bit goes into the field and into the block's hash, so getGuiParameter finds
                // bits by their own names; bits start at "0".
                ToolBitFieldParameter field = new ToolBitFieldParameter(this, name);
                foreach (XmlElement b in e.ChildNodes)
                {
                    ToolBitParameter bit = new ToolBitParameter(this, b.GetAttribute("name"), b.GetAttribute("width"), "0", field);
                    field.bits.Add(bit);
                    field.bitsHash[bit.name] = bit;
                    GuiParameterHash[bit.name] = bit;
                }
                p = field;
            }
            else if (e.GetAttribute("type") == "encrypted")
                p = new ToolStringEncryptedParameter(this, name, e.GetAttribute("length"), e.GetAttribute("default"));
            else if (e.GetAttribute("type") == "trimmed")
                p = new ToolStringTrimedParameter(this, name, e.GetAttribute("length"), e.GetAttribute("default"));
            else if (e.GetAttribute("type") == "string")
                p = new ToolStringParameter(this, name, e.GetAttribute("length"), e.GetAttribute("default"));
            else
                p = new ToolNumberParameter(this, name, e.GetAttribute("min"), e.GetAttribute("max"), "", e.GetAttribute("dec"), e.GetAttribute("default"), e.GetAttribute("unit"));
            GuiParameterHash[name] = p;
            parameterDemo.Add(p);
        }

        private static XmlElement findStruct(string name)
        {
            // Linear search; the first STRUCT with that name wins.
            foreach (XmlElement e in Schema.DocumentElement.GetElementsByTagName("STRUCT"))
                if (e.GetAttribute("name") == name)
                    return e;
            return null;
        }

        /// <summary> The telegram schema, read once from Telegrams.xml in the program folder. </summary>
        public static XmlDocument Schema
        {
            get
            {
                lock (schemaLock)
                {
                    // If Load throws, schema stays null and the next access tries to load the file
                    // again.
                    if (schema == null)
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SchemaFile));
                        schema = doc;
                    }
                    return schema;
                }
            }
        }
    }
}
