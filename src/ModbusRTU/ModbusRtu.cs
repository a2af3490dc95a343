using System;
using System.Linq;
using System.Threading;

namespace LorriRel.ModbusRTU
{
    /// <summary>
    /// The Modbus RTU application layer over TCP: sends the requests DriveScanner makes, matches
    /// each reply to the request waiting for it and times the wait. Events arrive on socket and
    /// timer threads.
    /// </summary>
    public class ModbusRtu
    {
        // Command ids, reported back with the reply to each request
        private const byte CMD_LOOPBACK = 0x01;
        private const byte CMD_READREG = 0x02;
        private const byte CMD_READGENREF = 0x03;

        // Function codes
        private const byte FC_REGREAD = 3;
        private const byte FC_DIAG = 8;
        private const byte FC_READGENREG = 20;
        private const byte FC_EXCEPTION = 0x80;
        private const byte REFTYPE_GENERAL = 6;

        private ModbusRtuOverTcpLlc m_Llc;  // a new link for each Open, so a closed one cannot act on the next
        private readonly object m_Lock = new object();
        private Timer m_tmrReply;
        private int m_nTimeout = 1000;
        private int m_nSeq;                 // counts the requests, so a stale timer is ignored
        private volatile bool m_bOpen;      // events that come in after Close are dropped
        private byte[] m_arrRequest;        // the PDU awaiting its reply, null when none
        private byte m_nCmdId;

        public event ModbusAppLayerEventHandler OnEvent;

        /* The reply time of the requests sent from now on */
        public void SetTimeout(int nMilliseconds)
        {
            m_nTimeout = nMilliseconds;
        }

        /* False when the link cannot start: a malformed address throws out of the link's Open */
        public bool Open(string sIpAddress)
        {
            try
            {
                m_bOpen = true;
                m_Llc = new ModbusRtuOverTcpLlc();
                m_Llc.OnEvent += LlcEventHandler;
                m_Llc.Open(sIpAddress);
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("ModbusRtu.Open: " + e.Message);
                m_bOpen = false;
                return false;
            }
        }

        public void Close()
        {
            m_bOpen = false;
            TakeRequest(out byte nCmdId);
            m_Llc?.Close();
        }

        /* Diagnostics, sub-function 0 (return query data): the slave echoes the request */
        public void LoopbackTest(byte nSlave)
        {
            Send(nSlave, CMD_LOOPBACK, new byte[] { FC_DIAG, 0x00, 0x00, 0xA5, 0x37 });
        }

        /* Read one holding register */
        public void ReadRequest(byte nSlave, ushort nRegister)
        {
            Send(nSlave, CMD_READREG, new byte[] { FC_REGREAD, (byte)(nRegister >> 8), (byte)nRegister, 0x00, 0x01 });
        }

        /* Read one register of general reference: file 0, record nReference */
        public void ReadGeneralRef(byte nSlave, ushort nReference)
        {
            Send(nSlave, CMD_READGENREF, new byte[] { FC_READGENREG, 7, REFTYPE_GENERAL, 0x00, 0x00, (byte)(nReference >> 8), (byte)nReference, 0x00, 0x01 });
        }

        private void Send(byte nSlave, byte nCmdId, byte[] arrPdu)
        {
            lock (m_Lock)
            {
                if (!m_bOpen)
                    return;
                int nSeq = ++m_nSeq;
                m_arrRequest = arrPdu;
                m_nCmdId = nCmdId;
                m_tmrReply?.Dispose();
                m_tmrReply = new Timer(state => TimerReplyElapsed(nSeq), null, m_nTimeout, Timeout.Infinite);
            }
            m_Llc.Transmit(nSlave, arrPdu, (byte)arrPdu.Length);
        }

        /* Ends the wait; returns the request that was waiting, or null (also when nSeq, if
           given, is not the request waiting) */
        private byte[] TakeRequest(out byte nCmdId, int nSeq = 0)
        {
            lock (m_Lock)
            {
                nCmdId = 0;
                if (nSeq != 0 && nSeq != m_nSeq)
                    return null;
                byte[] arrRequest = m_arrRequest;
                nCmdId = m_nCmdId;
                m_arrRequest = null;
                m_nSeq++;
                return arrRequest;
            }
        }

        private void TimerReplyElapsed(int nSeq)
        {
            if (TakeRequest(out byte nCmdId, nSeq) != null)
                GenerateEvent(ModbusRtuAppEvent.MsgTimedout, nCmdId, 0, 0);
        }

        private void LlcEventHandler(object sender, ModbusLlcEventArgs e)
        {
            byte nCmdId;
            if (!m_bOpen || sender != m_Llc)
                return;
            switch (e.nEvent)
            {
                case ModbusRtuLlcEvent.ReceivedMsg:
                    byte[] arrRequest = TakeRequest(out nCmdId);
                    // A reply that comes after its request timed out is dropped
                    if (arrRequest != null)
                        ProcessReply(arrRequest, nCmdId, e.arrPdu, e.nCount);
                    break;

                case ModbusRtuLlcEvent.ReceivedBad:
                    if (TakeRequest(out nCmdId) != null)
                        GenerateEvent(ModbusRtuAppEvent.MsgFailure, nCmdId, 0, 0);
                    break;

                // Connection events pass on under the same names
                default:
                    GenerateEvent((ModbusRtuAppEvent)Enum.Parse(typeof(ModbusRtuAppEvent), e.nEvent.ToString()), 0, 0, 0);
                    break;
            }
        }

        /* An exception reply gives its code; a reply that does not answer the request is a failure */
        private void ProcessReply(byte[] arrRequest, byte nCmdId, byte[] arrPdu, byte nCount)
        {
            byte nFunction = arrPdu[0];
            if (nFunction == (arrRequest[0] | FC_EXCEPTION))
            {
                GenerateEvent(ModbusRtuAppEvent.MsgErrorResp, nCmdId, arrPdu[1], 0);
                return;
            }
            if (nFunction == arrRequest[0])
            {
                switch (nFunction)
                {
                    case FC_DIAG:
                        if (nCount == 5 && arrPdu.Take(5).SequenceEqual(arrRequest))
                        {
                            GenerateEvent(ModbusRtuAppEvent.ReceivedMsg, nCmdId, 0, 0);
                            return;
                        }
                        break;
                    case FC_REGREAD:
                        if (nCount >= 4)
                        {
                            GenerateEvent(ModbusRtuAppEvent.ReceivedMsg, nCmdId, 0, (ushort)(arrPdu[2] << 8 | arrPdu[3]));
                            return;
                        }
                        break;
                    case FC_READGENREG:
                        if (nCount >= 6)
                        {
                            GenerateEvent(ModbusRtuAppEvent.ReceivedMsg, nCmdId, 0, (ushort)(arrPdu[4] << 8 | arrPdu[5]));
                            return;
                        }
                        break;
                }
            }
            GenerateEvent(ModbusRtuAppEvent.MsgFailure, nCmdId, 0, 0);
        }

        private void GenerateEvent(ModbusRtuAppEvent nEvent, byte nCmdId, byte nErrorCode, ushort nData)
        {
            OnEvent?.Invoke(this, new ModbusAppEventArgs(nEvent, nCmdId, nErrorCode, nData));
        }
    }
}
