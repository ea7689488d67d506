/*
 * Describes one resin material through its versions, layer heights and a quality table keyed by
 * version and height. GetQuality reads that table with the same key builder that subclasses use to
 * fill it.
 */
using System.Collections.Generic;
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.ResinSettings
{
	public abstract class ResinSettingsByMaterialBase
	{
		public abstract ResinMaterialType Material { get; }

        public abstract ResinVersion[] Versions { get; }

        public abstract double[] LayerHeight { get; }

		public virtual bool IsProfessional
		{
			get { return false; }
		}

		protected abstract Dictionary<string, PrintQuality[]> QualityTable { get; }

		public virtual PrintQuality[] GetQuality(ResinVersion version, double layerHeight)
		{
            return QualityTable[ToQualityKey(version, layerHeight)];
		}

		protected string ToQualityKey(ResinVersion version, double layerHeight)
		{
			// The key is the enum name plus the current-culture text of the double, so G2 with
			// 0.05 gives "G2-0.05". A pair with no entry makes GetQuality's indexer throw
			// KeyNotFoundException.
			return string.Format("{0}-{1}", version.ToString(), layerHeight.ToString());
        }
    }
}
