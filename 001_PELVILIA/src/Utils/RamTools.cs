using System;
using System.IO;
using System.Runtime.InteropServices;

namespace PELVILIA.Utils
{
    public static class RamTools
    {
        /// <summary>
        /// Below this much available physical memory a load is not continued.
        /// </summary>
        public const long MinAvailableBytes = 256L * 1024 * 1024;

        /// <summary>
        /// False when the machine's available physical memory is below MinAvailableBytes. Read
        /// from /proc/meminfo (Linux) or GlobalMemoryStatusEx (Windows); true when it cannot be
        /// measured.
        /// </summary>
        public static bool IsRamSizeValid()
        {
            long available = -1;
            try
            {
                if (File.Exists("/proc/meminfo"))
                {
                    foreach (string line in File.ReadAllLines("/proc/meminfo"))
                    {
                        if (line.StartsWith("MemAvailable:"))
                        {
                            // "MemAvailable:   1234567 kB"
                            available = long.Parse(line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)[1]) * 1024;
                        }
                    }
                }
                else
                {
                    MEMORYSTATUSEX status = new MEMORYSTATUSEX();
                    status.dwLength = (uint)Marshal.SizeOf(typeof(MEMORYSTATUSEX));
                    if (GlobalMemoryStatusEx(ref status))
                    {
                        available = (long)status.ullAvailPhys;
                    }
                }
            }
            catch (Exception)
            {
            }
            return available < 0 || available >= MinAvailableBytes;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MEMORYSTATUSEX
        {
            public uint dwLength;
            public uint dwMemoryLoad;
            public ulong ullTotalPhys;
            public ulong ullAvailPhys;
            public ulong ullTotalPageFile;
            public ulong ullAvailPageFile;
            public ulong ullTotalVirtual;
            public ulong ullAvailVirtual;
            public ulong ullAvailExtendedVirtual;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GlobalMemoryStatusEx(ref MEMORYSTATUSEX status);
    }
}
