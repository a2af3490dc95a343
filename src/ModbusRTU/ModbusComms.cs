using System.Windows.Forms;
using System.IO.Ports;
using LorriRel.Shared;

namespace LorriRel.ModbusRTU
{
    /// <summary>
    /// Physical layer event handling
    /// </summary>
    public enum ModbusRtuPhyEvent
    {
        /// <summary>
        /// These mirror the AT command physical-layer events, one for each UART condition.
        /// </summary>
        UartRxData,
        UartEOT,
        UartRxError
    }

    /// <summary>
    /// Link layer event handling
    /// </summary>
    public enum ModbusRtuLlcEvent
    {
        ReceivedBad,
        ReceivedMsg,
        Connected,
        ConnectionFailed,
        ConnectionClosedByDevice,
        ConnectionAborted,
        SocketClosure
    }

    /// <summary>
    /// Application layer event handling.
    /// </summary>
    public enum ModbusRtuAppEvent
    {
        /// <summary>
        /// These extend the link-layer events with MsgFailure, MsgErrorResp and MsgTimedout, which
        /// come from handling each message.
        /// </summary>
        ReceivedMsg,
        MsgFailure,
        MsgErrorResp,
        MsgTimedout,
        Connected,
        ConnectionFailed,
        ConnectionClosedByDevice,
        ConnectionAborted,
        SocketClosure
    }

    /// <summary>
    /// Event handling delegate
    /// </summary>
    public delegate void ModbusAppLayerEventHandler(object sender, ModbusAppEventArgs e);

    /// <summary>
    /// Event handling delegate
    /// </summary>
    public delegate void ModbusLlcEventHandler(object sender, ModbusLlcEventArgs e);
}
