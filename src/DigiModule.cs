///-------------------------------------------------------------------------------------------------
// file:	DigiModule.cs
//
// Handles sending and receiving messages 
// from and to the device.
//
// summary:	Digi module class
///-------------------------------------------------------------------------------------------------
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using LorriRel.ATCmd;

namespace LorriRel
{
	/// <summary>   XBee module class. </summary>
	public class DigiModule
	{
		///-------------------------------------------------------------------------------------------------
		/// <summary>   The currently selected Radio type. </summary>
		public const byte XTend = 1;     
		/// <summary>
		/// Index values for every two-slot array below: slot 0 holds the XBee sets and slot 1 the
		/// XTend sets. m_nDeviceType picks the slot, so these two values must stay 0 and 1.
		/// </summary>
		public const byte XBee = 0;
		private const short MAX_BAYS = 16;
		private const string ID_BAUD = "BD";
		
		///-------------------------------------------------------------------------------------------------
		/// <summary>   Prototcol module object. </summary>
		private AtCmd m_Protocol;
        /// <summary>   Finite state machine for communications. </summary>
        private SequencerStates m_nState;
        ///-------------------------------------------------------------------------------------------------
		/// <summary>   List of monitor parameters to retrieve. </summary>
		private ParameterSet[] m_setMonitors;
		///-------------------------------------------------------------------------------------------------
		/// <summary>   Set of default setting values.  </summary>
		private ParameterSet[] m_setDefault;
		/// <summary>   The set of bay settings. </summary>
		private ParameterSet[][] m_setBays;
		/// <summary>   The set read. </summary>
		private ParameterSet[] m_setRead;
		/// <summary>   The set write pointer. </summary>
		private ParameterSet m_setWritePtr;

		/// <summary>   Set of baud only parameters. </summary>
		private ParameterSet[] m_setBaudOnly;
		/// <summary>   The active identifier. </summary>
		private string m_sActiveID;
        private string m_sActiveValue;
        /// <summary>   The current operation. </summary>
        private OperationStates m_nOperation;
        ///-------------------------------------------------------------------------------------------------
		/// <summary>   Currently active settings. </summary>
		public ParameterSets SettingsSel { get; private set; }
		/// <summary>   The baud sel. </summary>
		public BaudRates BaudSel { get; private set; }
		/// <summary>   Type of the application low level laryer. </summary>
		private readonly AtCmdLlcType m_nType;
        private DigiDeviceType m_deviceType;
		private int m_nDeviceType;
		private ushort m_nPortSel;
		private int m_nBaudSel;
		private bool m_bBaudChangeOnly;
		private ushort m_nBaudScanCtr;
		///-------------------------------------------------------------------------------------------------
		/// <summary>   The IP address. </summary>
		private string m_sIpAddress;
		private string m_sSettingsSelCustom;
		private Parity m_nDestParitySel;
		private StopBits m_nDestStopBitsSel;
		private string m_sDestRadioName;
		private bool m_bDestEncryptionEnabled;
		private string m_sDestEncryptionKey;
		private string m_sDestDestinationAddressHi;
		private string m_sDestDestinationAddressLo;
		public event EventHandler<OpEventArgs> OnOperationComplete;
		private event EventHandler<SeqEventArgs> OnChangeState;

		///-------------------------------------------------------------------------------------------------
		/// <summary>   Gets the last error. </summary>
		public LorriRel.Shared.JaltadexErrors LastError { get; private set; }
        public DigiDeviceType DeviceType
        {
            get
            {
                return m_deviceType;
            }
            set
            {
                m_deviceType = value;
                // Keeps the integer copy in step with the enum, because every per-radio array is
                // indexed by m_nDeviceType. Assigning m_deviceType anywhere else would leave the
                // two out of step.
                m_nDeviceType = (int)m_deviceType;
            }
        }

        // XBee-Specific
        public string XBee_NetworkID { get; set; }
		public string XBee_RadioName { get; set; }
		public string XBee_RadioSN { get; set; }
		public string XBee_BaseSN { get; set; }
        public bool EncryptionEnabled { get; set; }

        // XTend-Specific
		public ParameterSets XTend_BayNumber { get; set; }
		public BaudRates BaudRate { get; set; }
		public Parity Parity { get; set; }
		public StopBits StopBits { get; set; }

		///-------------------------------------------------------------------------------------------------
		/// <summary>   Constructor. </summary>
		///
		/// <param name="nType">    Type of the n. </param>
		public DigiModule(AtCmdLlcType nType)
		{
			this.m_nType = nType;

			this.m_Protocol = new AtCmd(nType);
			this.m_Protocol.OnEvent += this.ProtocolOnEvent;

			// Each set is built twice, once per radio type, so a later change of DeviceType needs
			// no rebuild.
			this.m_setMonitors		= new ParameterSet[2];
			this.m_setDefault		= new ParameterSet[2];
			this.m_setRead			= new ParameterSet[2];
			this.m_setBaudOnly		= new ParameterSet[2];
			this.m_setBays			= new ParameterSet[2][];

			this.m_setMonitors[1]	= new ParameterSet(ParameterSets.Monitors, this.m_nType);
			this.m_setDefault[1]	= new ParameterSet(ParameterSets.Default, this.m_nType);
			// The read set starts from the same preset list as the defaults. FindSettingsMatch
			// then compares a read-back against presets that use the same IDs.
			this.m_setRead[1]		= new ParameterSet(ParameterSets.Default, this.m_nType);
			this.m_setBaudOnly[1]	= new ParameterSet(ParameterSets.BaudOnly, this.m_nType);
            
			m_setBays[1]			= new ParameterSet[MAX_BAYS];

			this.m_setMonitors[0]	= new ParameterSet(ParameterSets.XBeeMonitors,	this.m_nType);
			this.m_setDefault[0]	= new ParameterSet(ParameterSets.XBeeDefault,	this.m_nType);
			this.m_setRead[0]		= new ParameterSet(ParameterSets.XBeeDefault,	this.m_nType);
			this.m_setBaudOnly[0]	= new ParameterSet(ParameterSets.XBeeBaudOnly,	this.m_nType);
			m_setBays[0]			= new ParameterSet[MAX_BAYS];

			m_setWritePtr = null;

			for (int c = 0; c < MAX_BAYS; c++)
			{
				// Bay presets are built from consecutive enum values starting at Bay1 or
				// XBeeNetwork1. The bay enums must therefore stay contiguous for MAX_BAYS entries.
				this.m_setBays[1][c] = new ParameterSet((ParameterSets.Bay1 + c), this.m_nType);
				this.m_setBays[0][c] = new ParameterSet((ParameterSets.XBeeNetwork1 + c), this.m_nType);
			}

			this.OnChangeState += this.ChangeStateEventHandler;

			m_nOperation = OperationStates.Idle;
		}

		///-------------------------------------------------------------------------------------------------
		/// <summary>   Finalizes an instance of the DigiModule class. </summary>
		~DigiModule()
		{
			this.m_Protocol		= null;
			this.m_setMonitors	= null;
			this.m_setDefault	= null;
			this.m_setRead		= null;
			this.m_setBaudOnly	= null;
			this.m_setWritePtr	= null;

			for (int c = 0; c < MAX_BAYS; c++)
			{
				this.m_setBays[1][c] = null;
				this.m_setBays[0][c] = null;
			}

			this.m_setBays = null;
		}

		#region Methods


		///-------------------------------------------------------------------------------------------------
		/// <summary>   Begins a test 1. </summary>
		///
		/// <param name="nPort">    The port. </param>
		///
		/// <returns>   True if it succeeds, false if it fails. </returns>
		public bool BeginTest1(ushort nPort)
		{
			// Only one operation can run at a time. The state returns to Idle only in StopComs,
			// after the completion event has been raised.
			if (this.m_nState != SequencerStates.Idle)
				return false;

            
			this.m_nPortSel		= nPort;
			this.m_nOperation	= OperationStates.Test1;

			return (StartComs());
		}



		///-------------------------------------------------------------------------------------------------
		/// <summary>   Begins a read. </summary>
		/// 
		/// <remarks>			Read, No Boot.	</remarks>
		///
		/// <param name="nPort">    The port. </param>
		/// <param name="nBaud">    The baud. </param>
		///
		/// <returns>   true if it succeeds, false if it fails. </returns>
		public bool BeginRead(ushort nPort, int nBaud)
		{
			if (this.m_nState != SequencerStates.Idle)
				return false;

			this.m_nPortSel		= nPort;
			this.m_nBaudSel		= nBaud;
			this.m_nOperation	= OperationStates.Read;

			return (StartComs());
		}



		///-------------------------------------------------------------------------------------------------
		/// <summary>   Begins a read. </summary>
		/// 
		/// <remarks>			Read, No Boot.	</remarks>
		///
		/// <param name="sIpAddress">    The IP Address. </param>
		///
		/// <returns>   true if it succeeds, false if it fails. </returns>
		public bool BeginRead(string sIpAddress)
		{
			if (this.m_nState != SequencerStates.Idle)
				return false;

			this.m_nOperation	= OperationStates.Read;
			this.m_sIpAddress	= sIpAddress;

			return (StartComs());
		}


		///-------------------------------------------------------------------------------------------------
		/// <summary>   Begin a write. </summary>
		///
		/// <param name="nPort">                    The port. </param>
		/// <param name="nSettings">                The settings. </param>
		/// <param name="sSettingsCustom">          The settings custom. </param>
		/// <param name="sRadioName">               Name of the radio. </param>
		/// <param name="sDestinationAddressHi">    The destination address high. </param>
		/// <param name="sDestinationAddressLo">    The destination address low. </param>
		/// <param name="bEncryptionEnabled">       True to enable encryption. </param>
		/// <param name="sEncryptionKey">           The encryption. </param>
		/// <param name="nBaudSel">                 The baud sel. </param>
		/// <param name="nParitySel">               The parity sel. </param>
		/// <param name="nStopBitsSel">             The stop bits sel. </param>
		/// <param name="bChangeBaudOnly">          True to change baud only. </param>
		///
		/// <returns>   true if it succeeds, false if it fails. </returns>
		public bool BeginWrite(
				ushort					nPort, 
				ParameterSets			nSettings, 
				string					sSettingsCustom, 
				string					sRadioName, 
				string					sDestinationAddressHi, 
				string					sDestinationAddressLo, 
				bool					bEncryptionEnabled, 
				string					sEncryptionKey, 
				BaudRates				nBaudSel, 
				Parity					nParitySel, 
				StopBits				nStopBitsSel, 
				bool					bChangeBaudOnly)
		{

			if (this.m_nState != SequencerStates.Idle)
				return false;

			this.m_nPortSel					= nPort;
			this.m_nOperation				= OperationStates.Write;

			this.SettingsSel					= nSettings;
			this.m_sSettingsSelCustom		= sSettingsCustom;
			this.m_sDestRadioName			= sRadioName;
			this.m_sDestDestinationAddressHi= sDestinationAddressHi;
			this.m_sDestDestinationAddressLo= sDestinationAddressLo;
			this.m_bDestEncryptionEnabled	= bEncryptionEnabled;
			this.m_sDestEncryptionKey				= sEncryptionKey;
			BaudSel						= nBaudSel;
			this.m_nDestParitySel					= nParitySel;
			this.m_nDestStopBitsSel					= nStopBitsSel;
			this.m_bBaudChangeOnly			= bChangeBaudOnly;

			if (this.m_bBaudChangeOnly)
			{
				// A baud-only write skips the preset choice and every radio-specific field. Only
				// BD, NB and SB below are set on this set.
				this.m_setWritePtr = this.m_setBaudOnly[m_nDeviceType];
			}
			else
			{
				ParameterSet pPreset = NewWriteSet(SettingsSel);
				if (pPreset == null)
					return false;
				this.m_setWritePtr = pPreset;

				if (this.m_nDeviceType == XBee)
				{
					// An empty radio name leaves the preset's NI value as it is rather than
					// writing a blank name.
					if (String.Compare(m_sDestRadioName, String.Empty, true) != 0)
						this.m_setWritePtr.SetValue("NI", m_sDestRadioName);

					this.m_setWritePtr.SetValue("DH", m_sDestDestinationAddressHi);
					this.m_setWritePtr.SetValue("DL", m_sDestDestinationAddressLo);
				}

				if (bEncryptionEnabled)
				{
					if (this.m_nDeviceType == XBee)
					{
						// The key length is checked per radio: 32 characters for XBee and 64 for
						// XTend. A wrong length aborts before the port is opened.
						if (m_sDestEncryptionKey.Length != 32)
							return false;

						// Only XBee gets EE set to 1. XTend has encryption enabled through KY
						// alone.
						this.m_setWritePtr.SetValue("EE", "1");
					}
					else
					{
						if (m_sDestEncryptionKey.Length != 64)
							return false;
					}

					this.m_setWritePtr.SetValue("KY", m_sDestEncryptionKey);
				}

				// XBeeCustom reuses the XBee default preset and overrides only the network ID with
				// the caller's custom text.
				if (nSettings == ParameterSets.XBeeCustom)
				{
					this.m_setWritePtr.SetValue("ID", this.m_sSettingsSelCustom);
				}
			}

			// Serial line settings go into the write set on every serial write, including
			// baud-only writes. The enum's integer value is sent as the parameter text.
			this.m_setWritePtr.SetValue(ID_BAUD, Convert.ToString((int)BaudSel));
			this.m_setWritePtr.SetValue("NB", Convert.ToString((int)m_nDestParitySel));
			this.m_setWritePtr.SetValue("SB", Convert.ToString((int)m_nDestStopBitsSel));
			// Serial writes may change the module's baud. The TCP overload below clears this flag,
			// so a network write never alters the serial line.
			this.m_setWritePtr.AllowBaudChange = true;

			return (StartComs());
		}




		///-------------------------------------------------------------------------------------------------
		/// <summary>   Begin a write. </summary>
		///
		/// <param name="sIpAddress">               IP Address. </param>
		/// <param name="nSettings">                The settings. </param>
		/// <param name="sSettingsCustom">          The settings custom. </param>
		/// <param name="sRadioName">               Name of the radio. </param>
		/// <param name="bEncryptionEnabled">       True to enable encryption. </param>
		/// <param name="sEncryptionKey">              The encryption. </param>
		///
		/// <returns>   true if it succeeds, false if it fails. </returns>
		public bool BeginWrite(
				string					sIpAddress, 
				ParameterSets			nSettings, 
				string					sSettingsCustom, 
				string					sRadioName, 
				bool					bEncryptionEnabled, 
				string					sEncryptionKey)
		{

			if (this.m_nState != SequencerStates.Idle)
				return false;

			this.m_nOperation				= OperationStates.Write;

			SettingsSel						= nSettings;
			this.m_sSettingsSelCustom		= sSettingsCustom;
			this.m_sDestRadioName			= sRadioName;
			this.m_bDestEncryptionEnabled	= bEncryptionEnabled;
			this.m_sDestEncryptionKey		= sEncryptionKey;

			this.m_sIpAddress				= sIpAddress;

			ParameterSet pPreset = NewWriteSet(SettingsSel);
			if (pPreset == null)
				return false;
			this.m_setWritePtr = pPreset;

			if (this.m_nDeviceType == XBee)
			{
				if (String.Compare(m_sDestRadioName, String.Empty, true) != 0)
					this.m_setWritePtr.SetValue("NI", m_sDestRadioName);
			}

			if (bEncryptionEnabled)
			{
				if (this.m_nDeviceType == XBee)
				{
					if (m_sDestEncryptionKey.Length != 32)
						return false;

					this.m_setWritePtr.SetValue("EE", "1");
				}
				else
				{
					if (m_sDestEncryptionKey.Length != 64)
						return false;
				}

				this.m_setWritePtr.SetValue("KY", m_sDestEncryptionKey);
			}

			if (nSettings == ParameterSets.XBeeCustom)
			{
				this.m_setWritePtr.SetValue("ID", this.m_sSettingsSelCustom);
			}

			this.m_setWritePtr.AllowBaudChange = false;

			return (StartComs());
		}





		///-------------------------------------------------------------------------------------------------
		/// <summary>   Begin a verify. </summary>
		///
		/// <param name="nPort">    The port. </param>
		///
		/// <returns>   true if it succeeds, false if it fails. </returns>
		public bool BeginVerify(ushort nPort)
		{
			if (this.m_nState != SequencerStates.Idle)
				return false;

			this.m_nPortSel		= nPort;
			this.m_nOperation	= OperationStates.Verify;

			return (StartComs());
		}



		///-------------------------------------------------------------------------------------------------
		/// <summary>   A new copy of the preset a write starts from, so the values a write sets do not
		/// 			stay in the presets that later writes and FindSettingsMatch use. </summary>
		///
		/// <param name="nSettings">    The settings selected. </param>
		///
		/// <returns>   The copy, or null for a selection that has no preset. </returns>
		private ParameterSet NewWriteSet(ParameterSets nSettings)
		{
			// XBeeCustom starts from the XBee default; the caller then sets its network ID.
			if (nSettings == ParameterSets.XBeeCustom)
				return new ParameterSet(ParameterSets.XBeeDefault, this.m_nType);
			if (nSettings == ParameterSets.Default || nSettings == ParameterSets.XBeeDefault
				|| (nSettings >= ParameterSets.Bay1 && nSettings <= ParameterSets.Generic)
				|| (nSettings >= ParameterSets.XBeeNetwork1 && nSettings <= ParameterSets.XBeeGeneric))
				return new ParameterSet(nSettings, this.m_nType);
			return null;
		}



		///-------------------------------------------------------------------------------------------------
		/// <summary>   Starts a coms. </summary>
		///
		/// <returns>   true if it succeeds, false if it fails. </returns>
		private bool StartComs()
		{
			if (this.m_nType == AtCmdLlcType.Serial)
			{
				// The port is opened at m_nBaudSel, which only the serial BeginRead sets. Other
				// serial operations reuse whatever baud was last stored.
				if (!this.m_Protocol.Open(this.m_nPortSel, this.m_nBaudSel, CommSettingSel.SETTINGS_8N1))
				{
					this.LastError = this.m_Protocol.LastError;
					return false;
				}

				// Resetting the counter lets the single retry at 19200 happen once per operation.
				this.m_nBaudScanCtr = 0;
				this.ChangeState(SequencerStates.EnterCmdMode);
			}
			else
			{
				// Success or failure of the connect arrives later as a Connected or
				// ConnectionFailed event, which can come before Open has returned, so the
				// Connecting state is set first. Open itself fails only on an address that does
				// not parse.
				this.ChangeState(SequencerStates.Connecting);
				if (!this.m_Protocol.Open(this.m_sIpAddress))
				{
					this.LastError = this.m_Protocol.LastError;
					this.ChangeState(SequencerStates.Idle);
					return false;
				}
			}

			return true;
		}





		///-------------------------------------------------------------------------------------------------
		/// <summary>   Stops the com. </summary>
		private void StopComs()
		{
			Console.WriteLine("Tx/RX Stopped!");

			this.m_Protocol?.Close();
			this.ChangeState(SequencerStates.Idle);
		}



		///-------------------------------------------------------------------------------------------------
		/// <summary>   Requests a read. </summary>
		///
		/// <param name="sID">  The identifier. </param>
		private void RequestRead(string sID)
		{
			if (this.m_Protocol != null)
			{
				Log.Append("Tx: '" + sID + "'");
				Console.WriteLine("DigiModule: read({0}): ", sID);
				this.m_Protocol.RequestRead(sID);
			}
		}



		///-------------------------------------------------------------------------------------------------
		/// <summary>   Write request. </summary>
		///
		/// <param name="sID">      The identifier. </param>
		/// <param name="sValue">   The value. </param>
		private void RequestWrite(string sID, string sValue)
		{
			if (this.m_Protocol != null)
			{
				Log.Append("Tx: '" + sID + "," + sValue + "'");

				Console.WriteLine("DigiModule: write({0}, {1}): ", sID, sValue);

				this.m_Protocol.WriteParm(sID, sValue);
			}
		}



		///-------------------------------------------------------------------------------------------------
		/// <summary>   Sends a command. </summary>
		///
		/// <param name="sID">  The identifier. </param>
		private void SendCommand(string sID)
		{
			if (this.m_Protocol != null)
			{
				Log.Append("Tx: '" + sID + "'");

				Console.WriteLine("DigiModule: sendCommand({0}): ", sID);

				this.m_Protocol.SendCmd(sID);
			}
		}



		///-------------------------------------------------------------------------------------------------
		/// <summary>   Event handler. Called by the protocol for on event events. </summary>
		///
		/// <param name="sender">   Source of the event. </param>
		/// <param name="e">        Event information to send to registered event handlers. </param>
		private void ProtocolOnEvent(object sender, EventArgs e)
		{
			if (e is AppLayerEventArgs)
			{
				AppLayerEventArgs AppArgs = e as AppLayerEventArgs;
				// Every protocol event goes through ProtocolBody. ChangeState calls made from it
				// run ChangeStateBody synchronously, nested inside this call.
				ProtocolBody(AppArgs.nEvent, AppArgs.sValue);
			}
		}



		///-------------------------------------------------------------------------------------------------
		/// <summary>   Protocol body. </summary>
		///
		/// <param name="nEvent">   The event. </param>
		/// <param name="sValue">   The value. </param>
		private void ProtocolBody(AtCmdAppEvent nEvent, string sValue)
		{
			switch (nEvent)
			{
				// Each received message moves the sequencer by exactly one step. A reply is always
				// attributed to the request sent for the current state.
				case AtCmdAppEvent.ReceivedMsg:
					Log.Append("Received msg");
					Log.Append("Rx: '" + sValue + "'");

					Console.WriteLine("\n  Msg: {0}", sValue);

					switch (this.m_nState)
					{
						case SequencerStates.EnterCmdMode:
							// Any reply to the command-mode entry counts as success. Its content
							// is not inspected.
							ChangeState(SequencerStates.Identify);
							break;

						case SequencerStates.Identify:
							// The reply is stored under m_sActiveID before GetNextID overwrites
							// it, so this order must stay as it is.
							this.m_setMonitors[m_nDeviceType].SetValue(this.m_sActiveID, sValue);

							if (this.m_setMonitors[m_nDeviceType].GetNextID(out this.m_sActiveID))
							{
								this.RequestRead(this.m_sActiveID);
							}
							else
							{
								switch (this.m_nOperation)
								{
									case OperationStates.Write:
										this.ChangeState(SequencerStates.OperationSeq);
										break;

									// Test1 only identifies the module through the monitor reads
									// and finishes without a read or write pass.
									case OperationStates.Test1:
										this.ChangeState(SequencerStates.Complete);
										break;

									default:
										this.ChangeState(SequencerStates.OperationSeq);
										break;
								}
							}
							break;

                        // Nothing enters RestoreDefaults in this class, because ChangeStateBody
                        // sends no command for it.
                        case SequencerStates.RestoreDefaults:
                            switch (m_nOperation)
                            {
                                case OperationStates.Write:
                                    this.ChangeState(SequencerStates.OperationSeq);
                                    break;

                                default:
                                    this.ChangeState(SequencerStates.Failed);
                                    break;
                            }
                            break;

						case SequencerStates.OperationSeq:
							switch (this.m_nOperation)
							{
								case OperationStates.Read:
								case OperationStates.Verify:
									// Read and Verify share one read set. A verify therefore
									// overwrites the values left by the last read.
									this.m_setRead[this.m_nDeviceType].SetValue(m_sActiveID, sValue);

									if (this.m_setRead[m_nDeviceType].GetNextID(out this.m_sActiveID))
									{
										this.RequestRead(this.m_sActiveID);
									}
									else
									{
										this.ChangeState(SequencerStates.ExitCmdMode);
									}

									break;

								case OperationStates.Write:
									// The reply to the previous write is not checked. Any message
									// just triggers the next write until the set is exhausted.
									if (this.m_setWritePtr.GetNextWriteID(out this.m_sActiveID, out this.m_sActiveValue))
									{
										this.RequestWrite(this.m_sActiveID, this.m_sActiveValue);
									}
									else
									{
										this.ChangeState(SequencerStates.WriteToNvRam);
									}
									break;

								default:
									break;
							}
							break;

						case SequencerStates.WriteToNvRam:
							if (this.m_nOperation == OperationStates.Write)
							{
								this.ChangeState(SequencerStates.ExitCmdMode);
							}
							else
							{
								this.ChangeState(SequencerStates.Failed);
							}

							break;

						case SequencerStates.ExitCmdMode:
							this.ChangeState(SequencerStates.Complete);
							break;

						default:
							break;
					}
					break;

				case AtCmdAppEvent.Connected:
					Log.Append("Connected");
					Console.WriteLine("Connected");

					// Only these operations move on after a network connect. Test1 and Verify get
					// no transition here.
					switch (this.m_nOperation)
					{
						case OperationStates.Read:
						case OperationStates.Write:
						case OperationStates.ReadNetSettings:
						case OperationStates.WriteNetSettings:
							this.ChangeState(SequencerStates.EnterCmdMode);
							break;
					}
					break;

				case AtCmdAppEvent.ConnectionFailed:
					Log.Append("Connecction Failed");
					Console.WriteLine("Connecction Failed");

					switch (this.m_nOperation)
					{
						case OperationStates.Read:
						case OperationStates.Write:
						case OperationStates.ReadNetSettings:
						case OperationStates.WriteNetSettings:
							this.LastError = LorriRel.Shared.JaltadexErrors.CE205;
							this.ChangeState(SequencerStates.Failed);
							break;
					}

					break;

				default:
					// Any other event while entering command mode is treated as no answer at the
					// opened baud. The code retries once at 19200, and a second miss fails with
					// CE100.
					if (this.m_nState == SequencerStates.EnterCmdMode)
					{
						if (this.m_nBaudScanCtr == 0)
						{
							this.m_nBaudScanCtr++;
							this.m_Protocol.ChangeBaud(19200);
							this.m_Protocol.EnterAtMode();
						}
						else
						{
							Log.Append("Failed...");
							Console.WriteLine("Failed...");
							this.LastError = LorriRel.Shared.JaltadexErrors.CE100;
							this.ChangeState(SequencerStates.Failed);
						}
					}
					else
					{
						Log.Append("Failed...");
						Console.WriteLine("Failed...");
						// A non-message event in any later state fails the operation with CE108.
						this.LastError = LorriRel.Shared.JaltadexErrors.CE108;
						this.ChangeState(SequencerStates.Failed);
					}
					break;
			}
		}
		



		///-------------------------------------------------------------------------------------------------
		/// <summary>   Change state. </summary>
		///
		/// <param name="NewState"> State the new. </param>
		private void ChangeState(SequencerStates NewState)
		{
			// The event runs ChangeStateEventHandler synchronously, so by the time this returns,
			// the new state's action has already been sent.
			this.OnChangeState(this, new SeqEventArgs(NewState));
		}



		///-------------------------------------------------------------------------------------------------
		/// <summary>   Change state event handler. </summary>
		///
		/// <param name="sender">   Source of the event. </param>
		/// <param name="e">        Event information to send to registered event handlers. </param>
		private void ChangeStateEventHandler(object sender, EventArgs e)
		{
			if (e is SeqEventArgs)
			{
				SeqEventArgs SeqEvent = e as SeqEventArgs;
				ChangeStateBody(SeqEvent.nState);
			}
		}



		///-------------------------------------------------------------------------------------------------
		/// <summary>   Change state body. </summary>
		///
		/// <param name="NewState"> State the new. </param>
		private void ChangeStateBody(SequencerStates NewState)
		{
			// The state is stored before the action is taken. Replies raised during the action
			// then see the new state.
			this.m_nState = NewState;

			switch (m_nState)
			{
				case SequencerStates.EnterCmdMode:
					this.m_Protocol.EnterAtMode();
					break;

				case SequencerStates.Connecting:
				case SequencerStates.Connected:
					break;

				case SequencerStates.Identify:
					// The first ID is requested here. Later IDs are requested one per reply in
					// ProtocolBody.
					this.m_setMonitors[m_nDeviceType].GetFirstID(out m_sActiveID);
					this.RequestRead(m_sActiveID);
					break;

				case SequencerStates.OperationSeq:
					switch (m_nOperation)
					{
						case OperationStates.Read:
						case OperationStates.Verify:
							this.m_setRead[m_nDeviceType].GetFirstID   (out m_sActiveID);
							RequestRead(m_sActiveID);
							break;

						case OperationStates.Write:
							this.m_setWritePtr.GetFirstWriteID(out m_sActiveID, out m_sActiveValue);
							this.RequestWrite(m_sActiveID, m_sActiveValue);
							break;

						default:
							break;
					}
					break;

				case SequencerStates.WriteToNvRam:
					// WR is sent only for writes. Any other operation reaching this state gets no
					// command and waits for the next event.
					if (this.m_nOperation == OperationStates.Write)
						this.SendCommand("WR");
					break;

				case SequencerStates.ExitCmdMode:
					// The exit command follows both a finished read pass and the WR reply.
					this.SendCommand("CN");
					break;

				case SequencerStates.Complete:
					switch (this.m_nOperation)
					{
						case OperationStates.Read:
							int nReadCount = this.m_setRead[m_nDeviceType].Count;
							Console.WriteLine();
							Console.WriteLine("\n{0} Parameters Read:", (this.m_deviceType == DigiDeviceType.XBee ? "XBee" : "XTend"));

							Console.WriteLine(" Protocol: {0}\n", this.m_nType.ToString());

							for (ushort nIdx = 0; nIdx < nReadCount; nIdx++)
							{
								Parameter setParm = m_setRead[m_nDeviceType].GetIndex(nIdx);
								Console.WriteLine("  Command: {0} Value: {1}", setParm.ID, setParm.Value);
							}
							Console.WriteLine("\nEnd of read!\n\n");

							switch (this.m_nType)
							{
								case AtCmdLlcType.Serial:
									switch (this.m_deviceType)
									{
										case DigiDeviceType.XBee:
											this.XBee_NetworkID	= this.m_setRead[m_nDeviceType].GetID("ID").Value;
											this.XBee_RadioName	= this.m_setRead[m_nDeviceType].GetID("NI").Value;
											// The serial number is the SH value followed directly
											// by the SL value, with no separator.
											this.XBee_RadioSN	= string.Format("{0}{1}", this.m_setRead[m_nDeviceType].GetID("SH").Value, this.m_setRead[m_nDeviceType].GetID("SL").Value);

											this.EncryptionEnabled	= String.Compare(this.m_setRead[m_nDeviceType].GetID("EE").Value, "1", true) == 0;

											// The read values are parsed with Convert.ToInt16, so
											// text that is not a decimal number throws here,
											// inside the protocol event.
											this.BaudRate					= (BaudRates)Convert.ToInt16(this.m_setRead[m_nDeviceType].GetID(ID_BAUD).Value);
											Parity				= (Parity)Convert.ToInt16(this.m_setRead[m_nDeviceType].GetID("NB").Value);
											StopBits			= (StopBits)Convert.ToInt16(this.m_setRead[m_nDeviceType].GetID("SB").Value);
											break;

										case DigiDeviceType.XTend:
											this.BaudRate               = (BaudRates)Convert.ToInt16(m_setRead[m_nDeviceType].GetID(ID_BAUD).Value);
											// The DT value is cast straight to a ParameterSets
											// value, so the bay number relies on the enum's
											// numbering.
											this.XTend_BayNumber    = (ParameterSets)Convert.ToInt16(m_setRead[m_nDeviceType].GetID("DT").Value);
											// XTend encryption is reported as on only when the KY
											// value reads back as exactly "1", compared without
											// regard to case.
											this.EncryptionEnabled      = String.Compare(m_setRead[m_nDeviceType].GetID("KY").Value, "1", true) == 0;
											break;
									}
									break;

								case AtCmdLlcType.Tcp:
									switch (this.m_deviceType)
									{
										case DigiDeviceType.XBee:
											this.XBee_NetworkID			= m_setRead[m_nDeviceType].GetID("ID").Value;
											this.XBee_RadioName			= m_setRead[m_nDeviceType].GetID("NI").Value;
											this.XBee_RadioSN			= string.Format("{0}{1}", m_setRead[m_nDeviceType].GetID("SH").Value, m_setRead[m_nDeviceType].GetID("SL").Value);
											// Over TCP, the base serial number is built from the
											// same SH and SL values as the radio serial number.
											this.XBee_BaseSN			= string.Format("{0}{1}", m_setRead[m_nDeviceType].GetID("SH").Value, m_setRead[m_nDeviceType].GetID("SL").Value);
											this.EncryptionEnabled      = String.Compare(m_setRead[m_nDeviceType].GetID("EE").Value, "1", true) == 0;
											break;

										case DigiDeviceType.XTend:
											this.XTend_BayNumber        = (ParameterSets)Convert.ToInt16(m_setRead[m_nDeviceType].GetID("DT").Value);
											this.EncryptionEnabled      = String.Compare(m_setRead[m_nDeviceType].GetID("KY").Value, "1", true) == 0;
											break;
									}
									break;
							}

							// Runs after the fields above, so SettingsSel reflects the same
							// read-back values.
							FindSettingsMatch();
							break;

						case OperationStates.Write:
						case OperationStates.Test1:
						case OperationStates.ReadNetSettings:
						case OperationStates.WriteNetSettings:
						case OperationStates.Verify:
							break;
					}
					// The completion event fires before StopComs. Inside the handler the state is
					// still Complete, so a new Begin call made there returns false.
					GenCompletionEvent(this.m_nOperation, OperationResults.Successful, 0);
					StopComs();
					break;

				case SequencerStates.Failed:
					// The failure detail is in LastError. The error code passed here is always 0.
					GenCompletionEvent(this.m_nOperation, OperationResults.Failed, 0);
					StopComs();
					break;

				case SequencerStates.RestoreDefaults:
					break;
			}
		}




		///-------------------------------------------------------------------------------------------------
		/// <summary>   Searches for the first settings match. </summary>
		private void FindSettingsMatch()
		{
            switch (this.m_deviceType)
            {
                case DigiDeviceType.XBee:
                    // The default preset is checked before the bays. A read that matches both is
                    // reported as the default.
                    if (this.m_setRead[m_nDeviceType].IsEqualTo(this.m_setDefault[m_nDeviceType]))
                    {
                        SettingsSel = ParameterSets.XBeeDefault;
                    }
					else
					{
						for (int c = 0; c < MAX_BAYS; c++)
						{
							if (this.m_setRead[m_nDeviceType].IsEqualTo(this.m_setBays[m_nDeviceType][c]))
							{
								// For XBee, the match is reported as XBeeNetwork1 plus the slot
								// index, the preset BeginWrite takes for it.
								SettingsSel = ParameterSets.XBeeNetwork1 + c;
								// The first matching bay wins, and the search returns without
								// checking later bays.
								return;
							}
						}
						SettingsSel = ParameterSets.XBeeCustom;
					}
					break;

				case DigiDeviceType.XTend:
					if (this.m_setRead[m_nDeviceType].IsEqualTo(this.m_setDefault[m_nDeviceType]))
					{
						SettingsSel = ParameterSets.Default;
					}
					else
					{
						for (int c = 0; c < MAX_BAYS; c++)
						{
							if (this.m_setRead[m_nDeviceType].IsEqualTo(this.m_setBays[m_nDeviceType][c]))
							{
								// The XTend bay value is rebuilt as Bay1 plus the slot index,
								// which mirrors the index rule used in BeginWrite.
								SettingsSel = ParameterSets.Bay1 + c;
								return;
							}
						}
						SettingsSel = ParameterSets.Custom;
					}
					break;
			}
		}



		///-------------------------------------------------------------------------------------------------
		/// <summary>   Generate completion event. </summary>
		///
		/// <param name="nOp">          The op. </param>
		/// <param name="nResult">      The result. </param>
		/// <param name="nErrorCode">   The error code. </param>
		private void GenCompletionEvent(OperationStates nOp, OperationResults nResult, uint nErrorCode)
		{
			// When no listener is attached, the result is dropped and only LastError remains.
			if (this.OnOperationComplete != null)
				this.OnOperationComplete(this, new OpEventArgs(nOp, nResult, nErrorCode));
		}

		#endregion
	}
}
