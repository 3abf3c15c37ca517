using System;
using System.Collections.Generic;
using static RenriVel.Storage.Data.KeyValueStore;

namespace RenriVel.UI.Controls.SettingsControls;

/// <summary>
/// Values one settings window shares among its pages before anything is saved: a page stores a
/// pending value (e.g. a toggled check box) and the other pages read it, or hear of it through
/// <see cref="ValueStored"/>, at once. Nothing here is written to the settings store.
/// </summary>
public class SharedTempSettings
{
    private readonly Dictionary<string, object> values = new Dictionary<string, object>();

    public event EventHandler<ValueStoredEventArgs> ValueStored;

    public T GetValue<T>(string key, T defaultValue)
    {
        return values.TryGetValue(key, out var value) && value is T typed ? typed : defaultValue;
    }

    public void StoreValue<T>(string key, T value)
    {
        values[key] = value;
        ValueStored?.Invoke(this, new ValueStoredEventArgs(key, value));
    }

    /// <summary>
    /// The AI switch as set on the AI page, the saved setting until it is changed there.
    /// </summary>
    public bool EnableArtificialIntelligence
    {
        get => GetValue(nameof(EnableArtificialIntelligence), Program.Settings.EnableArtificialIntelligence);
        set => StoreValue(nameof(EnableArtificialIntelligence), value);
    }

    public string AIUserSummary
    {
        get => GetValue<string>(nameof(AIUserSummary), null);
        set => StoreValue(nameof(AIUserSummary), value);
    }

    public string AIWritingStyle
    {
        get => GetValue<string>(nameof(AIWritingStyle), null);
        set => StoreValue(nameof(AIWritingStyle), value);
    }
}
