namespace LorriRel.ATCmd
{
    /// <summary>
    /// Application layer event handling.
    /// </summary>
    public enum AtCmdAppEvent
    {
        ReceivedMsg,
        MsgFailure,
        MsgTimedout,
        Connected,
        ConnectionFailed
    }

    /// <summary>
    /// Diagnostic counters of the link.
    /// </summary>
    public enum AtCmdDiagCtrs
    {
        RxPackets,
        AcksSent,
        RepliesSent,
        RepliesAcked,
        Broadcasts,
        Acks,
        Naks,
        Enqs,
        Abort,
        BadLongPkt,
        UartError,
        Timeout,
        BadEscapes,
        BadCrc,
        BadBcc,
        TxRetries,
        UnexpectedAck,
        TxMaxRetries,
        Timeouts,
        UnexpectedNak,
        UnexpectedTo,
        NaksSent,
        BadSize1,
        BadSize2,
        BadSize3,
        /// <summary>
        /// This must stay last because its value equals the number of counters before it, 25. It is
        /// suited to sizing a counter array.
        /// </summary>
        MAX_DIAG_COUNTERS
    }

    /// <summary>
    /// Link layer event handling
    /// </summary>
    public enum AtCmdLlcEvent
    {
        ReceivedBad,
        ReceivedEnq,
        ReceivedAck,
        ReceivedNak,
        ReceivedMsg,
        SendRequest,
        SendReply,
        Connected,
        ConnectionFailed
    }

    /// <summary>
    /// Kinds of link
    /// </summary>
    public enum AtCmdLlcType
    {
        Serial,
        Tcp
    }

    /// <summary>
    /// Physical layer event handling
    /// </summary>
    public enum AtCmdPhyEvent
    {
        UartRxData,
        UartEOT,
        UartRxError
    }

    /// <summary>
    /// Serial communication settings
    /// </summary>
    public enum CommSettingSel
    {
        /// <summary>
        /// These give 8 data bits and 1 stop bit with no, even or odd parity.
        /// </summary>
        SETTINGS_8N1,
        SETTINGS_8E1,
        SETTINGS_8O1
    }

    /// <summary>
    /// A link carrying AT commands.
    /// </summary>
    internal interface IAtCmdLink
    {
        void Transmit(string sMsg);
        void EnterAtMode();
        void Open();
        void Close();
        event LinkLayerEventHandler OnEvent;
    }

    /// <summary>
    /// Event handling delegates
    /// </summary>
    public delegate void AppLayerEventHandler(object sender, AppLayerEventArgs e);
    public delegate void LinkLayerEventHandler(object sender, LinkLayerEventArgs e);
}
