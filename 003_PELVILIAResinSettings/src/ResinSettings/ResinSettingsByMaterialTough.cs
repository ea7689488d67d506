/*
 * Describes the L_TOUGH material for version D2 at the single height 0.100, where standard and
 * fine quality are allowed.
 */
using System.Collections.Generic;
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.ResinSettings
{
    public class ResinSettingsByMaterialTough : ResinSettingsByMaterialBase
    {
        public override ResinMaterialType Material { get { return ResinMaterialType.L_TOUGH; } }

        public override ResinVersion[] Versions
        {
          get
          {
            return new[]
            {
              ResinVersion.D2,
            };
          }
        }

        public override double[] LayerHeight
        {
          get
          {
            return new[]
            {
              0.100,
            };
          }
        }

        protected override Dictionary<string, PrintQuality[]> QualityTable
        {
          get
          {
            var table = new Dictionary<string, PrintQuality[]>();

            // With one version and one height, the table holds exactly one key. Adding a height to
            // LayerHeight adds no row unless a row is also added here.
            table.Add(ToQualityKey(Versions[0], LayerHeight[0]), new[]
            {
              PrintQuality.QUALITY_STANDARD, PrintQuality.QUALITY_FINE
            });

            return table;
          }
        }
    }
}
