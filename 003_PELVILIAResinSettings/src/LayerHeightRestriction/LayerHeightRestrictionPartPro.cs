/*
 * Layer-height restriction with no minimum: the material-and-version overload ignores its
 * arguments and defers to the parameterless one, which returns 0.
 */
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.LayerHeightRestriction
{
    public class LayerHeightRestrictionPartPro : ILayerHeightRestriction
    {
        public LayerHeightRestrictionPartPro() : base() { }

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
