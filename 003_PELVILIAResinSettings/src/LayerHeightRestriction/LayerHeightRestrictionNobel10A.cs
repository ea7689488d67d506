/*
 * Suggests a minimum layer height for NOBEL10A from the model height alone, and exempts F1
 * L_CASTABLE resin from any minimum.
 */
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.LayerHeightRestriction
{
    public class LayerHeightRestrictionNobel10A : ILayerHeightRestriction
    {
        private double _ModelHeight;

        public LayerHeightRestrictionNobel10A(double modelHeight)
            : base()
        {
            _ModelHeight = modelHeight;
        }

        public double GetMinLayerHeight(ResinMaterialType material, ResinVersion type)
        {
            // Only this exact material and version pair bypasses the height rule.
            if (material == ResinMaterialType.L_CASTABLE && type == ResinVersion.F1)
            {
                return 0;
            }
            return GetMinLayerHeight();
        }

        public double GetMinLayerHeight()
        {
            double layerHeightSuggestion = 0;
            // Both bounds are strict: height 50 gives 0, 75 gives 0.05, exactly 100 still gives
            // 0.05, and 101 gives 0.1.
            if (_ModelHeight > 50.0)
            {
                if (_ModelHeight > 100.0)
                {
                    layerHeightSuggestion = 0.1;
                }
                else
                {
                    layerHeightSuggestion = 0.05;
                }
            }


            return layerHeightSuggestion;
        }
    }
}
