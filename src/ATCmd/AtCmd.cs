using System;
using LorriRel.Shared;
using System.IO.Ports;
using System.Timers;

namespace LorriRel.ATCmd
{
	/// <summary>
	/// Wraps a serial or TCP link and keeps one transmit state. It reports replies, failures and
	/// timeouts through OnEvent.
	/// </summary>
	class AtCmd : IDisposable
	{
		#region Internal Constants

		private enum AtCmdTxState
		{
			Closed,             // Port closed - unusable
			Idle,               // Port open
			WaitingReply        // Waiting for a reply
		}

		/// <summary>
		/// Both times are in milliseconds.
		/// </summary>
		private const ushort REPLY_TIME = 5000;
		private const ushort GUARD_TIME = 1010;

		#endregion Internal Constants

		#region Class Variables

		private SerialPort m_Port;          // The serial RS232handler
		private IAtCmdLink m_Llc;           // The link layer handler
		private AtCmdTxState m_nState;      // Transmitter state
		private Timer m_tmrReply;           // Reply timer
		private Timer m_tmrGuard;           // Guard timer
		private readonly AtCmdLlcType m_nType;

		#endregion Class Variables

		#region Accessors

		public event EventHandler<AppLayerEventArgs> OnEvent;
		public JaltadexErrors LastError { get; private set; }

		#endregion Accessors

		#region Constructors

		/* Link layer events are handled by LlcEventHandler */
		public AtCmd(AtCmdLlcType nType)
		{
			m_nType = nType;
			if (nType == AtCmdLlcType.Tcp)
			{
				m_Port = null;
				m_Llc = new AtCmdTcpLink();
			}
			else
			{
				m_Port = new SerialPort();
				m_Llc = new AtCmdLink(m_Port);
			}
			ChangeState(AtCmdTxState.Closed);
			m_Llc.OnEvent += LlcEventHandler;
			m_tmrReply = new Timer();
			m_tmrReply.Elapsed += TimerReplyElapsed;
			m_tmrReply.Enabled = false;
			// Each timer fires once per start and TimerStart arms it again.
			m_tmrReply.AutoReset = false;
			m_tmrGuard = new Timer();
			m_tmrGuard.Elapsed += TimerGuardElapsed;
			m_tmrGuard.Enabled = false;
			m_tmrGuard.AutoReset = false;
		}

		public AtCmd()
		{
		}

		#endregion Constructors

		#region Methods

		#region Port management

		/* Open the comms port - request is rejected if port already open */
		public bool Open(ushort nPort, int nBaudrate, CommSettingSel nSettings)
		{
			// Open is accepted only from Closed. Call Close first to reopen.
			if (m_nState != AtCmdTxState.Closed)
			{
				/* Port is already open - cannot reopen */
				return false;
			}
			// This overload is only for serial instances. TCP instances use Open(string).
			if (m_nType != AtCmdLlcType.Serial)
			{
				/* The serial port is not chosen - cannot open this device */
				return false;
			}
			/*  Set the comms parameters */
			try
			{
				m_Port.BaudRate = nBaudrate;         // 9600, 19200 or 57600
				// For example, nPort 3 gives "COM3".
				m_Port.PortName = "COM" + (nPort).ToString();
				m_Port.DataBits = 8;
				m_Port.StopBits = StopBits.One;
				m_Port.Handshake = Handshake.None;   // No HW (CTS/RTS) or SW (Xon/Xoff) handshake
		 
				switch (nSettings)
				{
					case CommSettingSel.SETTINGS_8E1:
						m_Port.Parity = Parity.Even;
						break;
					case CommSettingSel.SETTINGS_8N1:
						m_Port.Parity = Parity.None;
						break;
					case CommSettingSel.SETTINGS_8O1:
						m_Port.Parity = Parity.Odd;
						break;

					// An unknown setting returns false without setting LastError, and the state
					// stays Closed.
					default:
						return false;
				}

			}
			catch (Exception)
			{
				ChangeState(AtCmdTxState.Closed);
				LastError = JaltadexErrors.CE009;
				return false;
			}
			/* Now open the comms port */
			try
			{
				m_Port.Open();
				ChangeState(AtCmdTxState.Idle);
			}
			catch (InvalidOperationException)
			{
				ChangeState(AtCmdTxState.Closed);
				LastError = JaltadexErrors.CE007;
				return false;
			}
			catch (ArgumentOutOfRangeException)
			{
				ChangeState(AtCmdTxState.Closed);
				LastError = JaltadexErrors.CE009;
				return false;
			}
			catch (ArgumentException)
			{
				ChangeState(AtCmdTxState.Closed);
				LastError = JaltadexErrors.CE009;
				return false;
			}
			catch (System.IO.IOException)
			{
				ChangeState(AtCmdTxState.Closed);
				LastError = JaltadexErrors.CE001;
				return false;
			}
			catch (UnauthorizedAccessException)
			{
				ChangeState(AtCmdTxState.Closed);
				LastError = JaltadexErrors.CE002;
				return false;
			}
			catch (Exception)
			{
				LastError = JaltadexErrors.CE000;
				ChangeState(AtCmdTxState.Closed);
				return false;
			}
			return true;
		}

		/* For tcp the ipv4 address takes the place of the port */
		public bool Open(string sIpAddress)
		{
			if (m_nState != AtCmdTxState.Closed)
			{
				/* Port is already open - cannot reopen */
				return false;
			}
			if (m_nType != AtCmdLlcType.Tcp)
			{
				return false;
			}
			try
			{
				// Idle comes first: the link may report the connection before Open returns
				ChangeState(AtCmdTxState.Idle);
				((AtCmdTcpLink)m_Llc).Open(sIpAddress);
			}
			catch (Exception)
			{
				// The address does not parse
				ChangeState(AtCmdTxState.Closed);
				LastError = JaltadexErrors.CE204;
				return false;
			}
			return true;
		}

		/* Change the baudrate - request ignored if the link is not serial */
		public void ChangeBaud(ushort nBaudrate)
		{
			if (m_nType == AtCmdLlcType.Serial)
			{
				try
				{
					// A rejected rate leaves the previous rate in place.
					m_Port.BaudRate = nBaudrate;
				}
				catch (Exception)
				{
					// Ignore an invalid baudrate
				}
			}
		}

		/* Close the comms port - request ignored if port already closed */
		public void Close()
		{
			System.Console.WriteLine("AtCmd.Close()\n");
			if (m_nType == AtCmdLlcType.Serial)
			{
				if (m_Port != null)
				{
					try
					{
						if (m_Port.IsOpen)
							m_Port.Close();
					}
					catch (Exception)
					{
						// Ignore errors while closing
					}
				}
			}
			else  /* Tcp */
			{
				m_Llc.Close();
			}
			// The state becomes Closed even if closing failed, so Open can be tried again.
			ChangeState(AtCmdTxState.Closed);
		}

		#endregion Port management

		#region Outgoing Messages

		/* This message reads a parameter */
		public void RequestRead(string sID)
		{
			Send(sID);
		}

		/* Enter AT command mode once the guard time has passed */
		public void EnterAtMode()
		{
			if (m_nState == AtCmdTxState.Idle)
			{
				/* Start the guard timer    */
				TimerStart(m_tmrGuard, GUARD_TIME);
				// The state is set at once, so a second EnterAtMode during the guard delay is
				// ignored.
				ChangeState(AtCmdTxState.WaitingReply);
			}
		}

		/* This message writes a parameter */
		public void WriteParm(string sID, string sValue)
		{
			string sMsg;

			/* Build up the message - <ID> <SPACE> <Value> */
			sMsg = sID + " " + sValue;
			Send(sMsg);
		}

		public void SendCmd(string sID)
		{
			Send(sID);
		}

		#endregion Outgoing Messages

		#region Event Management

		/* Link layer event handler */
		private void LlcEventHandler(object sender, EventArgs e)
		{
			if (e is LinkLayerEventArgs)
			{
				LinkLayerEventArgs evt = (LinkLayerEventArgs)e;
				AppBody(evt.nEvent, evt.sValue);
			}
		}

		/* Pass link layer events on as application layer events */
		private void AppBody(AtCmdLlcEvent nEvent, string sValue)
		{
			if (OnEvent != null)
			{
				// Any link event stops the reply timer, so a timeout is not reported after a reply
				// has arrived, and ends the wait, so EnterAtMode can run again. This only happens
				// while a subscriber is attached.
				TimerStop(m_tmrReply);                          // Stop the reply timer
				if (m_nState == AtCmdTxState.WaitingReply)
					ChangeState(AtCmdTxState.Idle);
				switch (nEvent)
				{
					case AtCmdLlcEvent.ReceivedMsg:
						AppLayerEventArgs evtMsg = new AppLayerEventArgs(AtCmdAppEvent.ReceivedMsg, sValue);
						OnEvent(this, evtMsg);
						break;
					case AtCmdLlcEvent.Connected:
						AppLayerEventArgs evtConnected = new AppLayerEventArgs(AtCmdAppEvent.Connected, sValue);
						OnEvent(this, evtConnected);
						break;
					case AtCmdLlcEvent.ConnectionFailed:
						AppLayerEventArgs evtFailed = new AppLayerEventArgs(AtCmdAppEvent.ConnectionFailed, sValue);
						OnEvent(this, evtFailed);
						break;

					case AtCmdLlcEvent.ReceivedAck:
					case AtCmdLlcEvent.ReceivedNak:
					case AtCmdLlcEvent.ReceivedBad:
					case AtCmdLlcEvent.ReceivedEnq:
					// Ack, Nak, Bad, Enq and any other event are all reported to the caller as
					// MsgFailure.
					default:
						AppLayerEventArgs evtError = new AppLayerEventArgs(AtCmdAppEvent.MsgFailure, sValue);
						OnEvent(this, evtError);
						break;
				}
			}
		}

		#endregion Event Management

		#region Timer Management

		/* The reply timer has timed out - report the timeout */
		private void TimerReplyElapsed(Object source, ElapsedEventArgs e)
		{
			// A timeout is reported only while waiting. After Close the state is Closed, so a late
			// tick is only logged. Returning to Idle lets EnterAtMode run again.
			if (m_nState == AtCmdTxState.WaitingReply)
			{
				Console.WriteLine("Reply timed out");
				Console.WriteLine("Reply timed out (State={0:X2})", (ushort)m_nState);
				ChangeState(AtCmdTxState.Idle);
				// A timeout carries no reply text, so "na" is passed as the value.
				AppLayerEventArgs evtTimedout = new AppLayerEventArgs(AtCmdAppEvent.MsgTimedout, "na");
				OnEvent(this, evtTimedout);
			}
			else
			{
				Console.WriteLine("Reply timed out (State={0:X2})", (ushort)m_nState);
			}
		}

		/* The guard timer has timed out - start the reply timer */
		private void TimerGuardElapsed(Object source, ElapsedEventArgs e)
		{
			// Command mode is requested only after the guard delay. The reply wait starts after
			// that, so a caller can wait up to about 1010 + 5000 = 6010 ms from EnterAtMode.
			m_Llc.EnterAtMode();
			TimerStart(m_tmrReply, REPLY_TIME);
		}

		#endregion Timer Management

		#region Transmitter

		/* Send the message and start the reply timer */
		private void Send(string sMsg)
		{
			ChangeState(AtCmdTxState.WaitingReply);
			m_Llc.Transmit(sMsg);
			// The reply timer restarts on every send, so only the most recent message is timed.
			TimerStart(m_tmrReply, REPLY_TIME);
		}

		#endregion Transmitter

		#region State Management

		/* Change the transmitter state  */
		private void ChangeState(AtCmdTxState NewState)
		{
			m_nState = NewState;
		}

		/* Start a timer                 */
		private static void TimerStart(Timer pTimer, ushort nMilliseconds)
		{
			pTimer.Interval = nMilliseconds;
			pTimer.Enabled = true;
		}

		/* Stop a timer                  */
		private static void TimerStop(Timer pTimer)
		{
			pTimer.Enabled = false;
		}

		#endregion State Management

		#region IDisposable Members

		#region Dispose( disposing )

		private bool disposedValue = false;        // To detect redundant calls

		protected virtual void Dispose(bool disposing)
		{
			// A second Dispose does nothing because every field is nulled and the flag is set.
			if (!this.disposedValue)
			{
				if (m_Port != null)
				{
					m_Port.Dispose();
					m_Port = null;
				}
				if (m_Llc != null)
				{
					m_Llc.Close();
					m_Llc = null;
				}
				if (m_tmrReply != null)
				{
					m_tmrReply.Dispose();
					m_tmrReply = null;
				}
				if (m_tmrGuard != null)
				{
					m_tmrGuard.Dispose();
					m_tmrGuard = null;
				}
			}
			this.disposedValue = true;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		#endregion Dispose( disposing )

		#endregion IDisposable Members

		#endregion Methods
	}
}
