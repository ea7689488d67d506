/*
 * Groups a 3ws file's name, time, platform and material. A new instance has a 256-character name
 * buffer, printer type NN, and UKResin as both material and version.
 */
using System;

using PELVILIA.MeshInOut;

namespace PELVILIA.MeshInOut._3ws
{
    public class ThreeWSInfo
    {
        public Char[] name;
        public DateTime time;
        public PlatformInfo Platform;
        public MaterialInfo Material;
        public ThreeWSInfo()
        {
            name = new Char[256];
            Platform = new PlatformInfo(PELVILIA.NobelLib.Enumeration.PrinterType.NN);
            Material = new MaterialInfo(PELVILIA.ResinSettings.Enumeration.ResinMaterialType.UKResin, PELVILIA.ResinSettings.Enumeration.ResinVersion.UKResin);
        }
    }
}
