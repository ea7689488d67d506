/*
 * Pins which printer types each of the three factories accepts (resin settings collections, power
 * tables and layer height restrictions), what a few of their lookups return, and which exception
 * each raises for a type it does not list.
 */
using System;
using PELVILIA.NobelLib.Enumeration;
using PELVILIA.ResinSettings;
using PELVILIA.ResinSettings.Enumeration;
using PELVILIA.ResinSettings.LayerHeightRestriction;
using PELVILIA.ResinSettings.PowerTableSettings;
using PELVILIA.ResinSettings.Settings;
using Xunit;

namespace PELVILIA.Tests.ResinSettings
{
    public class ResinFactoryTests
    {
        [Fact]
        public void FactoriesServeEachPrinterName()
        {
            ResinSettingsCollectionBase dentPro = ResinSettingsCollectionFactory.Create(PrinterType.ND_DENT_PRO_100xP);
            Assert.Equal(new[] { ResinVersion.G2 }, dentPro.GetResinTypes(ResinMaterialType.L_BIOMEDICAL));
            // Power tables for these printers hold 32 ints.
            Assert.Equal(32, PowerTableFactory.Create(PrinterType.NSF_ENG_EVT).GetTable(ResinVersion.G2, ResinMaterialType.L_BIOMEDICAL, 0.05, PrintQuality.QUALITY_STANDARD).Length);
            Assert.Equal(32, PowerTableFactory.Create(PrinterType.PART_PRO30NSF_ENG_VER).GetTable(ResinVersion.A1, ResinMaterialType.L_CLEAR, 0.05, PrintQuality.QUALITY_STANDARD).Length);
            // NOBEL10A yields a power table object whose castable F1 entry is an empty array,
            // while NOBEL10 yields null instead of throwing.
            Assert.Empty(PowerTableFactory.Create(PrinterType.NOBEL10A).GetTable(ResinVersion.F1, ResinMaterialType.L_CASTABLE, 0.05, PrintQuality.QUALITY_STANDARD));
            Assert.Null(PowerTableFactory.Create(PrinterType.NOBEL10));
            // PART_PRO50 has no power table but does get a restriction, whose minimum stays 0 even
            // at a print prediction of 1e9 and a model height of 500.
            Assert.Equal(0, LayerHeightRestrictionFactory.Create(PrinterType.PART_PRO50, 1e9, 500).GetMinLayerHeight());
            Assert.Equal(0.1, LayerHeightRestrictionFactory.Create(PrinterType.NOBEL10A, 0, 101).GetMinLayerHeight(ResinMaterialType.L_CLEAR, ResinVersion.A1));
            ResinSettingsBase f1 = new ResinSettingsF1();
            // The Cast Pro collection reports, for F1's first material, the same layer height that
            // a fresh ResinSettingsF1 holds.
            Assert.Equal(f1.LayerHeight, ResinSettingsCollectionFactory.Create(PrinterType.ND_CAST_PRO_100xP).GetLayerHeight(f1.Materials[0], f1.Name));
        }

        [Fact]
        public void FactoriesThrowForUnlistedPrinters()
        {
            // The collection factory throws NotImplementedException, while the other two throw
            // ArgumentException.
            Assert.Throws<NotImplementedException>(() => ResinSettingsCollectionFactory.Create(PrinterType.PT_NSF20));
            Assert.Throws<NotImplementedException>(() => ResinSettingsCollectionFactory.Create(PrinterType.PT_NA));
            Assert.Throws<ArgumentException>(() => PowerTableFactory.Create(PrinterType.ND_S10_A));
            Assert.Throws<ArgumentException>(() => PowerTableFactory.Create(PrinterType.PART_PRO50));
            Assert.Throws<ArgumentException>(() => LayerHeightRestrictionFactory.Create(PrinterType.ND_S10_A, 0, 0));
        }
    }
}
