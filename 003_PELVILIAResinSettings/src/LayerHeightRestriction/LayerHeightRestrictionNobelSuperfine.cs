/*
 * Layer-height restriction with no minimum, which the factory returns for most printer types: both
 * overloads return 0, and the material and version are ignored.
 */
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.LayerHeightRestriction
{
    public class LayerHeightRestrictionNobelSuperfine : ILayerHeightRestriction
    {
        public LayerHeightRestrictionNobelSuperfine() : base()
        {

        }

        public double GetMinLayerHeight(ResinMaterialType material, ResinVersion type)
        {
            return GetMinLayerHeight();
        }

        public double GetMinLayerHeight()
        {
            return 0;
        }
    }
}
