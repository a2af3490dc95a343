/*
 * Converts a 120-byte device setup record to and from separate fields. SetData splits a raw array
 * into the IP, flag, subnet bit count, keep-alive, m_arrTelnetPass, gateway, two 48-byte channel
 * blocks and an 8-byte DHCP name, and GetData writes them back in the same order at a chosen
 * offset. The dotted-text properties parse and format the four-byte address fields for editing.
 * LantronixChannelRecord keeps each channel block as uninterpreted bytes and copies them in and
 * out at an offset. Each of the four copy methods checks the length first, so a short array makes
 * the call a silent no-op.
 */
using System;

namespace LorriRel
{
    /// <summary>
    /// Holds one 48-byte channel block without interpreting it; the contents stay zero until a
    /// SetData call passes its length check.
    /// </summary>
    class LantronixChannelRecord
    {
        //Base index start at 0
        const Int32 CHANNEL_LENGTH = 48;
        /// <summary>
        /// Allocated once and owned by this record; SetData overwrites it in place rather than
        /// replacing the array.
        /// </summary>
        Byte[] m_arrData;

        public LantronixChannelRecord()
        {
            m_arrData = new Byte[CHANNEL_LENGTH];
        }

        public void SetData(Byte[] arrData, Byte nOffset)
        {
            // Needs 48 bytes from nOffset on; with fewer, the earlier contents are kept. Example:
            // offset 64 needs an array length of at least 112.
            if(arrData.Length < nOffset + CHANNEL_LENGTH) { return; }
            for (int i=0; i<CHANNEL_LENGTH; i++)
            {
                m_arrData[i] = arrData[nOffset+i];
            }
        }

        public void GetData(Byte[] arrDest, Byte nOffset)
        {
            // Same rule as SetData: a destination shorter than nOffset plus 48 is left untouched,
            // and no error is reported.
            if (arrDest.Length < nOffset + CHANNEL_LENGTH) { return; }
            for (int i = 0; i < CHANNEL_LENGTH; i++)
            {
                arrDest[nOffset+i] = m_arrData[i];
            }
        }
    }

    /// <summary>
    /// Byte layout as read by SetData: 0-3 IP, 4 reserved, 5 flag, 6 subnet host bits, 7
    /// keep-alive, 8-11 m_arrTelnetPass, 12-15 gateway, 16-63 channel 1, 64-111 channel 2, 112-119
    /// DHCP name, 120 bytes in all.
    /// </summary>
    class LantronixSetupRecord0
    {
        const int SETUP_RECORD_LENGTH = 120;

        /// <summary>
        /// 16 is the end of the 16 header bytes, and 64 is 16 plus one 48-byte channel block.
        /// </summary>
        const int INDEX_CHANNEL1 = 16;
        const int INDEX_CHANNEL2 = 64;
        const int INDEX_DHCPNAME = 112;

        Byte[] m_arrIP;
        Byte[] m_arrSubnet;
        Byte m_nReserved1;
        Byte m_nFlag;
        /// <summary>
        /// Kept in step with m_arrSubnet: SetData derives the array from this count, and the
        /// SubnetMask setter derives the count from the array.
        /// </summary>
        Byte m_nSubnetBits;
        Byte m_nTcpKeepAlive;
        Byte[] m_arrTelnetPass;
        Byte[] m_arrGatewayIp;
        LantronixChannelRecord m_Channel1;
        LantronixChannelRecord m_Channel2;
        Byte[] m_arrDHCPName;

        public LantronixSetupRecord0()
        {
            m_arrIP = new Byte[4];
            m_arrSubnet = new Byte[4];
            m_arrTelnetPass = new Byte[4];
            m_arrGatewayIp = new Byte[4];

            m_Channel1 = new LantronixChannelRecord();
            m_Channel2 = new LantronixChannelRecord();
            // All arrays are allocated here and only overwritten afterwards, so a record that
            // never receives SetData formats its addresses as 0.0.0.0.
            m_arrDHCPName = new Byte[8];
        }
        
        public string IpAddress
        {
            get { return string.Format("{0}.{1}.{2}.{3}", m_arrIP[0], m_arrIP[1], m_arrIP[2], m_arrIP[3]); }
            set {
                // Comparing against the formatted text skips the parse when nothing changed. Text
                // such as a padded 010 differs from the formatted form and is parsed to the same
                // bytes.
                if (IpAddress != value)
                {
                    try
                    {
                        string[] sIPArray = value.Split('.');
                        // Text without exactly three dots is ignored, and no message is written.
                        if (sIPArray.Length == 4)
                        {
                            // Parsing into a temporary array first means that a bad part, such as
                            // 256 or a letter, makes ToByte throw and leaves the stored address
                            // whole.
                            byte[] arrTemp = new byte[4];
                            for (int i = 0; i < 4; i++)
                            {
                                arrTemp[i] = Convert.ToByte(sIPArray[i], 10);
                            }
                            for (int i = 0; i < 4; i++)
                            {
                                m_arrIP[i] = arrTemp[i];
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }
            }
        }
        
        /// <summary>
        /// Same parse rules as IpAddress: exactly four decimal parts from 0 to 255, or the value is
        /// ignored. The record holds the mask as its number of host bits (see SetData).
        /// </summary>
        public string SubnetMask
        {
            get { return string.Format("{0}.{1}.{2}.{3}", m_arrSubnet[0], m_arrSubnet[1], m_arrSubnet[2], m_arrSubnet[3]); }
            set
            {
                if (SubnetMask != value)
                {
                    try
                    {
                        string[] sIPArray = value.Split('.');
                        if (sIPArray.Length == 4)
                        {
                            byte[] arrTemp = new byte[4];
                            for (int i = 0; i < 4; i++)
                            {
                                arrTemp[i] = Convert.ToByte(sIPArray[i], 10);
                            }
                            for (int i = 0; i < 4; i++)
                            {
                                m_arrSubnet[i] = arrTemp[i];
                            }
                            UInt32 nMask = (UInt32)(arrTemp[0] << 24 | arrTemp[1] << 16 | arrTemp[2] << 8 | arrTemp[3]);
                            m_nSubnetBits = 0;
                            while (nMask != 0 && (nMask & (1u << m_nSubnetBits)) == 0)
                            {
                                m_nSubnetBits++;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }
            }
        }

        public string Gateway
        {
            get { return string.Format("{0}.{1}.{2}.{3}", m_arrGatewayIp[0], m_arrGatewayIp[1], m_arrGatewayIp[2], m_arrGatewayIp[3]); }
            set
            {
                if (Gateway != value)
                {
                    try
                    {
                        string[] sIPArray = value.Split('.');
                        if (sIPArray.Length == 4)
                        {
                            byte[] arrTemp = new byte[4];
                            for (int i = 0; i < 4; i++)
                            {
                                arrTemp[i] = Convert.ToByte(sIPArray[i], 10);
                            }
                            for (int i = 0; i < 4; i++)
                            {
                                m_arrGatewayIp[i] = arrTemp[i];
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }
            }
        }


        public void SetData(Byte[] arrData)
        {
            int nIndex = 0;
            // All 120 bytes must be present; a shorter array leaves every field as it was.
            if (arrData.Length < SETUP_RECORD_LENGTH) { return; }

            for (int i = 0; i < 4; i++)
            {
                m_arrIP[i] = arrData[nIndex++];
            }
            m_nReserved1 = arrData[nIndex++];
            m_nFlag = arrData[nIndex++];
            m_nSubnetBits = arrData[nIndex++];
            // The mask is held as its number of host bits: 8 is 255.255.255.0, and 0 (the device's
            // default) reads as 0.0.0.0.
            UInt32 nMask = (m_nSubnetBits == 0 || m_nSubnetBits >= 32) ? 0 : UInt32.MaxValue << m_nSubnetBits;
            for (int i = 0; i < 4; i++)
            {
                // Takes the top byte first. For 8 host bits, 0xFFFFFF00 is shifted right by 24,
                // 16, 8 and 0, giving 255, 255, 255 and 0.
                m_arrSubnet[i] = (Byte)(nMask >> (24 - 8 * i));
            }
            m_nTcpKeepAlive = arrData[nIndex++];
            for (int i = 0; i < 4; i++)
            {
                m_arrTelnetPass[i] = arrData[nIndex++];
            }
            for (int i = 0; i < 4; i++)
            {
                m_arrGatewayIp[i] = arrData[nIndex++];
            }
            // The channels are read from fixed offsets, not from nIndex, although nIndex already
            // stands at 16 here.
            m_Channel1.SetData(arrData, INDEX_CHANNEL1);
            m_Channel2.SetData(arrData, INDEX_CHANNEL2);
            // Skips past both channel blocks to byte 112.
            nIndex = INDEX_DHCPNAME;
            for (int i = 0; i < 8; i++)
            {
                m_arrDHCPName[i] = arrData[nIndex++];
            }
        }

        /// <summary>
        /// The record is written starting at nOffset, the channels and the DHCP name at their fixed
        /// indices from there.
        /// </summary>
        public void GetData(Byte[] arrDest, Byte nOffset)
        {
            int nIndex = 0;
            // Needs nOffset plus 120 bytes; otherwise nothing is written.
            if (arrDest.Length < SETUP_RECORD_LENGTH + nOffset) { return; }
            nIndex = nOffset;
            for (int i = 0; i < 4; i++)
            {
                arrDest[nIndex++] = m_arrIP[i];
            }
            arrDest[nIndex++] = m_nReserved1;
            arrDest[nIndex++] = m_nFlag;
            // Writes the stored bit count, not m_arrSubnet, so a mask set through SubnetMask
            // reaches the output only as its count.
            arrDest[nIndex++] = m_nSubnetBits;
            arrDest[nIndex++] = m_nTcpKeepAlive;
            for (int i = 0; i < 4; i++)
            {
                arrDest[nIndex++] = m_arrTelnetPass[i];
            }
            for (int i = 0; i < 4; i++)
            {
                arrDest[nIndex++] = m_arrGatewayIp[i];
            }
            m_Channel1.GetData(arrDest, (Byte)(nOffset + INDEX_CHANNEL1));
            m_Channel2.GetData(arrDest, (Byte)(nOffset + INDEX_CHANNEL2));
            nIndex = nOffset + INDEX_DHCPNAME;
            for (int i = 0; i < 8; i++)
            {
                arrDest[nIndex++] = m_arrDHCPName[i];
            }
        }
    }
}
