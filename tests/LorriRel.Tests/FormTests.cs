using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Devices;
using LorriRel.Properties;
using Xunit;

namespace LorriRel.Tests
{
    /// <summary>The main window under Xvfb, driven through its own handlers.</summary>
    public class FormTests : IDisposable
    {
        /// <summary>
        /// A closed window stays subscribed to the static Log, whose next line would wait on its
        /// thread: the tests that follow start without it.
        /// </summary>
        public void Dispose()
        {
            // Nulling the event's static backing field drops every handler at once, not just the
            // closed window's. GetField returns null, and this line throws, if the field is
            // renamed or stops being static and non-public.
            typeof(frmMain).Assembly.GetType("LorriRel.Log").GetField("OnEvent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// Waiting for both Visible and Created means the window's handles exist before a test
        /// reads its controls or, as the cut test does, a control's Handle.
        /// </summary>
        private static frmMain Open()
        {
            frmMain form = new frmMain();
            form.Show();
            Assert.True(Helpers.WaitFor(() => form.Visible && form.Created));
            return form;
        }

        [Fact]
        public void StartShowsTheWindowWithTheSerialLinksListed()
        {
            string sLink = Path.Combine(Environment.CurrentDirectory, "COM7");
            File.Delete(sLink);
            File.WriteAllText(sLink, "");
            try
            {
                frmMain form = Open();
                ComboBox ports = Helpers.Field<ComboBox>(form, "cboSYTERIARemoteSerialPort");
                Assert.Contains(ports.Items.Cast<ComboListItem>(), p => p.ItemData == 7 && p.ToString().StartsWith("COM7 - "));
                Assert.Equal("Ready", Helpers.Field<ToolStripStatusLabel>(form, "siStatus").Text);
                Assert.NotNull(Helpers.Field<ToolStripButton>(form, "tiSYTERIABaseSearch").Image);
                // ordinary serial settings: the remote Write button is there to press
                Assert.True(Helpers.Field<Button>(form, "btnSYTERIARemoteWrite").Enabled);
                form.Close();
            }
            finally
            {
                File.Delete(sLink);
            }
        }

        [Fact]
        public void SearchWithNoAdapterChosenLeavesTheWindowReady()
        {
            frmMain form = Open();
            // The asserts run straight after the click, so a local address that names no adapter
            // must not leave the window busy or its menu disabled.
            Helpers.Field<XTendScanner>(form, "Scanner").LocalHostIpAddress = "No NIC Selected";
            Helpers.Click(form, "tiSYTERIABaseSearch_Click");
            Assert.True(Helpers.Field<MenuStrip>(form, "mbMain").Enabled);
            Assert.Equal(OperationStates.Idle, Helpers.Field<OperationStates>(form, "nState"));
            form.Close();
        }

        [Fact]
        public void RemoteReadAndWriteThroughAVirtualPort()
        {
            using (SerialRadio radio = new SerialRadio(IPAddress.Parse("127.0.0.8")))
            {
                frmMain form;
                // the link is a pseudo-terminal, a virtual port that names no manufacturer
                using (new Helpers.SerialLink(24, "127.0.0.8"))
                {
                    form = Open();
                    ComboBox ports = Helpers.Field<ComboBox>(form, "cboSYTERIARemoteSerialPort");
                    int nPort = ports.Items.Cast<ComboListItem>().ToList().FindIndex(p => p.ItemData == 24);
                    Assert.True(nPort >= 0);

                    // with no port selected the read reports it
                    ports.SelectedIndex = -1;
                    Assert.Contains("Port Does Not Exist", string.Join(" ", Helpers.CloseDialogs(() => Helpers.Click(form, "btnSYTERIARemoteRead_Click"))));

                    ports.SelectedIndex = nPort;
                    Helpers.Click(form, "btnSYTERIARemoteRead_Click");
                    // The read finishes after the click returns, so the test waits for Idle before
                    // checking the name it read.
                    Assert.True(Helpers.WaitFor(() => Helpers.Field<OperationStates>(form, "nState") == OperationStates.Idle));
                    Assert.Equal("SYTERIA Remote", Helpers.Field<Control>(form, "txtRNSRadioName").Text);
                }
                // no base picked: the write leaves the remote's destination as it is
                using (new Helpers.SerialLink(24, "127.0.0.8"))
                {
                    // The first link was disposed with its block, so a new one serves the write.
                    // The empty base serial number is expected to leave the destination unchanged,
                    // which is checked below as DH "0".
                    Helpers.Field<Control>(form, "txtRNSBaseSerialNumber").Text = "";
                    Helpers.Field<Control>(form, "txtRNSRadioName").Text = "Remote Six";
                    string sText = string.Join(" ", Helpers.CloseDialogs(() =>
                    {
                        // The click and the wait both run inside CloseDialogs, so the success
                        // dialog raised before the state returns to Idle is captured.
                        Helpers.Click(form, "btnSYTERIARemoteWrite_Click");
                        Assert.True(Helpers.WaitFor(() => Helpers.Field<OperationStates>(form, "nState") == OperationStates.Idle, 30000));
                    }));
                    Assert.Contains("Write completed successfully", sText);
                }
                Assert.Equal("Remote Six", radio.Radio.Values["NI"]);
                Assert.Equal("0", radio.Radio.Values["DH"]);
                form.Close();
            }
        }

        [Fact]
        public void BaseReadFindsAnUnlistedBaseByItsMacFirst()
        {
            using (DigiGateway gateway = new DigiGateway(IPAddress.Parse("127.0.0.2"), DigiModel.XBee))
            {
                frmMain form = Open();
                Helpers.Field<XTendScanner>(form, "Scanner").LocalHostIpAddress = "127.0.0.1";
                // No search has run, so the window has only this MAC to find the gateway by.
                Helpers.Field<Control>(form, "txtSYTERIABaseEthernetMACAddress").Text = Role.MacText(gateway.Mac);
                Helpers.Call(form, "ReadTcp");
                Assert.True(Helpers.WaitFor(() => Helpers.Field<Control>(form, "txtRNSRadioName").Text == "SYTERIA Base"));
                // The expected serial number is a fixed prefix followed by the radio's SL value.
                Assert.Equal("13A200" + gateway.Radio.Values["SL"], Helpers.Field<Control>(form, "txtRNSBaseSerialNumber").Text);
                form.Close();
            }
        }

        [Fact]
        public void CutInATextBoxLeavesTheWindowOpen()
        {
            frmMain form = Open();
            TextBox box = Helpers.Field<TextBox>(form, "txtSYTERIABaseEthernetGateway");
            // 0x0100 is the Windows key-down message. ProcessCmdKey is protected, so it is invoked
            // by reflection with Ctrl+X as the key data.
            object[] args = { Message.Create(box.Handle, 0x0100, (IntPtr)Keys.X, IntPtr.Zero), Keys.Control | Keys.X };
            typeof(Control).GetMethod("ProcessCmdKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(box, args);
            Assert.False(form.IsDisposed);
            Assert.True(form.Visible);
            form.Close();
        }

        [Fact]
        public void SettingsAreKeptAcrossAClose()
        {
            // Every value set here, the 850 by 640 size among them, must come back in a newly
            // opened window, so closing must save it and opening must restore it.
            frmMain form = Open();
            Helpers.Field<Control>(form, "txtSYTERIABaseEthernetIPAddress").Text = "10.1.2.3";
            Helpers.Field<Control>(form, "txtSYTERIABaseEthernetSubnet").Text = "255.255.0.0";
            Helpers.Field<Control>(form, "txtSYTERIABaseEthernetMACAddress").Text = "00:20:4A:01:02:03";
            Helpers.Field<ComboBox>(form, "cboDriveScannerTimeout").SelectedIndex = 1;
            form.Size = new System.Drawing.Size(850, 640);
            form.Close();

            form = Open();
            Assert.Equal("10.1.2.3", Helpers.Field<Control>(form, "txtSYTERIABaseEthernetIPAddress").Text);
            Assert.Equal("255.255.0.0", Helpers.Field<Control>(form, "txtSYTERIABaseEthernetSubnet").Text);
            Assert.Equal("00:20:4A:01:02:03", Helpers.Field<Control>(form, "txtSYTERIABaseEthernetMACAddress").Text);
            Assert.Equal(1, Helpers.Field<ComboBox>(form, "cboDriveScannerTimeout").SelectedIndex);
            Assert.Equal(new System.Drawing.Size(850, 640), form.Size);
            form.Close();
        }

        [Fact]
        public void ProtectedMacLocksTheEthernetFields()
        {
            frmMain form = Open();
            Control mac = Helpers.Field<Control>(form, "txtSYTERIABaseEthernetMACAddress");
            // The protected MAC typed with dashes instead of colons must still lock the fields, so
            // the check cannot depend on the separator; any other MAC unlocks them again.
            mac.Text = SYTERIADemo.MacAddress.Replace(':', '-');
            Assert.False(Helpers.Field<Control>(form, "txtSYTERIABaseEthernetIPAddress").Enabled);
            Assert.False(Helpers.Field<Button>(form, "btnSYTERIABaseWrite").Enabled);
            mac.Text = "00:20:4A:01:02:03";
            Assert.True(Helpers.Field<Control>(form, "txtSYTERIABaseEthernetIPAddress").Enabled);
            form.Close();
        }

        [Fact]
        public void EncryptionKeyIsThePassphraseInHexPaddedToTheRadiosLength()
        {
            frmMain form = Open();
            Helpers.Field<Control>(form, "txtRNSEncryptionString").Text = "secret";
            Helpers.Click(form, "btnRNSGenerateEncryptionKey_Click");
            // "secret" is 6 bytes, or 12 hex digits, left-padded with 20 zeros to 32 digits, the
            // 16 bytes the key is expected to hold.
            Assert.Equal("00000000000000000000736563726574", Helpers.Field<Control>(form, "txtRNSEncryptionKey").Text);

            Helpers.Field<Control>(form, "txtRNSEncryptionString").Text = new string('a', 40);
            // Forty characters exceed the 16 bytes, so the key keeps 16 of them, and each 'a'
            // becomes 61.
            Helpers.Click(form, "btnRNSGenerateEncryptionKey_Click");
            Assert.Equal(string.Concat(Enumerable.Repeat("61", 16)), Helpers.Field<Control>(form, "txtRNSEncryptionKey").Text);
            form.Close();
        }

        [Fact]
        public void TestMenuParsersReportTheirResult()
        {
            frmMain form = Open();
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            // The parsers report on Console.Out, so it is swapped for a StringWriter. It is put
            // back in finally so that, if a click throws, later output does not go into this
            // buffer.
            Console.SetOut(output);
            try
            {
                Helpers.Field<Control>(form, "txtSYTERIABaseEthernetIPAddress").Text = "10.1.2";
                Helpers.Click(form, "miTestIpParse_Click");
                Helpers.Field<Control>(form, "txtSYTERIABaseEthernetMACAddress").Text = "00:20:4A:01:02:0A";
                Helpers.Click(form, "miTestMacParse_Click");
                Helpers.Field<Control>(form, "txtSYTERIABaseEthernetSubnet").Text = "255.0.255.0";
                Helpers.Click(form, "miTestSubnetMaskValidate_Click");
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("Parse(10.1.2) -> Failed...", output.ToString());
            Assert.Contains("Parse(00:20:4A:01:02:0A) -> Success! (00,20,4A,01,02,0A)", output.ToString());
            Assert.Contains("Validate(255.0.255.0) -> Failed...", output.ToString());
            form.Close();
        }

        [Fact]
        public void SyteriaDefaultGivesAFoundBaseTheDefaultAddress()
        {
            using (DigiGateway gateway = new DigiGateway(IPAddress.Parse("127.0.0.2"), DigiModel.XBee))
            {
                frmMain form = Open();
                XTendScanner scanner = Helpers.Field<XTendScanner>(form, "Scanner");
                scanner.LocalHostIpAddress = "127.0.0.1";
                Helpers.Click(form, "tiSYTERIABaseSearch_Click");
                // One row means the search found the gateway on 127.0.0.2. Its MAC is then typed
                // so that the defaults button applies to that gateway.
                Assert.True(Helpers.WaitFor(() => Helpers.Field<DataGridView>(form, "grdResults").Rows.Count == 1));
                Helpers.Field<Control>(form, "txtSYTERIABaseEthernetMACAddress").Text = Role.MacText(gateway.Mac);

                // pressed with the synchronization context that the program's UI thread has
                SynchronizationContext previous = SynchronizationContext.Current;
                // The previous context is saved and restored in finally, so later tests keep
                // whatever context the test thread had.
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                try
                {
                    string sText = string.Join(" ", Helpers.CloseDialogs(() => Helpers.Click(form, "btnSYTERIABaseSetSYTERIADefaults_Click")));
                    Assert.Contains("Set IP Address was successful", sText);
                }
                finally
                {
                    SynchronizationContext.SetSynchronizationContext(previous);
                }
                Assert.Equal(IPAddress.Parse("169.254.1.100"), gateway.Address);
                Assert.Equal(IPAddress.Parse("255.0.0.0"), gateway.Mask);
                form.Close();
            }
        }

        [Fact]
        public void AboutShowsTheProductAndVersion()
        {
            frmMain form = Open();
            // CloseDialogs closes the About dialog, and its text must carry the product name and
            // the version.
            string sText = string.Join(" ", Helpers.CloseDialogs(() => Helpers.Click(form, "miHelpAbout_Click")));
            Assert.Contains("SYTERIA Configurator", sText);
            Assert.Contains("Version 1.0.0", sText);
            form.Close();
        }
    }
}
