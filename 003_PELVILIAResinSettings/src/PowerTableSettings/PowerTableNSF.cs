/*
 * Fills a power table by calling the inherited AddTable once per row. Each row is keyed by resin
 * version, resin material type, a value of 0.1, 0.05 or 0.025, and print quality, and carries an
 * array of 32 integers. Every row is written out literally, so editing one array changes only that
 * key. SUPERFINE rows exist only for the E1 and F1 groups, and every array ends with two equal
 * pairs.
 */
using PELVILIA.ResinSettings;
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.PowerTableSettings
{
    /// <summary>
    /// Holds no fields of its own; its whole contribution to PowerTableBase is the AddTable
    /// sequence in the override below.
    /// </summary>
    public class PowerTableNSF : PowerTableBase
    {
        /// <summary>
        /// Runs 28 AddTable calls in a straight sequence with no branching, so the keys supplied
        /// are exactly the ones listed.
        /// </summary>
        protected override void InnerCreateTable()
        {
            // The first two integers stay the same within a version and material group and change
            // between groups: 0 and 4 for E1 L_PURPLE, 1 and 15 for E1 L_CLEAR, 5 and 21 for D3
            // L_RIGID. The first runs 0 to 8, but E2 takes 8 before G2 and K1 take 6 and 7.
            AddTable(ResinVersion.E1, ResinMaterialType.L_PURPLE, 0.1, PrintQuality.QUALITY_STANDARD, new int[] { 0, 4, 8, 19000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 60, 0, 1400, 2, 30, 0, 2, 0, 0, 4, 0, 0, 70, 0, 0, 4, 4, 7, 7 });
            AddTable(ResinVersion.E1, ResinMaterialType.L_PURPLE, 0.05, PrintQuality.QUALITY_STANDARD, new int[] { 0, 4, 8, 19000, 1, 50, 20000, 1, 0, 0, 1, 0, 10000, 60, 0, 900, 2, 30, 0, 2, 0, 0, 4, 0, 2000, 70, 0, 0, 4, 4, 7, 7 });
            AddTable(ResinVersion.E1, ResinMaterialType.L_PURPLE, 0.025, PrintQuality.QUALITY_STANDARD, new int[] { 0, 4, 8, 19000, 1, 50, 20000, 1, 0, 0, 1, 0, 10000, 60, 0, 800, 2, 30, 0, 2, 0, 0, 4, 0, 2000, 70, 0, 0, 4, 4, 7, 7 });
            // SUPERFINE differs from STANDARD at the same key mostly in the middle block. At 0.05
            // for E1 L_PURPLE, the sixteenth integer is 8300 against 900, the seventeenth is 1
            // against 2, and the twenty-sixth is 53 against 70.
            AddTable(ResinVersion.E1, ResinMaterialType.L_PURPLE, 0.05, PrintQuality.QUALITY_SUPERFINE, new int[] { 0, 4, 8, 19000, 1, 50, 20000, 1, 0, 0, 1, 0, 10000, 60, 0, 8300, 1, 50, 0, 1, 0, 0, 1, 0, 2000, 53, 0, 0, 4, 4, 4, 4 });
            AddTable(ResinVersion.E1, ResinMaterialType.L_PURPLE, 0.025, PrintQuality.QUALITY_SUPERFINE, new int[] { 0, 4, 8, 15000, 1, 50, 20000, 1, 0, 0, 1, 0, 10000, 60, 0, 7700, 1, 50, 0, 1, 0, 0, 1, 0, 2000, 53, 0, 0, 4, 4, 4, 4 });
            // L_CLEAR rows follow the L_PURPLE pattern apart from the leading pair and a few
            // positions. One example is the twenty-fifth integer, which is 500 here where the
            // matching L_PURPLE rows hold 0 or 2000.
            AddTable(ResinVersion.E1, ResinMaterialType.L_CLEAR, 0.1, PrintQuality.QUALITY_STANDARD, new int[] { 1, 15, 8, 19000, 1, 50, 20000, 1, 0, 0, 1, 0, 10000, 60, 0, 1400, 2, 30, 0, 2, 0, 0, 4, 0, 500, 70, 0, 0, 4, 4, 7, 7 });
            AddTable(ResinVersion.E1, ResinMaterialType.L_CLEAR, 0.05, PrintQuality.QUALITY_STANDARD, new int[] { 1, 15, 8, 19000, 1, 50, 20000, 1, 0, 0, 1, 0, 10000, 60, 0, 1200, 2, 30, 0, 2, 0, 0, 4, 0, 500, 70, 0, 0, 4, 4, 3, 3 });
            AddTable(ResinVersion.E1, ResinMaterialType.L_CLEAR, 0.025, PrintQuality.QUALITY_STANDARD, new int[] { 1, 15, 8, 19000, 1, 50, 20000, 1, 0, 0, 1, 0, 10000, 60, 0, 700, 2, 30, 0, 2, 0, 0, 4, 0, 500, 70, 0, 0, 4, 4, 7, 7 });
            AddTable(ResinVersion.E1, ResinMaterialType.L_CLEAR, 0.05, PrintQuality.QUALITY_SUPERFINE, new int[] { 1, 15, 8, 19000, 1, 50, 20000, 1, 0, 0, 1, 0, 10000, 60, 0, 8300, 1, 50, 0, 1, 0, 0, 1, 0, 0, 53, 0, 0, 4, 4, 4, 4 });
            AddTable(ResinVersion.E1, ResinMaterialType.L_CLEAR, 0.025, PrintQuality.QUALITY_SUPERFINE, new int[] { 1, 15, 8, 15000, 1, 50, 20000, 1, 0, 0, 1, 0, 10000, 60, 0, 6900, 1, 50, 0, 1, 0, 0, 1, 0, 0, 53, 0, 0, 4, 4, 4, 4 });
            // For F1 L_CASTABLE, STANDARD rows put 0 at the seventh integer and 20000 at the
            // tenth, while the SUPERFINE rows below swap these to 20000 and 0. At 0.025 the third
            // integer is 16 instead of 8.
            AddTable(ResinVersion.F1, ResinMaterialType.L_CASTABLE, 0.05, PrintQuality.QUALITY_STANDARD, new int[] { 2, 8, 8, 9000, 1, 50, 0, 1, 0, 20000, 1, 0, 10000, 54, 0, 10000, 11, 15, 0, 6, 45, 0, 8, 0, 2000, 54, 2000, 0, 7, 7, 1, 1 });
            AddTable(ResinVersion.F1, ResinMaterialType.L_CASTABLE, 0.025, PrintQuality.QUALITY_STANDARD, new int[] { 2, 8, 16, 8000, 1, 50, 0, 1, 0, 20000, 1, 0, 10000, 54, 0, 7500, 11, 15, 0, 6, 45, 0, 8, 0, 2000, 54, 2000, 0, 7, 7, 1, 1 });
            AddTable(ResinVersion.F1, ResinMaterialType.L_CASTABLE, 0.05, PrintQuality.QUALITY_SUPERFINE, new int[] { 2, 8, 8, 9000, 1, 50, 20000, 1, 0, 0, 1, 0, 10000, 54, 0, 10000, 11, 40, 0, 11, 0, 0, 4, 0, 2000, 54, 0, 0, 7, 7, 1, 1 });
            AddTable(ResinVersion.F1, ResinMaterialType.L_CASTABLE, 0.025, PrintQuality.QUALITY_SUPERFINE, new int[] { 2, 8, 16, 8000, 1, 50, 20000, 1, 0, 0, 1, 0, 10000, 54, 0, 7500, 11, 40, 0, 11, 0, 0, 4, 0, 2000, 54, 0, 0, 7, 7, 1, 1 });
            AddTable(ResinVersion.G1, ResinMaterialType.L_BIOMEDICAL, 0.1, PrintQuality.QUALITY_STANDARD, new int[] { 3, 9, 8, 19000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 60, 0, 1800, 2, 50, 0, 1, 0, 0, 4, 0, 0, 70, 2000, 0, 4, 4, 7, 7 });
            // P3 L_PROFESSIONAL has only STANDARD rows. From the third integer on, its arrays
            // equal the E1 L_PURPLE arrays in PowerTableNSFEngVer: STANDARD at 0.1, and SUPERFINE
            // at 0.05 and 0.025.
            AddTable(ResinVersion.P3, ResinMaterialType.L_PROFESSIONAL, 0.1, PrintQuality.QUALITY_STANDARD, new int[] { 4, 20, 8, 19000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 60, 0, 1400, 2, 30, 0, 2, 0, 0, 4, 0, 0, 70, 0, 0, 4, 4, 7, 7 });
            AddTable(ResinVersion.P3, ResinMaterialType.L_PROFESSIONAL, 0.05, PrintQuality.QUALITY_STANDARD, new int[] { 4, 20, 8, 19000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 60, 0, 8300, 1, 50, 0, 1, 0, 0, 1, 0, 0, 53, 0, 0, 4, 4, 4, 4 });
            AddTable(ResinVersion.P3, ResinMaterialType.L_PROFESSIONAL, 0.025, PrintQuality.QUALITY_STANDARD, new int[] { 4, 20, 8, 15000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 60, 0, 7700, 1, 50, 0, 1, 0, 0, 1, 0, 0, 53, 0, 0, 4, 4, 4, 4 });
            // D3, E2, G2 and K1 rows share an opening block that differs from the groups above.
            // The sixth integer drops to 30 or 20, the eighth becomes 4 or 6, and the eleventh 2
            // or 6.
            AddTable(ResinVersion.D3, ResinMaterialType.L_RIGID, 0.1, PrintQuality.QUALITY_STANDARD, new int[] { 5, 21, 8, 19000, 1, 30, 0, 4, 20, 20000, 2, 0, 10000, 60, 0, 1300, 2, 20, 0, 4, 10, 0, 4, 0, 1000, 70, 2000, 0, 4, 4, 7, 7 });
            AddTable(ResinVersion.D3, ResinMaterialType.L_RIGID, 0.05, PrintQuality.QUALITY_STANDARD, new int[] { 5, 21, 8, 19000, 1, 30, 0, 4, 20, 20000, 2, 0, 10000, 60, 0, 1900, 2, 20, 0, 6, 20, 0, 6, 0, 3000, 70, 2000, 0, 4, 4, 2, 2 });
            AddTable(ResinVersion.D3, ResinMaterialType.L_RIGID, 0.025, PrintQuality.QUALITY_STANDARD, new int[] { 5, 21, 8, 19000, 1, 30, 0, 4, 20, 20000, 2, 0, 10000, 60, 0, 3000, 2, 20, 0, 6, 20, 0, 6, 0, 3000, 70, 2000, 0, 4, 4, 1, 1 });
            AddTable(ResinVersion.E2, ResinMaterialType.L_GREY, 0.1, PrintQuality.QUALITY_STANDARD, new int[] { 8, 22, 8, 13000, 1, 30, 0, 4, 20, 20000, 2, 0, 10000, 80, 0, 1500, 2, 20, 0, 4, 10, 0, 4, 0, 1000, 90, 0, 0, 4, 4, 7, 7 });
            AddTable(ResinVersion.E2, ResinMaterialType.L_GREY, 0.05, PrintQuality.QUALITY_STANDARD, new int[] { 8, 22, 8, 13000, 1, 30, 0, 4, 20, 20000, 2, 0, 10000, 80, 0, 2800, 2, 20, 0, 6, 30, 0, 6, 0, 3000, 75, 0, 0, 4, 4, 1, 1 });
            AddTable(ResinVersion.E2, ResinMaterialType.L_GREY, 0.025, PrintQuality.QUALITY_STANDARD, new int[] { 8, 22, 8, 13000, 1, 30, 0, 4, 20, 20000, 2, 0, 10000, 80, 0, 2500, 2, 20, 0, 6, 30, 0, 6, 0, 3000, 70, 0, 0, 4, 4, 1, 1 });
            // G2 shares L_BIOMEDICAL with the G1 row above but has its own leading pair, 6 and 23,
            // so version as well as material separates rows.
            AddTable(ResinVersion.G2, ResinMaterialType.L_BIOMEDICAL, 0.1, PrintQuality.QUALITY_STANDARD, new int[] { 6, 23, 8, 12000, 1, 20, 0, 4, 10, 3000, 2, 0, 3000, 53, 0, 3400, 1, 20, 0, 6, 10, 0, 6, 0, 4000, 70, 2000, 0, 1, 1, 1, 1 });
            AddTable(ResinVersion.G2, ResinMaterialType.L_BIOMEDICAL, 0.05, PrintQuality.QUALITY_STANDARD, new int[] { 6, 23, 8, 10000, 1, 20, 0, 4, 10, 3000, 2, 0, 3000, 53, 0, 5500, 1, 20, 0, 6, 10, 0, 6, 0, 8000, 70, 0, 0, 1, 1, 4, 4 });
            // K1 lists 0.025 before 0.05. The 0.05 row has 4 as its third integer, where every
            // other row in this file has 8 or 16.
            AddTable(ResinVersion.K1, ResinMaterialType.L_HIGH_TEMP, 0.025, PrintQuality.QUALITY_STANDARD, new int[] { 7, 24, 8, 15000, 1, 30, 0, 6, 20, 20000, 6, 0, 10000, 80, 0, 2200, 1, 20, 0, 6, 30, 0, 6, 0, 3000, 70, 2000, 0, 1, 1, 1, 1 });
            AddTable(ResinVersion.K1, ResinMaterialType.L_HIGH_TEMP, 0.05, PrintQuality.QUALITY_STANDARD, new int[] { 7, 24, 4, 15000, 1, 30, 0, 6, 20, 20000, 6, 0, 10000, 80, 0, 2600, 1, 20, 0, 6, 20, 0, 6, 0, 3000, 70, 2000, 0, 1, 1, 1, 1 });


        }
    }
}
