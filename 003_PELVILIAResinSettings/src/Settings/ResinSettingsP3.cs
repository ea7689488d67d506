/*
 * Describes resin version P3, with the same material and heights as P1. The professional material
 * class lists it as Versions[1] and allows standard quality at each height.
 */
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.Settings
{
    public class ResinSettingsP3 : ResinSettingsBase
    {
      public override ResinVersion Name { get { return ResinVersion.P3; } }

      public override ResinMaterialType[] Materials
      {
        get
        {
          return new[]
          {
            ResinMaterialType.L_PROFESSIONAL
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
