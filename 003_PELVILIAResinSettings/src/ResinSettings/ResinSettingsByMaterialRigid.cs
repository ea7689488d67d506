/*
 * Describes the L_RIGID material across versions D1 and D3 at heights 0.025, 0.050 and 0.100. The
 * quality table has five keys: D1 at 0.050 and 0.100 allowing standard and fine, and D3 at all
 * three heights allowing standard only.
 */
using System.Collections.Generic;
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.ResinSettings
{
    public class ResinSettingsByMaterialRigid : ResinSettingsByMaterialBase
    {
        public override ResinMaterialType Material { get { return ResinMaterialType.L_RIGID; } }

        public override ResinVersion[] Versions
        {
          get
          {
            return new[]
            {
              ResinVersion.D1,
              ResinVersion.D3,
            };
          }
        }

        public override double[] LayerHeight
        {
          get
          {
            return new[]
            {
              0.025,
              0.050,
              0.100,
            };
          }
        }

        protected override Dictionary<string, PrintQuality[]> QualityTable
        {
          get
          {
            var table = new Dictionary<string, PrintQuality[]>();

            // The D1 rows start at LayerHeight[1], so this table has no D1 key for 0.025.
            table.Add(ToQualityKey(Versions[0], LayerHeight[1]), new[]
            {
              PrintQuality.QUALITY_STANDARD, PrintQuality.QUALITY_FINE
            });

            table.Add(ToQualityKey(Versions[0], LayerHeight[2]), new[]
            {
              PrintQuality.QUALITY_STANDARD, PrintQuality.QUALITY_FINE
            });

            // Versions[1] is D3, which gets one row for each of the three heights.
            table.Add(ToQualityKey(Versions[1], LayerHeight[0]), new[]
            {
              PrintQuality.QUALITY_STANDARD
            });

            table.Add(ToQualityKey(Versions[1], LayerHeight[1]), new[]
            {
              PrintQuality.QUALITY_STANDARD
            });

            table.Add(ToQualityKey(Versions[1], LayerHeight[2]), new[]
            {
              PrintQuality.QUALITY_STANDARD
            });

            return table;
          }
        }
    }
}
