/*
 * Holds an ordered list of XBeeParameter entries, each a two-letter command with name, value and
 * default, and builds it for one of three profiles. A dictionary maps each command to its list
 * position, so parameters can be read or changed by index or by command. A single cursor,
 * m_nIndex, drives both the write walk (GetFirstWriteID then GetNextWriteID) and the command walk
 * (GetFirstCommand then GetNextID), so each walk must start with its First call and the two should
 * not be interleaved. IsEqualTo checks another set against this one, and AllowBaudChange makes the
 * write walk skip the baud-rate entry.
 */
using System;
using System.IO.Ports;

namespace LorriRel
{
    public class XBeePro900HPParameterSet
    {
        public XBeePro900HPParameterSet(XBeeParameterSetTypes type)
        {
            // The set is built in a temporary instance and its fields adopted.
            XBeePro900HPParameterSet pSet;
            // Each Default variant gets the same builder as its partner; any other value gets the
            // general defaults.
            switch (type)
            {
                case XBeeParameterSetTypes.SYTERIABase:
                case XBeeParameterSetTypes.SYTERIABaseDefault:
                    // The builders only touch the new instance they create, so they can run while
                    // this instance's own fields are still unset.
                    pSet = BuildSYTERIABaseParameters();
                    break;
                case XBeeParameterSetTypes.SYTERIARemote:
                case XBeeParameterSetTypes.SYTERIARemoteDefault:
                    pSet = BuildSYTERIARemoteParameters();
                    break;
                default:
                    pSet = BuildDefaultParameters();
                    break;
            }
            // The list and dictionary are taken over by reference; the temporary instance is not
            // used afterwards.
            m_Dict = pSet.m_Dict;
            m_Set = pSet.m_Set;
            m_nIndex = pSet.m_nIndex;
            m_bAllowBaudChange = pSet.m_bAllowBaudChange;
        }

        public XBeePro900HPParameterSet()
        {
            m_Dict = new System.Collections.Generic.Dictionary<string, int>();
            m_Set = new System.Collections.Generic.List<XBeeParameter>();
            m_nIndex = 0;
            m_bAllowBaudChange = true;
        }

        /// <summary>
        /// Builds twenty entries in a fixed order: ID, SH, SL, DH, DL, NI, EE, KY, BD, NB, SB, D6,
        /// D7, PR, VR, HV, HS, DD, NP, CK. Value and default start equal; the serial number,
        /// destination address, version, series, payload size and CRC entries start empty.
        /// </summary>
        public XBeePro900HPParameterSet BuildDefaultParameters()
        {
            XBeePro900HPParameterSet pDefaultSet = new XBeePro900HPParameterSet();

            AddParameter(pDefaultSet, "ID", "Network ID", Default.XBee_ID_NetworkID, Default.XBee_ID_NetworkID, true);
            AddParameter(pDefaultSet, "SH", "Serial Number High", string.Empty, string.Empty, true);
            AddParameter(pDefaultSet, "SL", "Serial Number Low", string.Empty, string.Empty, true);
            AddParameter(pDefaultSet, "DH", "Destination Address High", string.Empty, string.Empty, true);
            AddParameter(pDefaultSet, "DL", "Destination Address Low", string.Empty, string.Empty, true);
            AddParameter(pDefaultSet, "NI", "Node Identifier", Default.XBee_NI_NodeIdentifier, Default.XBee_NI_NodeIdentifier, true);
            AddParameter(pDefaultSet, "EE", "Encryption Enable", "0", "0", true);
            AddParameter(pDefaultSet, "KY", "AES Encryption Key", Default.XBee_KY_AESEncryptionKey, Default.XBee_KY_AESEncryptionKey, true);
            // The general set uses Bd9600 here, while both other builders use Bd19200.
            AddParameter(pDefaultSet, "BD", "Baud Rate", BaudRates.Bd9600.ToString(), BaudRates.Bd9600.ToString(), true);
            // Parity and stop bits are stored as the System.IO.Ports enum names, "None" and "One".
            AddParameter(pDefaultSet, "NB", "Parity", Parity.None.ToString(), Parity.None.ToString(), true);
            AddParameter(pDefaultSet, "SB", "Stop Bits", StopBits.One.ToString(), StopBits.One.ToString(), true);
            AddParameter(pDefaultSet, "D6", "DIO6/RTS", Default.XBee_D6_DIO6_RTS, Default.XBee_D6_DIO6_RTS, true);
            AddParameter(pDefaultSet, "D7", "DIO7/CTS", Default.XBee_D7_DIO7_CTS, Default.XBee_D7_DIO7_CTS, true);
            AddParameter(pDefaultSet, "PR", "Pull-up/Down Resistor Enable", Default.XBee_PR_PullUp_DownResistorEnable, Default.XBee_PR_PullUp_DownResistorEnable, true);
            AddParameter(pDefaultSet, "VR", "FirmwareVersion", string.Empty, string.Empty, true);
            AddParameter(pDefaultSet, "HV", "Hardware Version", string.Empty, string.Empty, true);
            AddParameter(pDefaultSet, "HS", "Hardware Series", string.Empty, string.Empty, true);
            AddParameter(pDefaultSet, "DD", "Device Type Identifier", Default.XBee_DD_DeviceTypeIdentifier, Default.XBee_DD_DeviceTypeIdentifier, true);
            AddParameter(pDefaultSet, "NP", "Maximum Packet Payload Bytes", string.Empty, string.Empty, true);
            AddParameter(pDefaultSet, "CK", "Configuration CRC", string.Empty, string.Empty, true);
            return pDefaultSet;
        }

        /// <summary>
        /// Same commands and order as the general set; only the values taken from SYTERIABase and
        /// the Bd19200 baud rate differ.
        /// </summary>
        public XBeePro900HPParameterSet BuildSYTERIABaseParameters()
        {
            XBeePro900HPParameterSet pDefaultSet = new XBeePro900HPParameterSet();

            AddParameter(pDefaultSet, "ID", "Network ID", SYTERIABase.XBee_ID_NetworkID, SYTERIABase.XBee_ID_NetworkID, true);
            AddParameter(pDefaultSet, "SH", "Serial Number High", string.Empty, string.Empty, true);
            AddParameter(pDefaultSet, "SL", "Serial Number Low", string.Empty, string.Empty, true);
            AddParameter(pDefaultSet, "DH", "Destination Address High", string.Empty, string.Empty, true);
            AddParameter(pDefaultSet, "DL", "Destination Address Low", string.Empty, string.Empty, true);
            AddParameter(pDefaultSet, "NI", "Node Identifier", SYTERIABase.XBee_NI_NodeIdentifier, SYTERIABase.XBee_NI_NodeIdentifier, true);
            AddParameter(pDefaultSet, "EE", "Encryption Enable", "0", "0", true);
            AddParameter(pDefaultSet, "KY", "AES Encryption Key", SYTERIABase.XBee_KY_AESEncryptionKey, SYTERIABase.XBee_KY_AESEncryptionKey, true);
            AddParameter(pDefaultSet, "BD", "Baud Rate", BaudRates.Bd19200.ToString(), BaudRates.Bd19200.ToString(), true);
            AddParameter(pDefaultSet, "NB", "Parity", Parity.None.ToString(), Parity.None.ToString(), true);
            AddParameter(pDefaultSet, "SB", "Stop Bits", StopBits.One.ToString(), StopBits.One.ToString(), true);
            AddParameter(pDefaultSet, "D6", "DIO6/RTS", SYTERIABase.XBee_D6_DIO6_RTS, SYTERIABase.XBee_D6_DIO6_RTS, true);
            AddParameter(pDefaultSet, "D7", "DIO7/CTS", SYTERIABase.XBee_D7_DIO7_CTS, SYTERIABase.XBee_D7_DIO7_CTS, true);
            AddParameter(pDefaultSet, "PR", "Pull-up/Down Resistor Enable", SYTERIABase.XBee_PR_PullUp_DownResistorEnable, SYTERIABase.XBee_PR_PullUp_DownResistorEnable, true);
            AddParameter(pDefaultSet, "VR", "FirmwareVersion", string.Empty, string.Empty, true);
            AddParameter(pDefaultSet, "HV", "Hardware Version", string.Empty, string.Empty, true);
            AddParameter(pDefaultSet, "HS", "Hardware Series", string.Empty, string.Empty, true);
            AddParameter(pDefaultSet, "DD", "Device Type Identifier", SYTERIABase.XBee_DD_DeviceTypeIdentifier, SYTERIABase.XBee_DD_DeviceTypeIdentifier, true);
            AddParameter(pDefaultSet, "NP", "Maximum Packet Payload Bytes", string.Empty, string.Empty, true);
            AddParameter(pDefaultSet, "CK", "Configuration CRC", string.Empty, string.Empty, true);            
            return pDefaultSet;
        }

        /// <summary>
        /// Same layout again, with values from SYTERIARemote and the Bd19200 baud rate.
        /// </summary>
        public XBeePro900HPParameterSet BuildSYTERIARemoteParameters()
        {
            XBeePro900HPParameterSet pDefaultSet = new XBeePro900HPParameterSet();

            AddParameter(pDefaultSet, "ID", "Network ID", SYTERIARemote.XBee_ID_NetworkID, SYTERIARemote.XBee_ID_NetworkID, true);
            AddParameter(pDefaultSet, "SH", "Serial Number High", string.Empty, string.Empty, true);
            AddParameter(pDefaultSet, "SL", "Serial Number Low", string.Empty, string.Empty, true);
            AddParameter(pDefaultSet, "DH", "Destination Address High", string.Empty, string.Empty, true);
            AddParameter(pDefaultSet, "DL", "Destination Address Low", string.Empty, string.Empty, true);
            AddParameter(pDefaultSet, "NI", "Node Identifier", SYTERIARemote.XBee_NI_NodeIdentifier, SYTERIARemote.XBee_NI_NodeIdentifier, true);
            AddParameter(pDefaultSet, "EE", "Encryption Enable", "0", "0", true);
            AddParameter(pDefaultSet, "KY", "AES Encryption Key", SYTERIARemote.XBee_KY_AESEncryptionKey, SYTERIARemote.XBee_KY_AESEncryptionKey, true);
            AddParameter(pDefaultSet, "BD", "Baud Rate", BaudRates.Bd19200.ToString(), BaudRates.Bd19200.ToString(), true);
            AddParameter(pDefaultSet, "NB", "Parity", Parity.None.ToString(), Parity.None.ToString(), true);
            AddParameter(pDefaultSet, "SB", "Stop Bits", StopBits.One.ToString(), StopBits.One.ToString(), true);
            AddParameter(pDefaultSet, "D6", "DIO6/RTS", SYTERIARemote.XBee_D6_DIO6_RTS, SYTERIARemote.XBee_D6_DIO6_RTS, true);
            AddParameter(pDefaultSet, "D7", "DIO7/CTS", SYTERIARemote.XBee_D7_DIO7_CTS, SYTERIARemote.XBee_D7_DIO7_CTS, true);
            AddParameter(pDefaultSet, "PR", "Pull-up/Down Resistor Enable", SYTERIARemote.XBee_PR_PullUp_DownResistorEnable, SYTERIARemote.XBee_PR_PullUp_DownResistorEnable, true);
            AddParameter(pDefaultSet, "VR", "FirmwareVersion", string.Empty, string.Empty, true);
            AddParameter(pDefaultSet, "HV", "Hardware Version", string.Empty, string.Empty, true);
            AddParameter(pDefaultSet, "HS", "Hardware Series", string.Empty, string.Empty, true);
            AddParameter(pDefaultSet, "DD", "Device Type Identifier", SYTERIARemote.XBee_DD_DeviceTypeIdentifier, SYTERIARemote.XBee_DD_DeviceTypeIdentifier, true);
            AddParameter(pDefaultSet, "NP", "Maximum Packet Payload Bytes", string.Empty, string.Empty, true);
            AddParameter(pDefaultSet, "CK", "Configuration CRC", string.Empty, string.Empty, true);                        
            return pDefaultSet;
        }

        private void AddParameter(string sCommand, string sName, string sValue, string sDefault)
        {
            AddParameter(sCommand, sName, sValue, sDefault, true);
        }

        private void AddParameter(string sCommand, string sName, string sValue, string sDefault, bool bAllowCompare)
        {
            // The count before adding is the position the new parameter lands at, so the ninth
            // entry, BD, gets index 8.
            int nIndex = m_Set.Count;
            m_Set.Add(new XBeeParameter(sCommand, sName, sValue, sDefault, bAllowCompare));
            // A command already present makes Dictionary.Add throw, so each command can occur only
            // once per set.
            m_Dict.Add(sCommand, nIndex);
        }

        private void AddParameter(XBeePro900HPParameterSet paramSet, string sCommand, string sName, string sValue, string sDefault, bool bAllowCompare)
        {
            // Adds to the given set rather than to this one, which is what lets the builders fill
            // a fresh instance.
            paramSet.AddParameter(sCommand, sName, sValue, sDefault, bAllowCompare);
        }

        /// <summary>
        /// Only this set's parameters are checked, each looked up by command in pCompare, so extra
        /// parameters in pCompare do not affect the result. Parameters with AllowCompare false are
        /// skipped; for the rest, a missing command or any difference in command, name, value or
        /// default returns false.
        /// </summary>
        public bool IsEqualTo(XBeePro900HPParameterSet pCompare)
        {
            for (ushort i = 0; i < m_Set.Count; i++)
            {
                XBeeParameter pReplicate = GetIndex(i);
                // GetIndex returns null only past the end, which the loop bound already excludes.
                if (pReplicate == null)
                {
                    return false;
                }

                if (pReplicate.AllowCompare == true)
                {
                    XBeeParameter pSetValue = pCompare.GetID(pReplicate.Command);
                    if (pSetValue == null)
                    {
                        return false;
                    }
                    if (pReplicate.IsEqualTo(pSetValue) == false)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// SetValue - Sets the value of element in Parameter array based off index passed in
        /// </summary>
        /// <param name="index">The element to be changed</param>
        /// <param name="sValue">The value to be applied to element</param>
        public bool SetValue(ushort index, string sValue)
        {
            // Returns false instead of throwing when index is past the end.
            XBeeParameter pParam = GetIndex(index);
            if (pParam != null)
            {
                pParam.Value = sValue;
                return true;
            }
            return false;
        }

        public bool SetValue(string sCommand, string sValue)
        {
            // Lookup uses the default case-sensitive string comparer, so "bd" does not find "BD";
            // an unknown command returns false.
            if (m_Dict.ContainsKey(sCommand))
            {
                XBeeParameter pParam = m_Set[m_Dict[sCommand]];
                if (pParam != null)
                {
                    pParam.Value = sValue;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first entry and points the cursor at the second; an empty set returns false
        /// with both outputs empty. Only GetNextWriteID skips BD, and in the built sets BD is never
        /// first.
        /// </summary>
        public bool GetFirstWriteID(out string sCommand, out string sValue)
        {
            if (m_Set.Count > 0)
            {
                sCommand = m_Set[0].Command;
                sValue = m_Set[0].Value;
                m_nIndex = 1;
                return true;
            }

            sCommand = "";
            sValue = "";
            return false;
        }

        public bool GetNextWriteID(out string sCommand, out string sValue)
        {
            // The cursor is advanced before the BD check, so the recursive call reads the
            // following entry: with baud changes off, the call after KY reads BD at index 8, moves
            // to 9 and returns NB.
            if (m_Set.Count > m_nIndex)
            {
                sCommand = m_Set[m_nIndex].Command;
                sValue = m_Set[m_nIndex].Value;
                m_nIndex++;

                if ((m_bAllowBaudChange == false) && (sCommand == "BD"))
                {
                    return GetNextWriteID(out sCommand, out sValue);
                }

                return true;
            }

            // Reaching the end returns false with empty outputs, also when the skipped BD entry
            // was the last one.
            sCommand = "";
            sValue = "";
            return false;
        }

        /// <summary>
        /// Moves the same cursor as the write walk, so starting one walk resets the other.
        /// </summary>
        public bool GetFirstCommand(out string sCommand)
        {
            if (m_Set.Count > 0)
            {
                sCommand = m_Set[0].Command;
                m_nIndex = 1;
                return true;
            }

            sCommand = "";
            return false;
        }

        /// <summary>
        /// Unlike GetNextWriteID, this does not skip BD.
        /// </summary>
        public bool GetNextID(out string sCommand)
        {
            if (m_Set.Count > m_nIndex)
            {
                sCommand = m_Set[m_nIndex].Command;
                m_nIndex++;
                return true;
            }

            sCommand = "";
            return false;
        }

        /// <summary>
        /// GetIndex - Gets the Parameter structure from the array based off the index passed in
        /// </summary>
        /// <param name="index">Index to be used to find required element</param>
        /// <returns>Returns structure that was in element</returns>
        public XBeeParameter GetIndex(ushort index)
        {
            // An out-of-range index gives null rather than an exception.
            if (index < m_Set.Count)
            {
                return m_Set[index];
            }
            return null;
        }

        public XBeeParameter GetID(string sID)
        {
            // Unknown or differently cased commands give null.
            if (m_Dict.ContainsKey(sID))
            {
                return m_Set[m_Dict[sID]];
            }
            return null;
        }

        public int Count
        {
            get
            {
                if (m_Set != null)
                {
                    return m_Set.Count;
                }
                return 0;
            }
        }

        public bool AllowBaudChange
        {
            get { return m_bAllowBaudChange; }
            // Only GetNextWriteID reads the flag, so a change takes effect at its next step, even
            // partway through a walk already in progress.
            set
            {
                if (m_bAllowBaudChange != value)
                {
                    m_bAllowBaudChange = value;
                }
            }
        }

        /// <summary>
        /// Maps each command to its position in m_Set; AddParameter adds to both together, which
        /// keeps them in step.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, int> m_Dict;
        private System.Collections.Generic.List<XBeeParameter> m_Set;

        /// <summary>
        /// Position of the next entry to hand out in either walk; the First methods set it to 1 and
        /// the Next methods advance it.
        /// </summary>
        private short m_nIndex;

        /// <summary>
        /// True in a new empty set and left true by every builder, so typed sets start with baud
        /// changes allowed.
        /// </summary>
        private bool m_bAllowBaudChange;
    }
}
