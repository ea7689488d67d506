/*
 * Describes resin version A1, which lists five materials (clear, grey, magenta, blue and white)
 * and heights 0.025, 0.050 and 0.100. Each getter returns a new array per call.
 */
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.Settings
{
    public class ResinSettingsA1 : ResinSettingsBase
    {
      public override ResinVersion Name { get { return ResinVersion.A1; } }

      /// <summary>
      /// E2 also lists L_GREY, so one material can appear under several versions.
      /// </summary>
      public override ResinMaterialType[] Materials
      {
        get
        {
          return new[]
          {
            ResinMaterialType.L_CLEAR,
            ResinMaterialType.L_GREY,
            ResinMaterialType.L_MAGENTA,
            ResinMaterialType.L_BLUE,
            ResinMaterialType.L_WHITE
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
            0.100
          };
        }
      }
    }
}
