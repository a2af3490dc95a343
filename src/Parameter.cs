/*
 * Holds one named setting as strings: an ID, a current value and a default, plus an AllowCompare
 * flag. Only Value can change after construction, because the other setters are private and used
 * only by the constructor. IsEqualTo compares three of the fields with ordinal string equality.
 */
using System;

namespace LorriRel
{
    public class Parameter
    {
        private String m_sID;
        private String m_sValue;
        private String m_sDefault;
        private bool m_bAllowCompare;

        public Parameter(String sID, String sValue, String sDefaultValue, bool bAllowCompare)
        {
            this.ID = sID;
            this.Value = sValue;
            
            this.Default = sDefaultValue;
            this.AllowCompare = bAllowCompare;
        }

        public String ID
        {
            get { return m_sID; }
            private set { m_sID = value; }
        }

        public String Value
        {
            get { return m_sValue; }
            set {
                if (m_sValue != value)
                {
                    m_sValue = value;
                }
            }
        }

        public String Default
        {
            get { return m_sDefault; }
            private set { m_sDefault = value; }
        }

        public bool AllowCompare
        {
            get { return m_bAllowCompare; }
            private set { m_bAllowCompare = value; }
        }

        //Deep compare
        public bool IsEqualTo(Parameter pCompare)
        {
            // AllowCompare takes no part in the comparison, so two parameters that differ only in
            // that flag are equal. A null string matches only null, and a null pCompare throws.
            bool bResult = true;
            if (m_sID != pCompare.ID) { bResult = false; }
            if (m_sValue != pCompare.Value) { bResult = false; }
            if (m_sDefault != pCompare.Default) { bResult = false; }
            return bResult;
        }
    }
}
