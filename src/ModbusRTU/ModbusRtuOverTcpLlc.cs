/* ###################################################################### */
/* #                                                                    # */
/* #   Module: ModbusRtuOverTcpLlc.cs                                   # */
/* #                                                                    # */
/* #   Description: Modbus link module to sit over TCP.                 # */
/* #                Allows connection to TCP modbus devices             # */
/* #                                                                    # */
/* ###################################################################### */
using System;
using System.Net;
using System.Net.Sockets;
using LorriRel.Shared;

namespace LorriRel.ModbusRTU {
    /// <summary>
    /// Frames Modbus RTU requests and sends them over a TCP stream to one fixed port, then rebuilds
    /// each reply byte by byte in a receive state machine. Callers learn results only through
    /// OnEvent. Open must come before Transmit, and Transmit sets the slave address that the
    /// receiver waits for. The socket callbacks may run on thread-pool threads and share the
    /// buffers and parser fields with the caller's thread.
    /// </summary>
    internal class ModbusRtuOverTcpLlc {
        public event ModbusLlcEventHandler OnEvent;
        /// <summary>
        /// States of the reply parser, where each incoming byte is handled by the current state.
        /// Closed marks that Close was called, so a receive that fails afterwards reports no second
        /// closure.
        /// </summary>
        enum MbRtuRxStates {
            Idle,
            RxFunctionCode,
            RxDataCount,
            RxData,
            RxCrcHi,
            RxCrcLo,
            Closed
        };
        private MbRtuRxStates m_RxState;

        Socket m_Sock;
        private IPEndPoint m_remotehost;
        private string m_sRemoteIpAddress;

        const ushort MAX_PDU_SIZE = 256;

        // socket buffers
        byte[] m_aucRxBuffer;
        // tx
        byte[] m_aucTxBuffer;
        // rx pdu storage
        byte[] m_aucRxPdu;
        /// <summary>
        /// Number of reply bytes stored after the slave address, that is the function code, an
        /// optional byte count and the data.
        /// </summary>
        UInt16 m_nPduCount;

        JaltadexErrors m_nLastError;

        //adu working values
        byte m_nActiveSlave;
        /// <summary>
        /// Data bytes still expected while in RxData, taken from the reply's byte count or fixed by
        /// the function code.
        /// </summary>
        byte m_nDataCount;
        /// <summary>
        /// CRC as read from the wire, assembled low byte first.
        /// </summary>
        UInt16 m_nRxCrc;
        /// <summary>
        /// Running CRC over the slave address and every stored reply byte, compared with m_nRxCrc
        /// once the frame ends.
        /// </summary>
        UInt16 m_nCrcWk;

        //adu function codes
        const byte FC_REGREAD = 3;
        const byte FC_DIAG = 8;
        const byte FC_READGENREG = 20;
        
        /// <summary>
        /// Every connection uses this port; only the IP address changes from one Open to the next.
        /// </summary>
        const ushort XTEND_TCP_PORT = 14001;

        public ModbusRtuOverTcpLlc() { 
            m_aucRxBuffer = new byte[1024];
            m_aucTxBuffer = new byte[1024];
            m_aucRxPdu = new byte[MAX_PDU_SIZE];
            m_sRemoteIpAddress = "";
            m_ChangeState(MbRtuRxStates.Idle);
        }

        ~ModbusRtuOverTcpLlc() { 
            if (m_Sock != null) m_Sock = null;
            m_aucRxBuffer = null;
        }

        public JaltadexErrors LastError { get { return m_nLastError; } }

        void m_ChangeState(MbRtuRxStates NewState) {
            m_RxState = NewState;
        }

        void m_InitSock() {
            m_Sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // IPAddress.Parse sits outside the try, so a malformed address throws to the caller of
            // Open.
            this.m_remotehost = new IPEndPoint(IPAddress.Parse(m_sRemoteIpAddress), XTEND_TCP_PORT);
            try
            {
                // The connect finishes in Connected; an exception here only records CE203 in
                // LastError and raises no event.
                m_Sock.BeginConnect(m_remotehost, new AsyncCallback(Connected), m_Sock);
            }
            catch (Exception) {
                m_nLastError = JaltadexErrors.CE203;
            }
        }

        
        /// <summary>
        /// Every event first resets the parser to Idle, which drops any partial reply. For
        /// ReceivedMsg the PDU is copied into a new array so that handlers keep their data after
        /// the next reply overwrites m_aucRxPdu.
        /// </summary>
        void m_GenerateEvent(ModbusRtuLlcEvent nEvent) {
            m_ChangeState(MbRtuRxStates.Idle);
            if (OnEvent != null) {
                if (nEvent == ModbusRtuLlcEvent.ReceivedMsg) {
                    byte[] pTemp = new byte[MAX_PDU_SIZE];
                    m_aucRxPdu.CopyTo(pTemp, 0);
                    OnEvent(this, new ModbusLlcEventArgs(nEvent, pTemp, (byte)m_nPduCount));
                } else {
                    OnEvent(this, new ModbusLlcEventArgs(nEvent));
                }
            }
        }

        /// <summary>
        /// For example, LOBYTE(0x1234) is 0x34 and HIBYTE(0x1234) is 0x12.
        /// </summary>
        byte LOBYTE(UInt16 nValue) {
            return (byte)(nValue & 0x00ff);
        }
        byte HIBYTE(UInt16 nValue) {
            return (byte)((nValue >> 8) & 0x00ff);
        }

        void m_AbortRx() {
            m_ChangeState(MbRtuRxStates.Idle);
        }

        /// <summary>
        /// Stores one reply byte and folds it into the running CRC. Once 256 bytes are stored,
        /// further bytes are neither stored nor added to the CRC.
        /// </summary>
        void m_RxPduInsert(byte ucChar) {
            if (m_nPduCount < MAX_PDU_SIZE) {
                m_aucRxPdu[m_nPduCount++] = ucChar;
                ModbusRtuCrc.CRC16(ucChar, ref m_nCrcWk);
            }
        }
        /// <summary>
        /// The CRC restarts at the Modbus seed 0xFFFF and folds in the slave address. That address
        /// is matched in Idle but never stored in the PDU.
        /// </summary>
        void m_InitRxPdu() {
            m_nPduCount = 0;
            m_nRxCrc = 0;
            m_nCrcWk = 0xffff;
            ModbusRtuCrc.CRC16(m_nActiveSlave, ref m_nCrcWk);
        }

        /// <summary>
        /// Turns serial-style physical events into parser input; over TCP, ReceivedData feeds only
        /// UartRxData. A receive error in the middle of a frame reports ReceivedBad, which also
        /// returns the parser to Idle.
        /// </summary>
        void m_LinkBody(ModbusRtuPhyEvent nEvent, UInt16 uiValue) {

            switch (nEvent) {
                case ModbusRtuPhyEvent.UartRxError:
                    switch (m_RxState) {
                        case MbRtuRxStates.Idle:
                            m_AbortRx();
                            break;
                        default:
                            m_GenerateEvent(ModbusRtuLlcEvent.ReceivedBad);
                            break;
                    }
                    break;
                case ModbusRtuPhyEvent.UartRxData:
                    m_Receiver((byte)(uiValue & 0x00ff));
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Parses one reply byte. For example, with slave 0x11 the bytes 11 03 04 00 0A 00 0B
        /// followed by the CRC low and high bytes go Idle, RxFunctionCode (03), RxDataCount (04),
        /// four bytes in RxData, then RxCrcLo and RxCrcHi. This leaves 03 04 00 0A 00 0B in the PDU
        /// and a count of 6.
        /// </summary>
        void m_Receiver(byte ucChar) {
            switch (m_RxState) {
                case MbRtuRxStates.Idle:
                    // Bytes that come before the expected slave address are discarded, which lets
                    // the parser find the start of a reply after stray bytes.
                    if (ucChar == m_nActiveSlave) {
                        m_InitRxPdu();
                        m_ChangeState(MbRtuRxStates.RxFunctionCode);
                    }
                    break;
                case MbRtuRxStates.RxFunctionCode:
                    m_RxPduInsert(ucChar);
                    // A set high bit marks an exception reply, which carries one exception-code
                    // byte before the CRC.
                    if ((ucChar & 0x80) != 0) {
                        m_nDataCount = 1;
                        m_ChangeState(MbRtuRxStates.RxData);
                    } else {
                        // Function codes other than 3, 8 and 20 leave the state at RxFunctionCode,
                        // so the next byte is also taken as a function code.
                        switch (ucChar) {
                            case FC_REGREAD: m_ChangeState(MbRtuRxStates.RxDataCount); break;
                            // A diagnostics reply holds a two-byte subfunction and two bytes of
                            // data, four bytes in all.
                            case FC_DIAG: m_nDataCount = 4;
                                m_ChangeState(MbRtuRxStates.RxData);
                                break;
                            case FC_READGENREG:
                                m_ChangeState(MbRtuRxStates.RxDataCount);
                                break;
                        }
                    }
                    break;
                case MbRtuRxStates.RxDataCount:
                    m_RxPduInsert(ucChar);
                    m_nDataCount = ucChar;
                    m_ChangeState(MbRtuRxStates.RxData);
                    break;
                case MbRtuRxStates.RxData:
                    m_RxPduInsert(ucChar);
                    // When the count reaches zero, the next byte is the CRC. The low byte comes
                    // first because Modbus RTU sends the CRC low byte first.
                    if ((--m_nDataCount) == 0) {
                        m_ChangeState(MbRtuRxStates.RxCrcLo);
                    }
                    break;
                case MbRtuRxStates.RxCrcLo:
                    m_nRxCrc = ucChar;
                    m_ChangeState(MbRtuRxStates.RxCrcHi);
                    break;
                case MbRtuRxStates.RxCrcHi:
                    // For example, a low byte of 0x34 followed by a high byte of 0x12 gives
                    // 0x1234.
                    m_nRxCrc = (ushort)(m_nRxCrc | ((ucChar << 8) & 0xff00));
                    if (m_nCrcWk == m_nRxCrc) {
                        m_GenerateEvent(ModbusRtuLlcEvent.ReceivedMsg);
                    } else {
                        m_GenerateEvent(ModbusRtuLlcEvent.ReceivedBad);
                    }
                    m_ChangeState(MbRtuRxStates.Idle);
                    break;
                default:
                    // This also covers Closed, so a byte that arrives after Close only resets the
                    // parser to Idle.
                    m_ChangeState(MbRtuRxStates.Idle);
                    break;
            }
        }

        /**************************************************************************/
        /*                                                                        */
        /*  ROUTINE:  Transmit                                                    */
        /*                                                                        */
        /**************************************************************************/
        public void Transmit(byte nAddress, byte[] pPdu, byte nCount) {

            int i;
            int nPduCount = 0;
            // The CRC is seeded with 0xFFFF and covers the address plus each PDU byte, matching
            // the check that m_Receiver applies to replies.
            ushort nCrc = 0xffff;
            // The receiver accepts only a reply that starts with this address, so the address is
            // set before the frame goes out.
            m_nActiveSlave = nAddress;
            m_aucTxBuffer[nPduCount++] = nAddress; /* GET THE ADDRESS INTO THE OUTPUT BUFFER          */

            /*   calc the new crc                                                    */
            ModbusRtuCrc.CRC16(nAddress, ref nCrc);

            for (i = 0; i < nCount; i++) {
                m_aucTxBuffer[nPduCount++] = pPdu[i];  /* PUT THE DATA INTO THE OUTPUT BUFFER              */
                ModbusRtuCrc.CRC16(pPdu[i], ref nCrc);   /* CALC THE CRC TO SEND                                     */
            }
            // The frame ends up as address, nCount PDU bytes, CRC low, CRC high, that is nCount +
            // 3 bytes.
            m_aucTxBuffer[nPduCount++] = LOBYTE(nCrc); /* PUT THE LO EIGHT (8) BITS OF THE CRC INTO THE OUTPUT BUFFER    */
            m_aucTxBuffer[nPduCount++] = HIBYTE(nCrc); /* PUT THE HI EIGHT (8) BITS OF THE CRC INTO THE OUTPUT BUFFER    */
            try {
                if (m_Sock != null) {
                    // The frame is sent from m_aucTxBuffer, which the next Transmit rewrites. The
                    // send finishes in SendData.
                    m_Sock.BeginSend(m_aucTxBuffer, 0, nPduCount, SocketFlags.None, new AsyncCallback(SendData), m_Sock);
                    Console.Write("Tx: ");
                    for (i = 0; i < nPduCount; i++) Console.Write("{0:X2} ", m_aucTxBuffer[i]);
                    Console.WriteLine("to " + m_sRemoteIpAddress);
                } else {
                    Console.WriteLine("Found null socket for " + m_sRemoteIpAddress);
                }
            } catch (Exception ex) {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Resets the parser and starts an asynchronous connect; Connected or ConnectionFailed
        /// arrives later through OnEvent.
        /// </summary>
        public void Open(string sIpAddress) {
            m_ChangeState(MbRtuRxStates.Idle);
            m_sRemoteIpAddress = sIpAddress;
            //bring connection handler on line
            m_InitSock();
        }

        public void Close() { 
            // Closed is set before the teardown so that ReceivedData, whose pending receive fails
            // once the socket closes, sees the state and raises no ConnectionClosedByDevice.
            m_ChangeState(MbRtuRxStates.Closed);
            // The receive callback may drop m_Sock on another thread when the device closes
            // its side, so the socket is taken once.
            Socket sock = m_Sock;
            m_Sock = null;
            if (sock != null) {
                // A socket that never connected refuses Shutdown; it is closed all the same.
                try {
                    sock.Shutdown(SocketShutdown.Both);
                } catch (Exception ex) {
                    Console.WriteLine(ex.Message);
                }
                sock.Close();
            }
        }

        /// <summary>
        /// Handle completion of the connection to the modbus device
        /// </summary>
        private void Connected(IAsyncResult iar) {
            // The socket comes in as the async state, so this callback works on the socket that
            // began the connect even if m_Sock has changed since.
            Socket remote = (Socket)iar.AsyncState;
            try {
                remote.EndConnect(iar);
                // Receiving is started before the Connected event is raised, so a reply to a
                // request sent from the event handler has a read waiting for it.
                remote.BeginReceive(m_aucRxBuffer, 0, m_aucRxBuffer.Length, SocketFlags.None, new AsyncCallback(ReceivedData), remote);
                Console.WriteLine("Connected to " + m_sRemoteIpAddress + "!");
                m_GenerateEvent(ModbusRtuLlcEvent.Connected);
            } catch (SocketException) {
                Console.WriteLine("Unable to connect to host " + m_sRemoteIpAddress);
                m_GenerateEvent(ModbusRtuLlcEvent.ConnectionFailed);
            } catch (Exception) {
                Console.WriteLine("Connection Error " + m_sRemoteIpAddress);
            }
        }

        /// <summary>
        /// Handle incoming data from the remote modbus
        /// </summary>
        private void ReceivedData(IAsyncResult iar) {
            Socket remote = (Socket)iar.AsyncState;
            try {
                // EndReceive returns 0 when the device has closed its side of the connection.
                int recv = remote.EndReceive(iar);
                if (recv > 0) {
                    Console.Write("Rx: ");
                    for (int idx = 0; idx < recv; idx++) {
                        Console.Write("{0:X2} ", m_aucRxBuffer[idx]);
                        if (idx == (recv - 1)) Console.WriteLine();
                        // Bytes pass through m_LinkBody one at a time. A reply split over several
                        // TCP reads is still rebuilt, and one read may complete more than one
                        // reply.
                        m_LinkBody(ModbusRtuPhyEvent.UartRxData, m_aucRxBuffer[idx]);
                    }
                    // The next receive is started only after every byte has been parsed, so
                    // m_aucRxBuffer is not refilled while it is still being read.
                    remote.BeginReceive(m_aucRxBuffer, 0, m_aucRxBuffer.Length, SocketFlags.None, new AsyncCallback(ReceivedData), remote);
                } else {
                    remote.Shutdown(SocketShutdown.Both);
                    remote.Close();
                    if (m_Sock != null) {
                        m_Sock.Close();
                        m_Sock = null;
                    }
                    m_GenerateEvent(ModbusRtuLlcEvent.ConnectionClosedByDevice);
                }
            } catch (Exception ex) {
                Console.WriteLine(string.Format("ModbusRtuOverTcpLlc.ReceivedData: {0} {1}",m_sRemoteIpAddress, ex));
                if (m_RxState != MbRtuRxStates.Closed) {
                    Close();
                    m_GenerateEvent(ModbusRtuLlcEvent.ConnectionClosedByDevice);
                }
            }
        }

        /// <summary>
        /// Finishes the asynchronous send. Failures are only logged, so a dead link shows up only
        /// through the receive path.
        /// </summary>
        private void SendData(IAsyncResult iar) {
            Socket remote = (Socket)iar.AsyncState;
            try {
                remote.EndSend(iar);
            } catch (Exception ex) {
                Console.WriteLine("Exception: {0}\r\n    Message: {1}", ex, ex.Message);
            }
        }
    }
}
