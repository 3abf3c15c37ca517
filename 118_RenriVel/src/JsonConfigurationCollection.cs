/*
 * Keeps an in-memory list of configurations mirrored into one key-value table: each item is stored
 * as JSON under its Guid key, and the "order" key holds the Guid list that fixes the list's order.
 * Every change runs under a lock on the items list, writes the affected values and then the order,
 * and raises CollectionChanged only after the lock is released. The ids map links each item, by
 * reference, to its key; Attach is the only way an item enters the list, so every listed item has
 * a key. Dispose unsubscribes from the master password manager and from items, then disposes the
 * store.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Json;
using RenriVel.Security;
using RenriVel.Storage.Data;

namespace RenriVel;

/// <summary>
/// A list of configurations kept in a table of the data store, one JSON value per configuration
/// (with its type name, so each comes back as the type it was saved as) and the order of the list
/// under a key of its own. Secrets are stored encrypted by the master password manager.
/// </summary>
public class JsonConfigurationCollection<T> : IList<T>, INotifyCollectionChanged<T>, IDisposable where T : class, IAccountConfiguration
{
    private const string DataStoreFileName = "accounts.dat";
    /// <summary>
    /// A Guid's text is 36 hex digits and dashes, so no item key can collide with this key in the
    /// same table.
    /// </summary>
    private const string OrderKey = "order";

    private readonly KeyValueStore store;
    private readonly JsonSerializerOptions options;
    private readonly bool useObjectProxies;
    private readonly IMasterPasswordManager masterPasswordManager;
    private readonly List<T> items = new();
    /// <summary>
    /// Lookup is by reference, so it never depends on any Equals or GetHashCode a configuration
    /// type may define.
    /// </summary>
    private readonly Dictionary<T, Guid> ids = new(new IdentityComparer());

    /// <summary>
    /// rawConfigurations, when given, replace what the table holds (for example configurations
    /// migrated from an older format). With useObjectProxies, a configuration is saved again each
    /// time it reports a property change; otherwise only adding, removing and moving save.
    /// </summary>
    public JsonConfigurationCollection(DataStore dataStore, IMasterPasswordManager masterPasswordManager, string tableName,
        IAccountJsonSerializerContext serializerContext, KeyValuePair<Guid, T>[]? rawConfigurations = default, bool useObjectProxies = false)
    {
        this.useObjectProxies = useObjectProxies;
        // The secrets are stored under the master password's key: a new key saves them again under it.
        this.masterPasswordManager = masterPasswordManager;
        masterPasswordManager.MasterPasswordChanged += MasterPasswordManager_MasterPasswordChanged;
        // Read-only and default-valued properties are left out of the stored JSON; the
        // configuration converter adds the type name so each item is read back as its own type.
        options = new JsonSerializerOptions
        {
            IgnoreReadOnlyProperties = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingDefault,
            TypeInfoResolver = serializerContext,
            Converters =
            {
                new JsonConfigurationConverter<T>(serializerContext, true),
                new JsonSecretConverter(masterPasswordManager)
            }
        };
        store = new KeyValueStore(dataStore, DataStoreFileName, tableName);

        if (rawConfigurations is not null)
        {
            // The table is emptied first so keys and an order from earlier contents are gone;
            // every item is attached before SaveAll, because Save writes only items that already
            // have a key.
            store.ClearStore();
            foreach (var pair in rawConfigurations)
                Attach(pair.Value, pair.Key);
            SaveAll();
        }
        else
        {
            // A missing or empty order key gives an empty list, so a new table loads as an empty
            // collection.
            var order = store.TryGetValue(OrderKey, out string? orderJson) && !string.IsNullOrEmpty(orderJson)
                ? JsonSerializer.Deserialize<List<Guid>>(orderJson!) ?? new List<Guid>()
                : new List<Guid>();
            foreach (var id in order)
            {
                // Only ids named in the order are loaded; an id with no value, or with JSON that
                // reads as null, is skipped, and the order key is not rewritten until the next
                // save.
                if (store.TryGetValue(id.ToString(), out string? json) && !string.IsNullOrEmpty(json) &&
                    JsonSerializer.Deserialize<T>(json!, options) is { } item)
                {
                    Attach(item, id);
                }
            }
        }
    }

    public event EventHandler<NotifyCollectionChangedEventArgs<T>>? CollectionChanged;

    public int Count
    {
        get { lock (items) return items.Count; }
    }

    public bool IsReadOnly => false;

    public T this[int index]
    {
        get { lock (items) return items[index]; }
        set
        {
            T old;
            lock (items)
            {
                old = items[index];
                Detach(old);
                store.DeleteValue(ids.TryGetValue(old, out var oldId) ? oldId.ToString() : string.Empty);
                ids.Remove(old);
                items.RemoveAt(index);
                // The replacement keeps its own UID as its key when that UID is a Guid, else it
                // gets a new one; it does not take over the old item's key.
                Attach(value, KeyOf(value), index);
                Save(value);
                SaveOrder();
            }
            // Raised outside the lock, so handler code does not run while the lock is held.
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs<T>(NotifyCollectionChangedAction.Replace, new List<T> { value }, new List<T> { old }, index));
        }
    }

    public void Add(T item) => Insert(Count, item);

    /// <summary>
    /// Copies the stored configurations into the backup data store.
    /// </summary>
    public void DoLiveBackup(DataStore targetDataStore, CancellationToken token) => store.Backup(targetDataStore, token);

    public void Insert(int index, T item)
    {
        lock (items)
        {
            // Example: an item whose ConfigurationUID is not a Guid gets Guid.NewGuid(), and
            // Attach writes that Guid back into its ConfigurationUID.
            Attach(item, KeyOf(item), index);
            Save(item);
            SaveOrder();
        }
        CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs<T>(NotifyCollectionChangedAction.Add, new List<T> { item }, index));
    }

    public virtual bool Remove(T item)
    {
        int index;
        lock (items)
        {
            // This search uses the items' own equality, unlike the ids map, which uses reference
            // identity.
            index = items.IndexOf(item);
            if (index < 0) return false;
            RemoveAtCore(index);
        }
        CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs<T>(NotifyCollectionChangedAction.Remove, new List<T> { item }, index));
        return true;
    }

    public void RemoveAt(int index)
    {
        T item;
        lock (items)
        {
            item = items[index];
            RemoveAtCore(index);
        }
        CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs<T>(NotifyCollectionChangedAction.Remove, new List<T> { item }, index));
    }

    public void Clear()
    {
        List<T> removed;
        lock (items)
        {
            removed = items.ToList();
            foreach (var item in removed) Detach(item);
            items.Clear();
            ids.Clear();
            // Clearing the store also deletes the order key; one Remove event reports every
            // removed item from index 0, and none is raised when the list was already empty.
            store.ClearStore();
        }
        if (removed.Count > 0)
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs<T>(NotifyCollectionChangedAction.Remove, removed, 0));
    }

    public bool Contains(T item)
    {
        lock (items) return items.Contains(item);
    }

    public int IndexOf(T item)
    {
        lock (items) return items.IndexOf(item);
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
        lock (items) items.CopyTo(array, arrayIndex);
    }

    public IEnumerator<T> GetEnumerator()
    {
        List<T> snapshot;
        // Callers enumerate a copy taken under the lock, so later changes neither show up in nor
        // disturb a running loop.
        lock (items) snapshot = items.ToList();
        return snapshot.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    private void MasterPasswordManager_MasterPasswordChanged(MasterPasswordChangedEventArgs e)
    {
        lock (items) SaveAll();
    }

    public void Dispose()
    {
        masterPasswordManager.MasterPasswordChanged -= MasterPasswordManager_MasterPasswordChanged;
        lock (items)
        {
            foreach (var item in items) Detach(item);
        }
        // The store is disposed last, after every item has been detached.
        store.Dispose();
    }

    private void RemoveAtCore(int index)
    {
        // Callers already hold the lock; the value is deleted before the order is saved without
        // it.
        var item = items[index];
        Detach(item);
        if (ids.TryGetValue(item, out var id)) store.DeleteValue(id.ToString());
        ids.Remove(item);
        items.RemoveAt(index);
        SaveOrder();
    }

    // A configuration is stored under its ConfigurationUID, which is not part of its JSON: reading it back
    // gives the configuration its UID again (its data folder and the bindings to it go by that UID).
    private static Guid KeyOf(T item) => Guid.TryParse(item.ConfigurationUID, out var id) ? id : Guid.NewGuid();

    private void Attach(T item, Guid id, int index = -1)
    {
        // Only AccountConfiguration instances take the key as their UID; other implementations
        // keep their own UID.
        if (item is AccountConfiguration configuration) configuration.ConfigurationUID = id.ToString();
        if (index < 0) items.Add(item); else items.Insert(index, item);
        ids[item] = id;
        // Subscribed only in proxy mode; Detach removes the handler under the same condition.
        if (useObjectProxies) item.PropertyChanged += Item_PropertyChanged;
    }

    private void Detach(T item)
    {
        if (useObjectProxies) item.PropertyChanged -= Item_PropertyChanged;
    }

    private void Item_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Save ignores an item that has no key, so an event from an item already removed writes
        // nothing.
        if (sender is T item)
            lock (items) Save(item);
    }

    private void Save(T item)
    {
        if (ids.TryGetValue(item, out var id))
            store.SetValue(id.ToString(), JsonSerializer.Serialize(item, options));
    }

    /// <summary>
    /// Example: items [a, b] with keys g1 and g2 are stored as the JSON array ["g1","g2"].
    /// </summary>
    private void SaveOrder() => store.SetValue(OrderKey, JsonSerializer.Serialize(items.Select(i => ids[i]).ToList()));

    private sealed class IdentityComparer : IEqualityComparer<T>
    {
        public bool Equals(T? x, T? y) => ReferenceEquals(x, y);

        public int GetHashCode(T obj) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
    }

    /// <summary>
    /// Runs from the constructor or under the lock; every item is written again with the current
    /// options, then the order.
    /// </summary>
    private void SaveAll()
    {
        foreach (var item in items) Save(item);
        SaveOrder();
    }
}
