/*
 * Lists which printer types count as SLA and which as VPD; PrinterSettings uses these lists to
 * decide whether a connected model is supported. Each getter builds a new list, so a caller's
 * changes never affect later reads. PT_NSF20 appears in neither list.
 */
using System.Collections.Generic;
using PELVILIA.NobelLib.Enumeration;

namespace PELVILIA.Config.Printer
{
    public static class SupportPrinterType
    {
        public static List<PrinterType> SLAPrinters
        {
            get
            {
                return new List<PrinterType> 
                {
                    PrinterType.PT_N10,
                    PrinterType.PT_N10A
                };
            }
        }

        public static List<PrinterType> VPDPrinters
        {
            get
            {
                return new List<PrinterType> 
                {
                    PrinterType.PT_NSF,
                    PrinterType.PT_NCASTPRO100XP,
                    PrinterType.PT_NDENTPRO100XP,
                    PrinterType.PT_NPARTPRO100XP
                };
            }
        }
    }
}
