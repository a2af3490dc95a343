/*
 * Configures a network device by HTTP. Each operation first opens a TCP probe to port 80 with
 * Connect, then builds an rci_request XML body for a command code in GetXMLString. HttpPost posts
 * that body to /UE/rci, and Disconnect closes the probe afterwards. _xmlResponseString is the
 * state these steps share: GetXMLString stores the request text in it, and HttpPost replaces it
 * with the reply body when it reads an OK response. GetRawTCPPort then parses that reply. Results
 * reach the user through message boxes, and several public methods do nothing or return a fixed
 * value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;

namespace LorriRel
{
    sealed class Digi : IDevice
    {
        #region PUBLIC_PROPERTIES_FIELDS

        private string _isLocal = "Local";
        private bool _bIsLocal = true;
        /// <summary>
        /// Built in the constructor with the Tcp LLC type and the same device type as this object;
        /// GetBay reads through it.
        /// </summary>
        public DigiModule Chipset { get; set; }
        public IPAddress IPAddress { get; set; }
        public IPAddress SubnetMask { get; set; }
        public IPAddress Gateway { get; set; }
        public string ModemType { get; set; }
        public string MACAddress { get; set; }
        public string Version { get; set; }
        public string Description { get; set; } = "SYTERIA Modem";
        /// <summary>
        /// The getter reads only _bIsLocal, which the constructor sets from its local flag, and
        /// shows it as "Yes" or "No"; the setter stores into _isLocal, which the getter does not
        /// read.
        /// </summary>
        public string IsLocal
        {
            get { return _bIsLocal == true ? "Yes" : "No";  }
            set { _isLocal = value; }
        }
        public DigiDeviceType DeviceType { get; set; }
        #endregion
        #region PRIVATE_PROPERTIES

        /// <summary>
        /// Used only by the reachability probe in Connect; the HttpPost URL names no port, so it
        /// also goes to the default HTTP port 80.
        /// </summary>
        private const int HTTPPORT = 80;
        private WebRequest _httpPost;
        private Socket _httpPort;
        /// <summary>
        /// Holds either the last request built by GetXMLString or the last reply read by HttpPost,
        /// whichever came later.
        /// </summary>
        private string _xmlResponseString;
        #endregion

        #region ENUMS
        /// <summary>
        /// Each value selects one fixed request body in GetXMLString.
        /// </summary>
        enum CommandCode
        {
            ASSIGN_IP = 0,
            GET_RAW_TCP_PORT = 1,
            SET_RAW_TCP_PORT = 2,
            SET_115K_BAUD = 3,
        }

        enum ReturnCode
        {
            SUCCESS = 0
        }

        /// <summary>
        /// Chooses the element path GetXMLValue reads from a reply.
        /// </summary>
        enum QueryXMLElementValue
        {
            PORT = 0
        }
        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// subnet and gateway must be parseable dotted addresses: IPAddress.Parse throws on bad
        /// input.
        /// </summary>
        public Digi(DigiDeviceType deviceType, string type, IPAddress ip, string version, 
            string mac, string subnet, string gateway, bool local)
        {
            IPAddress = ip;
            DeviceType = deviceType;
            SubnetMask = IPAddress.Parse(subnet);
            Gateway = IPAddress.Parse(gateway);
            Version = version;
            MACAddress = mac;
            ModemType = type;
            _bIsLocal = local;
            // Copies DeviceType, so it must come after DeviceType is assigned above.
            Chipset = new DigiModule(ATCmd.AtCmdLlcType.Tcp) { DeviceType = DeviceType };
        }

        #endregion

        #region PUBLIC METHODS
        /// <summary>
        /// Returns true without contacting the device.
        /// </summary>
        public bool TestConnection(IDevice modem)
        {
            return true;
        }

        public void GetConfiguration(IDevice modem)
        {
            /* Do nothing */
        }

        public bool AssignIP(string ip, string subnet, string gateway)
        {
            bool tempReturn = false;
            // The order ip, subnet, gateway matters, because GetXMLString reads these items as
            // data[0], data[1] and data[2].
            List<string> xmlValues = new List<string>
            {
                ip,
                subnet,
                gateway,
            };

            // Only ApplicationException is caught, which Connect throws when the probe fails;
            // HttpPost returns false instead of throwing. If Connect throws, it has already closed
            // its socket, so skipping Disconnect leaves nothing open.
            try
            {
                Console.WriteLine("Attempting connection!");
                Connect();
                Console.WriteLine("Connected!");
                var httpPostAssignIP = HttpPost(GetXMLString(CommandCode.ASSIGN_IP, xmlValues), true);
                // Closes the probe before the message box, so the socket is not held while the
                // user reads it.
                Disconnect();
                if (httpPostAssignIP == true)
                {
                    MessageBox.Show("Set IP Address was successful!\nPlease Rescan to verify new IP Addrdess.");
                }
                else
                {
                    MessageBox.Show("Error!!! Set IP Address was unsuccessful!!!\nPlease rescan and try again.");
                }
                tempReturn = httpPostAssignIP;
            }
            catch (ApplicationException e)
            {
                MessageBox.Show(e.Message);
            }
            return tempReturn;
        }

        /// <summary>
        /// The request body is fixed: TCP server on port 14001, and serial at 9600 baud, 8 data
        /// bits, 1 stop bit, no parity, no flow control.
        /// </summary>
        public bool SetBay(ParameterSets bayNumber)
        {
            bool tempReturn = false;
            bool returnValue = false;
            try
            {
                Connect();
                tempReturn = HttpPost(GetXMLString(CommandCode.SET_RAW_TCP_PORT, null), true);
                if (tempReturn == true)
                {
                    returnValue = tempReturn;
                }
                Disconnect();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

            return returnValue;
        }

        /// <summary>
        /// Starts a read through Chipset with the device address as text; this method returns
        /// nothing itself.
        /// </summary>
        public void GetBay()
        {
            Chipset.BeginRead(IPAddress.ToString());
        }

        public void DriveScan(IDevice modem)
        {
            /* Do nothing */
        }

        public void LoopbackTest(IDevice modem)
        {
            /* Do nothing */
        }

        public void SetConfiguration(IDevice modem)
        {
            /* Do nothing */
        }
        #endregion

        #region PRIVATE METHODS

        private void Connect()
        {
            // A new socket is made on every call and replaces the field, so each Connect must be
            // paired with one Disconnect or a failure path.
            _httpPort = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // Opens a plain TCP socket to port 80 only to check that the device is reachable
            // within 5 seconds. The HTTP request itself goes over a separate connection made by
            // WebRequest, so this socket carries no data. A refused connect ends the wait too, so
            // the socket must also be connected.
            IAsyncResult connect = _httpPort.BeginConnect(IPAddress, HTTPPORT, null, null);
            if(!connect.AsyncWaitHandle.WaitOne(5000, true) || !_httpPort.Connected)
            {
                // Closed here before throwing, so callers that catch the exception need not call
                // Disconnect.
                _httpPort.Close();
                throw new ApplicationException("Failed to connect to device! Verify MAC exists in Modem Search");
            }
            _httpPort.EndConnect(connect);
        }

        /// <summary>
        /// Closes only the probe socket. _httpPort is null until the first Connect, so this call
        /// must come after one.
        /// </summary>
        private void Disconnect()
        {
            _httpPort.Close();
        }

        /// <summary>
        /// Only ASSIGN_IP reads data, and it needs at least three items; the other codes accept
        /// null. Storing the request in _xmlResponseString means that when no reply is read, the
        /// field still holds the request text.
        /// </summary>
        private string GetXMLString(CommandCode commandCode, List<string> data)
        {
            XDocument xmlDoc = new XDocument();
            string finishedXMLMessage = "";

            switch (commandCode)
            {
                case CommandCode.ASSIGN_IP:
                    // Sets a static address with DHCP off, and applies it immediately.
                    xmlDoc.Add(new XElement("rci_request",
                                    new XAttribute("version", "1.1"),
                                    new XElement("set_setting",
                                        new XAttribute("action", "immediate"),
                                        new XElement("boot",
                                            new XElement("autoip", "on"),
                                            new XElement("ip", data[0]),
                                            new XElement("static", "on"),
                                            new XElement("dhcp", "off"),
                                            new XElement("subnet", data[1]),
                                            new XElement("gateway", data[2]),
                                            new XElement("mtu_size", "1500"),
                                            new XElement("eth_speed", "auto"),
                                            new XElement("eth_duplex", "auto"),
                                            new XElement("eth_mdix", "auto")))));
                    finishedXMLMessage = xmlDoc.ToString();
                    break;
                case CommandCode.GET_RAW_TCP_PORT:
                    // The empty port element asks for its value. The reply is expected to nest it
                    // as rci_reply/query_setting/tcp_server/port, which is the path GetXMLValue
                    // reads.
                    xmlDoc.Add(new XElement("rci_request",
                                     new XAttribute("version", "1.1"),
                                     new XElement("query_setting",
                                         new XAttribute("action", "deferred"),
                                         new XElement("tcp_server",
                                             new XElement("port")))));
                    finishedXMLMessage = xmlDoc.ToString();
                    break;
                case CommandCode.SET_RAW_TCP_PORT:
                    xmlDoc.Add(new XElement("rci_request",
                                    new XAttribute("version", "1.1"),
                                    new XElement("set_setting",
                                        new XElement("profile",
                                            new XElement("profile_type", "tcp_sockets")),
                                        new XElement("tcp_server",
                                            new XElement("state", "on"),
                                            new XElement("port", "14001"),
                                            new XElement("keepalive", "off"),
                                            new XElement("nodelay", "off"),
                                            new XElement("delayed_ack", "200"),
                                            new XElement("reduced_buffer", "off")),
                                        new XElement("serial",
                                            new XElement("baud", "9600"),
                                            new XElement("databits", "8"),
                                            new XElement("stopbits", "1"),
                                            new XElement("parity", "none"),
                                            new XElement("flowcontrol", "none"),
                                            new XElement("closewait", "forever"),
                                            new XElement("desc", "SYTERIA Configurator Port")))));
                    finishedXMLMessage = xmlDoc.ToString();
                    break;
                case CommandCode.SET_115K_BAUD:
                    // The 115200 baud setting and a reboot element are sent in the same request.
                    xmlDoc.Add(new XElement("rci_request",
                                    new XAttribute("version", "1.1"),
                                    new XElement("set_setting",
                                        new XElement("serial",
                                            new XElement("baud", "115200"))),
                                    new XElement("reboot")));
                    finishedXMLMessage = xmlDoc.ToString();
                    break;
            }
            _xmlResponseString = finishedXMLMessage;
            return finishedXMLMessage;
        }

        /// <summary>
        /// Returns true only when getResponse is true and the status is OK; with getResponse false
        /// it always returns false. GetResponse throws WebException for error statuses, and the
        /// bare catch turns that, and any other exception, into false.
        /// </summary>
        private bool HttpPost(string xmlFile, bool getResponse)
        {
            bool returnValue = false;
            try
            {
                /* Create post data */
                byte[] byteArray = Encoding.ASCII.GetBytes(xmlFile);
                /* Create post request */
                _httpPost = WebRequest.Create("http://" + IPAddress.ToString() + "/UE/rci");
                ((HttpWebRequest)_httpPost).UserAgent = "SYTERIA Configurator";
                _httpPost.Method = "POST";
                _httpPost.ContentLength = byteArray.Length;
                _httpPost.ContentType = "application/x-www-form-urlencoded";
                /* Write post data */
                Stream dataStream = _httpPost.GetRequestStream();
                dataStream.Write(byteArray, 0, byteArray.Length);
                dataStream.Close();
                
                if (getResponse)
                {
                    // With getResponse false the response is never read, so the request may finish
                    // only after this method returns.
                    // Got on a thread-pool thread while this thread keeps handling window messages.
                    // Under Mono a message box shown on a pool thread (a base write's success box)
                    // leaves that thread a WindowsFormsSynchronizationContext, so the request may
                    // post part of its completion to the UI thread: a plain wait never ended.
                    var responseTask = System.Threading.Tasks.Task.Run(() => _httpPost.GetResponse());
                    // Checks every 10 ms and pumps window messages between checks, so the UI keeps
                    // working while the request runs.
                    while (!responseTask.Wait(10))
                    {
                        Application.DoEvents();
                    }
                    // If GetResponse failed, Result throws an AggregateException, which the bare
                    // catch below turns into false.
                    WebResponse response = responseTask.Result;
                    Console.WriteLine(((HttpWebResponse)response).StatusDescription);
                    Console.WriteLine(((HttpWebResponse)response).StatusCode);
                    if (((HttpWebResponse)response).StatusCode == HttpStatusCode.OK)
                    {
                        Console.WriteLine("OKAY!");
                        using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                        {
                            // The reply body replaces the request text, so GetRawTCPPort parses
                            // the device's answer and not its own query.
                            _xmlResponseString = reader.ReadToEnd();
                        }
                        returnValue = true;
                    }
                    response.Close();
                }
            }
            catch { }
            return returnValue;
        }

        /// <summary>
        /// Returns -1 when the probe succeeds but the post fails, and also when Connect throws and
        /// the message box is shown. For example, a reply holding &lt;port&gt;14001&lt;/port&gt;
        /// gives 14001. Parse errors from GetXMLValue or Convert.ToInt32 are not
        /// ApplicationException, so they reach the caller and skip Disconnect.
        /// </summary>
        public int GetRawTCPPort()
        {
            int returnVal = -1;
            try
            {
                Connect();
                if(HttpPost(GetXMLString(CommandCode.GET_RAW_TCP_PORT, null), true) == true)
                {
                    returnVal = Convert.ToInt32(GetXMLValue(QueryXMLElementValue.PORT, _xmlResponseString));
                }
                else
                {
                    returnVal = -1;
                }
                Disconnect();
            }
            catch (ApplicationException e)
            {
                MessageBox.Show(e.Message);
            }
            return returnVal;
        }

        /// <summary>
        /// LoadXml throws XmlException on text that is not XML. The XmlDocument indexer returns the
        /// first child element with the given name, or null, so a reply missing any element on the
        /// path throws NullReferenceException when InnerText is read.
        /// </summary>
        private string GetXMLValue(QueryXMLElementValue value, string xmlResponse)
        {
            string returnValue = null;
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(xmlResponse);

            if (value == QueryXMLElementValue.PORT)
            {
                returnValue = xml["rci_reply"]["query_setting"]["tcp_server"]["port"].InnerText;
            }

            return returnValue;
        }
        #endregion

    }
}
