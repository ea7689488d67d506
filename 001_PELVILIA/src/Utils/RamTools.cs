using System;
using System.Diagnostics;

namespace PELVILIA.Utils
{
    public static class RamTools
    {
        /// <summary>
        /// Below this much available physical memory, in MB, a load is not continued.
        /// </summary>
        public const double MinAvailableMB = 256;

        /// <summary>
        /// False when the machine's available physical memory is below MinAvailableMB; true when it
        /// cannot be measured. Read from the same counters as the config part's SystemSettings.
        /// </summary>
        public static bool IsRamSizeValid()
        {
            try
            {
                // Mono names its own counter, in bytes; Windows counts in MB.
                if (Type.GetType("Mono.Runtime") != null)
                    using (PerformanceCounter counter = new PerformanceCounter("Mono Memory", "Available Physical Memory"))
                        return counter.NextValue() / (1024 * 1024) >= MinAvailableMB;
                using (PerformanceCounter counter = new PerformanceCounter("Memory", "Available MBytes"))
                    return counter.NextValue() >= MinAvailableMB;
            }
            catch (Exception)
            {
                return true;
            }
        }
    }
}
