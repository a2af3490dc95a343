using System;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace LorriRel.ATCmd
{
    /// <summary>
    /// The AT command link over a serial port: "+++" enters command mode, each command goes out as
    /// "AT" + command + CR, and each CR-ended line that comes back is one received message.
    /// </summary>
    class AtCmdLink : IAtCmdLink
    {
        private const int READ_TIMEOUT = 200;

        private readonly SerialPort m_Port;
        private readonly StringBuilder m_sLine = new StringBuilder();
        private bool m_bClosed;

        public event LinkLayerEventHandler OnEvent;

        /// <summary>
        /// AtCmd opens and closes the port itself. Mono never raises SerialPort.DataReceived, so a
        /// background thread reads the port's stream whenever the port is open.
        /// </summary>
        public AtCmdLink(SerialPort port)
        {
            m_Port = port;
            if (m_Port != null)
            {
                m_Port.ReadTimeout = READ_TIMEOUT;
                new Thread(ReadPort) { IsBackground = true, Name = "AtCmdLink" }.Start();
            }
        }

        public void Transmit(string sMsg)
        {
            Write("AT" + sMsg + "\r");
        }

        public void EnterAtMode()
        {
            Write("+++");
        }

        public void Open()
        {
        }

        public virtual void Close()
        {
            m_bClosed = true;
        }

        /* A failed write is only logged: the reply timer then reports the missing reply */
        protected virtual void Write(string sText)
        {
            try
            {
                m_Port.Write(sText);
            }
            catch (Exception e)
            {
                Console.WriteLine("AtCmdLink.Write: " + e.Message);
            }
        }

        private void ReadPort()
        {
            while (!m_bClosed)
            {
                try
                {
                    if (!m_Port.IsOpen)
                    {
                        Thread.Sleep(READ_TIMEOUT);
                        continue;
                    }
                    int nByte = m_Port.BaseStream.ReadByte();
                    if (nByte >= 0)
                        Received((byte)nByte);
                }
                catch (TimeoutException)
                {
                }
                catch (Exception)
                {
                    // The port was closed under the read
                    Thread.Sleep(READ_TIMEOUT);
                }
            }
        }

        /* Collect a line; CR ends it, LF is dropped */
        protected void Received(byte ucChar)
        {
            if (ucChar == '\r')
            {
                string sLine = m_sLine.ToString();
                m_sLine.Clear();
                GenerateEvent(AtCmdLlcEvent.ReceivedMsg, sLine);
            }
            else if (ucChar != '\n')
            {
                m_sLine.Append((char)ucChar);
            }
        }

        protected void GenerateEvent(AtCmdLlcEvent nEvent, string sValue)
        {
            OnEvent?.Invoke(this, new LinkLayerEventArgs(nEvent, sValue));
        }
    }
}
