using System.IO;
using System.IO.Ports;
using System.Windows.Controls;
using System.Windows;

namespace toolmanager.Frontend.MV3
{
    /// <summary>
    /// Implementation of the toolmanager dll for the MV-3 Multimeter
    /// </summary>
    public class MeauseTool
    {
        /// <summary>
        /// Access to the connect button
        /// </summary>
        public System.Windows.Controls.Button connectButton { get; set; }

        /// <summary>
        /// Access to the disconnect button
        /// </summary>
        public System.Windows.Controls.Button disconnectButton { get; set; }

        public SerialPort serialPort { get; set; }
        /// <summary>
        /// Flag for the reading loop of this multimeter; clearing it is the only stop signal these
        /// fields provide.
        /// </summary>
        public bool threadRun { get; set; }
        /// <summary>
        /// Reader and writer are expected to wrap the serial port's stream, so they become invalid
        /// once that port is closed.
        /// </summary>
        public StreamReader streamReader { get; set; }
        public StreamWriter streamWriter { get; set; }
        public TextBox parameter { get; set; }

        /// <summary>
        /// The measured value
        /// </summary>
        public double measuredValue { get; set; }
        /// <summary>
        /// Multimeter type
        /// </summary>
        public MULTIMETER_TYPE type { get; set; }
        /// <summary>
        /// ToolNumberParameter holding the value for binding
        /// </summary>
        public toolmanager.Parameter.ToolNumberParameter valueForBinding { get; set; }


        /// <summary>
        /// Only the binding parameter and run flag are initialised here; port, reader, writer and
        /// controls stay null until assigned, so callers must set them before use.
        /// </summary>
        public MeauseTool()
        {
            // Marks the bound value as "VALUE" with limits -32767 to 32767, an empty fourth
            // argument and the strings "4" and "0"; the range stays inside a signed 16-bit span,
            // so readings are expected to fit it.
            valueForBinding = new Parameter.ToolNumberParameter("VALUE", "-32767", "32767", "", "4", "0");
            // Starts with the run flag cleared, so no reading loop is active until a connection
            // sets it.
            threadRun = false;
        }
    }

    /// <summary>
    /// Implementation of the toolmanager dll for the MV-3 LoadCard
    /// </summary>
    public class LoadTool
    {
        public System.Windows.Controls.Button connectButton { get; set; }
        public System.Windows.Controls.Button disconnectButton { get; set; }
        public System.Windows.Controls.Button setButton { get; set; }
        /// <summary>
        /// The port, reader, writer and controls have no initial value and stay null until
        /// assigned.
        /// </summary>
        public SerialPort serialPort { get; set; }
        /// <summary>
        /// Without a constructor this flag starts false, and loadState and loadStateExternal start
        /// at the default LOAD_STATE value.
        /// </summary>
        public bool threadRun { get; set; }
        public StreamReader streamReader { get; set; }
        public StreamWriter streamWriter { get; set; }
        /// <summary>
        /// Local loadstate, it is compared with external state 
        /// (from global context) to see (per cycle if there is a change) if material has been changed on the test stand
        /// </summary>
        public LOAD_STATE loadState { get; set; }
        /// <summary>
        /// Copy of load state from GLOBAL_CONTEXT
        /// </summary>
        public LOAD_STATE loadStateExternal { get; set; }
        /// <summary>
        /// Texbox for slot one entry
        /// </summary>
        public TextBox textBox0 { get; set; }
        /// <summary>
        /// Texbox for slot two entry
        /// </summary>
        public TextBox textBox1 { get; set; }
        /// <summary>
        /// Texbox for slot three entry
        /// </summary>
        public TextBox textBox2 { get; set; }
        /// <summary>
        /// Combobox for slot four entry
        /// </summary>
        public ComboBox textBox3 { get; set; }
        /// <summary>
        /// Texbox for slot five entry
        /// </summary>
        public TextBox textBox4 { get; set; }
        /// <summary>
        /// Texbox for slot six entry
        /// </summary>
        public TextBox textBox5 { get; set; }
        /// <summary>
        /// Checkbox for checking the connection to the dut
        /// </summary>
        public CheckBox checkBox { get; set; }
        /// <summary>
        /// Return value 1
        /// </summary>
        public double measuredValue { get; set; }
        /// <summary>
        /// Return value 2
        /// </summary>
        public double measuredValue1 { get; set; }
    }

    /// <summary>
    /// Implementation of the toolmanager dll for the MV-3 RelaisCard
    /// </summary>
    public class RelaisCardTool
    {
        public System.Windows.Controls.Button connectButton { get; set; }
        public System.Windows.Controls.Button disconnectButton { get; set; }
        public System.Windows.Controls.Button setButton { get; set; }
        /// <summary>
        /// The port, reader, writer and controls stay null until assigned; isValue and setValue
        /// start at 0 and externalChange at false.
        /// </summary>
        public SerialPort serialPort { get; set; }
        /// <summary>
        /// Run flag for this card's reading loop; it defaults to false.
        /// </summary>
        public bool threadRun { get; set; }
        public StreamReader streamReader { get; set; }
        public StreamWriter streamWriter { get; set; }
        /// <summary>
        /// Eight checkboxes, one per relay, from which setValue is built and onto which isValue is
        /// written.
        /// </summary>
        public CheckBox checkBox0 { get; set; }
        public CheckBox checkBox1 { get; set; }
        public CheckBox checkBox2 { get; set; }
        public CheckBox checkBox3 { get; set; }
        public CheckBox checkBox4 { get; set; }
        public CheckBox checkBox5 { get; set; }
        public CheckBox checkBox6 { get; set; }
        public CheckBox checkBox7 { get; set; }
        /// <summary>
        /// External value, received from the card (per cycle), it is then written to checkBoxChecked
        /// </summary>
        public int isValue { get; set; }
        /// <summary>
        /// Local value based on checkboxes
        /// </summary>
        public int setValue { get; set; }
        /// <summary>
        /// Switch to see if the value has changed in GLOBAL_CONTEXT
        /// </summary>
        public bool externalChange { get; set; }
    }

}
