/*
 * Builds an ordered list of named parameters, each with an ID, a value and a default, chosen by a
 * ParameterSets value and, for the XBee sets, by the connection type. A dictionary maps each ID to
 * its list position, so lookup works by name as well as by index. Callers read or change values,
 * compare two sets, and walk the list through one shared cursor. The write walk (GetFirstWriteID,
 * then GetNextWriteID) skips BD unless AllowBaudChange is set, while the plain walk (GetFirstID,
 * then GetNextID) returns every entry. Both walks move m_nIndex, so a First call must come before
 * its Next calls and the two walks should not be interleaved.
 */
using System;
using System.Collections.Generic;
using LorriRel.ATCmd;

namespace LorriRel
{
    /// <summary>
    /// The list and the dictionary must stay in step: each Parameter's list index is the value
    /// stored under its ID, and every add goes through m_AddParm to keep it so.
    /// </summary>
    public class ParameterSet
    {
        private AtCmdLlcType m_nType;                   // connection type

        private Dictionary<string, int> m_Dict;         // of Parameter id and index of the Parameter in the List
        private List<Parameter> m_Set;                  // of Parameters
        /// <summary>
        /// Shared cursor for both walks; it is the position of the next entry to hand out.
        /// </summary>
        private Int16 m_nIndex;                         // index during retrieval of the List

        /// <summary>
        /// Read only by GetNextWriteID; it stays false from construction until a caller sets it.
        /// </summary>
        private bool m_bAllowBaudChange;                // True to allow baud change write
        /// <summary>
        /// Subtracted from an XBee network set's enum value before adding nXBeeNetworkIDBase to
        /// form the ID value.
        /// </summary>
        public const int nXBeeParameterSetEnumOffset = 20; // parameter set enum to Apc/Pgm enum offset
        public const int nXBeeNetworkIDBase = 2000;     // base of the XBee network IDs

        /// <summary>
        /// Returns 0 rather than throwing once the finalizer has cleared and nulled the list.
        /// </summary>
        public int Count
        {
            get
            {
                if (m_Set != null)
                    return m_Set.Count;
                return 0;
            }
        }

        public bool AllowBaudChange
        {
            get
            {
                return m_bAllowBaudChange;
            }
            set
            {
                if (m_bAllowBaudChange != value)
                {
                    m_bAllowBaudChange = value;
                }
            }
        }

        /// <summary>
        /// The switch fixes the parameters and their order. Custom sets, unlisted sets, and XBee
        /// sets with a connection type other than Serial or Tcp come out empty.
        /// </summary>
        public ParameterSet(ParameterSets paramSet, AtCmdLlcType nType)
        {
            m_nType = nType;

            m_Dict = new Dictionary<string, int>();
            m_Set = new List<Parameter>();

            m_nIndex = 0;
            m_bAllowBaudChange = false;

            switch (paramSet)
            {
                case ParameterSets.Default:
                case ParameterSets.Bay1:
                case ParameterSets.Bay2:
                case ParameterSets.Bay3:
                case ParameterSets.Bay4:
                case ParameterSets.Bay5:
                case ParameterSets.Bay6:
                case ParameterSets.Bay7:
                case ParameterSets.Bay8:
                case ParameterSets.Bay9:
                case ParameterSets.Bay10:
                case ParameterSets.Bay11:
                case ParameterSets.Bay12:
                case ParameterSets.Bay13:
                case ParameterSets.Bay14:
                case ParameterSets.Bay15:
                case ParameterSets.Generic:

                    // For Bay1 to Bay15 and Default, the DT value is the set's own underlying enum
                    // number as text; Generic uses 10 instead.
                    string s = (paramSet == ParameterSets.Generic) 
                        ? "10"  // default generic bay
                        : ((short)paramSet).ToString();
                    m_AddParm("DT", s, "0");        // special DT used for making selected Bay unique

                    m_AddParm("HP", "0", "0");      // set default Bay 1 OTA Header Protocol to allow update

                    m_AddParm("MY", "FFFF", "FFFF");
                    m_AddParm("MK", "FFFF", "FFFF");

                    // Only the Default set takes the 3332 ID and MT 0; every other bay set takes
                    // 1004 and MT 3.
                    s = (paramSet == ParameterSets.Default) ? "3332" : "1004";
                    m_AddParm("ID", s, "3332");
                    s = (paramSet == ParameterSets.Default) ? "0" : "3";
                    m_AddParm("MT", s, "0");

                    m_AddParm("NB", "0", "0");
                    m_AddParm("SB", "0", "0");
                    m_AddParm("KY", "0", "0");

                    // BD goes in with comparison turned off, so IsEqualTo ignores the baud setting
                    // for these sets.
                    m_AddParm("BD", "3", "3", false);

                    break;

                case ParameterSets.Monitors:

                    m_AddParm("HV", "0", "0");      // causes CMI and bay Hardware Version monitors
                    m_AddParm("VR", "0", "0");      // causes CMI Firmware Version monitors 
                    break;

                case ParameterSets.BaudOnly:

                    m_AddParm("BD", "3", "3", false);
                    m_AddParm("NB", "0", "0");
                    m_AddParm("SB", "0", "0");
                    break;

                case ParameterSets.XBeeDefault:
                case ParameterSets.XBeeNetwork1:
                case ParameterSets.XBeeNetwork2:
                case ParameterSets.XBeeNetwork3:
                case ParameterSets.XBeeNetwork4:
                case ParameterSets.XBeeNetwork5:
                case ParameterSets.XBeeNetwork6:
                case ParameterSets.XBeeNetwork7:
                case ParameterSets.XBeeNetwork8:
                case ParameterSets.XBeeNetwork9:
                case ParameterSets.XBeeNetwork10:
                case ParameterSets.XBeeNetwork11:
                case ParameterSets.XBeeNetwork12:
                case ParameterSets.XBeeNetwork13:
                case ParameterSets.XBeeNetwork14:
                case ParameterSets.XBeeNetwork15:
                case ParameterSets.XBeeGeneric:

                    // The Serial and Tcp branches add the same IDs in the same order and differ
                    // only in whether the defaults come from SYTERIARemote or SYTERIABase.
                    switch (m_nType)
                    {
                        case AtCmdLlcType.Serial:
                            // For example, a set whose enum value is 21 gives 21 - 20 + 2000 =
                            // 2001. XBeeGeneric skips the arithmetic and uses 2010.
                            s = (paramSet == ParameterSets.XBeeGeneric)
                                ? "2010"   // alternate default network address
                                : ((int)paramSet - nXBeeParameterSetEnumOffset + nXBeeNetworkIDBase).ToString();
                            m_AddParm("ID", s, SYTERIARemote.XBee_ID_NetworkID);

                            // Empty values here hold places for IDs whose values are filled in
                            // later through SetValue.
                            m_AddParm("SH", "", "");
                            m_AddParm("SL", "", "");
                            m_AddParm("DH", "", "");
                            m_AddParm("DL", "", "");
                            m_AddParm("NI", SYTERIARemote.XBee_NI_NodeIdentifier, SYTERIARemote.XBee_NI_NodeIdentifier);

                            m_AddParm("EE", "0", "0");
                            m_AddParm("KY", "", "");

                            // SYTERIA UART set up
                            m_AddParm("BD", "Bd19200", "Bd19200");
                            m_AddParm("NB", "None", "None");
                            m_AddParm("SB", "One", "One");

                            // SYTERIA settings
                            m_AddParm("D6", SYTERIARemote.XBee_D6_DIO6_RTS, SYTERIARemote.XBee_D6_DIO6_RTS);
                            m_AddParm("D7", SYTERIARemote.XBee_D7_DIO7_CTS, SYTERIARemote.XBee_D7_DIO7_CTS);
                            m_AddParm("PR", SYTERIARemote.XBee_PR_PullUp_DownResistorEnable, SYTERIARemote.XBee_PR_PullUp_DownResistorEnable);
                            m_AddParm("VR", "", "");
                            m_AddParm("HV", "", "");
                            m_AddParm("HS", "", "");

                            m_AddParm("DD", SYTERIARemote.XBee_DD_DeviceTypeIdentifier, SYTERIARemote.XBee_DD_DeviceTypeIdentifier);

                            m_AddParm("NP", "", "");
                            m_AddParm("CK", "", "");

                            break;

                        case AtCmdLlcType.Tcp:
                            s = (paramSet == ParameterSets.XBeeGeneric)
                                ? "2010"   // alternate default network address
                                : ((int)paramSet - nXBeeParameterSetEnumOffset + nXBeeNetworkIDBase).ToString();
                            m_AddParm("ID", s, SYTERIABase.XBee_ID_NetworkID);

                            m_AddParm("SH", "", "");
                            m_AddParm("SL", "", "");
                            m_AddParm("DH", "", "");
                            m_AddParm("DL", "", "");
                            m_AddParm("NI", SYTERIABase.XBee_NI_NodeIdentifier, SYTERIABase.XBee_NI_NodeIdentifier);

                            m_AddParm("EE", "0", "0");
                            m_AddParm("KY", "", "");

                            // SYTERIA UART set up
                            m_AddParm("BD", "Bd19200", "Bd19200");
                            m_AddParm("NB", "None", "None");
                            m_AddParm("SB", "One", "One");

                            // SYTERIA settings
                            m_AddParm("D6", SYTERIABase.XBee_D6_DIO6_RTS, SYTERIABase.XBee_D6_DIO6_RTS);
                            m_AddParm("D7", SYTERIABase.XBee_D7_DIO7_CTS, SYTERIABase.XBee_D7_DIO7_CTS);
                            m_AddParm("PR", SYTERIABase.XBee_PR_PullUp_DownResistorEnable, SYTERIABase.XBee_PR_PullUp_DownResistorEnable);
                            m_AddParm("VR", "", "");
                            m_AddParm("HV", "", "");
                            m_AddParm("HS", "", "");

                            m_AddParm("DD", SYTERIABase.XBee_DD_DeviceTypeIdentifier, SYTERIABase.XBee_DD_DeviceTypeIdentifier);

                            m_AddParm("NP", "", "");
                            m_AddParm("CK", "", "");

                            break;

                        // Any other connection type leaves the XBee set with no parameters.
                        default:
                            break;
                    }
                    break;

                case ParameterSets.XBeeMonitors:

                    m_AddParm("VR", "", "");
                    m_AddParm("HV", "", "");
                    break;

                case ParameterSets.XBeeBaudOnly:

                    // SYTERIA UART set up
                    m_AddParm("BD", "Bd19200", "Bd19200");
                    m_AddParm("NB", "None", "None");
                    m_AddParm("SB", "One", "One");

                    break;

                // Custom sets start empty and are meant to be filled through the public m_AddParm.
                case ParameterSets.Custom:
                case ParameterSets.XBeeCustom:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Runs only when the object is collected; it empties and drops the list, after which Count
        /// reports 0.
        /// </summary>
        ~ParameterSet()
        {
            if (m_Set != null)
            {
                m_Set.Clear();
                m_Set = null;
            }
        }

        /// <summary>
        /// Two-argument-plus-default form that always marks the parameter comparable. The list
        /// index is taken before the Add, so it equals the new entry's position. A repeated ID
        /// makes Dictionary.Add throw ArgumentException.
        /// </summary>
        private void m_AddParm(string sID, string sValue, string sDefault)
        {
            int index = m_Set.Count;
            m_Set.Add(new Parameter(sID, sValue, sDefault, true));
            m_Dict.Add(sID, index);
        }

        /// <summary>
        /// Public form that lets the caller choose whether IsEqualTo checks this parameter. It
        /// keeps the same index rule and throws on a duplicate ID.
        /// </summary>
        public void m_AddParm(string sID, string sValue, string sDefault, bool bAllowCompare)
        {
            int index = m_Set.Count;
            m_Set.Add(new Parameter(sID, sValue, sDefault, bAllowCompare));
            m_Dict.Add(sID, index);
        }

        /// <summary>
        /// The comparison is one-way. Only this set's comparable parameters are looked up in
        /// pCompare, so extra parameters in pCompare, or ones marked not comparable here, do not
        /// affect the result.
        /// </summary>
        public bool IsEqualTo(ParameterSet pCompare)
        {
            for (UInt16 i = 0; i < m_Set.Count; i++)
            {
                Parameter p = GetIndex(i);
                if (p == null)
                    return false;

                // Parameters added with bAllowCompare false, such as BD in the bay sets, are
                // skipped entirely.
                if (p.AllowCompare)
                {
                    // The match is by ID, not by position, so two sets holding the same parameters
                    // in a different order still compare equal.
                    Parameter q = pCompare.GetID(p.ID);
                    if (q == null)
                        return false;

                    // A false from Parameter.IsEqualTo on any single pair ends the comparison with
                    // false.
                    if (!p.IsEqualTo(q))
                        return false;
                }
            }

            return true;
        }


        /// <summary>
        /// An index at or past Count makes GetIndex return null, so this returns false and changes
        /// nothing.
        /// </summary>
        public bool SetValue(UInt16 index, string sValue)
        {
            Parameter p = GetIndex(index);
            if (p != null)
            {
                p.Value = sValue;
                return true;
            }
            return false;
        }

        /// <summary>
        /// An unknown ID returns false; a known ID changes the same object that GetID and GetIndex
        /// return.
        /// </summary>
        public bool SetValue(string sID, string sValue)
        {
            if (m_Dict.ContainsKey(sID))
            {
                Parameter p = m_Set[m_Dict[sID]];
                if (p != null)
                {
                    p.Value = sValue;
                    return true;
                }
            }
            return false;
        }

        public bool GetFirstWriteID(out string sID, out string sValue)
        {
            // The pass starts at the first entry and goes through GetNextWriteID, so a first BD is
            // skipped by the same rule as any other. The cursor is Int16, so walking past 32767
            // entries would overflow it.
            m_nIndex = 0;
            return GetNextWriteID(out sID, out sValue);
        }

        /// <summary>
        /// Returns the entry at the cursor and advances it. On exhaustion it sets both outputs to
        /// empty strings and returns false.
        /// </summary>
        public bool GetNextWriteID(out string sID, out string sValue)
        {
            if (m_Set.Count > m_nIndex)
            {
                sID = m_Set[m_nIndex].ID;
                sValue = m_Set[m_nIndex].Value;
                m_nIndex++;

                // When baud changes are off, a BD entry is passed over by recursing to the next
                // entry. The dictionary allows only one BD, so the recursion goes at most one
                // level deep.
                if (m_bAllowBaudChange == false)
                {
                    if (sID == "BD")
                    {
                        return GetNextWriteID(out sID, out sValue);
                    }
                }

                return true;
            }

            // The cursor stays at the end, so later Next calls keep returning false until a First
            // call resets it.
            sID = "";
            sValue = "";

            return false;
        }

        /// <summary>
        /// Returns entry 0 directly and leaves the cursor at 1. It does not skip BD, so this walk
        /// lists every ID.
        /// </summary>
        public bool GetFirstID(out string sID)
        {
            UInt16 i = 0;

            if (m_Set.Count > 0)
            {
                sID = m_Set[i].ID;

                m_nIndex = 1;   //index for next

                return true;
            }

            sID = "";

            return false;
        }

        /// <summary>
        /// Continues from wherever the shared cursor stands, including a position left by the write
        /// walk.
        /// </summary>
        public bool GetNextID(out string sID)
        {
            if (m_Set.Count > m_nIndex)
            {
                sID = m_Set[m_nIndex].ID;

                m_nIndex++;

                return true;
            }

            sID = "";

            return false;
        }

        /// <summary>
        /// Range-checked positional access that returns null instead of throwing for an index at or
        /// past Count.
        /// </summary>
        public Parameter GetIndex(UInt16 index)
        {
            if (index < m_Set.Count)
            {
                return m_Set[index];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null for an unknown ID; otherwise it returns the live Parameter, so changes to
        /// it show in the set.
        /// </summary>
        public Parameter GetID(string sID)
        {
            if (m_Dict.ContainsKey(sID))
            {
                return m_Set[m_Dict[sID]];
            }
            else
            {
                return null;
            }
        }

    }
}
