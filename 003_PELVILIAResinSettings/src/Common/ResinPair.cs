/*
 * Holds a resin material and version, set once in the constructor because both setters are
 * private, and prints them as material and version joined by a colon.
 */
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.Common
{
    public class ResinPair
    {
        public ResinMaterialType Material { get; private set; }
        public ResinVersion Version { get; private set; }

        public ResinPair(ResinMaterialType material, ResinVersion version)
        {
            Material = material;
            Version = version;
        }

        public override string ToString()
        {
            return string.Format("{0}:{1}", Material.ToString(), Version.ToString());
        }
    }
}
