/*
 * Describes resin version E1, which supports only L_PURPLE, at heights 0.025, 0.050 and 0.100. The
 * purple material class names E1 as its sole version.
 */
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.Settings
{
    public class ResinSettingsE1 : ResinSettingsBase
    {
      public override ResinVersion Name { get { return ResinVersion.E1; } }

      public override ResinMaterialType[] Materials
      {
        get
        {
          return new[]
          {
            ResinMaterialType.L_PURPLE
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
