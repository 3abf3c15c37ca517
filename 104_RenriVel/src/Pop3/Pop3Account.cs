using System;
using RenriVel.Accounts;
using RenriVel.Accounts.Test;
using RenriVel.Commands;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.Pop3
{
    /// <summary>
    /// Manages a single POP3 account.
    /// </summary>
    public sealed class Pop3Account : IReceiveAccount<MailItem>, IAbortableAccount, IBindableAccount, ITestableAccount
    {
        [NonSerialized]
        private IBindingAccount bindingAccount;

        private readonly IPop3AccountConfiguration config;
        private readonly object instanceLock = new object();
        private SynchronizationQueue synchronizationQueue;
        private Pop3ReceiveCommand receiveCommand;

        internal Pop3Account(IPop3AccountConfiguration config)
        {
            this.config = config;
        }

        /// <summary>
        /// Synchronously receives mail from a POP3 mail account. May block for an indefinite amount of time.
        /// </summary>
        /// <param name="receivedItem">
        /// An event to receive item reports from the operation. This event may be raised from another thead
        /// than the one this method is called in.
        /// </param>
        public void Receive(EventHandler<ItemEventArgs<MailItem>> receivedItem)
        {
            // The synchronous receive queues the command and then waits only on whatever command
            // is still stored, so an abort or completion in the meantime ends the wait.
            ReceiveAsync(receivedItem);

            // CancelAsync may yet have happened in another thread.
            Pop3ReceiveCommand cmd = System.Threading.Interlocked.CompareExchange(
                ref receiveCommand, null, null); // Neat trick to get the current value.
            if (cmd != null)
                cmd.Wait();
        }

        /// <summary>
        /// Asynchronously receives mail from a POP3 mail account.
        /// </summary>
        /// <param name="receivedItem">
        /// An event to receive item reports from the operation. This event may be raised from another thead
        /// than the one this method is called in.
        /// </param>
        public void ReceiveAsync(EventHandler<ItemEventArgs<MailItem>> receivedItem)
        {
            Pop3ReceiveCommand cmd;

            try
            {
                SynchronizationQueue queue = System.Threading.Interlocked.CompareExchange(
                    ref synchronizationQueue, null, null); // Neat trick to get the current value.
                if (queue != null)
                {
                    Credentials
                        binding = ((IBindableAccountConfiguration)Configuration).AccountCredentialsModel == CredentialsModelTypes.UseAccountDefaults
                                      ? new Credentials(Configuration)
                                      : new Credentials(BindingAccount.Configuration);

                    // OAuth credentials from the binding account are not used here. This account's
                    // own configuration is used instead.
                    if (binding.IsOAuth)
                        binding = new Credentials(Configuration);

                    cmd = new Pop3ReceiveCommand(this, binding);
                    cmd.ReceivedMails += receivedItem;
                    cmd.Completed += receiveCommand_Completed;

                    // At most one receive command runs at a time. When one is already stored, the
                    // new command is built but never queued.
                    if (System.Threading.Interlocked.CompareExchange(ref receiveCommand, cmd, null) == null)
                        queue.AddCommand(cmd);
                }
            }
            catch (ObjectDisposedException)
            {
                // Execute CancelAsync in client thread.
                cmd = System.Threading.Interlocked.Exchange(ref receiveCommand, null);

                if (cmd != null)
                    cmd.Abort();
            }
        }

        /// <summary>
        /// The field is cleared only if it still holds this command, so a newer command stored
        /// later is not lost.
        /// </summary>
        private void receiveCommand_Completed(object sender, CompletionEventArgs e)
        {
            // command is removed from queue after the completion so it's no use to keep a reference to it anymore.
            System.Threading.Interlocked.CompareExchange(
                ref receiveCommand, null, (Pop3ReceiveCommand)sender);
        }

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        public IAccountConfiguration Configuration
        {
            get { return config; }
        }

        /// <summary>
        /// Prepare this instance for usage.
        /// </summary>
        public void Load()
        {
        }

        /// <summary>
        /// Release this account's resources.
        /// </summary>
        public void Unload()
        {
        }

        private event EventHandler<OnlineStatusEventArgs> onlineChanged;

        public event EventHandler<OnlineStatusEventArgs> OnlineChanged
        {
            add { lock (instanceLock) { onlineChanged += value; } }
            remove { lock (instanceLock) { onlineChanged -= value; } }
        }

        public bool IsOnline
        {
            // Being online means owning a synchronization queue. Going offline disposes and drops
            // the queue.
            get { lock (instanceLock) return synchronizationQueue != null; }
        }

        public bool GetOnlineState(out OfflineReason offlineReason)
        {
            lock (instanceLock)
            {
                // The reason is always reported as User, including while online.
                offlineReason = OfflineReason.User;
                return synchronizationQueue != null;
            }
        }

        public void GoOnline()
        {
            // Enabled is checked before the lock, and it also takes the binding account into
            // account.
            if (!Enabled)
                return;

            lock (instanceLock)
            {
                if (synchronizationQueue == null)
                {
                    synchronizationQueue = new SynchronizationQueue(this, ProtocolName);

                    // Handlers run under instanceLock, so a handler that subscribes from another
                    // thread and waits on it would deadlock.
                    if (onlineChanged != null)
                        onlineChanged(this, new OnlineStatusEventArgs());
                }
            }
        }

        public void GoOffline(OfflineReason reason)
        {
            lock (instanceLock)
            {
                if (synchronizationQueue != null)
                {
                    synchronizationQueue.Dispose();
                    synchronizationQueue = null;

                    if (onlineChanged != null)
                        onlineChanged(this, new OnlineStatusEventArgs(reason));
                }
            }
        }

        /// <summary>
        /// Gets the protocol name.
        /// </summary>
        public string ProtocolName
        {
            get { return "POP3"; }
        }

        public AccountType AccountType
        {
            get { return AccountType.Mail; }
        }

        /// <summary>
        /// Creates the options dialog.
        /// </summary>
        public Accounts.OptionsControl CreateOptionsControl()
        {
            return new Pop3OptionsControl(this);
        }

        /// <summary>
        /// Gets whether this account is enabled.
        /// </summary>
        public bool Enabled
        {
            get
            {
                if (!Configuration.Enabled)
                    return false;

                IBindingAccount bindingAccount = BindingAccount;
                // An account with no binding account is enabled if its own configuration is
                // enabled.
                return bindingAccount == null || bindingAccount.Enabled;
            }
        }

        /// <summary>
        /// Gets or sets the account priority.
        /// </summary>
        public int Priority
        {
            get { return Configuration.Priority; }
            set { Configuration.Priority = value; }
        }

        /// <summary>
        /// Synchronously aborts all pending operations for this account. May block for an indefinite amount.
        /// </summary>
        public void Abort()
        {
            // The field is read once, so a completion that clears it at the same moment cannot
            // cause a null call.
            Pop3ReceiveCommand cmd = receiveCommand;
            if (cmd != null)
            {
                cmd.Abort();
                cmd.Wait();
            }
        }

        /// <summary>
        /// Asynchronously aborts all pending operations for this account.
        /// </summary>
        public void AbortAsync()
        {
            Pop3ReceiveCommand cmd = receiveCommand;
            if (cmd != null)
                cmd.Abort();
        }

        public IBindingAccount BindingAccount
        {
            get
            {
                // A binding account that has been set is used first. Otherwise it is looked up by
                // its stored configuration ID, which gives null when that ID is not found.
                return bindingAccount ?? AccountManager.Instance.LocalAccounts
                    .GetAccountById(((IBindableAccountConfiguration)Configuration).BindingConfigurationUID) as IBindingAccount;
            }
            set
            {
                // The stored binding ID is kept in line with the reference. Null clears it.
                bindingAccount = value;
                ((IBindableAccountConfiguration)Configuration).BindingConfigurationUID =
                    value == null ? (Guid?)null : value.Configuration.ConfigurationUID;
            }
        }

        public IPop3AccountConfiguration POP3Configuration
        {
            get { return config; }
        }

        /// <summary>
        /// Returns a string that represents the current account.
        /// </summary>
        public override string ToString()
        {
            return Configuration.AccountName;
        }

        /// <summary>
        /// Gets an object to test configurations.
        /// </summary>
        public IConfigurationTester GetConfigurationTester()
        {
            // Needs a binding account, because its e-mail address is given to the tester.
            return new Pop3ConfigurationTester(((IMailAccountConfiguration)BindingAccount.Configuration).EmailAddress);
        }

        /// <summary>
        /// Gets the test configuration, which may differ from the real configuration.
        /// </summary>
        public IAccountConfiguration GetTestConfiguration()
        {
            IMailAccountConfiguration bindingAccount = BindingAccount.Configuration as IMailAccountConfiguration;

            // The test copy always has its own credentials. With the binding-account model the
            // binding account's username and password are copied in, and the model becomes
            // UseAccountDefaults unless it is Anonymous.
            return new Db.Pop3AccountConfiguration(
                POP3Configuration.AccountName,
                POP3Configuration.AccountCredentialsModel == CredentialsModelTypes.UseBindingAccount
                    ? bindingAccount.Username
                    : POP3Configuration.Username,
                POP3Configuration.AccountCredentialsModel == CredentialsModelTypes.UseBindingAccount
                    ? bindingAccount.Password
                    : POP3Configuration.Password,
                POP3Configuration.AccountCredentialsModel == CredentialsModelTypes.UseBindingAccount
                    ? bindingAccount.PasswordIsSet
                    : POP3Configuration.PasswordIsSet,
                POP3Configuration.Enabled,
                POP3Configuration.Priority,
                POP3Configuration.Host,
                POP3Configuration.Port,
                POP3Configuration.SSL,
                POP3Configuration.AccountCredentialsModel == CredentialsModelTypes.Anonymous
                    ? CredentialsModelTypes.Anonymous
                    : CredentialsModelTypes.UseAccountDefaults,
                POP3Configuration.LeaveMessagesOnServer,
                POP3Configuration.DeleteMessageInDays,
                POP3Configuration.RemoveWhenDeleted,
                POP3Configuration.NotificationSettings);
        }

        /// <summary>
        /// Applied the test configuration gotten from <see cref="GetTestConfiguration"/>.
        /// </summary>
        public void ApplyTestConfiguration(IAccountConfiguration configuration)
        {
            IPop3AccountConfiguration configurationAccount = (IPop3AccountConfiguration)configuration;
            IMailAccountConfiguration bindingAccount = BindingAccount.Configuration as IMailAccountConfiguration;

            POP3Configuration.AccountName = configurationAccount.AccountName;

            if (configurationAccount.AccountCredentialsModel == CredentialsModelTypes.Anonymous)
                POP3Configuration.AccountCredentialsModel = CredentialsModelTypes.Anonymous;
            else
            {
                POP3Configuration.Username = configurationAccount.Username;
                POP3Configuration.Password = configurationAccount.Password;
                POP3Configuration.PasswordIsSet = configurationAccount.PasswordIsSet;

                // When the tested credentials match the binding account exactly, the account is
                // linked back to UseBindingAccount. Otherwise it keeps its own credentials.
                if (bindingAccount.Username == configurationAccount.Username &&
                    bindingAccount.Password == configurationAccount.Password &&
                    bindingAccount.PasswordIsSet == configurationAccount.PasswordIsSet)
                    POP3Configuration.AccountCredentialsModel = CredentialsModelTypes.UseBindingAccount;
                else
                    POP3Configuration.AccountCredentialsModel = CredentialsModelTypes.UseAccountDefaults;
            }

            POP3Configuration.Enabled = configurationAccount.Enabled;
            POP3Configuration.Priority = configurationAccount.Priority;
            POP3Configuration.Host = configurationAccount.Host;
            POP3Configuration.Port = configurationAccount.Port;
            POP3Configuration.SSL = configurationAccount.SSL;
            POP3Configuration.LeaveMessagesOnServer = configurationAccount.LeaveMessagesOnServer;
            POP3Configuration.DeleteMessageInDays = configurationAccount.DeleteMessageInDays;
            POP3Configuration.RemoveWhenDeleted = configurationAccount.RemoveWhenDeleted;
            // Notification settings are copied into the existing object rather than replaced.
            POP3Configuration.NotificationSettings.ApplyFrom(configurationAccount.NotificationSettings);
            AccountUtils.UnifyCredentialsModel(BindingAccount);
        }
    }
}
