/*
 * Google calendar account with two fixed internal home folders, Tasks and Calendars, under the
 * account folder. Root folders go to a FolderSynchronizer that accepts those two names. The two
 * home folders go to the task and calendar folder synchronizers, and items in their direct
 * subfolders go to the task and calendar item synchronizers. Going online builds Tasks and
 * Calendar services on one OAuth2 authenticator and starts the synchronizers in a fixed order.
 * Synchronize refreshes task lists on every call but calendars at most every 15 minutes.
 * Scheduling addresses come from the unique IDs of calendar folders, written as mailto URIs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Synchronization;
using RenriVel.Mail;
using RenriVel.Storage.Data;
using Google.Apis.Tasks.v1;
using Google.Apis.Authentication;
using Google.Apis.Calendar.v3;
using RenriVel.Schedule;
using RenriVel.Protocols.Common;
using RenriVel.Schedule.Freebusy;
using RenriVel.Commands;
using RenriVel.Schedule.Itip;

namespace RenriVel.Protocols.Gdata
{
    public sealed class GdataCalendarAccount : GdataAccount, ISchedulingAccount
	{
        // The Calendar API takes at most five reminder overrides on an event; Google Tasks have no reminders.
        int global::RenriVel.Accounts.ISchedulingAccount.MaximumEventReminders => 5;
        int global::RenriVel.Accounts.ISchedulingAccount.MaximumTaskReminders => 0;
        bool global::RenriVel.Accounts.ISchedulingAccount.SearchForAttendeeInOtherAccounts => true;
        // The service delivers the replies itself (the attendee status of the event); no comment goes with them.
        RenriVel.Schedule.Itip.ItipProcessor.ItipResponseOptions global::RenriVel.Accounts.ISchedulingAccount.SupportedResponseOptions => RenriVel.Schedule.Itip.ItipProcessor.ItipResponseOptions.SendReply | RenriVel.Schedule.Itip.ItipProcessor.ItipResponseOptions.DoNotSendReply;
        // EventConvert writes the transparency as "opaque" or "transparent".
        IEnumerable<ScheduleTransparency>? global::RenriVel.Accounts.ISchedulingAccount.SupportedTransparency => new[] { ScheduleTransparency.Opaque, ScheduleTransparency.Transparent };
        bool global::RenriVel.Accounts.ISchedulingAccount.SupportsDelegationViaSentBy => false;
        bool global::RenriVel.Accounts.ISchedulingAccount.SupportsYearlyInterval => true;
        // Events carry no attachments here (SupportsAttachments); tasks carry only title, notes, due date, completion and status.
        RenriVel.Schedule.Event.UnsupportedFields global::RenriVel.Accounts.ISchedulingAccount.UnsupportedEventFields => RenriVel.Schedule.Event.UnsupportedFields.Attachments;
        RenriVel.Schedule.Task.UnsupportedFields global::RenriVel.Accounts.ISchedulingAccount.UnsupportedTaskFields =>
            RenriVel.Schedule.Task.UnsupportedFields.Location | RenriVel.Schedule.Task.UnsupportedFields.Category | RenriVel.Schedule.Task.UnsupportedFields.Start |
            RenriVel.Schedule.Task.UnsupportedFields.Recurrence | RenriVel.Schedule.Task.UnsupportedFields.Reminder | RenriVel.Schedule.Task.UnsupportedFields.Attendees |
            RenriVel.Schedule.Task.UnsupportedFields.Attachments | RenriVel.Schedule.Task.UnsupportedFields.PrivateTask;
        bool global::RenriVel.Accounts.ISchedulingAccount.SupportsThisAndFutureChange => false;
        bool global::RenriVel.Accounts.ISchedulingAccount.SupportsMeetingInvitationForward(IScheduleObject item) => false;
        bool global::RenriVel.Accounts.ISchedulingAccount.SupportsMeetingCancellationForward(IScheduleObject item) => false;
        RenriVel.Schedule.Task.TaskOccurrenceMode global::RenriVel.Accounts.ISchedulingAccount.TaskOccurrenceMode => RenriVel.Schedule.Task.TaskOccurrenceMode.None;

        /// <summary>
        /// Created once in the constructor; routing and the special-folder methods compare folders
        /// against these two with Equals.
        /// </summary>
        Folder tasksHomeFolder;
        Folder calendarsHomeFolder;

        /// <summary>
        /// The root synchronizer accepts only "Tasks" and "Calendars". The other accepts no name,
        /// so creating or removing any deeper folder raises OperationException.
        /// </summary>
        readonly FolderSynchronizer rootFolderSynchronizer;
        readonly FolderSynchronizer subFolderSynchronizer;

        readonly TaskFolderSynchronizer taskFolderSynchronizer;
        readonly TaskItemSynchronizer taskItemSynchronizer;

        readonly CalendarFolderSynchronizer calendarFolderSynchronizer;
        readonly CalendarItemSynchronizer calendarItemSynchronizer;

        static readonly TraceLogger logger;

        /// <summary>
        /// A static constructor runs once per process, so a single "Google API" logger is
        /// registered with the Google library however many accounts exist.
        /// </summary>
        static GdataCalendarAccount()
        {
            logger = new TraceLogger("Google API");
            Google.ApplicationContext.RegisterLogger(logger);
        }

        /// <summary>
        /// MinValue makes the first Synchronize call always refresh calendar folders.
        /// </summary>
        DateTime lastCalendarSync = DateTime.MinValue;

        /// <summary>
        /// Assigned as the Key of both services in GoOnlineInt.
        /// </summary>
        const string DeveloperKey = "YOUR_GOOGLE_API_KEY";

        public GdataCalendarAccount(DataStore dataStore, IBindingAccount bindingAccount, GdataCalendarAccountConfiguration configuration, IInteractionController controller)
            : base(dataStore, bindingAccount, configuration, controller)
		{
            // Each synchronizer gets the account itself; its Service is assigned only in
            // GoOnlineInt.
            calendarFolderSynchronizer = new CalendarFolderSynchronizer(this);

            calendarItemSynchronizer = new CalendarItemSynchronizer(this);

            taskFolderSynchronizer = new TaskFolderSynchronizer(this);

            taskItemSynchronizer = new TaskItemSynchronizer(this);

            this.rootFolderSynchronizer = new FolderSynchronizer("Tasks", "Calendars");
            this.subFolderSynchronizer = new FolderSynchronizer();

            // Both home folders have no folder type and the Internal flag. Their names are the
            // exact strings that GetFolderSynchronizer and rootFolderSynchronizer test.
            this.tasksHomeFolder = AccountFolder.CreateFolder(new Folder(
                this,
                FolderType.None,
                "Tasks",
                '/',
                FolderFlags.Internal
                ));

            this.calendarsHomeFolder = AccountFolder.CreateFolder(new Folder(
                this,
                FolderType.None,
                "Calendars",
                '/',
                FolderFlags.Internal
                ));
		}

		public override IFolderSynchronizer GetFolderSynchronizer(Folder folder)
		{
			// The Root flag is checked first, so a root folder gets rootFolderSynchronizer
			// whatever its name.
			if((folder.Type & FolderType.Root) != 0)
			{
				return rootFolderSynchronizer;
			}

            // Only direct children of the account folder named Tasks or Calendars get the
            // service-backed synchronizers. Task lists and calendars sit one level lower, so they
            // fall through to subFolderSynchronizer.
            if(Equals(AccountFolder, folder.ParentFolder))
            {
                if (folder.Name == "Tasks")
                    return taskFolderSynchronizer;

                if (folder.Name == "Calendars")
                    return calendarFolderSynchronizer;
            }

		    return subFolderSynchronizer;
		}


		public override IItemSynchronizer<T> GetItemSynchronizer<T>(Folder folder, FolderType resourceType)
		{
            // Items are served only for folders directly under the matching home folder with the
            // matching resource type; anything else returns null. The as cast also gives null when
            // T does not fit.
            if(resourceType == FolderType.Task && Equals(folder.ParentFolder, tasksHomeFolder))
                return taskItemSynchronizer as IItemSynchronizer<T>;
            
            if(resourceType == FolderType.Event &&  Equals(folder.ParentFolder, calendarsHomeFolder))
                return calendarItemSynchronizer as IItemSynchronizer<T>;

		    return null;
		}

		public override IEnumerable<Folder> GetHomeSet(FolderType folderType)
		{
			// The flags are tested separately, so a type carrying both bits yields both folders,
			// tasks first.
			if((folderType & FolderType.Task) != 0)
				yield return tasksHomeFolder;

			if((folderType & FolderType.Event) != 0)
				yield return calendarsHomeFolder;
		}

        public override string GetSpecialFolderPath(SpecialFolderType type)
        {
            GdataCalendarAccountConfiguration configuration = (GdataCalendarAccountConfiguration)Configuration;

            if (type == SpecialFolderType.DefaultCalendar)
            {
                if (configuration.DefaultCalendarId != null)
                {
                    // The path is home path, '/', then the ID. For example, home path "P" and ID
                    // "abc" give "P/abc", which GdataAccount.GetSpecialFolder then resolves.
                    return calendarsHomeFolder.Path + calendarsHomeFolder.Delimiter + configuration.DefaultCalendarId;
                }
            }

            if (type == SpecialFolderType.DefaultTasks)
            {
                if (configuration.DefaultTasksId != null)
                {
                    return tasksHomeFolder.Path + tasksHomeFolder.Delimiter + configuration.DefaultTasksId;
                }
            }

            // With no configured ID, or for any other type, the result is null, and
            // GetSpecialFolder then returns null.
            return null;
        }

        public override SpecialFolderType GetSpecialFolderType(Folder folder)
        {
            GdataCalendarAccountConfiguration configuration = (GdataCalendarAccountConfiguration)Configuration;

            if (Equals(folder.ParentFolder, calendarsHomeFolder))
            {
                // The ID is compared with the folder name, the same value that
                // GetSpecialFolderPath appends to the home path.
                if (folder.Name == configuration.DefaultCalendarId) return SpecialFolderType.DefaultCalendar;
            }

            if (Equals(folder.ParentFolder, tasksHomeFolder))
            {
                if (folder.Name == configuration.DefaultTasksId) return SpecialFolderType.DefaultTasks;
            }

            return SpecialFolderType.Undefined;
        }

        protected internal override void UpdateDefaultPath(SpecialFolderType specialFolderType, string id)
        {
            GdataCalendarAccountConfiguration configuration = (GdataCalendarAccountConfiguration)Configuration;

            switch(specialFolderType)
            {
                case SpecialFolderType.DefaultCalendar:
                    {
                        // Nothing happens if the ID is unchanged. Both paths are built before the
                        // configuration changes, so oldPath uses the previous ID; a null previous
                        // ID leaves oldPath as the home path plus '/'.
                        if (configuration.DefaultCalendarId != id)
                        {
                            string oldPath = calendarsHomeFolder.Path + calendarsHomeFolder.Delimiter + configuration.DefaultCalendarId;
                            string newPath = calendarsHomeFolder.Path + calendarsHomeFolder.Delimiter + id;
                            configuration.DefaultCalendarId = id;

                            // Listeners are notified only after the configuration already holds
                            // the new ID.
                            OnSpecialFolderPathChanged(specialFolderType, oldPath, newPath);
                        }
                    }
                    break;

                case SpecialFolderType.DefaultTasks:
                    {
                        if (configuration.DefaultTasksId != id)
                        {
                            string oldPath = tasksHomeFolder.Path + tasksHomeFolder.Delimiter + configuration.DefaultTasksId;
                            string newPath = tasksHomeFolder.Path + tasksHomeFolder.Delimiter + id;
                            configuration.DefaultTasksId = id;

                            OnSpecialFolderPathChanged(specialFolderType, oldPath, newPath);
                        }
                    }
                    break;
            }
        }

        protected override void GoOnlineInt()
        {
            // A log client is added only when logging is enabled, but GoOfflineInt removes it in
            // every case.
            if (Configuration.EnableLog) TraceLogger.AddClient(Configuration.ConfigurationUID, Controller);

            OAuth2Authenticator authenticator = new OAuth2Authenticator(Credentials);

            // Initialize tasks service
            var tasksService = new TasksService(authenticator);
            tasksService.Key = DeveloperKey;

            taskFolderSynchronizer.Service = tasksService;
            // For each service the order is: set Service on both synchronizers, folder
            // GoOnlinePre, item GoOnline, then folder GoOnlinePost. The calendar block below
            // repeats this order.
            taskFolderSynchronizer.GoOnlinePre();

            taskItemSynchronizer.Service = tasksService;
            taskItemSynchronizer.GoOnline();

            taskFolderSynchronizer.GoOnlinePost();
            
            // Initialize calendar service
            var calendarService = new CalendarService(authenticator);
            calendarService.Key = DeveloperKey;

            calendarFolderSynchronizer.Service = calendarService;
            calendarFolderSynchronizer.GoOnlinePre();

            calendarItemSynchronizer.Service = calendarService;
            calendarItemSynchronizer.GoOnline();

            calendarFolderSynchronizer.GoOnlinePost();

            // Do an initial sync
            Synchronize(SynchronizationPriority.Background);
        }

        protected override void GoOfflineInt(OfflineReason reason)
        {
            // Stops calendar before tasks, and each item synchronizer before its folder
            // synchronizer.
            calendarItemSynchronizer.GoOffline();
            calendarFolderSynchronizer.GoOffline();
            taskItemSynchronizer.GoOffline();
            taskFolderSynchronizer.GoOffline();

            TraceLogger.RemoveClient(Configuration.ConfigurationUID);
        }

        public override AccountType AccountType
        {
            get
            {
                return AccountType.Calendar;
            }
        }

        public override void Synchronize(SynchronizationPriority priority)
        {
            // Synchronize the tasks
            ((IFolderSynchronizer)taskFolderSynchronizer).SynchronizeSubfolders(tasksHomeFolder, priority, e =>
            {
                if (e.CompletionStatus == CompletionStatus.RanToCompletion)
                {
                    foreach (var taskList in tasksHomeFolder.Subfolders)
                    {
                        object h, l;

                        if (!taskList.dataObject.Properties.TryGetValue("lastModified", out h)
                            || !taskList.dataObject.Properties.TryGetValue("lastUpdated", out l)
                            || (long)h >= (long)l
                            )
                        {
                            // The first argument is true only for the two forced priorities.
                            taskList.Synchronize(priority == SynchronizationPriority.BackgroundForced || priority == SynchronizationPriority.ForegroundForced, false);
                        }
                    }
                }
            });

            // Synchronize calendar
            if (lastCalendarSync.AddMinutes(15) <= DateTime.Now)
            {
                lastCalendarSync = DateTime.Now;

                ((IFolderSynchronizer)calendarFolderSynchronizer).SynchronizeSubfolders(calendarsHomeFolder, priority, e =>
                {
                    if (e.CompletionStatus == CompletionStatus.RanToCompletion)
                    {
                        // Only the default calendar is synchronized here. It is looked up without
                        // being created, so nothing happens when no default is configured.
                        var primaryCalendar = GetSpecialFolder(SpecialFolderType.DefaultCalendar, false);

                        if (primaryCalendar != null)
                            primaryCalendar.Synchronize(priority == SynchronizationPriority.BackgroundForced || priority == SynchronizationPriority.ForegroundForced, false);
                    }
                });
            }

        }

        #region ISchedulingAccount Members

        public string UserDisplayName
        {
            // The binding account must implement ISchedulingAccount, or this cast throws.
            get { return ((ISchedulingAccount)BindingAccount).UserDisplayName; }
        }

        public Uri[] UserAddresses
        {
            get
            {
                // Adds one mailto URI per calendar folder that has a unique ID, in subfolder
                // order, and skips IDs that do not form an absolute URI. With none left, a single
                // mailto URI for MailAddress.Invalid is added, so the array is never empty.
                List<Uri> userAddresses = new List<Uri>();

                if (calendarsHomeFolder != null)
                {
                    foreach (var uid in from f in calendarsHomeFolder.Subfolders
                                        where f.dataObject.UniqueId != null
                                        select f.dataObject.UniqueId)
                    {
                        Uri sendByUri;

                        if (Uri.TryCreate("mailto:" + uid, UriKind.Absolute, out sendByUri))
                            userAddresses.Add(sendByUri);
                    }
                }

                if (userAddresses.Count == 0)
                {
                    userAddresses.Add(new Uri("mailto:" + MailAddress.Invalid.Address));
                }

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

        public bool SupportsAttachments(ItemType itemType)
        {
            return false;
        }

        public bool SupportsTaskDelegation
        {
            get { return false; }
        }

        public IFreebusyInfo GetFreebusyInfo(params Uri[] attendees)
        {
            // Attendees may be null, in which case the returned object throws when queried.
            return new FreebusyInfo(calendarItemSynchronizer, attendees);
        }

        public bool CanSchedule(IScheduleObject scheduleObject, bool newObject, ItipAction action)
        {
            EventItem eventItem = scheduleObject as EventItem;

            // Only event items in this account's own folders qualify. Among them, only a reply
            // action on a new object is refused: a new item with a reply gives false, an existing
            // one gives true.
            if (eventItem != null && eventItem.Folder != null && eventItem.Folder.Account == this)
            {
                if (!newObject || !action.IsReplyAction()) return true;
            }

            return false;
        }

        public async System.Threading.Tasks.Task<string?> PerformScheduling(IScheduleObject scheduleObject, bool newObject, ItipAction action, ItipContext context,
                                      ItipOptions options)
        {
            if (CanSchedule(scheduleObject, newObject, action))
            {
                EventItem eventItem = scheduleObject as EventItem;
                // Without ShowReplyUI no dialog is shown, and the reply is sent with no comment.
                bool showUI = options.Options.HasFlag(ItipProcessingOptions.ShowReplyUI);

                (bool send, string comment) = showUI ? await Controller.ShowImipActionChoiceDialog(scheduleObject, action).ConfigureAwait(false) : (true, null);
                if (send)
                {
                    // Sending is recorded only as SchedulingMessageFlag on the item, and the
                    // dialog's comment is returned. Declining clears the flag and returns null.
                    eventItem.SynchronizationFlags |= CalendarItemSynchronizer.SchedulingMessageFlag;
                    return comment;
                }

                eventItem.SynchronizationFlags &= ~CalendarItemSynchronizer.SchedulingMessageFlag;
            }

            return null;
        }

        public Uri GetPrimaryUserAddress(IScheduleObject scheduleObject)
        {
            EventItem eventItem = scheduleObject as EventItem;

            // Uses the unique ID of the event's own calendar folder. Items outside this account,
            // or in a folder without an ID, give null.
            if (eventItem != null && eventItem.Folder != null && eventItem.Folder.Account == this &&
                eventItem.Folder.dataObject.UniqueId != null)
            {
                string uid = eventItem.Folder.dataObject.UniqueId;
                Uri sendByUri;

                if (Uri.TryCreate("mailto:" + uid, UriKind.Absolute, out sendByUri)) return sendByUri;
            }

            return null;
        }

        public Uri GetPrimaryUserAddress(Folder folder)
        {
            // Unlike the item overload, this falls back to the first UserAddresses entry, which
            // always exists. The fallback applies to a null folder, one outside this account, a
            // non-event folder, or a folder whose ID is missing or not a valid URI.
            if (folder != null && folder.Account == this && folder.dataObject.UniqueId != null &&
                (folder.Type & FolderType.Event) != 0)
            {
                string uid = folder.dataObject.UniqueId;
                Uri sendByUri;

                if (Uri.TryCreate("mailto:" + uid, UriKind.Absolute, out sendByUri)) return sendByUri;
            }

            return UserAddresses.FirstOrDefault();
        }

        #endregion

    }
}
