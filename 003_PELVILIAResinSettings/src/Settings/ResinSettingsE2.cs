/*
 * Describes resin version E2, which supports only L_GREY at heights 0.025, 0.050 and 0.100. A1
 * also lists L_GREY, so grey maps to more than one version.
 */
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.Settings
{
    public class ResinSettingsE2 : ResinSettingsBase
    {
      public override ResinVersion Name { get { return ResinVersion.E2; } }

      public override ResinMaterialType[] Materials
      {
        get
        {
          return new[]
          {
            ResinMaterialType.L_GREY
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
