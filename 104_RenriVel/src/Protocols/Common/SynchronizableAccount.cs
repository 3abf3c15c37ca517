using System;
using System.Collections.Generic;
using System.Threading;
using RenriVel.Storage;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Storage.Application;
using RenriVel.Storage.Synchronization;

namespace RenriVel.Protocols.Common
{
    /// <summary>
    /// Bazowa klasa dla kont synchronizujących dane (np. poczta elektroniczna, kalendarz) z serwerem.
    /// </summary>
    public abstract class SynchronizableAccount : ISynchronizableAccount
    {
        #region Fields

        private readonly object onlineLock = new object();
        private readonly object pendingOnlineLock = new object();
        private Folder accountFolder;
        private bool loaded;
        private bool online;
        private OfflineReason offlineReason;
        private bool pendingOnline;
        private OfflineReason pendingOfflineReason;
        private Credentials credentials;
        private SynchronizationQueue queue;
        private IBindingAccount bindingAccount;
        private System.IO.StreamWriter loggingStream;

        #endregion Fields

        #region Events

        /// <summary>
        /// Raised when some of special folder's path has been changed.
        /// </summary>
        public event SpecialFolderPathChanged SpecialFolderPathChanged;

        /// <summary>
        /// Raised when account's online state has been changed.
        /// </summary>
        private event EventHandler<OnlineStatusEventArgs> onlineChanged;

        /// <summary>
        /// Raised when account's online state has been changed.
        /// </summary>
        public event EventHandler<OnlineStatusEventArgs> OnlineChanged
        {
            add
            {
                lock (onlineLock)
                {
                    onlineChanged += value;
                }
            }
            remove
            {
                lock (onlineLock)
                {
                    onlineChanged -= value;
                }
            }
        }

        #endregion Events

        #region Abstract methods

        /// <summary>
        /// Pobranie synchronizera dla folderu danych.
        /// </summary>
        /// <param name="folder">Folder danych, dla którego należy pobrać synchronizer.</param>
        /// <returns>Obiekt klasy IFolderSynchronizer.</returns>
        public abstract IFolderSynchronizer GetFolderSynchronizer(Folder folder);

        /// <summary>
        /// Pobranie synchronizera dla elementów danych.
        /// </summary>
        /// <typeparam name="T">
        /// Typ elementów (musi implementować interfejs IItem).
        /// </typeparam>
        /// <param name="folder">Folder danych, dla którego należy pobrać synchronizer.</param>
        /// <param name="resourceType">Typ zasobu dla elementów.</param>
        /// <returns>Obiekt klasy IItemSynchronizer.</returns>
        public abstract IItemSynchronizer<T> GetItemSynchronizer<T>(Folder folder, FolderType resourceType);

        /// <summary>
        /// Pobranie folderów danego typu wspieranych przez protokół (<c>null</c> dla wszystkich).
        /// </summary>
        /// <param name="folderType">Typ zasobu.</param>
        /// <returns>Lista folderów.</returns>
        public abstract IEnumerable<Folder> GetHomeSet(FolderType folderType);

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

        /// <summary>
        /// Pobranie obiektu konfiguracji.
        /// </summary>
        public abstract IAccountConfiguration Configuration { get; }

        /// <summary>
        /// Pobranie zawartości panelu opcji konfiguracji konta.
        /// </summary>
        public abstract OptionsControl CreateOptionsControl();

        /// <summary>
        /// Pobranie nazwy protokołu realizowanego przez konto.
        /// </summary>
        public abstract string ProtocolName { get; }

        /// <summary>
        /// Typ konta.
        /// </summary>
        public abstract AccountType AccountType { get; }

        /// <summary>
        /// Załadowanie danych konta.
        /// </summary>
        protected abstract void LoadInt();

        /// <summary>
        /// Zwolnienie zasobów i danych konta.
        /// </summary>
        protected abstract void UnloadInt();

        /// <summary>
        /// Przejście do trybu pracy online.
        /// </summary>
        protected abstract void GoOnlineInt();

        /// <summary>
        /// Przejście do trybu pracy offline.
        /// </summary>
        /// <param name="reason">Powód przejścia do pracy offline.</param>
        protected abstract void GoOfflineInt(OfflineReason reason);

        #endregion Abstract methods

        #region Methods

        /// <summary>
        /// Załadowanie konta.
        /// </summary>
        public void Load()
        {
            // Load runs once until Unload. The account folder is created before the credentials
            // are chosen and before LoadInt, so the protocol code can rely on AccountFolder and
            // Credentials.
            if (loaded == false)
            {
                accountFolder = Folder.TopFolder.CreateFolder(new Folder(this, FolderType.Account));
                var config = (IBindableAccountConfiguration) Configuration;
                // The linked account's credentials are used only when the model asks for them and
                // a linked account can be found. Otherwise the account falls back to its own
                // configuration.
                credentials = config.AccountCredentialsModel == CredentialsModelTypes.UseBindingAccount &&
                              BindingAccount != null
                                  ? new Credentials(BindingAccount.Configuration)
                                  : new Credentials(Configuration);
                // The flag is set before LoadInt, so a nested Load call made from LoadInt does
                // nothing.
                loaded = true;
                LoadInt();
            }
        }

        /// <summary>
        /// Zwolnienie zasobów i danych konta.
        /// </summary>
        public void Unload()
        {
            if (loaded)
            {
                UnloadInt();
                // Stored data is removed only for a deleted account, and only after UnloadInt has
                // released the protocol's resources.
                if (((AccountConfiguration) Configuration).Deleted)
                {
                    AccountUtils.DeleteAccountData(accountFolder);
                }

                loaded = false;
            }
        }

        /// <summary>
        /// Pobranie informacji czy konto jest połączone z serwerem.
        /// </summary>
        public bool IsOnline
        {
            get
            {
                bool result;
                lock (onlineLock)
                {
                    result = online;
                }
                return result;
            }
        }

        /// <summary>
        /// Pobranie informacji czy konto jest połączone z serwerem oraz przyczyny rozłączenia.
        /// </summary>
        /// <param name="offlineReason">
        /// Powód rozłączenia z serwerem.
        /// </param>
        public bool GetOnlineState(out OfflineReason offlineReason)
        {
            bool result;
            lock (onlineLock)
            {
                // Both values are read under one lock, so the returned reason always matches the
                // returned flag.
                offlineReason = this.offlineReason;
                result = online;
            }
            return result;
        }

        /// <summary>.
        /// Wymuszenie utworzenia połączenia z serwerem.
        /// </summary>
        public void GoOnline()
        {
            lock (onlineLock)
            {
                // This also overrides the flag of an async request that is queued but not yet
                // applied.
                pendingOnline = true;
                ChangeOnlineState(true, OfflineReason.User);
            }
        }

        /// <summary>.
        /// Wymuszenie rozłączenia z serwerem.
        /// </summary>
        /// <param name="reason">Powód przejścia w tryb offline.</param>
        public void GoOffline(OfflineReason reason)
        {
            lock (onlineLock)
            {
                pendingOnline = false;
                ChangeOnlineState(false, reason);
            }
        }

        /// <summary>
        /// Realizuje proces przejścia do trybu połączony lub rozłączony.
        /// </summary>
        /// <param name="online">
        /// Określa, czy konto ma być połączone z serwerem.
        /// </param>
        /// <param name="offlineReason">Przyczyna rozłączenia z serwerem.</param>
        private void ChangeOnlineState(bool online, OfflineReason offlineReason)
        {
            OnlineStatusEventArgs arg;
            lock (onlineLock)
            {
                // Nie zmieniamy stanu połączenia...
                if (this.online == online)
                {
                    // Zaktualizuj przyczynę.
                    if (online == false && this.offlineReason != offlineReason)
                    {
                        this.offlineReason = offlineReason;
                        if (onlineChanged != null)
                        {
                            onlineChanged(this, new OnlineStatusEventArgs(offlineReason));
                        }
                    }
                    return;
                }

                // Włączamy połączenie konta wyłączonego?
                if (Enabled == false && this.online == false)
                {
                    return;
                }

                // State and reason change before the protocol hooks run, so IsOnline already
                // reports the new state inside GoOnlineInt and GoOfflineInt.
                this.online = online;
                this.offlineReason = offlineReason;

                // Połączenie online.
                if (online)
                {
                    // A new queue is created on every connect. For an IMAP account named Work, its
                    // name is "IMAP [Work]".
                    queue = new SynchronizationQueue(this, ProtocolName + @" [" + Configuration.AccountName + @"]");
                    // EnableLog is read only when going online, so changing it takes effect on the
                    // next connect.
                    loggingStream = Configuration.EnableLog ?
                        Utils.Tracing.GetProtocolLog(Configuration.AccountName, ProtocolName) :
                        null;
                    GoOnlineInt();
                    arg = new OnlineStatusEventArgs();
                }
                else
                {
                    // The queue is disposed before GoOfflineInt runs, and the field is cleared
                    // only afterwards. During GoOfflineInt, Queue still returns the disposed
                    // queue.
                    queue.Dispose();
                    GoOfflineInt(offlineReason);
                    queue = null;
                    if (loggingStream != null)
                    {
                        loggingStream.Close();
                        loggingStream = null;
                    }
                    arg = new OnlineStatusEventArgs(offlineReason);
                }

                // Handlers run while onlineLock is held, the same lock that guards subscribing.
                // They see the state already committed.
                if (onlineChanged != null)
                {
                    onlineChanged(this, arg);
                }
            }
        }

        /// <summary>
        /// Asynchroniczne wymuszenie zmiany stanu konta (online/offline).
        /// </summary>
        /// <param name="online">Flaga informująca, czy konto ma być połączone z serwerem.</param>
        /// <param name="offlineReason">Przyczyna rozłączenia konta z serwerem.</param>
        public void ChangeOnlineStateAsync(bool online, OfflineReason offlineReason)
        {
            lock (pendingOnlineLock)
            {
                // Only the latest request is kept. Several quick calls collapse into the last one,
                // and every queued work item applies the newest pending values.
                pendingOnline = online;
                pendingOfflineReason = offlineReason;
            }
            ThreadPool.QueueUserWorkItem(param =>
                {
                    bool pOnline;
                    OfflineReason pOfflineReason;
                    lock (pendingOnlineLock)
                    {
                        pOnline = pendingOnline;
                        pOfflineReason = pendingOfflineReason;
                    }

                    // The work item skips the change when the account already has the requested
                    // state and reason. ChangeOnlineState performs the same check again under the
                    // lock.
                    if (pOnline != this.online || pOfflineReason != this.offlineReason)
                    {
                        ChangeOnlineState(pOnline, pOfflineReason);
                    }
                }
            );
        }

        /// <summary>
        /// Raises the special folder path changed event.
        /// </summary>
        /// <param name="type">The type of the special folder.</param>
        /// <param name="oldPath">The old path leading to special folder.</param>
        /// <param name="newPath">The new path leading to special folder.</param>
        protected void OnSpecialFolderPathChanged(SpecialFolderType type, string oldPath, string newPath)
        {
            if (SpecialFolderPathChanged != null)
            {
                SpecialFolderPathChanged(this, type, oldPath, newPath);
            }
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Pobranie informacji czy konto jest włączone.
        /// </summary>
        public virtual bool Enabled
        {
            get
            {
                // A disabled linked account disables this account, whatever its own configuration
                // says.
                if (BindingAccount != null && BindingAccount.Enabled == false)
                {
                    return false;
                }
                return Configuration.Enabled;
            }
        }

        /// <summary>
        /// Ustalenie priorytetu synchronizacji konta.
        /// </summary>
        public int Priority { get { return Configuration.Priority; } set { Configuration.Priority = value; } }

        /// <summary>
        /// Powiązane konto (ktore dostarcza danych uwierzytelniających).
        /// </summary>
        public IBindingAccount BindingAccount
        {
            get
            {
                // A linked account set through the setter takes precedence. Otherwise it is looked
                // up by the stored UID on every read, and the result is null when no account
                // matches or the match isn't an IBindingAccount.
                return bindingAccount ?? (AccountManager.Instance.LocalAccounts.GetAccountById(
                    ((IBindableAccountConfiguration) Configuration).BindingConfigurationUID) as IBindingAccount);
            }
            set
            {
                // Assigning null also clears the stored UID, so the lookup fallback stops finding
                // a linked account.
                bindingAccount = value;
                ((IBindableAccountConfiguration) Configuration).BindingConfigurationUID = value == null
                                                                                              ? null
                                                                                              : value.Configuration.ConfigurationUID;
            }
        }

        /// <summary>
        /// Pobranie danych uwierzytelnienia konta.
        /// </summary>
        internal protected Credentials Credentials
        {
            get { return credentials; }
        }

        /// <summary>
        /// Kolejka synchronizacji konta.
        /// </summary>
        internal protected SynchronizationQueue Queue
        {
            // The queue is null while the account is offline.
            get { return queue; }
        }

        /// <summary>
        /// Strumień logowania dla protokółu
        /// </summary>
        internal protected System.IO.StreamWriter LoggingStream
        {
            // The stream is null when offline or when logging was disabled at connect time.
            get { return loggingStream; }
        }

        /// <summary>
        /// Pobranie bazowego folderu konta.
        /// </summary>
        protected Folder AccountFolder
        {
            get { return accountFolder; }
        }

        #endregion Properties

        #region Utils methods

        /// <summary>
        /// Wykonanie odpowiedniego zestawu zadań w zależności od trybu pracy.
        /// </summary>
        /// <param name="actionIfOnline">Zadanie, które ma być wykonane, gdy konto jest połączone, lub null.</param>
        /// <param name="actionIfOffline">Zadanie, które ma być wykonane, gdy konto nie jest połączone, lub null.</param>
        internal protected void RunIfOnline(Action actionIfOnline, Action actionIfOffline)
        {
            // Jesteśmy w kolejce konta - kolejka połączona.
            if (SynchronizationQueue.Current != null && SynchronizationQueue.Current == queue)
            {
                if (actionIfOnline != null)
                {
                    actionIfOnline();
                }
                return;
            }

            // Jesteśmy na zewnątrz kolejki synchronizacji konta - sprawdzamy stan połączenia.
            lock (onlineLock)
            {
                if (online == false)
                {
                    // Only a broken connection or a cancelled login triggers an automatic
                    // reconnect. An account taken offline for any other reason stays offline.
                    // GoOnline re-enters onlineLock on the same thread, which the lock allows.
                    if (offlineReason == OfflineReason.BrokenConnection || offlineReason == OfflineReason.LoginCanceled)
                    {
                        GoOnline();
                    }
                }

                // The state is checked again because reconnecting may have been refused, for
                // example for a disabled account.
                if (online == false)
                {
                    if (actionIfOffline != null)
                    {
                        actionIfOffline();
                    }
                }
                else if (actionIfOnline != null)
                {
                    // Actions run while onlineLock is held, so the account can't change state from
                    // another thread until they return.
                    actionIfOnline();
                }
            }
        }

        /// <summary>
        /// Checks if specified folder can act as special folder and raise proper notification.
        /// </summary>
        /// <param name="newFolder">The new folder to be checked.</param>
        internal void CheckSpecialFolder(Folder newFolder)
        {
            var type = GetSpecialFolderType(newFolder);
            if (type != SpecialFolderType.Undefined)
            {
                // A newly found special folder has no previous path, so its current path is passed
                // as both the old and the new value.
                OnSpecialFolderPathChanged(type, newFolder.Path, newFolder.Path);
            }
        }

        #endregion Utils methods
    }
}
