using System;
using System.Linq;
using System.IO.Ports;
using System.Net;

namespace LorriRel
{
    /// <summary>
    /// Enumeration of the various parameter sets. Used to select values from the array.
    /// </summary>
    public enum ParameterSets
    {
        /// <summary>
        /// Reordering or inserting members changes which entry each name selects.
        /// </summary>
        Default,

        Bay1,
        Bay2,
        Bay3,
        Bay4,
        Bay5,
        Bay6,
        Bay7,
        Bay8,
        Bay9,
        Bay10,
        Bay11,
        Bay12,
        Bay13,
        Bay14,
        Bay15,

        Generic,
        Custom,

        Monitors,
        BaudOnly,


        /// <summary>
        /// Each XBee member is placed the same distance from XBeeDefault as its non-XBee
        /// counterpart is from Default. For example, Bay1 is 1 and XBeeNetwork1 is 22.
        /// </summary>
        XBeeDefault,
        XBeeNetwork1,
        XBeeNetwork2,
        XBeeNetwork3,
        XBeeNetwork4,
        XBeeNetwork5,
        XBeeNetwork6,
        XBeeNetwork7,
        XBeeNetwork8,
        XBeeNetwork9,
        XBeeNetwork10,
        XBeeNetwork11,
        XBeeNetwork12,
        XBeeNetwork13,
        XBeeNetwork14,
        XBeeNetwork15,

        XBeeGeneric,
        XBeeCustom,

        XBeeMonitors,
        XBeeBaudOnly
    }

    /// <summary>
    /// Sequencer states
    /// </summary>
    public enum SequencerStates
    {
        Idle,
        Connecting,
        Connected,
        EnterCmdMode,
        Identify,
        OperationSeq,
        WriteToNvRam,
        ExitCmdMode,
        RestoreDefaults,
        Complete,
        Failed
    }

    /// <summary>
    /// Sequencer operations
    /// </summary>
    public enum OperationStates
    {
        Idle,
        Read,
        Write,
        Verify,
        Test1,
        ReadNetSettings,
        WriteNetSettings,
        LoopbackTest,
        Scanning,
        DriveScan
    }

    /// <summary>
    /// Receive states of the Cobox link.
    /// </summary>
    public enum CoboxRxStates
    {
        Idle,
        RxHeader,
        RxFunctionCode,
        Receiving,
        ReceivingIxbezaOptionCard,
        ReceivingYaskawaOptionCard = ReceivingIxbezaOptionCard,
        ReceivingDigiX2DInfo,
        ReceivingDigiTSWInfo
    }

    /// <summary>
    /// Physical events
    /// </summary>
    public enum CoboxPhyEvent
    {
        SockRxData,
        SockRxError
    }

    /// <summary>
    /// Returns the results of an operation.
    /// </summary>
    public enum OperationResults
    {
        Successful,
        Aborted,
        Failed
    }

    /// <summary>
    /// Types of Drives
    /// </summary>
    public enum DriveTypes
    {
        Invalid,
        F7CH,
        G5CH,
        DDC,
        P3S2,
        V7Case,
        V1000CH,
        A1000CH,
        DDCS2CH
    }

    /// <summary>
    /// Indexes of the modem search grid's columns, in the order the designer adds them.
    /// </summary>
    public enum ScannerColumns
    {
        Type,
        Description,
        Version,
        Address,
        Network,
        Gateway,
        MAC,
        Access,
        DigiDeviceType
    }

    public enum DigiDeviceType
    {
        XBee,
        XTend,
        SIEM3,
        /// <summary>
        /// SIEN3 and SIEP3 share SIEM3's value, so ToString and switch cases cannot tell the three
        /// apart.
        /// </summary>
        SIEN3 = SIEM3,
        SIEP3 = SIEM3,
    }

    public enum BaudRates
    {
        Bd1200,
        Bd2400,
        Bd4800,
        Bd9600,
        Bd19200,
        Bd38400,
        Bd57600,
        Bd115200,
        Bd230400,
        /// <summary>
        /// This is set explicitly so that later standard rates can be added without changing it.
        /// The other members count up from 0.
        /// </summary>
        BdCustom = 255
    }

    public enum DataBits
    {
        /// <summary>
        /// This is the only data-bits choice defined.
        /// </summary>
        DB_8
    }

    public enum XBeeParameterSetTypes
    {
        Default,
        SYTERIABase,
        SYTERIABaseDefault,
        SYTERIARemote,
        SYTERIARemoteDefault
    }

    public enum NodeStates
    {
        Disconnected,
        Connected
    }

    /// <summary>
    /// Scanner states
    /// </summary>
    public enum ScannerEvent
    {
        ScanCompleted,

        // for setting IP settings
        IPSetTimedout,
        IPSetCompleted,

        // for reading IP settings
        IPReadTimedout,
        IPReadCompleted,

        // for finding node based off it's mac address
        FindMacTimedout,
        FindMacCompleted,

        // for reading node's settings
        ReadSettingsTimedout,
        ReadSettingsCompleted,

        // for writing node's settings
        WriteSettingsTimedout,
        WriteSettingsCompleted,

    }

    public enum WmeLoopbackEvent
    {
        RequestSent,
        RequestTimedout,
        ResponseReceived,
        ConnectionFailed,
        ConnectionClosedByDevice,
        ConnectionAborted
    }

    public enum CoboxAnswers
    {
        None,

        QueryOfVersion,
        QueryOfConfig,
        SetConfig
    }

    /// <summary>
    /// Common interface of the configurable network devices.
    /// </summary>
    public interface IDevice
    {
        DigiModule Chipset { get; set; }
        IPAddress IPAddress { get; set; }
        IPAddress SubnetMask { get; set; }
        IPAddress Gateway { get; set; }
        DigiDeviceType DeviceType { get; set; }
        string Description { get; set; }
        string ModemType { get; set; }
        string MACAddress { get; set; }
        string Version { get; set; }
        string IsLocal { get; set; }

        bool TestConnection(IDevice modem);
        void GetConfiguration(IDevice modem);
        void SetConfiguration(IDevice modem);
        bool AssignIP(string ip, string subnet, string gateway);
        bool SetBay(ParameterSets bayNumber);
        void GetBay();
        void DriveScan(IDevice modem);
        void LoopbackTest(IDevice modem);
        int GetRawTCPPort();
    }

    /// <summary>
    /// Access to a set of parameters.
    /// </summary>
    internal interface IParameterSet
    {
        bool AllowBaudChange { get; set; }
        int Count { get; }

        bool GetFirstID(out string sID);
        bool GetFirstWriteID(out string sID, out string sValue);
        Parameter GetID(string sID);
        Parameter GetIndex(ushort index);
        bool GetNextID(out string sID);
        bool GetNextWriteID(out string sID, out string sValue);
        bool IsEqualTo(ParameterSet pCompare);
        void m_AddParm(string sID, string sValue, string sDefault, bool bAllowCompare);
        bool SetValue(ushort index, string sValue);
        bool SetValue(string sID, string sValue);
    }

    /// <summary>
    /// Event handling delegates
    /// </summary>
    public delegate void LoopbackEventHandler(object sender, LoopbackEventArgs e);
    public delegate void ScannerEventHandler(object sender, ScannerEventArgs e);
    public delegate void SeqEventHandler(object sender, SeqEventArgs e);
}
