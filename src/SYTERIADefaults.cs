/*
 * Supplies fixed setting strings as read-only static properties, each returning a private
 * constant. Default, SYTERIABase and SYTERIARemote expose the same property names, network fields
 * plus XBee entries, so a caller can treat any of them as a profile and read each field by the
 * same name. They share the IP, subnet, gateway and MAC texts and differ in the XBee values.
 * SYTERIADemo and SYTERIADevelopment hold only a description, an IP and a MAC, and the demo class
 * adds two host names. All values are text, so callers do any parsing.
 */
namespace LorriRel
{
    /// <summary>
    /// Compared with the two device profiles, this class has a different network ID and a
    /// single-space node identifier and key.
    /// </summary>
    public static class Default
    {
        /// <summary>
        /// The IP, subnet, gateway and MAC constants are repeated unchanged in Default, SYTERIABase
        /// and SYTERIARemote; a change to one copy does not reach the others.
        /// </summary>
        private const string m_sIpAddress = "0.0.0.0";
        private const string m_sSubNet = "255.255.255.0";
        private const string m_sGateway = "192.168.1.1";
        private const string m_sMacAddress = "00:00:00:00:00:00";
        /// <summary>
        /// Hex-style text kept as written; no class here converts it to a number.
        /// </summary>
        private const string m_sXBee_ID_NetworkID = "7FFF";
        private const string m_sXBee_DH_DestinationAddressHi = "0";
        private const string m_sXBee_DL_DestinationAddressLo = "FFFF";
        /// <summary>
        /// A single space, not an empty string, so a test for empty text does not treat it as
        /// unset.
        /// </summary>
        private const string m_sXBee_NI_NodeIdentifier = " ";
        private const string m_sXBee_KY_AESEncryptionKey = " ";
        private const string m_sXBee_D6_DIO6_RTS = "0";
        private const string m_sXBee_D7_DIO7_CTS = "1";
        private const string m_sXBee_PR_PullUp_DownResistorEnable = "7FFF";
        private const string m_sXBee_DD_DeviceTypeIdentifier = "B0000";

        /// <summary>
        /// Getters only; the constants cannot be changed from outside.
        /// </summary>
        public static string IpAddress { get { return m_sIpAddress; } }
        public static string SubNet { get { return m_sSubNet; } }
        public static string Gateway { get { return m_sGateway; } }
        public static string MacAddress { get { return m_sMacAddress; } }
        public static string XBee_ID_NetworkID { get { return m_sXBee_ID_NetworkID; } }
        public static string XBee_NI_NodeIdentifier { get { return m_sXBee_NI_NodeIdentifier; } }
        public static string XBee_KY_AESEncryptionKey { get { return m_sXBee_KY_AESEncryptionKey; } }
        public static string XBee_DH_DestinationAddressHi { get { return m_sXBee_DH_DestinationAddressHi; } }
        public static string XBee_DL_DestinationAddressLo { get { return m_sXBee_DL_DestinationAddressLo; } }
        public static string XBee_D6_DIO6_RTS { get { return m_sXBee_D6_DIO6_RTS; } }
        public static string XBee_D7_DIO7_CTS { get { return m_sXBee_D7_DIO7_CTS; } }
        public static string XBee_PR_PullUp_DownResistorEnable { get { return m_sXBee_PR_PullUp_DownResistorEnable; } }
        public static string XBee_DD_DeviceTypeIdentifier { get { return m_sXBee_DD_DeviceTypeIdentifier; } }

    }

    /// <summary>
    /// Shares the network ID, destination and key with SYTERIARemote; the two differ only in the
    /// node identifier, D6, D7, PR and DD.
    /// </summary>
    public static class SYTERIABase
    {
        private const string m_sIpAddress = "0.0.0.0";
        private const string m_sSubNet = "255.255.255.0";
        private const string m_sGateway = "192.168.1.1";
        private const string m_sMacAddress = "00:00:00:00:00:00";
        private const string m_sXBee_ID_NetworkID = "2001";
        private const string m_sXBee_DH_DestinationAddressHi = "0";
        private const string m_sXBee_DL_DestinationAddressLo = "FFFF";
        private const string m_sXBee_NI_NodeIdentifier = "SYTERIA Base";
        private const string m_sXBee_KY_AESEncryptionKey = "00000000000000000000000000000000";
        private const string m_sXBee_D6_DIO6_RTS = "1";
        private const string m_sXBee_D7_DIO7_CTS = "1";
        private const string m_sXBee_PR_PullUp_DownResistorEnable = "1C1F";
        private const string m_sXBee_DD_DeviceTypeIdentifier = "B0003";

        public static string IpAddress { get { return m_sIpAddress; } }
        public static string SubNet { get { return m_sSubNet; } }
        public static string Gateway { get { return m_sGateway; } }
        public static string MacAddress { get { return m_sMacAddress; } }
        public static string XBee_ID_NetworkID { get { return m_sXBee_ID_NetworkID; } }
        public static string XBee_NI_NodeIdentifier { get { return m_sXBee_NI_NodeIdentifier; } }
        public static string XBee_KY_AESEncryptionKey { get { return m_sXBee_KY_AESEncryptionKey; } }
        public static string XBee_DH_DestinationAddressHi { get { return m_sXBee_DH_DestinationAddressHi; } }
        public static string XBee_DL_DestinationAddressLo { get { return m_sXBee_DL_DestinationAddressLo; } }
        public static string XBee_D6_DIO6_RTS { get { return m_sXBee_D6_DIO6_RTS; } }
        public static string XBee_D7_DIO7_CTS { get { return m_sXBee_D7_DIO7_CTS; } }
        public static string XBee_PR_PullUp_DownResistorEnable { get { return m_sXBee_PR_PullUp_DownResistorEnable; } }
        public static string XBee_DD_DeviceTypeIdentifier { get { return m_sXBee_DD_DeviceTypeIdentifier; } }
    }

    /// <summary>
    /// Its D6, PR and DD values equal those in Default; its D7 value does not.
    /// </summary>
    public static class SYTERIARemote
    {
        private const string m_sIpAddress = "0.0.0.0";
        private const string m_sSubNet = "255.255.255.0";
        private const string m_sGateway = "192.168.1.1";
        private const string m_sMacAddress = "00:00:00:00:00:00";
        private const string m_sXBee_ID_NetworkID = "2001";
        private const string m_sXBee_DH_DestinationAddressHi = "0";
        private const string m_sXBee_DL_DestinationAddressLo = "FFFF";
        private const string m_sXBee_NI_NodeIdentifier = "SYTERIA Remote";
        private const string m_sXBee_KY_AESEncryptionKey = "00000000000000000000000000000000";
        private const string m_sXBee_D6_DIO6_RTS = "0";
        private const string m_sXBee_D7_DIO7_CTS = "7";
        private const string m_sXBee_PR_PullUp_DownResistorEnable = "7FFF";
        private const string m_sXBee_DD_DeviceTypeIdentifier = "B0000";

        public static string IpAddress { get { return m_sIpAddress; } }
        public static string SubNet { get { return m_sSubNet; } }
        public static string Gateway { get { return m_sGateway; } }
        public static string MacAddress { get { return m_sMacAddress; } }
        public static string XBee_ID_NetworkID { get { return m_sXBee_ID_NetworkID; } }
        /// <summary>
        /// The properties are listed in a different order here than in the other two profiles, but
        /// the names and types match, so access by name is unaffected.
        /// </summary>
        public static string XBee_DH_DestinationAddressHi { get { return m_sXBee_DH_DestinationAddressHi; } }
        public static string XBee_DL_DestinationAddressLo { get { return m_sXBee_DL_DestinationAddressLo; } }
        public static string XBee_NI_NodeIdentifier { get { return m_sXBee_NI_NodeIdentifier; } }
        public static string XBee_KY_AESEncryptionKey { get { return m_sXBee_KY_AESEncryptionKey; } }
        public static string XBee_D6_DIO6_RTS { get { return m_sXBee_D6_DIO6_RTS; } }
        public static string XBee_D7_DIO7_CTS { get { return m_sXBee_D7_DIO7_CTS; } }
        public static string XBee_PR_PullUp_DownResistorEnable { get { return m_sXBee_PR_PullUp_DownResistorEnable; } }
        public static string XBee_DD_DeviceTypeIdentifier { get { return m_sXBee_DD_DeviceTypeIdentifier; } }

    }

    /// <summary>
    /// Has no subnet, gateway or XBee entries, so it cannot stand in for the profile classes above;
    /// the two Url properties return host names without a scheme.
    /// </summary>
    public static class SYTERIADemo
    {
        private const string m_sDescription = "SYTERIA Online Demo";
        private const string m_sIpAddress = "203.0.113.17";
        private const string m_sMacAddress = "00:40:9D:6E:6C:EA";
        private const string m_sUrlMain = "drivedemo.main.example";
        private const string m_sUrlAlt1 = "drivedemo.alt.example";

        public static string Description { get { return m_sDescription; } }
        public static string IpAddress { get { return m_sIpAddress; } }
        public static string MacAddress { get { return m_sMacAddress; } }
        public static string UrlMain { get { return m_sUrlMain; } }
        public static string UrlAlt1 { get { return m_sUrlAlt1; } }
    }

    /// <summary>
    /// The development modem has no fixed IP, so its address is empty.
    /// </summary>
    static class SYTERIADevelopment
    {
        /// <summary>
        /// Unlike the other classes in this file, this one is internal, and unlike SYTERIADemo it
        /// has no Url properties.
        /// </summary>
        private const string m_sDescription = "SYTERIA Development Modem";
        private const string m_sIpAddress = "";
        private const string m_sMacAddress = "00:20:4A:82:7C:F4";

        public static string Description { get { return m_sDescription; } }
        public static string IpAddress { get { return m_sIpAddress; } }
        public static string MacAddress { get { return m_sMacAddress; } }
    }
}
