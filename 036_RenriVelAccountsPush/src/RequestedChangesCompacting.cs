/*
 * Collects account registration requests, nets out opposing add and remove requests for the same
 * account, and writes the compacted result into a shared change queue. The merge methods fill
 * dictionaries keyed by account, so a later request for an account replaces an earlier one. The
 * flush methods turn that state into a few queued changes and then clear it. During a startup
 * sync, adds and removes collapse into one resync.
 */
using System.Linq;

namespace RenriVel.Accounts.Push;

internal sealed class RequestedChangesCompacting
{
    private readonly ChangeQueue<RegistrationChange> pendingChanges;
    private readonly Action onEmptyStartupSync;
    private readonly Dictionary<IAccount, string> addChanges = new();
    private readonly Dictionary<IAccount, string> removeChanges = new();
    private readonly Dictionary<IAccount, string> syncAccounts = new();
    private readonly List<string> syncTags = [];
    private bool syncsAllAccounts;
    private bool isStartupSync;
    /// <summary>
    /// Set by every enqueue and never reset, so the startup flush can tell whether this instance
    /// has already queued anything.
    /// </summary>
    private bool pendingChangeAdded;

    public RequestedChangesCompacting(ChangeQueue<RegistrationChange> pendingChanges, bool isStartupSync, Action onEmptyStartupSync)
    {
        this.pendingChanges = pendingChanges;
        this.onEmptyStartupSync = onEmptyStartupSync;
        this.isStartupSync = isStartupSync;
    }

    public async ValueTask AddPendingChangeAsync(RegistrationChange change, CancellationToken cancellationToken)
    {
        await pendingChanges.AddAsync(change, cancellationToken);
        pendingChangeAdded = true;
    }

    public async ValueTask FlushAddRemoveAsync(CancellationToken cancellationToken)
    {
        if (isStartupSync)
        {
            if (addChanges.Count > 0 || removeChanges.Count > 0)
            {
                // Startup case: removed accounts and all tags are dropped, and only the added
                // accounts are resynced. For example, add A and remove B give a sync of [A].
                await AddPendingChangeAsync(new SyncAccountsRegistrationChange(addChanges.Keys.ToArray(), "Resync [Startup]"), cancellationToken);
            }
            else if (!pendingChangeAdded && pendingChanges.Count == 0)
            {
                onEmptyStartupSync();
            }

            addChanges.Clear();
            removeChanges.Clear();
            isStartupSync = false;
            return;
        }

        // Removes are queued before adds, so each queued batch holds distinct accounts.
        if (removeChanges.Count > 0)
        {
            await AddPendingChangeAsync(new RemoveAccountsRegistrationChange(removeChanges.Keys.ToArray(), removeChanges.Values.ToArray()), cancellationToken);
        }

        if (addChanges.Count > 0)
        {
            await AddPendingChangeAsync(new AddAccountsRegistrationChange(addChanges.Keys.ToArray(), addChanges.Values.ToArray()), cancellationToken);
        }

        addChanges.Clear();
        removeChanges.Clear();
    }

    public async ValueTask FlushSyncAsync(CancellationToken cancellationToken)
    {
        if (!syncsAllAccounts && syncAccounts.Count == 0)
        {
            return;
        }

        // An empty array means all accounts, matching how MergeSyncChanges reads an empty list.
        // The tags "x", "x", "y" join to "x, y".
        var accounts = syncsAllAccounts ? Array.Empty<IAccount>() : syncAccounts.Keys.ToArray();
        var tag = string.Join(", ", syncTags.Distinct());
        await AddPendingChangeAsync(new SyncAccountsRegistrationChange(accounts, tag), cancellationToken);
        ClearSyncState();
        isStartupSync = false;
    }

    public void MergeAddChanges(AddAccountsRegistrationChange addAccounts)
    {
        // Tags is read by the same index as Accounts, so it must be at least as long.
        for (var i = 0; i < addAccounts.Accounts.Length; i++)
        {
            var account = addAccounts.Accounts[i];
            // An add cancels a pending remove for the same account. Remove A then add A leaves
            // only add A, with the add's tag.
            removeChanges.Remove(account);
            addChanges[account] = addAccounts.Tags[i];
        }
    }

    public void MergeRemoveChanges(RemoveAccountsRegistrationChange removeAccounts)
    {
        for (var i = 0; i < removeAccounts.Accounts.Length; i++)
        {
            var account = removeAccounts.Accounts[i];
            addChanges.Remove(account);
            removeChanges[account] = removeAccounts.Tags[i];
        }
    }

    public void MergeSyncChanges(SyncAccountsRegistrationChange sync)
    {
        if (!string.IsNullOrEmpty(sync.Tag))
        {
            syncTags.Add(sync.Tag);
        }

        if (sync.Accounts.Count == 0)
        {
            syncsAllAccounts = true;
            syncAccounts.Clear();
            return;
        }

        if (syncsAllAccounts)
        {
            return;
        }

        foreach (var account in sync.Accounts)
        {
            syncAccounts[account] = sync.Tag;
        }
    }

    public void ClearAll()
    {
        ClearAddRemoveState();
        ClearSyncState();
    }

    public void ClearAddRemoveState()
    {
        addChanges.Clear();
        removeChanges.Clear();
    }

    private void ClearSyncState()
    {
        syncAccounts.Clear();
        syncTags.Clear();
        syncsAllAccounts = false;
    }
}
