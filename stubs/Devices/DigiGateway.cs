// Stand-in devices: a Digi gateway (X2D with an XBee or XTend radio, or a TS4 W RJ unit).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;

namespace Devices
{
    public enum DigiModel { XBee, XTend, Tsw }

    /// <summary>
    /// Answers the "DIGI" discovery on UDP 2362 with its addresses, type and firmware. An X2D also
    /// takes RCI requests (HTTP POST /UE/rci on port 80) and has its radio on TCP 14001.
    /// </summary>
    public sealed class DigiGateway : Role
    {
        public const int DISCOVERY_PORT = 2362;
        public const int HTTP_PORT = 80;
        public const int RAW_TCP_PORT = 14001;

        public readonly DigiModel Model;
        public readonly byte[] Mac;
        public readonly AtRadio Radio;
        public IPAddress Address, Mask, Gateway;

        public DigiGateway(IPAddress address, DigiModel model)
        {
            Model = model;
            Address = address;
            Mask = IPAddress.Parse("255.255.255.0");
            Gateway = IPAddress.Parse("192.168.1.1");
            Mac = MacFor(0x00, 0x40, 0x9D, address);
            Own(new UdpResponder(address, DISCOVERY_PORT, Discovery));
            if (model == DigiModel.Tsw)
                return;
            Radio = new AtRadio(model + " " + address, model == DigiModel.XTend ? RadioKind.XTend : RadioKind.XBee, true, new byte[] { 0x40, 0xA1, Mac[4], Mac[5] });
            Own(new TcpServer(address, HTTP_PORT, ServeHttp));
            Own(new TcpServer(address, RAW_TCP_PORT, Radio.Serve));
        }

        /// <summary>
        /// The answer's layout: "DIGI", its length in bytes 6-7 (high byte first), the MAC at 10,
        /// IP at 18, mask at 24, gateway at 30, the type text at 48 ("X2D" then the radio at 52,
        /// or "TS4 W RJ"), and 11 bytes of firmware text at 98 (XTend) or 91.
        /// </summary>
        private byte[] Discovery(byte[] request)
        {
            if (Encoding.ASCII.GetString(request, 0, Math.Min(4, request.Length)) != "DIGI")
                return null;
            int nLength = Model == DigiModel.XTend ? 148 : 141;
            byte[] answer = new byte[nLength];
            Put(answer, 0, "DIGI");
            answer[5] = 2;
            answer[6] = (byte)(nLength >> 8);
            answer[7] = (byte)nLength;
            Mac.CopyTo(answer, 10);
            Address.GetAddressBytes().CopyTo(answer, 18);
            Mask.GetAddressBytes().CopyTo(answer, 24);
            Gateway.GetAddressBytes().CopyTo(answer, 30);
            switch (Model)
            {
                case DigiModel.XTend: Put(answer, 48, "X2D"); Put(answer, 52, "9XTend"); Put(answer, 98, "82002011_E1"); break;
                case DigiModel.XBee: Put(answer, 48, "X2D"); Put(answer, 52, "XBee90"); Put(answer, 91, "82002011_D1"); break;
                default: Put(answer, 48, "TS4 W RJ"); Put(answer, 91, "82002222_C1"); break;
            }
            return answer;
        }

        /* An empty setting keeps the old value */
        private static IPAddress Take(XElement setting, IPAddress old)
        {
            string sValue = (string)setting;
            return string.IsNullOrEmpty(sValue) ? old : IPAddress.Parse(sValue);
        }

        private static void Put(byte[] buffer, int index, string text)
        {
            Encoding.ASCII.GetBytes(text).CopyTo(buffer, index);
        }

        private void ServeHttp(NetworkStream stream)
        {
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string sRequest = reader.ReadLine();
            if (sRequest == null)
                return;     // a reachability check: connected, then closed
            int nLength = 0;
            string sHeader;
            while (!string.IsNullOrEmpty(sHeader = reader.ReadLine()))
            {
                if (sHeader.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                    nLength = int.Parse(sHeader.Substring(15).Trim());
                else if (sHeader.StartsWith("Expect: 100-continue", StringComparison.OrdinalIgnoreCase))
                    Send(stream, "HTTP/1.1 100 Continue\r\n\r\n");
            }
            char[] body = new char[nLength];
            int nRead = 0;
            while (nRead < nLength)
            {
                int n = reader.Read(body, nRead, nLength - nRead);
                if (n <= 0)
                    break;
                nRead += n;
            }
            // Only a POST to /UE/rci gets an answer in this stub; any other request gets 400,
            // while a Digi gateway also serves its web interface on this port.
            string sReply = sRequest.StartsWith("POST /UE/rci ") ? Rci(new string(body, 0, nRead)) : null;
            string sStatus = sReply != null ? "200 OK" : "400 Bad Request";
            sReply = sReply ?? "";
            Send(stream, "HTTP/1.1 " + sStatus + "\r\nContent-Type: text/xml\r\nContent-Length: " + sReply.Length + "\r\nConnection: close\r\n\r\n" + sReply);
        }

        private static void Send(NetworkStream stream, string sText)
        {
            byte[] data = Encoding.ASCII.GetBytes(sText);
            stream.Write(data, 0, data.Length);
        }

        /// <summary>set_setting/boot takes the new address; query_setting answers the TCP port.</summary>
        private string Rci(string sRequest)
        {
            XElement request;
            try { request = XElement.Parse(sRequest); }
            catch (Exception) { return null; }
            XElement reply = new XElement("rci_reply", new XAttribute("version", "1.1"));
            foreach (XElement command in request.Elements())
            {
                XElement answer = new XElement(command.Name);
                reply.Add(answer);
                XElement boot = command.Element("boot");
                if (command.Name == "set_setting" && boot != null)
                {
                    Address = Take(boot.Element("ip"), Address);
                    Mask = Take(boot.Element("subnet"), Mask);
                    Gateway = Take(boot.Element("gateway"), Gateway);
                    Console.WriteLine("{0} {1}: new address {2} mask {3} gateway {4}", Model, MacText(Mac), Address, Mask, Gateway);
                    answer.Add(new XElement("boot"));
                }
                else if (command.Name == "query_setting" && command.Element("tcp_server") != null)
                {
                    // This stub answers a tcp_server query with the port alone, while a Digi
                    // gateway answers with all the settings of the queried group.
                    answer.Add(new XElement("tcp_server", new XElement("port", RAW_TCP_PORT)));
                }
            }
            return reply.ToString(SaveOptions.DisableFormatting);
        }
    }
}
