using System.Collections.Generic;
using System.Linq;
using System.Net;
using Devices;
using Xunit;

namespace LorriRel.Tests
{
    /// <summary>The drive scanner against the stand-in's Modbus drives.</summary>
    public class DriveScannerTests
    {
        /// <summary>
        /// Each call adds a handler with its own list and never removes it, so a second Scan on the
        /// same scanner leaves the first handler filling the first, discarded list. The list is
        /// locked on both sides because the events arrive off the test thread.
        /// </summary>
        private static List<DriveNodeEventArgs> Scan(DriveScanner scanner, string sIp, System.Func<List<DriveNodeEventArgs>, bool> until)
        {
            List<DriveNodeEventArgs> nodes = new List<DriveNodeEventArgs>();
            scanner.OnNodeChanged += (sender, e) => { lock (nodes) nodes.Add(e); };
            scanner.SetTimeout(100);
            Assert.True(scanner.Start(sIp));
            try
            {
                Assert.True(Helpers.WaitFor(() => { lock (nodes) return until(nodes); }, 20000), "the sweep did not get there");
            }
            finally
            {
                // Stopping in finally keeps a scanner whose wait failed from sweeping on into the
                // next test.
                scanner.Stop();
            }
            return nodes;
        }

        [Fact]
        public void FindsEachDriveWithItsSoftwareId()
        {
            using (EthernetModem modem = new EthernetModem(IPAddress.Parse("127.0.0.4"), false))
            {
                // a drive whose IDs match no known kind
                Drive odd = new Drive { Name = "Odd" };
                // In the sample set, register 435 holds the second drive's flash id. Here it is 1,
                // which the test expects to match no known kind, so drive 4 answers yet is
                // reported Disconnected.
                odd.Registers[435] = 1;
                odd.Registers[298] = 1;
                modem.Drives.Slaves[4] = odd;
                // the first sweep of all 31 addresses finds each drive
                List<DriveNodeEventArgs> nodes = Scan(new DriveScanner(), "127.0.0.4", n => n.Count > 33);

                // First takes the earliest event for an address, the one from the first sweep.
                DriveNodeEventArgs Node(byte nAddress) => nodes.First(n => n.nSlaveAddr == nAddress);
                Assert.Equal(NodeStates.Connected, Node(1).nState);
                Assert.Equal("G+/VG+ Series 3 (8050.3)", Node(1).sNodeDesc);
                Assert.Equal("V7 Case (8910)", Node(2).sNodeDesc);
                Assert.Equal("OmniPulse DDC (350)", Node(3).sNodeDesc);
                Assert.Equal("OmniPulse DDC", Node(3).Model);
                // silent addresses and the drive of no known kind are reported gone, and the sweep
                // moves on to the next
                Assert.Equal(NodeStates.Disconnected, Node(4).nState);
                Assert.Equal(Enumerable.Range(1, 31).Select(n => (byte)n), nodes.Take(31).Select(n => n.nSlaveAddr));
            }
        }

        [Fact]
        public void DriveThatStopsAnsweringIsReportedGone()
        {
            using (EthernetModem modem = new EthernetModem(IPAddress.Parse("127.0.0.4"), false))
            {
                DriveScanner scanner = new DriveScanner();
                // Waiting for address 3 means address 2 was reported while still answering. The
                // second Scan restarts the same scanner after drive 2 goes silent, and its fresh
                // list holds only the later reports.
                Scan(scanner, "127.0.0.4", n => n.Any(x => x.nSlaveAddr == 3));
                modem.Drives.Slaves[2].Silent = true;
                List<DriveNodeEventArgs> nodes = Scan(scanner, "127.0.0.4", n => n.Any(x => x.nSlaveAddr == 3));
                Assert.Equal(NodeStates.Disconnected, nodes.First(n => n.nSlaveAddr == 2).nState);
            }
        }

        [Fact]
        public void ModemThatClosesTheConnectionMidScanIsReported()
        {
            DriveScanner scanner = new DriveScanner();
            List<DriveScanEvent> events = new List<DriveScanEvent>();
            scanner.OnEvent += (sender, e) => { lock (events) events.Add(e.nEvent); };
            using (EthernetModem modem = new EthernetModem(IPAddress.Parse("127.0.0.4"), false))
            {
                Assert.True(scanner.Start("127.0.0.4"));
                // Waiting for ConnectSucceeded before the modem is disposed makes its closing drop
                // an open connection rather than refuse a new one.
                Assert.True(Helpers.WaitFor(() => { lock (events) return events.Contains(DriveScanEvent.ConnectSucceeded); }, 5000));
            }
            try
            {
                Assert.True(Helpers.WaitFor(() => { lock (events) return events.Contains(DriveScanEvent.ConnectionClosedByDevice); }, 5000));
                // the scan has ended, so a new Start connects again
                using (new EthernetModem(IPAddress.Parse("127.0.0.4"), false))
                {
                    Assert.True(scanner.Start("127.0.0.4"));
                    Assert.True(Helpers.WaitFor(() => { lock (events) return events.Count(x => x == DriveScanEvent.ConnectSucceeded) == 2; }, 5000));
                }
            }
            finally
            {
                scanner.Stop();
            }
        }

        [Fact]
        public void RefusedConnectionAndBadAddressAreReported()
        {
            DriveScanner scanner = new DriveScanner();
            List<DriveScanEvent> events = new List<DriveScanEvent>();
            scanner.OnEvent += (sender, e) => { lock (events) events.Add(e.nEvent); };
            Assert.True(scanner.Start("127.0.0.9"));
            Assert.True(Helpers.WaitFor(() => { lock (events) return events.Contains(DriveScanEvent.ConnectFailed); }, 5000));

            Assert.False(new DriveScanner().Start(""));
        }
    }
}
