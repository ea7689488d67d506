/*
 * Defines one printer's resin settings: gray, rigid and high-temperature material objects, seven
 * supported resin versions and a layer-height exclusion table.
 */
using System.Collections.Generic;
using PELVILIA.ResinSettings.Common;
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings
{
    public class ResinSettingsCollectionNobelPartPro100xP: ResinSettingsCollectionBase
    {
        public ResinSettingsCollectionNobelPartPro100xP() : base()
        { }
        
        protected override ResinSettings.ResinSettingsByMaterialBase[] CreateResinSettings()
        {
            return new ResinSettings.ResinSettingsByMaterialBase[] 
            {
					new ResinSettings.ResinSettingsByMaterialGray(),  
                    new ResinSettings.ResinSettingsByMaterialRigid(),
                    new ResinSettings.ResinSettingsByMaterialHighTemp(),
            };
        }
        /// <summary>
        /// Holds the same three entries as the CastPro table, including castable and biomedical
        /// pairs, although no castable or biomedical object is created above. A new dictionary is
        /// built on each call.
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
        /// Lists the same seven versions as the CastPro collection, with E2 moved up to second
        /// place. The two lists are separate arrays, so editing one leaves the other unchanged.
        /// </summary>
        protected override ResinVersion[] CreateSupportedResinType()
        {
            return new ResinVersion[] 
            {
                ResinVersion.E1,
                ResinVersion.E2,
                ResinVersion.F1,
                ResinVersion.G1,
                ResinVersion.D3,
                ResinVersion.P3,
                ResinVersion.K1,
            };
        }
    }
}
