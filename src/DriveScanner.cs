/*
 * Sweeps Modbus slave addresses 1 to 31 over one connection and identifies the drive at each
 * address by reading registers one at a time. Start opens the connection. The protocol's Connected
 * event then starts a loopback test, and the current state decides what each later reply or error
 * event leads to. m_ChangeState sends the read that belongs to each state. A success, failure or
 * skip hands over to m_StartNextSlave, which wraps from 31 back to 1, so the sweeps repeat until
 * Stop is called or the connection closes. Per-slave results are kept in m_arrNodes and reach
 * callers through OnNodeChanged, while connection outcomes go out through OnEvent.
 */
using System;
using LorriRel.ModbusRTU;

namespace LorriRel
{
    public class DriveScanner
    {
        #region Modbus Slave Addresses & Register Addresses
        // Slave addresses of the Modbus Master to interrogate
        private const byte SLAVEADDR_LL = 1;    // slave 1 = mAx
        private const byte SLAVEADDR_UL = 31;   // slave 31 = Multidrop modem

        // Base register addresses to read
        private const ushort ADDR_DDCSOFTWARENO = 34;
        /// <summary>
        /// The F7CH, V1000CH, A1000CH and DDCS2CH flash ID constants all name register 77. The
        /// F7CH, V1000CH and A1000CH states therefore re-read the same register and differ only in
        /// the ID range they accept.
        /// </summary>
        private const ushort ADDR_F7CHFLASHID = 77;
        private const ushort ADDR_F7CHREV = 221;
        private const ushort ADDR_G5CHFLASHID = 45;
        private const ushort ADDR_G5CHREV = 239;
        private const ushort ADDR_100H = 256;
        private const ushort ADDR_V7CH = 298;
        private const ushort ADDR_V7 = 435;
        private const ushort ADDR_V1000CHFLASHID = 77;
        private const ushort ADDR_A1000CHFLASHID = 77;
        private const ushort ADDR_A1000CHREV = 2447;
        private const ushort ADDR_DDCS2CHFLASHID = 77;

        // Valid ID numbers
        private const ushort F7CH_LL = 8000;
        private const ushort F7CH_UL = 8199;
        private const ushort G5CH_LL = 14900;
        private const ushort G5CH_UL = 14999;
        private const ushort V7CH_LL = 5100;
        private const ushort V7CH_UL = 5199;
        private const ushort V7_LL = 8900;
        private const ushort V7_UL = 8999;
        private const ushort DDC_LL = 300;
        private const ushort DDC_UL = 399;
        private const ushort V1000CH1_LL = 5050;
        private const ushort V1000CH1_UL = 5099;
        private const ushort V1000CH2_LL = 14500;
        private const ushort V1000CH2_UL = 14699;
        /// <summary>
        /// Values 966 to 968 are tested as one inclusive range, so 967 matches through that range.
        /// 19000 and 19001 are tested one by one.
        /// </summary>
        private const ushort V1000CH_BETA0 = 966;
        private const ushort V1000CH_BETA00 = 967;
        private const ushort V1000CH_BETA1 = 968;
        private const ushort V1000CH_BETA2 = 19000;
        private const ushort V1000CH_BETA3 = 19001;
        /// <summary>
        /// An ID such as 14750 that fails every V1000CH range is recorded as A1000CH when it
        /// reaches that step.
        /// </summary>
        private const ushort A1000_LL = 14700;
        private const ushort A1000_UL = 14899;
        private const ushort DDCS2CH_LL = 14700;
        private const ushort DDCS2CH_UL = 14899;
        #endregion

        /// <summary>
        /// Each state either names the read now outstanding for the active slave or is an outcome
        /// step that hands over to the next slave. Both reply handlers read m_nState to tell which
        /// request a reply answers.
        /// </summary>
        public enum SequencerStates
        {
            Idle = 0,
            AwaitingConnStatus,
            NodeReadSuccess,
            NodeReadFailed,
            /// <summary>
            /// NodeSkip moves on without raising OnNodeChanged, so a node already identified is not
            /// reported again on later sweeps.
            /// </summary>
            NodeSkip,
            Loopback,
            QueryReg100H,
            QueryF7chFlashId,
            QueryG5chFlashId,
            QueryV7chFlashId,
            QueryV7FlashId,
            QueryDdcSwId,
            QueryF7chRev,
            QueryG5chRev,
            QueryV1000chFlashId,
            QueryA1000chFlashId
        };

        /// <summary>
        /// Used only in console messages. Open receives the address directly.
        /// </summary>
        private string _address;
        private ModbusRtu m_Protocol;
        private SequencerStates m_nState;
        /// <summary>
        /// The slave currently being queried. Every node event and every SetFound uses it, so it
        /// must not advance until those calls have run.
        /// </summary>
        public byte m_nActiveSlaveAddr;
        /// <summary>
        /// Indexed by slave address. Index 0 exists, but the sweep never visits it. A node stays
        /// Found across sweeps until a failed read or Stop clears it.
        /// </summary>
        private DriveNode[] m_arrNodes;

        public event DriveNodeEventHandler OnNodeChanged;
        public event DriveScanEventHandler OnEvent;

        public DriveScanner()
        {
            m_Protocol = new ModbusRtu();
            // Subscribed once here. After Start, every step of the sweep is driven from this
            // handler.
            m_Protocol.OnEvent += m_Protocol_OnEvent;
            m_arrNodes = new DriveNode[32];

            // Fills indexes 0 to 31, so every slave address the sweep can reach has a non-null
            // node.
            for (int i = 0; i <= SLAVEADDR_UL; i++)
            {
                m_arrNodes[i] = new DriveNode();
            }

            m_nActiveSlaveAddr = SLAVEADDR_LL;
            m_nState = SequencerStates.Idle;
        }

        public void SetTimeout(int nMilliseconds)
        {
            m_Protocol.SetTimeout(nMilliseconds);
        }

        /// <summary>
        /// A true result only means that Open accepted the address. Whether the connection
        /// succeeded or failed arrives later through OnEvent.
        /// </summary>
        public bool Start(string sIpAddress)
        {
            if (m_nState != SequencerStates.Idle)
            {
                // Calling Start while a scan is running keeps the current sweep, on its address,
                // and still reports success.
                return true;
            }

            _address = sIpAddress;

            // Clear Nodes
            m_ClearNodes();

            m_nActiveSlaveAddr = SLAVEADDR_LL;
            // No request is sent here. The scan begins when the protocol raises Connected, which
            // moves the state to Loopback. That can come before Open returns, so the state is set first.
            m_ChangeState(SequencerStates.AwaitingConnStatus);

            if (!m_Protocol.Open(sIpAddress))
            {
                // Returning to Idle lets a later Start pass the guard above.
                m_ChangeState(SequencerStates.Idle);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Also called from the event handler when the connection fails or closes. The nodes are
        /// replaced, so a restarted scan identifies every slave again.
        /// </summary>
        public void Stop()
        {
            m_Protocol.Close();
            m_ChangeState(SequencerStates.Idle);
            m_ClearNodes();
        }

        /// <summary>
        /// Replies and error replies go to handlers that branch on the current state. Failures,
        /// timeouts and unrecognised events count as a failed read of the active slave, so a slave
        /// that never answers costs one timeout, is reported Disconnected, and the sweep moves on.
        /// </summary>
        private void m_Protocol_OnEvent(Object sender, ModbusAppEventArgs e)
        {
            switch (e.nEvent)
            {
                case ModbusRtuAppEvent.Connected:
                    Console.WriteLine("Connected to " + _address);
                    m_ChangeState(SequencerStates.Loopback);
                    m_GenerateEvent(DriveScanEvent.ConnectSucceeded);
                    break;
                case ModbusRtuAppEvent.ConnectionFailed:
                    // Stop runs before the event is raised, so a subscriber already sees the
                    // scanner in Idle and may call Start again from its handler.
                    Stop();
                    Console.WriteLine("Connection failed to " + _address);
                    m_GenerateEvent(DriveScanEvent.ConnectFailed);
                    break;
                case ModbusRtuAppEvent.MsgFailure:
                    Console.WriteLine("MsgFailure on " + _address);
                    m_ChangeState(SequencerStates.NodeReadFailed);
                    break;
                case ModbusRtuAppEvent.MsgErrorResp:
                    Console.WriteLine("MsgErrorResp on " + _address);
                    m_ProcessModbusErrorEvent(e);
                    break;
                case ModbusRtuAppEvent.ReceivedMsg:
                    m_ProcessReceiveEvent(e);
                    break;
                case ModbusRtuAppEvent.MsgTimedout:
                    Console.WriteLine("MsgTimedout on " + _address);
                    m_ChangeState(SequencerStates.NodeReadFailed);
                    break;
                // A closed connection ends the scan as a failed connect does, so a later Start
                // opens a new one.
                case ModbusRtuAppEvent.ConnectionClosedByDevice:
                    {
                        Stop();
                        Console.WriteLine("ConnectionClosedByDevice on " + _address);
                        m_GenerateEvent(DriveScanEvent.ConnectionClosedByDevice);
                    }
                    break;
                case ModbusRtuAppEvent.SocketClosure:
                    {
                        Stop();
                        Console.WriteLine("SocketClosure on " + _address);
                        m_GenerateEvent(DriveScanEvent.SocketClosure);
                    }
                    break;
                default:
                    Console.WriteLine("default...");
                    Console.WriteLine("");
                    m_ChangeState(SequencerStates.NodeReadFailed);
                    break;
            }
        }

        /// <summary>
        /// Turns an error reply into the next state. During Loopback, only an error with command
        /// 0x01 and code 0x02 still counts as a live slave: a known node is skipped and an unknown
        /// one is tried as DDC. Any other loopback error fails the node.
        /// </summary>
        private void m_ProcessModbusErrorEvent(ModbusAppEventArgs e)
        {
            if (m_nState == SequencerStates.Loopback)
            {
                if ((e.nCmdId == 0x01) && (e.nErrorCode == 0x02))
                {
                    if (m_arrNodes[m_nActiveSlaveAddr].Found)
                    {
                        m_ChangeState(SequencerStates.NodeSkip);
                    }
                    else
                    {
                        m_ChangeState(SequencerStates.QueryDdcSwId);
                    }
                }
                else
                {
                    m_ChangeState(SequencerStates.NodeReadFailed);
                }
            }
            else if (m_nState == SequencerStates.QueryReg100H)
            {
                m_ChangeState(SequencerStates.QueryV7FlashId);
            }
            else
            {
                m_ChangeState(SequencerStates.NodeReadFailed);
            }

        }

        /// <summary>
        /// Identification chain: F7CH, then G5CH, then V1000CH, then A1000CH, then V7, then V7CH.
        /// A node whose ID matches no range by the end of the chain counts as a failed read.
        /// </summary>
        private void m_ProcessReceiveEvent(ModbusAppEventArgs e)
        {
            // Example trace: a loopback reply for an unfound node leads to a read of register 256,
            // and that reply leads to a read of 77. A value of 8050 lies in 8000–8199, so the node
            // is marked F7CH and register 221 is read for its revision. Had 77 returned 5060, G5CH
            // would read 45 next, and V1000CH would then re-read 77 and match 5060 against
            // 5050–5099.
            switch (m_nState)
            {
                case SequencerStates.Loopback:
                    {
                        // Found is set only by an earlier successful identification, so a node
                        // seen on a previous sweep is skipped without re-reading its registers.
                        if (m_arrNodes[m_nActiveSlaveAddr].Found)
                        {
                            m_ChangeState(SequencerStates.NodeSkip);
                        }
                        else
                        {
                            m_ChangeState(SequencerStates.QueryReg100H);
                        }
                    }
                    break;
                case SequencerStates.QueryDdcSwId:
                    {
                        // Any reply here ends the node as NodeReadSuccess. The node is marked
                        // found as DDC only when the value lies in 300–399.
                        if ((e.nData >= DDC_LL) && (e.nData <= DDC_UL))
                        {
                            m_arrNodes[m_nActiveSlaveAddr].SetFound(DriveTypes.DDC, e.nData);
                        }
                        m_ChangeState(SequencerStates.NodeReadSuccess);
                    }
                    break;
                case SequencerStates.QueryF7chFlashId:
                    {
                        if ((e.nData >= F7CH_LL) && (e.nData <= F7CH_UL))
                        {
                            m_arrNodes[m_nActiveSlaveAddr].SetFound(DriveTypes.F7CH, e.nData);
                            m_ChangeState(SequencerStates.QueryF7chRev);
                        }
                        else
                        {
                            m_ChangeState(SequencerStates.QueryG5chFlashId);
                        }
                    }
                    break;
                case SequencerStates.QueryF7chRev:
                    {
                        // The revision is stored on the node that SetFound just marked for this
                        // same slave.
                        m_arrNodes[m_nActiveSlaveAddr].Revision = e.nData;
                        m_ChangeState(SequencerStates.NodeReadSuccess);
                    }
                    break;
                case SequencerStates.QueryG5chFlashId:
                    {
                        if ((e.nData >= G5CH_LL) && (e.nData <= G5CH_UL))
                        {
                            m_arrNodes[m_nActiveSlaveAddr].SetFound(DriveTypes.G5CH, e.nData);
                            m_ChangeState(SequencerStates.QueryG5chRev);
                        }
                        else
                        {
                            m_ChangeState(SequencerStates.QueryV1000chFlashId);
                        }
                    }
                    break;
                case SequencerStates.QueryG5chRev:
                    {
                        m_arrNodes[m_nActiveSlaveAddr].Revision = e.nData;
                        m_ChangeState(SequencerStates.NodeReadSuccess);
                    }
                    break;
                case SequencerStates.QueryReg100H:
                    {
                        // The value read from 256 is not examined. A normal reply simply starts
                        // the flash ID chain at F7CH.
                        m_ChangeState(SequencerStates.QueryF7chFlashId);
                    }
                    break;
                case SequencerStates.QueryV7chFlashId:
                    {
                        if ((e.nData >= V7CH_LL) && (e.nData <= V7CH_UL))
                        {
                            m_arrNodes[m_nActiveSlaveAddr].SetFound(DriveTypes.P3S2, e.nData);
                            m_ChangeState(SequencerStates.NodeReadSuccess);
                        }
                        else
                        {
                            m_ChangeState(SequencerStates.NodeReadFailed);
                        }
                    }
                    break;
                case SequencerStates.QueryV1000chFlashId:
                    {
                        if (((e.nData >= V1000CH2_LL) && (e.nData <= V1000CH2_UL)) ||
                            ((e.nData >= V1000CH1_LL) && (e.nData <= V1000CH1_UL)) ||
                            ((e.nData >= V1000CH_BETA0) && (e.nData <= V1000CH_BETA1)) ||
                            ((e.nData == V1000CH_BETA2) || (e.nData == V1000CH_BETA3)))
                        {
                            m_arrNodes[m_nActiveSlaveAddr].SetFound(DriveTypes.V1000CH, e.nData);
                            m_ChangeState(SequencerStates.NodeReadSuccess);
                        }
                        else
                        {
                            m_ChangeState(SequencerStates.QueryA1000chFlashId);
                        }
                    }
                    break;
                case SequencerStates.QueryA1000chFlashId:
                    {
                        if ((e.nData >= A1000_LL) && (e.nData <= A1000_UL))
                        {
                            m_arrNodes[m_nActiveSlaveAddr].SetFound(DriveTypes.A1000CH, e.nData);
                            m_ChangeState(SequencerStates.NodeReadSuccess);
                        }
                        else
                        {
                            m_ChangeState(SequencerStates.QueryV7FlashId);
                        }
                    }
                    break;
                case SequencerStates.QueryV7FlashId:
                    {
                        if ((e.nData >= V7_LL) && (e.nData <= V7_UL))
                        {
                            m_arrNodes[m_nActiveSlaveAddr].SetFound(DriveTypes.V7Case, e.nData);
                            m_ChangeState(SequencerStates.NodeReadSuccess);
                        }
                        else
                        {
                            m_ChangeState(SequencerStates.QueryV7chFlashId);
                        }
                    }
                    break;
                // A reply that arrives in a state with no read outstanding, such as Idle or
                // AwaitingConnStatus, counts as a failed read of the active slave.
                default:
                    m_ChangeState(SequencerStates.NodeReadFailed);
                    break;
            }
        }

        /// <summary>
        /// The new state is stored before its request is sent, so the reply handlers, which branch
        /// on m_nState, tie the reply to this request. States without a case here, such as Idle and
        /// AwaitingConnStatus, send nothing.
        /// </summary>
        private void m_ChangeState(SequencerStates NewState)
        {
            m_nState = NewState;

            switch (NewState)
            {
                default:
                    break;
                case SequencerStates.Loopback:
                    {
                        m_Protocol.LoopbackTest(m_nActiveSlaveAddr);
                    }
                    break;
                case SequencerStates.NodeReadSuccess:
                    {
                        // Raised before m_StartNextSlave advances the address, so the event
                        // carries this slave's number and node.
                        m_GenerateEvent(NodeStates.Connected);
                        m_StartNextSlave();
                    }
                    break;
                case SequencerStates.NodeReadFailed:
                    {
                        // The event comes before Clear, so it carries whatever the node held at
                        // that point, for example an F7CH node marked found before its revision
                        // read timed out. After Clear, the next sweep identifies that slave from
                        // scratch.
                        m_GenerateEvent(NodeStates.Disconnected);
                        m_arrNodes[m_nActiveSlaveAddr].Clear();
                        m_StartNextSlave();
                    }
                    break;
                case SequencerStates.NodeSkip:
                    {
                        m_StartNextSlave();
                    }
                    break;
                case SequencerStates.QueryDdcSwId:
                    {
                        m_Protocol.ReadGeneralRef(m_nActiveSlaveAddr, ADDR_DDCSOFTWARENO);
                    }
                    break;
                case SequencerStates.QueryF7chFlashId:
                    {
                        m_Protocol.ReadRequest(m_nActiveSlaveAddr, ADDR_F7CHFLASHID);
                    }
                    break;

                case SequencerStates.QueryF7chRev:
                    {
                        m_Protocol.ReadRequest(m_nActiveSlaveAddr, ADDR_F7CHREV);
                    }
                    break;
                case SequencerStates.QueryG5chFlashId:
                    {
                        m_Protocol.ReadRequest(m_nActiveSlaveAddr, ADDR_G5CHFLASHID);
                    }
                    break;
                case SequencerStates.QueryG5chRev:
                    {
                        m_Protocol.ReadRequest(m_nActiveSlaveAddr, ADDR_G5CHREV);
                    }
                    break;
                case SequencerStates.QueryReg100H:
                    {
                        m_Protocol.ReadRequest(m_nActiveSlaveAddr, ADDR_100H);
                    }
                    break;
                case SequencerStates.QueryV7chFlashId:
                    {
                        m_Protocol.ReadRequest(m_nActiveSlaveAddr, ADDR_V7CH);
                    }
                    break;
                case SequencerStates.QueryV1000chFlashId:
                    {
                        m_Protocol.ReadRequest(m_nActiveSlaveAddr, ADDR_V1000CHFLASHID);
                    }
                    break;
                case SequencerStates.QueryA1000chFlashId:
                    {
                        m_Protocol.ReadRequest(m_nActiveSlaveAddr, ADDR_A1000CHFLASHID);
                    }
                    break;
                case SequencerStates.QueryV7FlashId:
                    {
                        m_Protocol.ReadRequest(m_nActiveSlaveAddr, ADDR_V7);
                    }
                    break;
            }
        }

        /// <summary>
        /// Sets Loopback directly and sends the loopback test, which has the same effect as
        /// entering Loopback through m_ChangeState. Example: after slave 31 the address becomes 32,
        /// which exceeds the upper limit and wraps to 1, so the byte never comes near overflow.
        /// </summary>
        private void m_StartNextSlave()
        {
            m_nState = SequencerStates.Loopback;
            m_nActiveSlaveAddr++;

            if (m_nActiveSlaveAddr > SLAVEADDR_UL)
            {
                m_nActiveSlaveAddr = SLAVEADDR_LL;
            }

            m_Protocol.LoopbackTest(m_nActiveSlaveAddr);
        }

        /// <summary>
        /// Replaces all 32 entries with new nodes, which resets every Found flag and stored ID.
        /// </summary>
        private void m_ClearNodes()
        {
            for (int i = 0; i <= SLAVEADDR_UL; i++)
            {
                m_arrNodes[i] = new DriveNode();
            }
        }

        /// <summary>
        /// Reports the active slave with the given state. Subscribers receive copies of the node's
        /// text, not the node itself.
        /// </summary>
        private void m_GenerateEvent(NodeStates State)
        {
            OnNodeChanged?.Invoke(this, new DriveNodeEventArgs(m_nActiveSlaveAddr, State, m_arrNodes[m_nActiveSlaveAddr]));
        }

        private void m_GenerateEvent(DriveScanEvent nEvent)
        {
            OnEvent?.Invoke(this, new DriveScanEventArgs(nEvent));
        }
    }
}
