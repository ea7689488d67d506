/*
 * Holds process-wide settings in one shared instance reached through a nested holder class. The
 * settings are folder paths under the user's local application data, printer identity fields and
 * memory limits in MB. Two properties read the current free physical memory and this process's
 * working set, both in MB, so they compare directly with the limits.
 */
using System;
using System.Diagnostics;
using System.IO;
using PELVILIA.Config.Enumeration;

namespace PELVILIA.Config
{
    public sealed class SystemSettings
    {
        /// <summary>
        /// Bytes per megabyte, kept as a double so the divisions below keep their fractions.
        /// </summary>
        private const double MB = 1024 * 1024;

        #region public variable define
        /// <summary>
        /// The printer group this software serves.
        /// </summary>
        public static PrinterGroup CurrentXYZwareSupportedPrinterGroup = PrinterGroup.SLA;

        /// <summary>
        /// Only the path is built here; nothing in this class creates the folder.
        /// </summary>
        public String TmpFileFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PELVILIA", "Tmp");
        public String ProfileFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PELVILIA", "Profile");
        public String SN;
        public String Ip = "";

        // Memory limits, in MB.
        public double SWMemoryRemainMin = 512;
        public double SWMemoryUsedLimit_64bit = 8192;
        public double SWMemoryUsedLimit_32bit = 1536;
        #endregion
        #region constructor/destructor
        /// <summary>
        /// Private, so Instance is the only way to get the object.
        /// </summary>
        private SystemSettings()
        {
        }
        #endregion
        #region property
        public static SystemSettings Instance
        {
            get
            {
                return SingletonHolder.Instance;
            }
        }

        /// <summary>
        /// Physical memory still available on this machine, in MB.
        /// </summary>
        public double PhysicalMemory
        {
            get
            {
                // Mono names its own counter; Windows counts in MB.
                if (Type.GetType("Mono.Runtime") != null)
                    using (PerformanceCounter counter = new PerformanceCounter("Mono Memory", "Available Physical Memory"))
                        return counter.NextValue() / MB;
                // The Windows counter is returned as it is, while the Mono value above is divided
                // by MB. For example, 2147483648 from Mono gives 2048.
                using (PerformanceCounter counter = new PerformanceCounter("Memory", "Available MBytes"))
                    return counter.NextValue();
            }
        }

        /// <summary>
        /// Memory this process uses, in MB.
        /// </summary>
        public double CurProcessMemoryUsage
        {
            get
            {
                // WorkingSet64 is in bytes. For example, 536870912 bytes gives 512, on the same MB
                // scale as SWMemoryRemainMin.
                return Process.GetCurrentProcess().WorkingSet64 / MB;
            }
        }
        #endregion
        #region private/protected method
        /// <summary>
        /// singleton
        /// </summary>
        private class SingletonHolder
        {
            /// <summary>
            /// The runtime runs this initializer once, thread-safely, so Instance always returns
            /// the same object.
            /// </summary>
            internal static readonly SystemSettings Instance = new SystemSettings();
        }
        #endregion
    }
}
