/*
 * Builds a new power table for a printer type, so each call reruns that subclass's
 * InnerCreateTable. NOBEL10 yields null, so callers must check for null before calling GetTable,
 * and unlisted types throw.
 */
using System;
using PELVILIA.NobelLib.Enumeration;

namespace PELVILIA.ResinSettings.PowerTableSettings
{
    public class PowerTableFactory
    {
        #region Functions
        public static PowerTableBase Create(PrinterType printer)
        {
            if (printer == PrinterType.NOBEL10A || printer == PrinterType.NOBEL10SF)
            {
                // NOBEL10A and NOBEL10SF share one table class.
                return new PowerTableN10();
            }
            else if (printer == PrinterType.NSF_ENG_EVT)
            {
                return new PowerTableNSF();
            }
            else if (printer == PrinterType.CAST_PRO)
            {
                return new PowerTableCastPro();
            }
            else if (printer == PrinterType.PART_PRO80)
            {
                return new PowerTablePartPro();
            }
            else if (printer == PrinterType.PART_PRO30NSF_ENG_VER)
            {
                return new PowerTableNSFEngVer();
            }
            else if (printer == PrinterType.NOBEL10)
            {
                return null;
            }
            else
            {
                // PART_PRO50, which the layer-height factory accepts, reaches this branch and
                // throws.
                throw new ArgumentException(string.Format("{0} type is not implemented.", printer.ToString()));
            }
        }
        #endregion
    }
}
