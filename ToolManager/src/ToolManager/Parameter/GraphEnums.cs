namespace toolmanager.Parameter
{
    /// <summary> GRAPH_MODE of a curve: which measured series a calibrated graph carries. </summary>
    public enum GRAPH_MODE
    {
        TORQUE = 1,
        FORCE = 2
    }

    /// <summary> ANGLE_RESOLUTION of a curve: 1 = 1/4 degree, 2 = 1/10, 3 = 1/100, else full degrees (as ComThread scales it). </summary>
    public enum ANGLE_RESOLUTION
    {
        QUATER = 1,
        TENTH = 2,
        HUNDREDTH = 3
    }

    /// <summary> COLUMN_VIEW of a curve: what its column (bar) values hold, in the order ChartMaths treats them. </summary>
    public enum COLUMNVIEW
    {
        MEAN_END = 1,
        MEAN_START_END = 2,
        MEAN_START_END_END = 3,
        YIELD_70 = 4,
        SCREW_SPLIT_LIMIT = 5,
        MEAN_ANGLE_MAX = 6,
        YIELD_70_ANGLE = 7,
        BREACH_OR_ANGEL_RATE = 8
    }

    /// <summary> TOOLCONFIG TORQUE_SOURCE: 2 = torque from motor current, 3 = gas spring. </summary>
    public enum TORQUE_SOURCE
    {
        CURRENT_WRENCH = 2,
        GAS_SPRING = 3
    }
}

namespace toolmanager.IOData
{
    /// <summary> Bit numbers of a run's switch-off reason (text SwitchOffReason_n for bit n); bit 31 is not defined. </summary>
    public enum SWITCHOFF_REASON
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
        /// <summary> Every defined bit (0-30). </summary>
        ALL_MASK = 0x7FFFFFFF
    }
}
