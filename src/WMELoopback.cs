/*
 * Keeps a TCP connection to a device and tests it with a repeating echo: every five seconds, while
 * idle, it sends a fixed ASCII text and then waits up to five seconds for any reply. A three-value
 * state, shared by the socket callbacks and two timers, decides what each tick does. Idle lets the
 * send timer send, WaitingReply blocks it until a reply or the reply timer returns to Idle, and
 * Closed makes late receive and send callbacks return. Start must come first; Stop closes
 * everything, and a later Start opens a new socket. Apart from Start's return value, results reach
 * callers through OnEvent.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

using System.Net;


namespace LorriRel
{
    public class LoopbackEventArgs : EventArgs
    {
        /// <summary>
        /// sValue holds the sent text or the received data, and an empty string for events that
        /// carry no data.
        /// </summary>
        public WmeLoopbackEvent nEvent;
        public String sValue;
        
        public LoopbackEventArgs(WmeLoopbackEvent nEvent, String sValue) { this.nEvent = nEvent; this.sValue = sValue; }
    }

    public class WMELoopback
    {
        private const int BUFFER_SIZE = 1024;
        private const int REPLY_TIME = 5000;
        private const int TX_INTERVAL = 5000;
        /// <summary>
        /// Sent as 26 ASCII bytes each time; replies are not compared with it.
        /// </summary>
        private const String CMD_LOOPBACK = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private enum WMEState : int { Closed = 0, Idle = 1, WaitingReply = 2 }

        private WMEState m_nState;
        private System.Net.Sockets.Socket m_sockClient;
        private Boolean m_bStarted;
        private System.Timers.Timer m_tmrReply;
        /// <summary>
        /// The send timer repeats and the reply timer fires once per start. Both raise Elapsed on
        /// thread-pool threads because no SynchronizingObject is set, so OnEvent handlers run off
        /// the UI thread.
        /// </summary>
        private System.Timers.Timer m_tmrSend; 

        public event EventHandler<LoopbackEventArgs> OnEvent;

        /// <summary>
        /// One buffer serves every receive; each receive is posted only after the previous one has
        /// ended, so the buffer is not overwritten while it is being read.
        /// </summary>
        byte[] m_arrRxBuffer = new byte[BUFFER_SIZE];

        public WMELoopback()
        {
            m_nState = WMEState.Closed;
            m_tmrReply = new System.Timers.Timer();
            m_tmrReply.Elapsed += new ElapsedEventHandler(m_tmrReply_Elapsed);
            m_tmrReply.Enabled = false;
            m_tmrReply.AutoReset = false;
            m_tmrSend = new System.Timers.Timer();
            m_tmrSend.Elapsed += new ElapsedEventHandler(m_tmrSend_Elapsed);
            m_tmrSend.Enabled = false;
            m_tmrSend.AutoReset = true;
        }

        public Boolean Start(String sIP, Int32 nPort)
        {
            // A second Start while running returns true without reconnecting; Stop clears the
            // flag.
            if (m_bStarted == true) { return true; }
            m_bStarted = true;
            try
            {
                System.Net.Sockets.Socket soTemp = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                m_sockClient = soTemp;

                // IPAddress.Parse throws on text that is not an address, and the catch turns that
                // into Stop and a false result.
                IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(sIP), nPort);
                // The state is set to Idle before the connect completes. A send tick that arrives
                // before the socket is connected reaches the catch in m_Send and reports
                // ConnectionFailed.
                m_ChangeState(WMEState.Idle);
                soTemp.BeginConnect(endPoint, Connected, soTemp);
                m_TimerStart(m_tmrSend, TX_INTERVAL);

                // True means the connect was begun, not that it succeeded; a failure arrives later
                // as ConnectionFailed.
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("Start: " + e.Message);
                Stop();
                return false;
            }
        }


        public void Stop()
        {
            // Setting Closed first makes pending receive and send callbacks return early.
            m_bStarted = false;
            m_ChangeState(WMEState.Closed);
            m_TimerStop(m_tmrSend);
            m_TimerStop(m_tmrReply);

            if (m_sockClient != null)
            {
                m_sockClient.Close();
            }
        }

        void m_Send()
        {
            byte[] msg = Encoding.ASCII.GetBytes(CMD_LOOPBACK);
            // WaitingReply is set before sending so that the next send tick is skipped.
            // RequestSent is raised once the send has begun, before it completes.
            m_ChangeState(WMEState.WaitingReply);
            try
            {
                m_sockClient.BeginSend(msg, 0, msg.Length, SocketFlags.None, SendData, m_sockClient);
                m_GenerateEvent(WmeLoopbackEvent.RequestSent, CMD_LOOPBACK);
            }
            catch (Exception)
            {
                Stop();
                m_GenerateEvent(WmeLoopbackEvent.ConnectionFailed, "");
            }
        }

        /// <summary>
        /// The socket is taken from the async state, the one this connect was begun on. After Stop
        /// it is closed and EndConnect throws, so no receive is posted. The receive posted here is
        /// the only one outstanding: ReceiveData posts the next.
        /// </summary>
        void Connected(IAsyncResult iar)
        {
            //Get the Socket from response if paced as the Async state
            m_sockClient = (Socket)iar.AsyncState;
            try
            {
                m_sockClient.EndConnect(iar);
                m_sockClient.BeginReceive(m_arrRxBuffer, 0, BUFFER_SIZE, SocketFlags.None, ReceiveData, m_sockClient);
            }
            catch (System.Net.Sockets.SocketException)
            {
                Stop();
                m_GenerateEvent(WmeLoopbackEvent.ConnectionFailed);
            }
            catch (Exception)
            {
                Stop();
            }
        }

        /// <summary>
        /// Any received data counts as a reply, with no check against the sent text. A reply longer
        /// than 1024 bytes arrives in pieces. Zero bytes mean the device closed the connection.
        /// </summary>
        void ReceiveData(IAsyncResult iar)
        {
            Socket soTemp = (Socket)iar.AsyncState;
            // A callback that arrives after Stop returns without ending the receive.
            if (m_nState == WMEState.Closed) { return; }
            try
            {
                int nRxBytes = soTemp.EndReceive(iar);
                if (nRxBytes == 0)
                {
                    Stop();
                    m_GenerateEvent(WmeLoopbackEvent.ConnectionClosedByDevice);
                    return;
                }
                string strData = Encoding.ASCII.GetString(m_arrRxBuffer, 0, nRxBytes);
                
                // The reply timer is stopped before returning to Idle, so no timeout is reported
                // for a reply that has already arrived.
                m_TimerStop(m_tmrReply);
                m_ChangeState(WMEState.Idle);
                m_GenerateEvent(WmeLoopbackEvent.ResponseReceived, strData);
                soTemp.BeginReceive(m_arrRxBuffer, 0, BUFFER_SIZE, SocketFlags.None, ReceiveData, soTemp);
            }
            catch (Exception e)
            {
                // Any failure, including an error from EndReceive, is reported as
                // ConnectionClosedByDevice.
                Console.WriteLine("ReceiveData: " + e.Message);
                Stop();
                m_GenerateEvent(WmeLoopbackEvent.ConnectionClosedByDevice);
            }
        }

        /// <summary>
        /// The reply timeout starts once the send completes. The receive posted in Connected, or
        /// after the last reply, takes the reply.
        /// </summary>
        void SendData(IAsyncResult iar)
        {
            Socket remote = (Socket)iar.AsyncState;
            // A send that completes after Stop is dropped here.
            if (m_nState == WMEState.Closed) { return; }
            try
            {
                remote.EndSend(iar);
                m_TimerStart(m_tmrReply, REPLY_TIME);
            }
            catch (Exception e)
            {
                Console.WriteLine("SendData: " + e.Message);
                Stop();
                m_GenerateEvent(WmeLoopbackEvent.ConnectionClosedByDevice);
            }
        }


        private void m_tmrReply_Elapsed(object source, ElapsedEventArgs e)
        {
            // Both branches do the same: log the state as a two-digit hex number with its name,
            // return to Idle so the next send tick sends again, and report RequestTimedout.
            switch (m_nState)
            {
                case WMEState.WaitingReply:
                    {
                        Console.WriteLine("Reply Timedout (State={0:X2}:{1})", (ushort)m_nState, m_nState.ToString());
                        m_ChangeState(WMEState.Idle);
                        m_GenerateEvent(WmeLoopbackEvent.RequestTimedout);
                        break;
                    }
                default:
                    {
                        Console.WriteLine("Reply Timedout (State={0:X2}:{1})", (ushort)m_nState, m_nState.ToString());
                        m_ChangeState(WMEState.Idle);
                        m_GenerateEvent(WmeLoopbackEvent.RequestTimedout);
                        break;
                    }
            }

        }

        private void m_tmrSend_Elapsed(object source, ElapsedEventArgs e)
        {
            // Only Idle sends; ticks in WaitingReply or Closed are dropped, so at most one request
            // is in flight.
            switch (m_nState)
            {
                case WMEState.Idle:
                    {
                        m_Send();
                        break;
                    }
                default: { break; }
            }

        }

        void m_ChangeState(WMEState NewState)
        {
            if (m_nState != NewState) {
                m_nState = NewState;
            }
        }

        /// <summary>
        /// Taking UInt16 limits intervals to 65535 ms, and the 5000 ms constants convert
        /// implicitly. Enabling the timer after setting Interval starts a full new period.
        /// </summary>
        private void m_TimerStart(System.Timers.Timer pTimer, UInt16 nMilliseconds)
        {
            pTimer.Interval = nMilliseconds;
            pTimer.Enabled = true;
        }
        private void m_TimerStop(System.Timers.Timer pTimer)
        {
            pTimer.Enabled = false;
        }
        private void m_GenerateEvent(WmeLoopbackEvent nEvent, String sData)
        {
            // Handlers run synchronously on the calling thread, a timer or socket callback thread,
            // before the caller continues.
            if (this.OnEvent != null)
            {
                this.OnEvent(this, new LoopbackEventArgs(nEvent, sData));
            }
        }
        private void m_GenerateEvent(WmeLoopbackEvent nEvent)
        {
            this.m_GenerateEvent(nEvent, "");
        }
        
    }

}
