/*
 * Chooses the layer-height restriction for a printer type. Only NOBEL10 uses both the print
 * prediction and the height, NOBEL10A uses just the height, and every other accepted type gets the
 * superfine restriction, whose minimum is always 0.
 */
using System;
using PELVILIA.NobelLib.Enumeration;

namespace PELVILIA.ResinSettings.LayerHeightRestriction
{
    public class LayerHeightRestrictionFactory
    {
        public static ILayerHeightRestriction Create(PrinterType printer, double printPredict, double maxHeight)
        {
            if (printer == PrinterType.NOBEL10)
            {
                return new LayerHeightRestrictionNobel10(printPredict, maxHeight);
            }
            else if (printer == PrinterType.NOBEL10A)
            {
                return new LayerHeightRestrictionNobel10A(maxHeight);
            }
            else if (printer == PrinterType.NOBEL10SF)
            {
                return new LayerHeightRestrictionNobelSuperfine();
            }
            else if (printer == PrinterType.NSF_ENG_EVT ||
                     printer == PrinterType.PART_PRO50)
            {
                return new LayerHeightRestrictionNobelSuperfine();
            }
            else if(printer == PrinterType.CAST_PRO || printer == PrinterType.PART_PRO80)
            {
                // CAST_PRO and PART_PRO80 get the superfine restriction here, not the CastPro or
                // PartPro classes.
                return new LayerHeightRestrictionNobelSuperfine();
            }
            else if (printer == PrinterType.PART_PRO30NSF_ENG_VER)
            {
                return new LayerHeightRestrictionNobelSuperfine();
            }
            else
            {
                // Any type without a branch above throws ArgumentException naming the type.
                throw new ArgumentException(string.Format("{0} is not implemented.", printer));
            }
        }
    }
}
