using PELVILIA.NobelLib.Enumeration;
using PELVILIA.ResinSettings;
using PELVILIA.ResinSettings.Enumeration;
using Xunit;

namespace PELVILIA.Tests.ResinSettings
{
    public class ResinSettingsWrapperTests
    {
        [Fact]
        public void MaterialsOfCastPro()
        {
            ResinSettingsWrapper w = ResinSettingsWrapper.Instance;
            w.SetPrinterType(PrinterType.ND_CAST_PRO_100xP);
            Assert.Equal(new[] { ResinMaterialType.L_CASTABLE, ResinMaterialType.L_HIGH_TEMP }, w.GetResinMaterialTypes());
        }
    }
}
