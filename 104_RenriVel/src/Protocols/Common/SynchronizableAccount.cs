using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Storage;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;

namespace RenriVel.Protocols.Common
{
    /// <summary>
    /// Bazowa klasa dla kont synchronizujących dane (np. poczta elektroniczna, kalendarz) z serwerem.
    /// On top of <see cref="AccountBase"/> (online state, queue, credentials, protocol log) it owns
    /// the account's repositories, its folder cache and root folder, and the special folder and
    /// home set notifications.
    /// </summary>
    public abstract class SynchronizableAccount : AccountBase, ISynchronizableAccount
    {
        #region Fields

        /// <summary>The data store the account's repositories live in.</summary>
        protected readonly DataStore dataStore;

        public DataStore DataStore => dataStore;
        private readonly ItemRepositories itemRepositories;
        private readonly AccountFolderCache folderCache;
        private readonly Folder accountFolder;
        private CancellationTokenSource goingOfflineSource = new CancellationTokenSource();
        private bool repositoriesClosed;
        private bool disposed;

        #endregion Fields

        /// <summary>
        /// Opens the account's repositories (in the roaming store when they already exist there,
        /// else in the local one) and loads its folders.
        /// </summary>
        protected SynchronizableAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IAccountConfiguration configuration, IInteractionController controller)
            : base(bindingAccount, configuration, controller)
        {
            dataStore = roamingDataStore != null && Directory.Exists(Path.Combine(roamingDataStore.Location, this.GetAccountRepositoryPath()))
                ? roamingDataStore
                : localDataStore;
            itemRepositories = new ItemRepositories(dataStore, controller.MailClassifier, this);
            folderCache = new AccountFolderCache(this, itemRepositories.FolderRepository, this as ISearchViewProvider);
            accountFolder = folderCache.AccountFolder;

            // GoingOffline is true only while the account is going offline: cleared once the
            // change has been announced.
            OnlineChanged += (sender, e) => GoingOffline = false;
            controller.CultureChanged += Controller_CultureChanged;
        }

        /// <summary>An account whose repositories live in one data store.</summary>
        protected SynchronizableAccount(DataStore dataStore, IBindingAccount bindingAccount, IAccountConfiguration configuration, IInteractionController controller)
            : this(dataStore, null, bindingAccount, configuration, controller)
        {
        }

        /// <summary>The account type, as the configuration tells it.</summary>
        public override AccountType AccountType => Configuration.AccountType;

        /// <summary>Pobranie nazwy protokołu realizowanego przez konto.</summary>
        public override string ProtocolName => Configuration.ProtocolName;

        #region Events

        /// <summary>
        /// Raised when some of special folder's path has been changed.
        /// </summary>
        public event SpecialFolderPathChanged SpecialFolderPathChanged;

        /// <summary>
        /// Raised when the folders the account offers for a folder type have changed.
        /// </summary>
        public event Action<IAccountWithFolder> HomeSetChanged;

        #endregion Events

        #region Abstract methods

        /// <summary>
        /// Pobranie synchronizera dla folderu danych.
        /// </summary>
        /// <param name="folder">Folder danych, dla którego należy pobrać synchronizer.</param>
        /// <returns>Obiekt klasy IFolderSynchronizer.</returns>
        public abstract IFolderSynchronizer GetFolderSynchronizer(Folder folder);

        /// <summary>
        /// Pobranie folderów danego typu wspieranych przez protokół (<c>null</c> dla wszystkich).
        /// </summary>
        /// <param name="folderType">Typ zasobu.</param>
        /// <returns>Lista folderów.</returns>
        public abstract IEnumerable<Folder> GetHomeSet(FolderType folderType);

        /// <summary>
        /// The first folder of the home set for the given type, or null when there is none.
        /// </summary>
        public Folder GetHomeFolder(FolderType folderType) => GetHomeSet(folderType).FirstOrDefault();

        /// <summary>
        /// Pobranie specjalnego folderu danego typu.
        /// </summary>
        /// <param name="type">Typ specjalnego folderu.</param>
        /// <param name="create">Określa, czy folder ma być utworzony, jeśli nie istnieje.</param>
        /// <returns>Specjalny folder danego typu.</returns>
        public abstract Folder GetSpecialFolder(SpecialFolderType type, bool create);

        /// <summary>
        /// Pobranie ścieżki do specjalnego folderu danego typu.
        /// </summary>
        /// <param name="type">Typ specjalnego folderu.</param>
        /// <returns>Ścieżka do specjalnego folderu danego typu.</returns>
        public abstract string GetSpecialFolderPath(SpecialFolderType type);

        /// <summary>
        /// Pobranie typu specjalnego folderu dla danego folderu.
        /// </summary>
        /// <param name="folder">Sprawdzany folder danych.</param>
        /// <returns>Typ specjalnego folderu lub Undefined.</returns>
        public abstract SpecialFolderType GetSpecialFolderType(Folder folder);

        #endregion Abstract methods

        #region Synchronizers

        /// <summary>
        /// Pobranie synchronizera dla elementów danych.
        /// </summary>
        /// <typeparam name="T">Typ elementów.</typeparam>
        /// <param name="folder">Folder danych, dla którego należy pobrać synchronizer.</param>
        /// <param name="resourceType">Typ zasobu dla elementów.</param>
        /// <returns>Obiekt klasy IItemSynchronizer; null when the protocol has none for the type (the items, e.g. the
        /// indexed attachments, then stay local).</returns>
        public virtual IItemSynchronizer<T> GetItemSynchronizer<T>(Folder folder, FolderType resourceType)
        {
            TryGetItemSynchronizer<T>(folder, resourceType, out var synchronizer);
            return synchronizer;
        }

        /// <summary>
        /// Returns false when the folder has no synchronizer for the type; synchronizer is non-null
        /// only on true. The accounts override it with their synchronizers.
        /// </summary>
        public virtual bool TryGetItemSynchronizer<T>(Folder folder, FolderType resourceType, [NotNullWhen(true)] out IItemSynchronizer<T> synchronizer)
        {
            synchronizer = null;
            return false;
        }

        #endregion Synchronizers

        #region Synchronization

        /// <summary>Gets whether items of the type can carry attachments on this account (as for the binding accounts, yes).</summary>
        public virtual bool SupportsAttachments(ItemType itemType) => true;

        /// <summary>Gets whether the server's data may not be changed from this account.</summary>
        public virtual bool IsReadOnly => false;

        /// <summary>Starts synchronizing the account without waiting for it.</summary>
        public virtual void Synchronize(SynchronizationPriority priority)
        {
            _ = SynchronizeAsync(priority);
        }

        /// <summary>
        /// Synchronizes the account; the forced priorities synchronize also what looks unchanged.
        /// </summary>
        public virtual Task SynchronizeAsync(SynchronizationPriority priority, CancellationToken cancellationToken = default)
        {
            if (cancellationToken.IsCancellationRequested)
                return Task.FromCanceled(cancellationToken);
            return SynchronizeAsync(priority == SynchronizationPriority.BackgroundForced || priority == SynchronizationPriority.ForegroundForced);
        }

        /// <summary>Synchronizes the account when it is online; does nothing otherwise.</summary>
        public Task SynchronizeAsync(bool forced)
        {
            if (!IsOnline || IsDisposed)
                return Task.CompletedTask;
            return SynchronizeIntAsync(forced);
        }

        /// <summary>
        /// The account's synchronization: by default the account's folder with all its
        /// subfolders.
        /// </summary>
        protected virtual Task SynchronizeIntAsync(bool forced)
        {
            return AccountFolder?.SynchronizeAsync(forced, true) ?? Task.CompletedTask;
        }

        #endregion Synchronization

        #region Online state

        /// <summary>True while the account is going offline.</summary>
        public bool GoingOffline { get; protected set; }

        /// <summary>The reason of the last change to offline.</summary>
        public OfflineReason GoingOfflineReason { get; private set; }

        /// <summary>Cancelled when the account starts going offline; a new one serves the next session.</summary>
        public CancellationToken GoingOfflineToken => goingOfflineSource.Token;

        /// <summary>
        /// Runs first when the account goes offline, while its queue still runs: marks the account
        /// as going offline and cancels the work of the session.
        /// </summary>
        protected override void GoOfflineIntEarly(OfflineReason reason)
        {
            GoingOffline = true;
            GoingOfflineReason = reason;
            var source = goingOfflineSource;
            goingOfflineSource = new CancellationTokenSource();
            source.Cancel();
            source.Dispose();
        }

        /// <summary>
        /// Strumień logowania dla protokółu; null while offline or when logging is off.
        /// </summary>
        internal protected StreamWriter LoggingStream => LoggingWriter as StreamWriter;

        #endregion Online state

        #region Folders

        /// <summary>The repositories of the account.</summary>
        public IItemRepositories ItemRepositories => itemRepositories;

        /// <summary>The folders of the account.</summary>
        public AccountFolderCache FolderCache => folderCache;

        /// <summary>
        /// Pobranie bazowego folderu konta.
        /// </summary>
        protected Folder AccountFolder => accountFolder;

        /// <summary>
        /// Gets a value indicating, whether special folders with OS localized full names should be displayed
        /// </summary>
        public virtual bool LocalizeSpecialFolders => true;

        /// <summary>
        /// Gets a localized full name for the specified special folder type; null when the account
        /// has none of its own.
        /// </summary>
        public virtual string GetLocalizedName(SpecialFolderType type) => null;

        /// <summary>Lets callers test support before calling GetSpecialFolder or GetSpecialFolderPath.</summary>
        public virtual bool CanHaveSpecialFolder(SpecialFolderType type) => !string.IsNullOrEmpty(GetSpecialFolderPath(type));

        /// <summary>
        /// Raises the special folder path changed event.
        /// </summary>
        /// <param name="type">The type of the special folder.</param>
        /// <param name="oldPath">The old path leading to special folder.</param>
        /// <param name="newPath">The new path leading to special folder.</param>
        protected void OnSpecialFolderPathChanged(SpecialFolderType type, string oldPath, string newPath)
        {
            SpecialFolderPathChanged?.Invoke(this, type, oldPath, newPath);
        }

        /// <summary>Raises the home set changed event.</summary>
        protected void OnHomeSetChanged()
        {
            HomeSetChanged?.Invoke(this);
        }

        /// <summary>Completes tcs when task completes: with its faults, as canceled, or with success.</summary>
        protected static void ResolveTCS(Task task, TaskCompletionSource tcs)
        {
            task.ContinueWith(t =>
            {
                if (t.IsFaulted)
                    tcs.TrySetException(t.Exception.InnerExceptions);
                else if (t.IsCanceled)
                    tcs.TrySetCanceled();
                else
                    tcs.TrySetResult();
            }, TaskScheduler.Default);
        }

        /// <summary>
        /// Checks if specified folder can act as special folder and raise proper notification.
        /// </summary>
        /// <param name="newFolder">The new folder to be checked.</param>
        protected internal virtual void CheckSpecialFolder(Folder newFolder)
        {
            var type = GetSpecialFolderType(newFolder);
            if (type != SpecialFolderType.Undefined)
            {
                // A newly found special folder has no previous path, so its current path is passed
                // as both the old and the new value.
                OnSpecialFolderPathChanged(type, newFolder.Path, newFolder.Path);
            }
        }

        /// <summary>
        /// The names of localized special folders follow the culture: the folder lists are told to
        /// show them again.
        /// </summary>
        protected virtual void Controller_CultureChanged(object sender, CultureChangedEventArgs e)
        {
            if (LocalizeSpecialFolders)
                OnHomeSetChanged();
        }

        #endregion Folders

        #region Disposal

        /// <summary>Gets whether the account has been disposed.</summary>
        protected bool IsDisposed => disposed;

        /// <summary>
        /// Removes the account's stored data; runs when the account is deleted, after it went
        /// offline and before it is disposed.
        /// </summary>
        protected override void DeleteInt()
        {
            CloseRepositories();
            itemRepositories.Delete();
        }

        private void CloseRepositories()
        {
            if (repositoriesClosed)
                return;
            repositoriesClosed = true;
            folderCache.Dispose();
            itemRepositories.Close();
        }

        public override void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            Controller.CultureChanged -= Controller_CultureChanged;
            base.Dispose();
            goingOfflineSource.Dispose();
            CloseRepositories();
        }

        #endregion Disposal
    }
}
