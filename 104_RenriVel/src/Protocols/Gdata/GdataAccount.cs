/*
 * Ties a Google account into the program's folder and synchronization model, and acts as its
 * scheduling account. The constructor builds one synchronizer per resource kind. LoadInt creates
 * or finds the Tasks, Calendars, Contacts and Directory home folders under the account folder. The
 * Get*Synchronizer methods route each folder to the synchronizer that owns it. GoOnlineInt gives
 * the task and calendar synchronizers a shared authenticated service, brings them online in a
 * fixed pre/item/post order, then starts ReceiveAsync. Default contacts, calendar and tasks
 * folders are located by joining a home folder path with an id kept in the configuration. Meeting
 * requests are handled here for events in this account and passed to the bound mail account
 * otherwise.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

//Internal
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Synchronization;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Accounts;
using RenriVel.Schedule;
using RenriVel.Schedule.Freebusy;
using RenriVel.Utils;
using RenriVel.Schedule.Itip;
using RenriVel.UI.Schedule;
using RenriVel.Commands;

//Google
using Google;
using Google.Apis.Authentication;
using Google.Apis.Logging;
using Google.Apis.Tasks.v1;
using Google.GData.Client;
using Google.GData.Contacts;

namespace RenriVel.Protocols.Gdata
{
    class GdataAccount : SynchronizableAccount, IStandaloneAccount, ISchedulingAccount
    {
        /// <summary>
        /// Scheduling capabilities given through the interface: reminders are not limited in
        /// number, attendee lookup reaches other accounts, and cancellations can be forwarded but
        /// invitations cannot.
        /// </summary>
        int global::RenriVel.Accounts.ISchedulingAccount.MaximumEventReminders => int.MaxValue;
        int global::RenriVel.Accounts.ISchedulingAccount.MaximumTaskReminders => int.MaxValue;
        bool global::RenriVel.Accounts.ISchedulingAccount.SearchForAttendeeInOtherAccounts => true;
        RenriVel.Schedule.Itip.ItipProcessor.ItipResponseOptions global::RenriVel.Accounts.ISchedulingAccount.SupportedResponseOptions => RenriVel.Schedule.Itip.ItipProcessor.ItipResponseOptions.AllowCounter | RenriVel.Schedule.Itip.ItipProcessor.ItipResponseOptions.Delegate;
        /// <summary>
        /// Null here means the account declares no set of supported transparency values.
        /// </summary>
        IEnumerable<ScheduleTransparency>? global::RenriVel.Accounts.ISchedulingAccount.SupportedTransparency => null;
        bool global::RenriVel.Accounts.ISchedulingAccount.SupportsMeetingCancellationForward(IScheduleObject item) => true;
        bool global::RenriVel.Accounts.ISchedulingAccount.SupportsMeetingInvitationForward(IScheduleObject item) => false;
        bool global::RenriVel.Accounts.ISchedulingAccount.SupportsThisAndFutureChange => true;

        //Google API
        #region Google API

        const string DeveloperKey = "YOUR_GOOGLE_API_KEY";

        #endregion Google API

        /// <summary>
        /// Shared with the configuration UI and read on every call to GdataConfiguration, so
        /// changes to the default ids take effect at once.
        /// </summary>
        readonly GdataAccountConfiguration configuration;

        /// <summary>
        /// Set by LoadInt. Until then they are null, and the path and home set methods would use
        /// null folders. directoryHomeFolder stays null for accounts whose domain is gmail.com or
        /// googlemail.com.
        /// </summary>
        internal Folder tasksHomeFolder;
        internal Folder calendarsHomeFolder;
        internal Folder contactsHomeFolder;
        internal Folder directoryHomeFolder;

        /// <summary>
        /// Created once in the constructor. The task and calendar synchronizers only get their
        /// Service in GoOnlineInt.
        /// </summary>
        readonly FolderSynchronizer rootFolderSynchronizer;
        readonly FolderSynchronizer subFolderSynchronizer;
        readonly ContactFolderSynchronizer contactFolderSynchronizer;
        readonly ContactItemSynchronizer contactItemSynchronizer;
        readonly TaskFolderSynchronizer taskFolderSynchronizer;
        readonly TaskItemSynchronizer taskItemSynchronizer;
        readonly CalendarFolderSynchronizer calendarFolderSynchronizer;
        readonly CalendarItemSynchronizer calendarItemSynSynchronizer;
        readonly DirectoryItemSynchronizer directoryItemSynchronizer;

        /// <summary>
        /// Static, so one logger is shared by all accounts of this type. The static constructor
        /// registers it with the application once.
        /// </summary>
        static readonly TraceLogger logger = new TraceLogger("Google API");

        static GdataAccount()
        {
            ApplicationContext.RegisterLogger(logger);
        }

        /// <summary>
        /// Starts at DateTime.MinValue so the first ReceiveAsync always synchronizes calendars.
        /// After that it limits calendar list refreshes to one every 15 minutes.
        /// </summary>
        DateTime lastCalendarSync = DateTime.MinValue;

        public GdataAccount(GdataAccountConfiguration configuration)
        {
            this.configuration = configuration;

            //create the synchronizers
            calendarFolderSynchronizer = new CalendarFolderSynchronizer(this);
            calendarItemSynSynchronizer = new CalendarItemSynchronizer(this);

            taskFolderSynchronizer = new TaskFolderSynchronizer(this);
            taskItemSynchronizer = new TaskItemSynchronizer(this);

            contactFolderSynchronizer = new ContactFolderSynchronizer(this);
            // The contact item synchronizer is given the contact folder synchronizer, so the two
            // work against the same folder state.
            contactItemSynchronizer = new ContactItemSynchronizer(this, contactFolderSynchronizer);

            directoryItemSynchronizer = new DirectoryItemSynchronizer(this);

            // Used for the account root folder. It is given the four home folder names that sit
            // under the root.
            rootFolderSynchronizer = new FolderSynchronizer(
                new[] { "Contacts", "Tasks", "Calendars", "Directory" });
            // Used for every other folder that has no dedicated synchronizer. It is given an empty
            // name list.
            subFolderSynchronizer = new FolderSynchronizer(new string[0]);
        }

        public override IFolderSynchronizer GetFolderSynchronizer(Folder folder)
        {
            // Only direct children of the account folder are matched by name. Contacts and
            // Directory share the contact folder synchronizer.
            if (Equals(AccountFolder, folder.ParentFolder))
            {
                if (folder.Name == "Tasks") return taskFolderSynchronizer;
                if (folder.Name == "Calendars") return calendarFolderSynchronizer;
                if (folder.Name == "Contacts" || folder.Name == "Directory") return contactFolderSynchronizer;
            }
            // A folder elsewhere in the tree with the Root flag gets the root synchronizer, and
            // any other folder gets the generic one.
            if (folder.Type.HasFlag(FolderType.Root)) return rootFolderSynchronizer;
            return subFolderSynchronizer;
        }

        /// <summary>
        /// Contacts and the directory are synchronized on the home folder itself, while tasks and
        /// events are synchronized on each child of their home folder. The 'as' cast returns null
        /// when T does not match the synchronizer's item type, and any unmatched folder also
        /// returns null.
        /// </summary>
        public override IItemSynchronizer<T> GetItemSynchronizer<T>(Folder folder, FolderType resourceType)
        {
            if (resourceType == FolderType.Contact && Equals(folder, contactsHomeFolder))
            {
                return contactItemSynchronizer as IItemSynchronizer<T>;
            }
            if (resourceType == FolderType.Task && Equals(folder.ParentFolder, tasksHomeFolder))
            {
                return taskItemSynchronizer as IItemSynchronizer<T>;
            }
            if (resourceType == FolderType.Event && Equals(folder.ParentFolder, calendarsHomeFolder))
            {
                return calendarItemSynSynchronizer as IItemSynchronizer<T>;
            }
            //GAL
            if (resourceType == FolderType.Contact && Equals(folder, directoryHomeFolder))
            {
                return directoryItemSynchronizer as IItemSynchronizer<T>;
            }
            return null;
        }

        public override IEnumerable<Folder> GetHomeSet(FolderType folderType)
        {
            // Checks the flags one by one, so a combined mask such as Task|Event yields several
            // folders in the order tasks, calendars, contacts.
            if (folderType.HasFlag(FolderType.Task))
            {
                yield return tasksHomeFolder;
            }
            if (folderType.HasFlag(FolderType.Event))
            {
                yield return calendarsHomeFolder;
            }
            if (folderType.HasFlag(FolderType.Contact))
            {
                yield return contactsHomeFolder;
                // The directory is yielded only when it exists, which GoOnlineInt allows only for
                // hosted Google domains.
                if (directoryHomeFolder != null) yield return directoryHomeFolder;
            }
        }

        /// <summary>
        /// Returns the existing folder when it has the type flag for the requested kind. Otherwise
        /// it creates the folder when create is true. If neither applies, it falls through and
        /// returns whatever Folder.GetFolder found, which may be null or a folder without that
        /// flag.
        /// </summary>
        public override Folder GetSpecialFolder(SpecialFolderType type, bool create)
        {
            string folderPath = GetSpecialFolderPath(type);
            if (folderPath == null)
            {
                // no appropriate path was found
                return null;
            }
            Folder folder = Folder.GetFolder(folderPath);

            switch (type)
            {
                case SpecialFolderType.DefaultContacts:
                    if (folder != null && folder.Type.HasFlag(FolderType.Contact))
                    {
                        return folder;
                    }
                    else if (create == true)
                    {
                        return AccountUtils.CreateSpecialFolder(folderPath, '/', FolderType.Contact);
                    }
                    break;
                case SpecialFolderType.DefaultCalendar:
                    if (folder != null && folder.Type.HasFlag(FolderType.Event))
                    {
                        return folder;
                    }
                    else if (create == true)
                    {
                        return AccountUtils.CreateSpecialFolder(folderPath, '/', FolderType.Event);
                    }
                    break;
                case SpecialFolderType.DefaultTasks:
                    if (folder != null && folder.Type.HasFlag(FolderType.Task))
                    {
                        return folder;
                    }
                    else if (create == true)
                    {
                        return AccountUtils.CreateSpecialFolder(folderPath, '/', FolderType.Task);
                    }
                    break;
            }
            return folder;
        }

        // Called when the special folder path is needed.
        public override string GetSpecialFolderPath(SpecialFolderType type)
        {
            // A deleted configuration has no special folders, so callers get null.
            if (GdataConfiguration.Deleted) return null;

            // The path is the home folder path, then its delimiter, then the configured id. For
            // example, a calendars home path P with '/' and DefaultCalendarId "abc" gives "P/abc".
            // The result is null when the id for that kind is not set.
            if (type == SpecialFolderType.DefaultContacts
                && GdataConfiguration.DefaultContactsId != null)
            {
                return (contactsHomeFolder.Path + contactsHomeFolder.Delimiter
                        + GdataConfiguration.DefaultContactsId);
            }

            if (type == SpecialFolderType.DefaultCalendar
                && GdataConfiguration.DefaultCalendarId != null)
            {
                return (calendarsHomeFolder.Path + calendarsHomeFolder.Delimiter
                        + GdataConfiguration.DefaultCalendarId);
            }

            if (type == SpecialFolderType.DefaultTasks
                && GdataConfiguration.DefaultTasksId != null)
            {
                return (tasksHomeFolder.Path + tasksHomeFolder.Delimiter
                        + GdataConfiguration.DefaultTasksId);
            }

            return null;
        }

        /// <summary>
        /// A folder is special when its parent is the matching home folder and its name equals the
        /// configured id. The checks run in the order contacts, calendar, tasks, and the first
        /// match wins.
        /// </summary>
        public override SpecialFolderType GetSpecialFolderType(Folder folder)
        {
            if (folder.ParentFolder.Equals(contactsHomeFolder)
                && folder.Name == GdataConfiguration.DefaultContactsId)
            {
                return SpecialFolderType.DefaultContacts;
            }

            if (folder.ParentFolder.Equals(calendarsHomeFolder)
                && folder.Name == GdataConfiguration.DefaultCalendarId)
            {
                return SpecialFolderType.DefaultCalendar;
            }

            if (folder.ParentFolder.Equals(tasksHomeFolder)
                && folder.Name == GdataConfiguration.DefaultTasksId)
            {
                return SpecialFolderType.DefaultTasks;
            }

            return SpecialFolderType.Undefined;
        }

        // Called when assigning special folders
        internal void UpdateDefaultPath(SpecialFolderType specialFolderType, string id)
        {
            // Both paths are always assigned before the call at the end, because every case that
            // does not assign them returns early.
            string oldPath, newPath;

            switch (specialFolderType)
            {
                case SpecialFolderType.DefaultContacts:
                    // An unchanged id returns without raising an event. If no id was set before,
                    // oldPath ends with the delimiter, because C# string concatenation treats null
                    // as empty.
                    if (GdataConfiguration.DefaultContactsId != id)
                    {
                        oldPath = (contactsHomeFolder.Path + contactsHomeFolder.Delimiter
                                   + GdataConfiguration.DefaultContactsId);
                        newPath = (contactsHomeFolder.Path + contactsHomeFolder.Delimiter
                                   + id);
                        // The configuration is updated before OnSpecialFolderPathChanged runs, so
                        // handlers that call GetSpecialFolderPath already see the new path.
                        GdataConfiguration.DefaultContactsId = id;
                    }
                    else return;
                    break;

                case SpecialFolderType.DefaultCalendar:
                    if (GdataConfiguration.DefaultCalendarId != id)
                    {
                        oldPath = (calendarsHomeFolder.Path + calendarsHomeFolder.Delimiter
                                   + GdataConfiguration.DefaultCalendarId);
                        newPath = (calendarsHomeFolder.Path + calendarsHomeFolder.Delimiter
                                   + id);
                        GdataConfiguration.DefaultCalendarId = id;
                    }
                    else return;
                    break;

                case SpecialFolderType.DefaultTasks:
                    if (GdataConfiguration.DefaultTasksId != id)
                    {
                        oldPath = (tasksHomeFolder.Path + tasksHomeFolder.Delimiter
                                   + GdataConfiguration.DefaultTasksId);
                        newPath = (tasksHomeFolder.Path + tasksHomeFolder.Delimiter
                                   + id);
                        GdataConfiguration.DefaultTasksId = id;
                    }
                    else return;
                    break;

                // Types other than the three default folders are ignored and raise no change
                // event.
                default:
                    return;
            }
            OnSpecialFolderPathChanged(specialFolderType, oldPath, newPath);
        }

        #region Configuration

        public override IAccountConfiguration Configuration
        {
            get { return configuration; }
        }

        public GdataAccountConfiguration GdataConfiguration
        {
            get { return configuration; }
        }

        public string Domain
        {
            get { return new MailAddress(Credentials.UserName).Host; }
        }

        public bool IsGoogleApps
        {
            get
            {
                return (!String.IsNullOrEmpty(Domain)
                        && !Domain.Equals("gmail.com", StringComparison.OrdinalIgnoreCase)
                        && !Domain.Equals("googlemail.com", StringComparison.OrdinalIgnoreCase));
            }
        }

        #endregion Configuration

        #region Online/offline support

        protected override void LoadInt()
        {
            // Tasks and Calendars are created as internal folders with no item type. Their
            // children carry the items. Contacts is itself a contact folder.
            tasksHomeFolder = (AccountFolder.CreateFolder(
                    new Folder(0, "Tasks", '/', FolderFlags.Internal)));
            calendarsHomeFolder = (AccountFolder.CreateFolder(
                    new Folder(0, "Calendars", '/', FolderFlags.Internal)));
            contactsHomeFolder = (AccountFolder.CreateFolder(new Folder(FolderType.Contact, "Contacts")));
            contactsHomeFolder.dataObject.UniqueId = "";
            // The directory folder is only looked up here, not created. GoOnlineInt decides
            // whether it should exist.
            directoryHomeFolder = Folder.GetFolder(AccountFolder.Path + AccountFolder.Delimiter + "Directory");
            if (directoryHomeFolder != null) { directoryHomeFolder.dataObject.UniqueId = ""; }
        }

        protected override void UnloadInt()
        {

        }

        protected override void GoOnlineInt()
        {
            // Brings the directory folder in line with the account type before synchronization
            // starts. It is created for hosted domains and deleted together with its local content
            // otherwise.
            if (IsGoogleApps)
            {
                if (directoryHomeFolder == null)
                {
                    directoryHomeFolder = AccountFolder.CreateFolder(
                        new Folder(FolderType.Contact, "Directory"));
                    directoryHomeFolder.dataObject.UniqueId = "";
                }
            }
            else
            {
                if (directoryHomeFolder != null) { directoryHomeFolder.Delete(); }
                directoryHomeFolder = null;
            }

            //enable log for this session
            if (Configuration.EnableLog)
                TraceLogger.AddClient(Configuration.ConfigurationUID);

            //contacts

            contactFolderSynchronizer.GoOnlinePre();
            // Contacts come online without the Tasks/Calendar services built below.
            contactItemSynchronizer.GoOnline();
            contactFolderSynchronizer.GoOnlinePost();

            // OAuth2 is used when the credentials are OAuth, and ClientLogin otherwise. The same
            // authenticator is shared by the tasks and calendar services.
            IAuthenticator authenticator;
            if (Credentials.IsOAuth)
            {
                authenticator = new OAuth2Authenticator(Credentials);
            }
            else
            {
                authenticator = new ClientLoginAuthenticator(Credentials);
            }

            //tasks
            TasksService tskService = new TasksService(authenticator);
            tskService.Key = DeveloperKey;
            // The service must be assigned before GoOnlinePre. The item synchronizer is brought
            // online between the folder synchronizer's pre and post steps, and calendars follow
            // the same order.
            taskFolderSynchronizer.Service = tskService;
            taskFolderSynchronizer.GoOnlinePre();
            taskItemSynchronizer.Service = tskService;
            taskItemSynchronizer.GoOnline();
            taskFolderSynchronizer.GoOnlinePost();

            //calendars

            Google.Apis.Calendar.v3.CalendarService calService = new Google.Apis.Calendar.v3.CalendarService(authenticator);
            calService.Key = DeveloperKey;
            calendarFolderSynchronizer.Service = calService;
            calendarFolderSynchronizer.GoOnlinePre();
            calendarItemSynSynchronizer.Service = calService;
            calendarItemSynSynchronizer.GoOnline();
            // The directory item synchronizer comes online here, before the calendar folder post
            // step.
            directoryItemSynchronizer.GoOnline();
            calendarFolderSynchronizer.GoOnlinePost();

            // Starts a first background synchronization right after going online.
            ReceiveAsync();
        }

        protected override void GoOfflineInt(OfflineReason reason)
        {
            // For each resource kind, items are taken offline before their folder synchronizer.
            // The directory goes last.
            calendarItemSynSynchronizer.GoOffline();
            calendarFolderSynchronizer.GoOffline();
            taskItemSynchronizer.GoOffline();
            taskFolderSynchronizer.GoOffline();
            contactItemSynchronizer.GoOffline();
            contactFolderSynchronizer.GoOffline();
            directoryItemSynchronizer.GoOffline();

            // Ends the per-session log that GoOnlineInt enabled.
            TraceLogger.RemoveClient(Configuration.ConfigurationUID);
        }

        #endregion Online/offline support

        #region IAccount Members

        public override string ProtocolName
        {
            get { return "GData"; }
        }

        public override AccountType AccountType
        {
            get { return AccountType.Contact | AccountType.Calendar; }
        }

        public override OptionsControl CreateOptionsControl()
        {
            return new GdataOptionsControl(this);
        }

        #endregion IAccount Members

        #region IMailTransport Members

        public bool CanReceive
        {
            get { return true; }
        }

        public bool CanSend
        {
            get { return false; }
        }

        public void Receive()
        {
            ReceiveAsync();
        }

        /// <summary>
        /// Queues background synchronizations and returns without waiting. Contacts are refreshed
        /// at once. Task lists are refreshed, and each list is then synchronized from the
        /// completion callback. Calendars are refreshed at most every 15 minutes. Finally the
        /// contacts and directory home folders are synchronized.
        /// </summary>
        public void ReceiveAsync()
        {
            ((IFolderSynchronizer)contactFolderSynchronizer).SynchronizeSubfolders(contactsHomeFolder, SynchronizationPriority.BackgroundForced, null);

            ((IFolderSynchronizer)taskFolderSynchronizer).SynchronizeSubfolders(tasksHomeFolder, SynchronizationPriority.BackgroundForced,
                ce =>
                {
                    if (ce.CompletionStatus == RunWorkerCompletedStatus.Success)
                    {
                        object lastModified;
                        object lastUpdated;
                        foreach (Folder subfolder in tasksHomeFolder.Subfolders)
                        {
                            // A task list is synchronized when either timestamp is missing or
                            // lastModified is not older than lastUpdated. For example,
                            // lastModified 200 with lastUpdated 150 synchronizes, and 100 with 150
                            // is skipped. The values are cast to long, so they must be stored as
                            // longs.
                            if (!subfolder.dataObject.Properties.TryGetValue("lastModified", out lastModified)
                                || !subfolder.dataObject.Properties.TryGetValue("lastUpdated", out lastUpdated)
                                || (long)lastModified >= (long)lastUpdated)
                            {
                                subfolder.Synchronize(SynchronizationPriority.BackgroundForced);
                            }
                        }
                    }
                });

            // For example, after a sync at 10:00, a call at 10:10 is skipped because 10:15 is
            // later, and a call at 10:15 runs.
            if (lastCalendarSync.AddMinutes(15) <= DateTime.Now)
            {
                // The timestamp is set before the refresh is queued, so a failed refresh still
                // waits 15 minutes for the next attempt.
                lastCalendarSync = DateTime.Now;
                ((IFolderSynchronizer)calendarFolderSynchronizer).SynchronizeSubfolders(calendarsHomeFolder, SynchronizationPriority.BackgroundForced,
                    ce =>
                    {
                        if (ce.CompletionStatus == RunWorkerCompletedStatus.Success)
                        {
                            // Only the default calendar's events are synchronized after a
                            // successful calendar list refresh. create is false, so no folder is
                            // made here.
                            Folder defaultCalendarFolder = GetSpecialFolder(SpecialFolderType.DefaultCalendar, false);
                            if (defaultCalendarFolder != null) { defaultCalendarFolder.Synchronize(SynchronizationPriority.BackgroundForced); }
                        }
                    });
            }

            contactsHomeFolder.Synchronize(SynchronizationPriority.BackgroundForced);
            if (directoryHomeFolder != null) directoryHomeFolder.Synchronize(SynchronizationPriority.BackgroundForced);
        }

        public void Send()
        {

        }

        public void SendAsync()
        {

        }

        #endregion IMailTransport Members

        #region Meeting

        public string UserDisplayName
        {
            get
            {
                // Falls back to the default local account's name when no mail account is bound to
                // this one.
                MailAccount account = AccountUtils.GetBindingMailAccount(this) ?? AccountManager.Instance.DefaultLocalAccount;
                return account.UserDisplayName;
            }
        }

        /// <summary>
        /// Builds the mailto addresses of the user from calendar ids. The default calendar id comes
        /// first, then every calendar subfolder id that parses as an absolute URI and differs from
        /// it. For example, default "a@x" with subfolders "a@x" and "b@x" gives [mailto:a@x,
        /// mailto:b@x]. When nothing parses, the invalid mail address is used, so the array is
        /// never empty.
        /// </summary>
        public Uri[] UserAddresses
        {
            get
            {
                List<Uri> userAddresses = new List<Uri>();

                Uri defaultCalendarUri = null;

                if (configuration.DefaultCalendarId != null
                    && Uri.TryCreate("mailto:" + configuration.DefaultCalendarId, UriKind.Absolute, out defaultCalendarUri))
                {
                    userAddresses.Add(defaultCalendarUri);
                }

                if (calendarsHomeFolder != null)
                {
                    Uri uri;
                    foreach (string id in calendarsHomeFolder.Subfolders
                        .Where(f => f.dataObject.UniqueId != null)
                        .Select(f => f.dataObject.UniqueId))
                    {
                        if (Uri.TryCreate("mailto:" + id, UriKind.Absolute, out uri))
                        {
                            if (defaultCalendarUri == null
                                || !UriCompare.Equals(uri, defaultCalendarUri)) userAddresses.Add(uri);
                        }
                    }
                }

                if (userAddresses.Count == 0) userAddresses.Add(new Uri("mailto:" + MailAddress.Invalid.Address));

                return userAddresses.ToArray();
            }
        }

        public Uri SentByAddress
        {
            get { return null; }
        }

        public bool SupportsInvites
        {
            get { return true; }
        }

        public bool SupportsCounterProposal
        {
            get { return false; }
        }

        public bool SupportsAttachments(FolderType itemType)
        {
            return false;
        }

        public bool SupportsTaskDelegation
        {
            get { return false; }
        }

        public IFreebusyInfo GetFreebusyInfo(params Uri[] attendees)
        {
            return new FreebusyInfo(calendarItemSynSynchronizer, attendees);
        }

        /// <summary>
        /// Events stored in this account are scheduled here, except new reply actions. Everything
        /// else goes to the bound mail account, and the result is false when no mail account is
        /// bound.
        /// </summary>
        public bool CanSchedule(IScheduleObject scheduleObject, bool newObject, ItipAction action)
        {
            EventItem eventItem = scheduleObject as EventItem;
            if (eventItem != null
                && eventItem.Folder != null
                && eventItem.Folder.AccountFolder != null
                && eventItem.Folder.AccountFolder.Account == this)
            {
                if (!newObject || !action.IsReplyAction()) return true;
            }

            MailAccount mailAccount = AccountUtils.GetBindingMailAccount(this);
            return (mailAccount != null && mailAccount.CanSchedule(scheduleObject, newObject, action));
        }

        public void PerformScheduling(IScheduleObject scheduleObject, bool newObject,
            ItipAction action, ItipContext context, bool showUI)
        {
            EventItem eventItem = scheduleObject as EventItem;
            if (eventItem != null
                && eventItem.Folder != null
                && eventItem.Folder.AccountFolder != null
                && eventItem.Folder.AccountFolder.Account == this)
            {
                // Scheduling here only marks the event for upload. With UI, the dialog decides
                // whether UpdateRemote is set or cleared. Without UI, it is always set.
                if (!newObject || !action.IsReplyAction())
                {
                    if (!showUI || CommonOperations.ShowImipActionChoiceDialog(scheduleObject, action))
                    {
                        eventItem.SynchronizationFlags |= SynchronizationFlags.UpdateRemote;
                    }
                    else
                    {
                        eventItem.SynchronizationFlags &= ~SynchronizationFlags.UpdateRemote;
                    }
                    return;
                }
            }

            // Other cases go to the bound mail account, and nothing happens when none is bound.
            MailAccount mailAccount = AccountUtils.GetBindingMailAccount(this);
            if (mailAccount != null) mailAccount.PerformScheduling(scheduleObject, newObject, action, context, showUI);
        }

        #region Get primary user address

        /// <summary>
        /// Events are resolved through their folder. Other objects get the first user address.
        /// </summary>
        public Uri GetPrimaryUserAddress(IScheduleObject scheduleObject)
        {
            EventItem eventItem = scheduleObject as EventItem;
            if (eventItem != null) return GetPrimaryUserAddress(eventItem.Folder);

            return UserAddresses.FirstOrDefault();
        }

        /// <summary>
        /// A calendar folder of this account uses its own id as the mailto address. Otherwise the
        /// first entry of UserAddresses is used, which always exists.
        /// </summary>
        public Uri GetPrimaryUserAddress(Folder folder)
        {
            Uri uri;
            if (folder != null
                && folder.AccountFolder != null
                && folder.AccountFolder.Account == this
                && folder.dataObject.UniqueId != null
                && folder.Type.HasFlag(FolderType.Event)
                && Uri.TryCreate("mailto:" + folder.dataObject.UniqueId, UriKind.Absolute, out uri))
            {
                return uri;
            }

            return UserAddresses.FirstOrDefault();
        }

        #endregion Get primary user address

        #endregion Meeting
    }
}
