/*
 * Lists the resin materials that each material class returns as Material and that the version
 * classes list under Materials.
 */
namespace PELVILIA.ResinSettings.Enumeration
{
    public enum ResinMaterialType
    {
      L_CLEAR,
      L_GREY,
      L_MAGENTA,
      L_BLUE,
      L_WHITE,
      L_FLEX,
      L_CASTABLE,
      L_PURPLE,
      L_PROFESSIONAL,
      L_RIGID,
      L_TOUGH,
      L_BIOMEDICAL,
      L_HIGH_TEMP,
      UKResin
    }
}
