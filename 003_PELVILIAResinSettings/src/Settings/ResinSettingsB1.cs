/*
 * Describes resin version B1, which offers only the L_FLEX material at the single height 0.100,
 * with arrays rebuilt on each property access.
 */
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.Settings
{
    public class ResinSettingsB1 : ResinSettingsBase
    {
      public override ResinVersion Name { get { return ResinVersion.B1; } }

      public override ResinMaterialType[] Materials
      {
        get
        {
          return new[]
          {
            ResinMaterialType.L_FLEX
          };
        }
      }

      public override double[] LayerHeight
      {
        get
        {
          return new[]
          {
            0.100
          };
        }
      }
    }
}
