using System;
using System.Collections.Generic;
using PELVILIA.NobelLib.Enumeration;

namespace QuickTool
{
    /// <summary>
    /// Translates between a printer's device name and its printer type.
    /// </summary>
    public static class PropertyTranslator
    {
        private static readonly Dictionary<PrinterType, String> deviceNames = new Dictionary<PrinterType, String>
        {
            { PrinterType.PT_N10, "XYZprinter Nobel 1.0" },
            { PrinterType.PT_N10A, "XYZprinter Nobel 1.0A" },
            { PrinterType.PT_NSF, "XYZprinter Nobel Superfine" },
            { PrinterType.PT_NSF20, "XYZprinter Nobel Superfine 2.0" },
            { PrinterType.PT_NCASTPRO100XP, "XYZprinter Cast-Pro 100XP" },
            { PrinterType.PT_NDENTPRO100XP, "XYZprinter Dent-Pro 100XP" },
            { PrinterType.PT_NPARTPRO100XP, "XYZprinter Part-Pro 100XP" }
        };

        /// <summary>
        /// The printer type of a device name; PT_NA for a name that is not known.
        /// </summary>
        public static PrinterType ToPrinterType(String deviceName)
        {
            foreach (KeyValuePair<PrinterType, String> pair in deviceNames)
            {
                if (pair.Value == deviceName)
                    return pair.Key;
            }
            return PrinterType.PT_NA;
        }

        /// <summary>
        /// The device name of a printer type; "NA" for no printer or one that is not known.
        /// </summary>
        public static String ToDeviceName(PrinterType type)
        {
            String name;
            return deviceNames.TryGetValue(type, out name) ? name : "NA";
        }
    }
}
