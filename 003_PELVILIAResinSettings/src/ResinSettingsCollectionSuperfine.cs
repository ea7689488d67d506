/*
 * Supplies the Superfine collection's data to its base class: eight material settings objects,
 * layer heights excluded for three material-version pairs, and a list of seven supported versions.
 */
using System.Collections.Generic;
using PELVILIA.ResinSettings.Enumeration;
using PELVILIA.ResinSettings.Common;
using PELVILIA.ResinSettings.ResinSettings;

namespace PELVILIA.ResinSettings
{
	public class ResinSettingsCollectionSuperfine : ResinSettingsCollectionBase
	{
		public ResinSettingsCollectionSuperfine()
			: base()
		{ 
		}

		/// <summary>
		/// Each call returns new instances, in the order Purple, Clear, Castable, Biomedical, Gray,
		/// Rigid, HighTemp, Professional.
		/// </summary>
		protected override ResinSettingsByMaterialBase[] CreateResinSettings()
		{
			return new ResinSettingsByMaterialBase[] { new ResinSettingsByMaterialPurple(),
												   new ResinSettingsByMaterialClear(),
												   new ResinSettingsByMaterialCastable(),
												   new ResinSettingsByMaterialBiomedical(),
												   new ResinSettingsByMaterialGray(),
												   new ResinSettingsByMaterialRigid(),
                                                   new ResinSettingsByMaterialHighTemp(),
                                                   new ResinSettingsByMaterialProfessional() };
		}

		/// <summary>
		/// Keys are ResinPair strings, so a lookup has to build its key the same way. For
		/// Biomedical G1 both 0.05 and 0.025 are listed; of these only 0.05 appears in Biomedical's
		/// own LayerHeight.
		/// </summary>
		protected override Dictionary<string, double[]> CreateUnsupportedLayerHeight()
		{
			return new Dictionary<string, double[]> { {new ResinPair(ResinMaterialType.L_CASTABLE, ResinVersion.F1).ToString(), new double[] { 0.1 }}, 
													{new ResinPair(ResinMaterialType.L_BIOMEDICAL, ResinVersion.G1).ToString(), new double[] {0.05, 0.025}},
													{new ResinPair(ResinMaterialType.L_BIOMEDICAL, ResinVersion.G2).ToString(), new double[] { 0.025 }} };
		}

		/// <summary>
		/// A1, C1 and G1, which appear in material tables in this collection, are not in this list.
		/// </summary>
		protected override ResinVersion[] CreateSupportedResinType()
		{
			return new ResinVersion[] { ResinVersion.E1, 
										ResinVersion.E2,
										ResinVersion.F1,
										ResinVersion.G2 ,
                                        ResinVersion.D3 ,
                                        ResinVersion.P3 ,
                                        ResinVersion.K1 };
		}
	}
}
