/*
 * Fills a second power table with 30 literal AddTable rows for five groups: A1 L_CLEAR, E1
 * L_PURPLE, E1 L_CLEAR, G1 L_BIOMEDICAL and F1 L_CASTABLE. Each group has rows at 0.1, 0.05 and
 * 0.025 in both STANDARD and SUPERFINE, so every combination of those keys is present. Arrays use
 * the same 32-integer shape as PowerTableNSF. The second integer per material matches that file
 * (4, 15, 9, 8), but the first is numbered differently.
 */
using PELVILIA.ResinSettings;
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.PowerTableSettings
{
    /// <summary>
    /// Keeps no state; its content is entirely the AddTable sequence in the override.
    /// </summary>
    public class PowerTableNSFEngVer : PowerTableBase
    {
        /// <summary>
        /// Rows are grouped by version and material, with STANDARD before SUPERFINE, each in 0.1,
        /// 0.05, 0.025 order.
        /// </summary>
        protected override void InnerCreateTable()
        {
            // A1 L_CLEAR rows are the only ones here with a zero second integer. They are also the
            // only ones with 50 and 30000 at the ninth and tenth positions, repeating the sixth
            // and seventh.
            AddTable(ResinVersion.A1, ResinMaterialType.L_CLEAR, 0.1, PrintQuality.QUALITY_STANDARD, new int[] { 0, 0, 8, 19000, 1, 50, 30000, 1, 50, 30000, 1, 0, 0, 60, 0, 1400, 2, 30, 0, 2, 30, 0, 4, 0, 0, 70, 0, 0, 4, 4, 7, 7 });
            AddTable(ResinVersion.A1, ResinMaterialType.L_CLEAR, 0.05, PrintQuality.QUALITY_STANDARD, new int[] { 0, 0, 8, 19000, 1, 50, 30000, 1, 50, 30000, 1, 0, 0, 60, 0, 900, 2, 30, 0, 2, 30, 0, 4, 0, 0, 70, 0, 0, 4, 4, 7, 7 });
            AddTable(ResinVersion.A1, ResinMaterialType.L_CLEAR, 0.025, PrintQuality.QUALITY_STANDARD, new int[] { 0, 0, 8, 19000, 1, 50, 30000, 1, 50, 30000, 1, 0, 0, 60, 0, 800, 2, 30, 0, 2, 30, 0, 4, 0, 0, 70, 0, 0, 4, 4, 7, 7 });
            // In every group, the 0.1 SUPERFINE array repeats the 0.1 STANDARD array exactly, so
            // only the 0.05 and 0.025 SUPERFINE rows differ. For A1, the sixteenth integer becomes
            // 8300 and 7700 against 900 and 800.
            AddTable(ResinVersion.A1, ResinMaterialType.L_CLEAR, 0.1, PrintQuality.QUALITY_SUPERFINE, new int[] { 0, 0, 8, 19000, 1, 50, 30000, 1, 50, 30000, 1, 0, 0, 60, 0, 1400, 2, 30, 0, 2, 30, 0, 4, 0, 0, 70, 0, 0, 4, 4, 7, 7 });
            AddTable(ResinVersion.A1, ResinMaterialType.L_CLEAR, 0.05, PrintQuality.QUALITY_SUPERFINE, new int[] { 0, 0, 8, 19000, 1, 50, 30000, 1, 50, 30000, 1, 0, 0, 60, 0, 8300, 1, 50, 0, 1, 50, 0, 1, 0, 0, 53, 0, 0, 4, 4, 4, 4 });
            AddTable(ResinVersion.A1, ResinMaterialType.L_CLEAR, 0.025, PrintQuality.QUALITY_SUPERFINE, new int[] { 0, 0, 8, 15000, 1, 50, 30000, 1, 50, 30000, 1, 0, 0, 60, 0, 7700, 1, 50, 0, 1, 50, 0, 1, 0, 0, 53, 0, 0, 4, 4, 4, 4 });
            // E1 L_PURPLE takes first integer 1 here against 0 in PowerTableNSF. Its rows hold
            // 30000 at the seventh position and 0 at the thirteenth, where the NSF E1 0.05 and
            // 0.025 rows hold 20000 and 10000.
            AddTable(ResinVersion.E1, ResinMaterialType.L_PURPLE, 0.1, PrintQuality.QUALITY_STANDARD, new int[] { 1, 4, 8, 19000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 60, 0, 1400, 2, 30, 0, 2, 0, 0, 4, 0, 0, 70, 0, 0, 4, 4, 7, 7 });
            AddTable(ResinVersion.E1, ResinMaterialType.L_PURPLE, 0.05, PrintQuality.QUALITY_STANDARD, new int[] { 1, 4, 8, 19000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 60, 0, 900, 2, 30, 0, 2, 0, 0, 4, 0, 0, 70, 0, 0, 4, 4, 7, 7 });
            AddTable(ResinVersion.E1, ResinMaterialType.L_PURPLE, 0.025, PrintQuality.QUALITY_STANDARD, new int[] { 1, 4, 8, 19000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 60, 0, 800, 2, 30, 0, 2, 0, 0, 4, 0, 0, 70, 0, 0, 4, 4, 7, 7 });
            AddTable(ResinVersion.E1, ResinMaterialType.L_PURPLE, 0.1, PrintQuality.QUALITY_SUPERFINE, new int[] { 1, 4, 8, 19000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 60, 0, 1400, 2, 30, 0, 2, 0, 0, 4, 0, 0, 70, 0, 0, 4, 4, 7, 7 });
            AddTable(ResinVersion.E1, ResinMaterialType.L_PURPLE, 0.05, PrintQuality.QUALITY_SUPERFINE, new int[] { 1, 4, 8, 19000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 60, 0, 8300, 1, 50, 0, 1, 0, 0, 1, 0, 0, 53, 0, 0, 4, 4, 4, 4 });
            AddTable(ResinVersion.E1, ResinMaterialType.L_PURPLE, 0.025, PrintQuality.QUALITY_SUPERFINE, new int[] { 1, 4, 8, 15000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 60, 0, 7700, 1, 50, 0, 1, 0, 0, 1, 0, 0, 53, 0, 0, 4, 4, 4, 4 });
            // E1 L_CLEAR differs from E1 L_PURPLE only in a few places: the leading pair, and the
            // sixteenth integer at 0.05 STANDARD (1200 against 900), 0.025 STANDARD (700 against
            // 800) and 0.025 SUPERFINE (6900 against 7700). The 0.05 STANDARD row also ends in 3,
            // 3.
            AddTable(ResinVersion.E1, ResinMaterialType.L_CLEAR, 0.1, PrintQuality.QUALITY_STANDARD, new int[] { 2, 15, 8, 19000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 60, 0, 1400, 2, 30, 0, 2, 0, 0, 4, 0, 0, 70, 0, 0, 4, 4, 7, 7 });
            AddTable(ResinVersion.E1, ResinMaterialType.L_CLEAR, 0.05, PrintQuality.QUALITY_STANDARD, new int[] { 2, 15, 8, 19000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 60, 0, 1200, 2, 30, 0, 2, 0, 0, 4, 0, 0, 70, 0, 0, 4, 4, 3, 3 });
            AddTable(ResinVersion.E1, ResinMaterialType.L_CLEAR, 0.025, PrintQuality.QUALITY_STANDARD, new int[] { 2, 15, 8, 19000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 60, 0, 700, 2, 30, 0, 2, 0, 0, 4, 0, 0, 70, 0, 0, 4, 4, 7, 7 });
            AddTable(ResinVersion.E1, ResinMaterialType.L_CLEAR, 0.1, PrintQuality.QUALITY_SUPERFINE, new int[] { 2, 15, 8, 19000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 60, 0, 1400, 2, 30, 0, 2, 0, 0, 4, 0, 0, 70, 0, 0, 4, 4, 7, 7 });
            AddTable(ResinVersion.E1, ResinMaterialType.L_CLEAR, 0.05, PrintQuality.QUALITY_SUPERFINE, new int[] { 2, 15, 8, 19000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 60, 0, 8300, 1, 50, 0, 1, 0, 0, 1, 0, 0, 53, 0, 0, 4, 4, 4, 4 });
            AddTable(ResinVersion.E1, ResinMaterialType.L_CLEAR, 0.025, PrintQuality.QUALITY_SUPERFINE, new int[] { 2, 15, 8, 15000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 60, 0, 6900, 1, 50, 0, 1, 0, 0, 1, 0, 0, 53, 0, 0, 4, 4, 4, 4 });
            // All six G1 rows carry one identical array, so the third key and quality select the
            // same values for this group. They are the only rows here with 1 at the nineteenth
            // position, and their first integer 3 is the same one F1 uses below.
            AddTable(ResinVersion.G1, ResinMaterialType.L_BIOMEDICAL, 0.1, PrintQuality.QUALITY_STANDARD, new int[] { 3, 9, 8, 19000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 60, 0, 1800, 2, 50, 1, 2, 0, 0, 4, 0, 0, 53, 0, 0, 4, 4, 7, 7 });
            AddTable(ResinVersion.G1, ResinMaterialType.L_BIOMEDICAL, 0.05, PrintQuality.QUALITY_STANDARD, new int[] { 3, 9, 8, 19000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 60, 0, 1800, 2, 50, 1, 2, 0, 0, 4, 0, 0, 53, 0, 0, 4, 4, 7, 7 });
            AddTable(ResinVersion.G1, ResinMaterialType.L_BIOMEDICAL, 0.025, PrintQuality.QUALITY_STANDARD, new int[] { 3, 9, 8, 19000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 60, 0, 1800, 2, 50, 1, 2, 0, 0, 4, 0, 0, 53, 0, 0, 4, 4, 7, 7 });
            AddTable(ResinVersion.G1, ResinMaterialType.L_BIOMEDICAL, 0.1, PrintQuality.QUALITY_SUPERFINE, new int[] { 3, 9, 8, 19000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 60, 0, 1800, 2, 50, 1, 2, 0, 0, 4, 0, 0, 53, 0, 0, 4, 4, 7, 7 });
            AddTable(ResinVersion.G1, ResinMaterialType.L_BIOMEDICAL, 0.05, PrintQuality.QUALITY_SUPERFINE, new int[] { 3, 9, 8, 19000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 60, 0, 1800, 2, 50, 1, 2, 0, 0, 4, 0, 0, 53, 0, 0, 4, 4, 7, 7 });
            AddTable(ResinVersion.G1, ResinMaterialType.L_BIOMEDICAL, 0.025, PrintQuality.QUALITY_SUPERFINE, new int[] { 3, 9, 8, 19000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 60, 0, 1800, 2, 50, 1, 2, 0, 0, 4, 0, 0, 53, 0, 0, 4, 4, 7, 7 });
            // The F1 0.1 rows match the E1 L_PURPLE 0.1 rows apart from the leading pair. The 0.05
            // and 0.025 rows switch to another pattern: 54 at the fourteenth and twenty-sixth
            // positions, 11 at the seventeenth, and 16 as the third integer at 0.025.
            AddTable(ResinVersion.F1, ResinMaterialType.L_CASTABLE, 0.1, PrintQuality.QUALITY_STANDARD, new int[] { 3, 8, 8, 19000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 60, 0, 1400, 2, 30, 0, 2, 0, 0, 4, 0, 0, 70, 0, 0, 4, 4, 7, 7 });
            AddTable(ResinVersion.F1, ResinMaterialType.L_CASTABLE, 0.05, PrintQuality.QUALITY_STANDARD, new int[] { 3, 8, 8, 9000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 54, 0, 10000, 11, 10, 0, 4, 30, 0, 6, 0, 0, 54, 0, 0, 7, 7, 1, 1 });
            AddTable(ResinVersion.F1, ResinMaterialType.L_CASTABLE, 0.025, PrintQuality.QUALITY_STANDARD, new int[] { 3, 8, 16, 8000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 54, 0, 7500, 11, 10, 0, 4, 30, 0, 6, 0, 0, 54, 0, 0, 7, 7, 1, 1 });
            AddTable(ResinVersion.F1, ResinMaterialType.L_CASTABLE, 0.1, PrintQuality.QUALITY_SUPERFINE, new int[] { 3, 8, 8, 19000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 60, 0, 1400, 2, 30, 0, 2, 0, 0, 4, 0, 0, 70, 0, 0, 4, 4, 7, 7 });
            // At 0.05 and 0.025, the F1 STANDARD and SUPERFINE rows differ only in the eighteenth
            // to twenty-third integers: 10, 0, 4, 30, 0, 6 against 40, 0, 11, 0, 0, 4.
            AddTable(ResinVersion.F1, ResinMaterialType.L_CASTABLE, 0.05, PrintQuality.QUALITY_SUPERFINE, new int[] { 3, 8, 8, 9000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 54, 0, 10000, 11, 40, 0, 11, 0, 0, 4, 0, 0, 54, 0, 0, 7, 7, 1, 1 });
            AddTable(ResinVersion.F1, ResinMaterialType.L_CASTABLE, 0.025, PrintQuality.QUALITY_SUPERFINE, new int[] { 3, 8, 16, 8000, 1, 50, 30000, 1, 0, 0, 1, 0, 0, 54, 0, 7500, 11, 40, 0, 11, 0, 0, 4, 0, 0, 54, 0, 0, 7, 7, 1, 1 });
        }
    }
}
