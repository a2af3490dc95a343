namespace LorriRel.ModbusRTU
{
    /// <summary>
    /// The Modbus RTU CRC-16 (polynomial 0xA001, reflected). Callers seed it with 0xFFFF and feed
    /// the frame one byte at a time; the result goes on the wire low byte first.
    /// </summary>
    internal static class ModbusRtuCrc
    {
        public static void CRC16(byte ucChar, ref ushort nCrc)
        {
            nCrc ^= ucChar;
            for (int nBit = 0; nBit < 8; nBit++)
            {
                if ((nCrc & 0x0001) != 0)
                    nCrc = (ushort)((nCrc >> 1) ^ 0xA001);
                else
                    nCrc = (ushort)(nCrc >> 1);
            }
        }
    }
}
