using System;
using System.Net;

namespace LorriRel.Shared
{
    /// <summary>
    /// Helper utility used to parse ip addresses and mac addresses
    /// </summary>
    internal static class NetParser
    {
        // the characters we allow as separators. '-' is the Windows style, ':' is the Unix
        private static readonly char[] m_arrMacSep = { '-', ':' };
        private static readonly char[] m_arrIpSep = { '.' };
        /// <summary>
        /// Entries are compared case-insensitively in IsProtectedMac after '-' has been turned into
        /// ':'. An entry written with '-' would therefore never match.
        /// </summary>
        private static string[] m_arrProtectedMacs = 
        {
            SYTERIADemo.MacAddress
        };

        /// <summary>
        /// Parse a mac address into it's numeric components.
        ///     [XX-XX-XX-XX-XX] or [XX:XX:XX:XX:XX]
        /// </summary>
        public static bool ParseMacAddress(string sMac, byte[] arrMac)
        {
            // Parse into a local array first so that arrMac is only written once all six parts
            // convert. A failed parse leaves the caller's bytes unchanged.
            byte[] arrNumbers;
            try
            {
                // A null sMac throws here and is caught, so the method returns false.
                sMac = sMac.Trim();
                // Both separators can appear in one string, so "01-02:03-04:05-06" is accepted.
                // The length check rejects empty parts and too many or too few groups.
                string[] arrElements = sMac.Split(m_arrMacSep);    // split into elements
                
                // we must have 6 elements
                if (arrElements.Length != 6)
                { return false; }

                // convert the string numbers
                arrNumbers = new byte[6];
                // Convert.ToByte with base 16 throws on non-hex text or on values above FF, and
                // the catch turns either case into false.
                for (int n = 0; n < 6; n++)
                { arrNumbers[n] = Convert.ToByte(arrElements[n].Trim(), 16); }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }

            // store it away in the input array
            for (int n = 0; n < 6; n++)
            { arrMac[n] = arrNumbers[n]; }

            return true;
        }

        /// <summary>
        /// Parse a IP address into it's numeric components.
        /// </summary>
        public static bool ParseIpAddress(string sIp, byte[] arrIp)
        {
            byte[] arrNumbers;
            try
            {
                sIp = sIp.Trim();
                string[] arrElements = sIp.Split(m_arrIpSep);    // split into elements

                // we must have 4 elements
                if (arrElements.Length != 4)
                { return false; }

                // convert the string numbers
                arrNumbers = new byte[4];
                for (int n = 0; n < 4; n++)
                {
                    // This returns false for an empty part, as in "1..2.3". The Trim on the next
                    // line still lets a part that is only spaces reach Convert, which throws on it
                    // and returns false.
                    if (arrElements[n].Length < 1)
                    { return false; }
                    // Base 10 rejects values above 255 by throwing, and this also yields false.
                    arrNumbers[n] = Convert.ToByte(arrElements[n].Trim(), 10);
                }
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }

            // store it away in the input array
            for (int n = 0; n < 4; n++)
            { arrIp[n] = arrNumbers[n]; }

            return true;
        }

        /// <summary>
        /// Test function for the parse routines. You can call it for 
        /// testing in the debugging libraries.
        /// </summary>
        public static void TestParseIpHelper(string sIp)
        {
            byte[] arr = new byte[4];
            bool bOk = ParseIpAddress(sIp, arr);

            Console.Write("Parse(" + sIp + ") -> ");
            if (bOk)
            { Console.WriteLine("Success! ({0:X2},{1:X2},{2:X2},{3:X2})",
                                arr[0], arr[1], arr[2], arr[3]); }
            else
            { Console.WriteLine("Failed..."); }
        }

        /// <summary>
        /// Test function for the parse routines. You can call it for 
        /// testing in the debugging libraries.
        /// </summary>
        public static void TestParseMacHelper(string sMac)
        {
            byte[] arr = new byte[6];
            bool bOk = ParseMacAddress(sMac, arr);

            Console.Write("Parse(" + sMac + ") -> ");
            if (bOk)
            {
                Console.WriteLine("Success! ({0:X2},{1:X2},{2:X2},{3:X2},{4:X2},{5:X2})",
                                  arr[0], arr[1], arr[2], arr[3], arr[4], arr[5]);
            }
            else
            { Console.WriteLine("Failed..."); }
        }

        /// <summary>
        /// Validate that the net mask's in the 'legal' form. I.e. they are masks that
        /// only have bits set in the high order. e.g. FFFFFF00 is valid, but FFFF00FF
        /// is not.
        /// </summary>
        public static bool IsSubnetMaskValid(string sNetMask)
        {
            byte[] arrIp = new byte[4];
            if (!ParseIpAddress(sNetMask, arrIp))
            { return false; }           // bad format

            // it's a valid mask if it equals the negation of its lowest set bit
            uint u = (uint)(arrIp[0] << 24 | arrIp[1] << 16 | arrIp[2] << 8 | arrIp[3]);
            return -((int)u & -(int)u) == (int)u;
        }

        /// <summary>
        /// Test function for the mask validation routine. You can call it for 
        /// testing in the debugging libraries.
        /// </summary>
        public static void TestNetMaskValidation(string sNetMask)
        {
            Console.Write("Validate(" + sNetMask + ") -> ");
            if (IsSubnetMaskValid(sNetMask))
            { Console.WriteLine("Success!"); }
            else
            { Console.WriteLine("Failed..."); }
        }

        /// <summary>
        /// Test if this is a protected mac. This protects certain special mac
        /// addresses from being set.
        /// </summary>
        public static bool IsProtectedMac(string sMacAddress)
        {
            // Spaces are trimmed only after replacing, and a null sMacAddress throws here because
            // this method has no catch.
            string sSearch = sMacAddress.Replace('-', ':').Trim();
            for (int i = 0; i < m_arrProtectedMacs.Length; i++)
            {
                if (String.Compare(sSearch, m_arrProtectedMacs[i], true) == 0)
                { return true; }
            }
            return false;
        }

        /// <summary>
        /// Return a string containing the list of network adpater addresses
        /// </summary>
        public static string GetLocalAddresses()
        {
            try
            {
                string sResult;
                // This resolves the host name through Dns, so the list can include IPv6 as well as
                // IPv4 entries.
                IPHostEntry hostInfo = Dns.GetHostEntry(Dns.GetHostName());

                if (hostInfo.AddressList.Length == 0)
                { sResult = "(none)"; }
                else
                {
                    sResult = "(";
                    foreach (IPAddress ipAddress in hostInfo.AddressList)
                    {
                        // The length is still 1 only before the first address, so this puts a
                        // comma between entries but not before the first.
                        if (sResult.Length > 1)
                        { sResult += ", "; }
                        sResult += ipAddress.ToString();
                    }
                    sResult += ")";
                }
                return sResult;
            }
            catch (Exception ex)
            {
                // Errors are returned as text to display instead of being thrown to the caller.
                return "Error retrieving network adapter list. " + ex.ToString();
            }
        }
    }
}
