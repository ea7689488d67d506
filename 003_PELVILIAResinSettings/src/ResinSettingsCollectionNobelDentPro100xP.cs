/*
 * Defines one printer's resin settings: purple and biomedical material objects and the versions E1
 * and G2. No exclusion tables are overridden.
 */
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings
{
    public class ResinSettingsCollectionNobelDentPro100xP: ResinSettingsCollectionBase
    {
        public ResinSettingsCollectionNobelDentPro100xP() : base()
        { }
        
        protected override ResinSettings.ResinSettingsByMaterialBase[] CreateResinSettings()
        {
            return new ResinSettings.ResinSettingsByMaterialBase[] 
            {
					new ResinSettings.ResinSettingsByMaterialPurple(),  
                    new ResinSettings.ResinSettingsByMaterialBiomedical(),
            };
        }
        
        /// <summary>
        /// Other collections' tables exclude 0.025 for biomedical on G2. This one sets no such
        /// exclusion.
        /// </summary>
        protected override ResinVersion[] CreateSupportedResinType()
        {
            return new ResinVersion[] 
            {
                ResinVersion.E1,
                ResinVersion.G2,
            };
        }
    }
}
