/*
 * Describes the L_PURPLE material for version E1 at heights 0.025, 0.050 and 0.100. Superfine
 * quality is offered at the two lower heights, while 0.100 allows standard only.
 */
using System.Collections.Generic;
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.ResinSettings
{
    public class ResinSettingsByMaterialPurple : ResinSettingsByMaterialBase
    {
        public override ResinMaterialType Material { get { return ResinMaterialType.L_PURPLE; } }

        public override ResinVersion[] Versions
        {
          get
          {
            return new[]
            {
              ResinVersion.E1
            };
          }
        }

        /// <summary>
        /// QualityTable reads this array by index, so inserting a height anywhere but the end
        /// shifts which quality list each height receives.
        /// </summary>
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

            table.Add(ToQualityKey(Versions[0], LayerHeight[0]), new[]
            {
              PrintQuality.QUALITY_STANDARD, PrintQuality.QUALITY_SUPERFINE
            });

            table.Add(ToQualityKey(Versions[0], LayerHeight[1]), new[]
            {
              PrintQuality.QUALITY_STANDARD, PrintQuality.QUALITY_SUPERFINE
            });

            // LayerHeight[2] is 0.100, the only E1 height without superfine.
            table.Add(ToQualityKey(Versions[0], LayerHeight[2]), new[]
            {
              PrintQuality.QUALITY_STANDARD
            });

            return table;
          }
        }
    }
}
