/*
 * Flexible resin settings with one version, B1, and one height, 0.1. Standard and Fine are offered
 * for that single pair.
 */
using System.Collections.Generic;
using PELVILIA.ResinSettings.Enumeration;
using PELVILIA.ResinSettings.LayerHeightRestriction;

namespace PELVILIA.ResinSettings.ResinSettings
{
    public class ResinSettingsByMaterialFlexible : ResinSettingsByMaterialBase
    {
        public override ResinMaterialType Material
        {
            get { return ResinMaterialType.L_FLEX; }
        }

        public override ResinVersion[] Versions
        {
            get { return new ResinVersion[] { ResinVersion.B1 }; }
        }

        public override double[] LayerHeight
        {
            get { return new double[] { 0.1 }; }
        }

        protected override Dictionary<string, PrintQuality[]> QualityTable
        {
            get
            {
                Dictionary<string, PrintQuality[]> dic = new Dictionary<string, PrintQuality[]>();
                // This is the only entry, so GetQuality(B1, 0.1) returns [Standard, Fine] and any
                // other version or height throws KeyNotFoundException.
                dic.Add(ToQualityKey(Versions[0], LayerHeight[0]), new PrintQuality[] { PrintQuality.QUALITY_STANDARD, PrintQuality.QUALITY_FINE});
                return dic;
            }
        }
    }
}
