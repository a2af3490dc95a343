namespace LorriRel
{
    partial class frmMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.mbMain = new System.Windows.Forms.MenuStrip();
            this.miFile = new System.Windows.Forms.ToolStripMenuItem();
            this.miFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.miSYTERIA = new System.Windows.Forms.ToolStripMenuItem();
            this.miSYTERIABaseSearch = new System.Windows.Forms.ToolStripMenuItem();
            this.miSYTERIABase = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.miSYTERIARemote = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.miSYTERIALoopbackTest = new System.Windows.Forms.ToolStripMenuItem();
            this.miSYTERIADriveScanner = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.miTest = new System.Windows.Forms.ToolStripMenuItem();
            this.miTestIdentify = new System.Windows.Forms.ToolStripMenuItem();
            this.miTestIdentifySYTERIABase = new System.Windows.Forms.ToolStripMenuItem();
            this.miTestDetectBaud = new System.Windows.Forms.ToolStripMenuItem();
            this.miTestWriteAllDefaults = new System.Windows.Forms.ToolStripMenuItem();
            this.miTestIpParse = new System.Windows.Forms.ToolStripMenuItem();
            this.miTestMacParse = new System.Windows.Forms.ToolStripMenuItem();
            this.miTestFindMac = new System.Windows.Forms.ToolStripMenuItem();
            this.miTestSubnetMaskValidate = new System.Windows.Forms.ToolStripMenuItem();
            this.miTestLocalIp = new System.Windows.Forms.ToolStripMenuItem();
            this.miTestShowTestPanel = new System.Windows.Forms.ToolStripMenuItem();
            this.miHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.miHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.miHelpAddOnlineDemoToSearch = new System.Windows.Forms.ToolStripMenuItem();
            this.sbMain = new System.Windows.Forms.StatusStrip();
            this.siStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.siLocalAdapter = new System.Windows.Forms.ToolStripStatusLabel();
            this.ddbtn_NIC = new System.Windows.Forms.ToolStripDropDownButton();
            this.tbMain = new System.Windows.Forms.ToolStrip();
            this.tiSYTERIABaseSearch = new System.Windows.Forms.ToolStripButton();
            this.tiSYTERIABase = new System.Windows.Forms.ToolStripButton();
            this.tiSYTERIARemote = new System.Windows.Forms.ToolStripButton();
            this.tiLoopbackTest = new System.Windows.Forms.ToolStripButton();
            this.tiDriveScanner = new System.Windows.Forms.ToolStripButton();
            this.tiAssignIP = new System.Windows.Forms.ToolStripButton();
            this.panelSYTERIARemote = new System.Windows.Forms.Panel();
            this.grpSYTERIARemoteSettings = new System.Windows.Forms.GroupBox();
            this.btnSYTERIARemoteRead = new System.Windows.Forms.Button();
            this.btnSYTERIARemoteSetSYTERIADefaults = new System.Windows.Forms.Button();
            this.lblSYTERIARemoteSelectSYTERIABase = new System.Windows.Forms.Label();
            this.cboSYTERIARemoteSYTERIABase = new System.Windows.Forms.ComboBox();
            this.grpSYTERIARemoteSerialPortSettings = new System.Windows.Forms.GroupBox();
            this.lblSYTERIARemoteBaudRate = new System.Windows.Forms.Label();
            this.cboSYTERIARemoteBaudRate = new System.Windows.Forms.ComboBox();
            this.lblSYTERIARemoteParity = new System.Windows.Forms.Label();
            this.cboSYTERIARemoteParity = new System.Windows.Forms.ComboBox();
            this.cboSYTERIARemoteStopBits = new System.Windows.Forms.ComboBox();
            this.lblSYTERIARemoteDataBits = new System.Windows.Forms.Label();
            this.lblSYTERIARemoteStopBits = new System.Windows.Forms.Label();
            this.cboSYTERIARemoteDataBits = new System.Windows.Forms.ComboBox();
            this.btnSYTERIARemoteWrite = new System.Windows.Forms.Button();
            this.cboSYTERIARemoteSerialPort = new System.Windows.Forms.ComboBox();
            this.lblSYTERIARemoteCOMPort = new System.Windows.Forms.Label();
            this.grpSYTERIARemoteInstructions = new System.Windows.Forms.GroupBox();
            this.rtbSYTERIARemoteInstructions = new System.Windows.Forms.RichTextBox();
            this.grpRadioNetworkSettings = new System.Windows.Forms.GroupBox();
            this.txtRNSNetworkIDCustom = new System.Windows.Forms.TextBox();
            this.txtRNSRadioSerialNumber = new System.Windows.Forms.TextBox();
            this.cboRNSNetworkIDs = new System.Windows.Forms.ComboBox();
            this.txtRNSRadioName = new System.Windows.Forms.TextBox();
            this.lblRNSRadioSerialNumber = new System.Windows.Forms.Label();
            this.lblRNSRadioName = new System.Windows.Forms.Label();
            this.grpRNSEncryptionSettings = new System.Windows.Forms.GroupBox();
            this.txtRNSEncryptionKey = new System.Windows.Forms.TextBox();
            this.lblRNSEncryptionKey = new System.Windows.Forms.Label();
            this.lblRNSEncryptionString = new System.Windows.Forms.Label();
            this.txtRNSEncryptionString = new System.Windows.Forms.TextBox();
            this.btnRNSGenerateEncryptionKey = new System.Windows.Forms.Button();
            this.chkRNSEncryptionEnabled = new System.Windows.Forms.CheckBox();
            this.lblRNSBaseSerialNumber = new System.Windows.Forms.Label();
            this.cboRNSBayNumber = new System.Windows.Forms.ComboBox();
            this.lblRNSNetworkID = new System.Windows.Forms.Label();
            this.lblRNSBayNumber = new System.Windows.Forms.Label();
            this.txtRNSBaseSerialNumber = new System.Windows.Forms.TextBox();
            this.panelTest = new System.Windows.Forms.Panel();
            this.txtLog = new System.Windows.Forms.TextBox();
            this.panelSYTERIABaseSearch = new System.Windows.Forms.Panel();
            this.grdResults = new System.Windows.Forms.DataGridView();
            this.colType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDesc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSubnet = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGateway = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMac = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAccess = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDigiDeviceType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelSYTERIABase = new System.Windows.Forms.Panel();
            this.grpSYTERIABaseSettings = new System.Windows.Forms.GroupBox();
            this.grpSYTERIABaseEthernetSettings = new System.Windows.Forms.GroupBox();
            this.btnSYTERIABaseWriteEthernetSettings = new System.Windows.Forms.Button();
            this.lblSYTERIABaseLocked = new System.Windows.Forms.Label();
            this.chkSYTERIABaseSaveSettings = new System.Windows.Forms.CheckBox();
            this.txtSYTERIABaseEthernetGateway = new LorriRel.Controls.IPAddressControl.IPAddressControl();
            this.lblSYTERIABaseEthernetGateway = new System.Windows.Forms.Label();
            this.picLock = new System.Windows.Forms.PictureBox();
            this.lblSYTERIABaseEthernetMACAddress = new System.Windows.Forms.Label();
            this.txtSYTERIABaseEthernetSubnet = new LorriRel.Controls.IPAddressControl.IPAddressControl();
            this.txtSYTERIABaseEthernetIPAddress = new LorriRel.Controls.IPAddressControl.IPAddressControl();
            this.txtSYTERIABaseEthernetMACAddress = new LorriRel.Controls.MacControl();
            this.lblSYTERIABaseEthernetIpAddress = new System.Windows.Forms.Label();
            this.lblSYTERIABaseEthernetSubnet = new System.Windows.Forms.Label();
            this.btnSYTERIABaseSetSYTERIADefaults = new System.Windows.Forms.Button();
            this.btnSYTERIABaseWrite = new System.Windows.Forms.Button();
            this.btnSYTERIABaseRead = new System.Windows.Forms.Button();
            this.grpSYTERIABaseInstructions = new System.Windows.Forms.GroupBox();
            this.rtbSYTERIABaseInstructions = new System.Windows.Forms.RichTextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelLoopbackTest = new System.Windows.Forms.Panel();
            this.panelLoopbackTestLayout = new System.Windows.Forms.TableLayoutPanel();
            this.panelLoopbackTestControls = new System.Windows.Forms.Panel();
            this.txtLoopbackTestIPAddress = new LorriRel.Controls.IPAddressControl.IPAddressControl();
            this.lblLoopbackTestIPAddress = new System.Windows.Forms.Label();
            this.lblLoopbackTestBadCount = new System.Windows.Forms.Label();
            this.btnLoopbackTestClearStats = new System.Windows.Forms.Button();
            this.lblLoopBackTestGoodCount = new System.Windows.Forms.Label();
            this.lblLoopbackTestLabelBadCount = new System.Windows.Forms.Label();
            this.lblLoopbackTestLabelGoodCount = new System.Windows.Forms.Label();
            this.btnLoopbackTestStop = new System.Windows.Forms.Button();
            this.btnLoopbackTestStart = new System.Windows.Forms.Button();
            this.txtLoopBackTestRxData = new System.Windows.Forms.TextBox();
            this.panelDriveScanner = new System.Windows.Forms.Panel();
            this.panelDriveScannerLayout = new System.Windows.Forms.TableLayoutPanel();
            this.panelDriveScannerControls = new System.Windows.Forms.Panel();
            this.txtDriveScannerIPAddress = new LorriRel.Controls.IPAddressControl.IPAddressControl();
            this.lblDriveScannerTimeOut = new System.Windows.Forms.Label();
            this.cboDriveScannerTimeout = new System.Windows.Forms.ComboBox();
            this.btnDriveScannerStop = new System.Windows.Forms.Button();
            this.btnDriveScannerStart = new System.Windows.Forms.Button();
            this.lblDriveScannerIPAddress = new System.Windows.Forms.Label();
            this.panelDriveScannerNodes = new System.Windows.Forms.Panel();
            this.tvDriveScannerDriveNodes = new System.Windows.Forms.TreeView();
            this.ilIcons = new System.Windows.Forms.ImageList(this.components);
            this.panelRadioNetworkSettings = new System.Windows.Forms.Panel();
            this.mbMain.SuspendLayout();
            this.sbMain.SuspendLayout();
            this.tbMain.SuspendLayout();
            this.panelSYTERIARemote.SuspendLayout();
            this.grpSYTERIARemoteSettings.SuspendLayout();
            this.grpSYTERIARemoteSerialPortSettings.SuspendLayout();
            this.grpSYTERIARemoteInstructions.SuspendLayout();
            this.grpRadioNetworkSettings.SuspendLayout();
            this.grpRNSEncryptionSettings.SuspendLayout();
            this.panelTest.SuspendLayout();
            this.panelSYTERIABaseSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdResults)).BeginInit();
            this.panelSYTERIABase.SuspendLayout();
            this.grpSYTERIABaseSettings.SuspendLayout();
            this.grpSYTERIABaseEthernetSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLock)).BeginInit();
            this.grpSYTERIABaseInstructions.SuspendLayout();
            this.panelLoopbackTest.SuspendLayout();
            this.panelLoopbackTestLayout.SuspendLayout();
            this.panelLoopbackTestControls.SuspendLayout();
            this.panelDriveScanner.SuspendLayout();
            this.panelDriveScannerLayout.SuspendLayout();
            this.panelDriveScannerControls.SuspendLayout();
            this.panelDriveScannerNodes.SuspendLayout();
            this.panelRadioNetworkSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // mbMain
            // 
            this.mbMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miFile,
            this.miSYTERIA,
            this.miHelp,
            this.miTest});
            this.mbMain.Location = new System.Drawing.Point(0, 0);
            this.mbMain.Name = "mbMain";
            this.mbMain.Size = new System.Drawing.Size(784, 24);
            this.mbMain.TabIndex = 0;
            this.mbMain.Text = "mbMain";
            // 
            // miFile
            // 
            this.miFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miFileExit});
            this.miFile.Name = "miFile";
            this.miFile.Size = new System.Drawing.Size(37, 20);
            this.miFile.Text = "&File";
            // 
            // miFileExit
            // 
            this.miFileExit.Name = "miFileExit";
            this.miFileExit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F4)));
            this.miFileExit.Size = new System.Drawing.Size(133, 22);
            this.miFileExit.Text = "E&xit";
            this.miFileExit.Click += new System.EventHandler(this.miFileExit_Click);
            // 
            // miSYTERIA
            // 
            this.miSYTERIA.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miSYTERIABaseSearch,
            this.miSYTERIABase,
            this.toolStripSeparator2,
            this.miSYTERIARemote,
            this.toolStripSeparator1,
            this.miSYTERIALoopbackTest,
            this.miSYTERIADriveScanner,
            this.toolStripSeparator3});
            this.miSYTERIA.Name = "miSYTERIA";
            this.miSYTERIA.Size = new System.Drawing.Size(44, 20);
            this.miSYTERIA.Text = "&SYTERIA";
            // 
            // miSYTERIABaseSearch
            // 
            this.miSYTERIABaseSearch.Image = global::LorriRel.Properties.Resources.search_32;
            this.miSYTERIABaseSearch.Name = "miSYTERIABaseSearch";
            this.miSYTERIABaseSearch.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.miSYTERIABaseSearch.Size = new System.Drawing.Size(240, 22);
            this.miSYTERIABaseSearch.Text = "&Search for SYTERIA Base";
            this.miSYTERIABaseSearch.Click += new System.EventHandler(this.miSYTERIABaseSearch_Click);
            // 
            // miSYTERIABase
            // 
            this.miSYTERIABase.Image = global::LorriRel.Properties.Resources.EthernetConfig_32;
            this.miSYTERIABase.Name = "miSYTERIABase";
            this.miSYTERIABase.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.B)));
            this.miSYTERIABase.Size = new System.Drawing.Size(240, 22);
            this.miSYTERIABase.Text = "Configure SYTERIA &Base";
            this.miSYTERIABase.Click += new System.EventHandler(this.miSYTERIABase_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(237, 6);
            // 
            // miSYTERIARemote
            // 
            this.miSYTERIARemote.Image = global::LorriRel.Properties.Resources.SerialConfig_32;
            this.miSYTERIARemote.Name = "miSYTERIARemote";
            this.miSYTERIARemote.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
            this.miSYTERIARemote.Size = new System.Drawing.Size(240, 22);
            this.miSYTERIARemote.Text = "Configure SYTERIA &Remote";
            this.miSYTERIARemote.Click += new System.EventHandler(this.miSYTERIARemote_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(237, 6);
            // 
            // miSYTERIALoopbackTest
            // 
            this.miSYTERIALoopbackTest.Image = global::LorriRel.Properties.Resources.irkick_16a;
            this.miSYTERIALoopbackTest.Name = "miSYTERIALoopbackTest";
            this.miSYTERIALoopbackTest.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L)));
            this.miSYTERIALoopbackTest.Size = new System.Drawing.Size(240, 22);
            this.miSYTERIALoopbackTest.Text = "&Loop-back Test";
            this.miSYTERIALoopbackTest.Click += new System.EventHandler(this.miSYTERIALoopbackTest_Click);
            // 
            // miSYTERIADriveScanner
            // 
            this.miSYTERIADriveScanner.Image = global::LorriRel.Properties.Resources.server_16;
            this.miSYTERIADriveScanner.Name = "miSYTERIADriveScanner";
            this.miSYTERIADriveScanner.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
            this.miSYTERIADriveScanner.Size = new System.Drawing.Size(240, 22);
            this.miSYTERIADriveScanner.Text = "Drive Scanner";
            this.miSYTERIADriveScanner.Click += new System.EventHandler(this.miSYTERIADriveScanner_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(237, 6);
            // 
            // miTest
            // 
            this.miTest.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miTestIdentify,
            this.miTestIdentifySYTERIABase,
            this.miTestDetectBaud,
            this.miTestWriteAllDefaults,
            this.miTestIpParse,
            this.miTestMacParse,
            this.miTestFindMac,
            this.miTestSubnetMaskValidate,
            this.miTestLocalIp,
            this.miTestShowTestPanel});
            this.miTest.Enabled = false;
            this.miTest.Name = "miTest";
            this.miTest.Size = new System.Drawing.Size(40, 20);
            this.miTest.Text = "&Test";
            this.miTest.Visible = false;
            // 
            // miTestIdentify
            // 
            this.miTestIdentify.Name = "miTestIdentify";
            this.miTestIdentify.Size = new System.Drawing.Size(221, 22);
            this.miTestIdentify.Text = "&Identify";
            this.miTestIdentify.Click += new System.EventHandler(this.miTestIdentify_Click);
            // 
            // miTestIdentifySYTERIABase
            // 
            this.miTestIdentifySYTERIABase.Name = "miTestIdentifySYTERIABase";
            this.miTestIdentifySYTERIABase.Size = new System.Drawing.Size(221, 22);
            this.miTestIdentifySYTERIABase.Text = "Identify SYTERIA Base";
            this.miTestIdentifySYTERIABase.Click += new System.EventHandler(this.miTestIdentifySYTERIABase_Click);
            // 
            // miTestDetectBaud
            // 
            this.miTestDetectBaud.Name = "miTestDetectBaud";
            this.miTestDetectBaud.Size = new System.Drawing.Size(221, 22);
            this.miTestDetectBaud.Text = "Detect Baud";
            // 
            // miTestWriteAllDefaults
            // 
            this.miTestWriteAllDefaults.Name = "miTestWriteAllDefaults";
            this.miTestWriteAllDefaults.Size = new System.Drawing.Size(221, 22);
            this.miTestWriteAllDefaults.Text = "Write All Defaults";
            // 
            // miTestIpParse
            // 
            this.miTestIpParse.Name = "miTestIpParse";
            this.miTestIpParse.Size = new System.Drawing.Size(221, 22);
            this.miTestIpParse.Text = "Test IP Parser";
            this.miTestIpParse.Click += new System.EventHandler(this.miTestIpParse_Click);
            // 
            // miTestMacParse
            // 
            this.miTestMacParse.Name = "miTestMacParse";
            this.miTestMacParse.Size = new System.Drawing.Size(221, 22);
            this.miTestMacParse.Text = "Test Mac Parser";
            this.miTestMacParse.Click += new System.EventHandler(this.miTestMacParse_Click);
            // 
            // miTestFindMac
            // 
            this.miTestFindMac.Name = "miTestFindMac";
            this.miTestFindMac.Size = new System.Drawing.Size(221, 22);
            this.miTestFindMac.Text = "Find Mac Test";
            this.miTestFindMac.Click += new System.EventHandler(this.miTestFindMac_Click);
            // 
            // miTestSubnetMaskValidate
            // 
            this.miTestSubnetMaskValidate.Name = "miTestSubnetMaskValidate";
            this.miTestSubnetMaskValidate.Size = new System.Drawing.Size(221, 22);
            this.miTestSubnetMaskValidate.Text = "Test Subnet Mask Validation";
            this.miTestSubnetMaskValidate.Click += new System.EventHandler(this.miTestSubnetMaskValidate_Click);
            // 
            // miTestLocalIp
            // 
            this.miTestLocalIp.Name = "miTestLocalIp";
            this.miTestLocalIp.Size = new System.Drawing.Size(221, 22);
            this.miTestLocalIp.Text = "Local Ip Test";
            this.miTestLocalIp.Click += new System.EventHandler(this.miTestLocalIp_Click);
            // 
            // miTestShowTestPanel
            // 
            this.miTestShowTestPanel.Name = "miTestShowTestPanel";
            this.miTestShowTestPanel.Size = new System.Drawing.Size(221, 22);
            this.miTestShowTestPanel.Text = "Show Test Panel";
            this.miTestShowTestPanel.Click += new System.EventHandler(this.miTestShowTestPanel_Click);
            // 
            // miHelp
            // 
            this.miHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miHelpAbout,
            this.miHelpAddOnlineDemoToSearch});
            this.miHelp.Name = "miHelp";
            this.miHelp.Size = new System.Drawing.Size(44, 20);
            this.miHelp.Text = "&Help";
            // 
            // miHelpAbout
            // 
            this.miHelpAbout.Name = "miHelpAbout";
            this.miHelpAbout.Size = new System.Drawing.Size(221, 22);
            this.miHelpAbout.Text = "&About";
            this.miHelpAbout.Click += new System.EventHandler(this.miHelpAbout_Click);
            // 
            // miHelpAddOnlineDemoToSearch
            // 
            this.miHelpAddOnlineDemoToSearch.Enabled = false;
            this.miHelpAddOnlineDemoToSearch.Name = "miHelpAddOnlineDemoToSearch";
            this.miHelpAddOnlineDemoToSearch.Size = new System.Drawing.Size(221, 22);
            this.miHelpAddOnlineDemoToSearch.Text = "Add Online Demo to Search";
            this.miHelpAddOnlineDemoToSearch.Visible = false;
            this.miHelpAddOnlineDemoToSearch.Click += new System.EventHandler(this.miHelpAddOnlineDemoToSearch_Click);
            // 
            // sbMain
            // 
            this.sbMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.siStatus,
            this.siLocalAdapter,
            this.ddbtn_NIC});
            this.sbMain.Location = new System.Drawing.Point(0, 539);
            this.sbMain.Name = "sbMain";
            this.sbMain.Size = new System.Drawing.Size(784, 22);
            this.sbMain.TabIndex = 5;
            this.sbMain.Text = "statusStrip1";
            // 
            // siStatus
            // 
            this.siStatus.Name = "siStatus";
            this.siStatus.Size = new System.Drawing.Size(625, 17);
            this.siStatus.Spring = true;
            this.siStatus.Text = "Ready";
            this.siStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // siLocalAdapter
            // 
            this.siLocalAdapter.Name = "siLocalAdapter";
            this.siLocalAdapter.Size = new System.Drawing.Size(70, 17);
            this.siLocalAdapter.Text = "192.168.1.40";
            this.siLocalAdapter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ddbtn_NIC
            // 
            this.ddbtn_NIC.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ddbtn_NIC.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ddbtn_NIC.Name = "ddbtn_NIC";
            this.ddbtn_NIC.Size = new System.Drawing.Size(74, 20);
            this.ddbtn_NIC.Text = "Select NIC";
            // 
            // tbMain
            // 
            this.tbMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tbMain.ImageScalingSize = new System.Drawing.Size(48, 48);
            this.tbMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tiSYTERIABaseSearch,
            this.tiSYTERIABase,
            this.tiSYTERIARemote,
            this.tiLoopbackTest,
            this.tiDriveScanner,
            this.tiAssignIP});
            this.tbMain.Location = new System.Drawing.Point(0, 24);
            this.tbMain.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.tbMain.Name = "tbMain";
            this.tbMain.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.tbMain.Size = new System.Drawing.Size(784, 70);
            this.tbMain.TabIndex = 1;
            this.tbMain.Text = "tbMain";
            // 
            // tiSYTERIABaseSearch
            // 
            this.tiSYTERIABaseSearch.AutoSize = false;
            this.tiSYTERIABaseSearch.Image = global::LorriRel.Properties.Resources.search_48;
            this.tiSYTERIABaseSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tiSYTERIABaseSearch.Margin = new System.Windows.Forms.Padding(1, 1, 1, 2);
            this.tiSYTERIABaseSearch.Name = "tiSYTERIABaseSearch";
            this.tiSYTERIABaseSearch.Size = new System.Drawing.Size(100, 67);
            this.tiSYTERIABaseSearch.Text = "SYTERIA Base &Search";
            this.tiSYTERIABaseSearch.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tiSYTERIABaseSearch.Click += new System.EventHandler(this.tiSYTERIABaseSearch_Click);
            // 
            // tiSYTERIABase
            // 
            this.tiSYTERIABase.AutoSize = false;
            this.tiSYTERIABase.Enabled = false;
            this.tiSYTERIABase.Image = global::LorriRel.Properties.Resources.EthernetConfig_48;
            this.tiSYTERIABase.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tiSYTERIABase.Margin = new System.Windows.Forms.Padding(1, 1, 1, 2);
            this.tiSYTERIABase.Name = "tiSYTERIABase";
            this.tiSYTERIABase.Size = new System.Drawing.Size(100, 67);
            this.tiSYTERIABase.Text = "SYTERIA &Base";
            this.tiSYTERIABase.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tiSYTERIABase.Click += new System.EventHandler(this.tiSYTERIABase_Click);
            // 
            // tiSYTERIARemote
            // 
            this.tiSYTERIARemote.AutoSize = false;
            this.tiSYTERIARemote.Image = global::LorriRel.Properties.Resources.SerialConfig_48;
            this.tiSYTERIARemote.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tiSYTERIARemote.Margin = new System.Windows.Forms.Padding(1, 1, 1, 2);
            this.tiSYTERIARemote.Name = "tiSYTERIARemote";
            this.tiSYTERIARemote.Size = new System.Drawing.Size(100, 67);
            this.tiSYTERIARemote.Text = "SYTERIA &Remote";
            this.tiSYTERIARemote.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tiSYTERIARemote.ToolTipText = "SYTERIA Remote";
            this.tiSYTERIARemote.Click += new System.EventHandler(this.tiSYTERIARemote_Click);
            // 
            // tiLoopbackTest
            // 
            this.tiLoopbackTest.AutoSize = false;
            this.tiLoopbackTest.Enabled = false;
            this.tiLoopbackTest.Image = global::LorriRel.Properties.Resources.loopback_48;
            this.tiLoopbackTest.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tiLoopbackTest.Margin = new System.Windows.Forms.Padding(1, 1, 1, 2);
            this.tiLoopbackTest.Name = "tiLoopbackTest";
            this.tiLoopbackTest.Size = new System.Drawing.Size(100, 67);
            this.tiLoopbackTest.Text = "&Loopback Test";
            this.tiLoopbackTest.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tiLoopbackTest.Click += new System.EventHandler(this.tiLoopbackTest_Click);
            // 
            // tiDriveScanner
            // 
            this.tiDriveScanner.AutoSize = false;
            this.tiDriveScanner.Enabled = false;
            this.tiDriveScanner.Image = global::LorriRel.Properties.Resources.server_48;
            this.tiDriveScanner.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tiDriveScanner.Margin = new System.Windows.Forms.Padding(1, 1, 1, 2);
            this.tiDriveScanner.Name = "tiDriveScanner";
            this.tiDriveScanner.Size = new System.Drawing.Size(100, 67);
            this.tiDriveScanner.Text = "&Drive Scanner";
            this.tiDriveScanner.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tiDriveScanner.Click += new System.EventHandler(this.tiDriveScanner_Click);
            // 
            // tiAssignIP
            // 
            this.tiAssignIP.AutoSize = false;
            this.tiAssignIP.Enabled = false;
            this.tiAssignIP.Image = global::LorriRel.Properties.Resources.network_48;
            this.tiAssignIP.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tiAssignIP.Margin = new System.Windows.Forms.Padding(1, 1, 1, 2);
            this.tiAssignIP.Name = "tiAssignIP";
            this.tiAssignIP.Size = new System.Drawing.Size(100, 67);
            this.tiAssignIP.Text = "&Assign IP";
            this.tiAssignIP.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tiAssignIP.Visible = false;
            // 
            // panelSYTERIARemote
            // 
            this.panelSYTERIARemote.Controls.Add(this.grpSYTERIARemoteSettings);
            this.panelSYTERIARemote.Controls.Add(this.grpSYTERIARemoteInstructions);
            this.panelSYTERIARemote.Location = new System.Drawing.Point(397, 339);
            this.panelSYTERIARemote.Name = "panelSYTERIARemote";
            this.panelSYTERIARemote.Padding = new System.Windows.Forms.Padding(3);
            this.panelSYTERIARemote.Size = new System.Drawing.Size(117, 113);
            this.panelSYTERIARemote.TabIndex = 2;
            // 
            // grpSYTERIARemoteSettings
            // 
            this.grpSYTERIARemoteSettings.Controls.Add(this.btnSYTERIARemoteRead);
            this.grpSYTERIARemoteSettings.Controls.Add(this.btnSYTERIARemoteSetSYTERIADefaults);
            this.grpSYTERIARemoteSettings.Controls.Add(this.lblSYTERIARemoteSelectSYTERIABase);
            this.grpSYTERIARemoteSettings.Controls.Add(this.cboSYTERIARemoteSYTERIABase);
            this.grpSYTERIARemoteSettings.Controls.Add(this.grpSYTERIARemoteSerialPortSettings);
            this.grpSYTERIARemoteSettings.Controls.Add(this.btnSYTERIARemoteWrite);
            this.grpSYTERIARemoteSettings.Controls.Add(this.cboSYTERIARemoteSerialPort);
            this.grpSYTERIARemoteSettings.Controls.Add(this.lblSYTERIARemoteCOMPort);
            this.grpSYTERIARemoteSettings.Location = new System.Drawing.Point(6, 6);
            this.grpSYTERIARemoteSettings.Margin = new System.Windows.Forms.Padding(0);
            this.grpSYTERIARemoteSettings.Name = "grpSYTERIARemoteSettings";
            this.grpSYTERIARemoteSettings.Size = new System.Drawing.Size(380, 433);
            this.grpSYTERIARemoteSettings.TabIndex = 2;
            this.grpSYTERIARemoteSettings.TabStop = false;
            this.grpSYTERIARemoteSettings.Text = "SYTERIA Remote Configuration";
            // 
            // btnSYTERIARemoteRead
            // 
            this.btnSYTERIARemoteRead.Location = new System.Drawing.Point(30, 400);
            this.btnSYTERIARemoteRead.Name = "btnSYTERIARemoteRead";
            this.btnSYTERIARemoteRead.Size = new System.Drawing.Size(80, 23);
            this.btnSYTERIARemoteRead.TabIndex = 2;
            this.btnSYTERIARemoteRead.Text = "Read";
            this.btnSYTERIARemoteRead.UseVisualStyleBackColor = true;
            this.btnSYTERIARemoteRead.Click += new System.EventHandler(this.btnSYTERIARemoteRead_Click);
            // 
            // btnSYTERIARemoteSetSYTERIADefaults
            // 
            this.btnSYTERIARemoteSetSYTERIADefaults.AutoSize = true;
            this.btnSYTERIARemoteSetSYTERIADefaults.Location = new System.Drawing.Point(270, 400);
            this.btnSYTERIARemoteSetSYTERIADefaults.Name = "btnSYTERIARemoteSetSYTERIADefaults";
            this.btnSYTERIARemoteSetSYTERIADefaults.Size = new System.Drawing.Size(80, 23);
            this.btnSYTERIARemoteSetSYTERIADefaults.TabIndex = 18;
            this.btnSYTERIARemoteSetSYTERIADefaults.Text = "SYTERIA Default";
            this.btnSYTERIARemoteSetSYTERIADefaults.UseVisualStyleBackColor = true;
            // 
            // lblSYTERIARemoteSelectSYTERIABase
            // 
            this.lblSYTERIARemoteSelectSYTERIABase.AutoSize = true;
            this.lblSYTERIARemoteSelectSYTERIABase.Location = new System.Drawing.Point(10, 23);
            this.lblSYTERIARemoteSelectSYTERIABase.Name = "lblSYTERIARemoteSelectSYTERIABase";
            this.lblSYTERIARemoteSelectSYTERIABase.Size = new System.Drawing.Size(63, 13);
            this.lblSYTERIARemoteSelectSYTERIABase.TabIndex = 17;
            this.lblSYTERIARemoteSelectSYTERIABase.Text = "SYTERIA Base:";
            // 
            // cboSYTERIARemoteSYTERIABase
            // 
            this.cboSYTERIARemoteSYTERIABase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSYTERIARemoteSYTERIABase.FormattingEnabled = true;
            this.cboSYTERIARemoteSYTERIABase.Location = new System.Drawing.Point(90, 20);
            this.cboSYTERIARemoteSYTERIABase.Name = "cboSYTERIARemoteSYTERIABase";
            this.cboSYTERIARemoteSYTERIABase.Size = new System.Drawing.Size(280, 21);
            this.cboSYTERIARemoteSYTERIABase.TabIndex = 16;
            this.cboSYTERIARemoteSYTERIABase.SelectedIndexChanged += new System.EventHandler(this.cboSYTERIARemoteSYTERIABase_SelectedIndexChanged);
            // 
            // grpSYTERIARemoteSerialPortSettings
            // 
            this.grpSYTERIARemoteSerialPortSettings.Controls.Add(this.lblSYTERIARemoteBaudRate);
            this.grpSYTERIARemoteSerialPortSettings.Controls.Add(this.cboSYTERIARemoteBaudRate);
            this.grpSYTERIARemoteSerialPortSettings.Controls.Add(this.lblSYTERIARemoteParity);
            this.grpSYTERIARemoteSerialPortSettings.Controls.Add(this.cboSYTERIARemoteParity);
            this.grpSYTERIARemoteSerialPortSettings.Controls.Add(this.cboSYTERIARemoteStopBits);
            this.grpSYTERIARemoteSerialPortSettings.Controls.Add(this.lblSYTERIARemoteDataBits);
            this.grpSYTERIARemoteSerialPortSettings.Controls.Add(this.lblSYTERIARemoteStopBits);
            this.grpSYTERIARemoteSerialPortSettings.Controls.Add(this.cboSYTERIARemoteDataBits);
            this.grpSYTERIARemoteSerialPortSettings.Location = new System.Drawing.Point(10, 70);
            this.grpSYTERIARemoteSerialPortSettings.Name = "grpSYTERIARemoteSerialPortSettings";
            this.grpSYTERIARemoteSerialPortSettings.Size = new System.Drawing.Size(360, 78);
            this.grpSYTERIARemoteSerialPortSettings.TabIndex = 4;
            this.grpSYTERIARemoteSerialPortSettings.TabStop = false;
            this.grpSYTERIARemoteSerialPortSettings.Text = "Serial Port Settings";
            // 
            // lblSYTERIARemoteBaudRate
            // 
            this.lblSYTERIARemoteBaudRate.AutoSize = true;
            this.lblSYTERIARemoteBaudRate.Location = new System.Drawing.Point(10, 23);
            this.lblSYTERIARemoteBaudRate.Name = "lblSYTERIARemoteBaudRate";
            this.lblSYTERIARemoteBaudRate.Size = new System.Drawing.Size(56, 13);
            this.lblSYTERIARemoteBaudRate.TabIndex = 0;
            this.lblSYTERIARemoteBaudRate.Text = "Baud rate:";
            // 
            // cboSYTERIARemoteBaudRate
            // 
            this.cboSYTERIARemoteBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSYTERIARemoteBaudRate.FormattingEnabled = true;
            this.cboSYTERIARemoteBaudRate.Location = new System.Drawing.Point(72, 20);
            this.cboSYTERIARemoteBaudRate.Name = "cboSYTERIARemoteBaudRate";
            this.cboSYTERIARemoteBaudRate.Size = new System.Drawing.Size(98, 21);
            this.cboSYTERIARemoteBaudRate.TabIndex = 1;
            this.cboSYTERIARemoteBaudRate.SelectedIndexChanged += new System.EventHandler(this.cboSYTERIARemoteBaudRate_SelectedIndexChanged);
            // 
            // lblSYTERIARemoteParity
            // 
            this.lblSYTERIARemoteParity.AutoSize = true;
            this.lblSYTERIARemoteParity.Location = new System.Drawing.Point(190, 23);
            this.lblSYTERIARemoteParity.Name = "lblSYTERIARemoteParity";
            this.lblSYTERIARemoteParity.Size = new System.Drawing.Size(36, 13);
            this.lblSYTERIARemoteParity.TabIndex = 8;
            this.lblSYTERIARemoteParity.Text = "Parity:";
            // 
            // cboSYTERIARemoteParity
            // 
            this.cboSYTERIARemoteParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSYTERIARemoteParity.FormattingEnabled = true;
            this.cboSYTERIARemoteParity.Location = new System.Drawing.Point(252, 20);
            this.cboSYTERIARemoteParity.Name = "cboSYTERIARemoteParity";
            this.cboSYTERIARemoteParity.Size = new System.Drawing.Size(98, 21);
            this.cboSYTERIARemoteParity.TabIndex = 9;
            // 
            // cboSYTERIARemoteStopBits
            // 
            this.cboSYTERIARemoteStopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSYTERIARemoteStopBits.FormattingEnabled = true;
            this.cboSYTERIARemoteStopBits.Location = new System.Drawing.Point(252, 47);
            this.cboSYTERIARemoteStopBits.Name = "cboSYTERIARemoteStopBits";
            this.cboSYTERIARemoteStopBits.Size = new System.Drawing.Size(98, 21);
            this.cboSYTERIARemoteStopBits.TabIndex = 13;
            // 
            // lblSYTERIARemoteDataBits
            // 
            this.lblSYTERIARemoteDataBits.AutoSize = true;
            this.lblSYTERIARemoteDataBits.Location = new System.Drawing.Point(10, 50);
            this.lblSYTERIARemoteDataBits.Name = "lblSYTERIARemoteDataBits";
            this.lblSYTERIARemoteDataBits.Size = new System.Drawing.Size(53, 13);
            this.lblSYTERIARemoteDataBits.TabIndex = 10;
            this.lblSYTERIARemoteDataBits.Text = "Data Bits:";
            // 
            // lblSYTERIARemoteStopBits
            // 
            this.lblSYTERIARemoteStopBits.AutoSize = true;
            this.lblSYTERIARemoteStopBits.Location = new System.Drawing.Point(190, 50);
            this.lblSYTERIARemoteStopBits.Name = "lblSYTERIARemoteStopBits";
            this.lblSYTERIARemoteStopBits.Size = new System.Drawing.Size(52, 13);
            this.lblSYTERIARemoteStopBits.TabIndex = 12;
            this.lblSYTERIARemoteStopBits.Text = "Stop Bits:";
            // 
            // cboSYTERIARemoteDataBits
            // 
            this.cboSYTERIARemoteDataBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSYTERIARemoteDataBits.FormattingEnabled = true;
            this.cboSYTERIARemoteDataBits.Location = new System.Drawing.Point(72, 47);
            this.cboSYTERIARemoteDataBits.Name = "cboSYTERIARemoteDataBits";
            this.cboSYTERIARemoteDataBits.Size = new System.Drawing.Size(98, 21);
            this.cboSYTERIARemoteDataBits.TabIndex = 11;
            // 
            // btnSYTERIARemoteWrite
            // 
            this.btnSYTERIARemoteWrite.Location = new System.Drawing.Point(150, 400);
            this.btnSYTERIARemoteWrite.Name = "btnSYTERIARemoteWrite";
            this.btnSYTERIARemoteWrite.Size = new System.Drawing.Size(80, 23);
            this.btnSYTERIARemoteWrite.TabIndex = 6;
            this.btnSYTERIARemoteWrite.Text = "Write";
            this.btnSYTERIARemoteWrite.UseVisualStyleBackColor = true;
            this.btnSYTERIARemoteWrite.Click += new System.EventHandler(this.btnSYTERIARemoteWrite_Click);
            // 
            // cboSYTERIARemoteSerialPort
            // 
            this.cboSYTERIARemoteSerialPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSYTERIARemoteSerialPort.FormattingEnabled = true;
            this.cboSYTERIARemoteSerialPort.Location = new System.Drawing.Point(90, 45);
            this.cboSYTERIARemoteSerialPort.Name = "cboSYTERIARemoteSerialPort";
            this.cboSYTERIARemoteSerialPort.Size = new System.Drawing.Size(280, 21);
            this.cboSYTERIARemoteSerialPort.TabIndex = 1;
            // 
            // lblSYTERIARemoteCOMPort
            // 
            this.lblSYTERIARemoteCOMPort.AutoSize = true;
            this.lblSYTERIARemoteCOMPort.Location = new System.Drawing.Point(10, 48);
            this.lblSYTERIARemoteCOMPort.Name = "lblSYTERIARemoteCOMPort";
            this.lblSYTERIARemoteCOMPort.Size = new System.Drawing.Size(56, 13);
            this.lblSYTERIARemoteCOMPort.TabIndex = 0;
            this.lblSYTERIARemoteCOMPort.Text = "COM Port:";
            // 
            // grpSYTERIARemoteInstructions
            // 
            this.grpSYTERIARemoteInstructions.Controls.Add(this.rtbSYTERIARemoteInstructions);
            this.grpSYTERIARemoteInstructions.Location = new System.Drawing.Point(398, 6);
            this.grpSYTERIARemoteInstructions.Name = "grpSYTERIARemoteInstructions";
            this.grpSYTERIARemoteInstructions.Size = new System.Drawing.Size(380, 433);
            this.grpSYTERIARemoteInstructions.TabIndex = 3;
            this.grpSYTERIARemoteInstructions.TabStop = false;
            this.grpSYTERIARemoteInstructions.Text = "Instructions";
            // 
            // rtbSYTERIARemoteInstructions
            // 
            this.rtbSYTERIARemoteInstructions.Location = new System.Drawing.Point(10, 20);
            this.rtbSYTERIARemoteInstructions.Name = "rtbSYTERIARemoteInstructions";
            this.rtbSYTERIARemoteInstructions.ReadOnly = true;
            this.rtbSYTERIARemoteInstructions.Size = new System.Drawing.Size(360, 403);
            this.rtbSYTERIARemoteInstructions.TabIndex = 0;
            this.rtbSYTERIARemoteInstructions.Text = resources.GetString("rtbSYTERIARemoteInstructions.Text");
            // 
            // grpRadioNetworkSettings
            // 
            this.grpRadioNetworkSettings.Controls.Add(this.txtRNSNetworkIDCustom);
            this.grpRadioNetworkSettings.Controls.Add(this.txtRNSRadioSerialNumber);
            this.grpRadioNetworkSettings.Controls.Add(this.cboRNSNetworkIDs);
            this.grpRadioNetworkSettings.Controls.Add(this.txtRNSRadioName);
            this.grpRadioNetworkSettings.Controls.Add(this.lblRNSRadioSerialNumber);
            this.grpRadioNetworkSettings.Controls.Add(this.lblRNSRadioName);
            this.grpRadioNetworkSettings.Controls.Add(this.grpRNSEncryptionSettings);
            this.grpRadioNetworkSettings.Controls.Add(this.lblRNSBaseSerialNumber);
            this.grpRadioNetworkSettings.Controls.Add(this.cboRNSBayNumber);
            this.grpRadioNetworkSettings.Controls.Add(this.lblRNSNetworkID);
            this.grpRadioNetworkSettings.Controls.Add(this.lblRNSBayNumber);
            this.grpRadioNetworkSettings.Controls.Add(this.txtRNSBaseSerialNumber);
            this.grpRadioNetworkSettings.Location = new System.Drawing.Point(6, 6);
            this.grpRadioNetworkSettings.Name = "grpRadioNetworkSettings";
            this.grpRadioNetworkSettings.Size = new System.Drawing.Size(360, 240);
            this.grpRadioNetworkSettings.TabIndex = 15;
            this.grpRadioNetworkSettings.TabStop = false;
            this.grpRadioNetworkSettings.Text = "Radio Network Settings";
            // 
            // txtRNSNetworkIDCustom
            // 
            this.txtRNSNetworkIDCustom.Enabled = false;
            this.txtRNSNetworkIDCustom.Location = new System.Drawing.Point(225, 72);
            this.txtRNSNetworkIDCustom.Name = "txtRNSNetworkIDCustom";
            this.txtRNSNetworkIDCustom.Size = new System.Drawing.Size(125, 20);
            this.txtRNSNetworkIDCustom.TabIndex = 14;
            this.toolTip1.SetToolTip(this.txtRNSNetworkIDCustom, "Enter custom ID");
            this.txtRNSNetworkIDCustom.Visible = false;
            // 
            // txtRNSRadioSerialNumber
            // 
            this.txtRNSRadioSerialNumber.Location = new System.Drawing.Point(90, 46);
            this.txtRNSRadioSerialNumber.Name = "txtRNSRadioSerialNumber";
            this.txtRNSRadioSerialNumber.Size = new System.Drawing.Size(260, 20);
            this.txtRNSRadioSerialNumber.TabIndex = 16;
            // 
            // cboRNSNetworkIDs
            // 
            this.cboRNSNetworkIDs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRNSNetworkIDs.FormattingEnabled = true;
            this.cboRNSNetworkIDs.Location = new System.Drawing.Point(90, 72);
            this.cboRNSNetworkIDs.Name = "cboRNSNetworkIDs";
            this.cboRNSNetworkIDs.Size = new System.Drawing.Size(125, 21);
            this.cboRNSNetworkIDs.TabIndex = 13;
            this.cboRNSNetworkIDs.SelectedIndexChanged += new System.EventHandler(this.cboRNSNetworkIDs_SelectedIndexChanged);
            // 
            // txtRNSRadioName
            // 
            this.txtRNSRadioName.Location = new System.Drawing.Point(90, 20);
            this.txtRNSRadioName.MaxLength = 20;
            this.txtRNSRadioName.Name = "txtRNSRadioName";
            this.txtRNSRadioName.Size = new System.Drawing.Size(260, 20);
            this.txtRNSRadioName.TabIndex = 19;
            // 
            // lblRNSRadioSerialNumber
            // 
            this.lblRNSRadioSerialNumber.AutoSize = true;
            this.lblRNSRadioSerialNumber.Location = new System.Drawing.Point(10, 48);
            this.lblRNSRadioSerialNumber.Name = "lblRNSRadioSerialNumber";
            this.lblRNSRadioSerialNumber.Size = new System.Drawing.Size(61, 13);
            this.lblRNSRadioSerialNumber.TabIndex = 15;
            this.lblRNSRadioSerialNumber.Text = "Radio S/N:";
            // 
            // lblRNSRadioName
            // 
            this.lblRNSRadioName.AutoSize = true;
            this.lblRNSRadioName.Location = new System.Drawing.Point(10, 23);
            this.lblRNSRadioName.Name = "lblRNSRadioName";
            this.lblRNSRadioName.Size = new System.Drawing.Size(69, 13);
            this.lblRNSRadioName.TabIndex = 20;
            this.lblRNSRadioName.Text = "Radio Name:";
            // 
            // grpRNSEncryptionSettings
            // 
            this.grpRNSEncryptionSettings.Controls.Add(this.txtRNSEncryptionKey);
            this.grpRNSEncryptionSettings.Controls.Add(this.lblRNSEncryptionKey);
            this.grpRNSEncryptionSettings.Controls.Add(this.lblRNSEncryptionString);
            this.grpRNSEncryptionSettings.Controls.Add(this.txtRNSEncryptionString);
            this.grpRNSEncryptionSettings.Controls.Add(this.btnRNSGenerateEncryptionKey);
            this.grpRNSEncryptionSettings.Controls.Add(this.chkRNSEncryptionEnabled);
            this.grpRNSEncryptionSettings.Location = new System.Drawing.Point(10, 125);
            this.grpRNSEncryptionSettings.Name = "grpRNSEncryptionSettings";
            this.grpRNSEncryptionSettings.Size = new System.Drawing.Size(340, 105);
            this.grpRNSEncryptionSettings.TabIndex = 23;
            this.grpRNSEncryptionSettings.TabStop = false;
            this.grpRNSEncryptionSettings.Text = "Encryption Settings";
            // 
            // txtRNSEncryptionKey
            // 
            this.txtRNSEncryptionKey.Enabled = false;
            this.txtRNSEncryptionKey.Location = new System.Drawing.Point(110, 75);
            this.txtRNSEncryptionKey.Name = "txtRNSEncryptionKey";
            this.txtRNSEncryptionKey.Size = new System.Drawing.Size(220, 20);
            this.txtRNSEncryptionKey.TabIndex = 2;
            // 
            // lblRNSEncryptionKey
            // 
            this.lblRNSEncryptionKey.AutoSize = true;
            this.lblRNSEncryptionKey.Location = new System.Drawing.Point(10, 78);
            this.lblRNSEncryptionKey.Name = "lblRNSEncryptionKey";
            this.lblRNSEncryptionKey.Size = new System.Drawing.Size(81, 13);
            this.lblRNSEncryptionKey.TabIndex = 1;
            this.lblRNSEncryptionKey.Text = "Encryption Key:";
            // 
            // lblRNSEncryptionString
            // 
            this.lblRNSEncryptionString.AutoSize = true;
            this.lblRNSEncryptionString.Location = new System.Drawing.Point(10, 53);
            this.lblRNSEncryptionString.Name = "lblRNSEncryptionString";
            this.lblRNSEncryptionString.Size = new System.Drawing.Size(90, 13);
            this.lblRNSEncryptionString.TabIndex = 20;
            this.lblRNSEncryptionString.Text = "Encryption String:";
            // 
            // txtRNSEncryptionString
            // 
            this.txtRNSEncryptionString.Enabled = false;
            this.txtRNSEncryptionString.Location = new System.Drawing.Point(110, 49);
            this.txtRNSEncryptionString.MaxLength = 60;
            this.txtRNSEncryptionString.Name = "txtRNSEncryptionString";
            this.txtRNSEncryptionString.Size = new System.Drawing.Size(220, 20);
            this.txtRNSEncryptionString.TabIndex = 21;
            // 
            // btnRNSGenerateEncryptionKey
            // 
            this.btnRNSGenerateEncryptionKey.Enabled = false;
            this.btnRNSGenerateEncryptionKey.Location = new System.Drawing.Point(128, 20);
            this.btnRNSGenerateEncryptionKey.Name = "btnRNSGenerateEncryptionKey";
            this.btnRNSGenerateEncryptionKey.Size = new System.Drawing.Size(202, 23);
            this.btnRNSGenerateEncryptionKey.TabIndex = 22;
            this.btnRNSGenerateEncryptionKey.Text = "Generate Encryption Key";
            this.btnRNSGenerateEncryptionKey.UseVisualStyleBackColor = true;
            this.btnRNSGenerateEncryptionKey.Click += new System.EventHandler(this.btnRNSGenerateEncryptionKey_Click);
            // 
            // chkRNSEncryptionEnabled
            // 
            this.chkRNSEncryptionEnabled.AutoSize = true;
            this.chkRNSEncryptionEnabled.Location = new System.Drawing.Point(10, 24);
            this.chkRNSEncryptionEnabled.Name = "chkRNSEncryptionEnabled";
            this.chkRNSEncryptionEnabled.Size = new System.Drawing.Size(112, 17);
            this.chkRNSEncryptionEnabled.TabIndex = 0;
            this.chkRNSEncryptionEnabled.Text = "Enable Encryption";
            this.chkRNSEncryptionEnabled.UseVisualStyleBackColor = true;
            this.chkRNSEncryptionEnabled.CheckedChanged += new System.EventHandler(this.chkRNSEncryptionEnabled_CheckedChanged);
            // 
            // lblRNSBaseSerialNumber
            // 
            this.lblRNSBaseSerialNumber.AutoSize = true;
            this.lblRNSBaseSerialNumber.Location = new System.Drawing.Point(10, 102);
            this.lblRNSBaseSerialNumber.Name = "lblRNSBaseSerialNumber";
            this.lblRNSBaseSerialNumber.Size = new System.Drawing.Size(57, 13);
            this.lblRNSBaseSerialNumber.TabIndex = 18;
            this.lblRNSBaseSerialNumber.Text = "Base S/N:";
            // 
            // cboRNSBayNumber
            // 
            this.cboRNSBayNumber.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRNSBayNumber.FormattingEnabled = true;
            this.cboRNSBayNumber.IntegralHeight = false;
            this.cboRNSBayNumber.Location = new System.Drawing.Point(90, 72);
            this.cboRNSBayNumber.Name = "cboRNSBayNumber";
            this.cboRNSBayNumber.Size = new System.Drawing.Size(260, 21);
            this.cboRNSBayNumber.TabIndex = 3;
            this.cboRNSBayNumber.Visible = false;
            this.cboRNSBayNumber.SelectedIndexChanged += new System.EventHandler(this.cboRNSBayNumber_SelectedIndexChanged);
            // 
            // lblRNSNetworkID
            // 
            this.lblRNSNetworkID.AutoSize = true;
            this.lblRNSNetworkID.Location = new System.Drawing.Point(10, 75);
            this.lblRNSNetworkID.Name = "lblRNSNetworkID";
            this.lblRNSNetworkID.Size = new System.Drawing.Size(64, 13);
            this.lblRNSNetworkID.TabIndex = 14;
            this.lblRNSNetworkID.Text = "Network ID:";
            // 
            // lblRNSBayNumber
            // 
            this.lblRNSBayNumber.AutoSize = true;
            this.lblRNSBayNumber.Location = new System.Drawing.Point(10, 75);
            this.lblRNSBayNumber.Name = "lblRNSBayNumber";
            this.lblRNSBayNumber.Size = new System.Drawing.Size(68, 13);
            this.lblRNSBayNumber.TabIndex = 2;
            this.lblRNSBayNumber.Text = "Bay Number:";
            this.lblRNSBayNumber.Visible = false;
            // 
            // txtRNSBaseSerialNumber
            // 
            this.txtRNSBaseSerialNumber.Location = new System.Drawing.Point(90, 99);
            this.txtRNSBaseSerialNumber.Name = "txtRNSBaseSerialNumber";
            this.txtRNSBaseSerialNumber.Size = new System.Drawing.Size(260, 20);
            this.txtRNSBaseSerialNumber.TabIndex = 22;
            // 
            // panelTest
            // 
            this.panelTest.Controls.Add(this.txtLog);
            this.panelTest.Location = new System.Drawing.Point(649, 106);
            this.panelTest.Margin = new System.Windows.Forms.Padding(6);
            this.panelTest.Name = "panelTest";
            this.panelTest.Padding = new System.Windows.Forms.Padding(3);
            this.panelTest.Size = new System.Drawing.Size(88, 65);
            this.panelTest.TabIndex = 4;
            // 
            // txtLog
            // 
            this.txtLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtLog.Location = new System.Drawing.Point(3, 3);
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtLog.Size = new System.Drawing.Size(82, 59);
            this.txtLog.TabIndex = 0;
            // 
            // panelSYTERIABaseSearch
            // 
            this.panelSYTERIABaseSearch.Controls.Add(this.grdResults);
            this.panelSYTERIABaseSearch.Location = new System.Drawing.Point(0, 94);
            this.panelSYTERIABaseSearch.Name = "panelSYTERIABaseSearch";
            this.panelSYTERIABaseSearch.Padding = new System.Windows.Forms.Padding(3);
            this.panelSYTERIABaseSearch.Size = new System.Drawing.Size(188, 129);
            this.panelSYTERIABaseSearch.TabIndex = 5;
            // 
            // grdResults
            // 
            this.grdResults.AllowUserToAddRows = false;
            this.grdResults.AllowUserToDeleteRows = false;
            this.grdResults.AllowUserToOrderColumns = true;
            this.grdResults.AllowUserToResizeRows = false;
            this.grdResults.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.grdResults.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdResults.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colType,
            this.colDesc,
            this.colVersion,
            this.colAddress,
            this.colSubnet,
            this.colGateway,
            this.colMac,
            this.colAccess,
            this.colDigiDeviceType});
            this.grdResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdResults.Location = new System.Drawing.Point(3, 3);
            this.grdResults.MultiSelect = false;
            this.grdResults.Name = "grdResults";
            this.grdResults.ReadOnly = true;
            this.grdResults.RowHeadersVisible = false;
            this.grdResults.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.grdResults.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdResults.Size = new System.Drawing.Size(182, 123);
            this.grdResults.TabIndex = 0;
            this.grdResults.SelectionChanged += new System.EventHandler(this.grdResults_SelectionChanged);
            // 
            // colType
            // 
            this.colType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colType.HeaderText = "Type";
            this.colType.Name = "colType";
            this.colType.ReadOnly = true;
            this.colType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colDesc
            // 
            this.colDesc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDesc.HeaderText = "Description";
            this.colDesc.Name = "colDesc";
            this.colDesc.ReadOnly = true;
            this.colDesc.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colVersion
            // 
            this.colVersion.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colVersion.HeaderText = "Version";
            this.colVersion.Name = "colVersion";
            this.colVersion.ReadOnly = true;
            this.colVersion.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colAddress
            // 
            this.colAddress.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colAddress.HeaderText = "IP Address";
            this.colAddress.MinimumWidth = 70;
            this.colAddress.Name = "colAddress";
            this.colAddress.ReadOnly = true;
            this.colAddress.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colSubnet
            // 
            this.colSubnet.HeaderText = "Subnet Mask";
            this.colSubnet.Name = "colSubnet";
            this.colSubnet.ReadOnly = true;
            this.colSubnet.Visible = false;
            this.colSubnet.Width = 95;
            // 
            // colGateway
            // 
            this.colGateway.HeaderText = "Gateway Address";
            this.colGateway.Name = "colGateway";
            this.colGateway.ReadOnly = true;
            this.colGateway.Visible = false;
            this.colGateway.Width = 115;
            // 
            // colMac
            // 
            this.colMac.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colMac.HeaderText = "MAC Address";
            this.colMac.Name = "colMac";
            this.colMac.ReadOnly = true;
            this.colMac.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colAccess
            // 
            this.colAccess.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colAccess.HeaderText = "Access";
            this.colAccess.MinimumWidth = 80;
            this.colAccess.Name = "colAccess";
            this.colAccess.ReadOnly = true;
            // 
            // colDigiDeviceType
            // 
            this.colDigiDeviceType.HeaderText = "Digi Device Family";
            this.colDigiDeviceType.Name = "colDigiDeviceType";
            this.colDigiDeviceType.ReadOnly = true;
            this.colDigiDeviceType.Visible = false;
            this.colDigiDeviceType.Width = 119;
            // 
            // panelSYTERIABase
            // 
            this.panelSYTERIABase.Controls.Add(this.grpSYTERIABaseSettings);
            this.panelSYTERIABase.Controls.Add(this.grpSYTERIABaseInstructions);
            this.panelSYTERIABase.Location = new System.Drawing.Point(398, 112);
            this.panelSYTERIABase.Name = "panelSYTERIABase";
            this.panelSYTERIABase.Padding = new System.Windows.Forms.Padding(3);
            this.panelSYTERIABase.Size = new System.Drawing.Size(231, 126);
            this.panelSYTERIABase.TabIndex = 3;
            // 
            // grpSYTERIABaseSettings
            // 
            this.grpSYTERIABaseSettings.Controls.Add(this.grpSYTERIABaseEthernetSettings);
            this.grpSYTERIABaseSettings.Controls.Add(this.btnSYTERIABaseSetSYTERIADefaults);
            this.grpSYTERIABaseSettings.Controls.Add(this.btnSYTERIABaseWrite);
            this.grpSYTERIABaseSettings.Controls.Add(this.btnSYTERIABaseRead);
            this.grpSYTERIABaseSettings.Location = new System.Drawing.Point(6, 6);
            this.grpSYTERIABaseSettings.Name = "grpSYTERIABaseSettings";
            this.grpSYTERIABaseSettings.Size = new System.Drawing.Size(380, 433);
            this.grpSYTERIABaseSettings.TabIndex = 14;
            this.grpSYTERIABaseSettings.TabStop = false;
            this.grpSYTERIABaseSettings.Text = "SYTERIA Base Settings";
            // 
            // grpSYTERIABaseEthernetSettings
            // 
            this.grpSYTERIABaseEthernetSettings.Controls.Add(this.btnSYTERIABaseWriteEthernetSettings);
            this.grpSYTERIABaseEthernetSettings.Controls.Add(this.lblSYTERIABaseLocked);
            this.grpSYTERIABaseEthernetSettings.Controls.Add(this.chkSYTERIABaseSaveSettings);
            this.grpSYTERIABaseEthernetSettings.Controls.Add(this.txtSYTERIABaseEthernetGateway);
            this.grpSYTERIABaseEthernetSettings.Controls.Add(this.lblSYTERIABaseEthernetGateway);
            this.grpSYTERIABaseEthernetSettings.Controls.Add(this.picLock);
            this.grpSYTERIABaseEthernetSettings.Controls.Add(this.lblSYTERIABaseEthernetMACAddress);
            this.grpSYTERIABaseEthernetSettings.Controls.Add(this.txtSYTERIABaseEthernetSubnet);
            this.grpSYTERIABaseEthernetSettings.Controls.Add(this.txtSYTERIABaseEthernetIPAddress);
            this.grpSYTERIABaseEthernetSettings.Controls.Add(this.txtSYTERIABaseEthernetMACAddress);
            this.grpSYTERIABaseEthernetSettings.Controls.Add(this.lblSYTERIABaseEthernetIpAddress);
            this.grpSYTERIABaseEthernetSettings.Controls.Add(this.lblSYTERIABaseEthernetSubnet);
            this.grpSYTERIABaseEthernetSettings.Location = new System.Drawing.Point(10, 20);
            this.grpSYTERIABaseEthernetSettings.Name = "grpSYTERIABaseEthernetSettings";
            this.grpSYTERIABaseEthernetSettings.Size = new System.Drawing.Size(360, 128);
            this.grpSYTERIABaseEthernetSettings.TabIndex = 4;
            this.grpSYTERIABaseEthernetSettings.TabStop = false;
            this.grpSYTERIABaseEthernetSettings.Text = "Ethernet Settings";
            this.grpSYTERIABaseEthernetSettings.Visible = false;
            // 
            // btnSYTERIABaseWriteEthernetSettings
            // 
            this.btnSYTERIABaseWriteEthernetSettings.Location = new System.Drawing.Point(268, 46);
            this.btnSYTERIABaseWriteEthernetSettings.Name = "btnSYTERIABaseWriteEthernetSettings";
            this.btnSYTERIABaseWriteEthernetSettings.Size = new System.Drawing.Size(75, 72);
            this.btnSYTERIABaseWriteEthernetSettings.TabIndex = 19;
            this.btnSYTERIABaseWriteEthernetSettings.Text = "Write\r\nEthernet\r\nSettings";
            this.btnSYTERIABaseWriteEthernetSettings.UseVisualStyleBackColor = true;
            this.btnSYTERIABaseWriteEthernetSettings.Click += new System.EventHandler(this.btnSYTERIABaseWriteEthernetSettings_Click);
            // 
            // lblSYTERIABaseLocked
            // 
            this.lblSYTERIABaseLocked.AutoSize = true;
            this.lblSYTERIABaseLocked.Location = new System.Drawing.Point(285, 17);
            this.lblSYTERIABaseLocked.Name = "lblSYTERIABaseLocked";
            this.lblSYTERIABaseLocked.Size = new System.Drawing.Size(60, 26);
            this.lblSYTERIABaseLocked.TabIndex = 18;
            this.lblSYTERIABaseLocked.Text = "Protected\r\nRead Only!";
            this.lblSYTERIABaseLocked.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // chkSYTERIABaseSaveSettings
            // 
            this.chkSYTERIABaseSaveSettings.AutoSize = true;
            this.chkSYTERIABaseSaveSettings.Enabled = false;
            this.chkSYTERIABaseSaveSettings.Location = new System.Drawing.Point(268, 95);
            this.chkSYTERIABaseSaveSettings.Name = "chkSYTERIABaseSaveSettings";
            this.chkSYTERIABaseSaveSettings.Size = new System.Drawing.Size(81, 30);
            this.chkSYTERIABaseSaveSettings.TabIndex = 17;
            this.chkSYTERIABaseSaveSettings.Text = "Save Base \r\nSettings";
            this.chkSYTERIABaseSaveSettings.UseVisualStyleBackColor = true;
            this.chkSYTERIABaseSaveSettings.Visible = false;
            this.chkSYTERIABaseSaveSettings.CheckedChanged += new System.EventHandler(this.chkSYTERIABaseSaveSettings_CheckedChanged);
            // 
            // txtSYTERIABaseEthernetGateway
            // 
            this.txtSYTERIABaseEthernetGateway.AllowInternalTab = false;
            this.txtSYTERIABaseEthernetGateway.AutoHeight = true;
            this.txtSYTERIABaseEthernetGateway.BackColor = System.Drawing.SystemColors.Window;
            this.txtSYTERIABaseEthernetGateway.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtSYTERIABaseEthernetGateway.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtSYTERIABaseEthernetGateway.Location = new System.Drawing.Point(90, 98);
            this.txtSYTERIABaseEthernetGateway.MinimumSize = new System.Drawing.Size(87, 20);
            this.txtSYTERIABaseEthernetGateway.Name = "txtSYTERIABaseEthernetGateway";
            this.txtSYTERIABaseEthernetGateway.ReadOnly = false;
            this.txtSYTERIABaseEthernetGateway.Size = new System.Drawing.Size(167, 20);
            this.txtSYTERIABaseEthernetGateway.TabIndex = 16;
            this.txtSYTERIABaseEthernetGateway.Text = "...";
            // 
            // lblSYTERIABaseEthernetGateway
            // 
            this.lblSYTERIABaseEthernetGateway.AutoSize = true;
            this.lblSYTERIABaseEthernetGateway.Location = new System.Drawing.Point(10, 101);
            this.lblSYTERIABaseEthernetGateway.Name = "lblSYTERIABaseEthernetGateway";
            this.lblSYTERIABaseEthernetGateway.Size = new System.Drawing.Size(52, 13);
            this.lblSYTERIABaseEthernetGateway.TabIndex = 15;
            this.lblSYTERIABaseEthernetGateway.Text = "Gateway:";
            // 
            // picLock
            // 
            this.picLock.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.picLock.Image = global::LorriRel.Properties.Resources.lock_16;
            this.picLock.Location = new System.Drawing.Point(263, 22);
            this.picLock.Name = "picLock";
            this.picLock.Size = new System.Drawing.Size(16, 16);
            this.picLock.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picLock.TabIndex = 14;
            this.picLock.TabStop = false;
            this.toolTip1.SetToolTip(this.picLock, "Please choose another SYTERIA Base.  This MAC Address is restricted.  Editing is not" +
        " allowed.");
            // 
            // lblSYTERIABaseEthernetMACAddress
            // 
            this.lblSYTERIABaseEthernetMACAddress.AutoSize = true;
            this.lblSYTERIABaseEthernetMACAddress.Location = new System.Drawing.Point(10, 23);
            this.lblSYTERIABaseEthernetMACAddress.Name = "lblSYTERIABaseEthernetMACAddress";
            this.lblSYTERIABaseEthernetMACAddress.Size = new System.Drawing.Size(74, 13);
            this.lblSYTERIABaseEthernetMACAddress.TabIndex = 11;
            this.lblSYTERIABaseEthernetMACAddress.Text = "MAC Address:";
            // 
            // txtSYTERIABaseEthernetSubnet
            // 
            this.txtSYTERIABaseEthernetSubnet.AllowInternalTab = false;
            this.txtSYTERIABaseEthernetSubnet.AutoHeight = true;
            this.txtSYTERIABaseEthernetSubnet.BackColor = System.Drawing.SystemColors.Window;
            this.txtSYTERIABaseEthernetSubnet.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtSYTERIABaseEthernetSubnet.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtSYTERIABaseEthernetSubnet.Location = new System.Drawing.Point(90, 72);
            this.txtSYTERIABaseEthernetSubnet.MinimumSize = new System.Drawing.Size(87, 20);
            this.txtSYTERIABaseEthernetSubnet.Name = "txtSYTERIABaseEthernetSubnet";
            this.txtSYTERIABaseEthernetSubnet.ReadOnly = false;
            this.txtSYTERIABaseEthernetSubnet.Size = new System.Drawing.Size(167, 20);
            this.txtSYTERIABaseEthernetSubnet.TabIndex = 3;
            this.txtSYTERIABaseEthernetSubnet.Text = "...";
            this.txtSYTERIABaseEthernetSubnet.FieldChangedEvent += new System.EventHandler<LorriRel.Controls.IPAddressControl.FieldChangedEventArgs>(this.txtSYTERIABaseEthernetSubnet_FieldChangedEvent);
            // 
            // txtSYTERIABaseEthernetIPAddress
            // 
            this.txtSYTERIABaseEthernetIPAddress.AllowInternalTab = false;
            this.txtSYTERIABaseEthernetIPAddress.AutoHeight = true;
            this.txtSYTERIABaseEthernetIPAddress.BackColor = System.Drawing.SystemColors.Window;
            this.txtSYTERIABaseEthernetIPAddress.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtSYTERIABaseEthernetIPAddress.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtSYTERIABaseEthernetIPAddress.Location = new System.Drawing.Point(90, 46);
            this.txtSYTERIABaseEthernetIPAddress.MinimumSize = new System.Drawing.Size(87, 20);
            this.txtSYTERIABaseEthernetIPAddress.Name = "txtSYTERIABaseEthernetIPAddress";
            this.txtSYTERIABaseEthernetIPAddress.ReadOnly = false;
            this.txtSYTERIABaseEthernetIPAddress.Size = new System.Drawing.Size(167, 20);
            this.txtSYTERIABaseEthernetIPAddress.TabIndex = 8;
            this.txtSYTERIABaseEthernetIPAddress.Text = "...";
            // 
            // txtSYTERIABaseEthernetMACAddress
            // 
            this.txtSYTERIABaseEthernetMACAddress.BackColor = System.Drawing.SystemColors.Window;
            this.txtSYTERIABaseEthernetMACAddress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSYTERIABaseEthernetMACAddress.Location = new System.Drawing.Point(90, 20);
            this.txtSYTERIABaseEthernetMACAddress.Name = "txtSYTERIABaseEthernetMACAddress";
            this.txtSYTERIABaseEthernetMACAddress.Size = new System.Drawing.Size(167, 20);
            this.txtSYTERIABaseEthernetMACAddress.TabIndex = 12;
            this.txtSYTERIABaseEthernetMACAddress.FieldChangedEvent += new System.EventHandler<LorriRel.Controls.MacChangedEventArgs>(this.txtSYTERIABaseEthernetMACAddress_FieldChangedEvent);
            this.toolTip1.SetToolTip(this.txtSYTERIABaseEthernetMACAddress, "This can be found on the label on the back of the SYTERIA Base modem.");
            // 
            // lblSYTERIABaseEthernetIpAddress
            // 
            this.lblSYTERIABaseEthernetIpAddress.AutoSize = true;
            this.lblSYTERIABaseEthernetIpAddress.Location = new System.Drawing.Point(10, 49);
            this.lblSYTERIABaseEthernetIpAddress.Name = "lblSYTERIABaseEthernetIpAddress";
            this.lblSYTERIABaseEthernetIpAddress.Size = new System.Drawing.Size(61, 13);
            this.lblSYTERIABaseEthernetIpAddress.TabIndex = 0;
            this.lblSYTERIABaseEthernetIpAddress.Text = "IP Address:";
            // 
            // lblSYTERIABaseEthernetSubnet
            // 
            this.lblSYTERIABaseEthernetSubnet.AutoSize = true;
            this.lblSYTERIABaseEthernetSubnet.Location = new System.Drawing.Point(10, 75);
            this.lblSYTERIABaseEthernetSubnet.Name = "lblSYTERIABaseEthernetSubnet";
            this.lblSYTERIABaseEthernetSubnet.Size = new System.Drawing.Size(73, 13);
            this.lblSYTERIABaseEthernetSubnet.TabIndex = 2;
            this.lblSYTERIABaseEthernetSubnet.Text = "Subnet Mask:";
            // 
            // btnSYTERIABaseSetSYTERIADefaults
            // 
            this.btnSYTERIABaseSetSYTERIADefaults.Location = new System.Drawing.Point(270, 400);
            this.btnSYTERIABaseSetSYTERIADefaults.Name = "btnSYTERIABaseSetSYTERIADefaults";
            this.btnSYTERIABaseSetSYTERIADefaults.Size = new System.Drawing.Size(80, 23);
            this.btnSYTERIABaseSetSYTERIADefaults.TabIndex = 13;
            this.btnSYTERIABaseSetSYTERIADefaults.Text = "SYTERIA Default";
            this.btnSYTERIABaseSetSYTERIADefaults.UseVisualStyleBackColor = true;
            this.btnSYTERIABaseSetSYTERIADefaults.Click += new System.EventHandler(this.btnSYTERIABaseSetSYTERIADefaults_Click);
            // 
            // btnSYTERIABaseWrite
            // 
            this.btnSYTERIABaseWrite.Location = new System.Drawing.Point(150, 400);
            this.btnSYTERIABaseWrite.Name = "btnSYTERIABaseWrite";
            this.btnSYTERIABaseWrite.Size = new System.Drawing.Size(80, 23);
            this.btnSYTERIABaseWrite.TabIndex = 12;
            this.btnSYTERIABaseWrite.Text = "Write";
            this.btnSYTERIABaseWrite.UseVisualStyleBackColor = true;
            this.btnSYTERIABaseWrite.Click += new System.EventHandler(this.btnSYTERIABaseWrite_Click);
            // 
            // btnSYTERIABaseRead
            // 
            this.btnSYTERIABaseRead.Location = new System.Drawing.Point(30, 400);
            this.btnSYTERIABaseRead.Name = "btnSYTERIABaseRead";
            this.btnSYTERIABaseRead.Size = new System.Drawing.Size(80, 23);
            this.btnSYTERIABaseRead.TabIndex = 11;
            this.btnSYTERIABaseRead.Text = "Read";
            this.btnSYTERIABaseRead.UseVisualStyleBackColor = true;
            this.btnSYTERIABaseRead.Click += new System.EventHandler(this.btnSYTERIABaseRead_Click);
            // 
            // grpSYTERIABaseInstructions
            // 
            this.grpSYTERIABaseInstructions.Controls.Add(this.rtbSYTERIABaseInstructions);
            this.grpSYTERIABaseInstructions.Location = new System.Drawing.Point(398, 6);
            this.grpSYTERIABaseInstructions.Name = "grpSYTERIABaseInstructions";
            this.grpSYTERIABaseInstructions.Size = new System.Drawing.Size(380, 433);
            this.grpSYTERIABaseInstructions.TabIndex = 10;
            this.grpSYTERIABaseInstructions.TabStop = false;
            this.grpSYTERIABaseInstructions.Text = "Instructions";
            // 
            // rtbSYTERIABaseInstructions
            // 
            this.rtbSYTERIABaseInstructions.Location = new System.Drawing.Point(10, 20);
            this.rtbSYTERIABaseInstructions.Name = "rtbSYTERIABaseInstructions";
            this.rtbSYTERIABaseInstructions.ReadOnly = true;
            this.rtbSYTERIABaseInstructions.Size = new System.Drawing.Size(360, 403);
            this.rtbSYTERIABaseInstructions.TabIndex = 0;
            this.rtbSYTERIABaseInstructions.Text = resources.GetString("rtbSYTERIABaseInstructions.Text");
            // 
            // panelLoopbackTest
            // 
            this.panelLoopbackTest.Controls.Add(this.panelLoopbackTestLayout);
            this.panelLoopbackTest.Location = new System.Drawing.Point(596, 291);
            this.panelLoopbackTest.Name = "panelLoopbackTest";
            this.panelLoopbackTest.Size = new System.Drawing.Size(161, 160);
            this.panelLoopbackTest.TabIndex = 7;
            // 
            // panelLoopbackTestLayout
            // 
            this.panelLoopbackTestLayout.ColumnCount = 1;
            this.panelLoopbackTestLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.panelLoopbackTestLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.panelLoopbackTestLayout.Controls.Add(this.panelLoopbackTestControls, 0, 0);
            this.panelLoopbackTestLayout.Controls.Add(this.txtLoopBackTestRxData, 0, 1);
            this.panelLoopbackTestLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLoopbackTestLayout.Location = new System.Drawing.Point(0, 0);
            this.panelLoopbackTestLayout.Name = "panelLoopbackTestLayout";
            this.panelLoopbackTestLayout.RowCount = 2;
            this.panelLoopbackTestLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 164F));
            this.panelLoopbackTestLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.panelLoopbackTestLayout.Size = new System.Drawing.Size(161, 160);
            this.panelLoopbackTestLayout.TabIndex = 0;
            // 
            // panelLoopbackTestControls
            // 
            this.panelLoopbackTestControls.Controls.Add(this.txtLoopbackTestIPAddress);
            this.panelLoopbackTestControls.Controls.Add(this.lblLoopbackTestIPAddress);
            this.panelLoopbackTestControls.Controls.Add(this.lblLoopbackTestBadCount);
            this.panelLoopbackTestControls.Controls.Add(this.btnLoopbackTestClearStats);
            this.panelLoopbackTestControls.Controls.Add(this.lblLoopBackTestGoodCount);
            this.panelLoopbackTestControls.Controls.Add(this.lblLoopbackTestLabelBadCount);
            this.panelLoopbackTestControls.Controls.Add(this.lblLoopbackTestLabelGoodCount);
            this.panelLoopbackTestControls.Controls.Add(this.btnLoopbackTestStop);
            this.panelLoopbackTestControls.Controls.Add(this.btnLoopbackTestStart);
            this.panelLoopbackTestControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLoopbackTestControls.Location = new System.Drawing.Point(3, 3);
            this.panelLoopbackTestControls.Name = "panelLoopbackTestControls";
            this.panelLoopbackTestControls.Size = new System.Drawing.Size(155, 158);
            this.panelLoopbackTestControls.TabIndex = 0;
            // 
            // txtLoopbackTestIPAddress
            // 
            this.txtLoopbackTestIPAddress.AllowInternalTab = false;
            this.txtLoopbackTestIPAddress.AutoHeight = true;
            this.txtLoopbackTestIPAddress.BackColor = System.Drawing.SystemColors.Window;
            this.txtLoopbackTestIPAddress.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtLoopbackTestIPAddress.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtLoopbackTestIPAddress.Location = new System.Drawing.Point(77, 10);
            this.txtLoopbackTestIPAddress.MinimumSize = new System.Drawing.Size(87, 20);
            this.txtLoopbackTestIPAddress.Name = "txtLoopbackTestIPAddress";
            this.txtLoopbackTestIPAddress.ReadOnly = false;
            this.txtLoopbackTestIPAddress.Size = new System.Drawing.Size(162, 20);
            this.txtLoopbackTestIPAddress.TabIndex = 9;
            this.txtLoopbackTestIPAddress.Text = "...";
            // 
            // lblLoopbackTestIPAddress
            // 
            this.lblLoopbackTestIPAddress.AutoSize = true;
            this.lblLoopbackTestIPAddress.Location = new System.Drawing.Point(10, 13);
            this.lblLoopbackTestIPAddress.Name = "lblLoopbackTestIPAddress";
            this.lblLoopbackTestIPAddress.Size = new System.Drawing.Size(61, 13);
            this.lblLoopbackTestIPAddress.TabIndex = 0;
            this.lblLoopbackTestIPAddress.Text = "IP Address:";
            // 
            // lblLoopbackTestBadCount
            // 
            this.lblLoopbackTestBadCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLoopbackTestBadCount.Location = new System.Drawing.Point(140, 81);
            this.lblLoopbackTestBadCount.Name = "lblLoopbackTestBadCount";
            this.lblLoopbackTestBadCount.Size = new System.Drawing.Size(67, 18);
            this.lblLoopbackTestBadCount.TabIndex = 8;
            this.lblLoopbackTestBadCount.Text = "0";
            // 
            // btnLoopbackTestClearStats
            // 
            this.btnLoopbackTestClearStats.Location = new System.Drawing.Point(8, 124);
            this.btnLoopbackTestClearStats.Name = "btnLoopbackTestClearStats";
            this.btnLoopbackTestClearStats.Size = new System.Drawing.Size(75, 23);
            this.btnLoopbackTestClearStats.TabIndex = 4;
            this.btnLoopbackTestClearStats.Text = "Clear Stats";
            this.btnLoopbackTestClearStats.UseVisualStyleBackColor = true;
            this.btnLoopbackTestClearStats.Click += new System.EventHandler(this.btnLoopbackTestClearStats_Click);
            // 
            // lblLoopBackTestGoodCount
            // 
            this.lblLoopBackTestGoodCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblLoopBackTestGoodCount.Location = new System.Drawing.Point(140, 58);
            this.lblLoopBackTestGoodCount.Name = "lblLoopBackTestGoodCount";
            this.lblLoopBackTestGoodCount.Size = new System.Drawing.Size(67, 18);
            this.lblLoopBackTestGoodCount.TabIndex = 6;
            this.lblLoopBackTestGoodCount.Text = "0";
            // 
            // lblLoopbackTestLabelBadCount
            // 
            this.lblLoopbackTestLabelBadCount.AutoSize = true;
            this.lblLoopbackTestLabelBadCount.Location = new System.Drawing.Point(101, 82);
            this.lblLoopbackTestLabelBadCount.Name = "lblLoopbackTestLabelBadCount";
            this.lblLoopbackTestLabelBadCount.Size = new System.Drawing.Size(29, 13);
            this.lblLoopbackTestLabelBadCount.TabIndex = 7;
            this.lblLoopbackTestLabelBadCount.Text = "Bad:";
            // 
            // lblLoopbackTestLabelGoodCount
            // 
            this.lblLoopbackTestLabelGoodCount.AutoSize = true;
            this.lblLoopbackTestLabelGoodCount.Location = new System.Drawing.Point(98, 58);
            this.lblLoopbackTestLabelGoodCount.Name = "lblLoopbackTestLabelGoodCount";
            this.lblLoopbackTestLabelGoodCount.Size = new System.Drawing.Size(36, 13);
            this.lblLoopbackTestLabelGoodCount.TabIndex = 5;
            this.lblLoopbackTestLabelGoodCount.Text = "Good:";
            // 
            // btnLoopbackTestStop
            // 
            this.btnLoopbackTestStop.Enabled = false;
            this.btnLoopbackTestStop.Location = new System.Drawing.Point(8, 82);
            this.btnLoopbackTestStop.Name = "btnLoopbackTestStop";
            this.btnLoopbackTestStop.Size = new System.Drawing.Size(75, 23);
            this.btnLoopbackTestStop.TabIndex = 3;
            this.btnLoopbackTestStop.Text = "Stop";
            this.btnLoopbackTestStop.UseVisualStyleBackColor = true;
            this.btnLoopbackTestStop.Click += new System.EventHandler(this.btnLoopbackTestStop_Click);
            // 
            // btnLoopbackTestStart
            // 
            this.btnLoopbackTestStart.Location = new System.Drawing.Point(8, 53);
            this.btnLoopbackTestStart.Name = "btnLoopbackTestStart";
            this.btnLoopbackTestStart.Size = new System.Drawing.Size(75, 23);
            this.btnLoopbackTestStart.TabIndex = 2;
            this.btnLoopbackTestStart.Text = "Start";
            this.btnLoopbackTestStart.UseVisualStyleBackColor = true;
            this.btnLoopbackTestStart.Click += new System.EventHandler(this.btnLoopbackTestStart_Click);
            // 
            // txtLoopBackTestRxData
            // 
            this.txtLoopBackTestRxData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtLoopBackTestRxData.Location = new System.Drawing.Point(3, 167);
            this.txtLoopBackTestRxData.Multiline = true;
            this.txtLoopBackTestRxData.Name = "txtLoopBackTestRxData";
            this.txtLoopBackTestRxData.ReadOnly = true;
            this.txtLoopBackTestRxData.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtLoopBackTestRxData.Size = new System.Drawing.Size(155, 1);
            this.txtLoopBackTestRxData.TabIndex = 1;
            // 
            // panelDriveScanner
            // 
            this.panelDriveScanner.Controls.Add(this.panelDriveScannerLayout);
            this.panelDriveScanner.Location = new System.Drawing.Point(219, 115);
            this.panelDriveScanner.Name = "panelDriveScanner";
            this.panelDriveScanner.Size = new System.Drawing.Size(114, 97);
            this.panelDriveScanner.TabIndex = 8;
            // 
            // panelDriveScannerLayout
            // 
            this.panelDriveScannerLayout.ColumnCount = 1;
            this.panelDriveScannerLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.panelDriveScannerLayout.Controls.Add(this.panelDriveScannerControls, 0, 0);
            this.panelDriveScannerLayout.Controls.Add(this.panelDriveScannerNodes, 0, 1);
            this.panelDriveScannerLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDriveScannerLayout.Location = new System.Drawing.Point(0, 0);
            this.panelDriveScannerLayout.Name = "panelDriveScannerLayout";
            this.panelDriveScannerLayout.RowCount = 2;
            this.panelDriveScannerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 76F));
            this.panelDriveScannerLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.panelDriveScannerLayout.Size = new System.Drawing.Size(114, 97);
            this.panelDriveScannerLayout.TabIndex = 4;
            // 
            // panelDriveScannerControls
            // 
            this.panelDriveScannerControls.Controls.Add(this.txtDriveScannerIPAddress);
            this.panelDriveScannerControls.Controls.Add(this.lblDriveScannerTimeOut);
            this.panelDriveScannerControls.Controls.Add(this.cboDriveScannerTimeout);
            this.panelDriveScannerControls.Controls.Add(this.btnDriveScannerStop);
            this.panelDriveScannerControls.Controls.Add(this.btnDriveScannerStart);
            this.panelDriveScannerControls.Controls.Add(this.lblDriveScannerIPAddress);
            this.panelDriveScannerControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDriveScannerControls.Location = new System.Drawing.Point(3, 3);
            this.panelDriveScannerControls.Name = "panelDriveScannerControls";
            this.panelDriveScannerControls.Size = new System.Drawing.Size(108, 70);
            this.panelDriveScannerControls.TabIndex = 1;
            // 
            // txtDriveScannerIPAddress
            // 
            this.txtDriveScannerIPAddress.AllowInternalTab = false;
            this.txtDriveScannerIPAddress.AutoHeight = true;
            this.txtDriveScannerIPAddress.BackColor = System.Drawing.SystemColors.Window;
            this.txtDriveScannerIPAddress.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtDriveScannerIPAddress.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtDriveScannerIPAddress.Location = new System.Drawing.Point(72, 12);
            this.txtDriveScannerIPAddress.MinimumSize = new System.Drawing.Size(87, 20);
            this.txtDriveScannerIPAddress.Name = "txtDriveScannerIPAddress";
            this.txtDriveScannerIPAddress.ReadOnly = false;
            this.txtDriveScannerIPAddress.Size = new System.Drawing.Size(246, 20);
            this.txtDriveScannerIPAddress.TabIndex = 10;
            this.txtDriveScannerIPAddress.Text = "...";
            // 
            // lblDriveScannerTimeOut
            // 
            this.lblDriveScannerTimeOut.AutoSize = true;
            this.lblDriveScannerTimeOut.Location = new System.Drawing.Point(170, 47);
            this.lblDriveScannerTimeOut.Name = "lblDriveScannerTimeOut";
            this.lblDriveScannerTimeOut.Size = new System.Drawing.Size(53, 13);
            this.lblDriveScannerTimeOut.TabIndex = 9;
            this.lblDriveScannerTimeOut.Text = "Time Out:";
            // 
            // cboDriveScannerTimeout
            // 
            this.cboDriveScannerTimeout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDriveScannerTimeout.FormattingEnabled = true;
            this.cboDriveScannerTimeout.Location = new System.Drawing.Point(229, 43);
            this.cboDriveScannerTimeout.Name = "cboDriveScannerTimeout";
            this.cboDriveScannerTimeout.Size = new System.Drawing.Size(89, 21);
            this.cboDriveScannerTimeout.TabIndex = 8;
            this.cboDriveScannerTimeout.SelectedIndexChanged += new System.EventHandler(this.cboDriveScannerTimeout_SelectedIndexChanged);
            // 
            // btnDriveScannerStop
            // 
            this.btnDriveScannerStop.Enabled = false;
            this.btnDriveScannerStop.Location = new System.Drawing.Point(89, 42);
            this.btnDriveScannerStop.Name = "btnDriveScannerStop";
            this.btnDriveScannerStop.Size = new System.Drawing.Size(75, 23);
            this.btnDriveScannerStop.TabIndex = 7;
            this.btnDriveScannerStop.Text = "Stop";
            this.btnDriveScannerStop.UseVisualStyleBackColor = true;
            this.btnDriveScannerStop.Click += new System.EventHandler(this.btnDriveScannerStop_Click);
            // 
            // btnDriveScannerStart
            // 
            this.btnDriveScannerStart.Location = new System.Drawing.Point(8, 42);
            this.btnDriveScannerStart.Name = "btnDriveScannerStart";
            this.btnDriveScannerStart.Size = new System.Drawing.Size(75, 23);
            this.btnDriveScannerStart.TabIndex = 6;
            this.btnDriveScannerStart.Text = "Start";
            this.btnDriveScannerStart.UseVisualStyleBackColor = true;
            this.btnDriveScannerStart.Click += new System.EventHandler(this.btnDriveScannerStart_Click);
            // 
            // lblDriveScannerIPAddress
            // 
            this.lblDriveScannerIPAddress.AutoSize = true;
            this.lblDriveScannerIPAddress.Location = new System.Drawing.Point(5, 15);
            this.lblDriveScannerIPAddress.Name = "lblDriveScannerIPAddress";
            this.lblDriveScannerIPAddress.Size = new System.Drawing.Size(61, 13);
            this.lblDriveScannerIPAddress.TabIndex = 4;
            this.lblDriveScannerIPAddress.Text = "IP Address:";
            // 
            // panelDriveScannerNodes
            // 
            this.panelDriveScannerNodes.Controls.Add(this.tvDriveScannerDriveNodes);
            this.panelDriveScannerNodes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDriveScannerNodes.Location = new System.Drawing.Point(3, 79);
            this.panelDriveScannerNodes.Name = "panelDriveScannerNodes";
            this.panelDriveScannerNodes.Size = new System.Drawing.Size(108, 15);
            this.panelDriveScannerNodes.TabIndex = 0;
            // 
            // tvDriveScannerDriveNodes
            // 
            this.tvDriveScannerDriveNodes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvDriveScannerDriveNodes.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tvDriveScannerDriveNodes.ImageIndex = 0;
            this.tvDriveScannerDriveNodes.ImageList = this.ilIcons;
            this.tvDriveScannerDriveNodes.Location = new System.Drawing.Point(0, 0);
            this.tvDriveScannerDriveNodes.Name = "tvDriveScannerDriveNodes";
            this.tvDriveScannerDriveNodes.SelectedImageIndex = 0;
            this.tvDriveScannerDriveNodes.Size = new System.Drawing.Size(108, 15);
            this.tvDriveScannerDriveNodes.TabIndex = 5;
            this.tvDriveScannerDriveNodes.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvDriveScannerDriveNodes_BeforeCollapse);
            // 
            // ilIcons
            // 
            this.ilIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilIcons.ImageStream")));
            this.ilIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.ilIcons.Images.SetKeyName(0, "files_16.ico");
            this.ilIcons.Images.SetKeyName(1, "server_16.ico");
            // 
            // panelRadioNetworkSettings
            // 
            this.panelRadioNetworkSettings.Controls.Add(this.grpRadioNetworkSettings);
            this.panelRadioNetworkSettings.Location = new System.Drawing.Point(10, 248);
            this.panelRadioNetworkSettings.Name = "panelRadioNetworkSettings";
            this.panelRadioNetworkSettings.Padding = new System.Windows.Forms.Padding(3);
            this.panelRadioNetworkSettings.Size = new System.Drawing.Size(372, 252);
            this.panelRadioNetworkSettings.TabIndex = 15;
            this.panelRadioNetworkSettings.Visible = false;
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.panelRadioNetworkSettings);
            this.Controls.Add(this.panelSYTERIABase);
            this.Controls.Add(this.panelSYTERIABaseSearch);
            this.Controls.Add(this.panelSYTERIARemote);
            this.Controls.Add(this.panelLoopbackTest);
            this.Controls.Add(this.panelDriveScanner);
            this.Controls.Add(this.panelTest);
            this.Controls.Add(this.tbMain);
            this.Controls.Add(this.sbMain);
            this.Controls.Add(this.mbMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.mbMain;
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "frmMain";
            this.Text = "SYTERIA Configurator";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.mbMain.ResumeLayout(false);
            this.mbMain.PerformLayout();
            this.sbMain.ResumeLayout(false);
            this.sbMain.PerformLayout();
            this.tbMain.ResumeLayout(false);
            this.tbMain.PerformLayout();
            this.panelSYTERIARemote.ResumeLayout(false);
            this.grpSYTERIARemoteSettings.ResumeLayout(false);
            this.grpSYTERIARemoteSettings.PerformLayout();
            this.grpSYTERIARemoteSerialPortSettings.ResumeLayout(false);
            this.grpSYTERIARemoteSerialPortSettings.PerformLayout();
            this.grpSYTERIARemoteInstructions.ResumeLayout(false);
            this.grpRadioNetworkSettings.ResumeLayout(false);
            this.grpRadioNetworkSettings.PerformLayout();
            this.grpRNSEncryptionSettings.ResumeLayout(false);
            this.grpRNSEncryptionSettings.PerformLayout();
            this.panelTest.ResumeLayout(false);
            this.panelTest.PerformLayout();
            this.panelSYTERIABaseSearch.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdResults)).EndInit();
            this.panelSYTERIABase.ResumeLayout(false);
            this.grpSYTERIABaseSettings.ResumeLayout(false);
            this.grpSYTERIABaseEthernetSettings.ResumeLayout(false);
            this.grpSYTERIABaseEthernetSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLock)).EndInit();
            this.grpSYTERIABaseInstructions.ResumeLayout(false);
            this.panelLoopbackTest.ResumeLayout(false);
            this.panelLoopbackTestLayout.ResumeLayout(false);
            this.panelLoopbackTestLayout.PerformLayout();
            this.panelLoopbackTestControls.ResumeLayout(false);
            this.panelLoopbackTestControls.PerformLayout();
            this.panelDriveScanner.ResumeLayout(false);
            this.panelDriveScannerLayout.ResumeLayout(false);
            this.panelDriveScannerControls.ResumeLayout(false);
            this.panelDriveScannerControls.PerformLayout();
            this.panelDriveScannerNodes.ResumeLayout(false);
            this.panelRadioNetworkSettings.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip mbMain;
        private System.Windows.Forms.ToolStripMenuItem miFile;
        private System.Windows.Forms.ToolStripMenuItem miFileExit;
        private System.Windows.Forms.ToolStripMenuItem miSYTERIA;
        private System.Windows.Forms.ToolStripMenuItem miSYTERIALoopbackTest;
        private System.Windows.Forms.ToolStripMenuItem miHelp;
        private System.Windows.Forms.ToolStripMenuItem miHelpAbout;
        private System.Windows.Forms.StatusStrip sbMain;
        private System.Windows.Forms.ToolStrip tbMain;
        private System.Windows.Forms.ToolStripButton tiSYTERIARemote;
        private System.Windows.Forms.ToolStripButton tiSYTERIABase;
        private System.Windows.Forms.ToolStripButton tiLoopbackTest;
        private System.Windows.Forms.ToolStripStatusLabel siStatus;
        private System.Windows.Forms.Panel panelSYTERIARemote;
        private System.Windows.Forms.GroupBox grpSYTERIARemoteSettings;
        private System.Windows.Forms.Button btnSYTERIARemoteRead;
        private System.Windows.Forms.Button btnSYTERIARemoteSetSYTERIADefaults;
        private System.Windows.Forms.Label lblSYTERIARemoteSelectSYTERIABase;
        private System.Windows.Forms.ComboBox cboSYTERIARemoteSYTERIABase;
        private System.Windows.Forms.GroupBox grpSYTERIARemoteSerialPortSettings;
        private System.Windows.Forms.Label lblSYTERIARemoteBaudRate;
        private System.Windows.Forms.ComboBox cboSYTERIARemoteBaudRate;
        private System.Windows.Forms.Label lblSYTERIARemoteParity;
        private System.Windows.Forms.ComboBox cboSYTERIARemoteParity;
        private System.Windows.Forms.ComboBox cboSYTERIARemoteStopBits;
        private System.Windows.Forms.Label lblSYTERIARemoteDataBits;
        private System.Windows.Forms.Label lblSYTERIARemoteStopBits;
        private System.Windows.Forms.ComboBox cboSYTERIARemoteDataBits;
        private System.Windows.Forms.Button btnSYTERIARemoteWrite;
        private System.Windows.Forms.ComboBox cboSYTERIARemoteSerialPort;
        private System.Windows.Forms.Label lblSYTERIARemoteCOMPort;
        private System.Windows.Forms.GroupBox grpSYTERIARemoteInstructions;
        private System.Windows.Forms.RichTextBox rtbSYTERIARemoteInstructions;
        private System.Windows.Forms.ComboBox cboRNSBayNumber;
        private System.Windows.Forms.Label lblRNSBayNumber;
        private System.Windows.Forms.Panel panelTest;
        private System.Windows.Forms.TextBox txtLog;
        private System.Windows.Forms.ToolStripMenuItem miTest;
        private System.Windows.Forms.ToolStripMenuItem miTestIdentify;
        private System.Windows.Forms.ToolStripMenuItem miTestDetectBaud;
        private System.Windows.Forms.ToolStripMenuItem miTestWriteAllDefaults;
        private System.Windows.Forms.Panel panelSYTERIABaseSearch;
        private System.Windows.Forms.DataGridView grdResults;
        private System.Windows.Forms.ToolStripButton tiSYTERIABaseSearch;
        private System.Windows.Forms.Panel panelSYTERIABase;
        private System.Windows.Forms.GroupBox grpSYTERIABaseEthernetSettings;
        private System.Windows.Forms.Label lblSYTERIABaseEthernetSubnet;
        private System.Windows.Forms.Label lblSYTERIABaseEthernetIpAddress;
        private LorriRel.Controls.IPAddressControl.IPAddressControl txtSYTERIABaseEthernetSubnet;
        private System.Windows.Forms.ToolStripStatusLabel siLocalAdapter;
        private System.Windows.Forms.ToolStripMenuItem miTestIpParse;
        private System.Windows.Forms.ToolStripMenuItem miTestMacParse;
        private System.Windows.Forms.ToolStripMenuItem miTestIdentifySYTERIABase;
        private System.Windows.Forms.ToolStripMenuItem miTestFindMac;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolStripMenuItem miTestSubnetMaskValidate;
        private System.Windows.Forms.Panel panelLoopbackTest;
        private System.Windows.Forms.TableLayoutPanel panelLoopbackTestLayout;
        private System.Windows.Forms.TextBox txtLoopBackTestRxData;
        private System.Windows.Forms.Panel panelLoopbackTestControls;
        private System.Windows.Forms.Button btnLoopbackTestStart;
        private System.Windows.Forms.Button btnLoopbackTestClearStats;
        private System.Windows.Forms.Label lblLoopBackTestGoodCount;
        private System.Windows.Forms.Label lblLoopbackTestLabelBadCount;
        private System.Windows.Forms.Label lblLoopbackTestLabelGoodCount;
        private System.Windows.Forms.Button btnLoopbackTestStop;
        private System.Windows.Forms.Label lblLoopbackTestBadCount;
        private System.Windows.Forms.Label lblLoopbackTestIPAddress;
        private System.Windows.Forms.ToolStripMenuItem miTestLocalIp;
        private System.Windows.Forms.ToolStripMenuItem miSYTERIARemote;
        private System.Windows.Forms.ToolStripMenuItem miSYTERIABase;
        private System.Windows.Forms.ToolStripMenuItem miSYTERIABaseSearch;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem miTestShowTestPanel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tiAssignIP;
        private System.Windows.Forms.ToolStripButton tiDriveScanner;
        private System.Windows.Forms.ToolStripMenuItem miSYTERIADriveScanner;
        private System.Windows.Forms.Panel panelDriveScanner;
        private System.Windows.Forms.TableLayoutPanel panelDriveScannerLayout;
        private System.Windows.Forms.Panel panelDriveScannerNodes;
        private System.Windows.Forms.TreeView tvDriveScannerDriveNodes;
        private System.Windows.Forms.Panel panelDriveScannerControls;
        private System.Windows.Forms.Button btnDriveScannerStop;
        private System.Windows.Forms.Button btnDriveScannerStart;
        private System.Windows.Forms.Label lblDriveScannerIPAddress;
        private System.Windows.Forms.ImageList ilIcons;
        private System.Windows.Forms.Label lblDriveScannerTimeOut;
        private System.Windows.Forms.ComboBox cboDriveScannerTimeout;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripDropDownButton ddbtn_NIC;
        private System.Windows.Forms.ToolStripMenuItem miHelpAddOnlineDemoToSearch;
        private LorriRel.Controls.IPAddressControl.IPAddressControl txtLoopbackTestIPAddress;
        private LorriRel.Controls.IPAddressControl.IPAddressControl txtDriveScannerIPAddress;
        private LorriRel.Controls.IPAddressControl.IPAddressControl txtSYTERIABaseEthernetIPAddress;
        private System.Windows.Forms.PictureBox picLock;
        private System.Windows.Forms.Label lblSYTERIABaseEthernetMACAddress;
        private LorriRel.Controls.MacControl txtSYTERIABaseEthernetMACAddress;
        private System.Windows.Forms.GroupBox grpSYTERIABaseInstructions;
        private System.Windows.Forms.RichTextBox rtbSYTERIABaseInstructions;
        private System.Windows.Forms.ComboBox cboRNSNetworkIDs;
        private System.Windows.Forms.TextBox txtRNSNetworkIDCustom;
        private System.Windows.Forms.TextBox txtRNSEncryptionKey;
        private System.Windows.Forms.Label lblRNSEncryptionKey;
        private System.Windows.Forms.CheckBox chkRNSEncryptionEnabled;
        private System.Windows.Forms.GroupBox grpRadioNetworkSettings;
        private System.Windows.Forms.TextBox txtRNSBaseSerialNumber;
        private System.Windows.Forms.Label lblRNSNetworkID;
        private System.Windows.Forms.Label lblRNSBaseSerialNumber;
        private System.Windows.Forms.Button btnSYTERIABaseSetSYTERIADefaults;
        private System.Windows.Forms.Button btnSYTERIABaseWrite;
        private System.Windows.Forms.Button btnSYTERIABaseRead;
        private System.Windows.Forms.TextBox txtRNSRadioSerialNumber;
        private System.Windows.Forms.Label lblRNSRadioSerialNumber;
        private System.Windows.Forms.Label lblRNSRadioName;
        private System.Windows.Forms.TextBox txtRNSRadioName;
        private LorriRel.Controls.IPAddressControl.IPAddressControl txtSYTERIABaseEthernetGateway;
        private System.Windows.Forms.Label lblSYTERIABaseEthernetGateway;
        private System.Windows.Forms.TextBox txtRNSEncryptionString;
        private System.Windows.Forms.Label lblRNSEncryptionString;
        private System.Windows.Forms.Button btnRNSGenerateEncryptionKey;
        private System.Windows.Forms.GroupBox grpSYTERIABaseSettings;
        private System.Windows.Forms.GroupBox grpRNSEncryptionSettings;
        private System.Windows.Forms.Panel panelRadioNetworkSettings;
        private System.Windows.Forms.CheckBox chkSYTERIABaseSaveSettings;
        private System.Windows.Forms.Label lblSYTERIABaseLocked;
        private System.Windows.Forms.DataGridViewTextBoxColumn colType;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDesc;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVersion;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAddress;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSubnet;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGateway;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMac;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAccess;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDigiDeviceType;
        private System.Windows.Forms.Button btnSYTERIABaseWriteEthernetSettings;
    }
}
