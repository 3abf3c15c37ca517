using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace RenriVel.Accounts;

/// <summary>
/// The notification settings of an account, keyed by setting name. Reading an unknown key creates
/// and stores a default setting.
/// </summary>
public class NotificationSettingCollection : INotifyPropertyChanged
{
    /// <summary>
    /// The property name an account configuration raises when its whole collection is replaced.
    /// </summary>
    public const string CollectionName = "NotificationSettings";

    private readonly Dictionary<string, NotificationSetting> collection = new Dictionary<string, NotificationSetting>();

    /// <summary>
    /// Raised when a setting of the collection changes, with the setting's property name.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    public NotificationSetting this[string key]
    {
        get
        {
            lock (collection)
            {
                if (!collection.TryGetValue(key, out var setting))
                {
                    collection[key] = setting = new NotificationSetting();
                    setting.PropertyChanged += Setting_PropertyChanged;
                }
                return setting;
            }
        }
    }

    /// <summary>
    /// A snapshot of the keys, so callers can loop over it while the indexer adds new keys.
    /// </summary>
    public IEnumerable<string> Keys
    {
        get
        {
            lock (collection) return collection.Keys.ToArray();
        }
    }

    /// <summary>
    /// Throws ArgumentException if the key already exists.
    /// </summary>
    public void Add(string key, NotificationSetting setting)
    {
        lock (collection) collection.Add(key, setting);
        setting.PropertyChanged += Setting_PropertyChanged;
    }

    /// <summary>
    /// Event subscriptions are not restored by deserialization: the settings are hooked up again here.
    /// </summary>
    public void OnFinishedDeserialization()
    {
        lock (collection)
        {
            foreach (var setting in collection.Values)
            {
                setting.PropertyChanged -= Setting_PropertyChanged;
                setting.PropertyChanged += Setting_PropertyChanged;
            }
        }
    }

    private void Setting_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        PropertyChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Takes over the values of every setting of the other collection; the setting objects of this
    /// collection are kept and updated, so their listeners hear of each change.
    /// </summary>
    public void ApplyFrom(NotificationSettingCollection other)
    {
        foreach (var key in other.Keys)
            this[key].UpdateFrom(other[key]);
    }

    /// <summary>
    /// A copy whose settings are new objects with the same values.
    /// </summary>
    public NotificationSettingCollection Clone()
    {
        var clone = new NotificationSettingCollection();
        foreach (var key in Keys)
            clone.Add(key, new NotificationSetting(this[key]));
        return clone;
    }
}
