/*
 * Defines one printer's resin settings: eight material setting objects and six supported resin
 * versions. It also defines two tables that exclude particular layer heights and print qualities
 * for given material and version pairs.
 */
using System.Collections.Generic;
using PELVILIA.ResinSettings.Common;
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings
{
    public class ResinSettingsCollectionNobel10A: ResinSettingsCollectionBase
    {
        public ResinSettingsCollectionNobel10A(): base()
        { }

        protected override ResinSettings.ResinSettingsByMaterialBase[] CreateResinSettings()
        {
            return new ResinSettings.ResinSettingsByMaterialBase[] 
            {
					new ResinSettings.ResinSettingsByMaterialClear(),
					new ResinSettings.ResinSettingsByMaterialMagenta(),
					new ResinSettings.ResinSettingsByMaterialBlue(),
					new ResinSettings.ResinSettingsByMaterialWhite(),
					new ResinSettings.ResinSettingsByMaterialFlexible(),
                    new ResinSettings.ResinSettingsByMaterialCastable(),
                    new ResinSettings.ResinSettingsByMaterialRigid(),
                    new ResinSettings.ResinSettingsByMaterialTough()
            };
        }

        /// <summary>
        /// Keys are ResinPair.ToString() strings, so a lookup has to build the same string from the
        /// same material and version. A repeated key would make the collection initializer throw
        /// ArgumentException, because the initializer calls Dictionary.Add.
        /// </summary>
        protected override Dictionary<string, double[]> CreateUnsupportedLayerHeight()
        {
            return new Dictionary<string, double[]>() 
            {
                {new ResinPair(ResinMaterialType.L_CASTABLE, ResinVersion.F1).ToString(), new double[]{0.1}},
                {new ResinPair(ResinMaterialType.L_RIGID, ResinVersion.D1).ToString(), new double[]{0.025}},
                {new ResinPair(ResinMaterialType.L_TOUGH, ResinVersion.D2).ToString(), new double[]{0.05, 0.025}}  
            };
        }

        /// <summary>
        /// F1, D1 and D2 appear here as well as in the exclusion tables. Those pairs are still
        /// listed, but with some options marked as excluded.
        /// </summary>
        protected override ResinVersion[] CreateSupportedResinType()
        {
            return new ResinVersion[] 
            {
                ResinVersion.A1,
                ResinVersion.B1,
                ResinVersion.C1,
                ResinVersion.D1,
                ResinVersion.D2,
                ResinVersion.F1
            };
        }

        /// <summary>
        /// Castable on F1 is the only pair with an excluded quality, superfine. The layer table
        /// above also excludes 0.1 for that same pair.
        /// </summary>
        protected override Dictionary<string, PrintQuality[]> CreateUnsupportedQuality()
        {
            var unsuportedPrintQuality = new Dictionary<string, PrintQuality[]>() 
            {
                {new ResinPair(ResinMaterialType.L_CASTABLE, ResinVersion.F1).ToString(), new PrintQuality[]{PrintQuality.QUALITY_SUPERFINE}}
            };
            return unsuportedPrintQuality;
        }
    }
}
