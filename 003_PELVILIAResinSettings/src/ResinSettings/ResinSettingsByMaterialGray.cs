/*
 * Grey resin settings with versions A1 and E2 over heights 0.025, 0.05 and 0.1. They are stored as
 * a six-entry quality table that the base class looks up by version and height.
 */
using System.Collections.Generic;
using PELVILIA.ResinSettings.Enumeration;
using PELVILIA.ResinSettings.LayerHeightRestriction;

namespace PELVILIA.ResinSettings.ResinSettings
{
    /// <summary>
    /// Grey resin. A1 offers Normal and Fine, while E2 offers only Normal at every height.
    /// </summary>
    public class ResinSettingsByMaterialGray : ResinSettingsByMaterialBase
    {
        public override ResinMaterialType Material
        {
            get { return ResinMaterialType.L_GREY; }
        }

        public override ResinVersion[] Versions
        {
            // Positions matter: A1 is Versions[0] and E2 is Versions[1] in the table entries
            // below.
            get { return new ResinVersion[] { ResinVersion.A1, ResinVersion.E2 }; }
        }

        public override double[] LayerHeight
        {
            get { return new double[] { 0.025, 0.05, 0.1 }; }
        }

        protected override Dictionary<string, PrintQuality[]> QualityTable
        {
            get
            {
                // A new dictionary is built on every read. The base class reads it afresh in each
                // GetQuality call.
                Dictionary<string, PrintQuality[]> dic = new Dictionary<string, PrintQuality[]>();
                // The first three entries cover A1 at LayerHeight[0], [1] and [2], which are
                // 0.025, 0.05 and 0.1.
                dic.Add(ToQualityKey(Versions[0], LayerHeight[0]), new PrintQuality[] { PrintQuality.QUALITY_STANDARD, PrintQuality.QUALITY_FINE});
                dic.Add(ToQualityKey(Versions[0], LayerHeight[1]), new PrintQuality[] { PrintQuality.QUALITY_STANDARD, PrintQuality.QUALITY_FINE});
                dic.Add(ToQualityKey(Versions[0], LayerHeight[2]), new PrintQuality[] { PrintQuality.QUALITY_STANDARD, PrintQuality.QUALITY_FINE});
                // E2 entries hold a single quality, so GetQuality(E2, 0.05) returns [Standard].
                dic.Add(ToQualityKey(Versions[1], LayerHeight[0]), new PrintQuality[] { PrintQuality.QUALITY_STANDARD});
                dic.Add(ToQualityKey(Versions[1], LayerHeight[1]), new PrintQuality[] { PrintQuality.QUALITY_STANDARD});
                dic.Add(ToQualityKey(Versions[1], LayerHeight[2]), new PrintQuality[] { PrintQuality.QUALITY_STANDARD});

                return dic;
            }
        }
    }
}
