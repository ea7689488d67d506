/*
 * Describes resin version C1 for L_CASTABLE at heights 0.025, 0.050 and 0.100. F1 also lists
 * L_CASTABLE, but with only the two lower heights.
 */
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.Settings
{
    public class ResinSettingsC1 : ResinSettingsBase
    {
      public override ResinVersion Name { get { return ResinVersion.C1; } }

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
            0.100,
          };
        }
      }
    }
}
