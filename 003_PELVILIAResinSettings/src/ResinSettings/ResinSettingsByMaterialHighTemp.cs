/*
 * Describes the L_HIGH_TEMP material for version K1 at heights 0.025 and 0.050, with standard
 * quality allowed at both. Each getter builds a new array or dictionary on every access, so
 * changes a caller makes to a returned array do not reach later calls.
 */
using System.Collections.Generic;
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.ResinSettings
{
    /// <summary>
    /// Has no access modifier, so the class is internal to its assembly.
    /// </summary>
    class ResinSettingsByMaterialHighTemp : ResinSettingsByMaterialBase
    {
        public override ResinMaterialType Material { get { return ResinMaterialType.L_HIGH_TEMP; } }

        public override ResinVersion[] Versions
        {
          get
          {
            return new[]
            {
              ResinVersion.K1,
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
            };
          }
        }

        protected override Dictionary<string, PrintQuality[]> QualityTable
        {
          get
          {
            var table = new Dictionary<string, PrintQuality[]>();

            table.Add(ToQualityKey(Versions[0], LayerHeight[0]), new[]
            {
              PrintQuality.QUALITY_STANDARD
            });

            table.Add(ToQualityKey(Versions[0], LayerHeight[1]), new[]
            {
              PrintQuality.QUALITY_STANDARD
            });

            return table;
          }
        }
    }
}
