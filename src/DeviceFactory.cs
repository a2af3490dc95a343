/*
 * Creates a Digi device from text settings, parsing the IP address first; any failure shows a
 * message box and yields null, which callers must check.
 */
using System.Net;
using System.Windows.Forms;

namespace LorriRel
{
    public static class DeviceFactory
    {
        public static IDevice GetDigiDevice(DigiDeviceType deviceType, string type, string ip, string version, string mac, string subnet, string gateway, bool local)
        {
            try
            {
                return new Digi(deviceType, type, IPAddress.Parse(ip), version, mac, subnet, gateway, local);
            }
            catch
            {
                MessageBox.Show("Invalid IP Address, please try again");
                return null;
            }
        }
    }
}
