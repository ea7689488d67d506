/*
 * Keeps two process-wide singletons, each created once by its nested SingletonHolder and returned
 * from Instance. SystemFlags is a set of public mutable flags plus static checks of the
 * environment. PrinterSettings tracks the connected printer, the valid printer and firmware
 * strings. Setting PrinterSettings.ConnectedPrinterName drives the main flow: it translates the
 * name to a type, checks it against the printer group from SystemSettings and the lists in
 * SupportPrinterType, and writes both ValidPrinterType and SystemFlags.IsModelSupported.
 * IsMemoryUsageUnderCtrl likewise reads its thresholds from SystemSettings.
 */
using Microsoft.Win32;
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace PELVILIA.Config
{
    public sealed class SystemFlags
    {
        #region public variable define
        /// <summary>
        /// These flags start false, and no code in this class sets them.
        /// </summary>
        public bool IsGenerateSlicedImage;
        public bool IsEnableSTLChecker;
        public bool IsEnableForceLogIn;
        public bool IsEnableBiDirectionPrint;
        public bool IsStartDownloading;
        public bool NotautoreSize;
        public bool IsClearAllObject;
        public bool IsLoadEzmode;
        public bool IsGcodeLoaded;
        public bool IsExportTo3D;
        public bool IsExportPressed;
        public bool IsFileExist;
        public bool IsUpdateSpecificVersion;

        /// <summary>
        /// These three start true.
        /// </summary>
        public bool IsEnablePELVILIATagCheck = true;
        public bool IsUseLowResolToPrintForN10A = true;
        public bool IsEnableADSystem = true;

        #region simulate model
        /// <summary>
        /// IsModelSupported stays true until ConnectedPrinterName receives an unsupported type
        /// while no valid printer is recorded.
        /// </summary>
        public bool IsOffline = true;
        public bool IsModelSupported = true;
        #endregion
        #endregion
        #region constructor/destructor

        /// <summary>
        /// The constructor is private, so the only instance is the one SingletonHolder creates.
        /// </summary>
        private SystemFlags()
        {
        }
        #endregion
        #region property
        public static SystemFlags Instance
        {
            get
            {
                return SingletonHolder.Instance;
            }
        }
        #endregion
        #region method
        public static bool Is64BitOperatingSystem()
        {

            // IntPtr.Size is the pointer width of the running process. A 64-bit process gives 8
            // and true; a 32-bit process gives 4 and false, even on 64-bit Windows.
            int bits = IntPtr.Size;
            if(bits == 8)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        
        public static bool IsServerAvailable()
        {
            Ping ping = new Ping();
            try
            {
                // Any non-Success status, such as a timeout, gives false, and so does any
                // exception, such as a failed name lookup. The Ping is disposed in finally on
                // every path.
                PingReply r = ping.Send("www.vendor-server.example");
                if (r.Status != IPStatus.Success)
                {
                    return false; 
                }
                else
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                ping.Dispose();
            }
        }

        public static bool IsSoftwareInstalled(string name)
        {
            String displayName;
            // The machine-wide uninstall list is searched first, then its Wow6432Node counterpart,
            // where 32-bit programs register on 64-bit Windows. The first DisplayName containing
            // name, compared case-sensitively, returns true.
            var registry_key =
            Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall");
            if (registry_key != null)
            {
                var subkeyNames = registry_key.GetSubKeyNames();
                // Select is lazy, so each subkey is opened only when the loop reaches it and is
                // closed right after its DisplayName is read.
                var subkeys = subkeyNames.Select(keyName => registry_key.OpenSubKey(keyName));
                foreach (var subkey in subkeys)
                {
                    displayName = subkey.GetValue("DisplayName") as string;
                    subkey.Close();
                    // The parent key is closed before the early return, because the Close after
                    // the loop is skipped on this path.
                    if (displayName != null && displayName.Contains(name)) { registry_key.Close(); return true; }
                }
                registry_key.Close();
            }
            registry_key =
            Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall");
            if (registry_key != null)
            {
                var subkeyNames = registry_key.GetSubKeyNames();
                var subkeys = subkeyNames.Select(keyName => registry_key.OpenSubKey(keyName));
                foreach (var subkey in subkeys)
                {
                    displayName = subkey.GetValue("DisplayName") as string;
                    subkey.Close();
                    if (displayName != null && displayName.Contains(name)) { registry_key.Close(); return true; }
                }
                registry_key.Close();
            }
            return false;
        }

        public static bool IsRunningOnMac()
        {
            IntPtr buf = IntPtr.Zero;
            try
            {
                // The buffer receives the utsname structure, whose first field is the system name.
                // Reading it as a null-terminated ANSI string therefore yields only that name, and
                // "Darwin" is the kernel name macOS reports.
                buf = Marshal.AllocHGlobal(8192);
                // This is a hacktastic way of getting sysname from uname ()
                if (uname(buf) == 0)
                {
                    string os = Marshal.PtrToStringAnsi(buf);
                    if (os == "Darwin")
                        return true;
                }
            }
            catch
            {
            }
            finally
            {
                // The buffer is freed whatever happens. If loading libc fails, as on Windows, the
                // empty catch has already swallowed the exception and false is returned.
                if (buf != IntPtr.Zero)
                    Marshal.FreeHGlobal(buf);
            }
            return false;
        }

        public static bool IsMemoryUsageUnderCtrl()
        {
            // Returns false if physical memory is below SWMemoryRemainMin or if process usage has
            // reached the limit for the current bitness. For example, with a limit of 1000 and
            // usage of exactly 1000, the >= makes the result false.
            if (PELVILIA.Config.SystemSettings.Instance.PhysicalMemory < PELVILIA.Config.SystemSettings.Instance.SWMemoryRemainMin ||
                 PELVILIA.Config.SystemSettings.Instance.CurProcessMemoryUsage >= (Is64BitOperatingSystem() == true ? PELVILIA.Config.SystemSettings.Instance.SWMemoryUsedLimit_64bit :
                                                            PELVILIA.Config.SystemSettings.Instance.SWMemoryUsedLimit_32bit))
            {
                return false;
            }
            else
            {
                return true; // memory's usage is under control
            }
        }

        /// <summary>
        /// The import is bound lazily, so libc is looked up only when IsRunningOnMac calls uname.
        /// </summary>
        [DllImport("libc")]
        static extern int
        uname(IntPtr buf);
        #endregion
        #region private/protected method
        /// <summary>
        /// singleton
        /// </summary>
        private class SingletonHolder
        {
            /// <summary>
            /// The runtime initializes this field once, in the nested class's type initializer,
            /// which gives one shared instance without explicit locking.
            /// </summary>
            internal static readonly SystemFlags Instance = new SystemFlags();
        }
        #endregion
    }

    
    public sealed class PrinterSettings
    {
        #region private variable define
        private String originalPrinterName;
        /// <summary>
        /// Holds PT_NA until a connected printer name is assigned.
        /// </summary>
        private PELVILIA.NobelLib.Enumeration.PrinterType _connectedPrinterType = PELVILIA.NobelLib.Enumeration.PrinterType.PT_NA;

        private String _connectedPrinterName;
        private PELVILIA.NobelLib.Enumeration.PrinterType _validPrinterType;
        private String _validPrinterName = "NA";

        /// <summary>
        /// The firmware strings, like the valid printer name, read "NA" until something assigns
        /// them.
        /// </summary>
        private String _printerEngineFW = "NA";
        private String _printerPanelFW = "NA";
        private String _serverEngineFW = "NA";
        private String _serverEngineFWDescription = "NA";
        private String _serverPanelFW = "NA";
        private PELVILIA.Config.Enumeration.PrinterStatus _currentPrinterStatus;
        private PELVILIA.Config.Enumeration.PrinterStatus _printerStatusFromFW;
        #endregion

        #region public variable define
        public double PrinterScaleX;
        public double PrinterScaleY;
        public String Xscale;
        public String Yscale;
        public String KPower;
        public String KColor;
        public String BrimWidth;
        public String LaserPwr1st;
        public String LaserPwr;
        public String LaserInfillPwr;
        public String LaserOffDelay;
        public String LayerWait;
        public String TankWait1st;
        public String TankWait;
        public String TankWait2;
        public int StlDisplayMethod;
        public int NormalStl;
        public double ResinCost;

        public uint HeaderSizeOfN10A = 512; 
        public int N10ASubstrOffset = 1;
        public int N10NoNullOffset = 1;
        public int N10SubstrOffset = 2;
        public uint LowResolHeight = 10;
        public String UnkwnErrCode = "-1";
        public int N10ASliceSTL = 1;
        public int NSFSliceSTL = 2;
        #endregion

        #region constructor/destructor
        private PrinterSettings()
        {

        }
        #endregion
        #region property
        public static PrinterSettings Instance
        {
            get
            {
                return SingletonHolder.Instance;
            }
        }

        public String OriginalPrinterName
        {
            set
            {
                originalPrinterName = value;
            }

            get
            {
                return originalPrinterName;
            }
        }

        public PELVILIA.NobelLib.Enumeration.PrinterType ConnectedPrinterType
        {
            set
            {
                _connectedPrinterType = value;
            }

            get
            {
                return _connectedPrinterType;
            }
        }

        /// <summary>
        /// Assigning a name is what classifies the printer; reading the property returns only the
        /// stored string.
        /// </summary>
        public String ConnectedPrinterName
        {
            set
            {
                _connectedPrinterName = value;
                // Setting ConnectedPrinterType first means the checks below test the freshly
                // translated type.
                this.ConnectedPrinterType = QuickTool.PropertyTranslator.ToPrinterType(value);
                // A type is accepted only if it is in the list for the group SystemSettings
                // currently supports. For example, with group SLA, a name that translates to
                // PT_NSF fails this branch and also the VPD branch.
                if( PELVILIA.Config.SystemSettings.CurrentXYZwareSupportedPrinterGroup == Enumeration.PrinterGroup.SLA
                    && PELVILIA.Config.Printer.SupportPrinterType.SLAPrinters.Contains(this.ConnectedPrinterType) )
                {
                    PELVILIA.Config.SystemFlags.Instance.IsModelSupported = true;
                    this.ValidPrinterType = QuickTool.PropertyTranslator.ToPrinterType(value);
                }
                else if( PELVILIA.Config.SystemSettings.CurrentXYZwareSupportedPrinterGroup == Enumeration.PrinterGroup.VPD
                        && PELVILIA.Config.Printer.SupportPrinterType.VPDPrinters.Contains(this.ConnectedPrinterType))
                {
                    PELVILIA.Config.SystemFlags.Instance.IsModelSupported = true;
                    this.ValidPrinterType = QuickTool.PropertyTranslator.ToPrinterType(value);
                }
                else if(this.ValidPrinterType == PELVILIA.NobelLib.Enumeration.PrinterType.PT_NA)
                {
                    PELVILIA.Config.SystemFlags.Instance.IsModelSupported = false;
                    this.ValidPrinterType = PELVILIA.NobelLib.Enumeration.PrinterType.PT_NA;
                    // This line must come after the ValidPrinterType assignment, whose setter
                    // overwrites ValidPrinterName with the result of ToDeviceName.
                    this.ValidPrinterName = "NA";
                }
            }

            get
            {
                return _connectedPrinterName;
            }
        }

        public PELVILIA.NobelLib.Enumeration.PrinterType ValidPrinterType
        {
            set
            {
                // Every type change also rewrites ValidPrinterName, keeping the pair in step.
                // ValidPrinterName can still be set on its own afterwards.
                _validPrinterType = value;
                this.ValidPrinterName = QuickTool.PropertyTranslator.ToDeviceName(value);
            }

            get
            {
                return _validPrinterType;
            }
        }

        public String ValidPrinterName
        {
            set
            {
                _validPrinterName = value;
            }

            get
            {
                return _validPrinterName;
            }
        }

        /// <summary>
        /// CurrentPrinterStatus and PrinterStatusFromFW are separate fields with no link between
        /// them; each holds whatever was last assigned.
        /// </summary>
        public PELVILIA.Config.Enumeration.PrinterStatus CurrentPrinterStatus
        {
            set
            {
                _currentPrinterStatus = value;
            }

            get
            {
                return _currentPrinterStatus;
            }
        }

        public String PrinterEngineFW
        {
            set
            {
                _printerEngineFW = value;
            }

            get
            {
                return _printerEngineFW;
            }
        }

        public String PrinterPanelFW
        {
            set
            {
                _printerPanelFW = value;
            }

            get
            {
                return _printerPanelFW;
            }
        }

        public String ServerEngineFW
        {
            set
            {
                _serverEngineFW = value;
            }

            get
            {
                return _serverEngineFW;
            }
        }

        public String ServerEngineFWDescription
        {
            set
            {
                _serverEngineFWDescription = value;
            }

            get
            {
                return _serverEngineFWDescription;
            }
        }

        public String ServerPanelFW
        {
            set
            {
                _serverPanelFW = value;
            }

            get
            {
                return _serverPanelFW;
            }
        }

        public PELVILIA.Config.Enumeration.PrinterStatus PrinterStatusFromFW
        {
            set
            {
                _printerStatusFromFW = value;
            }

            get
            {
                return _printerStatusFromFW;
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
            /// Uses the same holder pattern as SystemFlags, giving one shared PrinterSettings.
            /// </summary>
            internal static readonly PrinterSettings Instance = new PrinterSettings();
        }
        #endregion
    }
}
