/*
 * Biomedical resin settings with versions G1 and G2 and heights 0.05 and 0.1. Standard is the only
 * quality for each of the three version-height pairs in the table.
 */
using System.Collections.Generic;
using PELVILIA.ResinSettings.Enumeration;
using PELVILIA.ResinSettings.LayerHeightRestriction;

namespace PELVILIA.ResinSettings.ResinSettings
{
    public class ResinSettingsByMaterialBiomedical : ResinSettingsByMaterialBase
    {
        public override ResinMaterialType Material
        {
            get { return ResinMaterialType.L_BIOMEDICAL; }
        }

        public override ResinVersion[] Versions
        {
            get { return new ResinVersion[] { ResinVersion.G1, ResinVersion.G2 }; }
        }

        public override double[] LayerHeight
        {
            get { return new double[] { 0.05, 0.1 }; }
        }

        protected override Dictionary<string, PrintQuality[]> QualityTable
        {
            get 
            {
                // A new dictionary is built on every read of the property, so any change to it is
                // lost on the next read.
                Dictionary<string, PrintQuality[]> dic = new Dictionary<string, PrintQuality[]>();

                // Entries refer to array positions: Versions[0] is G1 and LayerHeight[1] is 0.1,
                // so reordering either array changes the keys. G1 has no 0.05 entry, so
                // GetQuality(G1, 0.05) throws.
                dic.Add(ToQualityKey(Versions[0], LayerHeight[1]), new PrintQuality[] { PrintQuality.QUALITY_STANDARD });
                dic.Add(ToQualityKey(Versions[1], LayerHeight[0]), new PrintQuality[] { PrintQuality.QUALITY_STANDARD });
                dic.Add(ToQualityKey(Versions[1], LayerHeight[1]), new PrintQuality[] { PrintQuality.QUALITY_STANDARD });
                return dic;            
            }
        }
    }
}
