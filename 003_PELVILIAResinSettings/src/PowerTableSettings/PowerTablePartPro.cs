/*
 * Fills a power table with fixed rows by overriding InnerCreateTable. Each AddTable call pairs one
 * integer array with a resin version, material type, layer height and print quality. Rows are
 * grouped by resin version. Within a group, most values are shared and a few change with layer
 * height or quality.
 */
using PELVILIA.ResinSettings.Enumeration;

namespace PELVILIA.ResinSettings.PowerTableSettings
{
    /// <summary>
    /// Declares no fields of its own; all of its content comes from the rows added in the override
    /// below.
    /// </summary>
    public class PowerTablePartPro : PowerTableBase
    {
        /// <summary>
        /// Makes thirteen AddTable calls in a fixed order: three for D3, five for E1, three for E2
        /// and two for K1. For K1 the 0.025 row comes before the 0.05 row.
        /// </summary>
        protected override void InnerCreateTable()
        {
            #region D3 : GRAY
            // Rows are positional: this first D3 row has 32 values. Its leading 0 matches the
            // group, as the leading 1, 2 and 3 do for E1, E2 and K1. Keep every value in its
            // position when editing a row.
            AddTable(ResinVersion.D3, ResinMaterialType.L_RIGID, 0.1, PrintQuality.QUALITY_STANDARD, new int[] {
                0,  30,  8,  19000,  1,  30,  0,       4,  20,  20000,  2,      0,  10000,  60,  0,   1300,  2,  20,  0,   4,  10,  0,   4,  0,  1000,  70,  2000,  0,  4,  4,  7,  7
            });

            // Against the 0.1 row, the 16th value rises from 1300 to 1900 and the 25th from 1000
            // to 3000. The last two drop from 7 to 2, and a few small values in between change as
            // well.
            AddTable(ResinVersion.D3, ResinMaterialType.L_RIGID, 0.05, PrintQuality.QUALITY_STANDARD, new int[] {
                0,  30,  8,  19000,  1,  30,  0,        4,  20,  20000,  2,      0,  10000,  60,  0,  1900,  2,  20,  0,  6,  20,  0,   6,  0,  3000,  70,  2000,  0,  4,  4,  2,  2
            });

            // Differs from the 0.05 row only in the 16th value (3000 against 1900) and in the last
            // two (1 against 2).
            AddTable(ResinVersion.D3, ResinMaterialType.L_RIGID, 0.025, PrintQuality.QUALITY_STANDARD, new int[] {
                0,  30,  8,  19000,  1,  30,  0,        4,  20,  20000,  2,      0,  10000,  60,  0, 3000,   2,  20,  0,  6,  20,  0,   6,  0,  3000,  70,  2000,  0,  4,  4,  1,  1
            });
            #endregion

            #region E1 CLEAR
            // The three standard E1 rows share every value except the 16th (1400, 1200, 700) and
            // the last two (7, 3, 7).
            AddTable(ResinVersion.E1, ResinMaterialType.L_CLEAR, 0.1, PrintQuality.QUALITY_STANDARD, new int[] {
                1,  27,  8,  19000,  1,  50,  20000,  1,  0,  0,  1,  0,  10000,  60,  0,   1400,  2,  30,  0,  2,  0,  0,  4,  0,   500,  70,  0,  0,  4,  4,  7,  7
            });

            AddTable(ResinVersion.E1, ResinMaterialType.L_CLEAR, 0.05, PrintQuality.QUALITY_STANDARD, new int[] {
                1,  27,  8,  19000,  1,  50,  20000,  1,  0,  0,  1,  0,  10000,  60,  0,  1200,  2,  30,  0,  2,  0,  0,  4,  0,  500,   70,  0,  0,  4,  4,  3,  3
            });

            AddTable(ResinVersion.E1, ResinMaterialType.L_CLEAR, 0.025, PrintQuality.QUALITY_STANDARD, new int[] {
                1,  27,  8,  19000,  1,  50,  20000,  1,  0,  0,  1,  0,  10000,  60,  0,  700,  2,  30,  0,  2,  0,  0,   4,  0,  500,  70,  0,  0,  4,  4,  7,  7
            });

            // E1 has both a standard and a superfine row at 0.05 and at 0.025, so quality has to
            // be part of what tells rows apart. The superfine rows change the 16th value (8300
            // here against 1200) and several later values.
            AddTable(ResinVersion.E1, ResinMaterialType.L_CLEAR, 0.05, PrintQuality.QUALITY_SUPERFINE, new int[] {
                1,  27,  8,  19000,  1,  50,  20000,  1,  0,  0,  1,  0,  10000,  60,  0,  8300,  1,  50,  0,  1,  0,  0,  1,  0,  0,  53,  0,  0,  4,  4,  4,  4
            });

            // Besides the 16th value, the fourth value falls from 19000 to 15000 against the 0.05
            // superfine row.
            AddTable(ResinVersion.E1, ResinMaterialType.L_CLEAR, 0.025, PrintQuality.QUALITY_SUPERFINE, new int[] {
                1,  27,  8,  15000,  1,  50,  20000,  1,  0,  0,  1,  0,  10000,  60,  0,  6900,  1,  50,  0,  1,  0,  0,   1,  0,  0,  53,  0,  0,  4,  4,  4,  4
            });
            #endregion

            #region E2 GRAY 
            // Against the 0.05 E2 row, this one has lower 16th and 25th values and a 90 in the
            // 26th place against 75.
            AddTable(ResinVersion.E2, ResinMaterialType.L_GREY, 0.1, PrintQuality.QUALITY_STANDARD, new int[] {
                2,  28,  8,  13000,  1,  30,  0,        4,  20,  20000,  2,      0,  10000,  80,  0,  1500,   2,  20,  0,   4,  10,  0,   4,  0,  1000,  90,  0,     0,  4,  4,  1,  7
            });

            AddTable(ResinVersion.E2, ResinMaterialType.L_GREY, 0.05, PrintQuality.QUALITY_STANDARD, new int[] {
                2,  28,  8,  13000,  1,  30,  0,        4,  20,  20000,  2,      0,  10000,  80,  0,  2800,   2,  20,  0,   6,  30,  0,   6,  0,  3000,  75,  0,     0,  4,  4,  1,  1
            });

            AddTable(ResinVersion.E2, ResinMaterialType.L_GREY, 0.025, PrintQuality.QUALITY_STANDARD, new int[] {
                2,  28,  8,  13000,  1,  30,  0,        4,  20,  20000,  2,      0,  10000,  80,  0,  2500,   2,  20,  0,  6,  30,  0,   6,  0,  3000,  70,  0,  0,    4,  4,  1,  1
            });
            #endregion
            #region K1 HIGH TEMP
            // The two high-temperature rows also differ in their third value (8 against 4), not only
            // in the layer-dependent ones.
            AddTable(ResinVersion.K1, ResinMaterialType.L_HIGH_TEMP, 0.025, PrintQuality.QUALITY_STANDARD, new int[] {
                3,  26,  8,  15000,  1,  30,  0,        6,  20,  20000,  6,      0,  10000,  80,  0,  2200,  1,  20,  0,  6,  30,  0,   6,  0,  3000,  70,  2000,   0,  1,  1,  1,  1
            });

            AddTable(ResinVersion.K1, ResinMaterialType.L_HIGH_TEMP, 0.05, PrintQuality.QUALITY_STANDARD, new int[] {
                3,  26,  4,  15000,  1,  30,  0,        6,  20,  20000,  6,      0,  10000,  80,  0,  2600,  1,  20,  0,  6,  20,  0,   6,  0,  3000,  70,  2000,   0,  1,  1,  1,  1
            });
            #endregion
        }
    }
}
