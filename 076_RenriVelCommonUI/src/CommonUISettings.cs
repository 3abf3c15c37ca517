/*
 * Holds process-wide UI settings and raises SettingsChanged whenever a value actually changes.
 */
namespace RenriVel.Common.UI;

using System;

public static class CommonUISettings
{
    public class SettingsChangedEventArgs : EventArgs
    {
        public string Key { get; set; }
        public object Value { get; set; }

        public SettingsChangedEventArgs(
            string key,
            object value)
        {
            Key = key;
            Value = value;
        }
    }

    /// <summary>
    /// Raised with a null sender because the settings are static; the arguments carry the property
    /// name and its new value.
    /// </summary>
    public static event EventHandler<SettingsChangedEventArgs> SettingsChanged;

    public static string SerializedCustomColors
    {
        get { return serializedCustomColors; }
        set
        {
            // Assigning an equal string raises no event, so handlers run only on real changes.
            if (serializedCustomColors != value)
            {
                serializedCustomColors = value;
                SettingsChanged?.Invoke(null, new SettingsChangedEventArgs(nameof(SerializedCustomColors), value));
            }
        }
    }

    private static string serializedCustomColors = string.Empty;
}
