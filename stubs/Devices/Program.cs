// Stand-in devices: the console program that starts the roles.
using System;
using System.Collections.Generic;
using System.Net;

namespace Devices
{
    /// <summary>
    /// Devices ROLE=ADDRESS ... plays the hardware, each role on its own address:
    ///   xbee, xtend  Digi X2D gateway with that radio (UDP 2362, HTTP 80, radio on TCP 14001)
    ///   tsw          TS4 W RJ unit (UDP 2362)
    ///   modem        Ethernet modem with Modbus drives 1-3 on TCP 14001 (UDP 30718)
    ///   echo         Ethernet modem with a loop-back plug on TCP 14001 (UDP 30718)
    ///   card         network option card (UDP 6160)
    ///   radio        bare XBee radio on TCP 14001, for socat to link to a COM port
    /// Typing "mute N" makes drive N stop (or start again) answering.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            List<Role> roles = new List<Role>();
            ModbusDrives drives = null;
            foreach (string arg in args)
            {
                string[] parts = arg.Split('=');
                IPAddress address = IPAddress.Parse(parts[1]);
                switch (parts[0])
                {
                    case "xbee": roles.Add(new DigiGateway(address, DigiModel.XBee)); break;
                    case "xtend": roles.Add(new DigiGateway(address, DigiModel.XTend)); break;
                    case "tsw": roles.Add(new DigiGateway(address, DigiModel.Tsw)); break;
                    case "modem":
                        EthernetModem modem = new EthernetModem(address, false);
                        drives = modem.Drives;
                        roles.Add(modem);
                        break;
                    case "echo": roles.Add(new EthernetModem(address, true)); break;
                    case "card": roles.Add(new OptionCard(address)); break;
                    case "radio": roles.Add(new SerialRadio(address)); break;
                    default:
                        Console.Error.WriteLine("unknown role " + parts[0]);
                        return 2;
                }
                Console.WriteLine("{0} at {1}", parts[0], address);
            }

            string sLine;
            while ((sLine = Console.ReadLine()) != null)
            {
                string[] words = sLine.Split(' ');
                if (words.Length == 2 && words[0] == "mute" && drives != null && drives.Slaves.TryGetValue(byte.Parse(words[1]), out Drive drive))
                {
                    drive.Silent = !drive.Silent;
                    Console.WriteLine("drive {0} {1}", words[1], drive.Silent ? "silent" : "answering");
                }
            }
            // Without a console to read, run until killed
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            return 0;
        }
    }
}
