using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using RenriVel.Collections;
using RenriVel.Storage.Data;

namespace RenriVel.Accounts;

/// <summary>
/// The live accounts of a collection of account configurations, kept in step with it: an account is
/// created for each configuration added and removed with its configuration. Used by the account
/// manager for the top-level accounts and by binding accounts for their sub-accounts.
/// </summary>
public class AccountList : IReadOnlyList<IAccount>, INotifyCollectionChanged<IAccount>, IDisposable
{
    private readonly DataStore localDataStore;
    private readonly DataStore? roamingDataStore;
    private readonly IEnumerable<IAccountConfiguration> configurations;
    private readonly IBindingAccount bindingAccount;
    private readonly IInteractionController interactionController;
    private readonly List<IAccount> accounts = new();
    private readonly HashSet<IAccountConfiguration> keepStoredData = new();
    private bool disposed;
    private bool online;

    public AccountList(DataStore localDataStore, DataStore? roamingDataStore, IEnumerable<IAccountConfiguration> configurations,
        IBindingAccount bindingAccount, IInteractionController interactionController)
    {
        this.localDataStore = localDataStore;
        this.roamingDataStore = roamingDataStore;
        this.configurations = configurations;
        this.bindingAccount = bindingAccount;
        this.interactionController = interactionController;

        foreach (var configuration in configurations.ToList())
            accounts.Add(configuration.CreateAccount(localDataStore, roamingDataStore, bindingAccount, interactionController));

        if (configurations is INotifyCollectionChanged<IAccountConfiguration> notifying)
            notifying.CollectionChanged += Configurations_CollectionChanged;
    }

    /// <summary>
    /// Raised for each account about to go online; a handler that clears AllowChange keeps the
    /// account offline.
    /// </summary>
    public event EventHandler<StateChangeEventArgs>? OnlineChanging;

    public event EventHandler<NotifyCollectionChangedEventArgs<IAccount>>? CollectionChanged;

    /// <summary>
    /// Receives the timing of the disposal of each account, when set.
    /// </summary>
    public Action<string>? WmDebugWriteLineAction { get; set; }

    public int Count
    {
        get { lock (accounts) return accounts.Count; }
    }

    public IAccount this[int index]
    {
        get { lock (accounts) return accounts[index]; }
    }

    public IEnumerator<IAccount> GetEnumerator()
    {
        List<IAccount> snapshot;
        lock (accounts) snapshot = accounts.ToList();
        return snapshot.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    /// <summary>
    /// Makes the next removal of the configuration dispose its account without deleting its stored
    /// data.
    /// </summary>
    public void KeepStoredDataOnRemoval(IAccountConfiguration configuration)
    {
        lock (keepStoredData) keepStoredData.Add(configuration);
    }

    /// <summary>
    /// Takes the enabled accounts online, or all accounts offline, in the order of the comparer.
    /// An account goes online only when no OnlineChanging handler refuses it.
    /// </summary>
    public void SetOnlineState(bool toOnline, OfflineReason offlineReason, IComparer<IAccount> comparer)
    {
        online = toOnline;
        // A stable sort, so accounts the comparer holds equal keep the list order.
        foreach (var account in this.OrderBy(a => a, comparer).ToList())
        {
            if (toOnline)
            {
                TakeOnline(account);
            }
            else
            {
                OnlineChanging?.Invoke(this, new StateChangeEventArgs(account, false));
                account.GoOffline(offlineReason);
            }
        }
    }

    /// <summary>An enabled account goes online unless an OnlineChanging handler refuses it.</summary>
    private void TakeOnline(IAccount account)
    {
        if (!account.Configuration.Enabled) return;

        var e = new StateChangeEventArgs(account, true);
        OnlineChanging?.Invoke(this, e);
        if (e.AllowChange) account.GoOnline();
    }

    private void Configurations_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs<IAccountConfiguration> e)
    {
        var added = new List<IAccount>();
        var removed = new List<IAccount>();

        lock (accounts)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // The collection was rebuilt: accounts without a configuration go, new ones come.
                var current = configurations.ToList();
                removed.AddRange(accounts.Where(a => !current.Contains(a.Configuration)));
                foreach (var configuration in current.Where(c => !accounts.Any(a => a.Configuration == c)))
                    added.Add(configuration.CreateAccount(localDataStore, roamingDataStore, bindingAccount, interactionController));
            }
            else
            {
                if (e.OldItems is not null)
                    removed.AddRange(accounts.Where(a => e.OldItems.Contains(a.Configuration)));
                if (e.NewItems is not null)
                    foreach (var configuration in e.NewItems)
                        added.Add(configuration.CreateAccount(localDataStore, roamingDataStore, bindingAccount, interactionController));
            }

            accounts.RemoveAll(removed.Contains);
            accounts.AddRange(added);
        }

        if (removed.Count > 0)
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs<IAccount>(NotifyCollectionChangedAction.Remove, removed));
        if (added.Count > 0)
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs<IAccount>(NotifyCollectionChangedAction.Add, added));
        // An account added while the list is online (a new account of the wizard) goes online as the others did.
        if (online)
            foreach (var account in added)
                TakeOnline(account);

        // Handlers run first, so they can still reach the account before it is torn down.
        foreach (var account in removed)
        {
            bool keep;
            lock (keepStoredData) keep = keepStoredData.Remove(account.Configuration);
            if (keep) account.Dispose();
            else account.DeleteAndDispose();
        }
    }

    public void Dispose()
    {
        if (disposed) return;
        disposed = true;

        if (configurations is INotifyCollectionChanged<IAccountConfiguration> notifying)
            notifying.CollectionChanged -= Configurations_CollectionChanged;

        List<IAccount> snapshot;
        lock (accounts)
        {
            snapshot = accounts.ToList();
            accounts.Clear();
        }

        foreach (var account in snapshot)
        {
            var sw = Stopwatch.StartNew();
            account.Dispose();
            WmDebugWriteLineAction?.Invoke($"Account {account.Configuration.ConfigurationUID} disposed in {sw.ElapsedMilliseconds} ms");
        }
    }
}
