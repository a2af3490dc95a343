// Stand-in devices: drives on a Modbus RTU network behind an Ethernet modem.
using System;
using System.Collections.Generic;
using System.IO;

namespace Devices
{
    public sealed class Drive
    {
        public string Name;
        public bool RefusesLoopback;
        public bool Silent;
        public readonly Dictionary<ushort, ushort> Registers = new Dictionary<ushort, ushort>();
        public readonly Dictionary<ushort, ushort> GeneralReferences = new Dictionary<ushort, ushort>();
    }

    /// <summary>
    /// Modbus RTU slaves: diagnostics 8 (loop-back echo), function 3 (holding registers) and
    /// function 20 (general reference, one register). A register a drive lacks gets exception 2;
    /// an address with no drive, or a silent drive, never answers.
    /// </summary>
    public sealed class ModbusDrives
    {
        public readonly Dictionary<byte, Drive> Slaves = new Dictionary<byte, Drive>();

        /// <summary>
        /// 1: a G+/VG+ Series 3 (flash id 8050 at 77, revision 3 at 221); 2: a V7 (no register
        /// 256, flash id 8910 at 435); 3: an OmniPulse DDC (refuses loop-back, software 350).
        /// </summary>
        public static ModbusDrives Sample()
        {
            ModbusDrives drives = new ModbusDrives();
            Drive f7 = new Drive { Name = "F7CH" };
            f7.Registers[256] = 0;
            f7.Registers[77] = 8050;
            f7.Registers[221] = 3;
            Drive v7 = new Drive { Name = "V7" };
            v7.Registers[435] = 8910;
            Drive ddc = new Drive { Name = "DDC", RefusesLoopback = true };
            ddc.GeneralReferences[34] = 350;
            drives.Slaves[1] = f7;
            drives.Slaves[2] = v7;
            drives.Slaves[3] = ddc;
            return drives;
        }

        public void Serve(Stream stream)
        {
            byte[] frame;
            while ((frame = ReadFrame(stream)) != null)
            {
                byte[] reply = Answer(frame);
                if (reply == null)
                    continue;
                ushort nCrc = Crc(reply, reply.Length);
                stream.Write(reply, 0, reply.Length);
                stream.Write(new[] { (byte)nCrc, (byte)(nCrc >> 8) }, 0, 2);
            }
        }

        /* A whole request with a good CRC, without the CRC; null when the stream ends */
        private static byte[] ReadFrame(Stream stream)
        {
            while (true)
            {
                List<byte> frame = new List<byte>();
                if (!Read(stream, frame, 2))
                    return null;
                int nMore;
                switch (frame[1])
                {
                    case 3:
                    case 8: nMore = 4; break;
                    case 20:
                        if (!Read(stream, frame, 1))
                            return null;
                        nMore = frame[2];
                        break;
                    default: return null;
                }
                if (!Read(stream, frame, nMore + 2))
                    return null;
                byte[] bytes = frame.ToArray();
                ushort nCrc = Crc(bytes, bytes.Length - 2);
                if (bytes[bytes.Length - 2] == (byte)nCrc && bytes[bytes.Length - 1] == (byte)(nCrc >> 8))
                    return frame.GetRange(0, bytes.Length - 2).ToArray();
            }
        }

        private static bool Read(Stream stream, List<byte> frame, int nCount)
        {
            for (int i = 0; i < nCount; i++)
            {
                int nByte = stream.ReadByte();
                if (nByte < 0)
                    return false;
                frame.Add((byte)nByte);
            }
            return true;
        }

        private byte[] Answer(byte[] frame)
        {
            Drive drive;
            lock (Slaves)
            {
                if (!Slaves.TryGetValue(frame[0], out drive) || drive.Silent)
                    return null;
            }
            byte[] exception = { frame[0], (byte)(frame[1] | 0x80), 0x02 };
            ushort nValue;
            switch (frame[1])
            {
                case 8:
                    return drive.RefusesLoopback ? exception : frame;
                case 3:
                    if (!drive.Registers.TryGetValue((ushort)(frame[2] << 8 | frame[3]), out nValue))
                        return exception;
                    return new[] { frame[0], frame[1], (byte)2, (byte)(nValue >> 8), (byte)nValue };
                default:    // 20: byte count, reference type, file, record, length
                    if (!drive.GeneralReferences.TryGetValue((ushort)(frame[6] << 8 | frame[7]), out nValue))
                        return exception;
                    return new[] { frame[0], frame[1], (byte)4, (byte)3, (byte)6, (byte)(nValue >> 8), (byte)nValue };
            }
        }

        /* Modbus CRC-16: seed 0xFFFF, polynomial 0xA001 */
        private static ushort Crc(byte[] data, int nCount)
        {
            ushort nCrc = 0xFFFF;
            for (int i = 0; i < nCount; i++)
            {
                nCrc ^= data[i];
                for (int nBit = 0; nBit < 8; nBit++)
                    nCrc = (nCrc & 1) != 0 ? (ushort)((nCrc >> 1) ^ 0xA001) : (ushort)(nCrc >> 1);
            }
            return nCrc;
        }
    }
}
