using System.Configuration;
using System.Drawing;

namespace LorriRel.Properties
{
    /// <summary>
    /// The user's settings, kept between runs.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting, DefaultSettingValue("0, 0")]
        public Point WindowLocation
        {
            get { return (Point)this["WindowLocation"]; }
            set { this["WindowLocation"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("0, 0")]
        public Size WindowSize
        {
            get { return (Size)this["WindowSize"]; }
            set { this["WindowSize"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool WindowMaximized
        {
            get { return (bool)this["WindowMaximized"]; }
            set { this["WindowMaximized"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("1")]
        public byte CommPort
        {
            get { return (byte)this["CommPort"]; }
            set { this["CommPort"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("1")]
        public ushort WDSRNSBayNumber
        {
            get { return (ushort)this["WDSRNSBayNumber"]; }
            set { this["WDSRNSBayNumber"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("1")]
        public ushort SYTERIABaseBayNumber
        {
            get { return (ushort)this["SYTERIABaseBayNumber"]; }
            set { this["SYTERIABaseBayNumber"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("1000")]
        public ushort Timeout
        {
            get { return (ushort)this["Timeout"]; }
            set { this["Timeout"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("0.0.0.0")]
        public string IpAddress
        {
            get { return (string)this["IpAddress"]; }
            set { this["IpAddress"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("255.255.255.0")]
        public string SubnetMask
        {
            get { return (string)this["SubnetMask"]; }
            set { this["SubnetMask"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("00:00:00:00:00:00")]
        public string MacAddress
        {
            get { return (string)this["MacAddress"]; }
            set { this["MacAddress"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("No NIC Selected")]
        public string SelectedNICIpAddress
        {
            get { return (string)this["SelectedNICIpAddress"]; }
            set { this["SelectedNICIpAddress"] = value; }
        }
    }
}
