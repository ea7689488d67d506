/*
 * Describes the L_WHITE material for version A1 at heights 0.025, 0.050 and 0.100, allowing
 * standard and fine quality at every height. Its data matches the magenta class except for the
 * material value.
 */
using System.Collections.Generic;
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.ResinSettings
{
    public class ResinSettingsByMaterialWhite : ResinSettingsByMaterialBase
    {
        public override ResinMaterialType Material { get { return ResinMaterialType.L_WHITE; } }

        public override ResinVersion[] Versions
        {
          get
          {
            return new[]
            {
              ResinVersion.A1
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

            // Each row reads Versions[0] and LayerHeight by index, so the three rows stay aligned
            // only while both arrays keep their order. A duplicate key would make Dictionary.Add
            // throw.
            table.Add(ToQualityKey(Versions[0], LayerHeight[0]), new[]
            {
              PrintQuality.QUALITY_STANDARD, PrintQuality.QUALITY_FINE
            });

            table.Add(ToQualityKey(Versions[0], LayerHeight[1]), new[]
            {
              PrintQuality.QUALITY_STANDARD, PrintQuality.QUALITY_FINE
            });

            table.Add(ToQualityKey(Versions[0], LayerHeight[2]), new[]
            {
              PrintQuality.QUALITY_STANDARD, PrintQuality.QUALITY_FINE
            });

            return table;
          }
        }
    }
}
