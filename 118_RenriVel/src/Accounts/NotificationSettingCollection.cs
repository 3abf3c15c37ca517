using System.Collections.Generic;
using System.Linq;

namespace RenriVel.Accounts;

/// <summary>
/// The notification settings of an account, keyed by setting name. Reading an unknown key creates
/// and stores a default setting.
/// </summary>
public class NotificationSettingCollection
{
    private readonly Dictionary<string, NotificationSetting> collection = new Dictionary<string, NotificationSetting>();

    public NotificationSetting this[string key]
    {
        get
        {
            lock (collection)
            {
                if (!collection.TryGetValue(key, out var setting))
                    collection[key] = setting = new NotificationSetting();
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
