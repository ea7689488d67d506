/*
 * Defines one printer's resin settings for its base class: seven material setting objects and
 * three supported resin versions, each built fresh by its override.
 */
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings
{
    public class ResinSettingsCollectionNobel10: ResinSettingsCollectionBase
    {
        public ResinSettingsCollectionNobel10(): base()
        { }
        
        /// <summary>
        /// Returns a new array of new material objects on each call, in the order listed.
        /// </summary>
        protected override ResinSettings.ResinSettingsByMaterialBase[] CreateResinSettings()
        {
            return new ResinSettings.ResinSettingsByMaterialBase[] 
            {
					new ResinSettings.ResinSettingsByMaterialClear(),
					new ResinSettings.ResinSettingsByMaterialGray(),
					new ResinSettings.ResinSettingsByMaterialMagenta(),
					new ResinSettings.ResinSettingsByMaterialBlue(),
					new ResinSettings.ResinSettingsByMaterialWhite(),
					new ResinSettings.ResinSettingsByMaterialFlexible(),
                    new ResinSettings.ResinSettingsByMaterialProfessional()
            };
        }

        /// <summary>
        /// Lists only A1, B1 and P1, while seven material objects are created above. No exclusion
        /// tables for layer height or quality are overridden in this class.
        /// </summary>
        protected override ResinVersion[] CreateSupportedResinType()
        {
            return  new ResinVersion[] 
            { 
                ResinVersion.A1,
                ResinVersion.B1,
                ResinVersion.P1
            };
        }
    }
}
