/*
 * Checks SystemFlags: its bitness and platform answers, IsSoftwareInstalled against an uninstall
 * registry key made for the test, and IsMemoryUsageUnderCtrl with limits set so that it passes or
 * fails.
 */
using System;
using Microsoft.Win32;
using PELVILIA.Config;
using Xunit;

namespace PELVILIA.Tests.Config
{
    [Collection("Config")]
    public class SystemFlagsTests
    {
        [Fact]
        public void SystemChecks()
        {
            Assert.Equal(Environment.Is64BitProcess, SystemFlags.Is64BitOperatingSystem());
            Assert.False(SystemFlags.IsRunningOnMac());
            Assert.True(MemoryUnderCtrl(1, double.MaxValue));

            string id = Guid.NewGuid().ToString("N");
            string path = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + id;
            // Writing under HKEY_LOCAL_MACHINE needs rights to change it. A random id keeps the
            // key unique, and the finally block removes the key even when an assertion fails.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(path))
                key.SetValue("DisplayName", "Test Software " + id);
            try
            {
                Assert.True(SystemFlags.IsSoftwareInstalled(id));
                Assert.False(SystemFlags.IsSoftwareInstalled(Guid.NewGuid().ToString("N")));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(path);
            }
        }

        [Theory]
        [InlineData(double.MaxValue, double.MaxValue)] // less memory left than the minimum
        [InlineData(1, 1)]                             // this process uses more than the limit
        public void MemoryOutOfCtrl(double remainMin, double usedLimit)
        {
            Assert.False(MemoryUnderCtrl(remainMin, usedLimit));
        }

        private static bool MemoryUnderCtrl(double remainMin, double usedLimit)
        {
            SystemSettings.Instance.SWMemoryRemainMin = remainMin;
            // Both the 32-bit and the 64-bit limits are set, so the result does not depend on
            // which kind of process runs the test.
            SystemSettings.Instance.SWMemoryUsedLimit_32bit = usedLimit;
            SystemSettings.Instance.SWMemoryUsedLimit_64bit = usedLimit;
            return SystemFlags.IsMemoryUsageUnderCtrl();
        }
    }
}
