/*
 * Defines one printer's resin settings by wrapping each of six material setting objects in
 * ResinSettingsByMaterialEngineer. It lists the same six resin versions as the Nobel10A
 * collection.
 */
using PELVILIA.ResinSettings.Common;
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings
{
    public class ResinSettingsCollectionNobel10AEngVer: ResinSettingsCollectionBase
    {
        public ResinSettingsCollectionNobel10AEngVer(): base()
        { }

        /// <summary>
        /// Each wrapper receives its own newly built inner object. Unlike the Nobel10A collection,
        /// there is no Rigid or Tough entry.
        /// </summary>
        protected override ResinSettings.ResinSettingsByMaterialBase[] CreateResinSettings()
        {
            return new ResinSettings.ResinSettingsByMaterialBase[] 
            {
					new ResinSettings.ResinSettingsByMaterialEngineer(new ResinSettings.ResinSettingsByMaterialClear()),
					new ResinSettings.ResinSettingsByMaterialEngineer(new ResinSettings.ResinSettingsByMaterialMagenta()),
					new ResinSettings.ResinSettingsByMaterialEngineer(new ResinSettings.ResinSettingsByMaterialBlue()),
					new ResinSettings.ResinSettingsByMaterialEngineer(new ResinSettings.ResinSettingsByMaterialWhite()),
					new ResinSettings.ResinSettingsByMaterialEngineer(new ResinSettings.ResinSettingsByMaterialFlexible()),
                    new ResinSettings.ResinSettingsByMaterialEngineer(new ResinSettings.ResinSettingsByMaterialCastable())
            };
        }

        /// <summary>
        /// No exclusion tables are overridden here, so the castable F1 layer and quality exclusions
        /// set in the Nobel10A collection are not repeated for this printer.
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
    }
}
