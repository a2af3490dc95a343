// Stand-in devices: an XBee or XTend radio in AT command mode.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace Devices
{
    public enum RadioKind { XBee, XTend }

    /// <summary>
    /// "+++" answers OK; "AT&lt;id&gt;" answers the value; "AT&lt;id&gt; &lt;value&gt;" keeps the
    /// value and answers OK; WR and CN answer OK. Every answer ends with CR.
    /// </summary>
    public sealed class AtRadio
    {
        public readonly Dictionary<string, string> Values;
        private readonly string m_sName;

        public AtRadio(string sName, RadioKind kind, bool bBase, byte[] serial)
        {
            m_sName = sName;
            if (kind == RadioKind.XTend)
            {
                Values = new Dictionary<string, string>
                {
                    ["DT"] = "3", ["HP"] = "0", ["MY"] = "FFFF", ["MK"] = "FFFF", ["ID"] = "1004", ["MT"] = "3",
                    ["NB"] = "0", ["SB"] = "0", ["KY"] = "0", ["BD"] = "3", ["HV"] = "1", ["VR"] = "2050",
                };
                return;
            }
            Values = new Dictionary<string, string>
            {
                ["ID"] = "2003", ["SH"] = "13A200", ["SL"] = BitConverter.ToString(serial).Replace("-", ""),
                ["DH"] = "0", ["DL"] = "FFFF", ["NI"] = bBase ? "SYTERIA Base" : "SYTERIA Remote",
                ["EE"] = "0", ["KY"] = "", ["BD"] = "3", ["NB"] = "0", ["SB"] = "1",
                ["D6"] = bBase ? "1" : "0", ["D7"] = bBase ? "1" : "7", ["PR"] = bBase ? "1C1F" : "7FFF",
                ["VR"] = "8075", ["HV"] = "2E41", ["HS"] = "0", ["DD"] = bBase ? "B0003" : "B0000",
                ["NP"] = "100", ["CK"] = "0",
            };
        }

        public void Serve(Stream stream)
        {
            StringBuilder sLine = new StringBuilder();
            int nByte;
            while ((nByte = stream.ReadByte()) >= 0)
            {
                string sReply = null;
                if (nByte == '\r')
                {
                    sReply = Command(sLine.ToString());
                    sLine.Clear();
                }
                else if (nByte != '\n')
                {
                    sLine.Append((char)nByte);
                    if (sLine.ToString() == "+++")
                    {
                        sReply = "OK";
                        sLine.Clear();
                    }
                }
                if (sReply != null)
                {
                    byte[] reply = Encoding.ASCII.GetBytes(sReply + "\r");
                    stream.Write(reply, 0, reply.Length);
                }
            }
        }

        public string Command(string sLine)
        {
            if (sLine.Length < 4 || !sLine.StartsWith("AT", StringComparison.OrdinalIgnoreCase))
                return "ERROR";
            string sID = sLine.Substring(2, 2).ToUpperInvariant();
            string sValue = sLine.Substring(4).Trim();
            if (sID == "WR" || sID == "CN")
                return "OK";
            lock (Values)
            {
                if (!Values.ContainsKey(sID))
                    return "ERROR";
                if (sValue.Length == 0)
                    return Values[sID];
                Values[sID] = sValue;
            }
            Console.WriteLine("{0}: {1} = {2}", m_sName, sID, sValue);
            return "OK";
        }
    }

    /// <summary>A bare radio on TCP 14001, for socat to link to a serial port.</summary>
    public sealed class SerialRadio : Role
    {
        public readonly AtRadio Radio;

        public SerialRadio(IPAddress address)
        {
            Radio = new AtRadio("radio " + address, RadioKind.XBee, false, new byte[] { 0x40, 0xB0, address.GetAddressBytes()[2], address.GetAddressBytes()[3] });
            Own(new TcpServer(address, 14001, Radio.Serve));
        }
    }
}
