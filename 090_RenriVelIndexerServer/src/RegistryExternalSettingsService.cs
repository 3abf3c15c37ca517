using Microsoft.Win32;

namespace RenriVel.Indexer.Server;

/// <summary>
/// Reads and writes the program's settings in the current user's registry key
/// (HKEY_CURRENT_USER\Software\RenriVel), where the program itself keeps them, so the program sees
/// what the indexer records (such as the last indexed item).
/// </summary>
public class RegistryExternalSettingsService : IExternalSettingsService
{
    private const string ApplicationKey = @"Software\RenriVel";

    public T GetExternalSettingValue<T>(string valueName, T defaultValue, string? subKey = null)
    {
        try
        {
            using RegistryKey? key = Registry.CurrentUser.OpenSubKey(KeyPath(subKey));
            object? value = key?.GetValue(valueName);
            return value == null ? defaultValue : (T)Convert.ChangeType(value, typeof(T));
        }
        catch (Exception ex) when (ex is System.Security.SecurityException or UnauthorizedAccessException or IOException or InvalidCastException or FormatException)
        {
            return defaultValue;
        }
    }

    public void SetExternalSettingValue<T>(string valueName, T value, string? subKey = null)
    {
        using RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath(subKey));
        key.SetValue(valueName, value?.ToString() ?? string.Empty);
    }

    private static string KeyPath(string? subKey) =>
        string.IsNullOrEmpty(subKey) ? ApplicationKey : ApplicationKey + "\\" + subKey;
}
