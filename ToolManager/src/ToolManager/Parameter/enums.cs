namespace toolmanager.Parameter
{
	/// <summary> Specifies the type of a COM_COMMANDO. </summary>
	public enum COM_ACTION : byte
	{
        /// <summary> 0 Send read request command. </summary>
		SEND_READ_REQUEST = 0x00,
        
        /// <summary> 1 Wait for read answer. </summary>
        WAIT_READ_ANSWER = 0x01,

        /// <summary> 2 Send write request command. </summary>
        SEND_WRITE_REQUEST = 0x02,
        
        /// <summary> 3 Wait for write answer. </summary>
        WAIT_WRITE_ANSWER = 0x03,
        
        /// <summary> 4 Nothing operational. </summary>
        NOP = 0x04
	}

	/// <summary> Facet for shot display resolution. </summary>
	public enum DMS : byte
	{
		/// <summary> Display global shot results. </summary>
		GLOBAL = 0x00,

		/// <summary> Display local shot results. </summary>
		LOCAL = 0x01,

		/// <summary> Strain gauge on: curves are shown from the calibration data (same value as LOCAL). </summary>
		ON = 0x01
	}

	/// <summary> Metric unit flag. </summary>
	public enum KFORCE : byte
	{
		/// <summary> Kilonewton. </summary>
		KILONEWTON = 0x00,

		/// <summary> Kilopound force. </summary>
		KILOPOUND_FORCE = 0x01
	}

	/// <summary> Facet for the different parameter seciton-groups. </summary>
	public enum PARAMETER_GROUP : byte
	{
		/// <summary> Parameters for exchange with other systems. </summary>
		IGNORE = 0x00,

        /// <summary> Static parameters that define the code for program section. </summary>
        STATIC = 0x01,

        /// <summary> Constant adjustable parameters. </summary>
		CONST = 0x02,

        /// <summary> Parameters for adjusting programs. </summary>
        BASIC = 0x03,

        /// <summary> Parameters for adjusting programs. </summary>
        ADJUST = 0x04,

        /// <summary> Signals an running process that has been read from repsective device. </summary>
        MONITOR = 0x05,

        /// <summary> Parameters that are not changing after an programs is readed/writen. </summary>
        COMMON = 0x06,

        /// <summary> Commynications parameters. </summary>
        COMM = 0x07,
        
        /// <summary> Diagram analysis and simulation parameters. </summary>
        DIAGRAM = 0x08,

        /// <summary> Scale assistant and superpos-step settings and configurations. </summary>
        DISPLAY = 0x09,

        /// <summary> Toolreleated program specific configurations and settings. </summary>
        PROGS = 0x0A,

        /// <summary> Description of responed system version descriptions. </summary>
		VERS = 0x0B, 

		/// <summary> Diagnostic memory and step trace. </summary>
		DIAGN = 0x0C, 
		
		/// <summary> Barcode feature functional entities. </summary>
		BARCODES = 0x0D, 

		/// <summary> Quick-Group/Tightening feature functional entities. </summary>
		CHAINS = 0x0E, 
		
		/// <summary> Tool-Control-Unit functional entities. </summary>
		CURSWITCH = 0x0F, 

		/// <summary> Controller-Area-Network functional entities. </summary>
		RESERVE = 0x10, 
		
		/// <summary> Date and Time settings and information. </summary>
		DATE = 0x11,

		/// <summary> Identification of the tool (import group). </summary>
		ID = 0x12,

		/// <summary> Movement settings (import group). </summary>
		MOVE = 0x13,

		/// <summary> Current settings (import group). </summary>
		CURRENT = 0x14
	}

	/// <summary> Flag for angle calculation unit. </summary>
	public enum SPEED : byte
	{
		/// <summary> Millimeters per second. </summary>
		MM_PER_SECOND = 0x00
	}

	/// <summary> Flag for current paramter STATE. </summary>
	public enum STATE : byte
	{
		/// Synchronization between DB and Server not established yet. 
		UNKNOWN = 0x00,

		/// <summary> param has been changed but has not synchronized yet. </summary>
		CHANGED = 0x01,

		/// <summary> Synchronization complete - param read or written sucessfully. </summary>
		SYNCRONIZED = 0x02,

		/// <summary> Parameter could not be read due to break down in exchange proccess. </summary>
		FAIL_READ = 0x03,

		/// <summary> Parameter could not be written due to break down in exchange proccess. </summary>
		FAIL_WRITE = 0x04,

		/// <summary> Parameter could not be read or Wwtten due to a mismatch in raw data, eg. floatingpoint has been expected, but qword gained. </summary>
		FAIL_PARAM = 0x05,

		EMPTY = 0x06
	}

	/// <summary> Facet for the different temperature characters of materials. </summary>
	public enum TEMPERATURE : byte
	{
		/// <summary> Kelvin</summary>
		KELVIN = 0x00,

        /// <summary> Degree Celsius. </summary>
        CELSIUS = 0x01,

        /// <summary> Degree Fahrenheit. </summary>
        FAHRENHEIT = 0x02,

        /// <summary> Degree Rankine. </summary>
        RANKINE = 0x03,

        /// <summary> Degree Delisle. </summary>
        DELISLE = 0x04,

        /// <summary> Degree Réaumur. </summary>
        REAUMUR = 0x05,

        /// <summary> Degree Newton. </summary>
        NEWTON = 0x06,

        /// <summary> Degree Römer. </summary>
        ROMER = 0x07
	}
	
	/// <summary> Flag for tool locking state. </summary>
	public enum TOOL_STATE
	{
		/// <summary> Unlocked tool. </summary>
		UNLOCKED, 

		/// <summary> Locked tool. </summary>
		LOCKED
	}

	/// <summary> Flag for tool document type number. </summary>
	public enum TOOL_TYPE : byte
	{
		/// <summary> Not specifyed yet. </summary>
		UNKNOWN = 0x00,

		/// <summary> Normal ProgTwo system. </summary>
		PROG2 = 0x01,

		/// <summary> Normal ProgThree system. </summary>
		PROG3 = 0x02,

		/// <summary> Experimental torque measurement. </summary>
		TORQBEE = 0x03,

		/// <summary> Fast cycles torque multiplying with spring adjust clutshes. </summary>
		ACCUTOOL = 0x04,

		/// <summary> Handheld experimental torque multiplyer. </summary>
		NIET2 = 0x05,

		/// <summary> Rivetting device with load-cell feedback. </summary>
		RENRILOR = 0x06,

		/// <summary> Torque controlled batch hammer. </summary>
		TCB = 0x07,

		/// <summary> ToolControlUnit and FMI way and angle lvl support with normal ProgFive system. </summary>
		MV3 = 0x08,

		/// <summary> Experimental very hight speed hammer. </summary> 
		SHORTY = 0x09,

		/// <summary> ProgFive-system with Ethernet and USB. </summary>
		PROG5 = 0x0A,

		/// <summary> Torque controlled handheld device. </summary>
		TC_SMALL = 0x0B,

		/// <summary> Rivetting device without feedback. </summary>
		IXLELIN = 0x0C,

		/// <summary> Experimental torque multiplyer with constant angle feature</summary>
		TORQUEFOX2 = 0x0D,

		/// <summary> Blindriveting tool wih small load-cell. </summary> 
		OPTIBLIND = 0x0E,

		/// <summary> Experimental C2000W with DSP-System. </summary>
		PANASONIC = 0x0F,

		LORVOLIN = 0x10,

		UNBEKANNT = UNKNOWN
	}

	/// <summary> Sadly a facet for the different torque unit flags. </summary>
	public enum TORQUE : byte
	{
		/// <summary> Newtonmeter [Nm]. </summary>
		NEWTONMETER = 0x00,

		/// <summary> Kilogram-force-Meter [kgfm] </summary>
		KILOGRAMFORCEMETER = 0x01,

		/// <summary> Pound-force-Inch [lbfin] </summary>
		POUNDFORCEINCH = 0x02,

		/// <summary> Pound-force-Feet [lbfft] </summary>
		POUNDFORCEFEET = 0x03,

		/// <summary> Ounce-force-Inch [ozfin] </summary>
		OUNCEFORCEINCH = 0x04,

		/// <summary> Ounce-force-Feet [ozfft] </summary>
		OUNCEFORCEFEET = 0x05,

		/// <summary> Pound-force-Inch-Angle [lbfing] </summary>
		POUNDALINCH = 0x06,

		/// <summary>  [lbfftg]</summary>
		POUNDALFEET = 0x07,

		/// <summary> Newtonmeter [Ncm] </summary>
		NEWTONCENTIMETER = 0x08
	}

	/// <summary> Facet for way calculation unit. </summary>
	public enum WAY : byte
	{
		/// <summary> Millimeter. </summary>
		MM = 0x00,

		/// <summary> Inch. </summary>
		INCH = 0x01
	}
}
