/*
 * Lists the machine's serial ports by querying WMI for Plug and Play devices whose caption
 * contains "(COM", wrapping each result in a ComEntity and sorting by port number.
 * GetAvailablePorts opens a connection through GetConnectedScope and builds a fresh list on every
 * read. AvailableComPorts keeps one shared static list that is refilled in place. The static
 * sequences at the end supply fixed choice lists for serial settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace LorriRel
{
    public static class COMPortManager
    {
        /// <summary>
        /// Returns null instead of throwing when the connection fails; the exception is only
        /// written to the console.
        /// </summary>
        private static ManagementScope GetConnectedScope()
        {
            ManagementScope scope = null;
            try
            {
                var conScope = new ManagementScope
                {
                    Path = new ManagementPath
                    {
                        Path = @"\\" + Environment.MachineName + @"\root\CIMV2"
                    },

                    Options = new ConnectionOptions()
                    {
                        Impersonation = ImpersonationLevel.Impersonate,
                        Authentication = AuthenticationLevel.Default,
                        EnablePrivileges = true
                    }
                };
                conScope.Connect();
                scope = conScope;
            }
            catch (Exception e)
            {
                Console.WriteLine("<<<<    Management scope Exception: '{0}'    >>>>\n", e);
            }
            return scope;
        }

        public static List<ComEntity> GetAvailablePorts
        {
            get
            {
                var comPortEntities = new List<ComEntity>();

                // LIKE '%(COM%)%' keeps devices whose caption holds "(COM" followed later by ")",
                // such as "USB Serial Port (COM3)".
                var query = new ObjectQuery("SELECT * FROM Win32_PnPEntity WHERE Caption LIKE '%(COM%)%'");
                using (var searcher = new ManagementObjectSearcher(GetConnectedScope(), query))
                using (var comPorts = searcher.Get())
                {
                    foreach (ManagementObject comPort in comPorts)
                    {
                        // Each ManagementObject is disposed once ComEntity has copied its
                        // properties out.
                        using (comPort)
                        {
                            comPortEntities.Add(new ComEntity(comPort));
                        }
                    }
                }

                // Uses ComEntity.CompareTo, so ports sort numerically and COM2 comes before COM10.
                comPortEntities.Sort();
                return comPortEntities;
            }
        }

        private static readonly List<ComEntity> _comPorts = new List<ComEntity>();
        /// <summary>
        /// Both branches query again, so every read reflects the current ports; the same list
        /// instance is returned each time, so a caller holding it sees later refreshes.
        /// </summary>
        public static List<ComEntity> AvailableComPorts
        {
            get
            {
                if (_comPorts.Count == 0)
                {
                    _comPorts.AddRange(GetAvailablePorts);
                }
                else
                {
                    RefreshComPorts();
                }

                return _comPorts;
            }
        }

        private static void RefreshComPorts()
        {
            // Queries before clearing, so the shared list keeps its old contents if the query
            // throws.
            var comPorts = GetAvailablePorts;
            _comPorts.Clear();
            _comPorts.AddRange(comPorts);
        }

        /// <summary>
        /// Yields "01" through "1F", the numbers 1 to 31 as two-digit uppercase hex.
        /// </summary>
        public static readonly IEnumerable<string> SlaveAddresses = Enumerable.Range(1, 31).Select(x => x.ToString("X2"));
        /// <summary>
        /// Odd numbers from 1 to 5, so 1, 3 and 5.
        /// </summary>
        public static readonly IEnumerable<int> Retries = Enumerable.Range(1, 5).Where(x => x % 2 == 1);
        public static readonly IEnumerable<int> BaudRates = new List<int>() { 1200, 2400, 4800, 9600, 19200, 38400, 57600, 76800, 115200 };
        public static readonly IEnumerable<string> Parities = new List<string>() { "None", "Even", "Odd" };
        public static readonly IEnumerable<int> Timeouts = new List<int>() { 250, 500, 1000, 2000, 5000, 10000 };
    }
}
