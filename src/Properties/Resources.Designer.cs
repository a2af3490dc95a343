using System.Drawing;
using System.Globalization;
using System.Resources;

namespace LorriRel.Properties
{
    /// <summary>
    /// Typed access to the images in Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("LorriRel.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static Bitmap search_32
        {
            get { return (Bitmap)ResourceManager.GetObject("search_32", Culture); }
        }

        internal static Bitmap search_48
        {
            get { return (Bitmap)ResourceManager.GetObject("search_48", Culture); }
        }

        internal static Bitmap EthernetConfig_32
        {
            get { return (Bitmap)ResourceManager.GetObject("EthernetConfig_32", Culture); }
        }

        internal static Bitmap EthernetConfig_48
        {
            get { return (Bitmap)ResourceManager.GetObject("EthernetConfig_48", Culture); }
        }

        internal static Bitmap SerialConfig_32
        {
            get { return (Bitmap)ResourceManager.GetObject("SerialConfig_32", Culture); }
        }

        internal static Bitmap SerialConfig_48
        {
            get { return (Bitmap)ResourceManager.GetObject("SerialConfig_48", Culture); }
        }

        internal static Bitmap irkick_16a
        {
            get { return (Bitmap)ResourceManager.GetObject("irkick_16a", Culture); }
        }

        internal static Bitmap loopback_48
        {
            get { return (Bitmap)ResourceManager.GetObject("loopback_48", Culture); }
        }

        internal static Bitmap server_16
        {
            get { return (Bitmap)ResourceManager.GetObject("server_16", Culture); }
        }

        internal static Bitmap server_48
        {
            get { return (Bitmap)ResourceManager.GetObject("server_48", Culture); }
        }

        internal static Bitmap network_48
        {
            get { return (Bitmap)ResourceManager.GetObject("network_48", Culture); }
        }

        internal static Bitmap lock_16
        {
            get { return (Bitmap)ResourceManager.GetObject("lock_16", Culture); }
        }
    }
}
