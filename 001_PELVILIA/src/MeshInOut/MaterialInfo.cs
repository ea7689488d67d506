/*
 * Holds a resin material and resin version pair, which MeshIO3ws writes as two 32-bit values in
 * the material section of a 3ws file.
 */
using System;

using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.MeshInOut
{
    public class MaterialInfo
    {
        public PELVILIA.ResinSettings.Enumeration.ResinMaterialType Material { get; set; }
        public PELVILIA.ResinSettings.Enumeration.ResinVersion Version { get; set; }
        public MaterialInfo(PELVILIA.ResinSettings.Enumeration.ResinMaterialType material, PELVILIA.ResinSettings.Enumeration.ResinVersion version)
        {
            this.Material = material;
            this.Version  = version;
        }
    }
}
