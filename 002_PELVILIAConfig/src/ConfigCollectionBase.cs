/*
 * Prepares the application's working environment whenever a configuration collection is
 * constructed. The constructor runs Initialize, which first asks the subclass for its file type,
 * then makes sure the temp and profile folders exist, and then seeds registry settings. That last
 * step fills default printer scale factors, records the default model and stores the file type.
 * The order matters, because the registry step writes the file type captured in the first step.
 */
using QuickTool;
using System;
using System.IO;
using System.Windows.Forms;
using PELVILIA.Config.Enumeration;
using PELVILIA.NobelLib.Enumeration;

namespace PELVILIA.Config
{
    /// <summary>
    /// Subclasses only have to supply CreateSupportFile3wnType; all other setup happens in this
    /// base constructor.
    /// </summary>
    public abstract class ConfigCollectionBase
    {
        private File3wnType _File3wnType;
        /// <summary>
        /// Called from the base constructor, so an override runs before the derived constructor's
        /// body and cannot rely on anything that body sets.
        /// </summary>
        protected abstract File3wnType CreateSupportFile3wnType();

        public ConfigCollectionBase()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Must come before SetGenrealRegistry, which writes this field to the registry under
            // "FileType".
            this._File3wnType = this.CreateSupportFile3wnType();
            this.setWorkingFolder();
            this.SetGenrealRegistry();
        }

        /// <summary>
        /// Deletes every .3w, .3wn, .3ws and .stl file in the temp folder. Directory.GetFiles
        /// throws if that folder does not exist, so setWorkingFolder has to have created it first.
        /// </summary>
        private void RemoveUnusedFiles()
        {
            string[] arry3w = Directory.GetFiles(SystemSettings.Instance.TmpFileFolder, "*.3w");
            string[] arry3wn = Directory.GetFiles(SystemSettings.Instance.TmpFileFolder, "*.3wn");
            string[] arry3ws = Directory.GetFiles(SystemSettings.Instance.TmpFileFolder, "*.3ws");
            string[] arrystl = Directory.GetFiles(SystemSettings.Instance.TmpFileFolder, "*.stl");

            foreach (string i in arry3w)
                File.Delete(i);

            foreach (string i in arry3wn)
                File.Delete(i);

            foreach (string i in arry3ws)
                File.Delete(i);

            foreach (string i in arrystl)
                File.Delete(i);

        }

        /// <summary>
        /// Creates the temp and profile folders only when they are missing. An existing folder is
        /// left untouched.
        /// </summary>
        private void setWorkingFolder()
        {
            try
            {
                if (!Directory.Exists(SystemSettings.Instance.TmpFileFolder))
                    Directory.CreateDirectory(SystemSettings.Instance.TmpFileFolder);

                if (!Directory.Exists(SystemSettings.Instance.ProfileFolder))
                    Directory.CreateDirectory(SystemSettings.Instance.ProfileFolder);
            }
            catch (Exception ex)
            {
                // The exception is shown and then swallowed, so construction continues even if a
                // folder could not be created.
                MessageBox.Show(ex.ToString());
            }
        }

        private void SetCustomRegistry()
        {
        }

        /// <summary>
        /// Reads the stored serial number and writes defaults into the registry, so later readers
        /// always find usable printer settings.
        /// </summary>
        private void SetGenrealRegistry()
        {

            #region All printer's offset
            // Copies the stored "DefaultSN" into SystemSettings.
            SystemSettings.Instance.SN = RegistrySettings.GetSettingsRegistry("DefaultSN");
            // A scale value that reads back as "" (missing) or "0" is reset to 1. Any other stored
            // string, such as "1.02", is kept. The test compares strings, so only the exact text
            // "0" counts as zero. The same rule repeats for each printer's X and Y key below.
            if (RegistrySettings.GetSettingsRegistry("printerScaleX") == "" || RegistrySettings.GetSettingsRegistry("printerScaleX") == "0")
                RegistrySettings.SetSettingsRegistry("printerScaleX", 1d); 
            if (RegistrySettings.GetSettingsRegistry("printerScaleY") == "" || RegistrySettings.GetSettingsRegistry("printerScaleY") == "0")
                RegistrySettings.SetSettingsRegistry("printerScaleY", 1d);
            if (RegistrySettings.GetSettingsRegistry("N10AprinterScaleX") == "" || RegistrySettings.GetSettingsRegistry("N10AprinterScaleX") == "0")
                RegistrySettings.SetSettingsRegistry("N10AprinterScaleX", 1d);
            if (RegistrySettings.GetSettingsRegistry("N10AprinterScaleY") == "" || RegistrySettings.GetSettingsRegistry("N10AprinterScaleY") == "0")
                RegistrySettings.SetSettingsRegistry("N10AprinterScaleY", 1d);
            if (RegistrySettings.GetSettingsRegistry("NSFprinterScaleX") == "" || RegistrySettings.GetSettingsRegistry("NSFprinterScaleX") == "0")
                RegistrySettings.SetSettingsRegistry("NSFprinterScaleX", 1d);
            if (RegistrySettings.GetSettingsRegistry("NSFprinterScaleY") == "" || RegistrySettings.GetSettingsRegistry("NSFprinterScaleY") == "0")
                RegistrySettings.SetSettingsRegistry("NSFprinterScaleY", 1d);
            if (RegistrySettings.GetSettingsRegistry("NSF20printerScaleX") == "" || RegistrySettings.GetSettingsRegistry("NSF20printerScaleX") == "0")
                RegistrySettings.SetSettingsRegistry("NSF20printerScaleX", 1d);
            if (RegistrySettings.GetSettingsRegistry("NSF20printerScaleY") == "" || RegistrySettings.GetSettingsRegistry("NSF20printerScaleY") == "0")
                RegistrySettings.SetSettingsRegistry("NSF20printerScaleY", 1d);
            if (RegistrySettings.GetSettingsRegistry("CASTPRO100XPprinterScaleX") == "" || RegistrySettings.GetSettingsRegistry("CASTPRO100XPprinterScaleX") == "0")
                RegistrySettings.SetSettingsRegistry("CASTPRO100XPprinterScaleX", 1d);
            if (RegistrySettings.GetSettingsRegistry("CASTPRO100XPprinterScaleY") == "" || RegistrySettings.GetSettingsRegistry("CASTPRO100XPprinterScaleY") == "0")
                RegistrySettings.SetSettingsRegistry("CASTPRO100XPprinterScaleY", 1d);
            if (RegistrySettings.GetSettingsRegistry("DENTPRO100XPprinterScaleX") == "" || RegistrySettings.GetSettingsRegistry("DENTPRO100XPprinterScaleX") == "0")
                RegistrySettings.SetSettingsRegistry("DENTPRO100XPprinterScaleX", 1d);
            if (RegistrySettings.GetSettingsRegistry("DENTPRO100XPprinterScaleY") == "" || RegistrySettings.GetSettingsRegistry("DENTPRO100XPprinterScaleY") == "0")
                RegistrySettings.SetSettingsRegistry("DENTPRO100XPprinterScaleY", 1d);
            if (RegistrySettings.GetSettingsRegistry("PARTPRO100XPprinterScaleX") == "" || RegistrySettings.GetSettingsRegistry("PARTPRO100XPprinterScaleX") == "0")
                RegistrySettings.SetSettingsRegistry("PARTPRO100XPprinterScaleX", 1d);
            if (RegistrySettings.GetSettingsRegistry("PARTPRO100XPprinterScaleY") == "" || RegistrySettings.GetSettingsRegistry("PARTPRO100XPprinterScaleY") == "0")
                RegistrySettings.SetSettingsRegistry("PARTPRO100XPprinterScaleY", 1d);
            // When a valid printer was found, its type's device name becomes "DefaultModel".
            // Otherwise the value already stored is read and written back unchanged.
            if (PrinterSettings.Instance.ValidPrinterName != PropertyTranslator.ToDeviceName(PrinterType.UNKNOW))
                RegistrySettings.SetSettingsRegistry("DefaultModel", PropertyTranslator.ToDeviceName(PrinterSettings.Instance.ValidPrinterType));
            else
                RegistrySettings.SetSettingsRegistry("DefaultModel", RegistrySettings.GetSettingsRegistry("DefaultModel"));

            
            #endregion All printer's offset
            #region supported arguments (exm:Wifi)
            // Persists the file type that the subclass supplied during Initialize.
            RegistrySettings.SetSettingsRegistry("FileType", _File3wnType);
            RegistrySettings.GetSettingsRegistry("DefaultIP", SystemSettings.Instance.Ip);
            RegistrySettings.GetSettingsRegistry("DefaultPort", WifiSettings.Instance.port);
            #endregion supported arguments (exm:Wifi)


        }
    }
}
