/*
 * Exposes a Jabber instant-messaging account to the application. On construction it fixes up the
 * account's root folder. When going online it lazily creates a JabberManager and two privacy
 * lists, then forwards contact, message, authorization and status requests to that manager, mostly
 * through RunIfOnline. Events raised by the manager are re-raised with this account as sender.
 * Folder synchronization and special folders are not provided, so those overrides return null,
 * None or nothing. Dispose detaches the event handlers and drops the manager, so a later
 * GoOnlineInt builds a new one.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Contact;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.IM;
using RenriVel.Storage;
using RenriVel.Protocols.XmppCommon;
using RenriVel.Storage.Synchronization;
using SyncHelpers = RenriVel.Storage.Synchronization.SyncHelpers;
using RenriVel.Net.Imap.Common;
using RenriVel.Storage.Application.PrivacyList;

namespace RenriVel.Protocols.Jabber
{
    public sealed class JabberAccount : SynchronizableAccount, IIMAccount
    {
        #region Fields

        /// <summary>
        /// Created together with both lists on the first GoOnlineInt and null until then, which is
        /// also what the PrivacyListManager property returns before that.
        /// </summary>
        private PrivacyListManager privacyListManager;
        /// <summary>
        /// Privacy list in effect whenever the user is not invisible; its modification handler
        /// pushes changes to the server only in that state.
        /// </summary>
        private PrivacyList primaryPrivacyList;
        private PrivacyList invisibilityPrivacyList;

        /// <summary>
        /// Created lazily by GoOnlineInt, with its StatusChanged and PresenceChanged events wired
        /// to this account, and reset to null by Dispose.
        /// </summary>
        private JabberManager jabberManager = null;

        public JabberManager JabberManager
        {
            get { return jabberManager; }
        }

        #endregion

        #region Constructors

        internal JabberAccount(DataStore dataStore,
            IBindingAccount bindingAccount,
            JabberAccountConfiguration config,
            IInteractionController controller)
            : base(dataStore, bindingAccount, config, controller)
        {
            // The account folder must be a root-hierarchy folder of type Other. If either
            // condition fails, both are set and the change is saved, so later constructions find
            // it already correct and skip the write.
            if ((AccountFolder.Flags & FolderFlags.RootHierarchy) == 0
                || AccountFolder.Type != FolderType.Other)
            {
                AccountFolder.dataObject.Properties["type"] = (long)FolderType.Other;
                AccountFolder.Flags |= FolderFlags.RootHierarchy;

                // Persists the fix-up; the flags and properties fields are listed because the type
                // was stored in the properties bag above.
                ItemRepositories.FolderRepository.Modify(null, new[] { AccountFolder.dataObject },
                    new[] { "flags", "properties" });
            }
        }

        #endregion

        #region Synchronizer overrides

        /// <summary>
        /// No synchronization runs for this account; the synchronizer getters below return null and
        /// attachments are reported as unsupported.
        /// </summary>
        public override void Synchronize(SynchronizationPriority priority)
        {
            return;
        }

        public override IFolderSynchronizer GetFolderSynchronizer(Folder folder)
        {
            return null;
        }

        public override IItemSynchronizer<T> GetItemSynchronizer<T>(Folder folder, FolderType resourceType)
        {
            return null;
        }

        public override bool SupportsAttachments(ItemType itemType)
        {
            return false;
        }

        #endregion

        #region Offline, Online, Dispose Methods

        public override void Dispose()
        {
           // Handlers are removed before disposing so these two methods no longer receive the
           // manager's events; clearing the field lets a later GoOnlineInt create a fresh manager.
           if (jabberManager != null)
            {
                jabberManager.StatusChanged -= OnStatusChanged;
                jabberManager.PresenceChanged -= OnPresenceChanged;
                jabberManager.Dispose();
                jabberManager = null;
            }

            base.Dispose();
        }

        #endregion

        #region Properties

        public override AccountType AccountType
        {
            get { return AccountType.IM; }
        }

        public IMAccountCapabilities Capabilities
        {
            get
            {
                return IMAccountCapabilities.ChangeUserOnlineStatus | IMAccountCapabilities.DeleteContact |
                    IMAccountCapabilities.ManualContactAdd | IMAccountCapabilities.RemoveControl |
                    IMAccountCapabilities.RenameContact | IMAccountCapabilities.SendFile |
                    IMAccountCapabilities.SendMessage | IMAccountCapabilities.SendRegularAsPrivateMessage;
            }
        }

        /// <summary>
        /// Always true, so the go-online work item asks the controller for credentials whenever the
        /// stored password is empty.
        /// </summary>
        public bool AskForCredentials
        {
            get { return true; }
        }

        protected override void GoOnlineInt()
        {
            // Reused across repeated go-online calls. Only the first call, or the first after
            // Dispose, builds it and subscribes the handlers, so the handlers are never attached
            // twice.
            if (this.jabberManager == null)
            {
                this.jabberManager = new JabberManager(this, diagnosticLog);
                this.jabberManager.StatusChanged += OnStatusChanged;
                this.jabberManager.PresenceChanged += OnPresenceChanged;
            }

            // The primary list serves as the marker for whether both lists and their manager
            // exist; they are created once and Dispose does not clear them.
            if (primaryPrivacyList == null)
            {
                privacyListManager = new PrivacyListManager(this);

                primaryPrivacyList = privacyListManager.GetPrivacyList(IMConfiguration.PrimaryPrivacyListName);
                primaryPrivacyList.PrivacyListModified += primaryPrivacyList_PrivacyListModified;

                invisibilityPrivacyList = privacyListManager.GetPrivacyList(IMConfiguration.InvisibilityPrivacyListName);
                invisibilityPrivacyList.PrivacyListModified += invisibilityPrivacyList_PrivacyListModified;
            }

            // A stored status of Unknown is replaced by Available, and any other stored value is
            // used as is. It is captured before queuing, so the work item uses this value even if
            // the configuration changes meanwhile.
            OnlineStatus status = JabberConfiguration.UserStatus == OnlineStatus.Unknown ?
                OnlineStatus.Available : JabberConfiguration.UserStatus;

            // The credential prompt and the status change run on a thread-pool thread, so
            // GoOnlineInt returns before the status is sent.
            ThreadPool.QueueUserWorkItem(delegate
            {
                // With an empty password the controller is asked for credentials; if it returns
                // false the work item ends without sending any status.
                if (AskForCredentials && string.IsNullOrEmpty(Credentials.Password))
                {
                    if (!Controller.ReacquireCredentials(Credentials, Configuration.ProtocolName, null, CancellationToken.None))
                        return;
                }

                // IsOnline is read here and again after the status change. If it is false before,
                // nothing is sent; if it is false after, GoOffline is called with
                // OfflineReason.Unknown.
                if (!IsOnline)
                    return;

                // The controller given to the constructor must implement
                // IJabberInteractionController, because the default status text for the chosen
                // status is taken from it.
                jabberManager.ChangeIMOnlineStatus(new ExtendedOnlineStatus(status,
                    ((IJabberInteractionController)Controller).GetDefaultIMStatusText(status)));

                if (!IsOnline)
                    GoOffline(OfflineReason.Unknown);
            });
        }

        /// <summary>
        /// Changes to the invisibility list are applied only while connected and invisible; in any
        /// other status this handler does nothing.
        /// </summary>
        void invisibilityPrivacyList_PrivacyListModified(object sender, EventArgs e)
        {
            if (IsConnected())
            {
                if (Status.Status == OnlineStatus.Invisible)
                    jabberManager.ApplyPrivacyList(invisibilityPrivacyList);
            }
        }

        /// <summary>
        /// Mirror of the handler above: primary-list edits are applied while connected in any
        /// status other than Invisible, matching what CurrentPrivacyList returns.
        /// </summary>
        void primaryPrivacyList_PrivacyListModified(object sender, EventArgs e)
        {
            if (IsConnected())
            {
                if (Status.Status != OnlineStatus.Invisible)
                    jabberManager.ApplyPrivacyList(primaryPrivacyList);
            }
        }

        protected override void GoOfflineInt(OfflineReason reason)
        {
            jabberManager.Disconnect();
        }

        /// <summary>
        /// Iterator: yields the account folder once when the requested type shares any bit with
        /// FolderType.IM, otherwise an empty sequence.
        /// </summary>
        public override IEnumerable<Folder> GetHomeSet(FolderType folderType)
        {
            if ((folderType & FolderType.IM) != 0)
                yield return AccountFolder;
        }

        public override string GetSpecialFolderPath(SpecialFolderType type)
        {
            return null;
        }

        public override Folder GetSpecialFolder(SpecialFolderType type, bool create)
        {
            return null;
        }

        public override SpecialFolderType GetSpecialFolderType(Folder folder)
        {
            return SpecialFolderType.None;
        }

        public JabberAccountConfiguration JabberConfiguration
        {
            get { return (JabberAccountConfiguration)Configuration; }
        }

        public override string ToString()
        {
            return Configuration.AccountName;
        }

        #endregion

        #region IIMMAccount

        /// <summary>
        /// If the lambda does not run, status stays null and the getter reports Offline with empty
        /// text instead of returning null.
        /// </summary>
        public ExtendedOnlineStatus Status
        {
            get
            {
                ExtendedOnlineStatus status = null;
                RunIfOnline(() => status = jabberManager.Status);

                return status ?? new ExtendedOnlineStatus(OnlineStatus.Offline, string.Empty);
            }
            set { RunIfOnline(() => jabberManager.ChangeIMOnlineStatus(value)); }
        }

        public PrivacyListManager PrivacyListManager
        {
            get { return privacyListManager; }
        }

        public ExtendedOnlineStatus GetUinOnlineStatus(string uin)
        {
            // CompareExchange with null as both value and comparand never changes the field. It
            // serves as an atomic read, so the null check and the call below use the same manager
            // even if Dispose clears the field concurrently.
            var manager = Interlocked.CompareExchange<JabberManager>(ref this.jabberManager, null, null);

            // Before the first go-online or after Dispose this reports Unknown, whereas the Status
            // property reports Offline.
            if (manager == null)
                return new ExtendedOnlineStatus(OnlineStatus.Unknown, string.Empty);

            return manager.GetItemOnlineStatus(new jabber.JID(uin, true));
        }

        public void AddContact(ContactIM contactim)
        {
            // Contact and group edits pass a second delegate that throws AbortedException with an
            // offline message. The messaging and authorization calls further down pass no such
            // delegate.
            RunIfOnline(() => jabberManager.AddContact(contactim),
                ()=>{ throw new AbortedException("Account is offline"); });
        }

        public void RemoveContact(ContactIM contactim)
        {
            RunIfOnline(() => jabberManager.RemoveContact(contactim),
                ()=>{ throw new AbortedException("Account is offline");});
        }

        public void RenameContact(ContactIM contactim, string newName)
        {
            RunIfOnline(() => jabberManager.RenameContact(contactim, newName),
                ()=>{ throw new AbortedException("Account is offline");});
        }

        public void SetContactGroup(ContactIM contactim, string newGroupName)
        {
            RunIfOnline(() => jabberManager.SetContactGroup(contactim, newGroupName),
                ()=>{ throw new AbortedException("Account is offline");});
        }

        public void RenameGroup(string oldGroupName, string newGroupName)
        {
            RunIfOnline(() => jabberManager.RenameGroup(oldGroupName, newGroupName),
                ()=>{ throw new AbortedException("Account is offline");});
        }

        public void RemoveGroup(string groupName)
        {
            RunIfOnline(() => jabberManager.RemoveGroup(groupName),
                ()=>{ throw new AbortedException("Account is offline");});
        }

        public void SendMessage(IIMMessage msg)
        {
            RunIfOnline(() => jabberManager.SendMessage(msg));
        }

        public void SendChatStateChangeNotification(ContactIM user, ChatStateType state)
        {
            RunIfOnline(() => jabberManager.SendChatStateChangeNotification(user, state));
        }

        public void GrantAuthorization(ContactIM user)
        {
            RunIfOnline(() => jabberManager.GrantAuthorization(user));
        }

        public void RequestAuthorization(ContactIM user)
        {
            RunIfOnline(() => jabberManager.RequestAuthorization(user));
        }

        public void RemoveAuthorization(ContactIM user)
        {
            RunIfOnline(() => jabberManager.RemoveAuthorization(user));
        }

        public void SendFile(ContactIM user, string fileName, string description)
        {
            RunIfOnline(() => jabberManager.SendFile(user, fileName, description));
        }

        public string GetSpecificUIN(string uin, IMType type)
        {
            string strType;
            switch (type)
            {
                case IMType.ICQ:
                    strType = "icq";
                    break;
                case IMType.MSN:
                    strType = "msn";
                    break;
                case IMType.AIM:
                    strType = "aim";
                    break;
                case IMType.Gadugadu:
                    strType = "gg";
                    break;
                case IMType.IRC:
                    strType = "irc";
                    break;
                case IMType.Yahoo:
                    strType = "yahoo";
                    break;
                default:
                    return uin;
            }
            return uin + "@" + strType + "." + JabberConfiguration.Host;
        }

        public bool IsConnected()
        {
            bool isConnected = false;
            // True only when RunIfOnline runs this lambda and the client exists, has a JID and is
            // authenticated; otherwise the initial false is returned.
            RunIfOnline(() => isConnected = (jabberManager.JabberClient != null) && (jabberManager.JabberClient.JID != null && jabberManager.JabberClient.IsAuthenticated));
            return isConnected;
        }

        public IIMAccountConfiguration IMConfiguration
        {
            get { return (IIMAccountConfiguration)Configuration; }
        }

        public event EventHandler<PresenceStatusEventArgs> PresenceChanged;
        /// <summary>
        /// Subscribed to the manager's PresenceChanged in GoOnlineInt; re-raises the event with
        /// this account as sender instead of the manager.
        /// </summary>
        internal void OnPresenceChanged(object sender, PresenceStatusEventArgs e)
        {
            if (PresenceChanged != null)
                PresenceChanged(this, e);
        }

        public event EventHandler<ItemWithAccountEventArgs<IIMMessage>> MessageSent;
        internal void OnMessageSent(ItemWithAccountEventArgs<IIMMessage> e)
        {
            if (MessageSent != null)
                MessageSent(this, e);
        }

        public event EventHandler<ItemWithAccountEventArgs<IIMMessage>> MessageReceived;
        internal void OnMessageReceived(ItemWithAccountEventArgs<IIMMessage> e)
        {
            if (MessageReceived != null)
                MessageReceived(this, e);
        }

        public event EventHandler<IMContactAndStatusEventArgs> StatusChanged;
        /// <summary>
        /// Same re-raising as OnPresenceChanged, for the manager's StatusChanged event.
        /// </summary>
        internal void OnStatusChanged(object sender, IMContactAndStatusEventArgs e)
        {
            if (StatusChanged != null)
                StatusChanged(this, e);
        }

        public event EventHandler<IMChatStateChangedEventArgs> ChatStateChanged;
        internal void OnChatStateChanged(IMChatStateChangedEventArgs e)
        {
            if (ChatStateChanged != null)
                ChatStateChanged(this, e);
        }

        public PrivacyList CurrentPrivacyList
        {
            get
            {
                // Follows the Status getter, so while that reports Offline the primary list is
                // returned; this is the same choice the two modification handlers make.
                return (Status.Status == OnlineStatus.Invisible ? InvisibilityPrivacyList : primaryPrivacyList);
            }
        }

        public PrivacyList PrimaryPrivacyList
        {
            get { return primaryPrivacyList; }
        }

        public PrivacyList InvisibilityPrivacyList
        {
            get { return invisibilityPrivacyList; }
        }

        public byte[] OwnAvatar
        {
            get { return this.jabberManager.Avatar; }
        }

        #endregion
    }
}
