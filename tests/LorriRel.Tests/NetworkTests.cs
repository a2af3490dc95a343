/*
 * Runs the modem search, the MAC search, the settings read and write, the address assignment and
 * the loop-back test against device roles that listen on 127.0.0.x addresses. Each test builds its
 * roles, starts one operation and waits for its last event through Await, which pumps UI messages
 * through Helpers.WaitFor. It then checks the scan grid, the scanner's properties or what the role
 * itself recorded. Roles are disposed in finally or using blocks, and the assembly runs the tests
 * one at a time because the roles bind fixed ports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Devices;
using Xunit;

namespace LorriRel.Tests
{
    /// <summary>
    /// The modem search, the Ethernet settings and the loop-back test against the stand-in devices
    /// on loopback addresses; the scanner binds 127.0.0.1, whose broadcasts reach them.
    /// </summary>
    public class NetworkTests
    {
        private static IEnumerable<Role> Devices()
        {
            // A new array of new roles is built on each call, so the caller owns them and must
            // dispose them.
            return new Role[]
            {
                new DigiGateway(IPAddress.Parse("127.0.0.2"), DigiModel.XBee),
                new DigiGateway(IPAddress.Parse("127.0.0.3"), DigiModel.XTend),
                new EthernetModem(IPAddress.Parse("127.0.0.4"), false),
                new OptionCard(IPAddress.Parse("127.0.0.6")),
                new DigiGateway(IPAddress.Parse("127.0.0.7"), DigiModel.Tsw),
            };
        }

        /// <summary>
        /// Called from finally blocks, so every role is disposed even when an assertion throws.
        /// </summary>
        private static void Dispose(IEnumerable<Role> roles)
        {
            foreach (Role role in roles)
                role.Dispose();
        }

        /* Starts an operation and waits for the scanner's final event */
        private static ScannerEvent Await(XTendScanner scanner, Func<bool> start)
        {
            // Null until the first event arrives; WaitFor stops at the first non-null value, so
            // the event returned is whichever one was stored last at that moment.
            ScannerEvent? final = null;
            // The handler is added before start runs, so an event raised during the start itself
            // is still caught; it is never removed, so each Await on one scanner adds another
            // handler.
            scanner.OnEvent += (sender, e) => final = e.nEvent;
            Assert.True(start());
            // Helpers.WaitFor calls Application.DoEvents between checks, so the test thread keeps
            // the message loop running while it waits up to 5 s.
            Assert.True(Helpers.WaitFor(() => final != null, 5000), "the scanner did not end");
            // final is non-null here because the assertion above passed.
            return final.Value;
        }

        private static List<string[]> Search(XTendScanner scanner)
        {
            // The grid is read only after the scan has ended with ScanCompleted.
            Assert.Equal(ScannerEvent.ScanCompleted, Await(scanner, scanner.StartScan));
            // Nine columns, so cell index i lines up with the ScannerColumns value i used in the
            // assertions.
            DataGridView grid = new DataGridView();
            for (int i = 0; i < 9; i++)
                grid.Columns.Add("c" + i, "c" + i);
            // Without this the grid keeps an empty new-row line that would be counted among the
            // rows.
            grid.AllowUserToAddRows = false;
            scanner.FillScanGrid(ref grid);
            // Each row becomes an array of cell texts; empty cells stay null.
            return grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => c.Value?.ToString()).ToArray()).ToList();
        }

        [Fact]
        public void SearchFindsEveryKindOfDeviceAndTheDemo()
        {
            List<Role> roles = Devices().ToList();
            try
            {
                // ShowOnlineDemo adds the SYTERIADemo row to the results.
                XTendScanner scanner = new XTendScanner("127.0.0.1") { ShowOnlineDemo = true };
                List<string[]> rows = Search(scanner);
                // Single throws when an address is missing or listed twice, so a duplicate answer
                // also fails the test.
                string[] Row(string sIp) => rows.Single(r => r[(int)ScannerColumns.Address] == sIp);

                Assert.Equal("WM-X2D-XBee", Row("127.0.0.2")[(int)ScannerColumns.Type]);
                Assert.Equal("XBee", Row("127.0.0.2")[(int)ScannerColumns.DigiDeviceType]);
                Assert.Equal("82002011_E1", Row("127.0.0.3")[(int)ScannerColumns.Version]);
                Assert.Equal("XTend", Row("127.0.0.3")[(int)ScannerColumns.DigiDeviceType]);
                Assert.Equal("SYTERIA Ethernet Modem", Row("127.0.0.4")[(int)ScannerColumns.Description]);
                Assert.Equal("6.A", Row("127.0.0.4")[(int)ScannerColumns.Version]);
                Assert.Equal("00:20:4A:00:00:04", Row("127.0.0.4")[(int)ScannerColumns.MAC]);
                Assert.Equal("EtherNet/IP Option Card", Row("127.0.0.6")[(int)ScannerColumns.Description]);
                Assert.Equal("00:03:7A:00:00:06", Row("127.0.0.6")[(int)ScannerColumns.MAC]);
                Assert.Equal("SYTERIA Ethernet Modem", Row("127.0.0.7")[(int)ScannerColumns.Description]);
                Assert.Equal(SYTERIADemo.Description, Row(SYTERIADemo.IpAddress)[(int)ScannerColumns.Description]);
                // Six rows: the five roles plus the demo row.
                Assert.Equal(6, rows.Count);

                // a second search lists the same devices again
                Assert.Equal(6, Search(scanner).Count);
            }
            finally
            {
                Dispose(roles);
            }
        }

        [Fact]
        public void MacSearchFindsTheAddress()
        {
            List<Role> roles = Devices().ToList();
            try
            {
                XTendScanner scanner = new XTendScanner("127.0.0.1");
                // The query has lowercase hex digits, yet it still finds the gateway at 127.0.0.3.
                Assert.Equal(ScannerEvent.FindMacCompleted, Await(scanner, () => scanner.StartFindMac("00:40:9d:00:00:03")));
                Assert.Equal("127.0.0.3", scanner.FindResult);

                // A new scanner, so FindResult and the event handler from the first search play no
                // part.
                scanner = new XTendScanner("127.0.0.1");
                // No role has this MAC, so the search ends in a time-out instead of a result.
                Assert.Equal(ScannerEvent.FindMacTimedout, Await(scanner, () => scanner.StartFindMac("00:40:9D:00:00:99")));
            }
            finally
            {
                Dispose(roles);
            }
        }

        [Fact]
        public void ScannerThatCannotStartEndsAtOnce()
        {
            using (new DigiGateway(IPAddress.Parse("127.0.0.2"), DigiModel.XBee))
            {
                // no adapter chosen yet, then an address that does not parse
                XTendScanner scanner = new XTendScanner("No NIC Selected");
                // The adapter text is no address, so the scan is refused and nothing is left
                // running.
                Assert.False(scanner.StartScan());
                Assert.False(scanner.ScanIsActive);
                scanner.LocalHostIpAddress = "127.0.0.1";
                // With a valid local address, the unparseable target alone makes StartRead fail.
                Assert.False(scanner.StartRead("127.0.0.x"));
                Assert.False(scanner.ScanIsActive);
                // After both refusals the scanner still searches and finds the one gateway at
                // 127.0.0.2.
                Assert.Single(Search(scanner));
            }
        }

        [Fact]
        public void SettingsWrittenToAModemAndABasesAddressesAreReadBack()
        {
            using (EthernetModem modem = new EthernetModem(IPAddress.Parse("127.0.0.4"), true))
            using (new DigiGateway(IPAddress.Parse("127.0.0.2"), DigiModel.XBee))
            {
                XTendScanner scanner = new XTendScanner("127.0.0.1");
                // Arguments: the modem's current address, then the new address, mask and gateway,
                // and an empty last value.
                Assert.Equal(ScannerEvent.WriteSettingsCompleted, Await(scanner, () => scanner.StartWrite("127.0.0.4", "127.0.0.44", "255.255.0.0", "127.0.0.254", "")));
                Assert.Equal(IPAddress.Parse("127.0.0.44"), modem.RecordAddress);

                // a new scanner knows nothing of the write: all comes from the modem's record
                scanner = new XTendScanner("127.0.0.1");
                Assert.Equal(ScannerEvent.ReadSettingsCompleted, Await(scanner, () => scanner.StartRead("127.0.0.4")));
                Assert.Equal(new[] { "127.0.0.44", "255.255.0.0", "127.0.0.254" }, new[] { scanner.NetIpAddress, scanner.NetMask, scanner.GatewayAddress });

                // a base found by a search answers with its discovery answer
                Search(scanner);
                Assert.Equal(ScannerEvent.ReadSettingsCompleted, Await(scanner, () => scanner.StartRead("127.0.0.2")));
                Assert.Equal(new[] { "127.0.0.2", "255.255.255.0", "192.168.1.1" }, new[] { scanner.NetIpAddress, scanner.NetMask, scanner.GatewayAddress });
            }
        }

        [Fact]
        public void AssignIpGivesTheBaseItsNewAddress()
        {
            using (DigiGateway gateway = new DigiGateway(IPAddress.Parse("127.0.0.2"), DigiModel.XBee))
            {
                // The device is built from the values a search would give for the gateway at
                // 127.0.0.2.
                IDevice device = DeviceFactory.GetDigiDevice(DigiDeviceType.XBee, "WM-X2D-XBee", "127.0.0.2", "", "", "255.255.255.0", "192.168.1.1", true);
                bool bResult = false;
                // AssignIP opens modal boxes; CloseDialogs closes each one and collects its text.
                List<string> boxes = Helpers.CloseDialogs(() => bResult = device.AssignIP("127.0.0.22", "255.255.0.0", "127.0.0.254"));

                Assert.True(bResult);
                Assert.Contains(boxes, b => b.Contains("successful"));
                Assert.Equal(IPAddress.Parse("127.0.0.22"), gateway.Address);
                Assert.Equal(IPAddress.Parse("255.255.0.0"), gateway.Mask);
                Assert.Equal(IPAddress.Parse("127.0.0.254"), gateway.Gateway);
            }
        }

        [Fact]
        public void AssignIpToAModemSendsIpSetupWithTheMacsLastBytes()
        {
            using (EthernetModem modem = new EthernetModem(IPAddress.Parse("127.0.0.4"), true))
            using (EthernetModem other = new EthernetModem(IPAddress.Parse("127.0.0.5"), true))
            {
                XTendScanner scanner = new XTendScanner("127.0.0.1");
                // Two modems answer on the network; only the one whose MAC is given may take the
                // new address.
                Assert.Equal(ScannerEvent.IPSetCompleted, Await(scanner, () => scanner.StartAssignIp(Role.MacText(modem.Mac), "127.0.0.44")));
                // The modem's record is polled, because it may change after the scanner has
                // reported IPSetCompleted.
                Assert.True(Helpers.WaitFor(() => modem.RecordAddress.Equals(IPAddress.Parse("127.0.0.44")), 5000));
                // The other modem keeps its address.
                Assert.Equal(IPAddress.Parse("127.0.0.5"), other.RecordAddress);
            }
        }

        /// <summary>
        /// Starts a WMELoopback to port 14001 and gathers its events until the until check holds,
        /// for at most 15 s.
        /// </summary>
        private static List<LoopbackEventArgs> Loopback(string sIp, Func<List<LoopbackEventArgs>, bool> until)
        {
            List<LoopbackEventArgs> events = new List<LoopbackEventArgs>();
            WMELoopback loopback = new WMELoopback();
            // Events is locked both when an event is added and when until reads it, because the
            // handler and the waiting loop may run on different threads.
            loopback.OnEvent += (sender, e) => { lock (events) events.Add(e); };
            Assert.True(loopback.Start(sIp, 14001));
            try
            {
                Assert.True(Helpers.WaitFor(() => { lock (events) return until(events); }, 15000), "no result");
            }
            finally
            {
                // Stop runs in finally, so a wait that fails also stops the loop-back.
                loopback.Stop();
            }
            return events;
        }

        [Fact]
        public void LoopbackCountsAnEchoAndATimeout()
        {
            using (new EthernetModem(IPAddress.Parse("127.0.0.5"), true))
            {
                // The modem echoes the text back; the response is checked against the whole
                // alphabet it was sent.
                List<LoopbackEventArgs> events = Loopback("127.0.0.5", e => e.Any(x => x.nEvent == WmeLoopbackEvent.ResponseReceived));
                Assert.Equal("ABCDEFGHIJKLMNOPQRSTUVWXYZ", events.First(x => x.nEvent == WmeLoopbackEvent.ResponseReceived).sValue);
            }
            // a plug that takes the text and sends nothing back
            using (new TcpServer(IPAddress.Parse("127.0.0.5"), 14001, s => { while (s.ReadByte() >= 0) { } }))
            {
                // The plug reads to the end and never answers, so the request times out.
                Loopback("127.0.0.5", e => e.Any(x => x.nEvent == WmeLoopbackEvent.RequestTimedout));
            }
            // a plug that closes the connection at once
            using (new TcpServer(IPAddress.Parse("127.0.0.5"), 14001, s => { }))
            {
                // The plug's handler returns at once; the test expects a close by the device and
                // no response.
                List<LoopbackEventArgs> events = Loopback("127.0.0.5", e => e.Any(x => x.nEvent == WmeLoopbackEvent.ConnectionClosedByDevice));
                Assert.DoesNotContain(events, x => x.nEvent == WmeLoopbackEvent.ResponseReceived);
            }
            Loopback("127.0.0.9", e => e.Any(x => x.nEvent == WmeLoopbackEvent.ConnectionFailed));
        }
    }
}
