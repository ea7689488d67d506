/*
 * Suggests a minimum layer height for NOBEL10 from a print prediction and a model height, both
 * captured at construction; the material-and-version overload ignores its arguments.
 */
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.LayerHeightRestriction
{
    public class LayerHeightRestrictionNobel10 : ILayerHeightRestriction
    {
        private double _PrintPredict;
        private double _ModelHeight;
        private static double MAX_PRINT = 100000000.0;
        private static double SCALE_25MICRON = 0.25;
        private static double SCALE_50MICRON = 0.50;

        public LayerHeightRestrictionNobel10(double printPredict, double modelHeight) : base( )
        {
            _PrintPredict = printPredict;
            _ModelHeight = modelHeight;
        }

        public double GetMinLayerHeight(ResinMaterialType material, ResinVersion type)
        {
            return GetMinLayerHeight();
        }

        public double GetMinLayerHeight()
        {
            double layerHeightSuggestion = 0;

            // This test reduces to printPredict >= 25,000,000, since 25,000,000 / 0.25 =
            // 100,000,000. Below that, no minimum applies: for example, 20,000,000 gives 0.
            if (_PrintPredict / SCALE_25MICRON >= MAX_PRINT)
            {
                if (_ModelHeight > 100.0)
                {
                    // This holds when printPredict <= 50,000,000. For example, 30,000,000 with
                    // height 120 gives 0.05, while 60,000,000 with height 120 gives 0.10.
                    if (_PrintPredict / SCALE_50MICRON <= MAX_PRINT)
                    {
                        // 0.05 is suggested
                        layerHeightSuggestion = 0.05;
                    }
                    else
                    {
                        // 0.1 is suggested
                        layerHeightSuggestion = 0.10;
                    }
                }
                else
                {
                    // Models up to 100 high get 0.05 once the prediction passes the outer test.
                    layerHeightSuggestion = 0.05;
                }
            }


            return layerHeightSuggestion;
        }
    }
}
