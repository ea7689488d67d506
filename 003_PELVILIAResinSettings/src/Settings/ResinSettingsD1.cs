/*
 * Describes resin version D1 for L_RIGID at heights 0.025, 0.050 and 0.100, with each getter
 * returning a newly built array. The rigid material class lists D1 alongside D3.
 */
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.Settings
{
    public class ResinSettingsD1 : ResinSettingsBase
    {
      public override ResinVersion Name { get { return ResinVersion.D1; } }

      public override ResinMaterialType[] Materials
      {
        get
        {
          return new[]
          {
            ResinMaterialType.L_RIGID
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
