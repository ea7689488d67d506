/*
 * Blue resin settings with one version across heights 0.025, 0.05 and 0.1. Each height is keyed to
 * its own two-quality array.
 */
using System.Collections.Generic;
using PELVILIA.ResinSettings.Enumeration;
using PELVILIA.ResinSettings.LayerHeightRestriction;

namespace PELVILIA.ResinSettings.ResinSettings
{
    /// <summary>
    /// Blue resin comes only in version A1. Every one of its layer heights offers Normal and Fine.
    /// </summary>
    public class ResinSettingsByMaterialBlue : ResinSettingsByMaterialBase
    {
        public override ResinMaterialType Material
        {
            get { return ResinMaterialType.L_BLUE; }
        }

        public override ResinVersion[] Versions
        {
            // The table indexes Versions[0] in every entry, so this array must keep A1 at position
            // 0.
            get { return new ResinVersion[] { ResinVersion.A1};  }
        }

        public override double[] LayerHeight
        {
            get { return new double[] { 0.025, 0.05, 0.1 }; }
        }

        protected override Dictionary<string, PrintQuality[]> QualityTable
        {
            get
            {
                // The table is rebuilt on each read. Each Add uses the base key builder, so the
                // keys match what GetQuality computes for the same version and height.
                Dictionary<string, PrintQuality[]> dic = new Dictionary<string, PrintQuality[]>();
                // LayerHeight[0] is 0.025, so this entry serves GetQuality(A1, 0.025). The next
                // two lines cover 0.05 and 0.1 in array order.
                dic.Add(ToQualityKey(Versions[0], LayerHeight[0]), new PrintQuality[] { PrintQuality.QUALITY_STANDARD,  PrintQuality.QUALITY_FINE});
                dic.Add(ToQualityKey(Versions[0], LayerHeight[1]), new PrintQuality[] { PrintQuality.QUALITY_STANDARD, PrintQuality.QUALITY_FINE });
                dic.Add(ToQualityKey(Versions[0], LayerHeight[2]), new PrintQuality[] { PrintQuality.QUALITY_STANDARD, PrintQuality.QUALITY_FINE });
                return dic;
            }
        }
    }
}
