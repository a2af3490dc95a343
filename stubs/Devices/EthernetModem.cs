// Stand-in devices: an Ethernet modem (types X1..X5) and a network option card.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace Devices
{
    /// <summary>
    /// UDP 30718: answers the version query (0xF6 -> 0xF7), the config read (0xF8 -> 0xF9 and its
    /// 120-byte setup record), the config write (0xFD -> 0xFB) and takes the address of an
    /// IP-SETUP whose last two MAC bytes are its own. TCP 14001 is either a Modbus network of
    /// drives or a loop-back plug that echoes what it gets.
    /// </summary>
    public sealed class EthernetModem : Role
    {
        public const int CONFIG_PORT = 30718;
        public const int SERIAL_PORT = 14001;

        public readonly byte[] Mac;
        public readonly ModbusDrives Drives;
        private readonly byte[] m_Record = new byte[120];

        public EthernetModem(IPAddress address, bool bLoopbackPlug)
        {
            Mac = MacFor(0x00, 0x20, 0x4A, address);
            address.GetAddressBytes().CopyTo(m_Record, 0);
            Own(new UdpResponder(address, CONFIG_PORT, Answer));
            if (bLoopbackPlug)
            {
                Own(new TcpServer(address, SERIAL_PORT, Echo));
            }
            else
            {
                Drives = ModbusDrives.Sample();
                Own(new TcpServer(address, SERIAL_PORT, Drives.Serve));
            }
        }

        /// <summary>The address in the setup record, which IP-SETUP and config writes change.</summary>
        public IPAddress RecordAddress
        {
            get { lock (m_Record) return new IPAddress(new[] { m_Record[0], m_Record[1], m_Record[2], m_Record[3] }); }
        }

        private byte[] Answer(byte[] request)
        {
            if (request.Length < 4 || request[0] != 0 || request[1] != 0 || request[2] != 0)
                return null;
            lock (m_Record)
            {
                switch (request[3])
                {
                    case 0xF6:
                        byte[] version = new byte[30];
                        version[3] = 0xF7;
                        version[6] = 0x0A;      // firmware 6.A
                        version[7] = 0x06;
                        version[8] = (byte)'X';
                        version[9] = (byte)'5';
                        Mac.CopyTo(version, 24);
                        return version;
                    case 0xF8:
                        byte[] config = new byte[124];
                        config[3] = 0xF9;
                        m_Record.CopyTo(config, 4);
                        return config;
                    case 0xFD:
                        if (request.Length < 124)
                            return null;
                        Array.Copy(request, 4, m_Record, 0, m_Record.Length);
                        Console.WriteLine("modem {0}: setup record written, address {1}", MacText(Mac), RecordAddress);
                        return new byte[] { 0, 0, 0, 0xFB };
                    case 0xFC:
                        if (request.Length >= 20 && Encoding.ASCII.GetString(request, 4, 8) == "IP-SETUP" && request[14] == Mac[4] && request[15] == Mac[5])
                        {
                            Array.Copy(request, 16, m_Record, 0, 4);
                            Console.WriteLine("modem {0}: IP-SETUP, new address {1}", MacText(Mac), RecordAddress);
                        }
                        return null;
                }
            }
            return null;
        }

        private static void Echo(Stream stream)
        {
            byte[] buffer = new byte[1024];
            int n;
            while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                stream.Write(buffer, 0, n);
        }
    }

    /// <summary>
    /// Answers the "Yaskawa Network Scan" text on UDP 6160 with a 246-byte record: "So", the
    /// firmware text at 18, the MAC as hex text at 89 (three bytes a pair) and the model at 212.
    /// </summary>
    public sealed class OptionCard : Role
    {
        public const int SCAN_PORT = 6160;
        public readonly byte[] Mac;

        public OptionCard(IPAddress address)
        {
            Mac = MacFor(0x00, 0x03, 0x7A, address);
            Own(new UdpResponder(address, SCAN_PORT, Answer));
        }

        private byte[] Answer(byte[] request)
        {
            if (Encoding.ASCII.GetString(request) != "Yaskawa Network Scan")
                return null;
            byte[] answer = new byte[246];
            Encoding.ASCII.GetBytes("So").CopyTo(answer, 0);
            Encoding.ASCII.GetBytes("VST800298").CopyTo(answer, 18);
            Encoding.ASCII.GetBytes(MacText(Mac)).CopyTo(answer, 89);
            Encoding.ASCII.GetBytes("EN3").CopyTo(answer, 212);
            return answer;
        }
    }
}
