/*
 * Implements a DAV calendar and address-book account on top of SynchronizableAccount. It maps the
 * configured DAV options to account and folder types, resolves default calendar, task, contact and
 * scheduling-inbox folders by path, and hands folder sync, item sync, address lookup and free-busy
 * queries to the one Synchronizer it owns. It also acts as a binding account for child accounts
 * held in an AccountList, and going online or offline, synchronizing and disposing all pass from
 * this account down to those children. When the server advertises auto-scheduling, scheduling only
 * removes matching invitations from the inbox and leaves delivery to the server. Optional XMPP
 * pubsub notifications, compiled only with USE_XMPP_NOTIFY, trigger a resync of subfolders and
 * their items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net.Security;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Query;
using RenriVel.Storage.Schedule.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.Threading;
using RenriVel.Schedule;
using RenriVel.Schedule.Freebusy;
using RenriVel.Schedule.Itip;

namespace RenriVel.Protocols.CalDav
{
    public sealed class CalDavAccount : SynchronizableAccount, ISchedulingAccount, IAddressLookupAccount, IBindingAccount, IMailIdentityAccount
    {
        /// <summary>
        /// Calendar user addresses, filled lazily by UserAddresses from the configuration and also
        /// used as that property's lock object; internal so other types in the assembly can reach
        /// the cached list.
        /// </summary>
        internal readonly List<Uri> userAddresses = new List<Uri>();
        private Synchronizer synchronizer;
        private Protocols.CalDav.ProtocolCommands.Connector connector;
        private AccountList accounts;
        /// <summary>
        /// Set only by JabberConnect and cleared by GoOfflineNotifications; stays null unless
        /// USE_XMPP_NOTIFY is defined.
        /// </summary>
        private jabber.client.JabberClient client;

        #region Constructors

        /// <summary>
        /// The base class receives an interaction controller obtained for this configuration, and
        /// the child AccountList is built from the nested account configurations with this account
        /// as their binding account, so children resolve folders and ids through GetFolder and
        /// GetAccountById below.
        /// </summary>
        internal CalDavAccount(Storage.Data.DataStore dataStore, IBindingAccount bindingAccount, CalDavAccountConfiguration config, IInteractionControllerFactory controllerFactory)
            : base(dataStore, bindingAccount, config, controllerFactory.GetController(config))
        {
            this.accounts = new AccountList(dataStore, (IBindableCollection<IAccountConfiguration>)config.AccountConfigurations,
                (IBindingAccount)this, controllerFactory);

            this.synchronizer = new Synchronizer(this);
            this.connector = new Protocols.CalDav.ProtocolCommands.Connector();
        }

        #endregion

        #region IAccount

        public new Storage.Application.Folder AccountFolder
        {
            get { return base.AccountFolder; }
        }

        /// <summary>
        /// Delegation needs this to be a top-level account and needs CalendarSchedule set in both
        /// DavOptions and DavOptionsMask; for example, a server that reports CalendarSchedule while
        /// the mask clears it gives false.
        /// </summary>
        public bool SupportsDelegation
        {
            get
            {
                if (this.BindingAccount is CalDavAccount)
                    return false;

                if ((this.CalDavConfiguration.DavOptions & this.CalDavConfiguration.DavOptionsMask).HasFlag(CalDav.DavOptions.CalendarSchedule) == false)
                    return false;

                return true;
            }

        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Children are disposed before the base so none of them outlives the account they are
        /// bound to.
        /// </summary>
        public override void Dispose()
        {
            this.accounts.Dispose();
            base.Dispose();
        }

        #endregion

        #region DeleteInt

        /// <summary>
        /// Deleting the account disposes the child list first, as Dispose does, before the base
        /// deletion runs.
        /// </summary>
        protected override void DeleteInt()
        {
            this.accounts.Dispose();
            base.DeleteInt();
        }

        #endregion

        #region Online/Offline

        /// <summary>
        /// The synchronizer goes online before the children, and each child copies this account's
        /// EnableLog setting just before it goes online, so logging is consistent across the tree.
        /// </summary>
        protected override void GoOnlineInt()
        {
            this.synchronizer.GoOnline();

            foreach (IAccount child in Accounts)
            {
                child.Configuration.EnableLog = this.Configuration.EnableLog;
                child.GoOnline();
            }
        }

        /// <summary>
        /// Runs in the reverse order of GoOnlineInt: children go offline first, then any in-flight
        /// protocol requests on the shared connector are aborted, and only then does the
        /// synchronizer stop.
        /// </summary>
        protected override void GoOfflineInt(OfflineReason reason)
        {
            foreach (IAccount child in Accounts)
            {
                child.GoOffline(reason);
            }

            if (this.connector != null)
            {
                this.connector.Abort();
            }

            this.synchronizer.GoOffline();
        }

        #endregion

        #region Notifications

        /// <summary>
        /// With Conditional, every call to these methods is dropped at compile time unless
        /// USE_XMPP_NOTIFY is defined, so the notification path costs nothing in other builds.
        /// </summary>
        [Conditional("USE_XMPP_NOTIFY")]
        private void GoOnlineNotifications()
        {
        }

        [Conditional("USE_XMPP_NOTIFY")]
        private void GoOfflineNotifications()
        {
            if (client != null)
            {
                this.client.Close();
                this.client = null;
            }
        }

        [Conditional("USE_XMPP_NOTIFY")]
        void accountRootFolder_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        #endregion

        #region XMPP notification

        /// <summary>
        /// Creates the XMPP client with AutoLogin enabled; once the client authenticates,
        /// client_OnAuthenticate subscribes to the pubsub node.
        /// </summary>
        [Conditional("USE_XMPP_NOTIFY")]
        private void JabberConnect()
        {
            this.client = new jabber.client.JabberClient();
            this.client.Server = String.Empty;
            this.client.User = String.Empty;
            this.client.Password = String.Empty;
            this.client.Resource = "CalDAVNotify";
            this.client.AutoLogin = true;
            this.client.OnAuthenticate += new bedrock.ObjectHandler(client_OnAuthenticate);
            this.client.OnInvalidCertificate += new RemoteCertificateValidationCallback(client_OnInvalidCertificate);
            this.client.Connect();
        }

        /// <summary>
        /// The server certificate is accepted only when the TLS layer reported no policy errors.
        /// </summary>
        bool client_OnInvalidCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Reads the "xmppUri" property of the account folder and acts only on a query that starts
        /// with "?pubsub;node=". The URI path becomes the JID, and the text after those 13
        /// characters becomes the node name, so a query of "?pubsub;node=abc" subscribes to node
        /// "abc".
        /// </summary>
        void client_OnAuthenticate(object sender)
        {
            object xmppUri;

            if (this.AccountFolder.dataObject.Properties.TryGetValue("xmppUri", out xmppUri))
            {
                Uri uri = new Uri(xmppUri as string);

                if (uri.Query.StartsWith("?pubsub;node="))
                {
                    jabber.connection.PubSubManager manager = new jabber.connection.PubSubManager();
                    manager.Stream = this.client;
                    var node = manager.GetNode(new jabber.JID(uri.LocalPath), uri.Query.Substring(13), 1);

                    node.OnItemAdd += new jabber.connection.ItemCB(node_OnItemAdd);

                    node.Subscribe();
                }
            }
        }

        /// <summary>
        /// Each published item starts a high-priority subfolder sync of the account folder if the
        /// account is online. Only when that sync completes are the items of every subfolder
        /// synchronized, so folders that are new on the server are included.
        /// </summary>
        void node_OnItemAdd(jabber.connection.PubSubNode node, jabber.protocol.iq.PubSubItem item)
        {
            this.RunIfOnline(delegate
            {
                this.synchronizer.SynchronizeSubfolders(this.AccountFolder, SynchronizationPriority.HighPriority,
                    delegate(CompletionEventArgs r)
                {
                    foreach (Storage.Application.Folder folder in this.AccountFolder.Subfolders)
                    {
                        this.synchronizer.SynchronizeItems(folder);
                    }
                });
            });
        }
        #endregion

        #region IAccount implementation

        /// <summary>
        /// Built from DavOptionsMask alone: CalendarAccess adds Calendar and Addressbook adds
        /// Contacts, so a mask with neither bit gives AccountType.None.
        /// </summary>
        public override AccountType AccountType
        {
            get
            {
                AccountType type = AccountType.None;

                if ((this.CalDavConfiguration.DavOptionsMask & DavOptions.CalendarAccess) != 0)
                    type |= AccountType.Calendar;
                if ((this.CalDavConfiguration.DavOptionsMask & DavOptions.Addressbook) != 0)
                    type |= AccountType.Contacts;

                return type;
            }
        }

        /// <summary>
        /// This is a lazy iterator, so the IsDisposed check and every other step run at enumeration
        /// time. A request that includes Mail always yields the account folder first, even if no
        /// other requested type is allowed. Subfolders are copied into a list so the yields walk a
        /// fixed snapshot.
        /// </summary>
        public override IEnumerable<Storage.Application.Folder> GetHomeSet(FolderType folderType)
        {
            if (this.IsDisposed)
                yield break;

            if ((folderType & FolderType.Mail) != 0)
                yield return this.AccountFolder;

            if ((this.AllowedFolderTypes & folderType) == 0)
                yield break;

            List<Storage.Application.Folder> subfolders = new List<Storage.Application.Folder>(this.AccountFolder.Subfolders);

            // With SRV bootstrap, roots whose "rootType" bits overlap the requested type come
            // first, then roots that have no "rootType" at all. Roots whose "rootType" does not
            // overlap are left out.
            if (this.CalDavConfiguration.UseSrvBootstrap)
            {
                foreach (Storage.Application.Folder root in subfolders)
                {
                    object rootType;                    // special accountRoots
                    if (root.dataObject.Properties.TryGetValue("rootType", out rootType) && ((long)rootType & (int)folderType) != 0)
                    {
                        yield return root;
                    }
                }

                foreach (Storage.Application.Folder root in subfolders)
                {
                    if (!root.dataObject.Properties.ContainsKey("rootType"))
                    {
                        yield return root;
                    }
                }
            }
            else
            {
                // Without bootstrap, the first subfolder flagged Special leads, followed by every
                // other subfolder. If no subfolder is Special, only the account folder itself is
                // yielded.
                foreach (Storage.Application.Folder subfolder in subfolders)
                {
                    if ((subfolder.Flags & ItemFlags.Special) != 0)
                    {
                        yield return subfolder;

                        foreach (Storage.Application.Folder folder in subfolders.Where(s => !object.Equals(subfolder, s)))
                        {
                            yield return folder;
                        }

                        yield break;
                    }
                }

                yield return this.AccountFolder;
            }
        }

        /// <summary>
        /// A DavOptions value of None means the server options are still unknown, so every bit
        /// allowed by the mask is assumed. For example, None with a mask of CalendarAccess gives
        /// Calendar | Task. Calendar access always brings tasks with it, and Addressbook brings
        /// contacts.
        /// </summary>
        public FolderType AllowedFolderTypes
        {
            get
            {
                FolderType types = FolderType.None;
                DavOptions davOptions = this.CalDavConfiguration.DavOptions;
                if (davOptions == DavOptions.None)        // unset
                    davOptions = unchecked((DavOptions)(-1)) & this.CalDavConfiguration.DavOptionsMask;

                if ((davOptions & DavOptions.CalendarAccess) != 0)
                    types |= FolderType.Calendar | FolderType.Task;
                if ((davOptions & DavOptions.Addressbook) != 0)
                    types |= FolderType.Contact;

                return types;
            }
        }

        #endregion

        #region GetSpecialFolder

        /// <summary>
        /// Calendar, task and contact paths come straight from the configuration. The inbox path is
        /// built as account path + delimiter + "inbox", and only when SRV bootstrap is on and a
        /// schedule inbox URI is known; any other type gives null.
        /// </summary>
        public override string GetSpecialFolderPath(SpecialFolderType type)
        {
            if (this.AccountFolder == null)
                return null;

            switch (type)
            {
                case SpecialFolderType.Calendar:
                    return this.CalDavConfiguration.DefaultCalendarPath;
                case SpecialFolderType.Tasks:
                    return this.CalDavConfiguration.DefaultTasksPath;
                case SpecialFolderType.Contacts:
                    return this.CalDavConfiguration.DefaultContactsPath;
                case SpecialFolderType.Inbox:
                    if (this.CalDavConfiguration.UseSrvBootstrap && this.CalDavConfiguration.ScheduleInboxUri != null)
                        return this.AccountFolder.Path + this.AccountFolder.Delimiter + "inbox";
                    break;
            }

            return null;
        }

        /// <summary>
        /// Only paths under the account folder are resolved. The account path is cut off and the
        /// rest keeps its leading delimiter, so with an account path of "/acc" the special path
        /// "/acc/cal" is looked up in the folder cache as "/cal".
        /// </summary>
        public override Storage.Application.Folder GetSpecialFolder(SpecialFolderType type, bool create)
        {
            string specialFolderPath = GetSpecialFolderPath(type);

            if (specialFolderPath == null || !specialFolderPath.StartsWith(this.AccountFolder.Path + this.AccountFolder.Delimiter))
                return null;

            specialFolderPath = specialFolderPath.Substring(AccountFolder.Path.Length);

            var folder = this.FolderCache.GetFolder(specialFolderPath);

            // A cached folder is returned only if its type includes the requested kind; otherwise,
            // when create is true, it is created with '/' as the delimiter. The inbox is never
            // created here and is returned only if it already exists.
            switch (type)
            {
                case SpecialFolderType.Calendar:
                    if (folder != null && (folder.Type & FolderType.Calendar) != 0)
                        return folder;
                    else if (create)
                        return CreateSpecialFolder(specialFolderPath, '/', FolderType.Calendar);
                    break;
                case SpecialFolderType.Contacts:
                    if (folder != null && (folder.Type & FolderType.Contact) != 0)
                        return folder;
                    else if (create)
                        return CreateSpecialFolder(specialFolderPath, '/', FolderType.Contact);
                    break;
                case SpecialFolderType.Tasks:
                    if (folder != null && (folder.Type & FolderType.Task) != 0)
                        return folder;
                    else if (create)
                        return CreateSpecialFolder(specialFolderPath, '/', FolderType.Task);
                    break;
                case SpecialFolderType.Inbox:
                    if (folder != null)
                        return folder;
                    break;
            }

            return null;
        }

        /// <summary>
        /// Reverses GetSpecialFolderPath, and the order of checks matters. The root of a child
        /// account counts as AccountRoot first. Default paths are then compared case-insensitively,
        /// the bootstrap inbox must be a direct child named "inbox", and any other folder whose
        /// CustomType contains "account-root" and is not flagged Special is also an AccountRoot.
        /// </summary>
        public override SpecialFolderType GetSpecialFolderType(Storage.Application.Folder folder)
        {
            if (this.AccountFolder == null)
                return SpecialFolderType.None;

            if (object.Equals(folder, this.AccountFolder) && this.BindingAccount is CalDavAccount)
                return SpecialFolderType.AccountRoot;

            string accountFolderPath = this.AccountFolder.Path + this.AccountFolder.Delimiter;

            if (!folder.Path.StartsWith(accountFolderPath))
                return SpecialFolderType.None;

            if (folder.Path.Equals(this.CalDavConfiguration.DefaultCalendarPath, StringComparison.OrdinalIgnoreCase))
                return SpecialFolderType.Calendar;

            if (folder.Path.Equals(this.CalDavConfiguration.DefaultTasksPath, StringComparison.OrdinalIgnoreCase))
                return SpecialFolderType.Tasks;

            if (folder.Path.Equals(this.CalDavConfiguration.DefaultContactsPath, StringComparison.OrdinalIgnoreCase))
                return SpecialFolderType.Contacts;

            if (object.ReferenceEquals(folder.ParentFolder, this.AccountFolder) && this.CalDavConfiguration.UseSrvBootstrap && folder.Name == "inbox")
                return SpecialFolderType.Inbox;

            if (folder.CustomType != null && folder.CustomType.Contains("account-root") && (folder.Flags & ItemFlags.Special) == 0)
                return SpecialFolderType.AccountRoot;

            return SpecialFolderType.None;

        }

        /// <summary>
        /// Returns false for the same path and true when nothing is saved yet. A saved path with a
        /// higher priority is kept, and a saved path with a lower priority is replaced. At equal
        /// priority the newer path wins only at DisplayName level or above. For example, two
        /// DisplayName matches take the latest, while two lower-level matches keep the first one
        /// found.
        /// </summary>
        bool ShouldUpdateDefaultPath(DefaultFolderPriority defaultFolderPriority, string path, DefaultFolderPriority savedPriority, string savedPath)
        {
            if (String.Equals(path, savedPath))
                return false;

            if (savedPath == null)  //cur none
                return true;

            // Normally, data type specific folder target is more reasonable than component-name specific folder
            if (savedPriority > defaultFolderPriority)
                return false;

            if (savedPriority == defaultFolderPriority)
            {
                if (defaultFolderPriority < DefaultFolderPriority.DisplayName)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// When ShouldUpdateDefaultPath allows it, the path and its priority are written together
        /// into the configuration and OnSpecialFolderPathChanged is raised with the old and new
        /// paths. The inbox stores nothing and raises the event with the same value as both old and
        /// new path. Any other type returns without an event.
        /// </summary>
        public void UpdateDefaultPath(SpecialFolderType specialFolderType, DefaultFolderPriority defaultFolderPriority, string path)
        {
            string oldPath;

            switch (specialFolderType)
            {
                case SpecialFolderType.Calendar:
                    if (this.ShouldUpdateDefaultPath(defaultFolderPriority, path, this.CalDavConfiguration.DefaultCalendarPriority, this.CalDavConfiguration.DefaultCalendarPath))
                    {
                        oldPath = this.CalDavConfiguration.DefaultCalendarPath;
                        this.CalDavConfiguration.DefaultCalendarPath = path;
                        this.CalDavConfiguration.DefaultCalendarPriority = defaultFolderPriority;
                    }
                    else
                        return;
                    break;
                case SpecialFolderType.Tasks:
                    if (this.ShouldUpdateDefaultPath(defaultFolderPriority, path, this.CalDavConfiguration.DefaultTasksPriority, this.CalDavConfiguration.DefaultTasksPath))
                    {
                        oldPath = this.CalDavConfiguration.DefaultTasksPath;
                        this.CalDavConfiguration.DefaultTasksPath = path;
                        this.CalDavConfiguration.DefaultTasksPriority = defaultFolderPriority;
                    }
                    else
                        return;
                    break;
                case SpecialFolderType.Contacts:
                    if (this.ShouldUpdateDefaultPath(defaultFolderPriority, path, this.CalDavConfiguration.DefaultContactsPriority, this.CalDavConfiguration.DefaultContactsPath))
                    {
                        oldPath = this.CalDavConfiguration.DefaultContactsPath;
                        this.CalDavConfiguration.DefaultContactsPath = path;
                        this.CalDavConfiguration.DefaultContactsPriority = defaultFolderPriority;
                    }
                    else
                        return;
                    break;
                case SpecialFolderType.Inbox:
                    oldPath = path;
                    break;
                default:
                    return;
            }
            this.OnSpecialFolderPathChanged(specialFolderType, oldPath, path);
        }

        public override bool SupportsAttachments(ItemType itemType)
        {
            return true;
        }

        #endregion

        #region CalDAV

        /// <summary>
        /// Protocol connector kept for the account's lifetime; GoOfflineInt aborts whatever it is
        /// running.
        /// </summary>
        internal Protocols.CalDav.ProtocolCommands.Connector Connector
        {
            get { return this.connector; }
        }

        /// <summary>
        /// The cast relies on the configuration being the CalDavAccountConfiguration passed to the
        /// constructor.
        /// </summary>
        public CalDavAccountConfiguration CalDavConfiguration
        {
            get { return (CalDavAccountConfiguration)this.Configuration; }
        }

        #endregion

        #region ApplicationItem specific methods

        #region Synchronize

        public override string ToString()
        {
            return this.Configuration.AccountName;
        }

        /// <summary>
        /// Runs only while online: activated and default folders are resynchronized every time, and
        /// folder lists only at HighPriority. Children are then synchronized with the same priority
        /// whether or not this account is online; the cast expects every child to be a
        /// CalDavAccount and would throw InvalidCastException otherwise.
        /// </summary>
        public override void Synchronize(SynchronizationPriority priority)
        {
            this.RunIfOnline(delegate
            {
                this.synchronizer.SynchronizeActivatedFolders();
                this.synchronizer.ResynchronizeDefaultFolders();

                if (priority == SynchronizationPriority.HighPriority)
                    this.synchronizer.ResynchronizeFolderLists();
            });

            foreach (IAccount child in this.Accounts)
            {
                ((CalDavAccount)child).Synchronize(priority);
            }
        }

        #endregion

        #region Synchronizers & Sorters

        /// <summary>
        /// One synchronizer serves every folder, so the folder argument does not change the result.
        /// </summary>
        public override Storage.Synchronization.IFolderSynchronizer GetFolderSynchronizer(Storage.Application.Folder folder)
        {
            return this.synchronizer;
        }

        public override Storage.Synchronization.IItemSynchronizer<T> GetItemSynchronizer<T>(Storage.Application.Folder folder, FolderType resourceType)
        {
            return this.synchronizer.GetItemSynchronizer<T>(resourceType);
        }

        #endregion

        #endregion

        #region ISchedulingAccount

        /// <summary>
        /// The cache is filled from CalendarUserAddressSet only while it is empty, keeping entries
        /// that start with mailto: or urn: in any letter case. Once filled it is not rebuilt when
        /// the configuration changes. If no entry qualifies, the fill is tried again on the next
        /// read. Callers get a copied array, so they cannot change the cache.
        /// </summary>
        public Uri[] UserAddresses
        {
            get
            {
                lock (this.userAddresses)
                {
                    if (this.CalDavConfiguration.CalendarUserAddressSet != null && this.userAddresses.Count == 0)
                    {
                        foreach (string uri in this.CalDavConfiguration.CalendarUserAddressSet)
                        {
                            if (uri.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase) || uri.StartsWith("urn:", StringComparison.OrdinalIgnoreCase))
                                this.userAddresses.Add(new Uri(uri));
                        }
                    }

                    return this.userAddresses.ToArray();
                }
            }
        }

        public string UserDisplayName
        {
            get { return this.CalDavConfiguration.DisplayName ?? String.Empty; }
        }

        /// <summary>
        /// A child account sends on behalf of its parent's first calendar user address; a top-level
        /// account has no sent-by address.
        /// </summary>
        public Uri SentByAddress
        {
            get
            {
                CalDavAccount bindingAccount = this.BindingAccount as CalDavAccount;
                if (bindingAccount != null)
                    return bindingAccount.UserAddresses[0];

                return null;
            }
        }

        #region Freebusy

        /// <summary>
        /// Invitations are supported exactly when the server auto-schedules, and counter proposals
        /// exactly when it does not, so the two properties are always opposite.
        /// </summary>
        public bool SupportsInvites
        {
            get { return (this.CalDavConfiguration.DavOptions & DavOptions.CalendarAutoSchedule) != 0; }
        }

        public bool SupportsCounterProposal
        {
            get { return (this.CalDavConfiguration.DavOptions & DavOptions.CalendarAutoSchedule) == 0; }
        }

        public bool SupportsAttachments(FolderType itemType)
        {
            return true;
        }

        public bool SupportsTaskDelegation
        {
            get { return true; }
        }

        /// <summary>
        /// Returns an empty FreebusyInfo when the server supports neither scheduling option, has no
        /// outbox URI, or the account has no usable user address. Otherwise it returns a
        /// synchronizer-backed query that uses the first user address as the requester.
        /// </summary>
        public IFreebusyInfo GetFreebusyInfo(params Uri[] attendees)
        {
            if ((this.CalDavConfiguration.DavOptions & (DavOptions.CalendarSchedule | DavOptions.CalendarAutoSchedule)) == 0)
                return new RenriVel.Schedule.Freebusy.FreebusyInfo();

            if (this.CalDavConfiguration.ScheduleOutboxUri == null)
                return new RenriVel.Schedule.Freebusy.FreebusyInfo();
            
            List<Uri> uas =  new List<Uri>(this.UserAddresses);

            if (uas.Count == 0)
                return new RenriVel.Schedule.Freebusy.FreebusyInfo();
            
            return new Synchronizer.FreebusyInfo(this.synchronizer, uas[0], attendees);
        }

        #endregion

        #region Scheduling

        /// <summary>
        /// True only when the server auto-schedules and the object is an event or task stored in a
        /// folder of this very account.
        /// </summary>
        public bool CanSchedule(IScheduleObject scheduleObject, bool newObject, ItipAction action)
        {
            if ((this.CalDavConfiguration.DavOptions & DavOptions.CalendarAutoSchedule) != 0)
            {
                var eventItem = scheduleObject as EventItem;
                if (eventItem != null && eventItem.Folder != null && eventItem.Folder.Account == this)
                {
                    return true;
                }

                var taskItem = scheduleObject as TaskItem;
                if (taskItem != null && taskItem.Folder != null && taskItem.Folder.Account == this)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// For cancel, refresh, unknown, RSVP and reply actions, removes inbox items with the same
        /// UID and recurrence id that are not flagged Incomplete, using a filtered view of the
        /// inbox. If the local inbox has no match, it is synchronized first and the same query is
        /// run again in the completion callback.
        /// </summary>
        private void RemoveInvitations(IScheduleObject scheduleObject, ItipAction action)
        {
            if (action.Type == ItipActionType.Cancel || action.Type == ItipActionType.Refresh || action.Type == ItipActionType.Unknown
                || action.Type == ItipActionType.EventRsvp || action.Type == ItipActionType.TodoRsvp || action.Type == ItipActionType.Reply)
            {
                // Remove loose invitations
                Storage.Application.Folder invitationBox = this.GetSpecialFolder(SpecialFolderType.Inbox, false);
                if (invitationBox != null)
                {
                    QueryCondition[] conditions = new QueryCondition[]
                    {
                        new UidQuery(scheduleObject.ComponentUid, scheduleObject.RecurrenceIdUtc),
                        new NotQuery(new ItemFlagsQuery(ItemFlags.Incomplete))
                    };

                    QueryDefinition definition = new QueryDefinition(BooleanQuery.MatchAll(conditions));

                    Storage.Application.Folder invitationBoxFiltered = invitationBox.CreateFilteredFolder(definition);


                    if (scheduleObject is EventItem)
                    {
                        var items = invitationBoxFiltered.EventItems.ToArray();

                        if (items.Length != 0)
                            invitationBoxFiltered.EventItems.RemoveRange(items);
                        else
                            invitationBox.EventItems.Synchronize(delegate(CompletionEventArgs a)
                            {
                                items = invitationBoxFiltered.EventItems.ToArray();

                                if (items.Length != 0)
                                    invitationBoxFiltered.EventItems.RemoveRange(items);
                            });
                    }
                    else if (scheduleObject is TaskItem)
                    {
                        var items = invitationBoxFiltered.TaskItems.ToArray();

                        if (items.Length != 0)
                            invitationBoxFiltered.TaskItems.RemoveRange(items);
                        else
                            invitationBox.EventItems.Synchronize(delegate(CompletionEventArgs a)
                            {
                                items = invitationBoxFiltered.TaskItems.ToArray();

                                if (items.Length != 0)
                                    invitationBoxFiltered.TaskItems.RemoveRange(items);
                            });
                    }

                }
            }
        }

        /// <summary>
        /// Does anything only when the server auto-schedules: stale inbox invitations are removed
        /// first, then the method returns because the schedule server delivers the invitations
        /// itself. Without auto-scheduling it does nothing.
        /// </summary>
        public void PerformScheduling(IScheduleObject scheduleObject, bool newObject, ItipAction action, ItipContext context, bool showUI)
        {
            if ((this.CalDavConfiguration.DavOptions & DavOptions.CalendarAutoSchedule) != 0)
            {
                this.RemoveInvitations(scheduleObject, action);

                var eventItem = scheduleObject as EventItem;
                if (eventItem != null && eventItem.Folder != null && eventItem.Folder.Account == this) // hosting server
                {
                    return; // schedule server will handle invitations
                }

                var taskItem = scheduleObject as TaskItem;
                if (taskItem != null && taskItem.Folder != null)
                {
                    var account = taskItem.Folder.Account;
                    
                    return; // schedule server will handle invitations
                }
            }
        }

        #endregion

        #region Identity

        /// <summary>
        /// Both overloads ignore their argument and return the first calendar user address, or null
        /// when there is none.
        /// </summary>
        public Uri GetPrimaryUserAddress(IScheduleObject scheduleObject)
        {
            return this.UserAddresses.FirstOrDefault();
        }

        public Uri GetPrimaryUserAddress(Storage.Application.Folder folder)
        {
            return this.UserAddresses.FirstOrDefault();
        }

        #endregion

        #endregion

        #region IAddressLookupAccount

        /// <summary>
        /// Address lookup is done entirely by the synchronizer, including cancellation and the
        /// completion callback.
        /// </summary>
        public void LookupAddressesAsync(AddressType addressType, string searchText, CancellationToken cancellationToken, Action<CompletionEventArgs, AddressLookup[]> completed)
        {
            this.synchronizer.LookupAddressesAsync(addressType, searchText, cancellationToken, completed);
        }
        #endregion

        #region IBindingAccount

        public AccountList Accounts
        {
            get { return this.accounts; }
        }
        #endregion

        #region IMailIdentityAccount

        public IEnumerable<MailAddress> Identities
        {
            get
            {
                return this.UserAddresses
                    .Where(a => a.OriginalString.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
                    .Select(a => new MailAddress(this.UserDisplayName, a.OriginalString.Substring(7)));
            }
        }

        #endregion

        #region IBindingAccount

        public event EventHandler<StateChangeEventArgs> OnlineChanging
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Matches this account or a direct child by ConfigurationUID and returns null otherwise;
        /// deeper descendants are not searched.
        /// </summary>
        public IAccount GetAccountById(string accountId)
        {
            if (this.Configuration.ConfigurationUID == accountId)
                return this;

            return this.Accounts.FirstOrDefault(a => a.Configuration.ConfigurationUID == accountId);
        }

        /// <summary>
        /// A path that starts with "/" plus this account's UID is resolved in its own folder cache
        /// after that prefix is removed; with UID "X", "/X/cal" becomes "/cal". Any other path goes
        /// to the binding account.
        /// </summary>
        public Storage.Application.Folder GetFolder(string path)
        {
            if (path.StartsWith("/" + this.Configuration.ConfigurationUID))
                return this.FolderCache.GetFolder(path.Substring(base.Configuration.ConfigurationUID.Length + 1));

            return this.BindingAccount.GetFolder(path);
        }
        #endregion
    }
}
