/*
 * Describes the L_PROFESSIONAL material, shared by versions P1 and P3, at heights 0.025, 0.050 and
 * 0.100 with standard quality only. The quality table holds all six version and height
 * combinations and is rebuilt on every access.
 */
using System.Collections.Generic;
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.ResinSettings
{
    public class ResinSettingsByMaterialProfessional : ResinSettingsByMaterialBase
    {
        /// <summary>
        /// Returns true for this material; no other material class shown overrides this member.
        /// </summary>
        public override bool IsProfessional { get { return true; } }
        public override ResinMaterialType Material { get { return ResinMaterialType.L_PROFESSIONAL; } }

        public override ResinVersion[] Versions
        {
          get
          {
            return new[]
            {
              ResinVersion.P1,
              ResinVersion.P3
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

            // The first three rows pair P1 with each height in order, and the next three do the
            // same for P3. Dictionary.Add throws on a repeated key, so each pair must appear
            // exactly once.
            table.Add(ToQualityKey(Versions[0], LayerHeight[0]), new[]
            {
              PrintQuality.QUALITY_STANDARD
            });

            table.Add(ToQualityKey(Versions[0], LayerHeight[1]), new[]
            {
              PrintQuality.QUALITY_STANDARD
            });

            table.Add(ToQualityKey(Versions[0], LayerHeight[2]), new[]
            {
              PrintQuality.QUALITY_STANDARD
            });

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
