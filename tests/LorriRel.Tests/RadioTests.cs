/*
 * Drives DigiModule through reads and writes of the radios, over TCP to DigiGateway roles and over
 * a serial link bridged by Helpers.SerialLink to a SerialRadio or plug at 127.0.0.8. Run starts
 * one operation, blocks on its completion event, then lets the module settle before the test
 * checks the module's fields or the role's Radio.Values, which is keyed by two-letter parameter
 * IDs. Two tests check ParameterSet objects directly, with no device.
 */
using System;
using System.IO.Ports;
using System.Net;
using System.Threading;
using Devices;
using LorriRel.ATCmd;
using LorriRel.Shared;
using Xunit;

namespace LorriRel.Tests
{
    /// <summary>Reading and writing the radios through DigiModule, as frmMain does.</summary>
    public class RadioTests
    {
        /// <summary>
        /// 32 hex digits; the 12-digit key in the wrong-length test is refused, while this one is
        /// written.
        /// </summary>
        private const string KEY = "00000000000000000000736563726574";

        /* Runs one operation and waits for its completion event */
        private static OpEventArgs Run(DigiModule module, Func<DigiModule, bool> begin, int nMilliseconds = 30000)
        {
            // The handler sets result and then done, so result holds the event once the wait on
            // done succeeds.
            OpEventArgs result = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            EventHandler<OpEventArgs> handler = (sender, e) => { result = e; done.Set(); };
            module.OnOperationComplete += handler;
            try
            {
                // LastError goes into the failure message when the operation does not start.
                Assert.True(begin(module), "the operation did not start: " + module.LastError);
                // The default limit is 30 s, which leaves room for the serial tests.
                Assert.True(done.Wait(nMilliseconds), "the operation did not end");
                // the module is back to Idle right after the event
                Thread.Sleep(200);
                return result;
            }
            finally
            {
                // The handler is removed, so a later Run on the same module does not signal this
                // call's done or overwrite its result.
                module.OnOperationComplete -= handler;
            }
        }

        [Fact]
        public void TcpReadFillsTheXBeeBaseFields()
        {
            using (DigiGateway gateway = new DigiGateway(IPAddress.Parse("127.0.0.2"), DigiModel.XBee))
            {
                DigiModule module = new DigiModule(AtCmdLlcType.Tcp) { DeviceType = DigiDeviceType.XBee };
                OpEventArgs result = Run(module, m => m.BeginRead("127.0.0.2"));

                Assert.Equal(OperationResults.Successful, result.nResult);
                Assert.Equal("2003", module.XBee_NetworkID);
                Assert.Equal("SYTERIA Base", module.XBee_RadioName);
                // The serial number is "13A200" followed by the radio's SL value.
                Assert.Equal("13A200" + gateway.Radio.Values["SL"], module.XBee_RadioSN);
                // Read from the base itself, the base serial number equals the radio's own.
                Assert.Equal(module.XBee_RadioSN, module.XBee_BaseSN);
                Assert.False(module.EncryptionEnabled);
            }
        }

        [Fact]
        public void TcpReadGivesTheXTendBay()
        {
            using (DigiGateway gateway = new DigiGateway(IPAddress.Parse("127.0.0.3"), DigiModel.XTend))
            {
                DigiModule module = new DigiModule(AtCmdLlcType.Tcp) { DeviceType = DigiDeviceType.XTend };
                Assert.Equal(OperationResults.Successful, Run(module, m => m.BeginRead("127.0.0.3")).nResult);
                // The XTend gateway reports Bay3, and SettingsSel is set to the same set.
                Assert.Equal(ParameterSets.Bay3, module.XTend_BayNumber);
                Assert.Equal(ParameterSets.Bay3, module.SettingsSel);
            }
        }

        [Fact]
        public void TcpWriteStoresNetworkNameAndKey()
        {
            using (DigiGateway gateway = new DigiGateway(IPAddress.Parse("127.0.0.2"), DigiModel.XBee))
            {
                DigiModule module = new DigiModule(AtCmdLlcType.Tcp) { DeviceType = DigiDeviceType.XBee };
                // Writes network set 5 with the name "Base Five" and encryption on with KEY.
                OpEventArgs result = Run(module, m => m.BeginWrite("127.0.0.2", ParameterSets.XBeeNetwork5, "", "Base Five", true, KEY));

                Assert.Equal(OperationResults.Successful, result.nResult);
                // Set 5 gives network ID 2005, in place of the 2003 that a read finds beforehand.
                Assert.Equal("2005", gateway.Radio.Values["ID"]);
                Assert.Equal("Base Five", gateway.Radio.Values["NI"]);
                Assert.Equal("1", gateway.Radio.Values["EE"]);
                Assert.Equal(KEY, gateway.Radio.Values["KY"]);

                // the same network written again without encryption turns it off
                Assert.Equal(OperationResults.Successful, Run(module, m => m.BeginWrite("127.0.0.2", ParameterSets.XBeeNetwork5, "", "", false, "")).nResult);
                Assert.Equal("0", gateway.Radio.Values["EE"]);
            }
        }

        [Fact]
        public void XBeeKeyOfWrongLengthIsRefusedBeforeAnythingIsSent()
        {
            using (DigiGateway gateway = new DigiGateway(IPAddress.Parse("127.0.0.2"), DigiModel.XBee))
            {
                DigiModule module = new DigiModule(AtCmdLlcType.Tcp) { DeviceType = DigiDeviceType.XBee };
                // BeginWrite returns false straight away for the 12-digit key.
                Assert.False(module.BeginWrite("127.0.0.2", ParameterSets.XBeeNetwork5, "", "Base Five", true, "736563726574"));
                // This pause gives any stray send time to reach the gateway before its values are
                // checked.
                Thread.Sleep(1500);
                // ID and EE still hold their first values, so nothing was written.
                Assert.Equal("2003", gateway.Radio.Values["ID"]);
                Assert.Equal("0", gateway.Radio.Values["EE"]);
            }
        }

        [Fact]
        public void BadAddressAndRefusedTcpConnectionFail()
        {
            DigiModule module = new DigiModule(AtCmdLlcType.Tcp) { DeviceType = DigiDeviceType.XBee };
            // an address that does not parse is refused at once, and the module stays usable
            Assert.False(module.BeginRead("127.0.0.x"));
            // An unparseable address fails with CE204 without starting an operation.
            Assert.Equal(JaltadexErrors.CE204, module.LastError);
            // The same module then starts a read to an address where nothing listens, which starts
            // but ends Failed with CE205.
            OpEventArgs result = Run(module, m => m.BeginRead("127.0.0.9"));
            Assert.Equal(OperationResults.Failed, result.nResult);
            Assert.Equal(JaltadexErrors.CE205, module.LastError);
        }

        [Fact]
        public void WritePassSendsNoBaudUnlessAllowed()
        {
            ParameterSet set = new ParameterSet(ParameterSets.XBeeBaudOnly, AtCmdLlcType.Serial);
            // Without AllowBaudChange, the first write ID of the XBeeBaudOnly set is NB; allowing
            // the change makes it BD.
            Assert.True(set.GetFirstWriteID(out string sID, out _));
            Assert.Equal("NB", sID);
            set.AllowBaudChange = true;
            Assert.True(set.GetFirstWriteID(out sID, out _));
            Assert.Equal("BD", sID);
        }

        [Fact]
        public void TypedXBeeSetKeepsItsParametersThroughACollection()
        {
            XBeePro900HPParameterSet set = new XBeePro900HPParameterSet(XBeeParameterSetTypes.SYTERIABase);
            // A full collection and its finalizers run before Count is checked; the set must still
            // hold its 20 parameters.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.Equal(20, set.Count);
        }

        [Fact]
        public void SerialReadFillsTheRemoteFields()
        {
            using (SerialRadio radio = new SerialRadio(IPAddress.Parse("127.0.0.8")))
            using (new Helpers.SerialLink(21, "127.0.0.8"))
            {
                DigiModule module = new DigiModule(AtCmdLlcType.Serial) { DeviceType = DigiDeviceType.XBee };
                // Port 21 matches SerialLink's COM21; 9600 is the baud to open it at.
                OpEventArgs result = Run(module, m => m.BeginRead(21, 9600));

                Assert.Equal(OperationResults.Successful, result.nResult);
                Assert.Equal(BaudRates.Bd9600, module.BaudRate);
                Assert.Equal(Parity.None, module.Parity);
                Assert.Equal(StopBits.One, module.StopBits);
                Assert.Equal("SYTERIA Remote", module.XBee_RadioName);
                Assert.Equal("13A200" + radio.Radio.Values["SL"], module.XBee_RadioSN);
                Assert.Equal("2003", module.XBee_NetworkID);
            }
        }

        [Fact]
        public void SerialWriteStoresBaseSerialNumberNetworkAndKey()
        {
            using (SerialRadio radio = new SerialRadio(IPAddress.Parse("127.0.0.8")))
            {
                // The module is reused, so the write sees the baud, parity and stop bits that the
                // read filled in.
                DigiModule module = new DigiModule(AtCmdLlcType.Serial) { DeviceType = DigiDeviceType.XBee };
                // As on the remote tab, a read comes first: the write opens the port at its baud
                using (new Helpers.SerialLink(22, "127.0.0.8"))
                    Run(module, m => m.BeginRead(22, 9600));
                // A new link on the same COM22, because the first link was disposed after the
                // read.
                using (new Helpers.SerialLink(22, "127.0.0.8"))
                {
                    // Arguments include the base's serial number split into DH "13A200" and DL
                    // "40A10002", then encryption with KEY and the line settings.
                    OpEventArgs result = Run(module, m => m.BeginWrite(22, ParameterSets.XBeeNetwork5, "", "Remote Five", "13A200", "40A10002",
                        true, KEY, BaudRates.Bd9600, Parity.None, StopBits.One, false));
                    Assert.Equal(OperationResults.Successful, result.nResult);
                }
                Assert.Equal("13A200", radio.Radio.Values["DH"]);
                Assert.Equal("40A10002", radio.Radio.Values["DL"]);
                Assert.Equal("2005", radio.Radio.Values["ID"]);
                Assert.Equal("Remote Five", radio.Radio.Values["NI"]);
                Assert.Equal(KEY, radio.Radio.Values["KY"]);
            }
        }

        [Fact]
        public void SilentSerialRadioFailsWithCE100AfterTheRetry()
        {
            // a radio that takes everything and never answers
            using (new TcpServer(IPAddress.Parse("127.0.0.8"), 14001, s => { while (s.ReadByte() >= 0) { } }))
            using (new Helpers.SerialLink(23, "127.0.0.8"))
            {
                // The plug takes every byte and never answers, so the read fails and LastError is
                // CE100.
                DigiModule module = new DigiModule(AtCmdLlcType.Serial) { DeviceType = DigiDeviceType.XBee };
                OpEventArgs result = Run(module, m => m.BeginRead(23, 9600));
                Assert.Equal(OperationResults.Failed, result.nResult);
                Assert.Equal(JaltadexErrors.CE100, module.LastError);
            }
        }
    }
}
