/*
 * Exercises the ResinSettingsWrapper singleton: each test points it at a printer type and checks
 * which materials, resin versions, layer heights, print qualities and power tables it offers,
 * including how print prediction and model height narrow the layer heights and how IsProfessional
 * adds a material.
 */
using PELVILIA.NobelLib.Enumeration;
using PELVILIA.ResinSettings;
using PELVILIA.ResinSettings.Enumeration;
using Xunit;

namespace PELVILIA.Tests.ResinSettings
{
    /// <summary>
    /// All tests share ResinSettingsWrapper.Instance, so the xUnit collection keeps them from
    /// running in parallel with each other.
    /// </summary>
    [Collection("ResinSettingsWrapper")]
    public class ResinSettingsWrapperTests
    {
        /// <summary>
        /// Every lookup goes through here so that the printer type set by an earlier test never
        /// carries over into the next one.
        /// </summary>
        static ResinSettingsWrapper On(PrinterType type)
        {
            ResinSettingsWrapper w = ResinSettingsWrapper.Instance;
            w.SetPrinterType(type);
            return w;
        }

        [Fact]
        public void MaterialsOfCastPro()
        {
            Assert.Equal(new[] { ResinMaterialType.L_CASTABLE, ResinMaterialType.L_HIGH_TEMP }, On(PrinterType.ND_CAST_PRO_100xP).GetResinMaterialTypes());
        }

        [Fact]
        public void VersionsOfAMaterialOnAPrinter()
        {
            Assert.Equal(new[] { ResinVersion.F1 }, On(PrinterType.ND_CAST_PRO_100xP).GetResinTypes(ResinMaterialType.L_CASTABLE));
            foreach (ResinMaterialType material in new[] { ResinMaterialType.L_CLEAR, ResinMaterialType.L_GREY, ResinMaterialType.L_BLUE })
            {
                Assert.Equal(new[] { ResinVersion.A1 }, On(PrinterType.PT_N10).GetResinTypes(material));
            }
            Assert.Equal(new[] { ResinVersion.A1 }, On(PrinterType.PT_N10A).GetResinTypes(ResinMaterialType.L_BLUE));
            // Super Fine offers two clear versions, A1 and E1.
            Assert.Equal(new[] { ResinVersion.A1, ResinVersion.E1 }, On(PrinterType.ND_SUPER_FINE).GetResinTypes(ResinMaterialType.L_CLEAR));
        }

        [Fact]
        public void LayerHeightsOfCastableF1OnCastPro()
        {
            Assert.Equal(new[] { 0.025, 0.05 }, On(PrinterType.ND_CAST_PRO_100xP).GetLayerHeights(ResinMaterialType.L_CASTABLE, ResinVersion.F1, 0, 0));
        }

        [Fact]
        public void QualitiesOfCastableF1OnCastPro()
        {
            Assert.Equal(new[] { PrintQuality.QUALITY_STANDARD, PrintQuality.QUALITY_SUPERFINE },
                On(PrinterType.ND_CAST_PRO_100xP).GetPrintQuality(ResinMaterialType.L_CASTABLE, ResinVersion.F1, 0.05));
            // The quality list depends on printer and resin: castable F1 on Cast Pro gets
            // superfine as its second quality, and clear A1 on Super Fine gets fine.
            Assert.Equal(new[] { PrintQuality.QUALITY_STANDARD, PrintQuality.QUALITY_FINE },
                On(PrinterType.ND_SUPER_FINE).GetPrintQuality(ResinMaterialType.L_CLEAR, ResinVersion.A1, 0.05));
        }

        [Fact]
        public void PowerTableOfCastableF1OnCastPro()
        {
            ResinSettingsWrapper w = On(PrinterType.ND_CAST_PRO_100xP);
            int[] table = w.GetPowerTable(ResinVersion.F1, ResinMaterialType.L_CASTABLE, 0.05, PrintQuality.QUALITY_STANDARD);
            Assert.Equal(new[] { 0, 29, 8, 9000, 1, 50, 0, 1, 0, 20000, 1, 0, 10000, 54, 0, 10000, 11, 15, 0, 6, 45, 0, 8, 0, 2000, 54, 2000, 0, 7, 7, 1, 1 }, table);
            Assert.Equal(ResinMaterialType.L_CASTABLE, w.ParseMaterialType(0));
            // The overload taking a version string and indexes maps material 0 to castable, and on
            // Cast Pro quality 0 and 1 give the standard and superfine tables.
            Assert.Equal(table, w.GetPowerTable("F1", 0, 0.05, 0));
            Assert.Equal(w.GetPowerTable(ResinVersion.F1, ResinMaterialType.L_CASTABLE, 0.05, PrintQuality.QUALITY_SUPERFINE), w.GetPowerTable("F1", 0, 0.05, 1));
            // An unknown version string, material index 2 or quality index 2 each give an empty
            // table rather than an exception, although ParseMaterialType(2) itself throws.
            Assert.Empty(w.GetPowerTable("Z9", 0, 0.05, 0));
            Assert.Empty(w.GetPowerTable("F1", 2, 0.05, 0));
            Assert.Empty(w.GetPowerTable("F1", 0, 0.05, 2));
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => w.ParseMaterialType(2));
            // The leading value names the resin, the same at every layer height.
            foreach (PrinterType type in new[] { PrinterType.ND_CAST_PRO_100xP, PrinterType.ND_PART_PRO_100xP })
            {
                w = On(type);
                // Only the first entry is compared, for high-temp K1 at 0.025 and 0.05, on both
                // Cast Pro and Part Pro.
                Assert.Equal(w.GetPowerTable(ResinVersion.K1, ResinMaterialType.L_HIGH_TEMP, 0.025, PrintQuality.QUALITY_STANDARD)[0],
                    w.GetPowerTable(ResinVersion.K1, ResinMaterialType.L_HIGH_TEMP, 0.05, PrintQuality.QUALITY_STANDARD)[0]);
            }

            Assert.Equal(new[] { 0, 0, 8, 19000, 1, 50, 30000, 1, 50, 30000, 1, 0, 0, 60, 0, 900, 2, 30, 0, 2, 30, 0, 4, 0, 0, 70, 0, 0, 4, 4, 7, 7 },
                On(PrinterType.ND_SUPER_FINE).GetPowerTable(ResinVersion.A1, ResinMaterialType.L_CLEAR, 0.05, PrintQuality.QUALITY_STANDARD));
            w = On(PrinterType.PT_N10);
            // Magenta A1 has no table on N10, and material index 2 through the string overload
            // gives none either.
            Assert.Empty(w.GetPowerTable(ResinVersion.A1, ResinMaterialType.L_MAGENTA, 0.05, PrintQuality.QUALITY_STANDARD));
            Assert.Empty(w.GetPowerTable("A1", 2, 0.05, 0));
        }

        /// <summary>
        /// With print prediction and model height both 0, the heights come only from printer,
        /// material and version: castable F1 gives 0.025 and 0.05 on S10_A but all three heights on
        /// Super Fine.
        /// </summary>
        [Theory]
        [InlineData(PrinterType.S10_A, ResinMaterialType.L_CASTABLE, ResinVersion.F1, 0.025, 0.05)]
        [InlineData(PrinterType.S10_A, ResinMaterialType.L_RIGID, ResinVersion.D1, 0.05, 0.1)]
        [InlineData(PrinterType.E4, ResinMaterialType.L_BIOMEDICAL, ResinVersion.G2, 0.05, 0.1)]
        [InlineData(PrinterType.ND_SUPER_FINE, ResinMaterialType.L_CASTABLE, ResinVersion.F1, 0.025, 0.05, 0.1)]
        [InlineData(PrinterType.ND_PART_PRO_100xP, ResinMaterialType.L_GREY, ResinVersion.E2, 0.025, 0.05, 0.1)]
        public void UnsupportedHeightsPerPrinter(PrinterType type, ResinMaterialType material, ResinVersion version, params double[] heights)
        {
            Assert.Equal(heights, On(type).GetLayerHeights(material, version, 0, 0));
        }

        /// <summary>
        /// Castable F1 at 0.05 gives only standard on S10_A but standard and superfine on E4; on
        /// Super Fine at 0.1 it gives only standard.
        /// </summary>
        [Theory]
        [InlineData(PrinterType.S10_A, ResinMaterialType.L_CASTABLE, 0.05, PrintQuality.QUALITY_STANDARD)]
        [InlineData(PrinterType.E4, ResinMaterialType.L_CASTABLE, 0.05, PrintQuality.QUALITY_STANDARD, PrintQuality.QUALITY_SUPERFINE)]
        [InlineData(PrinterType.ND_SUPER_FINE, ResinMaterialType.L_CASTABLE, 0.1, PrintQuality.QUALITY_STANDARD)]
        public void UnsupportedQualitiesPerPrinter(PrinterType type, ResinMaterialType material, double height, params PrintQuality[] qualities)
        {
            Assert.Equal(qualities, On(type).GetPrintQuality(material, ResinVersion.F1, height));
        }

        [Fact]
        public void ProfessionalMaterialsOnlyWhenProfessional()
        {
            ResinSettingsWrapper w = On(PrinterType.E4);
            Assert.DoesNotContain(ResinMaterialType.L_PROFESSIONAL, w.GetResinMaterialTypes());
            w.IsProfessional = true;
            // Once IsProfessional is set, the professional material shows at index 7 of E4's list,
            // with the single version P3.
            Assert.Equal(ResinMaterialType.L_PROFESSIONAL, w.GetResinMaterialTypes()[7]);
            Assert.Equal(new[] { ResinVersion.P3 }, w.GetResinTypes(ResinMaterialType.L_PROFESSIONAL));
            // Setting the printer type again, even to the same one, hides the professional
            // material once more.
            w.SetPrinterType(PrinterType.E4);
            Assert.DoesNotContain(ResinMaterialType.L_PROFESSIONAL, w.GetResinMaterialTypes());
        }

        /// <summary>
        /// On S10 the print prediction narrows the list: 24999999 keeps 0.025, while 25000000 and
        /// 1e9 drop it; at model height 101, 50000001 also drops 0.05 but 50000000 does not.
        /// </summary>
        [Theory]
        [InlineData(PrinterType.S10, 24999999.0, 500.0, ResinMaterialType.L_MAGENTA, ResinVersion.A1, 0.025, 0.05, 0.1)]
        [InlineData(PrinterType.S10, 25000000.0, 50.0, ResinMaterialType.L_MAGENTA, ResinVersion.A1, 0.05, 0.1)]
        [InlineData(PrinterType.S10, 1e9, 100.0, ResinMaterialType.L_MAGENTA, ResinVersion.A1, 0.05, 0.1)]
        [InlineData(PrinterType.S10, 50000000.0, 101.0, ResinMaterialType.L_MAGENTA, ResinVersion.A1, 0.05, 0.1)]
        [InlineData(PrinterType.S10, 50000001.0, 101.0, ResinMaterialType.L_MAGENTA, ResinVersion.A1, 0.1)]
        [InlineData(PrinterType.S10_A, 1e9, 50.0, ResinMaterialType.L_MAGENTA, ResinVersion.A1, 0.025, 0.05, 0.1)]
        [InlineData(PrinterType.S10_A, 0.0, 100.0, ResinMaterialType.L_MAGENTA, ResinVersion.A1, 0.05, 0.1)]
        [InlineData(PrinterType.S10_A, 0.0, 101.0, ResinMaterialType.L_CASTABLE, ResinVersion.C1, 0.1)]
        [InlineData(PrinterType.S10_A, 0.0, 101.0, ResinMaterialType.L_CASTABLE, ResinVersion.F1, 0.025, 0.05)]
        [InlineData(PrinterType.ND_CAST_PRO_100xP, 1e9, 500.0, ResinMaterialType.L_HIGH_TEMP, ResinVersion.K1, 0.025, 0.05)]
        public void MinimumHeightRules(PrinterType type, double printPredict, double modelHeight, ResinMaterialType material, ResinVersion version, params double[] heights)
        {
            // On S10_A a prediction of 1e9 at height 50 keeps all three heights, and height 100
            // drops 0.025; at height 101 castable C1 keeps only 0.1 while castable F1 keeps 0.025
            // and 0.05; Cast Pro K1 still offers 0.025 and 0.05 at 1e9 and 500.
            Assert.Equal(heights, On(type).GetLayerHeights(material, version, printPredict, modelHeight));
        }
    }
}
