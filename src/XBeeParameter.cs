/*
 * Holds one setting as text: its command code, display name, current value and default, plus a
 * flag saying whether set comparisons should include it. IsEqualTo compares two settings field by
 * field, and the Command getter substitutes "unknown" for a missing code.
 */
namespace LorriRel
{
    public class XBeeParameter
    {
        private string m_sCommand;
        private string m_sValue;
        private string m_sDefault;
        /// <summary>
        /// Name starts as "" while command, value and default start as null when the parameterless
        /// constructor is used.
        /// </summary>
        private string m_sName = "";
        private bool m_bAllowCompare = true;

        public XBeeParameter() { }
        public XBeeParameter(string sCommand, string sName, string sValue, string sDefault)
        {
            m_sCommand = sCommand;
            m_sName = sName;
            m_sValue = sValue;
            m_sDefault = sDefault;
            m_bAllowCompare = true;
        }

        public XBeeParameter(string sCommand, string sName, string sValue, string sDefault, bool bAllowCompare)
        {
            m_sCommand = sCommand;
            m_sName = sName;
            m_sValue = sValue;
            m_sDefault = sDefault;
            m_bAllowCompare = bAllowCompare;
        }

        public string Command
        {
            get
            {
                if (m_sCommand == null)
                {
                    // The getter stores the substitute, so once read a missing command stays
                    // "unknown", and two parameters without commands compare as equal.
                    m_sCommand = "unknown";
                }
                return m_sCommand;
            }
            set
            {
                m_sCommand = value;
            }
        }

        public string Name
        {
            get { return m_sName; }
            set { m_sName = value; }
        }

        public string Value
        {
            get { return m_sValue; }
            set { m_sValue = value; }
        }

        public string Default
        {
            get { return m_sDefault; }
            set { m_sDefault = value; }
        }

        public bool AllowCompare
        {
            get { return m_bAllowCompare; }
            set { m_bAllowCompare = value; }
        }

        /// <summary>
        /// All four text fields must match using case-sensitive string equality; AllowCompare is
        /// not compared, and the checks do not stop at the first difference.
        /// </summary>
        public bool IsEqualTo(XBeeParameter pCompare)
        {
            bool bStatus = true;

            if (Command != pCompare.Command)
            {
                bStatus = false;
            }

            if (Name != pCompare.Name)
            {
                bStatus = false;
            }

            if (m_sValue != pCompare.Value)
            {
                bStatus = false;
            }

            if (m_sDefault != pCompare.Default)
            {
                bStatus = false;
            }

            return bStatus;
        }
    }
}
