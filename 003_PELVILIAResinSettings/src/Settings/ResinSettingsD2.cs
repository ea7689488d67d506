/*
 * Describes resin version D2, which supports only L_TOUGH. It returns heights 0.025, 0.050 and
 * 0.100 in ascending order as a new array on each access.
 */
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.Settings
{
    public class ResinSettingsD2 : ResinSettingsBase
    {
      public override ResinVersion Name { get { return ResinVersion.D2; } }

      public override ResinMaterialType[] Materials
      {
        get
        {
          return new[]
          {
            ResinMaterialType.L_TOUGH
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
