/*
 * Holds the settings reported for one Ethernet device and turns its raw type code into display
 * strings. The constructors parse the address, mask and gateway strings with IPAddress.Parse,
 * which throws on null or malformed text, and the properties then read and write those fields.
 * DeviceTypeDescription and Description both map the stored type code through fixed tables. In
 * Description, checks on the MAC and IP address take precedence over that table.
 */
using System.Net;

namespace LorriRel
{
    class EthernetDevice
    {
        private string m_sVersion;
        private string m_sMacAddress;
        private string m_sDeviceType;
        private DigiDeviceType m_DigiDeviceType;

        private IPAddress m_IpAddress;
        private IPAddress m_SubnetMask;
        private IPAddress m_Gateway;
        private bool m_bIsLocal;
        private string m_sDescription;
        private DigiModule m_chipset;

        /// <summary>
        /// Both constructors set DeviceType to SIEM3 whatever sType holds, and neither sets
        /// Chipset, which keeps its default until assigned. This one leaves the device marked
        /// non-local.
        /// </summary>
        public EthernetDevice(string sFwRev, string sMac, string sType, string sAddress, string sSubnetMask, string sGateway)
        {
            m_sVersion = sFwRev;
            m_sMacAddress = sMac;
            m_sDeviceType = sType;
            m_DigiDeviceType = DigiDeviceType.SIEM3;
            m_IpAddress = IPAddress.Parse(sAddress);
            m_SubnetMask = IPAddress.Parse(sSubnetMask);
            m_Gateway = IPAddress.Parse(sGateway);
            m_bIsLocal = false;
        }

        public EthernetDevice(string sFwRev, string sMac, string sType, string sAddress, string sSubnetMask, string sGateway, bool bIsLocal)
        {
            m_sVersion = sFwRev;
            m_sMacAddress = sMac;
            m_sDeviceType = sType;
            m_DigiDeviceType = DigiDeviceType.SIEM3;
            m_IpAddress = IPAddress.Parse(sAddress);
            m_SubnetMask = IPAddress.Parse(sSubnetMask);
            m_Gateway = IPAddress.Parse(sGateway);
            m_bIsLocal = bIsLocal;
        }

        public string Version
        {
            get { return m_sVersion; }
            set { m_sVersion = value; }
        }

        public string MACAddress
        {
            get { return m_sMacAddress; }
            set { m_sMacAddress = value; }
        }

        /// <summary>
        /// The getter maps the stored code, but the setter stores its value raw, so a value read
        /// back can differ from the one written. Setting "X2" reads back as "WM-E-02", while
        /// setting "WM-E-02" reads back as "Unknown Device".
        /// </summary>
        public string DeviceTypeDescription
        {
            get
            {
                switch (m_sDeviceType)
                {
                    case "X1":
                        return "WM-E-01";
                    case "X2":
                        return "WM-E-02";
                    case "X3":
                        return "WM-E-03";
                    case "X4":
                        return "WM-E-04";
                    case "X5":
                        return "WM-E-05";
                    case "X2D":
                        return "WM-E-X2D";
                    case "TS4 W RJ":
                        return "WM-E-TSW";
                    case "SI-EN3":
                        return "SI-EN3";
                    case "SI-EM3":
                        return "SI-EM3";
                    case "SI-EP3":
                        return "SI-EP3";
                    default:
                        return "Unknown Device";
                }
            }
            set
            {
                m_sDeviceType = value;
            }
        }

        public DigiDeviceType DeviceType
        {
            get { return m_DigiDeviceType; }
            set { m_DigiDeviceType = value; }
        }

        public IPAddress IPAddress
        {
            get { return m_IpAddress; }
            set { m_IpAddress = value; }
        }

        public IPAddress SubnetMask
        {
            get { return m_SubnetMask; }
            set { m_SubnetMask = value; }
        }

        public IPAddress Gateway
        {
            get { return m_Gateway; }
            set { m_Gateway = value; }
        }

        public string Description
        {
            get
            {
                // Checks run in order: the development record's MAC, the demo record's MAC, the
                // demo IP address, then the type code. The first match wins.
                if (m_sMacAddress == SYTERIADevelopment.MacAddress)
                {
                    return (SYTERIADevelopment.Description);
                }

                if (m_sMacAddress == SYTERIADemo.MacAddress)
                {
                    return (SYTERIADemo.Description);
                }

                if (m_IpAddress.ToString() == SYTERIADemo.IpAddress)
                {
                    return ("SYTERIA Test Modem");
                }

                switch (m_sDeviceType)
                {
                    case "X1":
                    case "X2":
                    case "X3":
                    case "X4":
                    case "X5":
                    case "X2D":
                    case "TS4 W RJ":
                        return ("SYTERIA Ethernet Modem");
                    case "SI-EN3":
                        return ("EtherNet/IP Option Card");
                    case "SI-EM3":
                        return ("Modbus TCP Option Card");
                    case "SI-EP3":
                        return ("ProfiNet Option Card");
                    default:
                        // A stored description is returned only when the type code matches none of
                        // the cases above.
                        if (m_sDescription != null)
                        {
                            return (m_sDescription);
                        }
                        else
                        {
                            return ("Unknown Type");
                        }
                }
            }
            set
            {
                // For known type codes, or when a MAC or IP check matches first, the stored text
                // is never returned, so this setter has no visible effect there.
                m_sDescription = value;
            }
        }

        /// <summary>
        /// Exposes the flag as "Yes" or "No" text rather than as a bool.
        /// </summary>
        public string IsLocal
        {
            get
            {
                if (m_bIsLocal)
                {
                    return "Yes";
                }
                else
                {
                    return "No";
                }
            }
            set
            {
                // The match ignores case, so "yes" or "YES" sets true. Any other text, including
                // null, sets false.
                m_bIsLocal = (string.Compare(value, "Yes", true) == 0);
            }
        }

        public DigiModule Chipset
        {
            get { return m_chipset; }
            set { m_chipset = value; }
        }

        /// <summary>
        /// Forwards in both directions, so ModemType = ModemType on an "X1" device stores "WM-E-01"
        /// as the code, which then reads back as "Unknown Device".
        /// </summary>
        public string ModemType
        {
            get { return DeviceTypeDescription; }
            set { DeviceTypeDescription = value; }
        }

        /// <summary>
        /// True only when the MAC equals the demo record's MAC. Unlike Description, it does not
        /// check the IP address.
        /// </summary>
        private bool m_IsLocked()
        {
            if (m_sMacAddress == SYTERIADemo.MacAddress)
            {
                return true;
            }
            return false;
        }
    }
}
