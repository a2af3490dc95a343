using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LorriRel.ATCmd
{
    /// <summary>
    /// The AT command link over TCP, to the radio behind a Digi gateway's raw TCP port.
    /// </summary>
    class AtCmdTcpLink : AtCmdLink
    {
        /// <summary>
        /// The raw TCP port that Digi.SetBay sets up on the gateway.
        /// </summary>
        private const int RAW_TCP_PORT = 14001;

        private Socket m_Sock;
        private readonly byte[] m_arrRxBuffer = new byte[1024];

        public AtCmdTcpLink() : base(null)
        {
        }

        /// <summary>
        /// A malformed address throws here. Otherwise the connect runs on the thread pool and
        /// reports Connected or ConnectionFailed from there, never from inside Open.
        /// </summary>
        public void Open(string sIpAddress)
        {
            IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(sIpAddress), RAW_TCP_PORT);
            Socket sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            m_Sock = sock;
            ThreadPool.QueueUserWorkItem(delegate { Connect(sock, endPoint); });
        }

        public override void Close()
        {
            m_Sock?.Close();
            m_Sock = null;
        }

        private void Connect(Socket sock, IPEndPoint endPoint)
        {
            try
            {
                sock.Connect(endPoint);
                sock.BeginReceive(m_arrRxBuffer, 0, m_arrRxBuffer.Length, SocketFlags.None, ReceivedData, sock);
            }
            catch (Exception e)
            {
                Console.WriteLine("AtCmdTcpLink: " + e.Message);
                GenerateEvent(AtCmdLlcEvent.ConnectionFailed, "");
                return;
            }
            GenerateEvent(AtCmdLlcEvent.Connected, "");
        }

        /* The reading stops when the socket is closed at either end */
        private void ReceivedData(IAsyncResult iar)
        {
            Socket sock = (Socket)iar.AsyncState;
            try
            {
                int nRxBytes = sock.EndReceive(iar);
                if (nRxBytes <= 0)
                    return;
                for (int i = 0; i < nRxBytes; i++)
                    Received(m_arrRxBuffer[i]);
                sock.BeginReceive(m_arrRxBuffer, 0, m_arrRxBuffer.Length, SocketFlags.None, ReceivedData, sock);
            }
            catch (Exception)
            {
            }
        }

        protected override void Write(string sText)
        {
            try
            {
                m_Sock.Send(Encoding.ASCII.GetBytes(sText));
            }
            catch (Exception e)
            {
                Console.WriteLine("AtCmdTcpLink.Write: " + e.Message);
            }
        }
    }
}
