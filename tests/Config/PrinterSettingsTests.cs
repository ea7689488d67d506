/*
 * Checks how setting ConnectedPrinterName updates the printer settings. The name is turned into
 * ConnectedPrinterType. When that printer belongs to the current supported printer group, it also
 * becomes the valid printer and IsModelSupported is set true. A printer outside the group leaves
 * the valid printer as it was. All tests share singletons, so each one starts by clearing the
 * valid printer.
 */
using PELVILIA.Config;
using PELVILIA.Config.Enumeration;
using PELVILIA.NobelLib.Enumeration;
using QuickTool;
using Xunit;

namespace PELVILIA.Tests.Config
{
    [Collection("Config")]
    public class PrinterSettingsTests
    {
        public PrinterSettingsTests()
        {
            PrinterSettings.Instance.ValidPrinterType = PrinterType.PT_NA;
        }

        [Fact]
        public void SlaPrinterIsRecognized()
        {
            SystemSettings.CurrentXYZwareSupportedPrinterGroup = PrinterGroup.SLA;
            SystemFlags.Instance.IsModelSupported = false;
            string name = PropertyTranslator.ToDeviceName(PrinterType.PT_N10A);

            // Setting the name alone is expected to update the type, the valid printer and the
            // support flag.
            PrinterSettings.Instance.ConnectedPrinterName = name;

            Assert.Equal(PrinterType.PT_N10A, PrinterSettings.Instance.ConnectedPrinterType);
            Assert.Equal(PrinterType.PT_N10A, PrinterSettings.Instance.ValidPrinterType);
            Assert.Equal(name, PrinterSettings.Instance.ValidPrinterName);
            Assert.True(SystemFlags.Instance.IsModelSupported);
        }

        [Theory]
        [InlineData(PrinterGroup.SLA, PrinterType.PT_NSF, false, PrinterType.PT_NA)]
        [InlineData(PrinterGroup.VPD, PrinterType.PT_NCASTPRO100XP, true, PrinterType.PT_NCASTPRO100XP)]
        public void GroupDecidesSupport(PrinterGroup group, PrinterType connected, bool supported, PrinterType valid)
        {
            SystemSettings.CurrentXYZwareSupportedPrinterGroup = group;
            // The flag starts at the opposite of the expected value, so the assertion shows that
            // the setter wrote it.
            SystemFlags.Instance.IsModelSupported = !supported;

            PrinterSettings.Instance.ConnectedPrinterName = PropertyTranslator.ToDeviceName(connected);

            Assert.Equal(supported, SystemFlags.Instance.IsModelSupported);
            Assert.Equal(valid, PrinterSettings.Instance.ValidPrinterType);
            Assert.Equal(PropertyTranslator.ToDeviceName(valid), PrinterSettings.Instance.ValidPrinterName);
        }

        [Fact]
        public void RecognizedPrinterStaysWhenUnsupportedOneConnects()
        {
            SystemSettings.CurrentXYZwareSupportedPrinterGroup = PrinterGroup.SLA;
            PrinterSettings.Instance.ConnectedPrinterName = PropertyTranslator.ToDeviceName(PrinterType.PT_N10);
            // The second, unsupported printer replaces the connected type but not the valid
            // printer recognized first.
            PrinterSettings.Instance.ConnectedPrinterName = PropertyTranslator.ToDeviceName(PrinterType.PT_NSF);

            Assert.Equal(PrinterType.PT_NSF, PrinterSettings.Instance.ConnectedPrinterType);
            Assert.Equal(PrinterType.PT_N10, PrinterSettings.Instance.ValidPrinterType);
            Assert.True(SystemFlags.Instance.IsModelSupported);
        }
    }
}
