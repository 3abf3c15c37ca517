using System;
using System.IO;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Commands;

namespace RenriVel.Protocols.Common
{
    /// <summary>
    /// The base of the accounts bound to a binding account that hold no folder tree of their own
    /// (SMTP, POP3, settings accounts): the online state with its changes, the command queue the
    /// account's work runs on while online, the credentials and the protocol log.
    /// </summary>
    public abstract class AccountBase : IAccount, IBindableAccount
    {
        private readonly object onlineLock = new object();
        private bool online;
        private OfflineReason offlineReason = OfflineReason.User;
        private ISynchronizationQueue? queue;
        private StreamWriter? loggingWriter;
        private WorkerStatus? workerStatus;
        private Credentials? credentials;
        private bool disposed;
        private bool loaded;
        // Set while the account going offline waits for its queue to stop: no command brings it back online meanwhile.
        private bool stopping;

        protected AccountBase(IBindingAccount bindingAccount, IAccountConfiguration configuration, IInteractionController controller)
        {
            BindingAccount = bindingAccount;
            Configuration = configuration;
            Controller = controller;
        }

        public event EventHandler<OnlineStatusEventArgs>? OnlineChanged;

        public IAccountConfiguration Configuration { get; }

        public IBindingAccount BindingAccount { get; protected set; }

        public IInteractionController Controller { get; }

        public abstract AccountType AccountType { get; }

        /// <summary>The name the queue and the protocol log go by.</summary>
        public virtual string ProtocolName => AccountType.ToString();

        /// <summary>A disabled binding account disables this account too (the account manager, which binds the top-level accounts, has no configuration).</summary>
        public virtual bool Enabled => (BindingAccount is null or AccountManager || BindingAccount.Configuration.Enabled) && Configuration.Enabled;

        /// <summary>
        /// The credentials: those of the binding account when the configuration says to use them,
        /// the account's own otherwise.
        /// </summary>
        public Credentials Credentials
        {
            get
            {
                lock (onlineLock)
                {
                    return credentials ??= new Credentials(
                        Configuration is IBindableAccountConfiguration { AccountCredentialsModel: CredentialsModelTypes.UseBindingAccount } && BindingAccount != null
                            ? BindingAccount.Configuration
                            : Configuration,
                        Controller);
                }
            }
        }

        public int Priority
        {
            get => Configuration.Priority;
            set => Configuration.Priority = value;
        }

        /// <summary>
        /// These accounts have no options page of their own: their settings are edited with the
        /// binding account's.
        /// </summary>
        public virtual RenriVel.Common.UI.OptionsControl? CreateOptionsControl() => null;

        /// <summary>Chooses the credentials the account works with; once until <see cref="Unload"/>.</summary>
        public virtual void Load()
        {
            lock (onlineLock)
            {
                if (loaded)
                    return;
                loaded = true;
                credentials = null;
                _ = Credentials;
            }
        }

        /// <summary>Takes the account offline and forgets its credentials.</summary>
        public virtual void Unload()
        {
            if (!loaded)
                return;
            GoOffline(OfflineReason.User);
            lock (onlineLock)
            {
                credentials = null;
                loaded = false;
            }
        }

        public bool IsOnline
        {
            get
            {
                lock (onlineLock)
                {
                    return online;
                }
            }
        }

        /// <summary>The queue the account's commands run on; null while offline.</summary>
        protected internal ISynchronizationQueue? Queue => queue;

        /// <summary>The protocol log; null while offline or when logging is off for the account.</summary>
        protected internal TextWriter? LoggingWriter => loggingWriter;

        /// <summary>The status the account's queue reports its work to; null before the first connect.</summary>
        protected internal WorkerStatus? WorkerStatus => workerStatus;

        protected abstract void GoOnlineInt();

        protected abstract void GoOfflineInt(OfflineReason reason);

        /// <summary>Runs first when the account goes offline, before its queue is stopped.</summary>
        protected virtual void GoOfflineIntEarly(OfflineReason reason)
        {
        }

        /// <summary>Opens the protocol log; called when the account goes online with logging on.</summary>
        protected virtual void EnableLogging()
        {
            DisableLogging();
            loggingWriter = Utils.Tracing.GetProtocolLog(Configuration.AccountName, ProtocolName);
        }

        /// <summary>Closes the protocol log; called when the account goes offline.</summary>
        protected virtual void DisableLogging()
        {
            loggingWriter?.Dispose();
            loggingWriter = null;
        }

        /// <summary>Writes a line to the protocol log when it is open.</summary>
        protected virtual void WriteLog(string message)
        {
            loggingWriter?.WriteLine(message);
        }

        /// <summary>Removes the account's stored data; runs when the account is deleted, before it is disposed.</summary>
        protected virtual void DeleteInt()
        {
        }

        public bool GetOnlineState(out OfflineReason offlineReason)
        {
            lock (onlineLock)
            {
                offlineReason = this.offlineReason;
                return online;
            }
        }

        public virtual void GoOnline() => ChangeOnlineState(true, OfflineReason.User);

        public void GoOffline(OfflineReason reason) => ChangeOnlineState(false, reason);

        /// <summary>
        /// Takes the new credentials (forgetting the ones in use) and goes back online if the
        /// account was online.
        /// </summary>
        public void UpdateCredentialsAndRestoreOnlineState(IAccountConfiguration newConfiguration)
        {
            bool wasOnline;
            lock (onlineLock)
            {
                wasOnline = online;
                credentials = new Credentials(newConfiguration, Controller);
            }

            if (wasOnline)
            {
                GoOffline(OfflineReason.User);
                GoOnline();
            }
        }

        private void ChangeOnlineState(bool goOnline, OfflineReason reason)
        {
            ISynchronizationQueue? stoppedQueue;
            lock (onlineLock)
            {
                if (online == goOnline)
                {
                    // Only the reason changes.
                    if (!goOnline && offlineReason != reason)
                    {
                        offlineReason = reason;
                        OnlineChanged?.Invoke(this, new OnlineStatusEventArgs(reason));
                    }
                    return;
                }

                if (goOnline && (!Enabled || stopping))
                    return;

                online = goOnline;
                offlineReason = reason;

                if (goOnline)
                {
                    workerStatus = Controller.CreateWorkerStatus(this);
                    queue = SynchronizationQueueSource.CreateQueue(Configuration.ConfigurationUID,
                                                                   Configuration.ConfigurationUID,
                                                                   (int)AccountType,
                                                                   workerStatus,
                                                                   ProtocolName + " [" + Configuration.AccountName + "]",
                                                                   Controller.CurrentCulture);
                    if (Configuration.EnableLog)
                        EnableLogging();
                    GoOnlineInt();
                    OnlineChanged?.Invoke(this, new OnlineStatusEventArgs());
                    return;
                }

                GoOfflineIntEarly(reason);
                stoppedQueue = queue;
                queue = null;
                stopping = true;
            }
            // The queue's thread is waited for outside the lock: its running command may ask for the online state
            // (an IMAP sync enqueues the folder's next sync through RunIfOnline), which would wait for this lock forever.
            try
            {
                stoppedQueue?.Dispose();
            }
            finally
            {
                lock (onlineLock)
                {
                    stopping = false;
                    GoOfflineInt(reason);
                    DisableLogging();
                    OnlineChanged?.Invoke(this, new OnlineStatusEventArgs(reason));
                }
            }
        }

        /// <summary>
        /// Runs the first action when the account is online (going back online first after a
        /// broken connection or a cancelled login), the second otherwise.
        /// </summary>
        protected internal void RunIfOnline(Action actionIfOnline, Action? actionIfOffline)
        {
            // On the account's own queue thread the queue is connected: the action runs without the
            // online lock, so a command it runs in place can wait for a connection that needs the lock.
            var current = queue;
            if (current != null && SynchronizationQueueSource.IsThisQueueThread(current))
            {
                actionIfOnline();
                return;
            }

            lock (onlineLock)
            {
                if (!online && !stopping && (offlineReason == OfflineReason.BrokenConnection || offlineReason == OfflineReason.LoginCanceled))
                    ChangeOnlineState(true, OfflineReason.User);

                if (online)
                    actionIfOnline();
                else
                    actionIfOffline?.Invoke();
            }
        }

        /// <summary>
        /// As above, for work that runs as a task: returns the task the chosen function starts.
        /// </summary>
        protected internal System.Threading.Tasks.Task RunIfOnline(Func<System.Threading.Tasks.Task> taskIfOnline, Func<System.Threading.Tasks.Task> taskIfOffline)
        {
            System.Threading.Tasks.Task task = null!;
            RunIfOnline(() => task = taskIfOnline(), () => task = taskIfOffline());
            return task;
        }

        /// <summary>Takes the account offline and disposes it.</summary>
        public void DeleteAndDispose()
        {
            GoOffline(OfflineReason.User);
            DeleteInt();
            Dispose();
        }

        public virtual void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            ISynchronizationQueue? stoppedQueue;
            lock (onlineLock)
            {
                stoppedQueue = queue;
                queue = null;
                online = false;
            }
            // The queue's thread is waited for outside the lock: its command may still ask for the online state
            // (an account whose GoOnline threw is disposed while online, with its queue running).
            stoppedQueue?.Dispose();
            lock (onlineLock)
            {
                loggingWriter?.Dispose();
                loggingWriter = null;
            }
            GC.SuppressFinalize(this);
        }
    }
}
