/*
 * Exposes a read-only contact account whose folder and item synchronizers are created once in the
 * constructor and shared by every folder. Going online runs the folder synchronizer's pre-step,
 * the contact synchronizer, then the folder post-step, and finally requests a forced foreground
 * sync. A sync first refreshes the subfolders of the account folder and then synchronizes each
 * subfolder. Concurrent sync requests share one task, so only one account-wide run is in flight at
 * a time.
 */
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;

using RenriVel.Storage.Contact;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.OfflineAddressBook;

public sealed class OabAccount : SynchronizableAccount
{
    public OabAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, OabAccountConfiguration configuration, IInteractionController controller) : base(localDataStore, roamingDataStore, bindingAccount, configuration, controller)
    {
        folderSynchronizer = new OabFolderSynchronizer(this);
        contactSynchronizer = new OabContactSynchronizer(this);
    }



    public override bool IsReadOnly => true;

    /// <summary>
    /// One instance serves every folder, so GetFolderSynchronizer ignores its argument.
    /// </summary>
    readonly OabFolderSynchronizer folderSynchronizer;
    OabContactSynchronizer contactSynchronizer;

    public override IFolderSynchronizer GetFolderSynchronizer(Folder folder)
    {
        return folderSynchronizer;
    }

    /// <summary>
    /// Succeeds only for contact folders and only when T matches the contact synchronizer's item
    /// type; any other T makes the `as` cast yield null, so the result is false.
    /// </summary>
    public override bool TryGetItemSynchronizer<T>(Folder folder, FolderType resourceType, [NotNullWhen(true)] out IItemSynchronizer<T>? synchronizer)
    {
        synchronizer = null;

        if (resourceType == FolderType.Contact)
        {
            synchronizer = contactSynchronizer as IItemSynchronizer<T>;
        }

        return synchronizer != null;
    }

    public override IEnumerable<Folder> GetHomeSet(FolderType folderType)
    {
        // Yields nothing until the account folder exists, whatever folderType is asked for.
        if (AccountFolder != null)
        {
            yield return AccountFolder;
        }
    }

    public override Folder? GetSpecialFolder(SpecialFolderType type, bool create)
    {
        return null;
    }

    public override string? GetSpecialFolderPath(SpecialFolderType type)
    {
        return null;
    }

    public override SpecialFolderType GetSpecialFolderType(Folder folder)
    {
        // Every folder is reported as the default directory, matching the null results of the two
        // methods above.
        return SpecialFolderType.DefaultDirectory;
    }

    public OabAccountConfiguration OabConfiguration => (OabAccountConfiguration)Configuration;

    protected override void GoOnlineInt()
    {
        folderSynchronizer.GoOnlinePre();
        contactSynchronizer.GoOnline();
        folderSynchronizer.GoOnlinePost();

        Synchronize(SynchronizationPriority.ForegroundForced);
    }

    /// <summary>
    /// Contacts go offline before folders, the reverse of the online order.
    /// </summary>
    protected override void GoOfflineInt(OfflineReason reason)
    {
        contactSynchronizer.GoOffline();
        folderSynchronizer.GoOffline();
    }

    public override AccountType AccountType => AccountType.Contact;

    public override void Synchronize(SynchronizationPriority priority)
    {
        // The returned task is discarded, so this call does not wait for the sync.
        SynchronizeInt(priority, default);
    }

    /// <summary>
    /// Starts completed so the first request begins a run; later requests reuse it until it
    /// completes.
    /// </summary>
    Task accountSyncTask = Task.CompletedTask;

    Task SynchronizeInt(SynchronizationPriority priority, CancellationToken cancellationToken)
    {
        // While a run is in flight, later calls get the same task and their priority and token are
        // ignored.
        if (accountSyncTask.IsCompleted)
        {
            // Continuations run asynchronously so callers awaiting this task do not execute inline
            // on the thread that completes it.
            var tcs = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            accountSyncTask = tcs.Task;

            RunIfOnline(() =>
            {
                _ = folderSynchronizer.SynchronizeSubfoldersAsync(AccountFolder, priority, cancellationToken).ContinueWith((t) =>
                {
                    if (t.Status == TaskStatus.RanToCompletion)
                    {
                        // Either forced priority, foreground or background, forces the per-folder
                        // sync.
                        bool forced = (priority == SynchronizationPriority.ForegroundForced || priority == SynchronizationPriority.BackgroundForced);

                        // tcs is handed to ResolveTCS together with one combined task over every
                        // subfolder's sync.
                        ResolveTCS(Task.WhenAll(AccountFolder.Subfolders.Select(f => f.SynchronizeAsync(forced, false))), tcs);
                    }
                    else
                    {
                        var e = t.Exception;
                        // A failed or cancelled subfolder refresh still completes the shared task
                        // successfully, so waiters are released and the next request can start a
                        // new run.
                        tcs.TrySetResult();
                    }
                });
            }, () =>
            {
                // If RunIfOnline takes this callback, the shared task completes without syncing.
                tcs.TrySetResult();
            });
        }

        return accountSyncTask;
    }

    public override Task SynchronizeAsync(SynchronizationPriority priority, CancellationToken cancellationToken = default)
    {
        // The returned task may belong to a run started earlier by another caller.
        return SynchronizeInt(priority, cancellationToken);

    }

    /// <summary>
    /// Re-exposes the base logging writer to other classes in this assembly.
    /// </summary>
    internal new TextWriter? LoggingWriter => base.LoggingWriter;
}
