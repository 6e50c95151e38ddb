using System;
using Microsoft.Win32;

namespace MArcImportExport
{
    public static class Utilities
    {
        /// <summary>
        /// Reads a registry value as text; null when the key or the value is missing.
        /// </summary>
        public static string GetRegistryData(RegistryHive hive, string key, string value)
        {
            using (RegistryKey root = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
            using (RegistryKey subKey = root.OpenSubKey(key))
            {
                return subKey == null ? null : Convert.ToString(subKey.GetValue(value));
            }
        }
    }
}
