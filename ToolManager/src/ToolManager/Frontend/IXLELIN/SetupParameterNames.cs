namespace toolmanager.Parameter
{
    /// <summary> The data structs whose parameters IXLELIN.Setup reads by enum; each name is the struct name. </summary>
    public enum GROUP
    {
        DIAGNOSIS,
        LEDSETUP,
        TOOLCONFIG,
        TOOLSETUP,
        TOOLSTORE,
        VERSIONING,
        WLANSETUP
    }

    /// <summary> The struct names IXLELIN.Setup uses as dataStructsHash keys. </summary>
    public static class DATASTRUCT_TITLES
    {
        public const string CHAINRECORD = "CHAINRECORD";
        public const string DATE = "DATE";
        public const string DIAGNOSIS = "DIAGNOSIS";
        public const string LEDSETUP = "LEDSETUP";
        public const string PROGRECORD = "PROGRECORD";
        public const string RF868SETUP = "RF868SETUP";
        public const string SCANRECORD = "SCANRECORD";
        public const string TOOLCONFIG = "TOOLCONFIG";
        public const string TOOLSETUP = "TOOLSETUP";
        public const string TOOLSTORE = "TOOLSTORE";
        public const string USER_SIGNATURE = "USER_SIGNATURE";
        public const string WLANSETUP = "WLANSETUP";
    }

    /// <summary> The two accu voltages (V) the accu voltage list offers. </summary>
    public static class AccuVoltage
    {
        public const double V_14_4 = 14.4;
        public const double V_18 = 18.0;
    }
}

namespace toolmanager.Frontend.IXLELIN
{
    /// <summary> Parameters of the TOOLCONFIG struct; each member name is the parameter name. </summary>
    public enum TOOLCONFIG
    {
        ACCU_OFFSET,
        ACCU_VALUE,
        ACCU_VOLTAGE,
        ADC_REF_VOLTAGE,
        AFTER_MONITOR_TIME,
        ANGLE_FACTOR,
        ANGLE_GROUP_FACTOR,
        ANGULAR_GEAR_RATIO,
        BIT10_RESERVE,
        BIT14_RESERVE,
        COM_MODUL,
        CURRENT_FACTOR,
        CURRENT_MOMENT_FACTOR,
        CURRENT_OFFSET,
        CUR_TAB_PRESENT,
        CUSTOMER_FREE_FIELD,
        DIFF_VOLTAGE,
        DISPLAY,
        DMS_PRESENT,
        ENTER_INTO_SPOOL,
        FORCE_FACTOR,
        FORCE_SENSOR_DESCRIPT,
        FORCE_SENSOR_SN,
        GEAR_RATIO_FACTOR,
        GRAPHIC_MAX_FILE,
        HAND_MODE_SELECTABLE,
        HST_SCANNER,
        HST_WLAN1,
        HST_WLAN2,
        KD_1,
        KD_2,
        KD_3,
        KD_4,
        KD_5,
        KD_FORCE_BITS,
        KI_1,
        KI_2,
        KI_3,
        KI_4,
        KI_5,
        KI_FORCE_BITS,
        KP_1,
        KP_2,
        KP_3,
        KP_4,
        KP_5,
        KP_FORCE,
        K_SCAL_1,
        K_SCAL_2,
        K_SCAL_3,
        K_SCAL_4,
        K_SCAL_5,
        K_SCAL_FORCE,
        LAMP,
        LOCK_TILL_ANSWER,
        LOGIC_VOLTAGE,
        MODUL_PRESENT,
        OVER_CURRENT,
        OVER_CURRENT_TIME,
        OVER_FORCE,
        OVER_FORCE_TIME,
        OVER_VOLTAGE,
        OVER_VOLTAGE1,
        RESERVE04,
        SCANNER,
        SCANNER_MODE_SELECTABLE,
        SENSOR,
        SENSOR_ANGLE_RESOLUTION,
        SERVO_TYPE,
        SOFTWARE_DATE,
        SOFTWARE_VERSION,
        SPINDLE_DESCRIPT,
        SPINDLE_SN,
        TEMP_FET_FACTOR,
        TEMP_FET_OFF,
        TEMP_FET_OFFSET,
        TEMP_FET_ON,
        TEMP_INTERNAL_FACTOR,
        TEMP_INTERNAL_OFF,
        TEMP_INTERNAL_OFFSET,
        TEMP_INTERNAL_ON,
        TEMP_MOTOR_FACTOR,
        TEMP_MOTOR_OFF,
        TEMP_MOTOR_OFFSET,
        TEMP_MOTOR_ON,
        TIME_OFF_U2,
        TOOL_NAME,
        TOOL_RESUME_PROC,
        TOOL_SHAPE_BITS,
        TOOL_TYPE,
        TORQUE_SOURCE,
        UNDER_OVER_VOLTAGE_TIME,
        UNDER_VOLTAGE,
        UNDER_VOLTAGE1,
        UNDER_VOLTAGE2,
        UNDER_VOLTAGE2_TIME,
        UNDER_VOLTAGE3,
        UNDER_VOLTAGE3_TIME,
        UNDER_VOLTAGE4,
        UNDER_VOLTAGE4_TIME,
        UNDER_VOLTAGE5,
        UNDER_VOLTAGE5_TIME,
        WAIT_TIME_ACTIVE,
        ZIG_BEE
    }

    /// <summary> Parameters of the TOOLSETUP struct; each member name is the parameter name. </summary>
    public enum TOOLSETUP
    {
        ABORT,
        ABORT_TIGHT_CYCLE_TIME,
        ACK_ON_DISPLAY,
        ALL_IO_TIME,
        ALL_NIO_TIME,
        AUTOFREE_TIME,
        AUTOFREE_TIME_BIT,
        AUTOFREE_TRIGGER,
        AUTO_TARE,
        DISPLAY_LANGUAGE,
        DISPLAY_MODE,
        DISPLAY_UNITS,
        DISP_DIRECTION,
        DISP_PIC_FOLDER,
        ENABLE_DISPLAY,
        FACILITY_MEMO,
        FAST_STOP_FRONT,
        FAST_STOP_REAR,
        GRAPHIC_COLUMN,
        GRAPHIC_DEVIDER,
        GRAPHIC_RATE,
        GROUP_IO_LED,
        GROUP_NIO_LED,
        IO_TIME,
        KEEP_ALIVE_TIME,
        LAMP_DELAY_OFF_TIME,
        LAMP_MODE,
        LAMP_ON,
        LOC_ACTIVE,
        MANUAL_MODE_ON,
        NIO_ACK,
        NIO_TIME,
        PARAM_44_IXLELIN,
        PARAM_46,
        PARAM_50,
        PARAM_51,
        PARAM_52,
        PARAM_53,
        PARAM_54,
        POWER_SAVE_ON,
        RESERVE03,
        RESERVE_018_08,
        RESERVE_028_04,
        RESERVE_045_09,
        RIVET_BOX,
        SAVE_DIAGRAM,
        SCAN_BEEP_ON,
        SEND_ABORT_TG,
        SEND_IO_DIAGRAM,
        SEND_KEEP_ALIVE,
        SEND_NIO_DIAGRAM,
        SEND_UNSCREW_DIAG,
        SETUP_ON_STARTUP,
        SINGLE_IO_LED,
        SINGLE_NIO_LED,
        SLEEP_TIME,
        SOUND_IO,
        SOUND_NIO,
        SPOOL_MAX_RESEND,
        SPOOL_TIMEOUT,
        STARTUP_BEEP_ON,
        SWITCH_OFF_TIME,
        TG_VERSION,
        TIME_IO,
        TIME_NIO,
        TOOL_SHAPE,
        VIB_TIME_ALL_IO,
        VIB_TIME_ALL_NIO,
        VIB_TIME_IO,
        VIB_TIME_NIO
    }

    /// <summary> Parameters of the TOOLSTORE struct; each member name is the parameter name. </summary>
    public enum TOOLSTORE
    {
        ACCU_OFFSET,
        ACCU_VALUE,
        CURRENT_FACTOR,
        CURRENT_OFFSET,
        POTI_MAX_VALUE,
        POTI_MIN_VALUE,
        TEMP_FET_FACTOR,
        TEMP_FET_OFFSET,
        TEMP_MOTOR_FACTOR,
        TEMP_MOTOR_OFFSET
    }

    /// <summary> Parameters of the DIAGNOSIS struct; each member name is the parameter name. </summary>
    public enum DIAGNOSIS
    {
        ADC_VALUE_BAT,
        ADC_VALUE_CURRENT,
        ADC_VALUE_FET,
        ADC_VALUE_FORCE,
        ADC_VALUE_MC,
        ADC_VALUE_MOTOR,
        DATE_TIME,
        SIGNAL_CTRL_RES1
    }

    /// <summary> Parameters of the WLANSETUP struct; each member name is the parameter name. </summary>
    public enum WLANSETUP
    {
        LIVE_TIMER
    }

    /// <summary> Parameters of the VERSIONING struct; each member name is the parameter name. </summary>
    public enum VERSIONING
    {
        VERSION_1,
        VERSION_2,
        VERSION_3
    }

    /// <summary> The WLAN module flags of TOOLCONFIG. </summary>
    public enum WLAN_MODUL
    {
        HST_WLAN1,
        HST_WLAN2
    }
}
