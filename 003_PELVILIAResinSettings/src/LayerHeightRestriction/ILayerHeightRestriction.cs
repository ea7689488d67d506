/*
 * Declares a minimum layer height lookup, either with no arguments or for a given material and
 * version.
 */
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.LayerHeightRestriction
{
    public interface ILayerHeightRestriction
    {
      double GetMinLayerHeight();
      double GetMinLayerHeight(ResinMaterialType material, ResinVersion type);
    }
}
