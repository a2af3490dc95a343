namespace LorriRel
{
    /// <summary>
    /// Number formatting helpers for the status bar.
    /// </summary>
    public static class TypeConverters
    {
        /// <summary>
        /// Two upper-case hex digits: 10 gives "0A".
        /// </summary>
        public static string DecToHex(byte nValue)
        {
            return nValue.ToString("X2");
        }
    }
}
