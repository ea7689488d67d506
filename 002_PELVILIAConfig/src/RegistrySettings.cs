using Microsoft.Win32;
using System;
using System.Globalization;

namespace PELVILIA.Config
{
    /// <summary>
    /// Settings kept as text in the current user's registry, under Software\PELVILIA.
    /// </summary>
    public static class RegistrySettings
    {
        private const String KeyPath = @"Software\PELVILIA";

        /// <summary>
        /// The stored text of a setting, "" when it was never set.
        /// </summary>
        public static String GetSettingsRegistry(String name)
        {
            return GetSettingsRegistry(name, "");
        }

        /// <summary>
        /// The stored text of a setting, the given default value as text when it was never set.
        /// </summary>
        public static String GetSettingsRegistry(String name, object defaultValue)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath))
            {
                object value = key == null ? null : key.GetValue(name);
                return Convert.ToString(value ?? defaultValue, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Stores a setting as text.
        /// </summary>
        public static void SetSettingsRegistry(String name, object value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                key.SetValue(name, Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }
    }
}
