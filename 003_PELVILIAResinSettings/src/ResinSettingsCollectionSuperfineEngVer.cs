/*
 * Builds an engineering variant of the Superfine collection by wrapping five materials in
 * ResinSettingsByMaterialEngineer. It supplies its own supported-version list and does not
 * override CreateUnsupportedLayerHeight.
 */
using PELVILIA.ResinSettings.Enumeration;
using PELVILIA.ResinSettings.ResinSettings;

namespace PELVILIA.ResinSettings
{
    public class ResinSettingsCollectionSuperfineEngVer : ResinSettingsCollectionBase
    {
        public ResinSettingsCollectionSuperfineEngVer()
            : base()
        { 
        }

        protected override ResinSettingsByMaterialBase[] CreateResinSettings()
        {
            // Each wrapper takes material, versions and quality lookups from the inner object but
            // offers heights 0.025, 0.05 and 0.1 for all five materials.
            return new ResinSettingsByMaterialBase[] { new ResinSettingsByMaterialEngineer(new ResinSettingsByMaterialPurple()),
                                                       new ResinSettingsByMaterialEngineer(new ResinSettingsByMaterialClear()),
                                                       new ResinSettingsByMaterialEngineer(new ResinSettingsByMaterialCastable()),
                                                       new ResinSettingsByMaterialEngineer(new ResinSettingsByMaterialBiomedical()),
                                                       new ResinSettingsByMaterialEngineer(new ResinSettingsByMaterialRigid())};
        }

        /// <summary>
        /// A1 and G1 are supported here but not in the normal Superfine collection. E2, G2, D3, P3
        /// and K1 are not.
        /// </summary>
        protected override ResinVersion[] CreateSupportedResinType()
        {
            return new ResinVersion[] { ResinVersion.A1, ResinVersion.E1, ResinVersion.F1, ResinVersion.G1 };
        }
    }
}
