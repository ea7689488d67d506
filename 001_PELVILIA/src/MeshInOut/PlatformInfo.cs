/*
 * Wraps the printer type that MeshIO3ws writes as one 32-bit value in the platform section.
 */
using PELVILIA.NobelLib.Enumeration;

namespace PELVILIA.MeshInOut
{
    public class PlatformInfo
    {
        public PELVILIA.NobelLib.Enumeration.PrinterType Platform { get; set; }
        public PlatformInfo(PELVILIA.NobelLib.Enumeration.PrinterType platform)
        {
            this.Platform = platform;
        }
    }
}
