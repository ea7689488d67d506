/*
 * Clear resin settings with versions A1 and E1 at heights 0.025, 0.05 and 0.1. They are exposed as
 * a six-entry table that GetQuality in the base class reads.
 */
using System.Collections.Generic;
using PELVILIA.ResinSettings.Enumeration;
using PELVILIA.ResinSettings.LayerHeightRestriction;

namespace PELVILIA.ResinSettings.ResinSettings
{
    /// <summary>
    /// Clear resin. A1 offers Normal and Fine at every height. E1 adds Superfine at the two lower
    /// heights.
    /// </summary>
    public class ResinSettingsByMaterialClear : ResinSettingsByMaterialBase
    {
        public override ResinMaterialType Material
        {
            get { return ResinMaterialType.L_CLEAR; }
        }

        public override ResinVersion[] Versions
        {
            // The table below refers to A1 as Versions[0] and E1 as Versions[1], so their order
            // matters.
            get { return new ResinVersion[] { ResinVersion.A1, ResinVersion.E1 }; }
        }

        public override double[] LayerHeight
        {
            get { return new double[] { 0.025, 0.05, 0.1 }; }
        }

        protected override Dictionary<string, PrintQuality[]> QualityTable
        {
            get
            {
                // The table is rebuilt on each access. Keys come from ToQualityKey, so lookups
                // must pass a height whose text matches 0.025, 0.05 or 0.1.
                Dictionary<string, PrintQuality[]> dic = new Dictionary<string, PrintQuality[]>();
                dic.Add(ToQualityKey(Versions[0], LayerHeight[0]), new PrintQuality[] { PrintQuality.QUALITY_STANDARD, PrintQuality.QUALITY_FINE});
                dic.Add(ToQualityKey(Versions[0], LayerHeight[1]), new PrintQuality[] { PrintQuality.QUALITY_STANDARD, PrintQuality.QUALITY_FINE});
                dic.Add(ToQualityKey(Versions[0], LayerHeight[2]), new PrintQuality[] { PrintQuality.QUALITY_STANDARD, PrintQuality.QUALITY_FINE});
                // E1 pairs Standard with Superfine, not Fine. A caller asking for E1 at 0.025 gets
                // [Standard, Superfine].
                dic.Add(ToQualityKey(Versions[1], LayerHeight[0]), new PrintQuality[] { PrintQuality.QUALITY_STANDARD, PrintQuality.QUALITY_SUPERFINE});
                dic.Add(ToQualityKey(Versions[1], LayerHeight[1]), new PrintQuality[] { PrintQuality.QUALITY_STANDARD, PrintQuality.QUALITY_SUPERFINE});
                // LayerHeight[2] is 0.1, so GetQuality(E1, 0.1) returns a one-element array.
                dic.Add(ToQualityKey(Versions[1], LayerHeight[2]), new PrintQuality[] { PrintQuality.QUALITY_STANDARD});
                
                return dic;
            }
        }
    }
}
