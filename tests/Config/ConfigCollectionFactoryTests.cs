/*
 * Checks what ConfigCollectionFactory.Create does to the settings. It makes the temporary and
 * profile folders, fills empty or zero scale values with 1 and keeps values already set, writes
 * the printer's file type, and takes a recognized printer as the default model. Printers it does
 * not list give null. Each test gets its own temporary root folder, which is removed afterwards.
 */
using System;
using System.IO;
using PELVILIA.Config;
using PELVILIA.NobelLib.Enumeration;
using QuickTool;
using Xunit;

namespace PELVILIA.Tests.Config
{
    /// <summary>
    /// Tests in the shared Config collection run one after another, because they all change the
    /// same settings singletons.
    /// </summary>
    [Collection("Config")]
    public class ConfigCollectionFactoryTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets a new folder name.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public ConfigCollectionFactoryTests()
        {
            SystemSettings.Instance.TmpFileFolder = Path.Combine(root, "Tmp");
            SystemSettings.Instance.ProfileFolder = Path.Combine(root, "Profile");
        }

        public void Dispose()
        {
            if (Directory.Exists(root))
                Directory.Delete(root, true);
        }

        [Fact]
        public void CreateMakesFoldersAndWritesDefaults()
        {
            // With no valid printer, the stored DefaultModel is expected to stay as it is.
            PrinterSettings.Instance.ValidPrinterType = PrinterType.PT_NA;
            RegistrySettings.SetSettingsRegistry("printerScaleX", "0");
            RegistrySettings.SetSettingsRegistry("printerScaleY", "");
            RegistrySettings.SetSettingsRegistry("N10AprinterScaleX", 2.5);
            RegistrySettings.SetSettingsRegistry("DefaultModel", "stored model");

            Assert.IsType<ConfigCollectionN10A>(ConfigCollectionFactory.Create(PrinterType.PT_N10A));

            Assert.True(Directory.Exists(SystemSettings.Instance.TmpFileFolder));
            Assert.True(Directory.Exists(SystemSettings.Instance.ProfileFolder));
            Assert.Equal("1", RegistrySettings.GetSettingsRegistry("printerScaleX"));
            Assert.Equal("1", RegistrySettings.GetSettingsRegistry("printerScaleY"));
            Assert.Equal("2.5", RegistrySettings.GetSettingsRegistry("N10AprinterScaleX"));
            Assert.Equal("N10A_3wn", RegistrySettings.GetSettingsRegistry("FileType"));
            Assert.Equal("stored model", RegistrySettings.GetSettingsRegistry("DefaultModel"));
        }

        [Fact]
        public void RecognizedPrinterBecomesDefaultModel()
        {
            // The recognized printer, not the one passed to Create, supplies the default model
            // name.
            PrinterSettings.Instance.ValidPrinterType = PrinterType.PT_N10;
            ConfigCollectionFactory.Create(PrinterType.PT_NSF20);
            Assert.Equal("NSF_3wn", RegistrySettings.GetSettingsRegistry("FileType"));
            Assert.Equal(PropertyTranslator.ToDeviceName(PrinterType.PT_N10), RegistrySettings.GetSettingsRegistry("DefaultModel"));
        }

        [Fact]
        public void UnlistedPrinterGivesNull()
        {
            Assert.Null(ConfigCollectionFactory.Create(PrinterType.ND_SUPER_FINE));
        }
    }
}
