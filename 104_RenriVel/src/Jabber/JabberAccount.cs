/*
 * Connects the application's chat-account model to an XMPP session driven by a JabberManager. Load
 * creates the account's contact folder and picks its credentials, and GoOnline should follow it,
 * because GoOnline's background work reads those credentials. GoOnline creates the manager once,
 * wires its events, fetches two privacy lists, sets the online flag and connects on a thread-pool
 * thread. GoOffline clears the flag, disconnects and closes the protocol log. The online flag and
 * the manager calls are serialized on onlineLock, and the log stream on loggingLock. Roster,
 * message and authorization calls are forwarded to the manager only while online, and most
 * channel-related IIMAccount members are unsupported.
 */
using System;
using System.Collections.Generic;
using RenriVel.Accounts;
using RenriVel.Contact;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.PrivacyList;
using RenriVel.IM;
using System.IO;
using RenriVel.Storage;
using jabber.connection;
using jabber;
using System.Threading;
using jabber.protocol.client;
using System.Windows.Forms;
using RenriVel.Common;
using RenriVel.UI;
using RenriVel.Utils;
using RenriVel.Resources.Protocols;

namespace RenriVel.Jabber
{
    /// <summary>
    /// The account object is exposed through five account interfaces. Its configuration object
    /// serves as the generic, Jabber-specific and IM configuration all at once.
    /// </summary>
    public class JabberAccount : IStandaloneAccount, IBindableAccount, IIMAccount, IAccountWithFolder, IAccount
    {
        /// <summary>
        /// AllowedReactions builds a new empty dictionary on every read, so entries added by a
        /// caller are not kept.
        /// </summary>
        Dictionary<string, string> global::RenriVel.Accounts.IIMAccount.AllowedReactions => new();
        /// <summary>
        /// Channel management, encryption, saving and snoozing members throw NotSupportedException.
        /// The remaining explicit members return neutral values: empty collections, false, zero,
        /// null or an empty page.
        /// </summary>
        Task global::RenriVel.Accounts.IIMAccount.ArchiveChannel(string channelId) => throw new NotSupportedException();
        void global::RenriVel.Accounts.IIMAccount.ClearPassphrase() { }
        Task<string?> global::RenriVel.Accounts.IIMAccount.CreateChannel(CreateChannelInfo channelInfo) => throw new NotSupportedException();
        ChatMessagesContext global::RenriVel.Accounts.IIMAccount.CreateEmptyMessagesContext() => new ChatMessagesContext();
        string global::RenriVel.Accounts.IIMAccount.DecryptMessage(IIMMessage msg) => throw new NotSupportedException();
        Task global::RenriVel.Accounts.IIMAccount.DeleteChannel(string channelId) => throw new NotSupportedException();
        IReadOnlyDictionary<string, string> global::RenriVel.Accounts.IIMAccount.ForbiddenChannelNameCharacters => new Dictionary<string, string>();
        /// <summary>
        /// The member count is the number of URIs on the channel contact, returned as an already
        /// completed task.
        /// </summary>
        Task<int> global::RenriVel.Accounts.IIMAccount.GetChannelMembersCount(IContact channel) => Task.FromResult(channel.URIs.Count);
        Task global::RenriVel.Accounts.IIMAccount.InviteChannelMembers(IEnumerable<ContactIM> users, string channelId) => throw new NotSupportedException();
        bool global::RenriVel.Accounts.IIMAccount.IsThreadUnread(string channelId, string thread) => false;
        Task global::RenriVel.Accounts.IIMAccount.JoinChannel(string channelId) => throw new NotSupportedException();
        Task global::RenriVel.Accounts.IIMAccount.KickChannelMember(ContactIM user, string channelId) => throw new NotSupportedException();
        Task global::RenriVel.Accounts.IIMAccount.LeaveChannel(string channelId) => throw new NotSupportedException();
        double? global::RenriVel.Accounts.IIMAccount.MaxEmojiVersion => null;
        int global::RenriVel.Accounts.IIMAccount.MaxStatusTextLength => 0;
        Task global::RenriVel.Accounts.IIMAccount.SaveMessage(string messageId, string channelId) => throw new NotSupportedException();
        Task<ChatPage<IContact>> global::RenriVel.Accounts.IIMAccount.SearchUsers(string? searchText, object? nextPage, CancellationToken cancellationToken)
            => Task.FromResult(ChatPage<IContact>.Empty);
        Task global::RenriVel.Accounts.IIMAccount.Snooze(bool enable,
            DateTime beginDate, DateTime endDate,
            CancellationToken cancellationToken) => throw new NotSupportedException();
        Task<string?> global::RenriVel.Accounts.IIMAccount.TransformUriToLocal(Uri uri) => Task.FromResult<string?>(null);
        Task global::RenriVel.Accounts.IIMAccount.UnarchiveChannel(string channelId) => throw new NotSupportedException();
        Task global::RenriVel.Accounts.IIMAccount.UnsaveMessage(string messageId, string channelId) => throw new NotSupportedException();

        /// <summary>
        /// This constructor leaves config unassigned, so Configuration, JabberConfiguration and
        /// IMConfiguration return null for such an instance.
        /// </summary>
        internal JabberAccount()
        {
        }

        /// <summary>
        /// This single object backs Configuration, JabberConfiguration and IMConfiguration.
        /// </summary>
        IJabberAccountConfiguration config;

        internal JabberAccount(IJabberAccountConfiguration config)
        {
            this.config = config;
        }

        public IAccountConfiguration Configuration
        {
            get{return config;}
        }

        /// <summary>
        /// online means that going online was requested; it becomes true before the connection
        /// exists, and IsConnected is the check for an authenticated session. loaded makes Load and
        /// Unload run their bodies only once per cycle.
        /// </summary>
        bool online, loaded;

        /// <summary>
        /// This is a cached binding account set through the BindingAccount setter; when it is null,
        /// the getter looks the account up by the UID stored in the configuration.
        /// </summary>
        private IBindingAccount bindingAccount;
        /// <summary>
        /// Both privacy lists are fetched on the first GoOnline and stay subscribed for the
        /// lifetime of the account.
        /// </summary>
        PrivacyList primaryPrivacyList;
        PrivacyList invisibilityPrivacyList;

        RenriVel.Storage.Application.Folder rootFolder;

        public void Load()
        {
            if (!loaded)
            {
                loaded = true;
                online = false;

                // Creates an internal contact folder under the top folder. AccountFolder and
                // GetHomeSet hand out this folder.
                rootFolder = RenriVel.Storage.Application.Folder.TopFolder.CreateFolder(
                    new Folder(this, FolderType.Contact, FolderFlags.Internal));

                // Credentials come from the binding account's configuration only when the
                // credentials model says so and a binding account resolves. Otherwise they come
                // from this account's own configuration. The choice is made once per Load.
                if(JabberConfiguration.AccountCredentialsModel == CredentialsModelTypes.UseBindingAccount &&
                    BindingAccount != null)
                    credentials = new Credentials(BindingAccount.Configuration);
                else
                    credentials = new Credentials(Configuration);
            }
        }

        public void Unload()
        {
            if (loaded)
            {
                // A deleted account has its folder data removed while the folder reference is
                // still held, before the manager is unloaded.
                if (((AccountConfiguration)JabberConfiguration).Deleted)
                    AccountUtils.DeleteAccountData(AccountFolder);

                loaded = false;
                if (jabberManager != null)
                    jabberManager.Unload();
            }
        }

        StreamWriter loggingStream;
        /// <summary>
        /// Holds null unless logging was enabled at the last GoOnline, and GoOffline resets it to
        /// null.
        /// </summary>
        protected internal StreamWriter LoggingStream
        {
            get { return loggingStream; }
        }

        event EventHandler<OnlineStatusEventArgs> onlineChanged;
        /// <summary>
        /// Handlers are added and removed under onlineLock, the same lock GoOnline and GoOffline
        /// hold while raising the event.
        /// </summary>
        public event EventHandler<OnlineStatusEventArgs> OnlineChanged
        {
            add
            {
                lock (onlineLock)
                    onlineChanged += value;
            }
            remove
            {
                lock (onlineLock)
                    onlineChanged -= value;
            }
        }

        public bool IsOnline
        {
            get { lock (onlineLock) return online; }
        }

        /// <summary>
        /// The reason reported is always User, whatever caused the account to be offline.
        /// </summary>
        public bool GetOnlineState(out OfflineReason offlineReason)
        {
            lock (onlineLock)
            {
                offlineReason = OfflineReason.User;
                return online;
            }
        }

        public void GoOnline()
        {
            // An account that is disabled, either in its own configuration or through its binding
            // account, never connects.
            if (!Enabled)
                return;

            // This is a quick exit before the log and manager are touched. The flag is checked
            // again below because the lock is released in between.
            lock (onlineLock)
            {
                if (online)
                    return;
            }

            lock (loggingLock)
            {
                if (Configuration.EnableLog)
                {
                    // A protocol log named by account name and "XMPP" is opened on each GoOnline
                    // with logging enabled, replacing any earlier reference.
                    loggingStream = Configuration.EnableLog ? Tracing.GetProtocolLog(Configuration.AccountName, ProtocolName) : null;
                }
            }

            // The manager is created once and reused across reconnects, so its event handlers are
            // attached only at creation and never duplicated.
            if (jabberManager == null)
            {
                jabberManager = new JabberManager(this);
                jabberManager.InvokeControl = UIUtils.GetMainInvokeControl();

                // Without a main invoke control the method returns and the account stays offline.
                if (jabberManager.InvokeControl == null)
                    return;

                // Contact property changes are raised to this account's subscribers first, then
                // passed to the global IMManager.
                jabberManager.ContactPropertiesChanged += (sender, e) =>
                {
                    OnIMContactPropertiesChanged(e);
                    IM.IMManager.Instance.OnIMContactPropertiesChanged(sender, e);
                };
                jabberManager.PresenceChanged += (sender, e) =>
                {
                    OnPresenceChanged(e);
                };
            }

            lock (onlineLock)
            {
                if (online)
                    return;

                // The lists are looked up by the names configured for this account. Their change
                // handlers push edits to the server while connected.
                if (primaryPrivacyList == null)
                {
                    primaryPrivacyList = IM.IMManager.Instance.PrivacyListManager.GetPrivacyList(this, IMConfiguration.PrimaryPrivacyListName);
                    primaryPrivacyList.PrivacyListModified += primaryPrivacyList_PrivacyListModified;
                    invisibilityPrivacyList = IM.IMManager.Instance.PrivacyListManager.GetPrivacyList(this, IMConfiguration.InvisibilityPrivacyListName);
                    invisibilityPrivacyList.PrivacyListModified += invisibilityPrivacyList_PrivacyListModified;
                }

                // A saved Offline status is mapped to Online, so the account always connects
                // visibly present; a saved Away, for example, connects as Away.
                OnlineStatus status = IMConfiguration.UserStatus == OnlineStatus.Offline ? OnlineStatus.Online : IMConfiguration.UserStatus;
                // The flag is set before connecting, so a second GoOnline returns early and
                // GoOffline can stop the pending connection.
                online = true;
                // Connecting runs on the thread pool, so GoOnline does not wait for a credential
                // prompt or the network.
                ThreadPool.QueueUserWorkItem((state) =>
                {
                    // The user is prompted only when the password is empty; if the prompt does not
                    // yield credentials, the worker stops without connecting.
                    if (AskForCredentials && string.IsNullOrEmpty(credentials.Password) && !Credentials.ReacquireCredentials(jabberManager.InvokeControl, "Jabber", null))
                        return;

                    // GoOffline may have run while the prompt was open, and in that case no
                    // connection is attempted.
                    lock (onlineLock)
                    {
                        if (!online)
                            return;
                    }

                    // Connecting is done by requesting the chosen status together with its default
                    // status text.
                    jabberManager.ChangeIMOnlineStatus(new ExtendedOnlineStatus(status, IM.Common.GetDefaultOnlineStatusText(status)));

                    lock (onlineLock)
                    {
                        if (!online)
                            GoOffline(OfflineReason.User);
                    }
                });

                // OnlineChanged is raised while onlineLock is still held and before the connection
                // finishes, with default event arguments.
                if (onlineChanged != null)
                    onlineChanged(this, new OnlineStatusEventArgs());
            }
        }

        /// <summary>
        /// The invisibility list is sent only while connected and invisible, and the primary list
        /// only while connected and not invisible. Only the list in force is ever pushed.
        /// </summary>
        private void invisibilityPrivacyList_PrivacyListModified(object sender, EventArgs e)
        {
            if (IsConnected() && Status.Status == OnlineStatus.Invisible)
            {
                jabberManager.ApplyPrivacyList(invisibilityPrivacyList);
            }
        }

        private void primaryPrivacyList_PrivacyListModified(object sender, EventArgs e)
        {
            if (IsConnected() && Status.Status != OnlineStatus.Invisible)
            {
                jabberManager.ApplyPrivacyList(primaryPrivacyList);
            }
        }

        /// <summary>
        /// online is cleared first so that the worker's checks see it. jabberManager is non-null
        /// here because online is only set after the manager has been created.
        /// </summary>
        public void GoOffline(OfflineReason reason)
        {
            lock (onlineLock)
            {
                if (!online)
                    return;
                online = false;

                jabberManager.Disconnect();
                lock (loggingLock)
                {
                    if (loggingStream != null)
                    {
                        loggingStream.Close();
                        loggingStream = null;
                    }
                }

                // Subscribers receive the caller's reason, unlike GetOnlineState, which always
                // reports User.
                if (onlineChanged != null)
                    onlineChanged(this, new OnlineStatusEventArgs(reason));
            }
        }

        public string ProtocolName
        {
            get { return "XMPP"; }
        }

        public AccountType AccountType
        {
            get { return AccountType.Chat; }
        }

        public virtual RenriVel.Accounts.OptionsControl CreateOptionsControl()
        {
            return new OptionsControl(this);
        }

        public bool Enabled
        {
            // The account is enabled only if its own configuration is enabled and, when bound, its
            // binding account is enabled too.
            get{
                if(!Configuration.Enabled)
                    return false;

                if(BindingAccount != null)
                    return BindingAccount.Enabled;

                return true;
            }
        }

        /// <summary>
        /// These are the capability flags reported for the account; the property is virtual, so a
        /// subclass can narrow or extend them.
        /// </summary>
        public virtual IMAccountCapabilities Capabilities
        {
            get
            {
                return IMAccountCapabilities.ContactAdding | IMAccountCapabilities.ContactRemoving |
                    IMAccountCapabilities.UserGroups | IMAccountCapabilities.ServiceDiscovery | IMAccountCapabilities.Authorization |
                    IMAccountCapabilities.PrivacyLists | IMAccountCapabilities.FileTransfer | IMAccountCapabilities.OwnVCardModification |
                    IMAccountCapabilities.ContactRenaming;
            }
        }

        /// <summary>
        /// Returning true makes GoOnline's worker prompt when the stored password is empty.
        /// </summary>
        public virtual bool AskForCredentials
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The accessors discard handlers and the event is never raised.
        /// </summary>
        public event SpecialFolderPathChanged SpecialFolderPathChanged
        {
            add{ }
            remove{ }
        }

        public RenriVel.Storage.Application.Folder AccountFolder
        {
            get{ return rootFolder; }
        }

        /// <summary>
        /// Only the Contact type yields the root folder; every other type gives an empty sequence.
        /// </summary>
        public IEnumerable<RenriVel.Storage.Application.Folder> GetHomeSet(FolderType folderType)
        {
            if(folderType == FolderType.Contact)
                yield return AccountFolder;
        }

        /// <summary>
        /// The account has no special folders: path and folder lookups return null and the type
        /// lookup returns Undefined.
        /// </summary>
        public string GetSpecialFolderPath(SpecialFolderType type)
        {
            return null;
        }

        public RenriVel.Storage.Application.Folder GetSpecialFolder(SpecialFolderType type, bool create)
        {
            return null;
        }

        public SpecialFolderType GetSpecialFolderType(RenriVel.Storage.Application.Folder folder)
        {
            return SpecialFolderType.Undefined;
        }

        public IJabberAccountConfiguration JabberConfiguration
        {
            get { return config; }
        }

        public override string ToString()
        {
            return Configuration.AccountName;
        }

        #region "Unused"
        /// <summary>
        /// The standalone send, receive and synchronize members report false and do nothing.
        /// </summary>
        public bool CanReceive
        {
            get { return false; }
        }

        public bool CanSend
        {
            get { return false; }
        }

        public bool CanSynchronize
        {
            get { return false; }
        }

        void IStandaloneAccount.Receive()
        {}

        void IStandaloneAccount.ReceiveAsync()
        {}

        void IStandaloneAccount.Send()
        {}

        void IStandaloneAccount.SendAsync()
        {}

        #endregion

        #region IBindableAccount Members

        /// <summary>
        /// Priority reads and writes the configuration directly, with no other state.
        /// </summary>
        public int Priority
        {
            get{ return JabberConfiguration.Priority; }
            set{ JabberConfiguration.Priority = value; }
        }

        public IBindingAccount BindingAccount
        {
            // When no account is cached, the lookup runs on each read. A configured account that
            // is not an IBindingAccount yields null.
            get{ return bindingAccount ??
                AccountManager.Instance.LocalAccounts.GetAccountById(((IBindableAccountConfiguration)Configuration).BindingConfigurationUID) as IBindingAccount;}
            set{
                // Assigning null clears the stored binding UID as well as the cache.
                bindingAccount = value;
                ((IBindableAccountConfiguration)Configuration).BindingConfigurationUID = value == null ? null : value.Configuration.ConfigurationUID;
            }
        }

        #endregion

        #region IIMAccount Members

        public ExtendedOnlineStatus Status
        {
            get
            {
                // The flag is read without the lock on this path; an account that is not online
                // reports Offline with empty text.
                if (!online)
                    return new ExtendedOnlineStatus(OnlineStatus.Offline, string.Empty);

                lock (onlineLock)
                    return jabberManager.Status;
            }
            set
            {
                // Setting a status while offline is ignored. While online, it is passed to the
                // manager under the lock.
                lock (onlineLock)
                {
                    if (!online)
                        return;

                    jabberManager.ChangeIMOnlineStatus(value);
                }
            }
        }
        public ExtendedOnlineStatus GetUinOnlineStatus(string uin)
        {
            // The field is copied to a local, so the null check and the call use the same
            // instance. An account with no manager yet reports Unknown.
            JabberManager jm = jabberManager;

            if (jm == null)
                return new ExtendedOnlineStatus(OnlineStatus.Unknown, string.Empty);

            return jm.GetItemOnlineStatus(new JID(uin, true));
        }

        /// <summary>
        /// Roster edits need both the account flag and the manager's own Online state. Otherwise
        /// they throw IMContactException, and all six roster and group methods use the
        /// CannotAddContact text.
        /// </summary>
        public void AddContact(IContactIM contactim)
        {
            lock (onlineLock)
            {
                if (!online || !jabberManager.Online)
                    throw new IMContactException(Jabber_base.CannotAddContact);

                jabberManager.AddContact(contactim);
            }
        }
        public void RemoveContact(IContactIM contactim)
        {
            lock (onlineLock)
            {
                if (!online || !jabberManager.Online)
                    throw new IMContactException(Jabber_base.CannotAddContact);

                jabberManager.RemoveContact(contactim);
            }
        }

        public void RenameContact(IContactIM contactim, string newName)
        {
            lock (onlineLock)
            {
                if (!online || !jabberManager.Online)
                    throw new IMContactException(Jabber_base.CannotAddContact);

                jabberManager.RenameContact(contactim, newName);
            }
        }
        public void SetContactGroup(IContactIM contactim, string newGroupName)
        {
            lock (onlineLock)
            {
                if (!online || !jabberManager.Online)
                    throw new IMContactException(Jabber_base.CannotAddContact);

                jabberManager.SetContactGroup(contactim, newGroupName);
            }
        }

        public void RenameGroup(string oldGroupName, string newGroupName)
        {
            lock (onlineLock)
            {
                if (!online || !jabberManager.Online)
                    throw new IMContactException(Jabber_base.CannotAddContact);

                jabberManager.RenameGroup(oldGroupName, newGroupName);
            }
        }

        public void RemoveGroup(string groupName)
        {
            lock (onlineLock)
            {
                if (!online || !jabberManager.Online)
                    throw new IMContactException(Jabber_base.CannotAddContact);

                jabberManager.RemoveGroup(groupName);
            }
        }

        /// <summary>
        /// Unlike roster edits, sending is silently dropped when the account is not online.
        /// </summary>
        public void SendMessage(IIMMessage msg)
        {
            lock (onlineLock)
            {
                if (!online)
                    return;

                jabberManager.SendMessage(msg);
            }
        }

        /// <summary>
        /// Authorization requests, grants and removals are likewise ignored while offline.
        /// </summary>
        public void GrantAuthorization(IContactIM user)
        {
            lock (onlineLock)
            {
                if (!online)
                    return;
                
                jabberManager.GrantAuthorization(user);
            }
        }

        public void RequestAuthorization(IContactIM user)
        {
            lock (onlineLock)
            {
                if (!online)
                    return;
                
                jabberManager.RequestAuthorization(user);
            }
        }

        public void RemoveAuthorization(IContactIM user)
        {
            lock (onlineLock)
            {
                if (!online)
                    return;
                
                jabberManager.RemoveAuthorization(user);
            }
        }

        /// <summary>
        /// File sends are also dropped while offline, and go to the manager under onlineLock
        /// otherwise.
        /// </summary>
        public void SendFile(IContactIM user,string fileName,string description)
        {
            lock (onlineLock)
            {
                if (!online)
                    return;
                
                jabberManager.SendFile(user, fileName, description);
            }
        }

        public string GetSpecificUIN(string uin, RenriVel.Contact.IMType type)
        {
            string serverName;
            switch (type)
            {
                case RenriVel.Contact.IMType.ICQ:
                    serverName = "icq";
                    break;
                case RenriVel.Contact.IMType.MSN:
                    serverName = "msn";
                    break;
                case RenriVel.Contact.IMType.AIM:
                    serverName = "aim";
                    break;
                case RenriVel.Contact.IMType.GaduGadu:
                    serverName = "gg";
                    break;
                case RenriVel.Contact.IMType.IRC:
                    serverName = "irc";
                    break;
                case RenriVel.Contact.IMType.Yahoo:
                    serverName = "yahoo";
                    break;
                default :
                    return uin;
            }

            return String.Concat(uin, "@", serverName, ".", JabberConfiguration.Host);
        }

        /// <summary>
        /// Connected means the online flag is set, a client exists, it has a JID and it reports
        /// itself authenticated.
        /// </summary>
        public bool IsConnected()
        {
            lock (onlineLock)
            {
                if (!online)
                    return false;

                if (jabberManager.JabberClient == null)
                    return false;

                if (jabberManager.JabberClient.JID != null && jabberManager.JabberClient.IsAuthenticated)
                    return true;

                return false;
            }
        }

        public IIMAccountConfiguration IMConfiguration
        {
            get { return config; }
        }

        /// <summary>
        /// These two events are added, removed and raised without locking, unlike OnlineChanged.
        /// </summary>
        EventHandler<ContactPropertiesChangeEventArgs> imContactPropertiesChanged;
        public event EventHandler<ContactPropertiesChangeEventArgs> IMContactPropertiesChanged
        {
            add { imContactPropertiesChanged += value; }
            remove { imContactPropertiesChanged -= value; }
        }

        EventHandler<PresenceStatusEventArgs> presenceChanged;
        public event EventHandler<PresenceStatusEventArgs> PresenceChanged
        {
            add { presenceChanged += value; }
            remove { presenceChanged -= value; }
        }

        /// <summary>
        /// Raises IMContactPropertiesChanged with this account as sender. GoOnline's manager
        /// handler calls it before notifying IMManager.
        /// </summary>
        void OnIMContactPropertiesChanged(ContactPropertiesChangeEventArgs e)
        {
            if (imContactPropertiesChanged != null)
                imContactPropertiesChanged(this, e);
        }

        void OnPresenceChanged(PresenceStatusEventArgs e)
        {
            if (presenceChanged != null)
                presenceChanged(this, e);
        }

        /// <summary>
        /// The locks are internal, so other code in the assembly can synchronize on the same
        /// objects.
        /// </summary>
        internal object onlineLock = new object();
        internal object loggingLock = new object();

        #endregion

        Credentials credentials;
        public Credentials Credentials 
        {
            get { return credentials; }
        }

        JabberManager jabberManager;
        public JabberManager JabberManager
        {
            get { return jabberManager; }
        }

        /// <summary>
        /// The list follows the current status. When offline, Status reports Offline, so the
        /// primary list is returned, and it is null before the first GoOnline.
        /// </summary>
        public IPrivacyList CurrentPrivacyList
        {
            get
            {
                return Status.Status == OnlineStatus.Invisible ? invisibilityPrivacyList : primaryPrivacyList;
            }
        }

        /// <summary>
        /// The setters throw; both lists are only assigned inside GoOnline.
        /// </summary>
        public RenriVel.IM.IPrivacyList PrimaryPrivacyList
        {
            get
            {
                return primaryPrivacyList;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public RenriVel.IM.IPrivacyList InvisibilityPrivacyList
        {
            get
            {
                return invisibilityPrivacyList;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Refreshing profile data is ignored while offline and is otherwise forwarded under
        /// onlineLock.
        /// </summary>
        public void RefreshCachedProfileData(IContactIM user)
        {
            lock (onlineLock)
            {
                if (!online)
                    return;

                jabberManager.RefreshCachedProfileData(user);
            }
        }
    }
}
