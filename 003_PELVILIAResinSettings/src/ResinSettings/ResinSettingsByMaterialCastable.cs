/*
 * Castable resin settings with versions C1 and F1 over heights 0.025, 0.05 and 0.1. The six-entry
 * table gives C1 Standard and Fine at every height, and gives F1 Superfine in place of Fine.
 */
using System.Collections.Generic;
using PELVILIA.ResinSettings.Enumeration;
using PELVILIA.ResinSettings.LayerHeightRestriction;

namespace PELVILIA.ResinSettings.ResinSettings
{
    public class ResinSettingsByMaterialCastable : ResinSettingsByMaterialBase
    {
        public override ResinMaterialType Material
        {
            get { return ResinMaterialType.L_CASTABLE; }
        }

        public override ResinVersion[] Versions
        {
            // Index 0 is C1 and index 1 is F1. The table addresses versions only by these
            // positions.
            get { return new ResinVersion[] { ResinVersion.C1, ResinVersion.F1 }; }
        }

        public override double[] LayerHeight
        {
            get { return new double[] { 0.025, 0.05, 0.1 }; }
        }

        /// <summary>
        /// F1 at 0.1 offers only Normal (standard), as clear does. The Superfine collection also
        /// withholds 0.1 for castable F1.
        /// </summary>
        protected override Dictionary<string, PrintQuality[]> QualityTable
        {
            get
            {
                // A fresh dictionary is built per read, and it holds one entry for each of the six
                // version-height pairs. Any other pair makes GetQuality throw.
                Dictionary<string, PrintQuality[]> dic = new Dictionary<string, PrintQuality[]>();
                dic.Add(ToQualityKey(Versions[0], LayerHeight[0]), new PrintQuality[] { PrintQuality.QUALITY_STANDARD, PrintQuality.QUALITY_FINE});
                dic.Add(ToQualityKey(Versions[0], LayerHeight[1]), new PrintQuality[] { PrintQuality.QUALITY_STANDARD, PrintQuality.QUALITY_FINE});
                dic.Add(ToQualityKey(Versions[0], LayerHeight[2]), new PrintQuality[] { PrintQuality.QUALITY_STANDARD, PrintQuality.QUALITY_FINE});
                // For F1 at 0.025, GetQuality returns [Standard, Superfine]. The same holds at
                // 0.05 on the next line.
                dic.Add(ToQualityKey(Versions[1], LayerHeight[0]), new PrintQuality[] { PrintQuality.QUALITY_STANDARD, PrintQuality.QUALITY_SUPERFINE});
                dic.Add(ToQualityKey(Versions[1], LayerHeight[1]), new PrintQuality[] { PrintQuality.QUALITY_STANDARD, PrintQuality.QUALITY_SUPERFINE }); 
                dic.Add(ToQualityKey(Versions[1], LayerHeight[2]), new PrintQuality[] { PrintQuality.QUALITY_STANDARD});
                
                return dic;
            }
        }
    }
}
