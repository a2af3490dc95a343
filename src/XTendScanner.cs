/*
 * Finds devices on the local network over UDP and reads, writes or reassigns their IP settings.
 * Each public Start method runs only while the scanner is idle: it records the operation, opens a
 * fresh socket bound to the chosen adapter, sends its query packets and, except for IP assignment,
 * arms a one-shot timer. Each received datagram is fed byte by byte into a state machine that
 * assembles a frame and picks a handler from the frame's first two bytes. The handler either
 * records a device in a list or ends the operation with a final event. If no final answer arrives,
 * the timer closes the socket, returns to idle and raises a completed or timed-out event on a
 * background thread.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using System.Text;

using Timer = System.Timers.Timer;

using System.Drawing;

using LorriRel.Shared;

namespace LorriRel
{
    /// <summary>
    /// One instance runs one operation at a time. Device lists, the found address and the read
    /// settings stay in fields after the operation ends, so the caller can read them once the event
    /// arrives.
    /// </summary>
    public class XTendScanner
    {
        /// <summary>
        /// Four-byte query that scan and MAC search broadcast to port 30718. Its function code is
        /// in the last byte.
        /// </summary>
        private static readonly byte[] cmdScan = { 0x00, 0x00, 0x00, 0xF6 };
        /// <summary>
        /// StartRead sends this unicast to port 30718 for units not found in the X2D list. The
        /// answer with function code 249 carries the 120-byte setup record that m_ReceiveSettings
        /// reads.
        /// </summary>
        private static readonly byte[] cmdRead = { 0x00, 0x00, 0x00, 0xF8 };
        /// <summary>
        /// A static initializer can read yaskawaCmdScan although it is declared further down,
        /// because a const is fixed at compile time and has no initialization order.
        /// </summary>
        private static readonly byte[] yCmdScan = Encoding.ASCII.GetBytes(yaskawaCmdScan);
        /// <summary>
        /// Fourteen-byte query sent to port 2362. Scan and MAC search broadcast it and StartRead
        /// sends it unicast, and all three send the same bytes.
        /// </summary>
        private static readonly byte[] x2dScan = { (byte)'D',(byte)'I',(byte)'G',(byte)'I',
                                                   0x00,0x01,
                                                   0x00,0x06,
                                                   0xFF,0xFF,0xFF,0xFF,0xFF,0xFF };
        /// <summary>
        /// StartAssignIp copies this template and overwrites bytes 14–15 and 16–19. Bytes 12–13
        /// stay zero, so the frame is 20 bytes in all.
        /// </summary>
        private static readonly byte[] cmdSetIp = {0x00,0x00,0x00,               //Reserved
                                                   0xFC,                         //Function code (252=f)
                                                   (byte)'I',(byte)'P',
                                                   (byte)'-',
                                                   (byte)'S',(byte)'E',(byte)'T',(byte)'U',(byte)'P',
                                                   0x00,0x00,                    //MAC (Unused)
                                                   0x00,0x00,
                                                   0x00,0x00,                    //IP (Set to 0.0.0.0)
                                                   0x00,0x00};

        /// <summary>
        /// Every query except the text query and the x2dScan packet goes to this port, including
        /// the IP-SETUP broadcast.
        /// </summary>
        private const int SCAN_PORT = 30718;  //According to documentation, UDP ports 30718 and 30719 are primarily for Xtend
        /// <summary>
        /// Local port for scan, MAC search and IP assignment. If another socket already holds this
        /// port, Bind throws and the Start method returns false.
        /// </summary>
        private const int BIND_PORT = 30719;
        /// <summary>
        /// Each discovery packet is sent this many times per start, so with 1 each loop body runs
        /// once.
        /// </summary>
        private const int BROADCAST_SENDS = 1;
        /// <summary>
        /// Size of the datagram buffer and the frame buffer. A Digi length field larger than this
        /// makes the receiver drop the frame.
        /// </summary>
        private const int BUFFER_SIZE = 1024;

        /// <summary>
        /// Length of the reply window armed by every start except IP assignment. As a ushort it
        /// can't exceed 65535 ms.
        /// </summary>
        private const ushort SCAN_TIME = 2500; //The number of millis before the search times out
        private const ushort WAIT_TIME = 2500; //The number of millis to wait for packet to be sent

        /// <summary>
        /// Second byte of a frame, after a leading 0x00, that selects the 28-byte version answer
        /// handled by m_ReceiveQueryAnswer.
        /// </summary>
        private const byte FUNC_ANSWER_TO_VERSION_QUERY = 247;  //For the XTend Answer
        private const byte FUNC_ANSWER_TO_CONFIG_QUERY = 249;
        private const byte FUNC_ANSWER_TO_SET_CONFIG = 251;     //Confirms the setting in the modem
        private const byte FUNC_SET_CONFIG = 253;               //The command to send to the modem

        private const byte FUNC_DIGI_X2D_RESPONSE = 0x44;
        private const byte FUNC_DIGI_X2D_RESPONSE2 = 0x49;
        private const byte FUNC_DIGI_X2D_RESPONSE3 = 0x48;
        private const byte FUNC_DIGI_X2D_RESPONSE4 = 0x49;

        private const byte FUNC_YASKAWA_RESPONSE = 0x53;        //For the Yaskawa Option Card
        private const byte FUNC_YASKAWA_RESPONSE2 = 0x6F;

        /// <summary>
        /// Frame lengths count every stored byte, the two leading bytes included, so a version
        /// answer carries 26 bytes after its header.
        /// </summary>
        private const byte RXDATACOUNT_VERSION_QUERY = 28;      //Self-explanatory
        /// <summary>
        /// 122 is the two header bytes plus the 120 bytes given to the setup record.
        /// </summary>
        private const byte RXDATACOUNT_CONFIG_QUERY = 122;
        private const byte RXDATACOUNT_SET_CONFIG = 122;
        /// <summary>
        /// Fixed length of the frame collected in the ReceivingYaskawaOptionCard state.
        /// m_ReceiveYEAQueryAnswer reads offsets up to 214, inside this length.
        /// </summary>
        private const ushort RXDATACOUNT_YASKAWA_QUERY = 246;
        /// <summary>
        /// Only a starting value. Once 8 bytes are stored, the length field inside the frame
        /// replaces it.
        /// </summary>
        private const byte RXDATACOUNT_DIGI_X2D_QUERY = 156;
        private const byte RXDATACOUNT_DIGI_X2D_XTEND_QUERY = 148;
        private const byte RXDATACOUNT_DIGI_X2D_XBEE_QUERY = 141;
        /// <summary>
        /// After this many bytes the two-byte length at indices 6 and 7 is complete, so the
        /// receiver reads it at exactly this count.
        /// </summary>
        private const byte RXDATACOUNT_DIGI_X2D_BYTECOUNT = 8;   // This number seems to be the same in all replies from Digi X2D modems

        /// <summary>
        /// The frame length is big-endian. For example, 0x00 at index 6 and 0x94 at index 7 give
        /// 148, counted from index 0.
        /// </summary>
        private const byte DIGI_X2D_RESP_IDX_BYTE_CNT_HI = 6;
        private const byte DIGI_X2D_RESP_IDX_BYTE_CNT_LO = 7;

        /// <summary>
        /// Start of the six MAC bytes in a Digi reply, the same offset both Digi handlers read.
        /// </summary>
        private const byte RXDATA_DIGI_X2D_QUERY_IDX_MAC_1 = 10;

        private const ushort YASKAWA_UDP_PORT = 6160;
        private const ushort DIGI_X2_UDP_PORT = 2362;

        private const string yaskawaCmdScan = "Yaskawa Network Scan";

        /// <summary>
        /// Byte offsets inside cmdSetIp where StartAssignIp writes the two MAC bytes and the four
        /// IP bytes.
        /// </summary>
        private const byte INDEX_MAC = 14;
        private const byte INDEX_IP = 16;

        /// <summary>
        /// The current operation. Any value other than Idle makes every Start method return false
        /// and lets the receive callback process data.
        /// </summary>
        public enum ScannerOp : int
        {
            Idle = 0,
            Scanning,
            AssigningIp,
            ReadingIp,
            FindingMac,
            ReadingSettings,
            WritingSettings,
        }

        /// <summary>
        /// Raised once per operation with its outcome. It runs on a timer or socket callback
        /// thread, never the UI thread.
        /// </summary>
        public event ScannerEventHandler OnEvent;

        /// <summary>
        /// Null before the first MAC search, empty while a search runs, and set to the matching
        /// device's address when FindMacCompleted is raised.
        /// </summary>
        public string FindResult => m_sIpFind;
        public string SearchMACAddress => m_sMacFind;
        /// <summary>
        /// Filled during a scan by the X2D handler only. StartRead searches this list to decide
        /// which query to send.
        /// </summary>
        public List<IDevice> DigiDevices => m_iDevices;
        /// <summary>
        /// Set by a settings read, from the setup record for config answers or from the reply
        /// fields for X2D answers.
        /// </summary>
        public string NetIpAddress => m_sNetIpAddress;
        public string NetMask => m_sNetMask;
        /// <summary>
        /// Also overwritten by every X2D reply handled, in any operation, with the gateway the
        /// device reports.
        /// </summary>
        public string GatewayAddress => m_sDefaultGateway;
        /// <summary>
        /// Address of the adapter to bind to. It is parsed each time a socket opens, so bad text
        /// makes that Start method return false.
        /// </summary>
        public string LocalHostIpAddress { get => m_sLocalHostIP; set => m_sLocalHostIP = value; }
        /// <summary>
        /// When true, each version answer handled during a scan makes sure a demo entry is in the
        /// Ethernet list. When false, each such answer removes the entry's key.
        /// </summary>
        public bool ShowOnlineDemo { get => m_bShowOnlineDemo; set => m_bShowOnlineDemo = value; }

        /// <summary>
        /// Rows for version answers, option-card answers and TSW answers. FillScanGrid shows them
        /// before the X2D rows.
        /// </summary>
        private List<EthernetDevice> m_Devices;
        /// <summary>
        /// Rows built by DeviceFactory for X2D answers. StartRead searches this list.
        /// </summary>
        private List<IDevice> m_iDevices;
        /// <summary>
        /// Keyed by MAC text, plus the demo key. Only a key's presence is checked, and it stops the
        /// same device from being added twice in one scan.
        /// </summary>
        private Dictionary<string, int> m_Dict;

        /// <summary>
        /// Replaced by every start. It is closed by the timer, by m_EndOperation or by the receive
        /// callback.
        /// </summary>
        private Socket m_sockBroadcast;

        private IPEndPoint m_localhost;
        private IPEndPoint m_remotehost;
        private IPEndPoint m_sender;
        /// <summary>
        /// Passed by ref to every receive. EndReceiveFrom overwrites it with the sender of the
        /// latest datagram, which m_BindActiveHost then splits.
        /// </summary>
        private EndPoint m_HostEp;

        /// <summary>
        /// Raw datagram bytes. m_arrPdu holds the frame being assembled, which can span more than
        /// one datagram.
        /// </summary>
        private byte[] m_rxBuffer;
        private Timer m_tmrScan;

        private byte[] m_arrPdu;
        /// <summary>
        /// m_nPduCount is the number of bytes stored so far. m_nDataCount is the total the current
        /// frame needs before its handler runs.
        /// </summary>
        private ushort m_nPduCount;
        private ushort m_nDataCount;

        /// <summary>
        /// Chooses which handler runs when a frame is complete. It is set when the second byte is
        /// read.
        /// </summary>
        private CoboxAnswers m_nActiveAnswer;
        private string m_sActiveHost;
        private string m_sActiveHostPort;
        /// <summary>
        /// Kept between datagrams and between operations, so a frame cut short continues with
        /// whatever bytes arrive next.
        /// </summary>
        private CoboxRxStates m_RxState;
        private ScannerOp m_nOp;

        private string m_sMacFind;
        private string m_sIpFind;

        private string m_sNetIpAddress;
        private string m_sNetMask;
        private string m_sLocalHostIP;

        private bool m_bShowOnlineDemo;

        private string m_sDefaultGateway;

        /// <summary>
        /// Filled by a config read and reused by StartWrite. A write therefore sends the last
        /// record read, with only the address, mask and gateway replaced, or a freshly constructed
        /// record if no read has happened.
        /// </summary>
        private LantronixSetupRecord0 m_Settings;

        private DigiDeviceType m_nDigiDeviceType;


        /// <summary>
        /// No socket is opened here, because each Start method opens its own. The adapter text is
        /// only stored and is first parsed when a socket is set up.
        /// </summary>
        public XTendScanner(string _adapterToConnectWith)
        {
            m_rxBuffer = new byte[BUFFER_SIZE];
            m_arrPdu = new byte[BUFFER_SIZE];
            m_Settings = new LantronixSetupRecord0();

            m_tmrScan = new Timer();

            m_tmrScan.Elapsed += m_tmrScan_Elapsed;
            m_tmrScan.Enabled = false;
            // One-shot: each arming fires the handler at most once, and the handler does not
            // re-arm it.
            m_tmrScan.AutoReset = false;

            // Any:0 is only a starting value for the ref endpoint that each receive overwrites.
            m_sender = new IPEndPoint(IPAddress.Any, 0);
            m_HostEp = m_sender;

            m_nActiveAnswer = CoboxAnswers.None;

            m_Devices = new List<EthernetDevice>();
            m_iDevices = new List<IDevice>();
            m_Dict = new Dictionary<string, int>();

            m_RxState = CoboxRxStates.Idle;
            m_nOp = ScannerOp.Idle;

            //Set local host IP address
            this.m_sLocalHostIP = _adapterToConnectWith;

            this.m_bShowOnlineDemo = false;
        }

        public bool ScanIsActive
        {
            // True from a successful start until the final event, the timer or a failed send sets
            // Idle again.
            get { return (m_nOp != ScannerOp.Idle); }
        }

        /// <summary>
        /// True means the scan was started and ends with ScanCompleted. A socket error is written
        /// to the console and ends the scan at once: false is returned and no event follows.
        /// </summary>
        public bool StartScan()
        {
            if (m_nOp != ScannerOp.Idle)
                return false;

            // Dropping the previous results here also empties the X2D list that StartRead
            // consults, until replies refill it.
            m_Devices.Clear();
            m_iDevices.Clear();
            m_Dict.Clear();

            // Set before the socket opens, because the receive callback ignores any datagram that
            // arrives while the scanner is Idle.
            m_nOp = ScannerOp.Scanning;

            try
            {
                m_InitUdpSock();

                // Yaskawa cards answer the ASCII text on UDP 6160, Digi modems answer the "DIGI"
                // packet on UDP 2362 and Ethernet modems the version query on UDP 30718. All go
                // out on the same socket, so all replies come back to port 30719.
                for (short i = 0; i < BROADCAST_SENDS; i++)
                    m_sockBroadcast.SendTo(yCmdScan, new IPEndPoint(IPAddress.Broadcast, YASKAWA_UDP_PORT));

                for (short i = 0; i < BROADCAST_SENDS; i++)
                    m_sockBroadcast.SendTo(x2dScan, new IPEndPoint(IPAddress.Broadcast, DIGI_X2_UDP_PORT));

                for (short i = 0; i < BROADCAST_SENDS; i++)
                    m_sockBroadcast.SendTo(cmdScan, m_remotehost);

                // Starts the 2500 ms window. ScanCompleted is raised only from the timer handler,
                // so every reply in the window is gathered.
                m_TimerStart(m_tmrScan, SCAN_TIME);
            }
            catch (Exception e)
            {
                Console.WriteLine("Something happened unexpectedly!!!! Restart!!!");
                Console.WriteLine(e.ToString());
                // Sets Idle, stops the timer and closes any socket already opened, without raising
                // an event.
                m_EndOperation();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends the same three broadcasts as a scan but does not clear the lists. It ends with
        /// FindMacCompleted on the first handled reply whose MAC matches, or with FindMacTimedout
        /// after the window.
        /// </summary>
        public bool StartFindMac(string sMac)
        {
            if (m_nOp != ScannerOp.Idle)
                return false;

            m_nOp = ScannerOp.FindingMac;

            // Handlers format MACs as hex pairs joined by colons, and the comparison ignores case.
            // So " 00:20:4a:12:34:56 " matches after trimming, while a dash-separated value never
            // does.
            m_sMacFind = sMac.ToUpper().Trim();
            // Cleared so that FindResult reads empty until a match sets it.
            m_sIpFind = "";

            try
            {
                m_InitUdpSock();

                for (short i = 0; i < BROADCAST_SENDS; i++)
                    m_sockBroadcast.SendTo(yCmdScan, new IPEndPoint(IPAddress.Broadcast, YASKAWA_UDP_PORT));

                for (short i = 0; i < BROADCAST_SENDS; i++)
                    m_sockBroadcast.SendTo(x2dScan, new IPEndPoint(IPAddress.Broadcast, DIGI_X2_UDP_PORT));

                for (short i = 0; i < BROADCAST_SENDS; i++)
                    m_sockBroadcast.SendTo(cmdScan, m_remotehost);

                m_TimerStart(m_tmrScan, SCAN_TIME);
            }
            catch (Exception e)
            {
                Console.WriteLine("Opps something went wrong trying to get the MAC address!");
                Console.WriteLine(e.ToString());
                m_EndOperation();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false without changing any state when the scanner is busy or when either text
        /// fails to parse.
        /// </summary>
        public bool StartAssignIp(string sMac, string sIp)
        {
            if (m_nOp != ScannerOp.Idle)
                return false;

            byte[] pBuffer;
            byte[] macAddress = new byte[6];
            byte[] ipAddress = new byte[4];

            if (!NetParser.ParseMacAddress(sMac, macAddress))
                return false;

            if (!NetParser.ParseIpAddress(sIp, ipAddress))
                return false;

            // The 20-byte frame is the 12-byte "IP-SETUP" header plus 2 MAC bytes and 4 IP bytes.
            pBuffer = new byte[cmdSetIp.Length];
            cmdSetIp.CopyTo(pBuffer, 0);

            // Only bytes 4 and 5 of the parsed MAC go into the frame. For a MAC ending 0x34 0x56,
            // offset 14 gets 0x34 and offset 15 gets 0x56.
            pBuffer[INDEX_MAC + 0] = macAddress[4];
            pBuffer[INDEX_MAC + 1] = macAddress[5];

            // The four parsed IP bytes are copied in order. If they are C0 A8 01 32, offsets 16 to
            // 19 hold 192.168.1.50.
            pBuffer[INDEX_IP + 0] = ipAddress[0];
            pBuffer[INDEX_IP + 1] = ipAddress[1];
            pBuffer[INDEX_IP + 2] = ipAddress[2];
            pBuffer[INDEX_IP + 3] = ipAddress[3];

            // Set only after both parses succeed, so a rejected call leaves the scanner Idle.
            m_nOp = ScannerOp.AssigningIp;

            try
            {
                m_InitUdpSock();
                // No reply to IP-SETUP is parsed, so the operation ends with IPSetCompleted once
                // the frame has been sent.
                m_sockBroadcast.SendTo(pBuffer, new IPEndPoint(IPAddress.Broadcast, SCAN_PORT));
                // The timer is never armed on this path, and the final event stops it and closes
                // the socket right after the single send.
                m_GenerateFinalEvent(ScannerEvent.IPSetCompleted);
            }
            catch (Exception e)
            {
                Console.WriteLine("Opps something went wrong trying to set the IP Address!");
                Console.WriteLine(e.ToString());
                m_EndOperation();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Picks the query by whether the last scan's X2D list holds sIP. Before any scan that list
        /// is empty, so the config query is sent.
        /// </summary>
        public bool StartRead(string sIP)
        {
            if (m_nOp != ScannerOp.Idle)
                return false;

            m_nOp = ScannerOp.ReadingSettings;

            try
            {

                // Binds to port 30720 instead of 30719, with no broadcast option, and aims
                // m_remotehost at sIP on port 30718.
                m_InitUdpSock(sIP);

                // Matches the text of each device's IPAddress exactly against sIP.
                IDevice deviceDigiX2D = DigiDevices.Find(dev => dev.IPAddress.ToString() == sIP);

                if (deviceDigiX2D != null) // This is a Digi X2D device
                {
                    // The Digi reply is parsed by the same discovery handler. With m_nOp as
                    // ReadingSettings, that handler takes the addresses it reports and ends the read.
                    int txCnt = m_sockBroadcast.SendTo(x2dScan, new IPEndPoint(IPAddress.Parse(sIP), DIGI_X2_UDP_PORT));

                    m_TimerStart(m_tmrScan, SCAN_TIME);

                    Console.WriteLine();
                    Console.Write("Tx: ");

                    for (int i = 0; i < x2dScan.Length; i++)
                        Console.Write("{0:X2} ", x2dScan[i]);

                    Console.WriteLine("Bytes Written = {0}", txCnt);
                    Console.WriteLine();

                } // END of IF - this IS a Digi X2D device
                else  // This is NOT a Digi X2D device (We assume that all non-X2D devices are X12-2531 modems)
                {

                    // The config answer is 0x00, then 249, then 120 bytes. m_ReceiveSettings
                    // parses it and raises ReadSettingsCompleted.
                    int txCnt = m_sockBroadcast.SendTo(cmdRead, m_remotehost);

                    m_TimerStart(m_tmrScan, SCAN_TIME);

                    Console.WriteLine();
                    Console.Write("Tx: ");

                    for (int i = 0; i < cmdRead.Length; i++)
                        Console.Write("{0:X2} ", cmdRead[i]);

                    Console.WriteLine("Bytes Written = {0}", txCnt);
                    Console.WriteLine();

                } // END of ELSE - this is NOT a Digi X2D device

            }
            catch (Exception e)
            {
                Console.WriteLine("Opps something went wrong trying to read the settings!");
                Console.WriteLine(e.ToString());
                m_EndOperation();
                return false;
            }

            return true;
        }

        /// <summary>
        /// sIP is where the frame is sent, and the three sDest values replace the record's address
        /// fields. It succeeds when a reply with function code 251 arrives, which raises
        /// WriteSettingsCompleted; otherwise WriteSettingsTimedout follows the window.
        /// </summary>
        public bool StartWrite(string sIP, string sDestIp, string sDestMask, string sDestGateway, string aIP)
        {
            if (m_nOp != ScannerOp.Idle)
                return false;

            m_nOp = ScannerOp.WritingSettings;

            // The frame is 4 header bytes plus the serialized setup record, 124 bytes in all.
            byte[] pBuffer = new byte[124];
            pBuffer[0] = 0x00;
            pBuffer[1] = 0x00;
            pBuffer[2] = 0x00;
            pBuffer[3] = FUNC_SET_CONFIG;

            m_Settings.IpAddress = sDestIp;
            m_Settings.SubnetMask = sDestMask;
            m_Settings.Gateway = sDestGateway;

            // The record bytes start at offset 4, right after the function code.
            m_Settings.GetData(pBuffer, 4);

            try
            {
                m_InitUdpSock(sIP);

                int txCnt = m_sockBroadcast.SendTo(pBuffer, m_remotehost);

                m_TimerStart(m_tmrScan, SCAN_TIME);

                Console.WriteLine();
                Console.Write("Tx: ");

                for (int i = 0; i < pBuffer.Length; i++)
                    Console.Write("{0:X2} ", pBuffer[i]);

                Console.WriteLine("Bytes Written = {0}", txCnt);
                Console.WriteLine();
            }
            catch (Exception e)
            {
                Console.WriteLine("Something went wrong trying to write settings!");
                Console.WriteLine(e.ToString());
                m_EndOperation();
                return false;
            }

            return true;
        }

        private void m_InitUdpSock()
        {
            m_sockBroadcast = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            m_sockBroadcast.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);
            // A bad adapter text makes Parse throw FormatException, which the calling Start method
            // turns into false.
            m_localhost = new IPEndPoint(IPAddress.Parse(m_sLocalHostIP), BIND_PORT);
            m_remotehost = new IPEndPoint(IPAddress.Broadcast, SCAN_PORT);

            m_sockBroadcast.Bind(m_localhost);

            // The socket is passed as state so that the callback ends the receive on the socket it
            // started on, even after m_sockBroadcast is replaced.
            m_sockBroadcast.BeginReceiveFrom(
                    m_rxBuffer, 0, m_rxBuffer.Length,
                    SocketFlags.None, ref m_HostEp,
                    new AsyncCallback(ReceiveBroadcastData),
                    m_sockBroadcast
                    );
        }

        /// <summary>
        /// Unicast variant used by read and write. It has no broadcast option, a fixed local port
        /// of 30720 and a remote endpoint of the target's port 30718.
        /// </summary>
        private void m_InitUdpSock(string sIp)
        {
            m_sockBroadcast = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            m_localhost = new IPEndPoint(IPAddress.Parse(m_sLocalHostIP), 30720);
            m_remotehost = new IPEndPoint(IPAddress.Parse(sIp), SCAN_PORT);

            m_sockBroadcast.Bind(m_localhost);

            m_sockBroadcast.BeginReceiveFrom(
                    m_rxBuffer, 0, m_rxBuffer.Length,
                    SocketFlags.None, ref m_HostEp,
                    new AsyncCallback(ReceiveBroadcastData),
                    m_sockBroadcast
                    );
        }

        /// <summary>
        /// Rebuilds the grid from both lists, Ethernet rows first, then sorts by the address
        /// column. The grid needs at least nine columns; with fewer the indexer throws, and the
        /// catch logs the error and keeps the rows added so far.
        /// </summary>
        public void FillScanGrid(ref DataGridView pGrid)
        {
            try
            {
                var pRows = pGrid.Rows;
                if (pRows != null)
                {
                    pRows.Clear();

                    for (int i = 0; i < m_Devices.Count; i++)
                    {
                        int nIndex = pRows.Add();
                        // On Ethernet rows, columns 0 and 8 both show DeviceType. Digi rows put
                        // ModemType in column 0 and DeviceType in column 8.
                        pRows[nIndex].Cells[0].Value = m_Devices[i].DeviceType;
                        pRows[nIndex].Cells[1].Value = m_Devices[i].Description;
                        pRows[nIndex].Cells[2].Value = m_Devices[i].Version;
                        pRows[nIndex].Cells[3].Value = m_Devices[i].IPAddress;
                        pRows[nIndex].Cells[4].Value = m_Devices[i].SubnetMask;
                        pRows[nIndex].Cells[5].Value = m_Devices[i].Gateway;
                        pRows[nIndex].Cells[6].Value = m_Devices[i].MACAddress;
                        pRows[nIndex].Cells[7].Value = m_Devices[i].IsLocal;
                        pRows[nIndex].Cells[8].Value = m_Devices[i].DeviceType;
                        // IsLocal is compared as text, so only the exact string "Yes" colours the
                        // cell green; anything else is red.
                        if (m_Devices[i].IsLocal == "Yes")
                            pRows[nIndex].Cells[7].Style.ForeColor = Color.Green;
                        else
                            pRows[nIndex].Cells[7].Style.ForeColor = Color.Red;
                    }
                    for (int i = 0; i < m_iDevices.Count; i++)
                    {
                        int nIndex = pRows.Add();
                        pRows[nIndex].Cells[0].Value = m_iDevices[i].ModemType;
                        pRows[nIndex].Cells[1].Value = m_iDevices[i].Description;
                        pRows[nIndex].Cells[2].Value = m_iDevices[i].Version;
                        pRows[nIndex].Cells[3].Value = m_iDevices[i].IPAddress.ToString();
                        pRows[nIndex].Cells[4].Value = m_iDevices[i].SubnetMask;
                        pRows[nIndex].Cells[5].Value = m_iDevices[i].Gateway;
                        pRows[nIndex].Cells[6].Value = m_iDevices[i].MACAddress;
                        pRows[nIndex].Cells[7].Value = m_iDevices[i].IsLocal;
                        pRows[nIndex].Cells[8].Value = m_iDevices[i].DeviceType;
                        if (m_iDevices[i].IsLocal == "Yes")
                            pRows[nIndex].Cells[7].Style.ForeColor = Color.Green;
                        else
                            pRows[nIndex].Cells[7].Style.ForeColor = Color.Red;
                    }
                }

                pGrid.Sort(pGrid.Columns[3], System.ComponentModel.ListSortDirection.Ascending);
                pGrid.ClearSelection();
            }
            catch (Exception e)
            {
                Console.WriteLine("Opps, something went wrong while filling the scan grid. (FillScanGrid(ref DataGridView pGrid))");
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Completion of one posted receive. If the operation has already ended, for instance
        /// because the timer or m_EndOperation closed the socket, it returns without ending the
        /// receive. Otherwise it feeds every byte to the state machine, which may end the
        /// operation, and then posts another receive or closes the socket.
        /// </summary>
        private void ReceiveBroadcastData(IAsyncResult iar)
        {
            int rxCnt;

            Socket pSock = (Socket)iar.AsyncState;

            if (m_nOp == ScannerOp.Idle)
                return;

            try
            {
                int available = pSock.Available;

                Console.WriteLine("Received Data Available 1: {0}", available);

                // Overwrites m_HostEp with this datagram's sender, which m_BindActiveHost reads
                // next.
                rxCnt = pSock.EndReceiveFrom(iar, ref m_HostEp);

                Console.WriteLine("Received Data Count: {0}", rxCnt);

                if (rxCnt > 0)
                {
                    // Handlers that need the device address read m_sActiveHost, which is set here
                    // from the latest datagram only.
                    m_BindActiveHost(m_HostEp.ToString());

                    for (int i = 0; i < rxCnt; i++)
                    {
                        // Bytes go through one at a time, so one datagram can finish a frame and
                        // start the next one.
                        m_LinkBody(CoboxPhyEvent.SockRxData, m_rxBuffer[i]);
                    }

                    // Another receive is posted while the operation runs, so replies that arrive
                    // later in the scan window are read too. Once it has ended the socket is closed.
                    available = pSock.Available;

                    Console.WriteLine("Received Data Available 2: {0}", available);

                    // Checked again because a handler above may have raised a final event and set
                    // Idle.
                    if (m_nOp != ScannerOp.Idle)
                    {
                        m_sockBroadcast.BeginReceiveFrom(
                                m_rxBuffer, 0, m_rxBuffer.Length,
                                SocketFlags.None, ref m_HostEp,
                                new AsyncCallback(ReceiveBroadcastData),
                                m_sockBroadcast
                                );
                    }
                    else
                    {
                        // Both sockets are closed and the field is cleared, so the timer's later
                        // Close finds null.
                        pSock.Close();

                        if (m_sockBroadcast != null)
                        {
                            m_sockBroadcast.Close();
                            m_sockBroadcast = null;
                        }
                    }
                }
                else
                {
                    // A zero-byte datagram stops receiving for this operation. The timer still
                    // runs and later raises its timeout or completion event.
                    pSock.Close();

                    if (m_sockBroadcast != null)
                    {
                        m_sockBroadcast.Close();
                        m_sockBroadcast = null;
                    }
                }
            }
            catch (ObjectDisposedException e)
            {
                // Happens when the socket was closed between the Idle check and EndReceiveFrom. No
                // new receive is posted.
                Console.WriteLine("ReceiveBroadcastData: ObjectDisposedException: {0}", e.Message);
            }
            catch (SocketException e)
            {
                // A socket error also stops receiving, since no new receive is posted, and the
                // timer still ends the operation.
                Console.WriteLine("ReceiveBroadcastData: SocketException: {0}", e.Message);
                Console.WriteLine("SocketException.ErrorCode: {0}", e.ErrorCode);
                Console.WriteLine("SocketException.SocketErrorCode: {0}", e.SocketErrorCode);
                Console.WriteLine("SocketException.NativeErrorCode: {0}", e.NativeErrorCode);

                if (e.Data.Count > 0)
                {
                    Console.WriteLine("SocketException.Data:");
                    foreach (System.Collections.DictionaryEntry d in e.Data)
                        Console.WriteLine("    Key: {0,-20}      Value: {1}", "'" + d.Key.ToString() + "'", d.Value);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Opps, something went wrong while receiving broadcast data!");
                Console.WriteLine("ReceiveBroadcastData: Exception: {0}", e.Message);
            }
        }

        private void m_BindActiveHost(string sEndPoint)
        {
            int nIndex = sEndPoint.LastIndexOf(':');
            if (nIndex > 0)
            {
                m_sActiveHost = sEndPoint.Substring(0, nIndex);
                m_sActiveHostPort = sEndPoint.Substring(nIndex + 1);
            }
            else
            {
                m_sActiveHost = sEndPoint;
                m_sActiveHostPort = "";
            }
        }

        /// <summary>
        /// Only SockRxData reaches the state machine. The receive callback sends nothing else.
        /// </summary>
        private void m_LinkBody(CoboxPhyEvent nEvent, byte ucChar)
        {
            switch (nEvent)
            {
                case CoboxPhyEvent.SockRxData:
                    m_Receiver(ucChar);
                    break;
                case CoboxPhyEvent.SockRxError:
                    Console.WriteLine("Socket Recieve Error!");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Takes one byte per call. A frame starts on 0x00, FUNC_YASKAWA_RESPONSE or
        /// FUNC_DIGI_X2D_RESPONSE, and the second byte picks the length and the handler. Later
        /// bytes are stored until the length is reached, when the handler runs and the state
        /// returns to Idle. Bytes that can't start a frame are dropped one by one, so stray bytes
        /// before a frame are skipped.
        /// </summary>
        private void m_Receiver(byte ucChar)
        {
            switch (m_RxState)
            {
                case CoboxRxStates.Idle:
                    switch (ucChar)
                    {
                        case 0x00:                            //XTend Response
                        case FUNC_YASKAWA_RESPONSE:           //Yaskawa Response
                        case FUNC_DIGI_X2D_RESPONSE:           //Digi X2D Response
                            // Resets the count so each frame starts at index 0. Every handler
                            // offset is counted from this first byte.
                            m_nPduCount = 0;
                            m_arrPdu[m_nPduCount++] = ucChar;
                            m_ChangeState(CoboxRxStates.RxFunctionCode);
                            break;
                        default:
                            break;
                    }
                    break;

                case CoboxRxStates.RxFunctionCode:
                    m_arrPdu[m_nPduCount++] = ucChar;
                    switch (ucChar)
                    {
                        // A second 0x00 drops back to Idle, and the following byte is tested again
                        // as a possible first byte.
                        case 0x00:
                            m_ChangeState(CoboxRxStates.Idle);
                            break;

                        case FUNC_ANSWER_TO_VERSION_QUERY: //XTend Response
                            // Length 28 means indices 0 to 27, so the MAC that
                            // m_ReceiveQueryAnswer reads at 22 to 27 is the last six bytes.
                            m_nDataCount = RXDATACOUNT_VERSION_QUERY;
                            m_ChangeState(CoboxRxStates.Receiving);
                            m_nActiveAnswer = CoboxAnswers.QueryOfVersion;
                            break;

                        case FUNC_ANSWER_TO_CONFIG_QUERY:
                            m_nDataCount = RXDATACOUNT_CONFIG_QUERY;
                            m_ChangeState(CoboxRxStates.Receiving);
                            m_nActiveAnswer = CoboxAnswers.QueryOfConfig;
                            break;

                        // Raises WriteSettingsCompleted as soon as the function code arrives,
                        // without collecting the rest of the reply.
                        case FUNC_ANSWER_TO_SET_CONFIG:
                            m_nDataCount = RXDATACOUNT_SET_CONFIG;
                            m_nActiveAnswer = CoboxAnswers.SetConfig;
                            m_GenerateFinalEvent(ScannerEvent.WriteSettingsCompleted); //When we receive back the set_config function code across the port.
                            break;

                        case FUNC_YASKAWA_RESPONSE2:
                            m_nDataCount = RXDATACOUNT_YASKAWA_QUERY;
                            m_ChangeState(CoboxRxStates.ReceivingYaskawaOptionCard);
                            m_nActiveAnswer = CoboxAnswers.QueryOfVersion;
                            break;

                        case FUNC_DIGI_X2D_RESPONSE4:
                            // 156 holds only until the eighth byte arrives and the frame's own
                            // length replaces it.
                            m_nDataCount = RXDATACOUNT_DIGI_X2D_QUERY;
                            m_ChangeState(CoboxRxStates.ReceivingDigiX2DInfo);
                            m_nActiveAnswer = CoboxAnswers.QueryOfVersion;
                            break;

                        default:
                            // An unknown second byte abandons the frame.
                            m_ChangeState(CoboxRxStates.Idle);
                            break;
                    }
                    break;

                case CoboxRxStates.Receiving:
                    m_arrPdu[m_nPduCount++] = ucChar;

                    // Handlers read m_arrPdu directly. Only indices below m_nDataCount belong to
                    // this frame; higher ones still hold older data.
                    if (m_nPduCount >= m_nDataCount)
                    {
                        switch (m_nActiveAnswer)
                        {
                            case CoboxAnswers.QueryOfVersion: //XTend Packet
                                m_ReceiveQueryAnswer();
                                break;

                            case CoboxAnswers.QueryOfConfig:
                                m_ReceiveSettings();
                                break;
                        }

                        // Returns to Idle after the handler so the next byte, in this datagram or
                        // a later one, can start a new frame.
                        m_ChangeState(CoboxRxStates.Idle);
                    }
                    break;

                // This receives for the Yaskawa Option Card
                case CoboxRxStates.ReceivingYaskawaOptionCard:
                    m_arrPdu[m_nPduCount++] = ucChar;

                    if (m_nPduCount >= m_nDataCount)
                    {
                        switch (m_nActiveAnswer)
                        {
                            case CoboxAnswers.QueryOfVersion:
                                m_ReceiveYEAQueryAnswer();
                                break;

                            default:
                                Console.WriteLine("\nError trying to retrieve Yaskawa Option Card.");
                                break;
                        }

                        m_ChangeState(CoboxRxStates.Idle);
                    }
                    break;

                case CoboxRxStates.ReceivingDigiX2DInfo:
                    m_arrPdu[m_nPduCount++] = ucChar;

                    // At exactly 8 bytes the 16-bit length at indices 6 and 7 is complete. For
                    // example, 0x00 and 0x9C give 156.
                    if (m_nPduCount == RXDATACOUNT_DIGI_X2D_BYTECOUNT)
                    {
                        ushort byteCnt = (ushort)(m_arrPdu[DIGI_X2D_RESP_IDX_BYTE_CNT_HI] << 8);
                        byteCnt |= m_arrPdu[DIGI_X2D_RESP_IDX_BYTE_CNT_LO];

                        // A length above 1024 would run past m_arrPdu, so the frame is dropped and
                        // the state returns to Idle.
                        if (byteCnt > m_arrPdu.Length)
                        {
                            Console.WriteLine("PacketByteCount {0} exceeds receive buffer size; packet discarded.", byteCnt);
                            m_ChangeState(CoboxRxStates.Idle);
                            break;
                        }

                        m_nDataCount = byteCnt;

                        Console.WriteLine("PacketByteCount: {0}", m_nDataCount);
                    }

                    // Checked in the same call as the length read, so a length of 8 or less ends
                    // the frame at once.
                    if (m_nPduCount >= m_nDataCount)
                    {
                        switch (m_nActiveAnswer)
                        {
                            case CoboxAnswers.QueryOfVersion:
                                // At first we try to receive the Query Answer as X2D, if the packet is likely from another device type 
                                // (not possible to be X2D because device name is not X2D) 
                                // we will try to receive the response based on what it may be.
                                if (m_ReceiveDigiX2DQueryAnswer() != 1)
                                {
                                    // Runs whenever the X2D handler returns 0, which covers
                                    // duplicates, MAC-search misses and non-X2D types alike. The
                                    // TSW handler checks its own type text before acting.
                                    m_ReceiveDigiTSWQueryAnswer();
                                }
                                break;

                            default:
                                Console.WriteLine("\nError trying to retrieve Digi X2D Device Info.");
                                break;
                        }

                        m_ChangeState(CoboxRxStates.Idle);
                    }
                    break;

                default:
                    m_ChangeState(CoboxRxStates.Idle);

                    Console.WriteLine();
                    Console.WriteLine("Receive state machine reset to Idle");
                    Console.WriteLine();
                    break;
            }
        }

        /// <summary>
        /// Handles the 28-byte version answer. It works out locality and mask from the PC's
        /// interfaces, reads the MAC from the last six bytes, then acts on the current operation.
        /// Replies that arrive during other operations are parsed and logged but change nothing.
        /// </summary>
        private void m_ReceiveQueryAnswer()
        {
            string sMac;
            string sVersion;
            string sType;
            string sIPAddr;
            // The defaults stand when no interface lists a gateway or when no local subnet matches
            // the sender.
            string sMask = Default.SubNet;
            string sGateway = Default.Gateway;
            byte[] ipAddr;
            byte[] netMask;
            byte[] activeHost;

            bool isLocal = false;

            Console.WriteLine("Receive Query Anaser:");

            // A device counts as local if it shares the subnet of any IPv4 address on any interface
            // that has a gateway. The mask reported is that address's mask, or the default when
            // none matches.
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                IPInterfaceProperties properties = nic.GetIPProperties();

                foreach (GatewayIPAddressInformation gateway in properties.GatewayAddresses)
                {
                    if (gateway.Address.ToString() != null)
                    {
                        // Overwritten for every gateway found, so the gateway reported is the last
                        // one enumerated across all interfaces, whichever subnet matched.
                        sGateway = gateway.Address.ToString();

                        foreach (UnicastIPAddressInformation ip in properties.UnicastAddresses)
                        {
                            if (ip.Address.AddressFamily == AddressFamily.InterNetwork && ip.IPv4Mask != null)
                            {
                                Console.WriteLine("Host: {0} (Mask: {1})", ip.Address, ip.IPv4Mask);

                                ipAddr = ip.Address.GetAddressBytes();
                                netMask = ip.IPv4Mask.GetAddressBytes();
                                activeHost = IPAddress.Parse(m_sActiveHost).GetAddressBytes();

                                bool result = true;

                                for (int i = 0; i < 4; i++)
                                {
                                    result = result && (ipAddr[i] & netMask[i]) == (activeHost[i] & netMask[i]);
                                }

                                isLocal |= result;

                                if (result)
                                {
                                    Console.WriteLine(m_sActiveHost + " - Device is Local");
                                    // When several addresses match, the last matching address's
                                    // mask is kept.
                                    sMask = ip.IPv4Mask.ToString();
                                }
                                else
                                {
                                    Console.WriteLine(m_sActiveHost + " - Device isn't Local");
                                }
                            }
                        }
                    }
                }
            }

            // Gets the IP address of the responding device
            sIPAddr = m_sActiveHost;

            // Gets the MAC Address from the response packet sent back from the modem
            sMac = string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", m_arrPdu[22], m_arrPdu[23], m_arrPdu[24], m_arrPdu[25], m_arrPdu[26], m_arrPdu[27]);
            Console.WriteLine("MAC: {0}", sMac);

            switch (m_nOp)
            {
                case ScannerOp.FindingMac:
                    // The comparison ignores case. The MAC built above is uppercase hex pairs
                    // joined by colons.
                    if (string.Compare(m_sMacFind, sMac, true) == 0)
                    {
                        m_sIpFind = sIPAddr;
                        m_GenerateFinalEvent(ScannerEvent.FindMacCompleted);
                    }
                    break;

                case ScannerOp.Scanning:
                    if (!m_Dict.ContainsKey(sMac))
                    {
                        Console.WriteLine("Query Answer:");
                        Console.WriteLine("PDU: {0}", Encoding.ASCII.GetString(m_arrPdu));
                        // Bytes 5 and 4 in hex, major first, so 0x06 and 0x0A give "6.A".
                        sVersion = string.Format("{0:X}.{1:X}", m_arrPdu[5], m_arrPdu[4]);
                        sType = "";
                        sType += (char)m_arrPdu[6];
                        sType += (char)m_arrPdu[7];
                        Console.WriteLine("Type: {0}", sType);

                        // Only the type texts X1 to X5, in either case, are listed. Other types
                        // are not added to m_Dict, so every later reply from them is checked
                        // again.
                        if (string.Compare(sType, "X1", true) == 0
                        || string.Compare(sType, "X2", true) == 0
                        || string.Compare(sType, "X3", true) == 0
                        || string.Compare(sType, "X4", true) == 0
                        || string.Compare(sType, "X5", true) == 0)
                        {
                            m_Dict.Add(sMac, m_Devices.Count);
                            m_Devices.Add(new EthernetDevice(sVersion, sMac, sType, sIPAddr, sMask, sGateway, isLocal));
                        }
                    }

                    // Runs for every version answer during a scan, whatever its type, so the demo
                    // entry appears only after at least one such answer arrives.
                    if (m_bShowOnlineDemo)
                    {
                        if (!m_Dict.ContainsKey(SYTERIADemo.UrlMain))
                        {
                            m_Dict.Add(SYTERIADemo.UrlMain, m_Devices.Count);
                            m_Devices.Add(new EthernetDevice("6.10", SYTERIADemo.MacAddress, "WM-E-05", SYTERIADemo.IpAddress, sMask, sGateway, false));
                        }
                    }
                    else
                    {
                        var demoDevice = new EthernetDevice("6.10", SYTERIADemo.MacAddress, "WM-E-05", SYTERIADemo.IpAddress, sMask, sGateway, false);

                        try
                        {
                            // Removing the key lets a later answer add the demo entry again once
                            // ShowOnlineDemo is switched on.
                            m_Dict.Remove(SYTERIADemo.UrlMain);
                            m_Devices.Remove(demoDevice);
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine("Online Drive wasn't in the device list.");
                            Console.WriteLine(e.Message);
                        }
                    }

                    break;
            }

            Console.WriteLine();
        }


        /// <summary>
        /// Handles the 246-byte answer collected in the option-card state. Locality and mask are
        /// worked out as in m_ReceiveQueryAnswer, while the MAC, version and type are read as text
        /// from fixed offsets.
        /// </summary>
        private void m_ReceiveYEAQueryAnswer()
        {
            string sMac;
            string sVersion;
            string sType;
            string sIPAddr;
            string sMask = Default.SubNet;
            string sGateway = Default.Gateway;
            byte[] ipAddr;
            byte[] netMask;
            byte[] activeHost;

            bool isLocal = false;

            Console.WriteLine("Receive YEA Query Answer:");

            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                IPInterfaceProperties properties = nic.GetIPProperties();

                foreach (GatewayIPAddressInformation gateway in properties.GatewayAddresses)
                {
                    if (gateway.Address.ToString() != null)
                    {
                        sGateway = gateway.Address.ToString();

                        foreach (UnicastIPAddressInformation ip in properties.UnicastAddresses)
                        {
                            if (ip.Address.AddressFamily == AddressFamily.InterNetwork && ip.IPv4Mask != null)
                            {
                                Console.WriteLine("\nHost: {0} (Mask: {1})", ip.Address, ip.IPv4Mask);

                                ipAddr = ip.Address.GetAddressBytes();
                                netMask = ip.IPv4Mask.GetAddressBytes();
                                activeHost = IPAddress.Parse(m_sActiveHost).GetAddressBytes();

                                bool result = true;

                                for (int i = 0; i < 4; i++)
                                {
                                    result = result && (ipAddr[i] & netMask[i]) == (activeHost[i] & netMask[i]);
                                }

                                isLocal |= result;

                                if (result)
                                {
                                    Console.WriteLine(m_sActiveHost + " - Device is Local");
                                    sMask = ip.IPv4Mask.ToString();
                                }
                                else
                                {
                                    Console.WriteLine(m_sActiveHost + " - Device isn't Local");
                                }
                            }
                        }
                    }
                }
            }

            // Gets the IP address of the responding device
            sIPAddr = m_sActiveHost;

            // Gets the MAC Address from the response packet sent back from the modem
            sMac = string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", Encoding.ASCII.GetString(m_arrPdu, 89, 2), Encoding.ASCII.GetString(m_arrPdu, 92, 2), Encoding.ASCII.GetString(m_arrPdu, 95, 2), Encoding.ASCII.GetString(m_arrPdu, 98, 2), Encoding.ASCII.GetString(m_arrPdu, 101, 2), Encoding.ASCII.GetString(m_arrPdu, 104, 2));
            // The MAC pairs are strings, and a string ignores the X2 format, so each pair is
            // inserted as the device sent it. The pairs sit three bytes apart, starting at offset
            // 89.
            Console.WriteLine("MAC: {0}", sMac);

            switch (m_nOp)
            {
                case ScannerOp.FindingMac:
                    if (string.Compare(m_sMacFind, sMac, true) == 0)
                    {
                        m_sIpFind = sIPAddr;
                        m_GenerateFinalEvent(ScannerEvent.FindMacCompleted);
                    }
                    break;

                case ScannerOp.Scanning:
                    // m_Dict compares keys case-sensitively, so the same MAC in a different letter
                    // case counts as a new key.
                    if (!m_Dict.ContainsKey(sMac))
                    {
                        Console.WriteLine("YEA Answer:");
                        // Nine characters from offset 18 form the version. The type is "SI-"
                        // followed by the characters at 212 to 214.
                        sVersion = Encoding.ASCII.GetString(m_arrPdu, 18, 9);
                        sType = "SI-";
                        sType += (char)m_arrPdu[212];
                        sType += (char)m_arrPdu[213];
                        sType += (char)m_arrPdu[214];
                        Console.WriteLine("Type: {0}", sType);

                        if (string.Compare(sType, "SI-EN3", true) == 0
                        || string.Compare(sType, "SI-EM3", true) == 0
                        || string.Compare(sType, "SI-EP3", true) == 0)
                        {
                            m_Dict.Add(sMac, m_Devices.Count);
                            // Records the datagram sender's address, because this answer's own
                            // address field is not read.
                            m_Devices.Add(new EthernetDevice(sVersion, sMac, sType, m_sActiveHost, sMask, sGateway, isLocal));
                        }
                    }
                    break;
            }

            Console.WriteLine();
        }

        /// <summary>
        /// Returns 1 if the reply was added as an XTend or XBee, matched the MAC being searched
        /// for, or answered a settings read. It returns 0 otherwise, including for duplicates and
        /// for types other than X2D.
        /// </summary>
        private int m_ReceiveDigiX2DQueryAnswer()
        {
            int retVal = 0;

            string sMac  = "";
            string sVersion  = "";
            string sType = "";
            string sDeviceType = "";
            string sIPAddr = "";
            string sIPMask = "";
            string sIPGateway = Default.Gateway;

            byte[] ipAddr;
            byte[] netMask;
            byte[] activeHost;

            bool isLocal = false;
            bool result = true;

            Console.WriteLine();
            Console.WriteLine("ReceiveDigiX2DQueryAnswer: START ****************************************");
            Console.WriteLine();

            Console.WriteLine("Receved data packet:\n   ");

            // Show packet bytes as they are going to be interpreted to get different fields
            UInt16 byteCnt = (UInt16)(m_arrPdu[DIGI_X2D_RESP_IDX_BYTE_CNT_HI] << 8);
            // The same big-endian length the receiver used, so the dump shows indices 0 to
            // length-1.
            byteCnt |= m_arrPdu[DIGI_X2D_RESP_IDX_BYTE_CNT_LO];
            int i;
            for (i = 0; i < byteCnt; i++)
                Console.Write("{0:X2} ", m_arrPdu[i]);
            Console.WriteLine();
            Console.WriteLine("   Data packet length: {0} bytes", byteCnt);
            Console.WriteLine();


            // Gets the MAC Address from the response packet sent back from the modem
            sMac = String.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}",
                                   m_arrPdu[10], m_arrPdu[11], m_arrPdu[12], m_arrPdu[13], m_arrPdu[14], m_arrPdu[15]);

            // Gets the IP Addr from the response packet sent back from the modem
            sIPAddr = String.Format("{0}.{1}.{2}.{3}",
                                          m_arrPdu[18], m_arrPdu[19], m_arrPdu[20], m_arrPdu[21]);

            // Gets the Subnet Mask from the response packet sent back from the modem
            sIPMask = String.Format("{0}.{1}.{2}.{3}",
                                          m_arrPdu[24], m_arrPdu[25], m_arrPdu[26], m_arrPdu[27]);

            // Gets the Gateway from the response packet sent back from the modem
            sIPGateway = String.Format("{0}.{1}.{2}.{3}",
                                          m_arrPdu[30], m_arrPdu[31], m_arrPdu[32], m_arrPdu[33]);

            // These addresses come from the reply, not from the sender. Each byte is printed in
            // decimal, so C0 A8 01 32 at offsets 18 to 21 gives 192.168.1.50.
            Console.WriteLine("MAC: {0}\nIP: {1}\nSubnet: {2}\nGateway: {3}", sMac, sIPAddr, sIPMask, sIPGateway);


            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                IPInterfaceProperties properties = nic.GetIPProperties();

                foreach (GatewayIPAddressInformation gateway in properties.GatewayAddresses)
                {
                    if (gateway.Address.ToString() != null)
                    {
                        if (string.Compare(sIPGateway, gateway.Address.ToString(), true) == 0)
                        {
                            // Both branches store the device's own gateway. The comparison only
                            // chooses the log lines.
                            m_sDefaultGateway = sIPGateway;
                            Console.WriteLine("Gateway Addresses match!");
                        }
                        else
                        {
                            Console.WriteLine("Gateway Addresses do not match!");
                            Console.WriteLine("Gateway: {0} - (Digi Modem)\nGateway: {1} - (Network Interface)", sIPGateway, gateway.Address.ToString());
                            Console.WriteLine("Using the address reported by the Digi modem: {0}", sIPGateway);
                            m_sDefaultGateway = sIPGateway;
                        }

                        foreach (UnicastIPAddressInformation ip in properties.UnicastAddresses)
                        {
                            // Only the unicast address equal to the bound adapter counts, and only
                            // on interfaces that list a gateway. It is compared against the IP the
                            // device reports, not the sender's address.
                            if (   (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                                && (this.m_sLocalHostIP == ip.Address.ToString())
                                && (ip.IPv4Mask != null)
                               )
                            {
                                Console.WriteLine("Host: {0} (Mask: {1})", ip.Address, ip.IPv4Mask);

                                ipAddr = ip.Address.GetAddressBytes();
                                netMask = ip.IPv4Mask.GetAddressBytes();
                                activeHost = IPAddress.Parse(sIPAddr).GetAddressBytes();

                                result = true;

                                for (int j = 0; j < 4; j++)
                                {
                                    result = result && ((ipAddr[j] & netMask[j]) == (activeHost[j] & netMask[j]));
                                }

                                isLocal |= result;

                                if (isLocal)
                                {
                                    Console.WriteLine("IP Address: {0} - Device is Local", m_sActiveHost);

                                }
                                else
                                {
                                    Console.WriteLine("IP Address: {0} - Device isn't Local", m_sActiveHost);
                                }
                            }
                        }
                    }
                }
            }

            switch (m_nOp)
            {
                case ScannerOp.Scanning:

                    // A duplicate returns 0, so the caller also tries the TSW handler.
                    if (m_Dict.ContainsKey(sMac))
                        break;

                    sType = "";
                    sType += (char)m_arrPdu[48];
                    sType += (char)m_arrPdu[49];
                    sType += (char)m_arrPdu[50];
                    Console.WriteLine("Type: {0}", sType);
                    // Bytes 48 to 50 must read X2D, in any case. Otherwise the method returns 0
                    // and nothing is added.
                    if (string.Compare(sType, "X2D", true) != 0)
                        break;

                    sDeviceType = "";
                    sDeviceType += (char)m_arrPdu[52];
                    sDeviceType += (char)m_arrPdu[53];
                    sDeviceType += (char)m_arrPdu[54];
                    sDeviceType += (char)m_arrPdu[55];
                    sDeviceType += (char)m_arrPdu[56];
                    sDeviceType += (char)m_arrPdu[57];

                    // Any six-character text other than 9XTend is classed as XBee.
                    if (string.Compare(sDeviceType, "9XTend", true) == 0)
                        m_nDigiDeviceType = DigiDeviceType.XTend;
                    else
                        m_nDigiDeviceType = DigiDeviceType.XBee;

                    sDeviceType = m_nDigiDeviceType.ToString();
                    Console.WriteLine("Extended Type: {0}", sDeviceType);

                    switch (m_nDigiDeviceType)
                    {
                        case DigiDeviceType.XTend:
                            // XTend and XBee replies carry an 11-character firmware text at
                            // different offsets, 98 and 91.
                            sVersion = Encoding.ASCII.GetString(m_arrPdu, 98, 11);

                            // The key marks the MAC as seen; the device itself goes into
                            // m_iDevices.
                            m_Dict.Add(sMac, 50 + m_Devices.Count);
                            m_iDevices.Add(DeviceFactory.GetDigiDevice(m_nDigiDeviceType, 
                                                                "WM-" + sType + "-XTend",
                                                                sIPAddr, sVersion , sMac, sIPMask, sIPGateway, isLocal));
                            retVal = 1;
                            break;

                        case DigiDeviceType.XBee:
                            sVersion = Encoding.ASCII.GetString(m_arrPdu, 91, 11);

                            m_Dict.Add(sMac, 50 + m_Devices.Count);
                            m_iDevices.Add(DeviceFactory.GetDigiDevice(m_nDigiDeviceType,
                                                                "WM-" + sType + "-XBee",
                                                                sIPAddr, sVersion  , sMac, sIPMask, sIPGateway, isLocal));
                            retVal = 1;
                            break;

                        default:
                            sVersion = Encoding.ASCII.GetString(m_arrPdu, 90, 30);    // Unknown version position, bug probably returns whole subsequent response
                            
                            m_Dict.Add(sMac, 50 + m_Devices.Count);
                            m_iDevices.Add(DeviceFactory.GetDigiDevice(m_nDigiDeviceType,
                                                                "WM-" + sType + "-UNK",
                                                                sIPAddr, sVersion , sMac, sIPMask, sIPGateway, isLocal));
                            retVal = 0;
                            break;
                    }

                    Console.WriteLine("FW: {0}", sVersion);

                    break;

                case ScannerOp.FindingMac:

                    if (string.Compare(m_sMacFind, sMac, true) == 0)
                    {
                        m_sIpFind = sIPAddr;
                        m_GenerateFinalEvent(ScannerEvent.FindMacCompleted);
                        retVal = 1;
                    }
                    break;

                case ScannerOp.ReadingSettings:
                    // Takes the first X2D answer that arrives during the read and ends the
                    // operation with its addresses.
                    m_sNetIpAddress = sIPAddr;
                    m_sNetMask = sIPMask;
                    m_sDefaultGateway = sIPGateway;
                    m_GenerateFinalEvent(ScannerEvent.ReadSettingsCompleted);
                    retVal = 1;
                    break;

                default:
                    retVal = 0;
                    break;

            }

            Console.WriteLine("ReceiveDigiX2DQueryAnswer: END : Returned {0}", retVal);
            Console.WriteLine();

            return retVal;
        }

        /// <summary>
        /// Writes a diagnostic report of every interface to the console. It neither reads nor
        /// changes any scanner state.
        /// </summary>
        public void showNetworkInterfaces()
        {
            Console.WriteLine();
            Console.WriteLine();

            IPGlobalProperties computerProperties = IPGlobalProperties.GetIPGlobalProperties();
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();

            Console.WriteLine("Interface information for {0}.{1}",
                    computerProperties.HostName, computerProperties.DomainName);
            // Stops early when the platform reports no interfaces.
            if (nics == null || nics.Length < 1)
                
            {
                Console.WriteLine("  No network interfaces found.");
                Console.WriteLine();
                return;
            }

            Console.WriteLine("  Number of interfaces .................... : {0}", nics.Length);
            foreach (NetworkInterface adapter in nics)
            {
                IPInterfaceProperties properties = adapter.GetIPProperties();
                Console.WriteLine();
                Console.WriteLine(adapter.Description);
                Console.WriteLine(String.Empty.PadLeft(adapter.Description.Length, '='));
                Console.WriteLine("  Interface type .......................... : {0}", adapter.NetworkInterfaceType);
                Console.WriteLine("  Physical Address ........................ : {0}",
                           adapter.GetPhysicalAddress().ToString());
                Console.WriteLine("  Operational status ...................... : {0}",
                    adapter.OperationalStatus);

                string versions = "";

                // Create a display string for the supported IP versions.
                if (adapter.Supports(NetworkInterfaceComponent.IPv4))
                {
                    versions = "IPv4";
                }
                if (adapter.Supports(NetworkInterfaceComponent.IPv6))
                {
                    if (versions.Length > 0)
                    {
                        versions += " ";
                    }
                    versions += "IPv6";
                }

                Console.WriteLine("  IP version .............................. : {0}", versions);
                // Loopback adapters get their addresses listed, then skip the DNS, MTU, flags and
                // statistics sections.
                ShowIPAddresses(properties);

                // The following information is not useful for loopback adapters.
                if (adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                {
                    continue;
                }

                Console.WriteLine("  DNS suffix .............................. : {0}",
                    properties.DnsSuffix);

                if (adapter.Supports(NetworkInterfaceComponent.IPv4))
                {
                    IPv4InterfaceProperties ipv4 = properties.GetIPv4Properties();
                    
                    Console.WriteLine("  MTU...................................... : {0}", ipv4.Mtu);

                    // WINS servers appear only for IPv4 adapters that use WINS and list at least
                    // one server.
                    if (ipv4.UsesWins)
                    {

                        IPAddressCollection winsServers = properties.WinsServersAddresses;
                        if (winsServers.Count > 0)
                        {
                            ShowIPAddresses("  WINS Servers ............................ :", winsServers);
                        }
                    }
                }

                Console.WriteLine("  DNS enabled ............................. : {0}",
                    properties.IsDnsEnabled);
                Console.WriteLine("  Dynamically configured DNS .............. : {0}",
                    properties.IsDynamicDnsEnabled);
                Console.WriteLine("  Receive Only ............................ : {0}",
                    adapter.IsReceiveOnly);
                Console.WriteLine("  Multicast ............................... : {0}",
                    adapter.SupportsMulticast);

                ShowInterfaceStatistics(adapter);

                Console.WriteLine();
            }
        }

        /// <summary>
        /// Prints DNS, anycast, multicast and unicast addresses. Each unicast lifetime, given in
        /// seconds, is shown as the local time at which it runs out.
        /// </summary>
        public static void ShowIPAddresses(IPInterfaceProperties adapterProperties)
        {
            IPAddressCollection dnsServers = adapterProperties.DnsAddresses;
            if (dnsServers != null)
            {
                foreach (IPAddress dns in dnsServers)
                {
                    Console.WriteLine("  DNS Servers ............................. : {0}",
                        dns.ToString());
                }
            }

            IPAddressInformationCollection anycast = adapterProperties.AnycastAddresses;
            if (anycast != null)
            {
                foreach (IPAddressInformation any in anycast)
                {
                    Console.WriteLine("  Anycast Address .......................... : {0} {1} {2}",
                        any.Address,
                        any.IsTransient ? "Transient" : "",
                        any.IsDnsEligible ? "DNS Eligible" : "");
                }
                Console.WriteLine();
            }

            MulticastIPAddressInformationCollection multicast =
                adapterProperties.MulticastAddresses;
            if (multicast != null)
            {
                foreach (IPAddressInformation mc in multicast)
                {
                    Console.WriteLine("  Multicast Address ....................... : {0} {1} {2}",
                        mc.Address,
                        mc.IsTransient ? "Transient" : "",
                        mc.IsDnsEligible ? "DNS Eligible" : "");
                }
                Console.WriteLine();
            }

            UnicastIPAddressInformationCollection unicast = adapterProperties.UnicastAddresses;
            if (unicast != null)
            {
                string dateFormat = "dddd, MMMM dd, yyyy  hh:mm:ss tt";

                foreach (UnicastIPAddressInformation uni in unicast)
                {
                    Console.WriteLine("  Unicast Address ......................... : {0}",
                        uni.Address);
                    Console.WriteLine("     Prefix Origin ........................ : {0}",
                        uni.PrefixOrigin);
                    Console.WriteLine("     Suffix Origin ........................ : {0}",
                        uni.SuffixOrigin);
                    Console.WriteLine("     Duplicate Address Detection .......... : {0}",
                        uni.DuplicateAddressDetectionState);

                    // Format the lifetimes as Sunday, February 16, 2003 6:15:29 AM.
                    DateTime whenDoneValid;

                    // Calculate the date and time at the end of the lifetimes.
                    whenDoneValid = DateTime.UtcNow + TimeSpan.FromSeconds(uni.AddressValidLifetime);
                    // For example, a valid lifetime of 86400 seconds prints the time one day from
                    // now.
                    whenDoneValid = whenDoneValid.ToLocalTime();
                    Console.WriteLine("     Valid Life Time ...................... : {0}",
                        whenDoneValid.ToString(dateFormat, CultureInfo.CurrentCulture));

                    whenDoneValid = DateTime.UtcNow + TimeSpan.FromSeconds(uni.AddressPreferredLifetime);
                    whenDoneValid = whenDoneValid.ToLocalTime();
                    Console.WriteLine("     Preferred life time .................. : {0}",
                        whenDoneValid.ToString(dateFormat, CultureInfo.CurrentCulture));

                    whenDoneValid = DateTime.UtcNow + TimeSpan.FromSeconds(uni.DhcpLeaseLifetime);
                    whenDoneValid = whenDoneValid.ToLocalTime();
                    Console.WriteLine("     DHCP Leased Life Time ................ : {0}",
                        whenDoneValid.ToString(dateFormat, CultureInfo.CurrentCulture));
                }
                Console.WriteLine();
            }
        }

        public static void ShowIPAddresses(string label, IPAddressCollection collection)
        {
            if (collection != null)
            {
                foreach (IPAddress address in collection)
                {
                    Console.WriteLine("{0} {1}", label, address);
                }
                Console.WriteLine();
            }
        }

        /// <summary>
        /// Prints the byte and packet counters that GetIPStatistics reports for the adapter.
        /// </summary>
        public static void ShowInterfaceStatistics(NetworkInterface adapter)
        {
            IPInterfaceStatistics statistics = adapter.GetIPStatistics();

            Console.WriteLine("  Statistics: )");
            Console.WriteLine("     Bytes: )");
            Console.WriteLine("        Sent    : {0}", statistics.BytesSent);
            Console.WriteLine("        Received: {0}", statistics.BytesReceived);
            Console.WriteLine("     Incoming Packets: ");
            Console.WriteLine("        Discarded       : {0}",
                statistics.IncomingPacketsDiscarded);
            Console.WriteLine("        With Errors     : {0}",
                statistics.IncomingPacketsWithErrors);
            Console.WriteLine("        Unknown Protocol: {0}",
                statistics.IncomingUnknownProtocolPackets);
            Console.WriteLine("     Outgoing Packets: ");
            Console.WriteLine("        Discarded       : {0}",
                statistics.OutgoingPacketsDiscarded);
            Console.WriteLine("        With Errors     : {0}",
                statistics.OutgoingPacketsWithErrors);

            Console.WriteLine("     Unicast Packets: )");
            Console.WriteLine("        Sent    : {0}", statistics.UnicastPacketsSent);
            Console.WriteLine("        Received: {0}", statistics.UnicastPacketsReceived);
            Console.WriteLine("     Non Unicast Packets: )");
            Console.WriteLine("        Sent    : {0}", statistics.NonUnicastPacketsSent);
            Console.WriteLine("        Received: {0}", statistics.NonUnicastPacketsReceived);

            Console.WriteLine("     Output Queue Lenght: {0}", statistics.OutputQueueLength);
            Console.WriteLine();
        }

        /// <summary>
        /// A Digi answer that is not an X2D one. The address fields sit where the X2D handler reads
        /// them, and the type text "TS4 W RJ" stands where the X2D name does.
        /// </summary>
        private void m_ReceiveDigiTSWQueryAnswer()
        {
            // Compared, ignoring case, against eight characters read from offset 48.
            const string TSW_TYPE = "TS4 W RJ";

            string sMac = String.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}",
                                        m_arrPdu[10], m_arrPdu[11], m_arrPdu[12], m_arrPdu[13], m_arrPdu[14], m_arrPdu[15]);
            string sIPAddr = String.Format("{0}.{1}.{2}.{3}", m_arrPdu[18], m_arrPdu[19], m_arrPdu[20], m_arrPdu[21]);
            string sIPMask = String.Format("{0}.{1}.{2}.{3}", m_arrPdu[24], m_arrPdu[25], m_arrPdu[26], m_arrPdu[27]);
            string sIPGateway = String.Format("{0}.{1}.{2}.{3}", m_arrPdu[30], m_arrPdu[31], m_arrPdu[32], m_arrPdu[33]);
            string sType = Encoding.ASCII.GetString(m_arrPdu, 48, TSW_TYPE.Length);
            Console.WriteLine("ReceiveDigiTSWQueryAnswer: Type: {0} MAC: {1} IP: {2}", sType, sMac, sIPAddr);

            // Any other type text returns here without effect.
            if (string.Compare(sType, TSW_TYPE, true) != 0)
                return;

            // Only a scan records this type. During a MAC search or a read the reply is ignored.
            switch (m_nOp)
            {
                case ScannerOp.Scanning:
                    if (m_Dict.ContainsKey(sMac))
                        break;

                    // As for X2D, the unit is local when the chosen adapter's subnet holds its
                    // reported address.
                    bool isLocal = false;
                    // Uses the IP the device reports, as the X2D handler does. Every interface
                    // holding the adapter address is checked, whether or not it lists a gateway.
                    byte[] activeHost = IPAddress.Parse(sIPAddr).GetAddressBytes();
                    foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        foreach (UnicastIPAddressInformation ip in nic.GetIPProperties().UnicastAddresses)
                        {
                            if (ip.Address.ToString() == m_sLocalHostIP && ip.IPv4Mask != null)
                            {
                                byte[] ipAddr = ip.Address.GetAddressBytes();
                                byte[] netMask = ip.IPv4Mask.GetAddressBytes();
                                isLocal |= Enumerable.Range(0, 4).All(j => (ipAddr[j] & netMask[j]) == (activeHost[j] & netMask[j]));
                            }
                        }
                    }

                    // Eleven characters from offset 91, the same offset the XBee case reads.
                    string sVersion = Encoding.ASCII.GetString(m_arrPdu, 91, 11);
                    // Goes to the Ethernet list rather than the X2D list, so StartRead sends the
                    // config query to these units.
                    m_Dict.Add(sMac, m_Devices.Count);
                    m_Devices.Add(new EthernetDevice(sVersion, sMac, sType, sIPAddr, sIPMask, sIPGateway, isLocal));
                    break;
            }
        }

        /// <summary>
        /// Only a successful echo counts as present. A timeout, an unreachable host or an exception
        /// such as a failed name lookup gives false.
        /// </summary>
        public bool OnlineDemoExists(string url)
        {
            try {

                // Send blocks the calling thread until a reply arrives or the ping times out.
                Ping pingSender = new Ping();
                PingReply reply = pingSender.Send(url);

                if (reply.Status == IPStatus.Success)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch(Exception e)
            {
                Console.WriteLine("Opps, something went wrong when trying to see if the online demo exists!");
                Console.WriteLine(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Runs when the full 122-byte config answer is in. The 120 bytes after its two header
        /// bytes (0x00 and the function code) go to the setup record, and its IP, mask and gateway
        /// are then exposed through the public properties.
        /// </summary>
        private void m_ReceiveSettings()
        {
            m_Settings.SetData(m_arrPdu.Skip(2).ToArray());

            m_sNetIpAddress = m_Settings.IpAddress;
            m_sNetMask = m_Settings.SubnetMask;
            m_sDefaultGateway = m_Settings.Gateway;

            m_GenerateFinalEvent(ScannerEvent.ReadSettingsCompleted);
        }

        /// <summary>
        /// Only stores the new state; nothing else depends on whether it changed.
        /// </summary>
        private void m_ChangeState(CoboxRxStates NewState)
        {
            if (m_RxState != NewState)
            {
                m_RxState = NewState;
            }
        }

        /// <summary>
        /// Runs handlers on the calling thread, the timer's or a socket callback's. WinForms
        /// handlers have to marshal to the UI thread before touching controls.
        /// </summary>
        private void m_GenerateEvent(ScannerEvent nEvent)
        {
            if (OnEvent != null)
                OnEvent(this, new ScannerEventArgs(nEvent));
        }

        private void m_TimerStart(Timer pTimer, ushort nMilliseconds)
        {
            // Setting Interval and then Enabled starts a fresh countdown, so 2500 gives a
            // 2.5-second window from this call.
            pTimer.Interval = nMilliseconds;
            pTimer.Enabled = true;
        }

        private void m_TimerStop(Timer pTimer)
        {
            pTimer.Enabled = false;
        }

        /// <summary>
        /// Ends any operation still running when the window closes. Idle is set before Close, so
        /// the receive callback that Close completes returns without doing any work.
        /// </summary>
        private void m_tmrScan_Elapsed(Object source, System.Timers.ElapsedEventArgs e)
        {
            ScannerOp nOldOp = m_nOp;

            m_nOp = ScannerOp.Idle;

            // Read once: the receive callback may set the field to null meanwhile.
            m_sockBroadcast?.Close();

            // For a scan this is the normal end. For the other operations it reports that no final
            // answer came.
            switch (nOldOp)
            {
                case ScannerOp.AssigningIp:
                    m_GenerateEvent(ScannerEvent.IPSetTimedout);
                    break;

                case ScannerOp.Scanning:
                    m_GenerateEvent(ScannerEvent.ScanCompleted);
                    break;

                case ScannerOp.ReadingIp:
                    m_GenerateEvent(ScannerEvent.IPReadTimedout);
                    break;

                case ScannerOp.FindingMac:
                    m_GenerateEvent(ScannerEvent.FindMacTimedout);
                    break;

                case ScannerOp.ReadingSettings:
                    m_GenerateEvent(ScannerEvent.ReadSettingsTimedout);
                    break;

                case ScannerOp.WritingSettings:
                    m_GenerateEvent(ScannerEvent.WriteSettingsTimedout);
                    break;

            }
        }

        /// <summary>
        /// This ends the operation early on a definite answer. Stopping the timer keeps a timeout
        /// event from following the final one.
        /// </summary>
        private void m_GenerateFinalEvent(ScannerEvent nEvent)
        {
            m_EndOperation();

            m_GenerateEvent(nEvent);
        }

        /// <summary>
        /// Ends the operation with no event, as a start that fails does. The socket is closed here
        /// and not set to null.
        /// </summary>
        private void m_EndOperation()
        {
            // Idle is set first, for the same reason as in the timer handler: the receive callback
            // that Close completes then returns early.
            m_nOp = ScannerOp.Idle;
            m_TimerStop(m_tmrScan);

            m_sockBroadcast?.Close();
        }

    }
}
