/*
 * Exposes resin choices and power tables for the current printer type through one shared instance.
 * SetPrinterType swaps in the matching power table and settings collection and resets
 * IsProfessional, so the professional flag must be set after choosing a printer. Material lists,
 * layer heights and qualities come from the collection; layer heights are also cut by a
 * printer-specific minimum. An index-based GetPowerTable overload maps list positions back to enum
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Contexts;
using PELVILIA.NobelLib.Enumeration;
using PELVILIA.ResinSettings.Enumeration;
using PELVILIA.ResinSettings.PowerTableSettings;
using PELVILIA.ResinSettings.LayerHeightRestriction;
using System.IO;

namespace PELVILIA.ResinSettings
{
    public class ResinSettingsWrapper
    {
        ResinSettingsCollectionBase _ResinSettingsCollection = null;
        PowerTableBase _PowerTableBase = null;

        public bool IsProfessional { get; set; }        
        public PrinterType CurrentPrinterType { get; private set; }

        /// <summary>
        /// The private constructor leaves SetPrinterType as the only way to change which factories'
        /// products are used. Both fields start from PrinterType.INVALID.
        /// </summary>
        private ResinSettingsWrapper()
        {
            _ResinSettingsCollection = ResinSettingsCollectionFactory.Create(PrinterType.INVALID);

            SetPrinterType(PrinterType.INVALID);
        }

        /// <summary>
        /// The static initializer creates the single instance eagerly, and every caller shares its
        /// state, including IsProfessional and CurrentPrinterType.
        /// </summary>
        private static ResinSettingsWrapper _Instance = new ResinSettingsWrapper();

        public static ResinSettingsWrapper Instance
        {
            get
            {
                return _Instance;
            }
        }

        public void SetPrinterType(PrinterType type)
        {
            _PowerTableBase = PowerTableFactory.Create(type);
            _ResinSettingsCollection = ResinSettingsCollectionFactory.Create(type);
            CurrentPrinterType = type;
            // Any earlier IsProfessional value is discarded here, so GetResinMaterialTypes after a
            // printer change returns the non-professional list until the flag is set again.
            IsProfessional = false;
        }       

        public ResinMaterialType[] GetResinMaterialTypes()
        {
            return _ResinSettingsCollection.GetResinMaterial(IsProfessional);
        }

        public ResinVersion[] GetResinTypes(ResinMaterialType material)
        {
            return _ResinSettingsCollection.GetResinTypes(material);
        }

        /// <summary>
        /// The restriction is built per call from the printer type, printPredict and maxHeight. Its
        /// minimum height for the material and version is then used as a lower bound.
        /// </summary>
        public double[] GetLayerHeights(ResinMaterialType material, ResinVersion type, double printPredict, double maxHeight)
        {
            ILayerHeightRestriction heightRestriction = LayerHeightRestrictionFactory.Create(CurrentPrinterType, printPredict, maxHeight);
            double minLayerHeight = heightRestriction.GetMinLayerHeight(material, type);
            // Heights below the minimum are dropped and equal ones kept: with {0.025, 0.05, 0.1}
            // and a minimum of 0.05 the result is {0.05, 0.1}.
            return _ResinSettingsCollection.GetLayerHeight(material, type).Where((v) => v >= minLayerHeight).ToArray();
        }

        public PrintQuality[] GetPrintQuality(ResinMaterialType material, ResinVersion version, double layerHeight)
        {
            return _ResinSettingsCollection.GetQualitys(material, version, layerHeight);
        }

        public int[] GetPowerTable(ResinVersion name, ResinMaterialType material, double layerHeight, PrintQuality quality)
        {
            // If the factory gave no power table, an empty array is returned instead of null.
            return _PowerTableBase == null ? new int[0] : _PowerTableBase.GetTable(name, material, layerHeight, quality);
        }


        /// <summary>
        /// Takes a resin name and positions in the current material and quality lists. Each failed
        /// lookup returns an empty array rather than throwing.
        /// </summary>
        public int[] GetPowerTable(string resinName, int materialIndex, double layerHeight, int qualityIndex)
        {
            // Enum.IsDefined with a string matches exact member names, case-sensitively, so "g1"
            // or a numeric string returns an empty array.
            if (!Enum.IsDefined(typeof(ResinVersion), resinName))
            {
                return new int[0];
            }
            ResinVersion type = (ResinVersion)Enum.Parse(typeof(ResinVersion), resinName);
            // materialIndex is a position in GetResinMaterial(IsProfessional), so the same index
            // can mean a different material once IsProfessional changes.
            Dictionary<int, ResinMaterialType> materialTable = CreateResinMaterialTable();
            if (!materialTable.ContainsKey(materialIndex))
            {
                return new int[0];
            }
            ResinMaterialType material = materialTable[materialIndex];
            // qualityIndex is a position in the quality list for this material, version and
            // height. If that list is [Standard, Superfine], index 1 yields Superfine and index 2
            // yields an empty array.
            Dictionary<int, PrintQuality> qualityTable = CreateQualityTable(material, type, layerHeight);
            if (!qualityTable.ContainsKey(qualityIndex))
            {
                return new int[0];
            }
            return GetPowerTable(type, material, layerHeight, qualityTable[qualityIndex]);
        }

        /// <summary>
        /// Unlike the GetPowerTable overload, an index outside the current material list throws
        /// KeyNotFoundException here.
        /// </summary>
        public ResinMaterialType ParseMaterialType(int selectIndex)
        {
            return CreateResinMaterialTable()[selectIndex];
        }

        /// <summary>
        /// Maps each position in the current material list to its enum value, so the keys are the
        /// list indices.
        /// </summary>
        private Dictionary<int, ResinMaterialType> CreateResinMaterialTable()
        {
            Dictionary<int, ResinMaterialType> table = new Dictionary<int, ResinMaterialType>();
            ResinMaterialType[] materials = _ResinSettingsCollection.GetResinMaterial(IsProfessional);
            for (int i = 0; i < materials.Length; i++)
            {
                // The inner scan adds position i only when the entry equals a defined enum member,
                // so undefined values leave gaps in the keys.
                foreach (ResinMaterialType t in Enum.GetValues(typeof( ResinMaterialType)))
                {
                    if (materials[i] == t)
                    {
                        table.Add(i, t);
                    }
                }
            }
            return table;
        }

        /// <summary>
        /// Builds the same position-to-value map for the qualities offered at one material, version
        /// and height.
        /// </summary>
        private Dictionary<int, PrintQuality> CreateQualityTable(ResinMaterialType material, ResinVersion version, double layerHeight)
        {
            Dictionary<int, PrintQuality> table = new Dictionary<int, PrintQuality>();
            PrintQuality[] qualitys = _ResinSettingsCollection.GetQualitys(material, version, layerHeight);
            for (int i = 0; i < qualitys.Length; i++)
            {
                foreach (PrintQuality t in Enum.GetValues(typeof(PrintQuality)))
                {
                    if (qualitys[i] == t)
                    {
                        table.Add(i, t);
                    }
                }
            }
            return table;
        }
    }
}
