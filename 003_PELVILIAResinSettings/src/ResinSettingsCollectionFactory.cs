/*
 * Maps a printer type to the resin-settings collection for that printer, building a new collection
 * object on every call.
 */
using PELVILIA.NobelLib.Enumeration;

namespace PELVILIA.ResinSettings
{
    public class ResinSettingsCollectionFactory
    {
        /// <summary>
        /// Tests each printer type in turn and returns on the first match, so the order of the
        /// checks only matters if two branches could match.
        /// </summary>
        public static ResinSettingsCollectionBase Create(PrinterType type)
        {
            if (type == PrinterType.E4) return new ResinSettingsCollectionSuperfine();
            if (type == PrinterType.S10_A) return new ResinSettingsCollectionNobel10A();
            if (type == PrinterType.S10) return new ResinSettingsCollectionNobel10();
            if (type == PrinterType.ND_SUPER_FINE) return new ResinSettingsCollectionSuperfineEngVer();
            if (type == PrinterType.ND_S10_A) return new ResinSettingsCollectionNobel10AEngVer();
            if (type == PrinterType.ND_CAST_PRO_100xP) return new ResinSettingsCollectionNobelCastPro100xP();
            if (type == PrinterType.ND_DENT_PRO_100xP) return new ResinSettingsCollectionNobelDentPro100xP();
            if (type == PrinterType.ND_PART_PRO_100xP) return new ResinSettingsCollectionNobelPartPro100xP();

            // Any printer type without a branch above ends here and throws
            // NotImplementedException, with the type name in the message.
            throw new System.NotImplementedException(string.Format("{0} is not implemented", type.ToString()));
        }
    }
}
