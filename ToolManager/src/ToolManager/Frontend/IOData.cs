namespace toolmanager.IOData
{
    /// <summary>
    /// Why a screw was rated NIO, as bit numbers of the NIO reason word: the same bits as
    /// SWITCHOFF_REASON (the converters test 1 &lt;&lt; member). ALL_MASK holds every known bit.
    /// </summary>
    public enum NIO_REASON
    {
        N_ERROR = 0,
        N_REACHED = 1,
        M_REACHED = 2,
        OVERCURRENT = 3,
        CCW = 4,
        N_LOWER_LIMIT_REACHED = 5,
        N_UPPER_LIMIT_REACHED = 6,
        M_ANG_LOWER_LIMIT_REACHED = 7,
        M_ANG_UPPER_LIMIT_REACHED = 8,
        M_UPPER_LIMIT_REACHED = 9,
        M_LOWER_LIMIT_REACHED = 10,
        OVERCURRENT_3 = 11,
        CAL_FACT_DIFFERENT = 12,
        PRESET_OVERTORQUE = 13,
        PRESET_UNDERTORQUE = 14,
        M_MAX_DIFF_REACHED = 15,
        M_TOTAL_LOWER_LIMIT_REACHED = 16,
        M_TOTAL_UPPER_LIMIT_REACHED = 17,
        POWER_FAILED = 18,
        PRESET_ANGLE_AREA_UNDEREXISTED = 19,
        PRESET_ANGLE_AREA_OVEREXISTED = 20,
        OVERHEATED_TOOL = 21,
        TOOL_ROTATE_METER_ERROR = 22,
        BATCH_COUNT_OVERFLOW = 23,
        TIME_OUT_ERROR = 24,
        PLAIN_FITTING_ERROR = 25,
        TIGHTEN_ERROR = 26,
        A_UPPER_LIMIT_REACHED = 27,
        A_LOWER_LIMIT_REACHED = 28,
        AREA_TORQUE_UPPER_LIMIT_REACHED = 29,
        AREA_TORQUE_LOWER_LIMIT_REACHED = 30,
        ALL_MASK = 0x7FFFFFFF
    }
}
