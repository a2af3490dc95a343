/*
 * Holds what is known about one detected drive: type, flash ID, revision and a found flag, and
 * turns them into display text. Description and Model look the type up in a fixed name table by
 * its integer value, and SoftwareId picks the ID format from the type.
 */
using System;
namespace LorriRel
{
    public class DriveNode
    {
        public ushort FlashId;
        public ushort Revision;
        public DriveTypes Type;        
        public bool Found;

        public DriveNode()
        {
            Type = DriveTypes.Invalid;
            FlashId = 0;
            Revision = 0;
            Found = false;
        }

        /// <summary>
        /// SetFound, This way normal operation does not change the device
        /// </summary>
        public void SetFound(DriveTypes nType, ushort nFlashId)
        {
            // Revision is left as it was; only Clear or the constructor reset it.
            Type = nType;
            FlashId = nFlashId;
            Found = true;
        }

        public void Clear()
        {
            Found = false;
            Type = DriveTypes.Invalid;
            FlashId = 0;
            Revision = 0;
        }

        public string Description
        {
            get
            {
                try
                {
                    // An index outside the table throws, and the catch turns that into "-".
                    return drive_types[(int)Type] + " (" + SoftwareId + ")";
                }
                catch (Exception)
                {
                    return "-";
                }
            }
        }

        public string Model
        {
            get
            {
                var nTypeIndex = (int)Type;
                // Unlike Description, an index past the end of the table gives null rather than
                // "-".
                if (drive_types != null && drive_types.Length > nTypeIndex)
                {
                    return drive_types[nTypeIndex];
                }
                return null;
            }
        }

        public string SoftwareId
        {
            get
            {
                switch (Type)
                {
                    case DriveTypes.DDC:
                    case DriveTypes.P3S2:
                    case DriveTypes.V7Case:
                    case DriveTypes.V1000CH:
                    case DriveTypes.A1000CH:
                    case DriveTypes.DDCS2CH:
                        {
                            // These types show the flash ID alone, so FlashId 512 gives "512"; any
                            // other type gives "512.3" when Revision is 3.
                            return string.Format("{0}", FlashId);
                        }
                }
                return string.Format("{0}.{1}", FlashId, Revision);
            }
        }

        /// <summary>
        /// Indexed by the integer value of DriveTypes, so its order has to follow that enum.
        /// </summary>
        private static readonly string[] drive_types = new[]{
        "Unknown",
        "G+/VG+ Series 3",
        "G+/VG+ Series 2",
        "OmniPulse DDC",
        "P3 Series 2",
        "V7 Case",
        "G+ Mini",
        "G+/VG+ Series 4",
        "OmniPulse DDC-S2"};
    }
}
