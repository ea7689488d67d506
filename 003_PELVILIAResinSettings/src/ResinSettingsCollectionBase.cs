using System.Collections.Generic;
using System.Linq;
using PELVILIA.ResinSettings.Common;
using PELVILIA.ResinSettings.Enumeration;
using PELVILIA.ResinSettings.ResinSettings;

namespace PELVILIA.ResinSettings
{
	/// <summary>
	/// ResinSettingsCollection의 기본 클래스
	/// </summary>
	public abstract class ResinSettingsCollectionBase
	{
		#region 변수
		/// <summary>
		/// Resin Material 별로 지원하는 Resin type, layer height, quality의 조합을 보유하는 변수
		/// 아래와 같은 구조로 되어있음
		///         Resin Material1          ----      Resin type1      ---     Layer Height1 --- Quality1
		///                                                  +                        +                +--- Quality2
		///                                                  +                        | 
		///                                                  +                        +--- Layer Height2 --- Quality1
		///                                                                                         +--- Quality2
		///                                                   
		///                                  +--- Resin type2      ---     Layer Height1 --- Quality1
		///                                                  +                        +                +--- Quality2
		///                                                  + 
		///                                                  +                        +--- Layer Height2 --- Quality1
		///                                                                                         +--- Quality2
		/// </summary>
		private ResinSettingsByMaterialBase[] _ResinSettingsList;
		/// <summary>
		/// Resin Pair 별로 지원하지 않는 Layer Height 조합을 보유하는 변수
		/// </summary>
		private Dictionary<string, double[]> _UnSupportedLayerHeightList;
		/// <summary>
		/// Resin Pair 별로 지원하지 않는 Quality 조합을 보유하는 변수
		/// </summary>
		private Dictionary<string, PrintQuality[]> _UnSupportedQuality;
		/// <summary>
		/// 지원하는 Resin type을 보유하는 변수
		/// </summary>
		private ResinVersion[] _SupportedResinTypes;
		#endregion
		#region 생성자
		public ResinSettingsCollectionBase()
		{
			// Initialize runs the overridable Create methods from this constructor, before any
			// derived constructor body has run, so overrides must not rely on fields the derived
			// constructor sets.
			Initialize();
		}
		#endregion
		#region 메서드
		/// <summary>
		///     Resin Material을 반환함
		/// </summary>
		/// <param name="isProfessional">프로페셔널 여부</param>
		/// <returns></returns>
		public ResinMaterialType[] GetResinMaterial(bool isProfessional)
		{
			// Professional callers get every material; others get only non-professional ones, in
			// list order.
			if (isProfessional)
			{
				return _ResinSettingsList.Select(v => v.Material).ToArray();
			}
			else
			{
				return _ResinSettingsList.Where(w => w.IsProfessional == false).Select(v => v.Material).ToArray();
			}
		}
		/// <summary>
		///     Resin type을 반환함
		/// </summary>
		/// <param name="material">Resin Material</param>
		/// <returns>Resin Type</returns>
		public ResinVersion[] GetResinTypes(ResinMaterialType material)
		{
			List<ResinVersion> types = new List<ResinVersion>();
			foreach (var item in _ResinSettingsList)
			{
				if (item.Material == material)
				{
					foreach (ResinVersion type in item.Versions)
					{
						// Types missing from the supported list are dropped; an unknown material
						// gives an empty array.
						if (IsSupportedResinType(type))
						{
							types.Add(type);
						}
					}
				}
			}
			return types.ToArray();
		}
		/// <summary>
		///     사용 가능한 layer height를 반환함
		/// </summary>
		/// <param name="material">Resin Material</param>
		/// <param name="type">Resin Type</param>
		/// <returns>사용 가능한 layer height</returns>
		public double[] GetLayerHeight(ResinMaterialType material, ResinVersion type)
		{
			List<double> layerHeights = new List<double>();
			foreach (var item in _ResinSettingsList)
			{
				if (item.Material == material)
				{
					foreach (ResinVersion t in item.Versions)
					{
						if (t == type)
						{
							// Heights from every matching entry are collected, so a type listed
							// twice, or a material with several entries, yields repeated heights.
							foreach (double layerHeight in item.LayerHeight)
							{
								ResinPair pair = new ResinPair(material, type);
								if (IsUnSupportedLayerHeight(pair, layerHeight) == false)
								{
									layerHeights.Add(layerHeight);
								}
							}
						}
					}
				}
			}
			return layerHeights.ToArray();
		}
		/// <summary>
		///     사용 가능한 quality를 반환함
		/// </summary>
		/// <param name="material">Resin Material</param>
		/// <param name="version">Resin Type</param>
		/// <param name="layerHeight">layer height</param>
		/// <returns>사용 가능한 quality</returns>
		public PrintQuality[] GetQualitys(ResinMaterialType material, ResinVersion version, double layerHeight)
		{
			// Only the first entry for the material is consulted, and First throws
			// InvalidOperationException when no entry has this material.
			var qualities = _ResinSettingsList.Where(v => v.Material == material).First().GetQuality(version, layerHeight);
			List<PrintQuality> supportedQualities = new List<PrintQuality>();
			foreach (PrintQuality quality in qualities)
			{
				// Quality exclusions apply per material and type only; the layer height plays no
				// part in the filter.
				if (IsUnSupportedQuality(new ResinPair(material, version), quality) == false)
				{
					supportedQualities.Add(quality);
				}
			}
			return supportedQualities.ToArray();
		}
		/// <summary>
		/// 변수들을 초기화함
		/// </summary>
		private void Initialize()
		{
			_ResinSettingsList = CreateResinSettings();
			_UnSupportedLayerHeightList = CreateUnsupportedLayerHeight();
			_UnSupportedQuality = CreateUnsupportedQuality();
			// All four tables are filled here once, and the getters never rebuild them.
			_SupportedResinTypes = CreateSupportedResinType();
		}
		/// <summary>
		///     지원하지 않는 layer height인지 확인
		/// </summary>
		/// <param name="pair">resin material과 resin type의 조합</param>
		/// <param name="layerHeight">layer height</param>
		/// <returns>지원하지 않는 경우 ture, 지원하는 경우 false</returns>
		private bool IsUnSupportedLayerHeight(ResinPair pair, double layerHeight)
		{
			// Both exclusion dictionaries are keyed by ResinPair.ToString(), so keys built in
			// derived classes must match that text exactly or the exclusion is silently ignored.
			var key = pair.ToString();
			if (_UnSupportedLayerHeightList.ContainsKey(key) == true)
			{
				// Contains compares doubles for exact equality, so an excluded height must be the
				// same literal value as in LayerHeight (0.05 never matches 0.050000001).
				if (_UnSupportedLayerHeightList[key].Contains(layerHeight))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		///     지원하지 않는 quality 인지 확인
		/// </summary>
		/// <param name="pair">resin material과 resin type의 조합</param>
		/// <param name="quality">quality</param>
		/// <returns>지원하지 않는 경우 ture, 지원하는 경우 false</returns>
		private bool IsUnSupportedQuality(ResinPair pair, PrintQuality quality)
		{
			var key = pair.ToString();
			if (_UnSupportedQuality.ContainsKey(key) == true)
			{
				if (_UnSupportedQuality[key].Contains(quality))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		///     지원하는 레진 타입인지 확인
		/// </summary>
		/// <param name="type">Resin type</param>
		/// <returns>지원하는 경우 true, 지원하지 않는 경우 false</returns>
		private bool IsSupportedResinType(ResinVersion type)
		{
			return _SupportedResinTypes.Contains(type);
		}
		/// <summary>
		///     지원하는 레진 타입을 생성함
		/// </summary>
		/// <returns></returns>
		protected abstract ResinVersion[] CreateSupportedResinType();
		/// <summary>
		/// 지원하지 않는 레이어 높이를 생성함
		/// </summary>
		/// <returns>지원하지 않는 레이어 높이의 집합</returns>
		protected virtual Dictionary<string, double[]> CreateUnsupportedLayerHeight()
		{
			// The default empty dictionary means no layer height is excluded.
			return new Dictionary<string, double[]>();
		}
		/// <summary>
		/// 지원하지 않는 퀄리티를 생성함
		/// </summary>
		/// <returns>지원하지 않는 퀄리의 집합</returns>
		protected virtual Dictionary<string, PrintQuality[]> CreateUnsupportedQuality()
		{
			// The default empty dictionary means no quality is excluded.
			return new Dictionary<string, PrintQuality[]>();
		}
		/// <summary>
		/// 지원하는 레진 설정 집계 생성
		/// </summary>
		/// <returns>지원하는 레진 설정 집계 생성</returns>
		protected abstract ResinSettingsByMaterialBase[] CreateResinSettings();
		#endregion
	}
}
