/*
 * Opens the event editor window for an event found by detection, for an existing event, for a
 * chosen date, or for a set of contacts. The static ShowEventForm overloads build the window. The
 * overload for existing events keeps a static list that pairs each EventItem with its open window:
 * a second request reuses that window, and an entry is dropped when its window closes or is found
 * disposed. Every constructor chains to the parameterless one, which builds the controls, toolbars
 * and defaults taken from settings. Each then sets the folder, display mode and times, and calls
 * InitializeDisplayMode last.
 */
using System.ComponentModel;
using RenriVel.Accounts;
using RenriVel.Accounts.IM;
using RenriVel.Common.UI;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.Protocols.Gdata.Resources;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Schedule.Data;
using RenriVel.VObject;
using WeifenLuo.WinFormsUI.Docking;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using RenriVel.Widget;
using RenriVel.UI.Controls;
using RenriVel.Attachments;
using RenriVel.Common;
using RenriVel.Collections;
using System.Text.Json;
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Forms
{

    public partial class formEvent : AccountHeaderFormWithToolbar
    {
        /// <summary>
        /// Builds an unsaved new event from a detected item and opens it in a non-modal window;
        /// nothing opens if the user cancels the online-meeting choice.
        /// </summary>
        public static void ShowEventForm(IWin32Window owner, Folder folder, RenriVel.Protocols.AI.zaltaVikService.EventDetection detectedItem)
        {
            // True maps to the default provider and false to a standard event; null also starts as
            // standard but is decided by the prompt below.
            var onlineMeetingMode = detectedItem.IsOnlineMeeting is null ?
                OnlineMeetingMode.StandardEvent :
                detectedItem.IsOnlineMeeting.Value ? OnlineMeetingMode.WithDefaultProvider : OnlineMeetingMode.StandardEvent;

            // Only when detection gave no answer does TryResolveOnlineMeetingMode choose the mode;
            // a false return abandons the whole operation.
            if (detectedItem.IsOnlineMeeting is null && !TryResolveOnlineMeetingMode(owner, folder, out onlineMeetingMode))
                return;

            // A missing date comes back as default, which is why both results are compared with
            // default before use.
            var startDate = NormalizeDetectedItemDate(detectedItem.StartDate);
            if (startDate == default)
                startDate = DateTime.Now;
            var endDate = NormalizeDetectedItemDate(detectedItem.EndDate);
            // The end falls back to start plus the folder's meeting length, so a 10:00 start with
            // a one-hour default ends at 11:00.
            if (endDate == default)
                endDate = startDate + folder.DefaultMeetingLength;

            var primaryTimeZone = GetCalendarPrimaryTimeZone();
            var detectedAttendees = CreateDetectedAttendees(detectedItem.Attendees);

            // Start and end are passed twice: as wall-clock values marked Unspecified, and as UTC;
            // ToUniversalTime treats an Unspecified value as local time. Attendees are passed only
            // when at least one survived filtering, otherwise null.
            var record = new EventComposer(
                null,
                null,

                DateTime.UtcNow,

                DateTime.SpecifyKind(startDate, DateTimeKind.Unspecified),
                startDate.ToUniversalTime(),
                primaryTimeZone,

                DateTime.SpecifyKind(endDate, DateTimeKind.Unspecified),
                endDate.ToUniversalTime(),
                primaryTimeZone,

                ScheduleStatus.Confirmed,
                detectedItem.Name ?? string.Empty,
                detectedItem.Description ?? string.Empty,
                detectedItem.Location ?? string.Empty,

                null,
                null,

                detectedAttendees.Count > 0 ? detectedAttendees : null,

                null,
                null,

                ScheduleClass.None,
                ScheduleTransparency.Opaque,

                new TimeSpan(-1),

                DateTime.MaxValue,

                DateTime.MinValue,
                DateTime.MinValue,
                TimeZoneInfo.Local,
                null);

            // The window is first set up from the raw dates as a timed event, then
            // LoadDataFromEvent fills it from the composed record.
            var form = new formEvent(folder, startDate, endDate, false);
            form.LoadDataFromEvent(record);
            form.formOnlineMeetingMode = onlineMeetingMode;
            form.Show();
            // initForm leaves Changed false, so both flags are raised last to keep the detected
            // event marked as unsaved.
            form.Changed = true;
            form.SchedulingChanged = true;
        }

        /// <summary>
        /// Turns detected attendees into individual attendees with status NeedsAction. A null input
        /// gives an empty list. Entries with a blank email, or whose email does not form an
        /// absolute mailto URI, are skipped. Later duplicates of an address already taken (by
        /// UriCompare.UriEquals) are dropped, so the first name wins. Optional maps to
        /// OptionalParticipant and every other role to RequiredParticipant.
        /// </summary>
        static List<Attendee> CreateDetectedAttendees(IEnumerable<RenriVel.Protocols.AI.zaltaVikService.DetectedAttendee> detectedAttendees)
        {
            var result = new List<Attendee>();

            if (detectedAttendees == null)
                return result;

            foreach (var detectedAttendee in detectedAttendees)
            {
                if (string.IsNullOrWhiteSpace(detectedAttendee.Email) ||
                    !Uri.TryCreate("mailto:" + detectedAttendee.Email, UriKind.Absolute, out var attendeeAddress))
                    continue;

                if (result.Any(a => UriCompare.UriEquals(a.AttendeeAddress, attendeeAddress)))
                    continue;

                result.Add(new Attendee(
                    detectedAttendee.Name ?? string.Empty,
                    attendeeAddress,
                    new AttendeeType(StandardAttendeeType.Individual),
                    new AttendeeRole(detectedAttendee.Role == RenriVel.Protocols.AI.zaltaVikService.DetectedAttendeeRole.Optional
                        ? StandardAttendeeRole.OptionalParticipant
                        : StandardAttendeeRole.RequiredParticipant),
                    new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction),
                    true));
            }

            return result;
        }


        /// <summary>
        /// Null gives default. A UTC value is shifted to local wall-clock time, so 14:00Z on a
        /// UTC+2 machine becomes 16:00; Local and Unspecified values keep their clock reading. The
        /// result is always marked Unspecified.
        /// </summary>
        static DateTime NormalizeDetectedItemDate(DateTime? value)
        {
            if (!value.HasValue)
                return default;
            return DateTime.SpecifyKind((value!.Value.Kind == DateTimeKind.Utc ? value.Value.ToLocalTime() : value.Value), DateTimeKind.Unspecified);
        }

        /// <summary>The open event windows, each with the event it edits.</summary>
        private static readonly List<KeyValuePair<EventItem, formEvent>> openedEventForms = new List<KeyValuePair<EventItem, formEvent>>();

        /// <summary>
        /// Only EventItem instances are tracked, matched by reference, so a different object for
        /// the same event opens a second window. A reused window is only restored: initialFocus,
        /// targetFolder and saveAction are ignored for it.
        /// </summary>
        public static formEvent ShowEventForm(IEvent evnt, InitialFocus initialFocus = InitialFocus.General, Folder targetFolder = null, Action saveAction = null)
        {
            if (evnt is EventItem item)
            {
                var index = openedEventForms.FindIndex(x => ReferenceEquals(x.Key, item));
                if (index >= 0)
                {
                    var form = openedEventForms[index];
                    if (!form.Value.IsDisposed)
                    {
                        CommonUIUtils.Restore(form.Value);
                        return form.Value;
                    }
                    // A disposed entry is removed and a fresh window is built below.
                    openedEventForms.RemoveAt(index);
                }
            }

            // saveAction is assigned by the initializer, so it is not yet set while the
            // constructor runs.
            var evntForm = new formEvent(evnt, targetFolder) { saveAction = saveAction };

            if (evnt is EventItem e)
            {
                openedEventForms.Add(new KeyValuePair<EventItem, formEvent>(e, evntForm));

                // The closed handler removes this entry again, keeping the static list limited to
                // open windows.
                evntForm.FormClosed += form_FormClosed;
            }

            CommonUIUtils.Restore(evntForm);

            // The attendee box gets focus after the window is shown, and the description browser
            // is told not to take focus when it is created.
            if (initialFocus == InitialFocus.Scheduling)
            {
                evntForm.shouldFocusWebBrowserWhenCreated = false;
                evntForm.controlAttendeeTextBox.Focus();
            }

            return evntForm;
        }

        /// <summary>
        /// Yields the sender, then each To address, then each CC address, lazily and without
        /// removing duplicates.
        /// </summary>
        static IEnumerable<MailAddress> AllMailAddresses(IMailEnvelope envelope)
        {
            yield return envelope.From;
            foreach (var item in envelope.To)
                yield return item;
            foreach (var item in envelope.CC)
                yield return item;
        }

        /// <summary>
        /// Finds the entry by the window object itself and removes it; a sender that is not in the
        /// list changes nothing.
        /// </summary>
        static void form_FormClosed(object sender, FormClosedEventArgs e)
        {
            var index = openedEventForms.FindIndex(x => ReferenceEquals(x.Value, sender as Form));
            if (index >= 0)
            {
                openedEventForms.RemoveAt(index);
            }
        }

        /// <summary>
        /// Working attendee list shown by the form; the constructors fill it before LoadAttendees
        /// displays it.
        /// </summary>
        List<Attendee> attendees = new List<Attendee>();
        readonly List<AdditionalReminderRow> additionalReminderRows = new();
        OnlineMeetingMode formOnlineMeetingMode = OnlineMeetingMode.StandardEvent;
        int origMinWidth = -1;
        /// <summary>
        /// Starts as the local zone and is replaced by the calendar's primary zone at run time.
        /// </summary>
        TimeZoneInfo primaryTimeZone = TimeZoneInfo.Local;
        Dictionary<int, ScheduleTransparency> transparencyIndexes = new Dictionary<int, ScheduleTransparency>();

        /// <summary>
        /// Shared setup for every constructor. Layout stays suspended until the end so the many
        /// toolbar and image changes cause a single layout pass.
        /// </summary>
        formEvent()
        {
            SuspendLayout();
            InitializeComponent();
            initializeAdvancedOptionsLink();

            scrollPanel_Content.Layout += (s, e) => stretchMainTableToViewport();

            menuItem_PartStatus_Accepted.ImageList = MultiResImageResources.Tick;
            menuItem_PartStatus_Declined.ImageList = ImageResources.Cross;
            menuItem_PartStatus_Tentative.ImageList = MultiResImageResources.Tentative;
            menuItem_PartStatus_NeedsAction.ImageList = MultiResImageResources.InProgress;
            stripButton_ActionButton.ImageList = MultiResImageResources.Save;

            stripButton_Reply.Visibility = stripButton_Forward.Visibility = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Hide;

            // In the designer the settings, the Program services and the handler subscriptions
            // below are skipped.
            if (!UIUtils.DesignMode)
            {
                primaryTimeZone = GetCalendarPrimaryTimeZone();

                setFormMode(Program.Settings.EventDetailShowInAdvancedMode ? FormMode.Advanced : FormMode.Compact);

                combo_General_Reminder.SelectedIndex = 0;
                // Index 0 of the show-as combo (Busy) is the initial selection for new events; the
                // order of its items is fixed by FillDefaultTransparency.
                combo_General_ShowAs.SelectedIndex = 0;

                // Work-day bounds use the invariant "H:mm" pattern, so "8:30" gives 08:30; any
                // other form makes ParseExact throw. initForm uses them to time all-day events.
                workDayStart = DateTime.ParseExact(Program.Settings.WorkDayStart, "H:mm", System.Globalization.CultureInfo.InvariantCulture).TimeOfDay;
                workDayEnd = DateTime.ParseExact(Program.Settings.WorkDayEnd, "H:mm", System.Globalization.CultureInfo.InvariantCulture).TimeOfDay;

                // The window subscribes to provider-list changes and, further down, to UI settings
                // changes, so it reacts to both while open.
                Program.OnlineMeetingManager.OnlineMeetingProvidersConfigurations.CollectionChanged += OnlineMeetingProviders_CollectionChanged;
                stripButton_StandardEvent.ImageList = MultiResImageResources.Month;
                stripButton_OnlineMeeting.ImageList = MultiResImageResources.OnlineMeeting;
                stripButton_JoinOnlineMeeting.ImageList = MultiResImageResources.OnlineMeeting;
                stripButton_OnlineMeetingProperties.ImageList = MultiResImageResources.Customize;

                stripButton_Reply.ImageList = MultiResImageResources.Reply;
                stripButton_Forward.ImageList = MultiResImageResources.Forward;

                stripButton_Attachment.ImageList = toolStripButton_BrowseFiles.ImageList = MultiResImageResources.Attachment;
                stripButton_QuickTexts.ImageList = MultiResImageResources.Quicktext;
                stripButton_Signatures.ImageList = MultiResImageResources.Signature;

                // Both folder menus share one handler; the flag picks move (true) or copy (false).
                Program.MoveToFolderHistory.SetupMenuItemEvents(menuItem_Menu_Event_MoveToFolder,
                    FolderType.Event,
                    f => MoveOrCopyToFolder(f, true)
                    );

                Program.CopyToFolderHistory.SetupMenuItemEvents(menuItem_Menu_Event_CopyToFolder,
                    FolderType.Event,
                    f => MoveOrCopyToFolder(f, false)
                    );

                UISettingsManager.SettingsChanged += UISettingsManager_SettingsChanged;

                combo_Google_Visibility.Items.Clear();
                combo_Google_Visibility.Items.Add(Gdata_base.VisibilityDefault);
                combo_Google_Visibility.Items.Add(Gdata_base.VisibilityPublic);
                combo_Google_Visibility.Items.Add(Gdata_base.VisibilityPrivate);
                combo_Google_Visibility.SelectedIndex = 0;

                FillDefaultTransparency();
            }

            // custom insertions
            {
                // signatures and quicktexts
                text_General_Description.Toolbar.Items.Insert(0, stripButton_Signatures);
                // Signatures, quick texts and a separator take the first three slots before the
                // item loader runs on the description toolbar.
                text_General_Description.Toolbar.Items.Insert(1, stripButton_QuickTexts);
                text_General_Description.Toolbar.Items.Insert(2, stripSeparator_SignaturesQuickTexts);

                text_General_Description.Toolbar.ItemGroups.Insert(0, new() { GroupName = stripButton_QuickTexts.GroupKey });

                this.toolStripItemsLoader_HtmlEditor.ToolStrip = text_General_Description.Toolbar;
                this.toolStripItemsLoader_HtmlEditor.Load();

                // add the attachment
                text_General_Description.Toolbar.Items.Insert(0, stripButton_Attachment);
                text_General_Description.Toolbar.ItemGroups.Insert(0, new() { GroupName = stripButton_Attachment.GroupKey });

                // set loader to ignore attachment group
                this.toolStripItemsLoader_HtmlEditor.IgnoredGroups += ";" + stripButton_Attachment.GroupKey;


                // refresh the groups
                text_General_Description.Toolbar.RefreshGroups();
            }

            // Pasted images are embedded inline, and drags over the description editor are routed
            // to the form's own drag handlers so files dropped there are handled like drops on the
            // window.
            text_General_Description.WebBrowser.InsertImagesAsBase64Encoded = true;
            text_General_Description.WebBrowser.DragEnter += (sender, e) => OnDragEnter(e);
            text_General_Description.WebBrowser.DragDrop += (sender, e) => OnDragDrop(e);

            // Keeps the designer's title before any event data changes the caption.
            defaultTitle = this.Text;

            menuItem_Menu_File_Print.ImageList = MultiResImageResources.Print;
            menuItem_Menu_File_Save.ImageList = MultiResImageResources.Save;
            menuItem_Menu_Event_MoveToFolder.ImageList = MultiResImageResources.MoveToFolder;
            menuItem_Menu_Event_CopyToFolder.ImageList = MultiResImageResources.CopyToFolder;

            menuItem_Menu_Event_Tag.ImageList = MultiResImageResources.TagOutline;

            menuItem_Menu_Event_Delete.ImageList = MultiResImageResources.Trash;
            menuItem_Menu_Event_Reply.ImageList = MultiResImageResources.Reply;
            menuItem_Menu_Event_ReplyAll.ImageList = MultiResImageResources.ReplyAll;
            menuItem_Menu_Event_Forward.ImageList = MultiResImageResources.Forward;

            menuItem_Menu_Tools_SpellCheckLanguage.ImageList = MultiResImageResources.SpellcheckLanguage;
            menuItem_Menu_Tools_CheckSpelling.ImageList = MultiResImageResources.Spellcheck;

            // Fills the quick-text and signature drop-downs now that their buttons sit on the
            // description toolbar.
            ReloadDropDownButtonQuickText();
            ReloadDropDownButtonSignature();

            ResumeLayout();
        }

        /// <summary>
        /// An all-day event passes its date as both ends; a timed event ends after the folder's
        /// meeting length, or 30 minutes without a folder, so 9:00 gives 9:30.
        /// </summary>
        formEvent(Folder folder, DateTime eventDate, bool allday) : this()
        {
            initForm(folder, eventDate, allday ? eventDate : eventDate + (folder?.DefaultMeetingLength ?? TimeSpan.FromMinutes(30)), allday);
        }

        formEvent(Folder folder, DateTime startEventDate, DateTime endEventDate, bool allday) : this()
        {
            initForm(folder, startEventDate, endEventDate, allday);
        }

        /// <summary>
        /// Creates a new meeting with the given contacts invited. A folder that cannot hold events
        /// is replaced by the account's default calendar, or else by a substitute event folder.
        /// </summary>
        formEvent(Folder folder, IEnumerable<IContact> attendees) : this()
        {
            if (folder != null && (folder.Type & FolderType.Event) == 0)
                folder = folder.Account?.GetSpecialFolder(SpecialFolderType.DefaultCalendar, false) ?? AccountUtils.GetSubstituteFolder(folder, FolderType.Event);
            this.folder = folder;
            comboRecurrence.Account = folder?.Account;
            InitializeTimeZoneSelectors();

            displayMode = DisplayMode.Full;

            editRecurrence = true;

            var tmpAttendees = new Dictionary<string, string>();

            foreach (IContact item in attendees)
            {
                // A distribution list contributes each member with a non-blank email that forms a
                // valid mailto URI; the list itself is not added.
                if (item.Type == ContactType.DistributionList)
                {
                    foreach (var email in item.Members.Where(m => !string.IsNullOrWhiteSpace(m.Email)))
                    {
                        if (email.Email != null && !tmpAttendees.ContainsKey(email.Email) && Uri.TryCreate("mailto:" + email.Email, UriKind.Absolute, out _))
                            tmpAttendees[email.Email] = email.CommonName ?? email.Email;
                    }
                    continue;
                }
                // A plain contact contributes only its first email and is skipped when it has
                // none. Keys are the address strings, so the first name seen for an address is
                // kept.
                if (!item.Emails.Any())
                    continue;
                var email2 = item.Emails.First().Email.Address;
                if (!tmpAttendees.ContainsKey(email2))
                    tmpAttendees[email2] = item.Name.DisplayName;
            }

            // Every collected address becomes a required individual attendee with status
            // NeedsAction; addresses that fail the mailto check are filtered out again here.
            this
                .attendees
                .AddRange
                (from a in (from a in tmpAttendees let u = Uri.TryCreate("mailto:" + a.Key, UriKind.Absolute, out _) select (!u) ? null : new Attendee(a.Value, new Uri("mailto:" + a.Key), new AttendeeType(StandardAttendeeType.Individual), new AttendeeRole(StandardAttendeeRole.RequiredParticipant), new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction), true)) where a != null select a);

            // The attendees are shown before the current user is set as organizer.
            LoadAttendees();
            SetNewOrganizer();

            // Start is the current time and the end follows it by the folder's meeting length, or
            // 30 minutes.
            Start = DateTime.Now;
            End = DateTime.Now + (folder?.DefaultMeetingLength ?? TimeSpan.FromMinutes(30));

            if (folder != null)
            {
                combo_General_Reminder.SelectedAdvance = folder.DefaultReminderAdvance;
            }

            stripButtonEventFolders_Folder.SelectedFolder = folder;

            InitializeDisplayMode();
        }

        /// <summary>
        /// Opens an existing event. The folder and the user's role decide whether it is editable,
        /// answerable as an attendee, or read-only.
        /// </summary>
        formEvent(IEvent evnt, Folder targetFolder = null) : this()
        {
            this.evnt = evnt as EventItem;

            if (this.evnt != null)
            {
                // For an event in a physical folder a target folder is not allowed and throws
                // ArgumentException; the substitute event folder of the event's folder is used.
                // Otherwise targetFolder is used as given.
                if (this.evnt.Folder.IsPhysical)
                {
                    if (targetFolder != null)
                        throw new ArgumentException("this.evnt.Folder.IsPhysical && targetFolder != null");

                    folder = this.evnt.Folder.IsPhysical ?
                        AccountUtils.GetSubstituteFolder(this.evnt.Folder, FolderType.Event) : UIUtils.GetDefaultFolderCalendar();
                }
                else
                {
                    folder = targetFolder;
                }
                menuItem_Forward_ForwardAsICal.Visible = this.evnt.CanForward();
            }

            comboRecurrence.Account = folder?.Account;

            // The checks run in order: no EventItem or no folder gives ReadOnly; a read-only
            // folder gives ReadOnly; an event with attendees where the user is not the organizer
            // gives Attendee; anything else gives Full.
            if (this.evnt == null || folder == null)
                displayMode = DisplayMode.ReadOnly;
            else
            if (folder?.IsReadOnly ?? false)
                displayMode = DisplayMode.ReadOnly;
            else
            if (this.evnt.Attendees.Any() &&
                this.evnt.GetScheduleUserRole(out var account, out attendee) != ScheduleUserRole.Organizer)
            {
                displayMode = DisplayMode.Attendee;

                // When the user is not among the attendees, the scheduling account's primary
                // address is added as a required attendee with status NeedsAction. If there is no
                // such address, or the account cannot schedule, the form falls back to Full.
                if (attendee is null && this.evnt != null)
                {
                    if (this.evnt.Folder.Account is ISchedulingAccount acc)
                    {
                        var item = acc.GetPrimaryUserAddress(this.evnt);
                        if (item is not null)
                        {
                            attendee = new Attendee(null, item, new AttendeeType(StandardAttendeeType.Individual), new AttendeeRole(StandardAttendeeRole.RequiredParticipant),
                                new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction), true);
                            attendees.Add(attendee);
                        }
                        else
                        {
                            displayMode = DisplayMode.Full;
                        }
                    }
                    else
                    {
                        displayMode = DisplayMode.Full;
                    }
                }
            }
            else
            {
                displayMode = DisplayMode.Full;
            }

            // A null event always gives ReadOnly above, so the second operand is never reached
            // with a null event.
            if (displayMode != DisplayMode.Full || this.evnt.IsOnlineMeeting)
                formOnlineMeetingMode = OnlineMeetingMode.ReadOnly;

            // Recurrence can be edited only for events of type Recurring or Single.
            if (evnt != null)
                editRecurrence = evnt.Type == RecurringItemType.Recurring || evnt.Type == RecurringItemType.Single;

            stripButtonEventFolders_Folder.SelectedFolder = folder;

            // Folder callbacks are attached before the event data is loaded into the controls.
            AttachFolderCallbacks();

            if (evnt != null)
                LoadDataFromEvent(evnt);

            InitializeDisplayMode();

            // Reply is offered only when there is an organizer and the current user is not that
            // organizer.
            var hasOrganizer = organizer != null && this.evnt.GetScheduleUserRole() != ScheduleUserRole.Organizer;
            stripButton_Reply.Visibility = hasOrganizer ?
                RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Show : RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Hide;
            stripButton_Forward.Visibility = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Show;

            // Loading the event counts as no edit, so the window opens clean.
            Changed = false;
        }

        /// <summary>
        /// Shared setup for new events created from dates. A folder that cannot hold events is
        /// swapped for the default calendar, the same way the contacts constructor does it.
        /// </summary>
        void initForm(Folder folder, DateTime start, DateTime end, bool allday)
        {
            if (folder != null && (folder.Type & FolderType.Event) == 0)
                folder = folder.Account?.GetSpecialFolder(SpecialFolderType.DefaultCalendar, false) ?? AccountUtils.GetSubstituteFolder(folder, FolderType.Event);
            this.folder = folder;
            comboRecurrence.Account = folder?.Account;
            InitializeTimeZoneSelectors();

            displayMode = DisplayMode.Full;

            editRecurrence = true;

            // Both flags stay raised only while Start and End are assigned here, and are lowered
            // again right after.
            changingEndTime = changingStartTime = true;
            // All-day events keep only the dates and take the work-day times: with work hours 8:00
            // to 17:00, a single day becomes 08:00 to 17:00 on that day, and the all-day box is
            // checked.
            if (allday)
            {
                Start = start.Date + workDayStart;
                End = end.Date + workDayEnd;
                check_General_AllDay.Checked = true;
            }
            else
            {
                Start = start;
                End = end;
            }
            changingEndTime = changingStartTime = false;

            // A new event takes the folder's default reminder advance; without a folder the
            // reminder stays at the first entry chosen in setup.
            if (folder != null)
            {
                combo_General_Reminder.SelectedAdvance = folder.DefaultReminderAdvance;
            }

            stripButtonEventFolders_Folder.SelectedFolder = folder;

            InitializeDisplayMode();
            Changed = false;
        }
    }
}
