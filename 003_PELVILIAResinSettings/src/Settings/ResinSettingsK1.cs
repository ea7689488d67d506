/*
 * Describes resin version K1, which supports only L_HIGH_TEMP at heights 0.025 and 0.050, the same
 * two heights the high-temp material class lists for K1.
 */
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.Settings
{
    public class ResinSettingsK1 : ResinSettingsBase
    {
      public override ResinVersion Name { get { return ResinVersion.K1; } }

      public override ResinMaterialType[] Materials
      {
        get
        {
          return new[]
          {
            ResinMaterialType.L_HIGH_TEMP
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
    }
}
