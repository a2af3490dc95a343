// Stand-in for WMI (System.Management), which Mono ships but cannot query. It holds only the
// members the program calls. Win32_PnPEntity lists one entry per serial link named COM<n> in the
// working folder (on Linux the file that the program's serial port opens), captioned
// "<link target> (COM<n>)"; a link to a pseudo-terminal names no manufacturer. A WHERE <property>
// LIKE '<pattern>' clause filters the entries.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Management
{
    public enum ImpersonationLevel { Impersonate }

    public enum AuthenticationLevel { Default }

    public class ConnectionOptions
    {
        public ImpersonationLevel Impersonation { get; set; }
        public AuthenticationLevel Authentication { get; set; }
        public bool EnablePrivileges { get; set; }
    }

    public class ManagementPath
    {
        public string Path { get; set; }
    }

    public class ManagementScope
    {
        public ManagementPath Path { get; set; }
        public ConnectionOptions Options { get; set; }

        /// <summary>Only the local machine's namespace can be reached.</summary>
        public void Connect()
        {
            if (!Path.Path.EndsWith(@"\root\CIMV2", StringComparison.OrdinalIgnoreCase))
                throw new ManagementException("Invalid namespace");
        }
    }

    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message) { }
    }

    public class ObjectQuery
    {
        public ObjectQuery(string queryString) { QueryString = queryString; }
        public string QueryString { get; }
    }

    public class PropertyData
    {
        internal PropertyData(object value) { Value = value; }
        public object Value { get; }
    }

    public class PropertyDataCollection
    {
        private readonly Dictionary<string, PropertyData> m_Properties = new Dictionary<string, PropertyData>(StringComparer.OrdinalIgnoreCase);

        internal void Add(string name, object value) { m_Properties[name] = new PropertyData(value); }

        public PropertyData this[string propertyName]
        {
            get
            {
                if (!m_Properties.TryGetValue(propertyName, out PropertyData data))
                    throw new ManagementException("Not found");
                return data;
            }
        }
    }

    /// <summary>Dispose has nothing to release: the entries hold only their properties.</summary>
    public class ManagementObject : IDisposable
    {
        public PropertyDataCollection Properties { get; } = new PropertyDataCollection();

        public void Dispose() { }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> m_Objects;

        internal ManagementObjectCollection(List<ManagementObject> objects) { m_Objects = objects; }

        public int Count => m_Objects.Count;

        public IEnumerator GetEnumerator() { return m_Objects.GetEnumerator(); }

        public void Dispose() { }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly ObjectQuery m_Query;

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query) { m_Query = query; }

        public ManagementObjectCollection Get()
        {
            Match m = Regex.Match(m_Query.QueryString, @"^\s*SELECT\s+\*\s+FROM\s+(\w+)(?:\s+WHERE\s+(\w+)\s+LIKE\s+'(.*)')?\s*$", RegexOptions.IgnoreCase);
            if (!m.Success)
                throw new ManagementException("Invalid query");

            List<ManagementObject> found = new List<ManagementObject>();
            if (string.Compare(m.Groups[1].Value, "Win32_PnPEntity", true) == 0)
                found.AddRange(SerialLinks());

            if (m.Groups[2].Success)
            {
                // LIKE: % is any run of characters and _ any one character
                Regex like = new Regex("^" + Regex.Escape(m.Groups[3].Value).Replace("%", ".*").Replace("_", ".") + "$", RegexOptions.IgnoreCase);
                found = found.Where(o => like.IsMatch(o.Properties[m.Groups[2].Value].Value.ToString())).ToList();
            }
            return new ManagementObjectCollection(found);
        }

        public void Dispose() { }

        private static IEnumerable<ManagementObject> SerialLinks()
        {
            foreach (string path in Directory.GetFiles(Environment.CurrentDirectory, "COM*"))
            {
                string name = Path.GetFileName(path);
                if (!Regex.IsMatch(name, @"^COM\d+$"))
                    continue;

                string target = LinkTarget(path) ?? path;
                ManagementObject port = new ManagementObject();
                port.Properties.Add("Caption", string.Format("{0} ({1})", target, name));
                port.Properties.Add("Description", target);
                // A pseudo-terminal is a virtual port: like many of those it names no manufacturer
                port.Properties.Add("Manufacturer", target.StartsWith("/dev/pts/") ? null : "Serial link");
                yield return port;
            }
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int readlink(string path, byte[] buffer, int size);

        private static string LinkTarget(string path)
        {
            byte[] buffer = new byte[1024];
            int n = readlink(path, buffer, buffer.Length);
            return n > 0 ? Encoding.UTF8.GetString(buffer, 0, n) : null;
        }
    }
}
