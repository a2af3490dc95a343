/*
 * Runs the configurator window: it shows one panel at a time through ShowTab and starts operations
 * on a serial DigiModule, a TCP DigiModule, an XTendScanner, a WMELoopback and a DriveScanner,
 * then reacts to the events they raise. The field nState holds the single operation in progress.
 * Starting methods set it with ChangeState and lock the menu and toolbar with UpdateEnables(true).
 * Completion handlers act only when the reported operation still matches nState, then call Stop to
 * return to Idle. Handlers can run off the UI thread, so methods that touch controls call
 * themselves again through Invoke when InvokeRequired is true. A search-grid selection feeds its
 * addresses and device type into the base, loopback and drive-scanner panels, and settings are
 * loaded on Load and saved on FormClosing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LorriRel.Properties;
using LorriRel.Shared;
using System.IO.Ports;
using Microsoft.Win32;
using System.Net.Sockets;
using System.Net.NetworkInformation;

namespace LorriRel
{
    public partial class frmMain : Form
    {
        private const UInt16 MAX_COMMPORTS = 20;
        private const UInt16 cSUCCESS = 0x00;
        /// <summary>
        /// ItemData of the "Custom" combo entry that SetSelection appends when a value has no
        /// matching entry. GetCustomIndex and ClearCustomItem find that entry by this value, and
        /// Write returns early when the baud combo shows it.
        /// </summary>
        private const UInt16 CUSTOVALUE = 0xFF;
        /// <summary>
        /// LoadSettings and SaveSettings keep stored bay numbers within SETTINGS_LL..SETTINGS_UL,
        /// which is 1 to 6. Any value outside that range is replaced by SETTINGS_DEF, so a stored 0
        /// or 9 becomes 1.
        /// </summary>
        private const UInt16 SETTINGS_LL = 0x01;
        private const UInt16 SETTINGS_UL = 0x06;
        private const UInt16 SETTINGS_DEF = 0x01;
        /// <summary>
        /// Accepted drive-scanner timeout range in milliseconds, 100 to 10000. An out-of-range
        /// stored or selected value is replaced by 1000, which is the "1 s" entry at combo index 3.
        /// </summary>
        private const UInt16 TIMEOUT_LL = 100;
        private const UInt16 TIMEOUT_UL = 10000;
        private const UInt16 TIMEOUT_DEF = 1000;
        /// <summary>
        /// Image indexes into ilIcons. The designer names index 0 files_16.ico and index 1
        /// server_16.ico. The tree's root node uses IMG_FOLDER and each drive node uses IMG_NODE.
        /// </summary>
        private const int IMG_FOLDER = 0;
        private const int IMG_NODE = 1;
        /// <summary>
        /// Key of the single top-level "Network" node that InitializeGUI creates. UpdateTreeNode
        /// adds and removes drive nodes only under this node, through RootNode.
        /// </summary>
        const string ROOT_KEY = "ROOT";

        /// <summary>
        /// Serial-link module used by Read, Write and Test1. Its results arrive through
        /// OnOperationComplete in Operation_OnEvent and then Operation_Body.
        /// </summary>
        private DigiModule Device;
        /// <summary>
        /// TCP-link module used by ReadTcp(string) and WriteTcp(string). Its results go to
        /// TcpOperation_Body, which calls Stop before it handles the outcome.
        /// </summary>
        private DigiModule DeviceTcp;
        /// <summary>
        /// The one operation the form treats as running. Idle means nothing is running, and
        /// loopback and drive-scan starts refuse to begin unless it is Idle. Completion handlers
        /// ignore results whose operation differs from it.
        /// </summary>
        private OperationStates nState;
        /// <summary>
        /// Network searcher built with the selected adapter address. Besides full scans it performs
        /// MAC lookups, IP assignment and network-settings reads and writes, and it reports all of
        /// them through Scanner_OnEvent.
        /// </summary>
        private XTendScanner Scanner;
        private WMELoopback Loopback;
        private DriveScanner DriveScanner;
        /// <summary>
        /// Address the last FindMacCompleted returned. The follow-up operation uses it, and so does
        /// Scanner.StartWrite when a settings read finishes in the WriteNetSettings state.
        /// </summary>
        private string sActiveIp;
        /// <summary>
        /// Network settings to write. WriteTcpNetworkSettings stores them, and Scanner_OnEvent
        /// passes them to Scanner.StartWrite later, so they have to stay in place between those two
        /// steps.
        /// </summary>
        private string sDestIp;
        private string sDestMask;
        private string sDestGateway;
        /// <summary>
        /// Copies of the selected search-grid row's MAC, address, mask and gateway, stored by
        /// UpdateGridSelections.
        /// </summary>
        private string sSelectedMac;
        private string sSelectedIp;
        private string sSelectedSubnet;
        private string sSelectedGateway;
        /// <summary>
        /// Device family of the selected grid row, pushed into both DigiModules. It decides which
        /// radio fields UpdateNetEnables shows and which branch Write, WriteTcp and the read
        /// handlers take.
        /// </summary>
        private DigiDeviceType SelectedDigiDeviceType;
        /// <summary>
        /// Loopback counters. ClearStats resets them and Loopback_OnEvent increments them.
        /// </summary>
        private int nGoodCount;
        private int nBadCount;
        /// <summary>
        /// True only while Scanner.FillScanGrid refills the grid. Selection events raised by the
        /// refill then return early in UpdateGridSelections, and UpdateGrid calls it once after the
        /// refill.
        /// </summary>
        private bool bLoadingResults;
        /// <summary>
        /// Set by ProcessCommandLineArgs when the "-d" argument is present. InitializeGUI reads it
        /// to show the Test menu and the online-demo item.
        /// </summary>
        private bool bDebugMode;
        /// <summary>
        /// The "Network" node that InitializeGUI creates. UpdateTreeNode assumes it exists before
        /// any drive event arrives.
        /// </summary>
        private TreeNode RootNode;
        /// <summary>
        /// Base radio values last shown by UpdateRNSSettings. The remote tab shares the same radio
        /// controls and clears some of them, so ShowTab replays these values when the base tab is
        /// entered again.
        /// </summary>
        private string sSelectedSYTERIABaseRadioName;
        private string sSelectedSYTERIABaseRadioSN;
        private bool bSelectedSYTERIABaseEncryptionEnabled;
        private string sSelectedSYTERIABaseNetworkIDCustom;
        private string sSelectedSYTERIABaseNetworkID;
        private int nSelectedSYTERIABaseNetworkID;
        /// <summary>
        /// When true, AddToLog adds CRLF after each appended entry so every log message sits on its
        /// own line.
        /// </summary>
        private bool bAppendCr = true;

        /// <summary>
        /// Indexed by the selected position of cboSYTERIARemoteBaudRate in Read. Index 3 is 9600, which
        /// is also the preset combo position.
        /// </summary>
        public static readonly List<int> SerialPortBaudRates = new List<int>
        {
            1200, 2400, 4800, 9600, 19200, 38400, 57600, 76800, 115200
        };

        /// <summary>
        /// Each value selects one panel in ShowTab. Test shows the log panel, and
        /// SYTERIABaseScanner shows the search grid.
        /// </summary>
        public enum ConfigTabs
        {
            SYTERIARemote,      // Local SYTERIA COMM port settings
            SYTERIABase,        // SYTERIA Base settings
            SYTERIABaseScanner,
            LoopbackTest,   // IP Loop Back Test
            Test,
            DriveScanner    // Scan linking modems for Drives
        }
        /// <summary>
        /// Both start at the enum default, SYTERIARemote, until the first ShowTab call.
        /// </summary>
        ConfigTabs CurrentTab;
        ConfigTabs PreviousTab;

        /// <summary>
        /// One text per IPv4 address, built by ScanNICAdapters in the form "address - type adapter
        /// name (Mask: mask)". The part before the first " - " is used as the adapter address.
        /// </summary>
        public List<string> Adapters { get; } = new List<string>();
        /// <summary>
        /// Menu items built from Adapters in the same order. AdapterMenuItem_Click clears the check
        /// mark on each one before checking the clicked item.
        /// </summary>
        public List<ToolStripMenuItem> AdapterMenuItems { get; } = new List<ToolStripMenuItem>();
        /// <summary>
        /// InitializeComponent must run first because PopulateNICCards adds items to ddbtn_NIC.
        /// PopulateNICCards runs before the scanner is created, so a saved adapter that is still
        /// present is already in SelectedAdapter when it is passed to XTendScanner.
        /// </summary>
        public frmMain()
        {
            InitializeComponent();

            PopulateNICCards();

            // Two independent modules with different link types. The serial one serves the remote
            // panel and the TCP one serves the base panel, and each keeps its own LastError.
            Device = new DigiModule(ATCmd.AtCmdLlcType.Serial);
            DeviceTcp = new DigiModule(ATCmd.AtCmdLlcType.Tcp);
            Scanner = new XTendScanner(SelectedAdapter);
            Loopback = new WMELoopback();
            DriveScanner = new DriveScanner();

            nState = OperationStates.Idle;

            // These subscriptions route every background result into the form. The handlers can
            // run on other threads, so the methods they call marshal to the UI thread before
            // touching controls.
            Device.OnOperationComplete += Operation_OnEvent;
            DeviceTcp.OnOperationComplete += TcpOperation_OnEvent;
            Scanner.OnEvent += Scanner_OnEvent;
            Loopback.OnEvent += Loopback_OnEvent;
            DriveScanner.OnNodeChanged += DriveScanner_OnNodeChanged;
            DriveScanner.OnEvent += DriveScanner_OnEvent;
        }
        /// <summary>
        /// Only clears the two module references. No events are unsubscribed and nothing is stopped
        /// here.
        /// </summary>
        ~frmMain()
        {
            Device = null;
            DeviceTcp = null;
        }

        #region DriveScan

        /// <summary>
        /// Passes each drive-node change to UpdateTreeNode, which marshals to the UI thread and
        /// edits the tree.
        /// </summary>
        private void DriveScanner_OnNodeChanged(object sender, DriveNodeEventArgs driveNodeEventArguments)
        {
            UpdateTreeNode(driveNodeEventArguments);
        }

        /// <summary>
        /// Only two drive-scan events are handled, and both end the scan. StopDriveScan runs before
        /// RaiseError, so the state is Idle and the Start button is enabled again while the modal
        /// error box is open. Other event kinds are ignored.
        /// </summary>
        private void DriveScanner_OnEvent(object sender, DriveScanEventArgs e)
        {
            switch (e.nEvent)
            {
                case DriveScanEvent.ConnectFailed:
                    StopDriveScan();
                    RaiseError(JaltadexErrors.CE205);
                    break;
                case DriveScanEvent.ConnectionClosedByDevice:
                    StopDriveScan();
                    RaiseError(JaltadexErrors.CE209);
                    break;
            }
        }

        private delegate void TreeUpdateCallback(DriveNodeEventArgs e);
        /// <summary>
        /// Keeps one tree node per slave address under RootNode. Connected updates or adds a node,
        /// and Disconnected removes it. Exceptions are written to the console and never rethrown,
        /// so a bad event only leaves the tree unchanged.
        /// </summary>
        private void UpdateTreeNode(DriveNodeEventArgs driveNodeEventArguments)
        {
            // Drive events arrive from the scanner's thread, so the call is re-run on the UI
            // thread with the same arguments before any control is touched.
            if (tvDriveScannerDriveNodes.InvokeRequired)
            {
                TreeUpdateCallback d = UpdateTreeNode;
                Invoke(d, new object[] { driveNodeEventArguments });
                return;
            }

            // Node key built from the slave address as two uppercase hex digits. Address 10 gives
            // key "sa0A" and node text "0A: " followed by the description, so a later event for
            // the same address finds this node.
            string key = $"sa{driveNodeEventArguments.nSlaveAddr:X2}";
            // The status bar shows the current state text followed by the hex address being
            // reported, so the user sees each address the scan reaches.
            siStatus.Text = GetStatusText(nState) + " " + TypeConverters.DecToHex(driveNodeEventArguments.nSlaveAddr);
            try
            {
                TreeNode n;
                switch (driveNodeEventArguments.nState)
                {
                    case NodeStates.Connected:
                        // For a node that already exists only its text is refreshed. The tree is
                        // not re-sorted because the key, and so the position, does not change.
                        if (RootNode.Nodes.ContainsKey(key))
                        {
                            n = RootNode.Nodes[key];
                            if (n != null)
                            {
                                n.Text = string.Format("{0:X2}: {1}", driveNodeEventArguments.nSlaveAddr, driveNodeEventArguments.sNodeDesc);
                            }
                        }
                        else
                        {
                            // BeginUpdate and EndUpdate wrap the add, expand and sort so the tree
                            // repaints once. Sort orders the nodes with the NodeSorter that
                            // InitializeGUI installed.
                            tvDriveScannerDriveNodes.BeginUpdate();
                            RootNode.Nodes.Add(key, string.Format("{0:X2}: {1}", driveNodeEventArguments.nSlaveAddr, driveNodeEventArguments.sNodeDesc), IMG_NODE, IMG_NODE);
                            RootNode.ExpandAll();
                            tvDriveScannerDriveNodes.Sort();
                            tvDriveScannerDriveNodes.EndUpdate();
                        }
                        break;
                    case NodeStates.Disconnected:
                        // Removal happens only when the key exists, so a repeated Disconnected
                        // event for the same address does nothing.
                        if (RootNode.Nodes.ContainsKey(key))
                        {
                            tvDriveScannerDriveNodes.BeginUpdate();
                            RootNode.Nodes.RemoveByKey(key);
                            tvDriveScannerDriveNodes.EndUpdate();
                        }
                        break;
                }

            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: {0}\r\n    Message: {1}", e, e.Message);
            }
        }

        #endregion

        #region Form Methods

        /// <summary>
        /// Order matters here. The log hook comes first so later output reaches txtLog, and the
        /// arguments are read before InitializeGUI, which checks bDebugMode. LoadSettings runs
        /// after the combos are filled because it selects entries by their ItemData.
        /// </summary>
        private void FrmMain_Load(object sender, EventArgs e)
        {
            Log.OnEvent += LogEventHandler;
            ProcessCommandLineArgs();
            InitializeGUI();
            LoadSettings();
            // The scanner starts with the demo flag that the menu item currently shows. The same
            // flag is copied again whenever an adapter is chosen.
            Scanner.ShowOnlineDemo = miHelpAddOnlineDemoToSearch.Checked;
            // Checks the adapter menu item whose address part, the text before " - ", equals
            // SelectedAdapter. When nothing matches, for instance with "No NIC Selected", no item
            // is checked.
            foreach (ToolStripMenuItem tsmi in ddbtn_NIC.DropDownItems)
            {
                var array = Regex.Split(tsmi.Text, " - ");
                if (array[0] == SelectedAdapter)
                {
                    tsmi.Checked = true;
                }
            }
        }

        /// <summary>
        /// Fills every combo with ComboListItem entries, each holding display text and an integer
        /// ItemData that GetSelection returns. It then sets default selections and input values,
        /// shows the search tab, docks the panels and builds the drive tree root.
        /// </summary>
        private void InitializeGUI()
        {
            // One entry per available port, shown as "PortName - Description" with the port number
            // as ItemData. Read and Write pass that number to the serial module.
            foreach (var port in COMPortManager.AvailableComPorts)
            {
                Console.Write("  String: {0}\n  Port Name: {1}\n  Caption: {2}\n  Description: {3}\n  Manufacturer: {4}\n\n",
                              port.ToString(), port.PortName, port.Caption, port.Description, port.Manufacturer);
                cboSYTERIARemoteSerialPort.Items.Add(new ComboListItem(string.Format("{0} - {1}", port.PortName, port.Description), port.PortNumber));
            }
            Console.WriteLine();
            // With no ports the combo stays at SelectedIndex -1, so GetSelection returns -1 and
            // Read passes 65535 as the port number.
            if (cboSYTERIARemoteSerialPort.Items.Count > 0)
            {
                cboSYTERIARemoteSerialPort.SelectedIndex = 0;
            }

            // Lists every BaudRates name except BdCustom. TrimStart removes leading 'B' and 'd'
            // characters, so a name made of "Bd" followed by digits shows only the digits. The
            // ItemData is the enum value, which SetSelection matches against.
            string[] names = Enum.GetNames(typeof(BaudRates));
            foreach (string name in names)
            {
                if ((BaudRates)Enum.Parse(typeof(BaudRates), name) != BaudRates.BdCustom)
                {
                    cboSYTERIARemoteBaudRate.Items.Add(
                        new ComboListItem(name.TrimStart('B', 'd'), (int)Enum.Parse(typeof(BaudRates), name)));
                }
            }
            // Read maps the selected position, not the ItemData, through SerialPortBaudRates. The
            // order of this list and that array therefore has to line up entry for entry.
            cboSYTERIARemoteBaudRate.SelectedIndex = 3;            

            string[] NameArray = Enum.GetNames(typeof(DataBits));
            foreach (string name in NameArray)
            {
                // Data-bits names are shown without any leading 'D', 'B' or '_' characters, and
                // the ItemData carries the enum value.
                cboSYTERIARemoteDataBits.Items.Add( new ComboListItem(name.TrimStart('D', 'B', '_'), 
                    (int)Enum.Parse(typeof(DataBits), name)));
            }
            cboSYTERIARemoteDataBits.SelectedIndex = 0;

            // Parity and stop bits list their enum names unchanged, with the enum values as
            // ItemData. Write casts those values back to Parity and StopBits.
            string[] PNameArray = Enum.GetNames(typeof(Parity));
            foreach (string name in PNameArray)
            {
                cboSYTERIARemoteParity.Items.Add(new ComboListItem(name, (int)Enum.Parse(typeof(Parity), name)));
            }
            cboSYTERIARemoteParity.SelectedIndex = 0;

            string[] SBNameArray = Enum.GetNames(typeof(StopBits));
            foreach (string name in SBNameArray)
            {
                cboSYTERIARemoteStopBits.Items.Add(new ComboListItem(name, (int)Enum.Parse(typeof(StopBits), name)));
            }
            cboSYTERIARemoteStopBits.SelectedIndex = 1;

            // Bay choices: Default is 0, Bay 1 to Bay 15 are 1 to 15, Generic is 16 and Custom is
            // 17. Write and WriteTcp cast the ItemData straight to ParameterSets, so these numbers
            // must keep agreeing with that enum.
            cboRNSBayNumber.Items.Add(new ComboListItem("Default", 0));
            cboRNSBayNumber.Items.Add(new ComboListItem("Bay 1", 1));
            cboRNSBayNumber.Items.Add(new ComboListItem("Bay 2", 2));
            cboRNSBayNumber.Items.Add(new ComboListItem("Bay 3", 3));
            cboRNSBayNumber.Items.Add(new ComboListItem("Bay 4", 4));
            cboRNSBayNumber.Items.Add(new ComboListItem("Bay 5", 5));
            cboRNSBayNumber.Items.Add(new ComboListItem("Bay 6", 6));
            cboRNSBayNumber.Items.Add(new ComboListItem("Bay 7", 7));
            cboRNSBayNumber.Items.Add(new ComboListItem("Bay 8", 8));
            cboRNSBayNumber.Items.Add(new ComboListItem("Bay 9", 9));
            cboRNSBayNumber.Items.Add(new ComboListItem("Bay 10", 10));
            cboRNSBayNumber.Items.Add(new ComboListItem("Bay 11", 11));
            cboRNSBayNumber.Items.Add(new ComboListItem("Bay 12", 12));
            cboRNSBayNumber.Items.Add(new ComboListItem("Bay 13", 13));
            cboRNSBayNumber.Items.Add(new ComboListItem("Bay 14", 14));
            cboRNSBayNumber.Items.Add(new ComboListItem("Bay 15", 15));
            cboRNSBayNumber.Items.Add(new ComboListItem("Generic", 16));
            cboRNSBayNumber.Items.Add(new ComboListItem("Custom", 17));
            cboRNSBayNumber.SelectedIndex = 0;

            // The ItemData is the timeout in milliseconds, which StartDriveScan and the timeout
            // handler pass to DriveScanner.SetTimeout. LoadSettings selects an entry by this value
            // through SetGenericSel.
            cboDriveScannerTimeout.Items.Add(new ComboListItem("100 ms", 100));     // 0
            cboDriveScannerTimeout.Items.Add(new ComboListItem("250 ms", 250));     // 1
            cboDriveScannerTimeout.Items.Add(new ComboListItem("500 ms", 500));     // 2
            cboDriveScannerTimeout.Items.Add(new ComboListItem("1 s", 1000));       // 3
            cboDriveScannerTimeout.Items.Add(new ComboListItem("1.5 s", 1500));     // 4
            cboDriveScannerTimeout.Items.Add(new ComboListItem("2 s", 2000));       // 5
            cboDriveScannerTimeout.Items.Add(new ComboListItem("2.5 s", 2500));     // 6
            cboDriveScannerTimeout.Items.Add(new ComboListItem("3 s", 3000));       // 7
            cboDriveScannerTimeout.Items.Add(new ComboListItem("5 s", 5000));       // 8
            cboDriveScannerTimeout.Items.Add(new ComboListItem("10 s", 10000));     // 9
            cboDriveScannerTimeout.SelectedIndex = 3;

            // Network IDs: Default is 20, IDs 1 to 15 carry 21 to 35, and Custom carries 37.
            // UpdateRNSSettings and UpdateRemoteSettings select by position, using index n for ID
            // n and index 16 for Custom, so the entries must stay in this order.
            cboRNSNetworkIDs.Items.Add(new ComboListItem("Default", 20));

            cboRNSNetworkIDs.Items.Add(new ComboListItem("1", 21));
            cboRNSNetworkIDs.Items.Add(new ComboListItem("2", 22));
            cboRNSNetworkIDs.Items.Add(new ComboListItem("3", 23));
            cboRNSNetworkIDs.Items.Add(new ComboListItem("4", 24));
            cboRNSNetworkIDs.Items.Add(new ComboListItem("5", 25));
            cboRNSNetworkIDs.Items.Add(new ComboListItem("6", 26));
            cboRNSNetworkIDs.Items.Add(new ComboListItem("7", 27));
            cboRNSNetworkIDs.Items.Add(new ComboListItem("8", 28));
            cboRNSNetworkIDs.Items.Add(new ComboListItem("9", 29));
            cboRNSNetworkIDs.Items.Add(new ComboListItem("10", 30));
            cboRNSNetworkIDs.Items.Add(new ComboListItem("11", 31));
            cboRNSNetworkIDs.Items.Add(new ComboListItem("12", 32));
            cboRNSNetworkIDs.Items.Add(new ComboListItem("13", 33));
            cboRNSNetworkIDs.Items.Add(new ComboListItem("14", 34));
            cboRNSNetworkIDs.Items.Add(new ComboListItem("15", 35));

            cboRNSNetworkIDs.Items.Add(new ComboListItem("Custom", 37));

            cboRNSNetworkIDs.SelectedIndex = 0;

            // Set up manual entry settings for custom IP scan and direct connect
            txtSYTERIABaseEthernetIPAddress.Text = Default.IpAddress;
            // These defaults show until LoadSettings replaces the IP address, subnet and MAC with
            // stored values. The gateway is not stored, so it keeps the default.
            txtSYTERIABaseEthernetSubnet.Text = Default.SubNet;
            txtSYTERIABaseEthernetGateway.Text = Default.Gateway;
            txtSYTERIABaseEthernetMACAddress.Text = Default.MacAddress;

            // The first ShowTab call turns the initial CurrentTab into PreviousTab, so no search
            // starts here. Setting Dock to Fill afterwards lets whichever panel is visible cover
            // the client area.
            ShowTab(ConfigTabs.SYTERIABaseScanner);
            panelSYTERIARemote.Dock = DockStyle.Fill;
            panelSYTERIABase.Dock = DockStyle.Fill;
            panelSYTERIABaseSearch.Dock = DockStyle.Fill;
            panelTest.Dock = DockStyle.Fill;
            panelLoopbackTest.Dock = DockStyle.Fill;
            panelDriveScanner.Dock = DockStyle.Fill;

            // Hide the locked label
            lblSYTERIABaseLocked.Visible = false;

            // Should we show the test menu and the online demo item?
            if (bDebugMode)
            {
                miTest.Visible = true;
                miTest.Enabled = true;
                miHelpAddOnlineDemoToSearch.Visible = true;
                miHelpAddOnlineDemoToSearch.Enabled = true;
            }

            // The tree is rebuilt with its single root node. The custom sorter is installed before
            // any drive nodes exist so every later Sort uses it.
            tvDriveScannerDriveNodes.Nodes.Clear();
            RootNode = tvDriveScannerDriveNodes.Nodes.Add(ROOT_KEY, "Network", IMG_FOLDER);
            tvDriveScannerDriveNodes.TreeViewNodeSorter = new NodeSorter();

            siLocalAdapter.Text = "Current Local Adapter: " + SelectedAdapter;
            // "No NIC Selected" is the value the SelectedAdapter getter returns when no adapter
            // was restored. Either that value or the same text stored in settings turns the NIC
            // button red and shows "Select NIC".
            if (Settings.Default.SelectedNICIpAddress == "No NIC Selected" || SelectedAdapter == "No NIC Selected")
            {
                ddbtn_NIC.BackColor = Color.Red;
                ddbtn_NIC.Text = "Select NIC";
            }
            else
            {
                ddbtn_NIC.BackColor = Color.Green;
                ddbtn_NIC.Text = "Change NIC";
            }
        }

        #endregion

        #region Config Methods

        /// <summary>
        /// Starts a serial read of the remote radio. On success Operation_Body fills the serial and
        /// radio controls, and on failure it shows Device.LastError.
        /// </summary>
        private void Read()
        {
            // With nothing selected GetSelection returns -1, and the ushort cast turns that into
            // port number 65535.
            UInt16 nPort = (ushort)GetSelection(cboSYTERIARemoteSerialPort);
            int nSerialBaud;

            // With no port selected the name is empty and BeginRead reports the missing port.
            string sPortName = cboSYTERIARemoteSerialPort.SelectedItem?.ToString();
            // Relies on the baud combo always having a selection. InitializeGUI sets index 3, and
            // SelectedIndex -1 would be out of range for the list.
            nSerialBaud = SerialPortBaudRates[cboSYTERIARemoteBaudRate.SelectedIndex];

            // nState is set before BeginRead because the completion handler compares the reported
            // operation with it. If BeginRead returns false, Stop unlocks the UI and the module's
            // LastError is shown.
            ChangeState(OperationStates.Read);
            UpdateEnables(true);

            Console.WriteLine($"Read Started:\n  Port Name: {sPortName}\n  Port Number: {nPort}\n  Baud: {nSerialBaud}");
            if (!Device.BeginRead(nPort, nSerialBaud))
            {
                Stop();
                RaiseError(Device.LastError);
            }
        }

        /// <summary>
        /// Collects the serial and radio settings for the selected device family and starts a
        /// serial write. It returns without writing for an XTend Custom bay, a Custom baud entry or
        /// any other device type. These early returns leave nState and the enables unchanged.
        /// </summary>
        private void Write()
        {
            UInt16 nSerialPort;
            ParameterSets nBayNumber;
            string sCustomNetworkID = string.Empty;
            string sRadioName = string.Empty;
            string sSerialNumberHigh = string.Empty;
            string sSerialNumberLow = string.Empty;
            bool bEnableEncryption = false;
            string sEncryptionKey = string.Empty;
            BaudRates nSerialBaud;
            Parity nSerialParity;
            StopBits nSerialStopBits;
            bool bBaudOnly = false;

            // Each value is the selected entry's ItemData cast to its enum. An empty combo gives
            // -1 cast to the enum.
            nSerialPort = (ushort)GetSelection(cboSYTERIARemoteSerialPort);
            nSerialBaud = (BaudRates)GetSelection(cboSYTERIARemoteBaudRate);
            nSerialParity = (Parity)GetSelection(cboSYTERIARemoteParity);
            nSerialStopBits = (StopBits)GetSelection(cboSYTERIARemoteStopBits);

            switch (SelectedDigiDeviceType)
            {
                case DigiDeviceType.XBee:
                    // For XBee the network-ID combo supplies the parameter set. Only the Custom
                    // entry also passes the typed ID text.
                    nBayNumber = (ParameterSets)GetSelection(cboRNSNetworkIDs);
                    if (nBayNumber == ParameterSets.XBeeCustom)
                    {
                        sCustomNetworkID = txtRNSNetworkIDCustom.Text;
                    }
                    sRadioName = txtRNSRadioName.Text;
                    string sSerialNumberRaw = txtRNSBaseSerialNumber.Text;
                    // The base serial number is split into a 6-character high part and the
                    // remainder as the low part. For example, "ABCDEF123456" gives "ABCDEF" and
                    // "123456". Shorter text is all high part, and an empty one leaves both empty.
                    sSerialNumberHigh = sSerialNumberRaw.Substring(0, Math.Min(6, sSerialNumberRaw.Length));
                    sSerialNumberLow = sSerialNumberRaw.Substring(sSerialNumberHigh.Length);
                    Console.WriteLine($"Destination Address:\n  High: {sSerialNumberHigh}\n   Low: {sSerialNumberLow}\n");
                    break;
                case DigiDeviceType.XTend:
                    // For XTend the bay combo supplies the parameter set. Values above
                    // ParameterSet.nXBeeParameterSetEnumOffset are brought down by subtracting
                    // that offset before they are sent.
                    nBayNumber = (ParameterSets)GetSelection(cboRNSBayNumber);
                    if (nBayNumber == ParameterSets.Custom)
                        return;
                    else if ((int)nBayNumber > ParameterSet.nXBeeParameterSetEnumOffset)
                        nBayNumber = (ParameterSets)((int)nBayNumber - ParameterSet.nXBeeParameterSetEnumOffset);
                    // A baud combo showing the 0xFF Custom entry, which SetSelection adds when a
                    // read returned an unlisted rate, stops the write.
                    if ((ushort)nSerialBaud == CUSTOVALUE)
                        return;
                    break;
                default:
                    return;
            }

            // The key text is sent only when encryption is checked. Otherwise an empty key goes
            // out with the flag false.
            bEnableEncryption = chkRNSEncryptionEnabled.Checked;
            if (bEnableEncryption)
            {
                sEncryptionKey = txtRNSEncryptionKey.Text;
            }

            // State and locks are set just before BeginWrite so the Write completion is matched. A
            // false return unlocks the UI and reports the module's LastError.
            ChangeState(OperationStates.Write);
            UpdateEnables(true);

            if (!Device.BeginWrite(nSerialPort, nBayNumber, sCustomNetworkID, sRadioName, 
                sSerialNumberHigh, sSerialNumberLow, bEnableEncryption, sEncryptionKey, nSerialBaud, nSerialParity, nSerialStopBits, bBaudOnly))
            {
                Stop();
                RaiseError(Device.LastError);
            }
        }

        /// <summary>
        /// Runs the serial module's Test1 on the selected port using the same begin and report
        /// pattern. Operation_Body has no case for Test1, so its completion is not acted on there.
        /// </summary>
        private void Test1()
        {
            UInt16 nPort;

            nPort = (ushort)GetSelection(cboSYTERIARemoteSerialPort);

            ChangeState(OperationStates.Test1);
            UpdateEnables(true);

            if (!Device.BeginTest1(nPort))
            {
                Stop();
                RaiseError(Device.LastError);
            }
        }

        #endregion

        #region Tcp Methods

        /// <summary>
        /// Reads a base by its MAC rather than its IP. If the scanner already lists that MAC, the
        /// device's GetBay is called directly. Otherwise a MAC search starts, and FindMacCompleted
        /// calls ReadTcp with the found address because nState is Read.
        /// </summary>
        private void ReadTcp()
        {
            string sMac = txtSYTERIABaseEthernetMACAddress.Text;

            ChangeState(OperationStates.Read);
            UpdateEnables(true);

            // First, find out if the mac address is already known

            IDevice device = Scanner.DigiDevices.Find(dev => dev.MACAddress == sMac);
            // The MAC is compared as exact text with the scanner's entries, so the control's
            // format has to match the one the scanner stores.
            if (device != null)
            {
                device.GetBay();
                return;
            }

            // It's not, so start up a search
            Scanner.StartFindMac(sMac);
        }

        /// <summary>
        /// Direct TCP read of the base at the given address. The result reaches TcpOperation_Body,
        /// which fills the radio controls for XBee or the bay combo for other families.
        /// </summary>
        private void ReadTcp(string sIpAddress)
        {
            ChangeState(OperationStates.Read);
            UpdateEnables(true);

            if (!DeviceTcp.BeginRead(sIpAddress))
            {
                Stop();
                RaiseError(DeviceTcp.LastError);
            }
        }

        private delegate void VoidCallback();
        /// <summary>
        /// Write by MAC. It marshals to the UI thread, sets the Write state and searches for the
        /// MAC, and FindMacCompleted then calls WriteTcp with the found address.
        /// </summary>
        private void WriteTcp()
        {
            if (txtSYTERIABaseEthernetMACAddress.InvokeRequired)
            {
                VoidCallback d = new VoidCallback(WriteTcp);
                Invoke(d, new object[] { });
                return;
            }


            string sMac = txtSYTERIABaseEthernetMACAddress.Text;

            ChangeState(OperationStates.Write);
            UpdateEnables(true);

            Scanner.StartFindMac(sMac);
        }

        private delegate void StringArgCallback(string text);
        /// <summary>
        /// Writes the radio settings over TCP to the given address. It can be called from
        /// Scanner_OnEvent on a scanner thread, so it marshals first. An XTend Custom bay or an
        /// unknown family returns before any state is changed.
        /// </summary>
        private void WriteTcp(string sIpAddress)
        {
            if (cboRNSBayNumber.InvokeRequired)
            {
                StringArgCallback d = new StringArgCallback(WriteTcp);
                Invoke(d, new object[] { sIpAddress });
                return;
            }

            ParameterSets nBayNumber;
            string sCustomNetworkID = string.Empty;
            string sRadioName = string.Empty;
            bool bEncryptionEnabled = false;
            string sEncryptionKey = string.Empty;

            // Unlike the serial Write, this path sends no serial parameters or base serial number.
            // XBee contributes the network ID, the optional custom ID and the radio name.
            switch (SelectedDigiDeviceType)
            {
                case DigiDeviceType.XTend:
                    nBayNumber = (ParameterSets)GetSelection(cboRNSBayNumber);
                    if (nBayNumber == ParameterSets.Custom)
                        return;
                    else if ((int)nBayNumber > ParameterSet.nXBeeParameterSetEnumOffset)
                        nBayNumber = (ParameterSets)((int)nBayNumber - ParameterSet.nXBeeParameterSetEnumOffset);
                    break;
                case DigiDeviceType.XBee:
                    nBayNumber = (ParameterSets)GetSelection(cboRNSNetworkIDs);
                    if (nBayNumber == ParameterSets.XBeeCustom)
                    {
                        sCustomNetworkID = txtRNSNetworkIDCustom.Text;
                    }
                    sRadioName = txtRNSRadioName.Text;
                    break;
                default:
                    return;
            }

            // The key goes out only with encryption checked. Unchecking the box also empties the
            // key field through chkRNSEncryptionEnabled_CheckedChanged.
            bEncryptionEnabled = chkRNSEncryptionEnabled.Checked;
            if (bEncryptionEnabled)
            {
                sEncryptionKey = txtRNSEncryptionKey.Text;
            }

            ChangeState(OperationStates.Write);
            UpdateEnables(true);
            // A false return from BeginWrite unlocks the UI and shows DeviceTcp.LastError.
            // Otherwise TcpOperation_Body handles the Write completion.
            if (!DeviceTcp.BeginWrite(sIpAddress, nBayNumber, sCustomNetworkID, sRadioName, bEncryptionEnabled, sEncryptionKey))
            {
                Stop();
                RaiseError(DeviceTcp.LastError);
                return;
            }
        }

        /// <summary>
        /// Reads the base's network settings by MAC. The ReadNetSettings state makes
        /// FindMacCompleted continue with the address overload, and ReadSettingsCompleted then
        /// copies the scanner's values into the IP controls.
        /// </summary>
        private void ReadTcpNetworkSettings()
        {
            if (txtSYTERIABaseEthernetMACAddress.InvokeRequired)
            {
                VoidCallback d = new VoidCallback(ReadTcpNetworkSettings);
                Invoke(d, new object[] { });
                return;
            }


            string sMac = txtSYTERIABaseEthernetMACAddress.Text;

            ChangeState(OperationStates.ReadNetSettings);
            UpdateEnables(true);

            Scanner.StartFindMac(sMac);
        }

        /// <summary>
        /// A StartRead that cannot begin only unlocks the UI. No error box is shown on this path.
        /// </summary>
        private void ReadTcpNetworkSettings(string sIpAddress)
        {
            ChangeState(OperationStates.ReadNetSettings);
            UpdateEnables(true);

            if (!Scanner.StartRead(sIpAddress))
            {
                Stop();
            }
        }

        /// <summary>
        /// Writes the ethernet settings to the SYTERIA Base.  All parameters are entered on the GUI.
        /// </summary>
        private bool WriteTcpNetworkSettings(bool bDefaultIp = false)
        {
            // Neither branch changes nState or the enables. The result is true only when a known
            // device's AssignIP returns true.
            bool bRet = false;

            string sMac = txtSYTERIABaseEthernetMACAddress.Text;

            // Looks up the MAC in the scanner's last results by exact text match. Without a match
            // the default branch does nothing, and the other branch falls back to the scanner.
            IDevice device = Scanner.DigiDevices.Find(dev => dev.MACAddress == sMac);

            if (bDefaultIp)
            {
                // The default branch sends a fixed address with mask 255.0.0.0. The gateway passed
                // is whatever an earlier call left in sDestGateway, which is null if there was
                // none.
                sDestIp = "169.254.1.100";
                sDestMask =  "255.0.0.0";

                if (device != null)
                    bRet = device.AssignIP(sDestIp, sDestMask, sDestGateway);
            }
            else
            {
                // The values are taken from the IP controls and kept in the fields. A later
                // ReadSettingsCompleted in the WriteNetSettings state passes them to
                // Scanner.StartWrite.
                sDestIp = txtSYTERIABaseEthernetIPAddress.Text;
                sDestMask = txtSYTERIABaseEthernetSubnet.Text;
                sDestGateway = txtSYTERIABaseEthernetGateway.Text;
                Console.WriteLine("Setting Ethernet Settings:\n  IP Address: {0}\n  Subnet Mask: {1}\n  Gateway: {2}\n",
                    sDestIp, sDestMask, sDestGateway);
                // An unknown MAC falls back to a scanner-driven assignment that gets only the MAC
                // and IP. That path returns false even though a request was started, and
                // IPSetCompleted follows once its frame has been sent.
                if (device != null)
                    bRet = device.AssignIP(sDestIp, sDestMask, sDestGateway);
                else
                    Scanner.StartAssignIp(sMac, sDestIp);
            }

            return bRet;
        }

        /// <summary>
        /// Only records the WriteNetSettings state and locks the UI. Its caller in Scanner_OnEvent
        /// calls Stop straight afterwards.
        /// </summary>
        private void WriteTcpNetworkSettings(string sIpAddress)
        {
            ChangeState(OperationStates.WriteNetSettings);
            UpdateEnables(true);
        }

        #endregion

        #region Common Methods

        /// <summary>
        /// Only returns the form to Idle and unlocks the controls. It calls nothing on the modules
        /// or the scanner, so any work they have in progress carries on.
        /// </summary>
        private void Stop()
        {
            ChangeState(OperationStates.Idle);
            UpdateEnables(false);
        }

        /// <summary>
        /// Only LogEventArgs carry text. Other argument types raised by Log are ignored.
        /// </summary>
        private void LogEventHandler(object sender, EventArgs e)
        {
            if (e is LogEventArgs)
            {
                LogEventArgs args = e as LogEventArgs;
                AddToLog(args.sAppend);
            }
        }

        private delegate void AddToLogCallback(string text);
        /// <summary>
        /// Appends text to the test-panel log from any thread by marshalling first. It then moves
        /// the caret to the end and scrolls there so the newest entry stays in view.
        /// </summary>
        private void AddToLog(string text)
        {
            if (txtLog.InvokeRequired)
            {
                AddToLogCallback d = new AddToLogCallback(AddToLog);
                Invoke(d, new object[] { text });
                return;
            }

            // Text is reassigned as a whole, so each append rebuilds the full log string.
            txtLog.Text += text;
            if (bAppendCr)
            {
                txtLog.Text += "\r\n";
            }
            txtLog.SelectionStart = txtLog.Text.Length;
            txtLog.ScrollToCaret();
        }

        /// <summary>
        /// Returns the ItemData of the selected entry, or -1 when nothing is selected. Callers cast
        /// the result, so -1 becomes 65535 as a ushort and 255 as a byte.
        /// </summary>
        private int GetSelection(ComboBox pCombo)
        {
            if (pCombo.SelectedIndex >= 0)
            {
                ComboListItem pItem = (ComboListItem)pCombo.Items[pCombo.SelectedIndex];

                if (pItem != null)
                {
                    return pItem.ItemData;
                }
                return (-1);
            }
            return (-1);
        }

        private delegate void SetSelCallback(ComboBox pCombo, int nValue);
        /// <summary>
        /// Selects the entry whose ItemData equals nValue and removes any Custom entry. When no
        /// entry matches, it selects the single "Custom" entry with ItemData 0xFF, appending one if
        /// needed. For example, reading a bay value that has no entry leaves the bay combo showing
        /// "Custom".
        /// </summary>
        private void SetSelection(ComboBox pCombo, int nValue)
        {
            if (pCombo.InvokeRequired)
            {
                SetSelCallback d = new SetSelCallback(SetSelection);
                Invoke(d, new object[] { pCombo, nValue });
                return;
            }

            int n;

            // A linear search by ItemData that stops at the first match. Duplicate data values
            // would always resolve to the earlier entry.
            for (n = 0; n < pCombo.Items.Count; n++)
            {
                if (((ComboListItem)pCombo.Items[n]).ItemData == nValue)
                {
                    pCombo.SelectedIndex = n;
                    ClearCustomItem(pCombo);
                    return;
                }
            }

            // Reuses an existing Custom entry, so repeated unmatched values never add a second
            // one.
            int nIndex = GetCustomIndex(pCombo);
            if (nIndex < 0)
            {
                nIndex = pCombo.Items.Add(new ComboListItem("Custom", CUSTOVALUE));
            }
            pCombo.SelectedIndex = nIndex;
        }

        /// <summary>
        /// Removes only the first entry with ItemData 0xFF. SetSelection never adds more than one,
        /// so that one is enough.
        /// </summary>
        private void ClearCustomItem(ComboBox pCombo)
        {
            for (int n = 0; n < pCombo.Items.Count; n++)
            {
                ComboListItem pItem = (ComboListItem)pCombo.Items[n];
                if (pItem.ItemData == CUSTOVALUE)
                {
                    pCombo.Items.Remove(pItem);
                    return;
                }
            }
        }

        /// <summary>
        /// Like SetSelection, but an unmatched value falls back to index 0 instead of adding
        /// Custom. A stored timeout of 1200 is within range but has no entry, so it selects "100
        /// ms". An empty combo is left untouched.
        /// </summary>
        private void SetGenericSel(ComboBox pCombo, int nValue)
        {
            if (pCombo.InvokeRequired)
            {
                SetSelCallback d = new SetSelCallback(SetGenericSel);
                Invoke(d, new object[] { pCombo, nValue });
                return;
            }

            if (pCombo.Items.Count == 0)
                return;

            for (int n = 0; n < pCombo.Items.Count; n++)
            {
                if (((ComboListItem)pCombo.Items[n]).ItemData == nValue)
                {
                    pCombo.SelectedIndex = n;
                    return;
                }
            }
            pCombo.SelectedIndex = 0;
        }

        private delegate void UpdateNetCallback(string sIPAddress, string sSubnetMask, string sGatewayAddress);
        /// <summary>
        /// Puts the read IP, mask and gateway into the base Ethernet controls. It marshals first
        /// because ReadSettingsCompleted can arrive on a scanner thread.
        /// </summary>
        private void UpdateNetSettings(string sIPAddress, string sSubnetMask, string sGatewayAddress)
        {
            if (txtSYTERIABaseEthernetIPAddress.InvokeRequired)
            {
                UpdateNetCallback d = new UpdateNetCallback(UpdateNetSettings);
                Invoke(d, new object[] { sIPAddress, sSubnetMask, sGatewayAddress });
                return;
            }

            txtSYTERIABaseEthernetIPAddress.Text = sIPAddress;
            txtSYTERIABaseEthernetSubnet.Text = sSubnetMask;
            txtSYTERIABaseEthernetGateway.Text = sGatewayAddress;
        }

        private delegate void UpdateRNSCallback(string sRadioName, string sSerialNumber, string sBaseSerialNumber, string sNetworkID, bool bEncryptionEnabled);
        /// <summary>
        /// Shows base radio values that were read over TCP or replayed by ShowTab, and records them
        /// in the snapshot fields. It marshals when any of the listed controls needs Invoke.
        /// </summary>
        private void UpdateRNSSettings(string sRadioName, string sSerialNumber, string sBaseSerialNumber, string sNetworkID, bool bEncryptionEnabled)
        {
            if (txtRNSNetworkIDCustom.InvokeRequired || txtRNSRadioSerialNumber.InvokeRequired || txtRNSBaseSerialNumber.InvokeRequired ||
                cboRNSNetworkIDs.InvokeRequired || chkRNSEncryptionEnabled.InvokeRequired)
            {
                UpdateRNSCallback d = new UpdateRNSCallback(UpdateRNSSettings);
                Invoke(d, new object[] { sRadioName, sSerialNumber, sBaseSerialNumber, sNetworkID, bEncryptionEnabled });
                return;
            }

            txtRNSRadioName.Text = sRadioName;
            sSelectedSYTERIABaseRadioName = sRadioName;

            txtRNSRadioSerialNumber.Text = sSerialNumber;
            
            txtRNSBaseSerialNumber.Text = sBaseSerialNumber;
            sSelectedSYTERIABaseRadioSN = sBaseSerialNumber;
            
            chkRNSEncryptionEnabled.Checked = bEncryptionEnabled;
            bSelectedSYTERIABaseEncryptionEnabled = bEncryptionEnabled;

            // The encryption string box is always emptied. The key box gets the text "1" when
            // encryption is on and is emptied when it is off.
            txtRNSEncryptionString.Text = string.Empty;
            txtRNSEncryptionKey.Text = (bEncryptionEnabled) ? "1" : "";

            sSelectedSYTERIABaseNetworkID = sNetworkID;
            int nIndex;
            // The network ID is parsed as hex. A null ID, as the snapshot fields are before any
            // read, parses to 0 and so ends up at Default.
            nIndex = Convert.ToInt32(sNetworkID, 16);
            Console.WriteLine($"NetworkID(int : hex): {nIndex} : 0x{nIndex:X}");
            // Subtracting 0x2000 turns the ID into a combo position. "2005" gives 0x2005 - 0x2000
            // = 5, which selects entry "5". "2010" gives 16, which selects Custom with "2010" in
            // the custom box. A result of 0 or below selects Default.
            nIndex -= 0x2000;
            Console.WriteLine($"index: {nIndex}");
            if ((nIndex > 0) && (nIndex < 16))
            {
                cboRNSNetworkIDs.SelectedIndex = nIndex;
                txtRNSNetworkIDCustom.Text = string.Empty;
            }
            else if (nIndex >= 16)
            {
                // Index 16 is the Custom entry, the seventeenth item that InitializeGUI adds.
                cboRNSNetworkIDs.SelectedIndex = 16;
                txtRNSNetworkIDCustom.Text = sNetworkID;
            }
            else
            {
                // The Default branch leaves the custom text box as it was. UpdateNetEnables
                // empties that box whenever Custom is not selected.
                cboRNSNetworkIDs.SelectedIndex = 0;
            }
            // The snapshot is taken from the controls after selection, so replaying it through
            // ShowTab reproduces the same combo position and custom text.
            nSelectedSYTERIABaseNetworkID = cboRNSNetworkIDs.SelectedIndex;
            sSelectedSYTERIABaseNetworkIDCustom = txtRNSNetworkIDCustom.Text;
        }

        private delegate void UpdateRemoteSettingsCallback(BaudRates baudrate, Parity parity, StopBits stopbits, string sRadioName, string sSerialNumber, string sNetworkID, bool bEncryptionEnabled);
        /// <summary>
        /// Shows values from a serial read. For XBee it selects baud, parity and stop bits by enum
        /// value, fills the name and serial number and maps the network ID the same way
        /// UpdateRNSSettings does. For other families only the encryption controls change. Unlike
        /// UpdateRNSSettings, it leaves the base snapshot fields alone.
        /// </summary>
        private void UpdateRemoteSettings(BaudRates baudrate, Parity parity, StopBits stopbits, string sRadioName, string sSerialNumber, string sNetworkID, bool bEncryptionEnabled)
        {
            if (cboSYTERIARemoteBaudRate.InvokeRequired || cboSYTERIARemoteParity.InvokeRequired || cboSYTERIARemoteStopBits.InvokeRequired || 
                txtRNSNetworkIDCustom.InvokeRequired || txtRNSRadioSerialNumber.InvokeRequired  ||
                cboRNSNetworkIDs.InvokeRequired || chkRNSEncryptionEnabled.InvokeRequired)
            {
                UpdateRemoteSettingsCallback d = new UpdateRemoteSettingsCallback(UpdateRemoteSettings);
                Invoke(d, new object[] { baudrate, parity, stopbits, sRadioName, sSerialNumber, sNetworkID, bEncryptionEnabled });
                return;
            }

            if (SelectedDigiDeviceType == DigiDeviceType.XBee)
            {
                // SetSelection matches the enum value against ItemData, so an unlisted baud rate
                // shows as Custom and Write then refuses to run.
                SetSelection(cboSYTERIARemoteBaudRate, (int)baudrate);
                SetSelection(cboSYTERIARemoteParity, (int)parity);
                SetSelection(cboSYTERIARemoteStopBits, (int)stopbits);

                txtRNSRadioName.Text = sRadioName;
                txtRNSRadioSerialNumber.Text = sSerialNumber;

                chkRNSEncryptionEnabled.Checked = bEncryptionEnabled;
                txtRNSEncryptionString.Text = string.Empty;
                txtRNSEncryptionKey.Text = (bEncryptionEnabled) ? "1" : "";

                int nIndex;
                // Same hex minus 0x2000 mapping as in UpdateRNSSettings. Here an ID from 1 to 15
                // leaves the custom box text as it was.
                nIndex = Convert.ToInt32(sNetworkID, 16);
                Console.WriteLine($"NetworkID(int : hex): {nIndex} : 0x{nIndex:X}");
                nIndex -= 0x2000;
                Console.WriteLine($"index: {nIndex}");
                if ((nIndex > 0) && (nIndex < 16))
                {
                    cboRNSNetworkIDs.SelectedIndex = nIndex;
                }
                else if (nIndex >= 16)
                {
                    cboRNSNetworkIDs.SelectedIndex = 16;
                    txtRNSNetworkIDCustom.Text = sNetworkID;
                }
                else
                {
                    cboRNSNetworkIDs.SelectedIndex = 0;
                }
            }
            else
            {
                // Non-XBee reads only update the encryption controls here. Operation_Body has
                // already set the baud and bay combos.
                chkRNSEncryptionEnabled.Checked = bEncryptionEnabled;
                txtRNSEncryptionString.Text = string.Empty;
                txtRNSEncryptionKey.Text = (bEncryptionEnabled) ? "1" : "";
            }
        }

        /// <summary>
        /// Position of the first entry with ItemData 0xFF, or -1 when the combo has none.
        /// </summary>
        private int GetCustomIndex(ComboBox pCombo)
        {
            for (int n = 0; n < pCombo.Items.Count; n++)
            {
                if (((ComboListItem)pCombo.Items[n]).ItemData == CUSTOVALUE)
                    return (n);
            }
            return (-1);
        }

        /// <summary>
        /// Only records the state. The status text follows on the next UpdateEnables or explicit
        /// status update.
        /// </summary>
        private void ChangeState(OperationStates NewState)
        {
            nState = NewState;
        }

        private delegate void UpdateEnablesCallback(bool bEnabled);
        /// <summary>
        /// Locks or unlocks the menu bar, the toolbar and the remote panel, and sets the wait
        /// cursor. It then recalculates the serial and network enables and shows the status text
        /// for nState, so ChangeState has to come before it.
        /// </summary>
        private void UpdateEnables(bool bStarted)
        {
            if (mbMain.InvokeRequired)
            {
                UpdateEnablesCallback d = new UpdateEnablesCallback(UpdateEnables);
                Invoke(d, new object[] { bStarted });
                return;
            }

            // The base, loopback and drive panels are not locked here. Their own buttons are
            // governed by UpdateNetEnables and the loopback and drive-scan enable methods.
            mbMain.Enabled = !bStarted;
            tbMain.Enabled = !bStarted;
            panelSYTERIARemote.Enabled = !bStarted;

            if (bStarted)
                Cursor = Cursors.WaitCursor;
            else
                Cursor = Cursors.Default;

            UpdateSerialEnables();
            UpdateNetEnables();
            siStatus.Text = GetStatusText(nState);
        }

        /// <summary>
        /// Enables the remote Write button only when both the baud and bay combos hold a non-Custom
        /// selection. bEnabled collects reasons to block, and the button gets its inverse.
        /// </summary>
        private void UpdateSerialEnables()
        {
            bool bEnabled = false;

            // Example: baud "9600" with "Bay 3" adds no block, so Write is enabled. The 0xFF
            // Custom baud entry or the "Custom" bay (17) blocks it.
            ComboListItem pItem1 = (ComboListItem)cboSYTERIARemoteBaudRate.SelectedItem;
            if (pItem1 != null)
            {
                bool bControlsEnabled;
                // The Write button is disabled when the baud combo shows the 0xFF Custom entry,
                // the bay combo shows Custom (0x11), or either combo has nothing selected.
                bControlsEnabled = (pItem1.ItemData == CUSTOVALUE);
                bEnabled |= bControlsEnabled;
            }
            else
            {
               bEnabled = true;
            }

            if (cboRNSBayNumber.SelectedIndex > cboRNSBayNumber.Items.Count)
            {
                cboRNSBayNumber.SelectedIndex = 0;
            }
            ComboListItem pItem2 = (ComboListItem)cboRNSBayNumber.SelectedItem;
            if (pItem2 != null)
            {
                bool bBaudOnly;
                bBaudOnly = (pItem2.ItemData == (int)ParameterSets.Custom);
                bEnabled |= bBaudOnly;
            }
            else
            {
                bEnabled = true;
            }

            btnSYTERIARemoteWrite.Enabled = !bEnabled;
        }

        private delegate void UpdateSerialPortCallback();
        /// <summary>
        /// Refreshes the port list when the remote tab is opened from the toolbar. It rebuilds only
        /// when the number of available ports differs from the number listed, and then tries to
        /// reselect the previous port by its display text.
        /// </summary>
        private void UpdateSerialPorts()
        {
            if (cboSYTERIARemoteSerialPort.InvokeRequired)
            {
                UpdateSerialPortCallback d = new UpdateSerialPortCallback(UpdateSerialPorts);
                Invoke(d);
                return;
            }

            // Any Custom entry that SetSelection added for an unknown stored port is removed
            // first, so it is not counted against the real ports.
            ClearCustomItem(cboSYTERIARemoteSerialPort);
            int n = 0;
            foreach (var item in cboSYTERIARemoteSerialPort.Items)
            {
                if (string.Compare(((ComboListItem)item).ToString(), "custom", true) == 0)
                {
                    if (cboSYTERIARemoteSerialPort.SelectedIndex == n)
                    {
                        cboSYTERIARemoteSerialPort.SelectedIndex = 0;
                    }
                    cboSYTERIARemoteSerialPort.Items.RemoveAt(n);
                }
                n++;
            }
            var ports = COMPortManager.AvailableComPorts;
            // Only the counts are compared, so a swap that keeps the count the same leaves the old
            // list in place.
            if (cboSYTERIARemoteSerialPort.Items.Count != ports.Count)
            {
                // The previous selection is captured before Clear so it can be looked up again in
                // the new list.
                var portComboListItem = (ComboListItem)cboSYTERIARemoteSerialPort.SelectedItem;

                // Clear COM Port dropdown
                cboSYTERIARemoteSerialPort.Items.Clear();
                // Fill COM port dropdown with new list
                foreach (var port in ports)
                {
                    Console.Write("  String: {0}\n  Port Name: {1}\n  Caption: {2}\n  Description: {3}\n  Manufacturer: {4}\n\n",
                                  port.ToString(), port.PortName, port.Caption, port.Description, port.Manufacturer);
                    cboSYTERIARemoteSerialPort.Items.Add(new ComboListItem(string.Format("{0} - {1}", port.PortName, port.Description), port.PortNumber));
                }
                Console.WriteLine();
                if (cboSYTERIARemoteSerialPort.Items.Count > 0)
                {
                    cboSYTERIARemoteSerialPort.SelectedIndex = 0;
                }

                // Attempt to re-select the last port selected
                if (portComboListItem != null)
                {
                    if (string.Compare(portComboListItem.ToString(), "custom", true) == 0)
                    {
                        cboSYTERIARemoteSerialPort.SelectedIndex = 0;
                    }
                    else
                    {
                        // FindString finds the first entry whose text starts with the old text,
                        // ignoring case. An entry "COM3 - ..." therefore comes back even after the
                        // list was rebuilt. When nothing matches, the first port is selected.
                        int index = cboSYTERIARemoteSerialPort.FindString(portComboListItem.ToString());
                        if (index >= 0)
                        {
                            if (index < cboSYTERIARemoteSerialPort.Items.Count)
                            {
                                cboSYTERIARemoteSerialPort.SelectedIndex = index;
                            }
                        }
                        else
                        {
                            cboSYTERIARemoteSerialPort.SelectedIndex = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the radio fields for the selected family on the shared radio group, then applies
        /// the lock state from the MAC control. XBee shows the name, serial numbers and network ID,
        /// XTend shows only the bay combo, and SIEM3 leaves the group as it is.
        /// </summary>
        private void UpdateNetEnables()
        {
            bool bNetworkListControlsEnabled = false;
            bool bCustomNetworkID = false;
            switch (SelectedDigiDeviceType)
            {
                case DigiDeviceType.XBee:
                    lblRNSNetworkID.Visible = true;
                    cboRNSNetworkIDs.Visible = true;
                    cboRNSNetworkIDs.Enabled = true;
                    lblRNSRadioName.Visible = true;
                    txtRNSRadioName.Visible = true;
                    txtRNSRadioName.Enabled = true;
                    lblRNSRadioSerialNumber.Visible = true;
                    txtRNSRadioSerialNumber.Visible = true;
                    txtRNSRadioSerialNumber.Enabled = true;
                    lblRNSBaseSerialNumber.Visible = true;
                    txtRNSBaseSerialNumber.Visible = true;
                    txtRNSBaseSerialNumber.Enabled = true;
                    lblRNSBayNumber.Visible = false;
                    cboRNSBayNumber.Enabled = false;
                    cboRNSBayNumber.Visible = false;
                    // The custom network-ID box is shown only while the Custom entry is selected.
                    // Otherwise it is hidden and emptied, so a stale custom ID cannot be sent.
                    ComboListItem pItem2 = (ComboListItem)cboRNSNetworkIDs.SelectedItem;
                    if (pItem2 != null)
                    {
                        bCustomNetworkID = (pItem2.ItemData == (int)ParameterSets.XBeeCustom);
                    }
                    if (bCustomNetworkID)
                    {
                        txtRNSNetworkIDCustom.Visible = true;
                        txtRNSNetworkIDCustom.Enabled = true;
                    }
                    else
                    {
                        txtRNSNetworkIDCustom.Visible = false;
                        txtRNSNetworkIDCustom.Enabled = false;
                        txtRNSNetworkIDCustom.Text = "";
                    }
                    break;
                case DigiDeviceType.XTend:
                    lblRNSNetworkID.Visible = false;
                    cboRNSNetworkIDs.Visible = false;
                    cboRNSNetworkIDs.Enabled = false;
                    txtRNSNetworkIDCustom.Visible = false;
                    txtRNSNetworkIDCustom.Enabled = false;
                    txtRNSNetworkIDCustom.Text = "";
                    lblRNSRadioName.Visible = false;
                    txtRNSRadioName.Visible = false;
                    txtRNSRadioName.Enabled = false;
                    lblRNSRadioSerialNumber.Visible = false;
                    txtRNSRadioSerialNumber.Visible = false;
                    txtRNSRadioSerialNumber.Enabled = false;
                    lblRNSBaseSerialNumber.Visible = false;
                    txtRNSBaseSerialNumber.Visible = false;
                    txtRNSBaseSerialNumber.Enabled = false;
                    lblRNSBayNumber.Visible = true;
                    cboRNSBayNumber.Enabled = true;
                    cboRNSBayNumber.Visible = true;
                    if (cboRNSBayNumber.SelectedIndex > cboRNSBayNumber.Items.Count)
                    {
                        cboRNSBayNumber.SelectedIndex = 0;
                    }
                    // For XTend a Custom bay, or no selection, later disables the base Write
                    // button.
                    ComboListItem pItem3 = (ComboListItem)cboRNSBayNumber.SelectedItem;
                    if (pItem3 != null)
                    {
                        bNetworkListControlsEnabled = (pItem3.ItemData == (int)ParameterSets.Custom);
                    }
                    else
                    {
                        bNetworkListControlsEnabled = true;
                    }
                    break;
                case DigiDeviceType.SIEM3:
                    break;
            }

            // A MAC that NetParser reports as protected shows the lock icon and label. It disables
            // the Ethernet fields and every base button, then returns before the Write rule below
            // is applied.
            bool bIsProtected = NetParser.IsProtectedMac(txtSYTERIABaseEthernetMACAddress.Text);
            picLock.Visible = bIsProtected;
            lblSYTERIABaseLocked.Visible = bIsProtected;

            bool bIsValidSubnetMask = NetParser.IsSubnetMaskValid(txtSYTERIABaseEthernetSubnet.Text);

            if (bIsProtected)
            {
                txtSYTERIABaseEthernetMACAddress.Enabled = false;
                txtSYTERIABaseEthernetIPAddress.Enabled = false;
                txtSYTERIABaseEthernetSubnet.Enabled = false;
                txtSYTERIABaseEthernetGateway.Enabled = false;
                btnSYTERIABaseRead.Enabled = false;
                btnSYTERIABaseWrite.Enabled = false;
                btnSYTERIABaseSetSYTERIADefaults.Enabled = false;
                return;
            }
            else
            {
                txtSYTERIABaseEthernetMACAddress.Enabled = true;
                txtSYTERIABaseEthernetIPAddress.Enabled = true;
                txtSYTERIABaseEthernetSubnet.Enabled = true;
                txtSYTERIABaseEthernetGateway.Enabled = true;
                btnSYTERIABaseRead.Enabled = true;
                btnSYTERIABaseSetSYTERIADefaults.Enabled = true;
                // Read and Defaults stay enabled for unprotected MACs. Write is disabled only for
                // the XTend Custom or empty-bay case found above.
                btnSYTERIABaseWrite.Enabled = (!bNetworkListControlsEnabled);
            }
        }

        #endregion

        #region Config Event Handlers

        /// <summary>
        /// Only OpEventArgs carry an operation result. Other argument types from the serial module
        /// are ignored.
        /// </summary>
        private void Operation_OnEvent(object sender, EventArgs e)
        {
            if (e is OpEventArgs)
            {
                OpEventArgs args = e as OpEventArgs;
                Operation_Body(args.nOp, args.nResult, args.nErrorCode);
            }
        }

        /// <summary>
        /// Same unwrapping for the TCP module, which routes to TcpOperation_Body.
        /// </summary>
        private void TcpOperation_OnEvent(object sender, EventArgs e)
        {
            if (e is OpEventArgs)
            {
                OpEventArgs args = e as OpEventArgs;
                TcpOperation_Body(args.nOp, args.nResult, args.nErrorCode);
            }
        }

        /// <summary>
        /// Dispatches every scanner result. In most branches Stop runs before the message box, so
        /// the UI is unlocked by the time the modal message appears. FindMacCompleted chains into
        /// the operation that asked for the search.
        /// </summary>
        private void Scanner_OnEvent(object sender, ScannerEventArgs e)
        {
            switch (e.nEvent)
            {
                // The grid is refilled before the state returns to Idle. UpdateGrid also runs the
                // selection logic for the refilled rows.
                case ScannerEvent.ScanCompleted:
                    UpdateGrid();
                    Stop();
                    break;
                // A completed IP set only means the command went out, so the message asks the user
                // to run a search to confirm.
                case ScannerEvent.IPSetCompleted:
                    Console.WriteLine("IP Set Command Sent Successfully!");
                    Stop();
                    RaiseSuccess("Set IP Address Command Sent!\r\n(Select 'Modem Search' to verify)");
                    break;
                case ScannerEvent.IPSetTimedout:
                    Console.WriteLine("IP Set Command Timed Out...");
                    Stop();
                    RaiseError(JaltadexErrors.CE108);
                    break;
                case ScannerEvent.IPReadCompleted:
                    Console.WriteLine("IP Read Command Sent Successfully!");
                    Stop();
                    RaiseSuccess("Read IP Address Command Sent!");
                    break;
                case ScannerEvent.IPReadTimedout:
                    Console.WriteLine("Read IP Command Timed Out...");
                    Stop();
                    RaiseError(JaltadexErrors.CE108);
                    break;
                case ScannerEvent.FindMacCompleted:
                    Console.WriteLine("Found MAC Address!\n  MAC Address: {0}", Scanner.FindResult);
                    sActiveIp = Scanner.FindResult;
                    // nState, set by whichever method called StartFindMac, decides what is done
                    // with the found address. Read, Write and the two network-settings states each
                    // have their own follow-up. The state goes back to Idle first: a follow-up that
                    // starts an operation sets its state again, and the operation's result ends it.
                    OperationStates nFollowUp = nState;
                    Stop();
                    switch (nFollowUp)
                    {
                        case OperationStates.Read:
                            ReadTcp(sActiveIp);
                            break;
                        case OperationStates.Write:
                            WriteTcp(sActiveIp);
                            break;
                        case OperationStates.ReadNetSettings:
                            ReadTcpNetworkSettings(sActiveIp);
                            break;
                        case OperationStates.WriteNetSettings:
                            // This follow-up only sets its state and starts nothing that would end it
                            WriteTcpNetworkSettings(sActiveIp);
                            Stop();
                            break;
                    }
                    break;
                case ScannerEvent.FindMacTimedout:
                    Console.WriteLine("Could not find MAC Address!\n  MAC Address: {0}", Scanner.SearchMACAddress);
                    Stop();
                    RaiseError(JaltadexErrors.CE210);
                    break;
                // A completed settings read means different things by state. In ReadNetSettings it
                // fills the controls and ends. In WriteNetSettings it leads to a write of the
                // stored destination values. In any other state it is ignored.
                case ScannerEvent.ReadSettingsCompleted:
                    if (nState == OperationStates.ReadNetSettings)
                    {
                        Console.WriteLine("ReadSettingsCompleted Successfully!");
                        UpdateNetSettings(Scanner.NetIpAddress, Scanner.NetMask, Scanner.GatewayAddress);
                        Stop();
                    }
                    else if (nState == OperationStates.WriteNetSettings)
                    {
                        // The write is aimed at the address from the last MAC search and is sent
                        // through the selected adapter. Completion or timeout arrives as
                        // WriteSettings events.
                        Scanner.StartWrite(sActiveIp, sDestIp, sDestMask, sDestGateway, SelectedAdapter);
                    }
                    break;
                case ScannerEvent.ReadSettingsTimedout:
                    Console.WriteLine("Read Settings Timed Out...");
                    Stop();
                    RaiseError(JaltadexErrors.CE108);
                    break;
                case ScannerEvent.WriteSettingsCompleted:
                    Console.WriteLine("WriteSettingsCompleted Successfully!");
                    Stop();
                    RaiseSuccess("Write Network Settings Complete!");
                    break;
                case ScannerEvent.WriteSettingsTimedout:
                    Console.WriteLine("Write Network Settings Timed Out...");
                    Stop();
                    RaiseError(JaltadexErrors.CE108);
                    break;
            }
        }

        private delegate void UpdateGridCallback();
        /// <summary>
        /// Refills the grid from the scanner on the UI thread. bLoadingResults is raised during the
        /// refill so the selection changes it causes are skipped, and UpdateGridSelections then
        /// runs once for the final selection.
        /// </summary>
        private void UpdateGrid()
        {
            if (grdResults.InvokeRequired)
            {
                UpdateGridCallback d = new UpdateGridCallback(UpdateGrid);
                Invoke(d);
                return;
            }

            Cursor = Cursors.Default;
            bLoadingResults = true;
            Scanner.FillScanGrid(ref grdResults);
            bLoadingResults = false;

            UpdateGridSelections();
        }

        /// <summary>
        /// Handles serial module results. A result whose operation no longer matches nState is
        /// dropped, for example one arriving after the user was already returned to Idle. Read and
        /// Write end with Stop. Any other operation returns without changing state.
        /// </summary>
        private void Operation_Body(OperationStates nOp, OperationResults nResult, uint nErrorCode)
        {
            if (nOp == nState)
            {
                switch (nOp)
                {
                    case OperationStates.Read:
                        switch (nResult)
                        {
                            case OperationResults.Successful:
                                Console.WriteLine("Read completed successfully!\n");
                                // An XBee read updates all serial and radio fields. Other families
                                // first set the baud and bay combos by value, and
                                // UpdateRemoteSettings with empty strings then touches only the
                                // encryption controls.
                                if (SelectedDigiDeviceType == DigiDeviceType.XBee)
                                {
                                    UpdateRemoteSettings(Device.BaudRate, Device.Parity, Device.StopBits, Device.XBee_RadioName, Device.XBee_RadioSN, Device.XBee_NetworkID, Device.EncryptionEnabled);
                                }
                                else
                                {
                                    // The values go through SetSelection, so an unlisted rate or
                                    // bay shows as Custom. That in turn disables the remote Write
                                    // button through UpdateSerialEnables.
                                    SetSelection(cboSYTERIARemoteBaudRate, (UInt16)Device.BaudRate);
                                    SetSelection(cboRNSBayNumber, (UInt16)Device.XTend_BayNumber);

                                    UpdateRemoteSettings(Device.BaudRate, Device.Parity, Device.StopBits, string.Empty, string.Empty, string.Empty, Device.EncryptionEnabled);

                                }
                                break;
                            case OperationResults.Failed:
                                Console.WriteLine("Read Failed!");
                                Console.WriteLine("  Error Code: {0}", nErrorCode);
                                RaiseError(Device.LastError);
                                break;
                            case OperationResults.Aborted:
                                Console.WriteLine("Read Aborted!");
                                break;
                        }
                        Stop();
                        break;
                    case OperationStates.Write:
                        switch (nResult)
                        {
                            case OperationResults.Successful:
                                Console.WriteLine("Write completed successfully!");
                                RaiseSuccess("Write completed successfully!");
                                break;
                            case OperationResults.Failed:
                                Console.WriteLine("Write failed!");
                                Console.WriteLine("  Error Code: {0}", nErrorCode);
                                RaiseError(Device.LastError);
                                break;
                            case OperationResults.Aborted:
                                Console.WriteLine("Write completed");
                                break;
                        }
                        Stop();
                        break;
                    // No Stop here: an operation without a case, such as Test1, keeps nState as it
                    // is.
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// Handles TCP module results. Unlike the serial handler it calls Stop before the switch,
        /// so any matching result unlocks the UI before fields are filled or messages shown.
        /// </summary>
        private void TcpOperation_Body(OperationStates nOp, OperationResults nResult, uint nErrorCode)
        {
            if (nOp == nState)
            {
                Stop();
                switch (nOp)
                {
                    case OperationStates.Read:
                        switch (nResult)
                        {
                            case OperationResults.Successful:
                                Console.WriteLine("Read completed successfully!");
                                if (SelectedDigiDeviceType == DigiDeviceType.XBee)
                                {
                                    UpdateRNSSettings(DeviceTcp.XBee_RadioName, DeviceTcp.XBee_RadioSN, DeviceTcp.XBee_BaseSN, DeviceTcp.XBee_NetworkID, DeviceTcp.EncryptionEnabled);
                                }
                                else
                                {
                                    // Non-XBee TCP reads only set the bay combo. The radio fields
                                    // stay hidden for those families.
                                    SetSelection(cboRNSBayNumber, (UInt16)DeviceTcp.XTend_BayNumber);
                                }
                                break;
                            case OperationResults.Failed:
                                Console.WriteLine("Read failed!");
                                Console.WriteLine("  Error code: {0}", nErrorCode);
                                RaiseError(DeviceTcp.LastError);
                                break;
                            case OperationResults.Aborted:
                                Console.WriteLine("Read aborted!");
                                break;
                        }
                        break;
                    // A network-settings result is only logged. The visible update for that
                    // operation comes from the scanner's ReadSettingsCompleted.
                    case OperationStates.ReadNetSettings:
                        switch (nResult)
                        {
                            case OperationResults.Successful:
                                Console.WriteLine("Read ethernet settings completed successfully!");
                                break;
                            case OperationResults.Failed:
                                Console.WriteLine("Read ethernet settings failed!");
                                Console.WriteLine("  Error code: {0}", nErrorCode);
                                break;
                            case OperationResults.Aborted:
                                Console.WriteLine("Read ethernet settings aborted!");
                                break;
                        }
                        break;
                    case OperationStates.Write:
                        switch (nResult)
                        {
                            case OperationResults.Successful:
                                Console.WriteLine("Write completed successfully!");
                                RaiseSuccess("Write completed successfully!");
                                break;
                            case OperationResults.Failed:
                                Console.WriteLine("Write failed!");
                                Console.WriteLine("  Error code: {0}", nErrorCode);
                                RaiseError(DeviceTcp.LastError);
                                break;
                            case OperationResults.Aborted:
                                Console.WriteLine("Write aborted!");
                                break;
                        }
                        break;
                    case OperationStates.WriteNetSettings:
                        switch (nResult)
                        {
                            case OperationResults.Successful:
                                Console.WriteLine("Write ethernet settings completed successfully!");
                                RaiseSuccess("Write ethernet settings completed successfully!");
                                break;
                            case OperationResults.Failed:
                                Console.WriteLine("Write ethernet settings failed!");
                                Console.WriteLine("  Error code: {0}", nErrorCode);
                                RaiseError(DeviceTcp.LastError);
                                break;
                            case OperationResults.Aborted:
                                Console.WriteLine("Write ethernet settings aborted!");
                                break;
                        }
                        break;
                }
            }
        }

        #endregion

        #region Menu Handlers

        private void miHelpAbout_Click(object sender, EventArgs e)
        {
            // Shown modally, so the main form waits until the About box closes.
            frmAbout AboutDlg = new frmAbout();
            AboutDlg.ShowDialog();
        }

        private void miFileExit_Click(object sender, EventArgs e)
        {
            // Application.Exit raises FormClosing on the open form, so SaveSettings still runs.
            Application.Exit();
        }

        private void miTestIdentify_Click(object sender, EventArgs e)
        {
            // Test-menu entry for the same serial read as the Read button.
            Read();
        }

        #endregion

        #region Button Handlers

        private void btnSYTERIARemoteRead_Click(object sender, EventArgs e)
        {
            Read();
        }

        #endregion

        #region Tool Bar Handlers

        private void tiSYTERIABaseSearch_Click(object sender, EventArgs e)
        {
            ShowTab(ConfigTabs.SYTERIABaseScanner);
        }

        private void tiSYTERIABase_Click(object sender, EventArgs e)
        {
            ShowTab(ConfigTabs.SYTERIABase);
        }

        private void tiSYTERIARemote_Click(object sender, EventArgs e)
        {
            // Only the toolbar route refreshes the port list. The SYTERIA menu entry shows the tab
            // with the list as it stands.
            UpdateSerialPorts();
            ShowTab(ConfigTabs.SYTERIARemote);
        }

        private void tiLoopbackTest_Click(object sender, EventArgs e)
        {
            ShowTab(ConfigTabs.LoopbackTest);
        }

        private void tiDriveScanner_Click(object sender, EventArgs e)
        {
            ShowTab(ConfigTabs.DriveScanner);
        }

        #endregion

        #region SubMenu Handlers

        private void miSYTERIABaseSearch_Click(object sender, EventArgs e)
        {
            ShowTab(ConfigTabs.SYTERIABaseScanner);
        }

        private void miSYTERIABase_Click(object sender, EventArgs e)
        {
            ShowTab(ConfigTabs.SYTERIABase);
        }

        private void miSYTERIARemote_Click(object sender, EventArgs e)
        {
            ShowTab(ConfigTabs.SYTERIARemote);
        }

        private void miSYTERIALoopbackTest_Click(object sender, EventArgs e)
        {
            ShowTab(ConfigTabs.LoopbackTest);
        }

        private void miSYTERIADriveScanner_Click(object sender, EventArgs e)
        {
            ShowTab(ConfigTabs.DriveScanner);
        }

        private void miTestShowTestPanel_Click(object sender, EventArgs e)
        {
            ShowTab(ConfigTabs.Test);
        }

        private void miHelpAddOnlineDemoToSearch_Click(object sender, EventArgs e)
        {
            // Toggles the menu check and passes the same flag to the scanner, so the next search
            // honours it.
            if (miHelpAddOnlineDemoToSearch.Checked)
            {
                miHelpAddOnlineDemoToSearch.Checked = false;
                Scanner.ShowOnlineDemo = false;
            }
            else
            {
                miHelpAddOnlineDemoToSearch.Checked = true;
                Scanner.ShowOnlineDemo = true;
            }
        }
        #endregion

        #region Tab Handling

        /// <summary>
        /// Makes nTabSel the only visible panel and the only checked toolbar button. Leaving a tab
        /// stops its running loopback or drive scan. Re-showing the search tab starts a new search,
        /// and entering the base tab restores its saved radio values.
        /// </summary>
        private void ShowTab(ConfigTabs nTabSel)
        {
            // PreviousTab is recorded before CurrentTab changes. The scan rule and the tab-entry
            // rules below compare the two.
            PreviousTab = CurrentTab;
            CurrentTab = nTabSel;

            bool bSYTERIARemoteTab = 
                (nTabSel == ConfigTabs.SYTERIARemote);
            bool bSYTERIABaseTab = 
                (nTabSel == ConfigTabs.SYTERIABase);
            bool bSYTERIABaseScannerTab = 
                (nTabSel == ConfigTabs.SYTERIABaseScanner);
            bool bLoopbackTestTab = 
                (nTabSel == ConfigTabs.LoopbackTest);
            bool bTestTab = 
                (nTabSel == ConfigTabs.Test);
            bool bDriveScannerTab = 
                (nTabSel == ConfigTabs.DriveScanner);

            // StopLoopback and StopDriveScan act only when their own operation is current, so
            // calling them on every tab change leaves other operations alone.
            if (nTabSel != ConfigTabs.LoopbackTest)
            {
                StopLoopback();
            }

            if (nTabSel != ConfigTabs.DriveScanner)
            {
                StopDriveScan();
            }

            // Once the base tab has been shown, the Ethernet group stays visible. Nothing here
            // hides it again.
            if (nTabSel == ConfigTabs.SYTERIABase)
            {
                grpSYTERIABaseEthernetSettings.Visible = true;
            }

            // The radio settings panel is one shared set of controls used by both the base and
            // remote tabs, so their values have to be managed on each switch.
            if (nTabSel == ConfigTabs.SYTERIABase || nTabSel == ConfigTabs.SYTERIARemote)
            {
                panelRadioNetworkSettings.Visible = true;
                grpRadioNetworkSettings.Visible = true;
            }
            else
            {
                panelRadioNetworkSettings.Visible = false;
                grpRadioNetworkSettings.Visible = false;
            }

            // A modem search starts only when the search tab is shown while it is already the
            // current tab. At startup the previous tab is the enum default SYTERIARemote, so the first
            // ShowTab(SYTERIABaseScanner) from InitializeGUI does not scan. A later click on the
            // search button or menu does.
            if (PreviousTab == ConfigTabs.SYTERIABaseScanner && CurrentTab == ConfigTabs.SYTERIABaseScanner)
            {
                StartScan();
            }

            // Entering the remote tab clears the radio name and serial number so no base values
            // show until a serial read fills them.
            if (CurrentTab == ConfigTabs.SYTERIARemote && PreviousTab != ConfigTabs.SYTERIARemote)
            {
                txtRNSRadioName.Text = string.Empty;
                txtRNSRadioSerialNumber.Text = string.Empty;
            }

            // Entering the base tab clears the same fields, then replays the base snapshot. The
            // stored base serial number is passed as both the radio and the base serial number.
            if (CurrentTab == ConfigTabs.SYTERIABase && PreviousTab != ConfigTabs.SYTERIABase)
            {
                txtRNSRadioName.Text = string.Empty;
                txtRNSRadioSerialNumber.Text = string.Empty;
                UpdateRNSSettings(sSelectedSYTERIABaseRadioName, sSelectedSYTERIABaseRadioSN, sSelectedSYTERIABaseRadioSN, sSelectedSYTERIABaseNetworkID, bSelectedSYTERIABaseEncryptionEnabled);
            }

            // Visibility is applied after the state work above, and at most one of these flags is
            // true for any tab.
            panelSYTERIARemote.Visible = bSYTERIARemoteTab;
            panelSYTERIABaseSearch.Visible = bSYTERIABaseScannerTab;
            panelTest.Visible = bTestTab;
            panelLoopbackTest.Visible = bLoopbackTestTab;
            panelSYTERIABase.Visible = bSYTERIABaseTab;
            panelDriveScanner.Visible = bDriveScannerTab;

            tiSYTERIABase.Checked = bSYTERIABaseTab;
            tiSYTERIABaseSearch.Checked = bSYTERIABaseScannerTab;
            tiSYTERIARemote.Checked = bSYTERIARemoteTab;
            tiLoopbackTest.Checked = bLoopbackTestTab;
            tiDriveScanner.Checked = bDriveScannerTab;
        }

        /// <summary>
        /// Starts a modem search unless one is already running. A false return from StartScan
        /// unlocks the UI, and otherwise ScanCompleted refills the grid and stops.
        /// </summary>
        private void StartScan()
        {
            if (!Scanner.ScanIsActive)
            {
                Cursor = Cursors.WaitCursor;
                ChangeState(OperationStates.Scanning);
                UpdateEnables(true);
                if (!Scanner.StartScan())
                {
                    Stop();
                }
            }
        }

        /// <summary>
        /// Test-menu helpers. Each passes the current text of a base Ethernet control to a
        /// NetParser test routine. The Test menu shows only in "-d" mode.
        /// </summary>
        private void miTestIpParse_Click(object sender, EventArgs e)
        {
            NetParser.TestParseIpHelper(txtSYTERIABaseEthernetIPAddress.Text);
        }

        private void miTestMacParse_Click(object sender, EventArgs e)
        {
            NetParser.TestParseMacHelper(txtSYTERIABaseEthernetMACAddress.Text);
        }

        private void miTestSubnetMaskValidate_Click(object sender, EventArgs e)
        {
            NetParser.TestNetMaskValidation(txtSYTERIABaseEthernetSubnet.Text);
        }

        private void miTestIdentifySYTERIABase_Click(object sender, EventArgs e)
        {
            // Test-menu TCP read of the address in the base IP control. It is the same call the
            // base Read button makes.
            ReadTcp(txtSYTERIABaseEthernetIPAddress.Text);
        }

        private void miTestFindMac_Click(object sender, EventArgs e)
        {
            // Starts a MAC search without setting nState. When it completes, the state is Idle, so
            // no follow-up operation runs.
            Scanner.StartFindMac(txtSYTERIABaseEthernetMACAddress.Text);
        }

        private void miTestLocalIp_Click(object sender, EventArgs e)
        {
            // Writes the local addresses that NetParser reports into the log through Log.Append.
            Log.Append(NetParser.GetLocalAddresses());
        }
        #endregion

        #region Button Handlers

        private void btnSYTERIARemoteWrite_Click(object sender, EventArgs e)
        {
            Write();
        }

        /// <summary>
        /// Reselects the bay by its own value. Picking a listed entry this way removes a Custom
        /// entry that an earlier read left behind. Setting the same index again raises no new
        /// change event, so this does not recurse.
        /// </summary>
        private void cboRNSBayNumber_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateSerialEnables();
            int n = GetSelection(cboRNSBayNumber);
            SetSelection(cboRNSBayNumber, n);
        }

        private void cboSYTERIARemoteBaudRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateSerialEnables();
        }

        private void chkBaudOnly_CheckedChanged(object sender, EventArgs e)
        {
            UpdateSerialEnables();
        }
        #endregion

        private void btnEmRead_Click(object sender, EventArgs e)
        {
            ReadTcp();
        }

        private void btnEmWrite_Click(object sender, EventArgs e)
        {
            WriteTcp();
        }

        /// <summary>
        /// Makes the clicked adapter the only checked one. Its address part goes to the scanner and
        /// to SelectedAdapter, whose setter also stores it in settings, and the NIC button turns
        /// green.
        /// </summary>
        private void AdapterMenuItem_Click(object sender, EventArgs e)
        {
            var tsmi = (ToolStripMenuItem)sender;
            foreach (ToolStripMenuItem item in AdapterMenuItems)
            {
                if (item.Checked)
                {
                    item.Checked = false;
                }
            }
            tsmi.Checked = true;
            // Example: the text "address - Ethernet adapter name (Mask: mask)" splits on " - ",
            // and element 0 is the address. An adapter name containing " - " does not affect
            // element 0.
            var array = Regex.Split(tsmi.Text, " - ");
            Scanner.LocalHostIpAddress = array[0];
            SelectedAdapter = array[0];
            siLocalAdapter.Text = "Current Local Adapter: " + SelectedAdapter;
            ddbtn_NIC.BackColor = Color.Green;
            ddbtn_NIC.Text = "Change NIC";
            Scanner.ShowOnlineDemo = miHelpAddOnlineDemoToSearch.Checked;
            // Refresh repaints the form so the new status text and button colour show immediately.
            Refresh();
        }

        private void LoadSettings()
        {
            // Reload rereads the stored values, so any unsaved change made earlier in this
            // session, such as through SelectedAdapter, is dropped before loading.
            Settings.Default.Reload();

            // A zero location or size means nothing was saved, and the designer's defaults are
            // kept.
            if (Settings.Default.WindowLocation != default(Point))
            {
                Location = Settings.Default.WindowLocation;
            }
            if (Settings.Default.WindowSize != default(Size))
            {
                Size = Settings.Default.WindowSize;
            }
            if (Settings.Default.WindowMaximized)
            {
                WindowState = FormWindowState.Maximized;
            }

            // The port is selected by its stored number. A port that is no longer present shows as
            // a Custom entry, which UpdateSerialPorts removes later.
            SetSelection(cboSYTERIARemoteSerialPort, Settings.Default.CommPort);

            // Both stored bay values are clamped to 1..6 and applied to the same bay combo, so the
            // second one, SYTERIABaseBayNumber, decides the final selection.
            UInt16 wTemp = Settings.Default.WDSRNSBayNumber;
            if (wTemp < SETTINGS_LL || wTemp > SETTINGS_UL)
            {
                wTemp = SETTINGS_DEF;
            }
            
            SetSelection(cboRNSBayNumber, wTemp);

            wTemp = Settings.Default.SYTERIABaseBayNumber;
            if (wTemp < SETTINGS_LL || wTemp > SETTINGS_UL)
            {
                wTemp = SETTINGS_DEF;
            }
            SetSelection(cboRNSBayNumber, wTemp);

            // The timeout is clamped to 100..10000 ms and then matched by value. An unlisted value
            // within that range falls back to the first entry.
            wTemp = Settings.Default.Timeout;
            if (wTemp < TIMEOUT_LL || wTemp > TIMEOUT_UL)
            {
                wTemp = TIMEOUT_DEF;
            }
            SetGenericSel(cboDriveScannerTimeout, wTemp);

            // These stored values replace the defaults that InitializeGUI set. The gateway keeps
            // its default.
            txtSYTERIABaseEthernetIPAddress.Text = Settings.Default.IpAddress;
            txtSYTERIABaseEthernetSubnet.Text = Settings.Default.SubnetMask;
            txtSYTERIABaseEthernetMACAddress.Text = Settings.Default.MacAddress;
        }

        /// <summary>
        /// Stores the window layout, combo choices and base Ethernet entries. It runs from
        /// FormClosing.
        /// </summary>
        private void SaveSettings()
        {
            Settings.Default.WindowLocation = Location;
            // When the window is maximized or minimized, RestoreBounds gives the normal size, so
            // the saved size stays the one used in the normal state.
            if (WindowState == FormWindowState.Normal)
            {
                Settings.Default.WindowSize = Size;
            }
            else
            {
                Settings.Default.WindowSize = RestoreBounds.Size;
            }
            Settings.Default.WindowMaximized = WindowState == FormWindowState.Maximized;

            // The byte cast stores 255 when nothing is selected, since -1 wraps, and also when the
            // Custom entry with 0xFF is selected.
            Settings.Default.CommPort = (byte)GetSelection(cboSYTERIARemoteSerialPort);

            // Bay values outside 1..6 are saved as 1. Bay 10, Generic (16), Custom (17), or no
            // selection (65535) all store 1, and both keys get the same value.
            UInt16 wTemp = (UInt16)GetSelection(cboRNSBayNumber);
            if (wTemp < SETTINGS_LL || wTemp > SETTINGS_UL)
                wTemp = SETTINGS_DEF;
            Settings.Default.WDSRNSBayNumber = wTemp;

            wTemp = (UInt16)GetSelection(cboRNSBayNumber);
            if (wTemp < SETTINGS_LL || wTemp > SETTINGS_UL)
                wTemp = SETTINGS_DEF;
            Settings.Default.SYTERIABaseBayNumber = wTemp;

            // The timeout ItemData is saved in milliseconds and clamped to the same range that
            // LoadSettings checks.
            wTemp = (UInt16)GetSelection(cboDriveScannerTimeout);
            if (wTemp < TIMEOUT_LL || wTemp > TIMEOUT_UL)
                wTemp = TIMEOUT_DEF;
            Settings.Default.Timeout = wTemp;

            Settings.Default.IpAddress = txtSYTERIABaseEthernetIPAddress.Text;
            Settings.Default.SubnetMask = txtSYTERIABaseEthernetSubnet.Text;
            Settings.Default.MacAddress = txtSYTERIABaseEthernetMACAddress.Text;
            // Writes the adapter again, though the SelectedAdapter setter already stored it when
            // an adapter was chosen.
            Settings.Default.SelectedNICIpAddress = SelectedAdapter;

            Settings.Default.Save();
        }

        #region Config Event Handlers

        /// <summary>
        /// Saving on close is the only point where settings are persisted.
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveSettings();
        }

        #endregion Config Event Handlers

        /// <summary>
        /// Subnet and MAC edits re-run UpdateNetEnables so the lock state and the base buttons
        /// track the current text.
        /// </summary>
        private void txtSYTERIABaseEthernetSubnet_FieldChangedEvent(object sender, Controls.IPAddressControl.FieldChangedEventArgs e)
        {
            UpdateNetEnables();
        }

        private void txtSYTERIABaseEthernetMACAddress_FieldChangedEvent(object sender, Controls.MacChangedEventArgs e)
        {
            UpdateNetEnables();
        }

        /// <summary>
        /// Turns the search-grid selection into form state. It rebuilds the base combo on the
        /// remote tab. With a selected row it copies that row's addresses into the panels, sets the
        /// device family, reads the base over TCP unless it is SIEM3, and switches to the base tab.
        /// Without one it restores the defaults and disables the dependent tool buttons.
        /// </summary>
        private void UpdateGridSelections()
        {
            // Selection events raised while FillScanGrid refills the grid are skipped. UpdateGrid
            // calls this method itself once the refill is done.
            if (bLoadingResults)
            {
                return;
            }

            if (grdResults.Rows.Count > 0)
            {
                var rows = grdResults.Rows;
                int index = 0;
                // The combo is rebuilt with each row's index as its data, so combo position equals
                // grid row index. cboSYTERIARemoteSYTERIABase_SelectedIndexChanged relies on this when it
                // selects the grid row.
                cboSYTERIARemoteSYTERIABase.Items.Clear();
                foreach (DataGridViewRow row in rows)
                {
                    var cells = row.Cells;
                    cboSYTERIARemoteSYTERIABase.Items.Add(new ComboListItem(string.Format("{0} - {1} - {2}", cells[(int)ScannerColumns.Type].Value.ToString(),
                        cells[(int)ScannerColumns.Address].Value.ToString(), cells[(int)ScannerColumns.MAC].Value.ToString()), index++));
                }
                if (cboSYTERIARemoteSYTERIABase.SelectedIndex > grdResults.Rows.Count)
                {
                    cboSYTERIARemoteSYTERIABase.SelectedIndex = 0;
                }
                // Only with a selected row do the base, drive-scan and loopback buttons become
                // usable, since each needs an address from the row.
                if (grdResults.SelectedRows.Count > 0)
                {
                    tiSYTERIABase.Enabled = true;
                    tiDriveScanner.Enabled = true;
                    tiLoopbackTest.Enabled = true;

                    // The combo position is set to the grid row index. That raises
                    // cboSYTERIARemoteSYTERIABase_SelectedIndexChanged, which selects the same row
                    // again.
                    cboSYTERIARemoteSYTERIABase.SelectedIndex = grdResults.SelectedRows[0].Index;
                    sSelectedIp = grdResults.SelectedRows[0].Cells[(int)ScannerColumns.Address].Value.ToString();
                    // Each Text assignment is wrapped so a value the address control rejects is
                    // only logged, and the remaining fields are still filled.
                    try
                    {
                        txtLoopbackTestIPAddress.Text = sSelectedIp;
                        txtDriveScannerIPAddress.Text = sSelectedIp;
                        txtSYTERIABaseEthernetIPAddress.Text = sSelectedIp;
                    }
                    catch
                    {
                        Console.WriteLine("UpdateGridSelections try 1 (ip address) went wrong!");
                    }
                    sSelectedSubnet = grdResults.SelectedRows[0].Cells[(int)ScannerColumns.Network].Value.ToString();
                    try
                    {
                        txtSYTERIABaseEthernetSubnet.Text = sSelectedSubnet;
                    }
                    catch
                    {
                        Console.WriteLine("UpdateGridSelections try 2 (subnet mask) went wrong!");
                    }
                    sSelectedGateway = grdResults.SelectedRows[0].Cells[(int)ScannerColumns.Gateway].Value.ToString();
                    try
                    {
                        txtSYTERIABaseEthernetGateway.Text = sSelectedGateway;
                    }
                    catch
                    {
                        Console.WriteLine("UpdateGridSelections try 3 (gateway) went wrong!");
                    }
                    sSelectedMac = grdResults.SelectedRows[0].Cells[(int)ScannerColumns.MAC].Value.ToString();
                    try
                    {
                        txtSYTERIABaseEthernetMACAddress.Text = sSelectedMac;
                    }
                    catch
                    {
                        Console.WriteLine("UpdateGridSelections try 4 (mac address) went wrong!");
                    }

                    // The hidden DigiDeviceType column has to hold the enum value itself, because
                    // it is cast directly. Both modules get the family so their reads and writes
                    // use the matching parameter set.
                    SelectedDigiDeviceType = (DigiDeviceType)grdResults.SelectedRows[0].Cells[(int)ScannerColumns.DigiDeviceType].Value;
                    Device.DeviceType = SelectedDigiDeviceType;
                    DeviceTcp.DeviceType = SelectedDigiDeviceType;

                    // SIEM3 rows skip the automatic TCP read. Every other family starts ReadTcp at
                    // once, which sets nState to Read.
                    if (Device.DeviceType != DigiDeviceType.SIEM3)
                    {
                        ReadTcp(txtSYTERIABaseEthernetIPAddress.Text);
                    }

                    UpdateNetEnables();
                    // Selecting a row switches to the base tab. Because the previous tab differs,
                    // the saved radio snapshot is replayed there.
                    ShowTab(ConfigTabs.SYTERIABase);
                }
                else
                {
                    // With no selected row every address input falls back to the defaults, so a
                    // stale device address is not reused.
                    txtSYTERIABaseEthernetMACAddress.Text = Default.MacAddress;
                    txtSYTERIABaseEthernetIPAddress.Text = Default.IpAddress;
                    txtSYTERIABaseEthernetSubnet.Text = Default.SubNet;
                    txtSYTERIABaseEthernetGateway.Text = Default.Gateway;
                    txtLoopbackTestIPAddress.Text = Default.IpAddress;
                    txtDriveScannerIPAddress.Text = Default.IpAddress;

                    tiSYTERIABase.Enabled = false;
                    tiDriveScanner.Enabled = false;
                    tiLoopbackTest.Enabled = false;
                }

                // Runs for both cases so the lock icon and base buttons match the MAC now in the
                // control.
                UpdateNetEnables();
            }
        }

        /// <summary>
        /// Backing field for SelectedAdapter. It stays null until an adapter is restored from
        /// settings or picked from the menu.
        /// </summary>
        private string _selectedAdapter;
        public string SelectedAdapter
        {
            // Null reads back as "No NIC Selected", the text InitializeGUI compares against to
            // colour the NIC button red.
            get { return _selectedAdapter != null ? _selectedAdapter : "No NIC Selected"; }
            set
            {
                // The setter also writes to settings, and SaveSettings persists that value on
                // close.
                _selectedAdapter = value;
                Settings.Default.SelectedNICIpAddress = value;
            }
        }
        /// <summary>
        /// Rebuilds Adapters with one entry per IPv4 unicast address on every interface that is up
        /// and not loopback. An interface with two IPv4 addresses gives two entries. A saved
        /// address that is still present becomes SelectedAdapter again.
        /// </summary>
        private void ScanNICAdapters()
        {
            Adapters.Clear();

            // When no network is available the list stays empty and only a message box is shown,
            // so the NIC drop-down has no entries.
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                NetworkInterface[] nicArr = NetworkInterface.GetAllNetworkInterfaces();
                foreach (NetworkInterface ni in nicArr)
                {
                    foreach (UnicastIPAddressInformation ip in ni.GetIPProperties().UnicastAddresses)
                    {
                        if ((ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) &&
                            (ni.NetworkInterfaceType != NetworkInterfaceType.Loopback) &&
                            (ni.OperationalStatus == OperationalStatus.Up))
                        {
                            // The address comes first so AdapterMenuItem_Click and FrmMain_Load
                            // can take it from the text before " - ".
                            Adapters.Add($"{ip.Address} - {ni.NetworkInterfaceType.ToString()} adapter {ni.Name} (Mask: {ip.IPv4Mask})");

                            if (ip.Address.ToString() == Settings.Default.SelectedNICIpAddress)
                            {
                                SelectedAdapter = Settings.Default.SelectedNICIpAddress;
                            }
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show("No network interface cards found.");
            }
        }

        /// <summary>
        /// Builds the NIC drop-down once, from the constructor. Each item shares
        /// AdapterMenuItem_Click, which reads the address from the item's own text.
        /// </summary>
        private void PopulateNICCards()
        {
            ScanNICAdapters();
            foreach(var nicCard in Adapters)
            {
                AdapterMenuItems.Add(new ToolStripMenuItem(nicCard));
            }
            foreach(var adapter in AdapterMenuItems)
            {
                adapter.Click += AdapterMenuItem_Click;
                ddbtn_NIC.DropDownItems.Add(adapter);
            }
        }        
     
        /// <summary>
        /// Starts the loopback only from Idle, against the address in the loopback panel on port
        /// 14001. The counters and the receive box are cleared first. If Start returns false, the
        /// state goes back to Idle, and the enables are refreshed in either case.
        /// </summary>
        private void btnLoopbackTestStart_Click(object sender, EventArgs e)
        {
            if (nState == OperationStates.Idle)
            {
                ChangeState(OperationStates.LoopbackTest);
                ClearStats();
                if (!Loopback.Start(txtLoopbackTestIPAddress.Text, 14001))
                {
                    ChangeState(OperationStates.Idle);
                }
            }
            UpdateLoopbackEnables();
        }

        private void btnLoopbackTestStop_Click(object sender, EventArgs e)
        {
            StopLoopback();
        }

        /// <summary>
        /// Acts only while the loopback is the current operation, so ShowTab can call it on every
        /// tab change without ending other work.
        /// </summary>
        private void StopLoopback()
        {
            if (nState == OperationStates.LoopbackTest)
            {
                Loopback.Stop();
                ChangeState(OperationStates.Idle);
                UpdateLoopbackEnables();
            }
        }

        private void btnLoopbackTestClearStats_Click(object sender, EventArgs e)
        {
            ClearStats();
        }

        /// <summary>
        /// Zeroes both counters, shows the zeros, and empties the receive box.
        /// </summary>
        private void ClearStats()
        {
            nGoodCount = 0;
            nBadCount = 0;
            UpdateLoopbackCounters();
            ClearLog();
        }

        /// <summary>
        /// Counter labels are updated from the loopback's event thread, so the update marshals
        /// first.
        /// </summary>
        private void UpdateLoopbackCounters()
        {
            if (lblLoopBackTestGoodCount.InvokeRequired)
            {
                VoidCallback d = new VoidCallback(UpdateLoopbackCounters);
                Invoke(d, new object[] { });
                return;
            }
            lblLoopBackTestGoodCount.Text = nGoodCount.ToString();
            lblLoopbackTestBadCount.Text = nBadCount.ToString();
        }

        private void ClearLog()
        {
            if (txtLoopBackTestRxData.InvokeRequired)
            {
                VoidCallback d = new VoidCallback(ClearLog);
                Invoke(d, new object[] { });
                return;
            }
            txtLoopBackTestRxData.Clear();
        }

        /// <summary>
        /// While testing, Start and the address field are disabled and Stop is enabled. Otherwise
        /// the reverse applies.
        /// </summary>
        private void UpdateLoopbackEnables()
        {
            if (btnLoopbackTestStart.InvokeRequired)
            {
                VoidCallback d = new VoidCallback(UpdateLoopbackEnables);
                Invoke(d, new object[] { });
                return;
            }

            bool bTesting = (nState == OperationStates.LoopbackTest);
            btnLoopbackTestStart.Enabled = !bTesting;
            btnLoopbackTestStop.Enabled = bTesting;
            txtLoopbackTestIPAddress.Enabled = !bTesting;
        }

        /// <summary>
        /// Events that arrive after the loopback stopped are dropped, so late responses do not
        /// change the counters.
        /// </summary>
        private void Loopback_OnEvent(object sender, LoopbackEventArgs e)
        {
            if (nState != OperationStates.LoopbackTest)
                return;

            switch (e.nEvent)
            {
                case WmeLoopbackEvent.RequestSent:
                    break;
                // A response counts as good and shows its text. A timeout counts as bad and
                // appends a "timed out..." line.
                case WmeLoopbackEvent.ResponseReceived:
                    nGoodCount++;
                    UpdateLoopbackCounters();
                    AddToLoopbackRxBox(e.sValue);
                    break;
                case WmeLoopbackEvent.RequestTimedout:
                    nBadCount++;
                    UpdateLoopbackCounters();
                    AddToLoopbackRxBox("timed out...");
                    break;
                // All three connection endings stop the test. An abort is only logged, while a
                // device close or a failed connection also shows an error.
                case WmeLoopbackEvent.ConnectionAborted:
                    StopLoopback();
                    Console.WriteLine("Loopback: ConnectionAborted");
                    break;
                case WmeLoopbackEvent.ConnectionClosedByDevice:
                    StopLoopback();
                    Console.WriteLine("Loopback: ConnectionClosedByDevice");
                    RaiseError(JaltadexErrors.CE209);
                    break;
                case WmeLoopbackEvent.ConnectionFailed:
                    StopLoopback();
                    Console.WriteLine("Loopback: ConnectionFailed");
                    RaiseError(JaltadexErrors.CE205);
                    break;
            }
        }

        /// <summary>
        /// Appends a line to the receive box from any thread. AppendText adds only the new text and
        /// scrolls to it.
        /// </summary>
        private void AddToLoopbackRxBox(String text)
        {
            if (txtLoopBackTestRxData.InvokeRequired)
            {
                AddToLogCallback d = new AddToLogCallback(AddToLoopbackRxBox);
                Invoke(d, new object[] { text });
                return;
            }

            txtLoopBackTestRxData.AppendText(text + "\r\n");
        }

        /// <summary>
        /// Maps a state to the status-bar text. Read and ReadNetSettings share a text, as do Write
        /// and WriteNetSettings. Unlisted states such as Test1 show "Ready!".
        /// </summary>
        private string GetStatusText(OperationStates nOp)
        {
            switch (nOp)
            {
                case OperationStates.Idle: return "Ready!";
                case OperationStates.LoopbackTest: return "Loopback Test Started...";
                case OperationStates.Read:
                case OperationStates.ReadNetSettings: return "Reading Settings";
                case OperationStates.Write:
                case OperationStates.WriteNetSettings: return "Writing Settings";
                case OperationStates.Scanning: return "Scanning...";
                case OperationStates.DriveScan: return "Searching for Drives...";
            }
            return "Ready!";
        }

        /// <summary>
        /// Shows a modal error box whose text joins the enum name with its description. CE205, for
        /// example, shows "CE205 - Unable to connect". Codes with no case show "Unknown Error".
        /// </summary>
        private void RaiseError(JaltadexErrors nError)
        {
            string strTitle = "Error";
            string strError;
            switch (nError)
            {
                case JaltadexErrors.CE000: strError = "Unknown Error"; break;

                case JaltadexErrors.CE001: strError = "Port Does Not Exist"; break;
                case JaltadexErrors.CE002: strError = "Port Is In Use"; break;
                case JaltadexErrors.CE003: strError = "Transmit Error"; break;
                case JaltadexErrors.CE004: strError = "Receive Error"; break;
                case JaltadexErrors.CE007: strError = "Port Already Open"; break;
                case JaltadexErrors.CE008: strError = "Port Could Not Be Opened"; break;
                case JaltadexErrors.CE009: strError = "Invalid Serial Settings"; break;

                case JaltadexErrors.CE100: strError = "Device Not Found"; break;
                case JaltadexErrors.CE102: strError = "Unknown Device Found"; break;
                case JaltadexErrors.CE108: strError = "Timed Out"; break;

                case JaltadexErrors.CE203: strError = "Could not open port"; break;
                case JaltadexErrors.CE204: strError = "Unknown Host"; break;
                case JaltadexErrors.CE205: strError = "Unable to connect"; break;
                case JaltadexErrors.CE206: strError = "Host could not be reached"; break;
                case JaltadexErrors.CE209: strError = "Connection closed by device"; break;
                case JaltadexErrors.CE210: strError = "Device did not respond"; break;

                default: strError = "Unknown Error"; break;
            }
            MessageBox.Show(nError + " - " + strError, strTitle, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
        }

        /// <summary>
        /// Shows a modal information box with the given text under the title "Success".
        /// </summary>
        private void RaiseSuccess(string sDisplay)
        {
            string sTitle = "Success";
            MessageBox.Show(sDisplay, sTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Scans every command-line argument for the exact, case-sensitive "-d". The first element
        /// from GetCommandLineArgs is the program path, which never matches.
        /// </summary>
        private void ProcessCommandLineArgs()
        {
            bDebugMode = false;

            Console.WriteLine("Command Line Arguments:");
            foreach (var item in Environment.GetCommandLineArgs())
            {
                Console.WriteLine("   {0}", item);
                if (item == "-d")
                {
                    bDebugMode = true;
                }
            }
            Console.WriteLine();
        }

        private void cboEmSettings_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateNetEnables();
            int n = GetSelection(cboRNSBayNumber);
            SetSelection(cboRNSBayNumber, n);
        }

        private void btnDriveScannerStart_Click(object sender, EventArgs e)
        {
            StartDriveScan();
        }

        private void btnDriveScannerStop_Click(object sender, EventArgs e)
        {
            StopDriveScan();
        }

        /// <summary>
        /// Starts a drive scan from Idle only, with the chosen timeout in milliseconds against the
        /// address in the drive panel. The status text is set directly because this path does not
        /// use UpdateEnables. A Start that returns false is undone through StopDriveScan.
        /// </summary>
        private void StartDriveScan()
        {
            if (nState == OperationStates.Idle)
            {
                ChangeState(OperationStates.DriveScan);
                siStatus.Text = GetStatusText(nState);
                DriveScanner.SetTimeout(GetSelection(cboDriveScannerTimeout));
                if (!DriveScanner.Start(txtDriveScannerIPAddress.Text))
                {
                    StopDriveScan();
                }
            }
            UpdateDriveScanEnables();
        }

        /// <summary>
        /// Also acts when nState is Scanning, so leaving the search tab during a modem search
        /// returns the state to Idle and unlocks the status text as well.
        /// </summary>
        private void StopDriveScan()
        {
            if ((nState == OperationStates.DriveScan) || (nState == OperationStates.Scanning))
            {
                DriveScanner.Stop();
                ChangeState(OperationStates.Idle);
                UpdateDriveScanEnables();
                siStatus.Text = GetStatusText(nState);
            }
        }

        /// <summary>
        /// During a drive scan the address field and the NIC button are locked, so the adapter and
        /// target cannot change mid-scan.
        /// </summary>
        private void UpdateDriveScanEnables()
        {
            if (btnDriveScannerStart.InvokeRequired)
            {
                VoidCallback d = new VoidCallback(UpdateDriveScanEnables);
                Invoke(d, new object[] { });
                return;
            }

            bool bScanning = (nState == OperationStates.DriveScan);
            btnDriveScannerStart.Enabled = !bScanning;
            btnDriveScannerStop.Enabled = bScanning;
            txtDriveScannerIPAddress.Enabled = !bScanning;
            ddbtn_NIC.Enabled = !bScanning;
        }

        private void tvDriveScannerDriveNodes_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            // Disable collapsing
            e.Cancel = true;
        }

        /// <summary>
        /// A new timeout goes to the scanner as soon as it is picked. An empty selection would pass
        /// -1.
        /// </summary>
        private void cboDriveScannerTimeout_SelectedIndexChanged(object sender, EventArgs e)
        {
            DriveScanner.SetTimeout(GetSelection(cboDriveScannerTimeout));
        }

        /// <summary>
        /// The grid row last handed to UpdateGridSelections, used to drop a repeated selection
        /// event for the same row.
        /// </summary>
        private DataGridViewRow rowSelectionHandled;
        private void grdResults_SelectionChanged(object sender, EventArgs e)
        {
            // Mono raises SelectionChanged twice for one click on another row (for the row, then
            // for its cells). The second would start a second read of the same base while the
            // first runs, so a row already handled is passed over.
            DataGridViewRow row = grdResults.SelectedRows.Count > 0 ? grdResults.SelectedRows[0] : null;
            // A null row, meaning no selection, always passes and resets the handled row.
            // Selecting the same row again after a clear is therefore processed.
            if (row != null && row == rowSelectionHandled)
                return;
            rowSelectionHandled = row;
            UpdateGridSelections();
        }

        /// <summary>
        /// Changing the network ID shows or hides the custom ID box and re-evaluates the base Write
        /// button.
        /// </summary>
        private void cboRNSNetworkIDs_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateNetEnables();
        }

        /// <summary>
        /// The key box is never editable. It is filled only by the generate button or by a read.
        /// Unchecking clears both the string and the key so no key is sent.
        /// </summary>
        private void chkRNSEncryptionEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (chkRNSEncryptionEnabled.Checked)
            {
                txtRNSEncryptionKey.Enabled = false;
                txtRNSEncryptionString.Enabled = true;
                btnRNSGenerateEncryptionKey.Enabled = true;
            }
            else
            {
                txtRNSEncryptionKey.Enabled = false;
                txtRNSEncryptionString.Enabled = false;
                txtRNSEncryptionString.Text = string.Empty;
                btnRNSGenerateEncryptionKey.Enabled = false;
                txtRNSEncryptionKey.Text = string.Empty;
            }
        }

        private void chkSYTERIABaseSaveSettings_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds a hex key from the typed text. Each ASCII byte becomes two hex digits, and
        /// characters outside ASCII become '?', which is 3F. For example "abc" gives "616263". XBee
        /// keys are 32 hex digits and others 64. Shorter results are padded on the left with '0',
        /// and longer ones keep their leading digits.
        /// </summary>
        private void btnRNSGenerateEncryptionKey_Click(object sender, EventArgs e)
        {
            string raw = txtRNSEncryptionString.Text;

            // Convert to bytes
            byte[] ba = Encoding.ASCII.GetBytes(raw);

            int length = ba.Length;
            Console.WriteLine("Byte Array Length: {0}", length);

            // Convert to string
            string data = BitConverter.ToString(ba).Replace("-", string.Empty);

            length = data.Length;
            Console.WriteLine("EncryptionKey Length: {0}", length);

            // Pad the converted string with 0's, or truncate it, to the key length of the radio
            if (SelectedDigiDeviceType == DigiDeviceType.XBee)
            {
                // A 60-character string, the box's MaxLength, yields 120 hex digits. The XBee path
                // keeps the first 32 of them, which is the first 16 characters.
                if (length > 32)
                {
                    // Truncate if needed
                    data = data.Substring(0, 32);
                }
                else if (length < 32)
                {
                    data = data.PadLeft(32, '0');
                }
            }
            else
            {
                // Non-XBee keys keep up to 64 hex digits, which covers the first 32 characters of
                // the string.
                if (length > 64)
                {
                    // Truncate if needed
                    data = data.Substring(0, 64);
                }
                else if (length < 64)
                {
                    data = data.PadLeft(64, '0');
                }
            }

            length = data.Length;
            Console.WriteLine("EncryptionKey Length: {0}", length);

            // The key box shows the result but stays disabled. Write and WriteTcp read it only
            // while encryption is checked.
            txtRNSEncryptionKey.Text = data;
        }

        /// <summary>
        /// The base Read and Write buttons address the base by the IP in its control directly
        /// rather than through a MAC search.
        /// </summary>
        private void btnSYTERIABaseRead_Click(object sender, EventArgs e)
        {
            ReadTcp(txtSYTERIABaseEthernetIPAddress.Text);
        }

        private void btnSYTERIABaseWrite_Click(object sender, EventArgs e)
        {
            WriteTcp(txtSYTERIABaseEthernetIPAddress.Text);
        }

        /// <summary>
        /// Sends the fixed default address to a base found by MAC in the last scan. Nothing is sent
        /// when the MAC is not in those results.
        /// </summary>
        private void btnSYTERIABaseSetSYTERIADefaults_Click(object sender, EventArgs e)
        {
            WriteTcpNetworkSettings(true);
        }

        /// <summary>
        /// Selecting the grid row raises grdResults_SelectionChanged. That repeats the full
        /// selection flow, including a TCP read and the switch to the base tab.
        /// </summary>
        private void cboSYTERIARemoteSYTERIABase_SelectedIndexChanged(object sender, EventArgs e)
        {
             if (cboSYTERIARemoteSYTERIABase.SelectedItem != null && cboSYTERIARemoteSYTERIABase.SelectedIndex <= grdResults.Rows.Count)
            {
                grdResults.Rows[cboSYTERIARemoteSYTERIABase.SelectedIndex].Selected = true;
            }
        }

        /// <summary>
        /// Writes the Ethernet fields to the base found by MAC, or falls back to the scanner's IP
        /// assignment. No state change or lock happens on this path.
        /// </summary>
        private void btnSYTERIABaseWriteEthernetSettings_Click(object sender, EventArgs e)
        {
            WriteTcpNetworkSettings(false);
        }
    }
}
