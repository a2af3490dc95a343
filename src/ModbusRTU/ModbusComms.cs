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

    /// <summary>
    /// A link layer event; a received message carries its PDU (function code onwards, no address
    /// or CRC) and the number of PDU bytes.
    /// </summary>
    public class ModbusLlcEventArgs : System.EventArgs
    {
        public ModbusRtuLlcEvent nEvent;
        public byte[] arrPdu;
        public byte nCount;

        public ModbusLlcEventArgs(ModbusRtuLlcEvent nEvent)
        {
            this.nEvent = nEvent;
        }

        public ModbusLlcEventArgs(ModbusRtuLlcEvent nEvent, byte[] arrPdu, byte nCount)
        {
            this.nEvent = nEvent;
            this.arrPdu = arrPdu;
            this.nCount = nCount;
        }
    }

    /// <summary>
    /// An application layer event: the command it answers, the exception code of an error reply
    /// and the register value read.
    /// </summary>
    public class ModbusAppEventArgs : System.EventArgs
    {
        public ModbusRtuAppEvent nEvent;
        public byte nCmdId;
        public byte nErrorCode;
        public ushort nData;

        public ModbusAppEventArgs(ModbusRtuAppEvent nEvent, byte nCmdId, byte nErrorCode, ushort nData)
        {
            this.nEvent = nEvent;
            this.nCmdId = nCmdId;
            this.nErrorCode = nErrorCode;
            this.nData = nData;
        }
    }
}
