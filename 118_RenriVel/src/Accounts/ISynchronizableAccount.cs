/*
 * Synchronization contracts in two layers. The base layer covers read-only state and account-wide
 * synchronization at a priority, as a void call or a Task. ISynchronizableAccount adds folder
 * access and per-folder folder and typed item synchronizers.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Storage.Application;
using RenriVel.Storage.Synchronization;

namespace RenriVel.Accounts {
    public interface ISynchronizableAccountWithoutFolder {
        bool IsReadOnly { get; }

        void Synchronize(SynchronizationPriority priority);
        Task SynchronizeAsync(SynchronizationPriority priority, CancellationToken cancellationToken = default);
    }

    public interface ISynchronizableAccount : ISynchronizableAccountWithoutFolder, IAccountWithFolder {
        IFolderSynchronizer GetFolderSynchronizer(Folder folder);
        IItemSynchronizer<T> GetItemSynchronizer<T>(Folder folder, FolderType resourceType);
        /// <summary>
        /// NotNullWhen(true) marks synchronizer as non-null when this returns true, so check the
        /// result before using it.
        /// </summary>
        bool TryGetItemSynchronizer<T>(Folder folder, FolderType resourceType, [NotNullWhen(true)] out IItemSynchronizer<T> synchronizer);
    }
}
