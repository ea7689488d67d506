/*
 * Fills the CAST_PRO power table with six fixed arrays: F1 L_CASTABLE at heights 0.05 and 0.025
 * for both qualities, and K1 L_HIGH_TEMP at the same heights for standard quality only. Each array
 * holds 32 ints, laid out as a row of four, eight rows of three and a closing row of four.
 */
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.PowerTableSettings
{
    public class PowerTableCastPro : PowerTableBase
    {
        protected override void InnerCreateTable()
        {
            // Lookups must pass 0.05 or 0.025 exactly. Any other height, or K1 with superfine
            // quality, gets the empty array from GetTable.
            AddTable(PELVILIA.ResinSettings.Enumeration.ResinVersion.F1, ResinMaterialType.L_CASTABLE, 0.05, PrintQuality.QUALITY_STANDARD,
                     new[] { 0, 29, 8,9000,  
                        1, 50, 0, 
                        1, 0, 20000, 
                        1, 0, 10000, 
                        54, 0, 10000, 
                        11, 15, 0, 
                        6, 45, 0, 
                        8, 0, 2000, 
                        54, 2000, 0, 
                        7, 7, 1, 1 });
            
            // Differs from the 0.05 standard array only in the opening row, 16 and 8000 in place
            // of 8 and 9000, and in the first row starting 54, which ends in 7500 instead of
            // 10000.
            AddTable(PELVILIA.ResinSettings.Enumeration.ResinVersion.F1, ResinMaterialType.L_CASTABLE, 0.025, PrintQuality.QUALITY_STANDARD, 
                     new[] { 0, 29, 16, 8000,
                        1, 50, 0,
                        1, 0, 20000, 
                        1, 0, 10000, 
                        54, 0, 7500, 
                        11, 15, 0, 
                        6, 45, 0, 
                        8, 0, 2000, 
                        54, 2000, 0, 
                        7, 7, 1, 1 });

            // Shares the opening row, the third and fourth rows of three, and the closing row with
            // the 0.05 standard array; every other row differs.
            AddTable(PELVILIA.ResinSettings.Enumeration.ResinVersion.F1, ResinMaterialType.L_CASTABLE, 0.05, PrintQuality.QUALITY_SUPERFINE, 
                     new[] { 0, 29, 8, 9000, 
                        1, 50, 20000, 
                        1, 0, 0, 
                        1, 0, 10000, 
                        54, 0, 10000, 
                        11, 40, 0, 
                        11, 0, 0, 
                        4, 0, 2000, 
                        54, 0, 0, 
                        7, 7, 1, 1 });

            // Relates to the 0.05 superfine array exactly as the 0.025 standard array relates to
            // the 0.05 standard one.
            AddTable(PELVILIA.ResinSettings.Enumeration.ResinVersion.F1, ResinMaterialType.L_CASTABLE, 0.025, PrintQuality.QUALITY_SUPERFINE,
                     new[] { 0, 29, 16, 8000, 
                        1, 50, 20000, 
                        1, 0, 0, 
                        1, 0, 10000, 
                        54, 0, 7500, 
                        11, 40, 0, 
                        11, 0, 0, 
                        4, 0, 2000, 
                        54, 0, 0, 
                        7, 7, 1, 1 });

            AddTable(PELVILIA.ResinSettings.Enumeration.ResinVersion.K1, ResinMaterialType.L_HIGH_TEMP, 0.025, PrintQuality.QUALITY_STANDARD,
                     new[]
                     {
                       1,25,8,15000,
                       1,30,0,
                       6,20,20000,
                       6,0,10000,
                       80,0,2200,
                       1,20,0,
                       6,30,0,
                       6,0,3000,
                       70,2000,0,
                       1,1,1,1
                     });
            // Differs from the 0.025 K1 array in three places: 4 instead of 8 in the opening row,
            // 2600 instead of 2200 after 80, 0, and 6, 20, 0 in place of 6, 30, 0.
            AddTable(PELVILIA.ResinSettings.Enumeration.ResinVersion.K1, ResinMaterialType.L_HIGH_TEMP, 0.05, PrintQuality.QUALITY_STANDARD,
                     new[]
                     {
                        1,25,4,15000,
                        1,30,0,
                        6,20,20000,
                        6,0,10000,
                        80,0,2600,
                        1,20,0,
                        6,20,0,
                        6,0,3000,
                        70,2000,0,
                        1,1,1,1
                     });
        }
    }
}
