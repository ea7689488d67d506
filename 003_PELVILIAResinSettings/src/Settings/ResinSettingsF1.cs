/*
 * Describes resin version F1, which supports L_CASTABLE at heights 0.025 and 0.050 only. C1 lists
 * the same material with 0.100 added.
 */
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.Settings
{
    public class ResinSettingsF1 : ResinSettingsBase
    {
      public override ResinVersion Name { get { return ResinVersion.F1; } }

      public override ResinMaterialType[] Materials
      {
        get
        {
          return new[]
          {
            ResinMaterialType.L_CASTABLE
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
