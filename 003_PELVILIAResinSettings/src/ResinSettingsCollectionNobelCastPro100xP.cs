/*
 * Defines one printer's resin settings: castable and high-temperature material objects and seven
 * supported resin versions. It also defines a layer-height exclusion table keyed by ResinPair
 * strings.
 */
using System.Collections.Generic;
using PELVILIA.ResinSettings.Common;
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings
{
    public class ResinSettingsCollectionNobelCastPro100xP: ResinSettingsCollectionBase
    {
        public ResinSettingsCollectionNobelCastPro100xP() : base()
        { }
        
        /// <summary>
        /// Only two material objects are created, against the seven versions listed below.
        /// </summary>
        protected override ResinSettings.ResinSettingsByMaterialBase[] CreateResinSettings()
        {
            return new ResinSettings.ResinSettingsByMaterialBase[] 
            {
					new ResinSettings.ResinSettingsByMaterialCastable(),
					new ResinSettings.ResinSettingsByMaterialHighTemp(),
            };
        }

        /// <summary>
        /// Besides castable on F1, the table holds entries for biomedical on G1 and G2. As in the
        /// other collections, its keys must match the ToString form used when looking them up.
        /// </summary>
        protected override Dictionary<string, double[]> CreateUnsupportedLayerHeight()
        {
            return new Dictionary<string, double[]>() 
            {
                {new ResinPair(ResinMaterialType.L_CASTABLE, ResinVersion.F1).ToString(), new double[]{0.1}},
                {new ResinPair(ResinMaterialType.L_BIOMEDICAL, ResinVersion.G1).ToString(), new double[]{0.05, 0.025}},
                {new ResinPair(ResinMaterialType.L_BIOMEDICAL, ResinVersion.G2).ToString(), new double[]{0.025}}
            };
        }

        /// <summary>
        /// D3, E2, P3 and K1 are listed here but not in the Nobel10A list. E1 and G1 are shared
        /// with the DentPro and PartPro collections.
        /// </summary>
        protected override ResinVersion[] CreateSupportedResinType()
        {
            return new ResinVersion[] 
            {
                ResinVersion.E1,
                ResinVersion.F1,
                ResinVersion.G1,
                ResinVersion.D3,
                ResinVersion.E2,
                ResinVersion.P3,
                ResinVersion.K1,
            };
        }
    }
}
