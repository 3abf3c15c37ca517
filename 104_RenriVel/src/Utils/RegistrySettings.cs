using System;
using System.Globalization;
using Microsoft.Win32;

namespace RenriVel.Utils
{
    /// <summary>
    /// Settings kept in the user's registry (HKEY_CURRENT_USER\Software\&lt;brand&gt;, optionally
    /// under a sub-key) rather than in the profile: those read before a profile is open or shared
    /// by the profiles and tools (backup, data location, advanced parameters).
    /// </summary>
    public static class RegistrySettings
    {
        public static string SettingsKey => @"Software\" + BrandingUtils.BrandName;

        private static string KeyPath(string? subKey) => string.IsNullOrEmpty(subKey) ? SettingsKey : SettingsKey + @"\" + subKey;

        /// <summary>
        /// The value, or the default when it is missing or cannot be read as the type. Flags are
        /// stored as numbers (0 is false).
        /// </summary>
        public static T GetValue<T>(string valueName, T defaultValue = default!, string? subKey = null)
        {
            try
            {
                using var key = Registry.CurrentUser.OpenSubKey(KeyPath(subKey), writable: false);
                object? value = key?.GetValue(valueName);
                if (value == null)
                {
                    return defaultValue;
                }

                var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                if (type == typeof(bool))
                {
                    return (T)(object)(value is string text
                        ? (bool.TryParse(text, out bool flag) ? flag : text != "0")
                        : Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0);
                }

                return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException
                || e is System.Security.SecurityException || e is UnauthorizedAccessException || e is System.IO.IOException)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Stores the value; null removes it. Numbers and flags are stored as numbers, anything
        /// else as text.
        /// </summary>
        public static void SetValue<T>(string valueName, T value, string? subKey = null)
        {
            using var key = Registry.CurrentUser.CreateSubKey(KeyPath(subKey));
            switch ((object?)value)
            {
                case null:
                    key.DeleteValue(valueName, throwOnMissingValue: false);
                    break;
                case bool flag:
                    key.SetValue(valueName, flag ? 1 : 0, RegistryValueKind.DWord);
                    break;
                case int number:
                    key.SetValue(valueName, number, RegistryValueKind.DWord);
                    break;
                case long number:
                    key.SetValue(valueName, number, RegistryValueKind.QWord);
                    break;
                default:
                    key.SetValue(valueName, Convert.ToString(value, CultureInfo.InvariantCulture)!, RegistryValueKind.String);
                    break;
            }
        }
    }
}
