/*
 * Wraps another material's settings and takes its material, versions and quality lookups from it.
 * It fixes its own layer heights and reports itself as not professional.
 */
using System.Collections.Generic;
using PELVILIA.ResinSettings.Enumeration;
using PELVILIA.ResinSettings.LayerHeightRestriction;

namespace PELVILIA.ResinSettings.ResinSettings
{
    public class ResinSettingsByMaterialEngineer : ResinSettingsByMaterialBase
    {
        private ResinSettingsByMaterialBase _RealSettings;
        /// <summary>
        /// The wrapped object is used by every delegating member, so passing null leads to
        /// NullReferenceException on first use.
        /// </summary>
        public ResinSettingsByMaterialEngineer(ResinSettingsByMaterialBase realSettings)
        {
            _RealSettings = realSettings;
        }

        public override ResinMaterialType Material
        {
            get { return _RealSettings.Material; }
        }

        public override ResinVersion[] Versions
        {
            get { return _RealSettings.Versions; }
        }

        public override double[] LayerHeight
        {
            // The list is fixed at three heights whatever the wrapped object lists. GetQuality
            // still returns a result only for heights present in the wrapped table.
            get { return new double[] { 0.025, 0.05, 0.1 }; }
        }

        protected override Dictionary<string, PrintQuality[]> QualityTable
        {
            // This table is empty and is not read, because GetQuality below is overridden to go to
            // the wrapped object.
            get { return new Dictionary<string, PrintQuality[]>(); }
        }

        public override PrintQuality[] GetQuality(ResinVersion version, double layerHeight)
        {
            return _RealSettings.GetQuality(version, layerHeight);
        }

        public override bool IsProfessional
        {
            get
            {
                return false;
            }
        }
    }
}
