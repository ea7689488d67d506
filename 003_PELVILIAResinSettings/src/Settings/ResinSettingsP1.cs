/*
 * Describes resin version P1, which supports L_PROFESSIONAL at heights 0.025, 0.050 and 0.100. P3
 * returns the same material and heights and differs only in Name.
 */
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.Settings
{
    public class ResinSettingsP1 : ResinSettingsBase
    {
      public override ResinVersion Name { get { return ResinVersion.P1; } }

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
