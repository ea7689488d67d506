/*
 * Base for per-printer power tables that map resin version, material, layer height and print
 * quality to an int array. Subclasses fill the dictionary through AddTable inside
 * InnerCreateTable, which runs during base construction, and callers read arrays back through
 * GetTable.
 */
using System.Collections.Generic;
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.PowerTableSettings
{
    public abstract class PowerTableBase
    {
        #region Fields and Properties
        protected Dictionary<string, int[]> _PowerTable = new Dictionary<string, int[]>();
        #endregion

        #region Constructors
        /// <summary>
        /// The dictionary initializer runs before this body, so AddTable always has a dictionary,
        /// but the subclass constructor body has not run yet.
        /// </summary>
        public PowerTableBase()
        {
            InnerCreateTable();
        }
        #endregion

        #region Functions
        protected abstract void InnerCreateTable();

        public int[] GetTable(
            ResinVersion name,
            ResinMaterialType material,
            double layerHeight,
            PrintQuality quality)
        {
            string key = ToKey(name, material, layerHeight, quality);
            if (_PowerTable.ContainsKey(key))
            {
                return _PowerTable[key];
            }


            // A missing combination yields an empty array, not null.
            return new int[0] { };
        }

        protected void AddTable(
            ResinVersion name,
            ResinMaterialType material,
            double layerHeight,
            PrintQuality quality,
            int[] parameters)
        {
            // Dictionary.Add throws ArgumentException if the same four values are registered
            // twice.
            _PowerTable.Add(ToKey(name, material, layerHeight, quality), parameters);
        }

        private string ToKey(
            ResinVersion name,
            ResinMaterialType material,
            double layerHeight,
            PrintQuality quality)
        {
            // For example, F1, L_CASTABLE, 0.05 and QUALITY_STANDARD give
            // "F1-L_CASTABLE-0.05-QUALITY_STANDARD" under a point-decimal culture. The height must
            // format identically on add and on lookup, so 0.0500001 misses.
            return string.Format("{0}-{1}-{2}-{3}",
                name.ToString(),
                material.ToString(),
                layerHeight.ToString(),
                quality.ToString());
        }
        #endregion
    }
}
