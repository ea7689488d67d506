/*
 * Describes the L_MAGENTA material for version A1 at heights 0.025, 0.050 and 0.100, allowing
 * standard and fine quality at each. QualityTable builds a fresh dictionary on every access, with
 * one ToQualityKey key for each version and height pair.
 */
using System.Collections.Generic;
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.ResinSettings
{
    public class ResinSettingsByMaterialMagenta : ResinSettingsByMaterialBase
    {
        public override ResinMaterialType Material { get { return ResinMaterialType.L_MAGENTA; } }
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
              0.100
            };
          }
        }

        protected override Dictionary<string, PrintQuality[]> QualityTable
        {
          get
          {
            var table = new Dictionary<string, PrintQuality[]>();

            // Rows pick the version and height by index into the arrays above. For example,
            // Versions[0] with LayerHeight[2] gives the A1 and 0.100 key, so adding a height also
            // needs a new row here.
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
