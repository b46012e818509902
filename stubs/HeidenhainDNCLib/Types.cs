// Stands in for the enums and interfaces of the DNC COM library (not served) that HHClient names:
// only those types and members, written from HHClient's use of them. The values are this stand-in's own.
using System;

namespace HeidenhainDNCLib
{
    public enum DNC_CNC_TYPE { DNC_CNC_TYPE_MILL, DNC_CNC_TYPE_LATHE }

    public enum DNC_PROTOCOL { DNC_PROTOCOL_TCPIP }

    public enum DNC_CONNECTION_PROPERTY { DNC_CP_HOST }

    /// <summary>NOT_INITIALIZED is the default value, which HHClient's Connect relies on.</summary>
    public enum DNC_STATE
    {
        DNC_STATE_NOT_INITIALIZED,
        DNC_STATE_HOST_IS_NOT_AVAILABLE,
        DNC_STATE_HOST_IS_AVAILABLE,
        DNC_STATE_WAITING_PERMISSION,
        DNC_STATE_NO_PERMISSION,
        DNC_STATE_DNC_IS_AVAILABLE,
        DNC_STATE_DNC_IS_STOPPED,
        DNC_STATE_MACHINE_IS_BOOTED,
        DNC_STATE_MACHINE_IS_INITIALIZING,
        DNC_STATE_MACHINE_IS_AVAILABLE,
        DNC_STATE_MACHINE_IS_SHUTTING_DOWN,
    }

    public enum DNC_EVT_STATE
    {
        DNC_EVT_STATE_HOST_NOT_AVAILABLE,
        DNC_EVT_STATE_HOST_AVAILABLE,
        DNC_EVT_STATE_HOST_STOPPED,
        DNC_EVT_STATE_WAIT_PERMISSION,
        DNC_EVT_STATE_PERMISSION_DENIED,
        DNC_EVT_STATE_DNC_AVAILABLE,
        DNC_EVT_STATE_DNC_STOPPED,
        DNC_EVT_STATE_MACHINE_BOOTED,
        DNC_EVT_STATE_MACHINE_INITIALIZING,
        DNC_EVT_STATE_MACHINE_AVAILABLE,
        DNC_EVT_STATE_MACHINE_SHUTTING_DOWN,
        DNC_EVT_STATE_CONNECTION_LOST,
    }

    public enum DNC_STS_PROGRAM
    {
        DNC_PRG_STS_IDLE,
        DNC_PRG_STS_RUNNING,
        DNC_PRG_STS_STOPPED,
        DNC_PRG_STS_INTERRUPTED,
        DNC_PRG_STS_FINISHED,
        DNC_PRG_STS_ERROR,
    }

    public enum DNC_EVT_PROGRAM
    {
        DNC_PRG_EVT_STARTED,
        DNC_PRG_EVT_COMPLETED,
        DNC_PRG_EVT_STOPPED,
        DNC_PRG_EVT_CANCELED,
        DNC_PRG_EVT_INTERRUPTED,
        DNC_PRG_EVT_FINISHED,
        DNC_PRG_EVT_ERROR,
        DNC_PRG_EVT_ERROR_CLEARED,
        DNC_PRG_EVT_SELECTED,
        DNC_PRG_EVT_SELECT_CLEARED,
    }

    public enum DNC_EXEC_MODE { DNC_EXEC_MODE_MANUAL, DNC_EXEC_MODE_AUTOMATIC }

    /// <summary>Named by the automatic events; the stand-in has no DNC mode to change.</summary>
    public enum DNC_MODE { }

    public enum DNC_INTERFACE_OBJECT
    {
        DNC_INTERFACE_JHAUTOMATIC,
        DNC_INTERFACE_JHERROR,
        DNC_INTERFACE_JHVERSION,
        DNC_INTERFACE_JHDATAACCESS,
    }

    public enum DNC_ACCESS_MODE
    {
        DNC_ACCESS_MODE_DEFAULT,
        DNC_ACCESS_MODE_PLCDATAACCESS,
        DNC_ACCESS_MODE_SPLCDATAACCESS,
        DNC_ACCESS_MODE_IPODATAACCESS,
        DNC_ACCESS_MODE_GEODATAACCESS,
        DNC_ACCESS_MODE_CFGDATAACCESS,
    }

    public enum DNC_DATAENTRY_PROPKIND { DNC_DATAENTRY_PROPKIND_DATA }

    /// <summary>Machine state events (connection point of JHMachine / JHMachineInProcess).</summary>
    public interface _IJHMachineEvents2
    {
        void OnStateChanged(DNC_EVT_STATE machineState);
    }

    /// <summary>Program events (connection point of JHAutomatic).</summary>
    public interface _IJHAutomaticEvents3
    {
        void OnProgramStatusChanged(DNC_EVT_PROGRAM programEvent);
        void OnDncModeChanged(DNC_MODE newDncMode);
        void OnExecutionMessage(int channel, object varNumericValue, string valueString);
        void OnProgramChanged(int channel, DateTime timeStamp, string newProgram);
        void OnToolChanged(int channel, IJHToolId pidToolOut, IJHToolId pidToolIn, DateTime timeStamp);
        void OnExecutionModeChanged(int channel, DNC_EXEC_MODE executionMode);
    }

    public interface IJHToolId { }

    public interface IJHConnectionList
    {
        int Count { get; }
        IJHConnection this[int index] { get; }
        IJHConnection NewConnection(DNC_CNC_TYPE cncType, DNC_PROTOCOL protocol);
        void AddConnection(IJHConnection connection);
        void RemoveConnection(int index);
    }

    public interface IJHConnection
    {
        string name { get; set; }
        DNC_CNC_TYPE cncType { get; }
        DNC_PROTOCOL protocol { get; }
        IJHConnectionProperty this[DNC_CONNECTION_PROPERTY property] { get; }
    }

    public interface IJHConnectionProperty
    {
        string value { get; set; }
    }

    public interface IJHDataAccess2
    {
        void SetAccessMode(DNC_ACCESS_MODE accessMode, string password);
        IJHDataEntry GetDataEntry(string path);
    }

    public interface IJHDataEntry
    {
        IJHDataEntryPropertyList propertyList { get; }
    }

    public interface IJHDataEntryPropertyList
    {
        IJHDataEntryProperty this[DNC_DATAENTRY_PROPKIND kind] { get; }
    }

    public interface IJHDataEntryProperty
    {
        object varValue { get; }
    }

    public interface IJHSoftwareVersionList
    {
        int Count { get; }
        IJHSoftwareVersion this[int index] { get; }
    }

    public interface IJHSoftwareVersion
    {
        string bstrSoftwareType { get; }
        string bstrIdentNr { get; }
        string bstrDescription { get; }
    }
}
