/*
 * Opens and fills in the calendar event editor form, for new events and for events made from a
 * mail message or a contact list. The static ShowEventForm overloads first settle whether the
 * event is a standard or an online meeting, using a saved default or a dialog. They return null
 * without creating a form when the user cancels or when no online meeting provider is set up. Once
 * a form exists, the meeting mode is assigned before Show is called. Properties that depend on the
 * account read the folder currently selected in the folder toolbar button, so reminder limits,
 * HTML support and unsupported fields follow that selection.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Attachments;
using RenriVel.Common;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.DateTimePicker;
using RenriVel.Contact;
using RenriVel.Interop;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.QuickActions;
using RenriVel.RestoreState;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Streams;
using RenriVel.UI.Attachments;
using RenriVel.UI.Controls;
using RenriVel.UI.Mail;
using RenriVel.UI.Schedule;
using RenriVel.VObject;
using RenriVel.Widget;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Web;
using System.Windows.Forms;
using Xilium.CefGlue;
using RenriVel.Utils.Text;
using static RenriVel.UI.Schedule.CommonOperations;
using Image = System.Drawing.Image;
using MessageBox = RenriVel.Common.UI.MessageBox;
using Action = System.Action;
using UnsupportedFields = RenriVel.Schedule.Event.UnsupportedFields;

namespace RenriVel.UI.Forms
{
    [AppContextForm]
    public partial class formEvent : AccountHeaderFormWithToolbar
    {
        private EventItem evnt;
        private Folder folder;
        private Attendee organizer;
        private string descriptionToLoad;
        private bool wasEnlargedForOnlineMeetingProperties;
        private readonly string defaultTitle;
        private bool itemDeleted;
        private bool itemModified;
        private bool changingEndTime;
        private bool changingStartTime;
        private bool shouldFocusWebBrowserWhenCreated;
        private bool primaryReminderActivated;
        private readonly TimeSpan workDayStart;
        private readonly TimeSpan workDayEnd;
        private TimeZoneInfo oldStartTimeZone;
        private bool timeZoneUiExpanded;
        private FormMode formMode;
        private Action saveAction;
        private const int ReminderColumnEnd = 2;
        private DisplayMode displayMode;
        private bool editRecurrence;
        private Folder callbackFolder;
        private TimeSpan lastSuccessfulTimeDuration;
        private readonly Attendee attendee;
        private Attendee locationAttendee;
        private bool updatingMainTable;
        private FormWindowState lastWindowState;
        private bool anythingChanged;
        private bool schedulingChanged;
        private IContainer components;
        private RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker date_General_StartTime;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlToggle check_General_AllDay;
        private RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker date_General_StartDate;
        private RightAlignedLabel label_ShowAs;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox check_General_Private;
        private ComboBoxCategory combo_General_Category;
        private SelectableLabel selectableLabel_ReadOnly_Summary;
        private SelectableLabel selectableLabel_ReadOnly_Location;
        private LinkLabelEx linkLabel_ReadOnly_Location;
        private SelectableLabel selectableLabel_ReadOnly_Start;
        private RealPosition realPosition1;
        private ScrollPanel scrollPanel_Content;
        private RenriVel.UI.Controls.TextBox.ControlSpellCheckTextBox text_General_Summary;
        private RenriVel.UI.Controls.TextBox.ControlLocationTextBox text_General_Location;
        private RightAlignedLabel label_Description;
        private RightAlignedLabel label_Location;
        private RightAlignedLabel label_Title;
        private RightAlignedLabel label_Start;
        private RightAlignedLabel label_Category;
        private RightAlignedLabel label_Attachments;
        private ControlAttachmentsNonMail controlAttachments;
        private TableLayoutPanelEx tableLayout_Main;
        private TableLayoutPanelEx tableLayout_Start;
        private RightAlignedLabel label_Participants;
        private TableLayoutPanelEx tableLayout_Participants;
        private ControlButton stripButton_Schedule;
        private RenriVel.UI.Controls.TextBox.ControlAttendeeTextBox controlAttendeeTextBox;
        private ComboBoxTimeZone comboBoxTimeZone_StartTimezone;
        private ComboBoxWithDataGrid combo_General_ShowAs;
        private ContextMenuStripEx contextMenuPartStatus;
        private ToolStripMenuItemEx menuItem_PartStatus_Accepted;
        private ToolStripMenuItemEx menuItem_PartStatus_Declined;
        private ToolStripMenuItemEx menuItem_PartStatus_Tentative;
        private ToolStripMenuItemEx menuItem_PartStatus_NeedsAction;
        private ControlDisplayContactContainer controlDisplayContactContainer;
        private controlMessageEditor text_General_Description;
        private LinkLabelEx linkLabel_AddTimeZone;
        private LinkLabelEx linkLabel_AdvancedOptions;
        private ToolStripItemsLoader toolStripItemsLoader_HtmlEditor;
        private TableLayoutPanelEx tableLayoutPanelEx1;
        private ComboBoxTimeZone comboBoxTimeZone_EndTimezone;
        private RightAlignedLabel label_End;
        private TableLayoutPanelEx tableLayout_End;
        private RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker date_General_EndDate;
        private RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker date_General_EndTime;
        private SelectableLabel selectableLabel_ReadOnly_End;
        private RightAlignedLabel label_Reminder;
        private ComboBoxReminderAdvance combo_General_Reminder;
        private LinkLabelEx linkLabel_AddReminder;
        private RightAlignedLabel label_Recurrence;
        private ComboRecurrence comboRecurrence;
        private RightAlignedLabel label_ReadOnly_PartStat;
        private ComboBoxParticipationStatus combo_ReadOnly_ParticipationStatus;
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_Attachment;
        private RenriVel.UI.Controls.ToolStripButtons.ControlToolStripButtonEventFolders stripButtonEventFolders_Folder;
        private RightAlignedLabel label_OnlineMeeting;
        private ComboBoxWithDataGrid comboBox_OnlineMeetingProviders;
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_Reply;
        private ToolStripMenuItemEx menuItem_Reply_ReplyAll;
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_Forward;
        private ToolStripMenuItemEx menuItem_Forward_ForwardAsICal;
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripUnderlinedButton stripButton_OnlineMeeting;
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripUnderlinedButton stripButton_StandardEvent;
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_OnlineMeetingProperties;
        private TableLayoutPanel tableLayoutOnlineMeeting;
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_JoinOnlineMeeting;
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStrip controlToolStrip_Caption;
        private RenriVel.UI.Controls.ToolStripButtons.ControlToolStripButtonMenu toolStripButton_Menu;
        private ToolStripMenuItemEx menuItem_Menu_File;
        private ToolStripMenuItemEx menuItem_Menu_File_Save;
        private ToolStripMenuItemEx menuItem_Menu_File_SaveAs;
        private ToolStripMenuItemEx menuItem_Menu_File_Print;
        private ToolStripMenuItemEx menuItem_Menu_File_Close;
        private ToolStripMenuItemEx menuItem_Menu_Event;
        private ToolStripMenuItemEx menuItem_Menu_Tools;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripSeparator separator_Menu_Tools_Translate;
        private RenriVel.UI.Controls.ToolStripMenuItems.ToolStripSelectCategory menuItem_Menu_Event_Tag;
        private ToolStripMenuItemEx menuItem_Menu_Event_Reply;
        private ToolStripMenuItemEx menuItem_Menu_Event_ReplyAll;
        private ToolStripMenuItemEx menuItem_Menu_Event_Forward;
        private ToolStripMenuItemEx menuItem_Menu_Event_SendEmail;
        private ToolStripMenuItemEx menuItem_Menu_Event_CopyToFolder;
        private ToolStripMenuItemEx menuItem_Menu_Event_MoveToFolder;
        private ToolStripMenuItemEx menuItem_Menu_Event_ShowAsIcal;
        private ToolStripMenuItemEx menuItem_Menu_Event_Delete;
        private ToolStripMenuItemEx menuItem_Menu_Tools_SpellCheckLanguage;
        private ToolStripMenuItemEx menuItem_Menu_Tools_UseAutomaticSpellCheck;
        private ToolStripMenuItemEx menuItem_Menu_Tools_CheckSpelling;
        private ToolStripMenuItemEx menuItem_Menu_Tools_NextMisspelled;
        private ToolStripMenuItemEx menuItem_Menu_Tools_MarkAllMisspelled;
        private ToolStripMenuItemEx menuItem_Menu_Tools_Translate;
        private ToolStripMenuItemEx menuItem_Menu_Event_ForwardAsICal;
        private SingleLineLinkLabel LinkLabelOnlineMeeting;
        private ContextMenuStripEx contextMenuLinkLabelOnlineMeeting;
        private ToolStripMenuItemEx menuItem_LinkLabelOnlineMeeting_CopyLink;
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_Signatures;
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_QuickTexts;
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripSeparator stripSeparator_SignaturesQuickTexts;
        private ComboBoxWithDataGrid combo_Google_Visibility;
        private RightAlignedLabel label_Google_Visibility;
        private ToolStripMenuItemEx menuItem_OnlineMeetingProperties_Recording;
        private ToolStripMenuItemEx menuItem_OnlineMeetingProperties_LobbyMode;
        private ToolStripMenuItemEx menuItem_OnlineMeetingProperties_SetCustomPassword;
        private ToolStripMenuItemEx menuItem_OnlineMeetingProperties_UseServerPassword;
        private ToolStripMenuItemEx menuItem_OnlineMeetingProperties_InviteOnlineMeetingAccount;
        private ControlButton toolStripButton_BrowseFiles;

        /// <summary>
        /// When no folder is selected, or its account does not implement ISchedulingAccount, there
        /// is no known limit and Int32.MaxValue is returned. In that case SupportsMultipleReminders
        /// is true. An account reporting a maximum of 1 makes SupportsMultipleReminders false.
        /// </summary>
        private int MaximumReminders => stripButtonEventFolders_Folder.SelectedFolder?.Account is ISchedulingAccount account ? account.MaximumEventReminders : Int32.MaxValue;
        private bool SupportsMultipleReminders => MaximumReminders > 1;
        /// <summary>
        /// A null account is passed through when no folder is selected, and BaseAccountUtils
        /// decides the result for that case with ItemType.Event.
        /// </summary>
        private bool SupportsHtml => AccountSupportsHtml(stripButtonEventFolders_Folder.SelectedFolder?.Account);
        private static bool AccountSupportsHtml(IAccount account) => BaseAccountUtils.AccountSupportsHtml(account, Program.AccountManager, ItemType.Event);

        /// <summary>
        /// Recomputed on every read from the selected folder's account, so changing the folder in
        /// the toolbar changes which fields count as unsupported.
        /// </summary>
        private UnsupportedFields UnsupportedFields => UnsupportedFieldsForAccount(stripButtonEventFolders_Folder.SelectedFolder?.Account);
        /// <summary>
        /// Returns null rather than an empty sequence when there is no scheduling account, so
        /// callers must handle null.
        /// </summary>
        private IEnumerable<RenriVel.Schedule.ScheduleTransparency> SupportedTransparency() => (stripButtonEventFolders_Folder.SelectedFolder?.Account as ISchedulingAccount)?.SupportedTransparency;

        /// <summary>
        /// Yields 0, meaning no flags, for a null or non-scheduling account. Every HasFlag test
        /// against a real flag is then false and all fields are treated as supported.
        /// </summary>
        private static UnsupportedFields UnsupportedFieldsForAccount(IAccount account) =>
            account != null && account is ISchedulingAccount writableAccount ? writableAccount.UnsupportedEventFields : 0;

        /// <summary>
        /// Matches the configured primary time zone id against Program.SystemTimeZones. If the id
        /// is unset or matches nothing, the machine's local zone is used.
        /// </summary>
        private static TimeZoneInfo GetCalendarPrimaryTimeZone()
        {
            return Program.SystemTimeZones.FirstOrDefault(x => x.Id == Program.Settings.CalendarPrimaryTimeZoneId) ?? TimeZoneInfo.Local;
        }

        /// <summary>
        /// Both conditions must hold. First, the start or end zone must differ from
        /// primaryTimeZone. Second, the event must not be all-day with both zones Floating. So an
        /// all-day event with floating zones keeps the selectors hidden even though Floating
        /// differs from the primary zone. A timed event whose start and end both use the primary
        /// zone also hides them.
        /// </summary>
        private bool ShouldShowTimeZoneSelectors(RenriVel.Schedule.Event.IEvent evnt)
        {
            return (evnt.StartTimeZone.Id != primaryTimeZone.Id || evnt.EndTimeZone.Id != primaryTimeZone.Id) &&
                   (!RenriVel.Schedule.ScheduleUtils.IsAllDay(evnt) || !evnt.StartTimeZone.Equals(TimeZoneConvert.Floating) || !evnt.EndTimeZone.Equals(TimeZoneConvert.Floating));
        }

        /// <summary>
        /// Both zones are added to each combo box before either selection is set, so the start list
        /// can also offer the end zone and the end list the start zone.
        /// </summary>
        private void InitializeTimeZoneSelectors(TimeZoneInfo startTimeZone, TimeZoneInfo endTimeZone)
        {
            comboBoxTimeZone_StartTimezone.AddTimeZone(startTimeZone);
            comboBoxTimeZone_StartTimezone.AddTimeZone(endTimeZone);
            comboBoxTimeZone_EndTimezone.AddTimeZone(startTimeZone);
            comboBoxTimeZone_EndTimezone.AddTimeZone(endTimeZone);
            comboBoxTimeZone_StartTimezone.SelectedTimeZone = startTimeZone;
            comboBoxTimeZone_EndTimezone.SelectedTimeZone = endTimeZone;
        }
        
        private void InitializeTimeZoneSelectors()
        {
            // New events default both selectors to the primary calendar time zone.
            InitializeTimeZoneSelectors(primaryTimeZone, primaryTimeZone);
        }

        /// <summary>
        /// Builds a new event from a mail message. The subject becomes the title, the body text
        /// becomes the description, envelope addresses become attendees, and mail attachments are
        /// copied when the account allows them. The event starts now and lasts the folder's
        /// DefaultMeetingLength. NotDownloadedException, directly or wrapped in
        /// TargetInvocationException, shows an error and returns null.
        /// </summary>
        public static formEvent ShowEventForm(IWin32Window owner, Folder folder, IMail mail)
        {
            try
            {
                // Determine meeting type before creating the form — if the user cancels, no form is shown.
                if (!TryResolveOnlineMeetingMode(owner, folder, out OnlineMeetingMode initialOnlineMeetingMode))
                    return null;

                // The same local clock reading is used twice: as an Unspecified wall-clock value
                // and as its UTC conversion for the composer's start and end pairs.
                DateTime currentDateTime = DateTime.Now;
                List<Attendee> attendees = new List<Attendee>();
                MailView mailView = new MailView(mail);
                IDisplayInformation bestInformation = RenriVel.UI.Mail.BaseCommonOperations.GetBestDisplayInformation(mailView);
                // Stays empty unless the best display information is HTML or plain text and the
                // download operation assigns a body.
                string description = String.Empty;
                ContentType contentType = new ContentType(bestInformation.ContentType);
                if (contentType.MediaType == "text/html" || contentType.MediaType == "text/plain")
                {
                    // The lambda runs under the long-operation service and writes the downloaded
                    // body back into the captured description variable.
                    Program.LongOperationService.InitOperation($"{Resources.UI.Forms.DownloadingMessages}", cancellationToken =>
                    {
                        var mailStuff = new AddMailFormStuff { bestInformation = bestInformation };
                        mailStuff.DownloadMessage(cancellationToken);
                        description = mailStuff.description;
                    });
                }

                // Each envelope address that forms a valid absolute mailto URI becomes a required,
                // individual attendee with needs-action status. Addresses that fail Uri.TryCreate
                // are skipped without notice.
                foreach (MailAddress address in AllMailAddresses(mail.Envelope))
                {
                    if (Uri.TryCreate("mailto:" + address.Address, UriKind.Absolute, out var uri))
                    {
                        attendees.Add(new Attendee(
                            address.Name,
                            uri,
                            new AttendeeType(StandardAttendeeType.Individual),
                            new AttendeeRole(StandardAttendeeRole.RequiredParticipant),
                            new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction),
                            true,
                            Array.Empty<Uri>(),
                            Array.Empty<Uri>(),
                            null,
                            int.MinValue,
                            DateTime.MinValue));
                    }
                }

                // The list stays empty, and the event gets no attachments, when the account flags
                // either Attachments or AttachmentsReadOnly as unsupported.
                List<IAttachment> attachments = new List<IAttachment>();
                if (!UnsupportedFieldsForAccount(folder.Account).HasFlag(UnsupportedFields.Attachments) &&
                    !UnsupportedFieldsForAccount(folder.Account).HasFlag(UnsupportedFields.AttachmentsReadOnly))
                {
                    // GetAttachmentData fills the attachments list from the mail view under a
                    // cancellable long operation. Cancellation is checked once before the work
                    // starts.
                    FormLongOperation.InitOperation(Resources.UI.Mail.SavingAttachment, cancellationToken =>
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        new MailAttachmentDataProvider().GetAttachmentData(mailView, attachments, new AttachmentBrowseOptions(AttachmentLoadOutput.None), cancellationToken);
                    });
                }

                // Both start and end are tagged with the primary calendar time zone.
                TimeZoneInfo currentTimeZone = GetCalendarPrimaryTimeZone();
                // End equals start plus folder.DefaultMeetingLength. For example, now 10:15 with a
                // 30-minute default gives an end of 10:45. The status is Confirmed, transparency
                // is Opaque, and the mail subject is the title.
                RenriVel.Schedule.Event.EventComposer evnt = new RenriVel.Schedule.Event.EventComposer(
                    null,
                    null,
                    DateTime.UtcNow,
                    DateTime.SpecifyKind(currentDateTime, DateTimeKind.Unspecified),
                    currentDateTime.ToUniversalTime(),
                    currentTimeZone,
                    DateTime.SpecifyKind(currentDateTime.Add(folder.DefaultMeetingLength), DateTimeKind.Unspecified),
                    currentDateTime.ToUniversalTime().Add(folder.DefaultMeetingLength),
                    currentTimeZone,
                    ScheduleStatus.Confirmed,
                    mail.Envelope.Subject,
                    description,
                    String.Empty,
                    null,
                    null,
                    attendees,
                    String.Empty,
                    null,
                    ScheduleClass.None,
                    ScheduleTransparency.Opaque,
                    new TimeSpan(-1),
                    DateTime.MaxValue,
                    DateTime.MinValue,
                    DateTime.MinValue,
                    TimeZoneInfo.Local,
                    attachments);

                // Passing false creates a timed, not all-day, form. The composed event is loaded
                // into it further down.
                formEvent cdpEvent = new formEvent(folder, currentDateTime, false);

                // The organizer fields are filled from the account only when the user's role is
                // not Independent and an organizer account was found. Otherwise they remain unset.
                if (ScheduleRole.GetScheduleUserRole(evnt, out ISchedulingAccount organizerAccount, out _) != ScheduleUserRole.Independent && organizerAccount != null)
                {
                    evnt.OrganizerDisplayName = organizerAccount.UserDisplayName;
                    evnt.OrganizerAddress = organizerAccount.GetPrimaryUserAddress(folder);
                    evnt.OrganizerSentBy = organizerAccount.SentByAddress;
                }

                // Loading overwrites the values the constructor placed in the form, and the
                // meeting mode is set before the form is shown.
                cdpEvent.LoadDataFromEvent(evnt);
                cdpEvent.formOnlineMeetingMode = initialOnlineMeetingMode;
                cdpEvent.Show();
                // Changed and SchedulingChanged are raised after showing, so the form treats the
                // prefilled event as unsaved changes.
                CommonUIUtils.Restore(cdpEvent);
                cdpEvent.Changed = true;
                cdpEvent.SchedulingChanged = true;
                return cdpEvent;
            }
            catch (NotDownloadedException)
            {
                MessageBox.Show(owner, Resources.UI.Forms.ItemWasnTDownloaded, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (TargetInvocationException e)
            {
                if (e.InnerException is NotDownloadedException)
                    MessageBox.Show(owner, Resources.UI.Forms.ItemWasnTDownloaded, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return null;
        }

        /// <summary>
        /// Omitting the meeting mode makes ShowEventFormInternal resolve it from the saved default
        /// or the dialog.
        /// </summary>
        public static formEvent ShowEventForm(IWin32Window owner, Folder folder, DateTime startEventDate, DateTime endEventDate, bool allday)
        {
            return ShowEventFormInternal(owner, folder, startEventDate, endEventDate, allday);
        }

        /// <summary>
        /// With an explicit mode the user is not prompted, but an Online mode still requires an
        /// available provider.
        /// </summary>
        public static formEvent ShowEventForm(IWin32Window owner, Folder folder, DateTime startEventDate, DateTime endEventDate, bool allday,
            OnlineMeetingMode onlineMeetingMode)
        {
            return ShowEventFormInternal(owner, folder, startEventDate, endEventDate, allday, onlineMeetingMode);
        }

        /// <summary>
        /// A null end date lets the single-date constructor choose the end.
        /// </summary>
        public static formEvent ShowEventForm(IWin32Window owner, Folder folder, DateTime eventDate, bool allday)
        {
            return ShowEventFormInternal(owner, folder, eventDate, null, allday);
        }

        public static formEvent ShowEventForm(IWin32Window owner, Folder folder, DateTime eventDate, bool allday,
            OnlineMeetingMode onlineMeetingMode)
        {
            return ShowEventFormInternal(owner, folder, eventDate, null, allday, onlineMeetingMode);
        }

        private static formEvent ShowEventFormInternal(IWin32Window owner, Folder folder, DateTime startEventDate, DateTime? endEventDate, bool allday,
            OnlineMeetingMode? initialOnlineMeetingMode = null)
        {
            // A read-only folder is rejected with a warning before any meeting-type prompt
            // appears.
            if (folder.IsReadOnly)
            {
                MessageBox.Show(owner, Resources.UI.Controls_base.ReadOnlyEventFolderDescription, Resources.UI.Controls_base.ReadOnlyEventFolderTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }

            // When a specific mode is provided by the caller, use it directly without re-prompting.
            OnlineMeetingMode onlineMeetingMode;
            // A caller-supplied mode is used without asking. Only the provider check remains, and
            // only for Online.
            if (initialOnlineMeetingMode.HasValue)
            {
                onlineMeetingMode = initialOnlineMeetingMode.Value;
                if (onlineMeetingMode == OnlineMeetingMode.Online && !TryEnsureOnlineMeetingProvider(owner, folder))
                {
                    return null;
                }
            }
            else
            {
                if (!TryResolveOnlineMeetingMode(owner, folder, out onlineMeetingMode))
                {
                    return null;
                }
            }

            formEvent cdpEvent;

            if (endEventDate == null)
            {
                cdpEvent = new formEvent(folder, startEventDate, allday);
            }
            else
            {
                // If all day then substract additional minute to obtain interval of all-day.
                if (allday)
                {
                    // An all-day range whose end is exactly midnight is pulled back one minute, so
                    // it ends on the previous day. For example, a range from midnight of day one
                    // to midnight of day three becomes one ending at 23:59 of day two: a two-day
                    // event, not three. Ends with any other time of day are left unchanged.
                    if (endEventDate.Value.TimeOfDay.TotalMinutes == 0)
                    {
                        endEventDate = endEventDate.Value.AddMinutes(-1);
                    }
                }
                cdpEvent = new formEvent(folder, startEventDate, endEventDate.Value, allday);
            }


            // Set before Show so the form opens in the chosen mode.
            cdpEvent.formOnlineMeetingMode = onlineMeetingMode;
            cdpEvent.Show();

            return cdpEvent;
        }

        /// <summary>
        /// Determines the online-meeting mode to use when creating a new event.
        /// Uses the saved default if set; otherwise shows a dialog.
        /// </summary>
        /// <returns>False when the user cancels the dialog or no online meeting provider is available for an online meeting.</returns>
        private static bool TryResolveOnlineMeetingMode(IWin32Window owner, Folder folder, out OnlineMeetingMode onlineMeetingMode)
        {
            // -1 means "not configured".
            int savedDefault = Program.Settings.DefaultMeetingType;
            // Any value other than -1 is cast straight to OnlineMeetingMode.
            OnlineMeetingMode? defaultMeetingMode = savedDefault is -1
                ? default(OnlineMeetingMode?)
                : (OnlineMeetingMode)savedDefault;

            // Assigned first so the out parameter has a value on every return path, including
            // those returning false.
            onlineMeetingMode = OnlineMeetingMode.StandardEvent;

            if (defaultMeetingMode.HasValue)
            {
                // A saved Online default still needs a provider. Without one, the settings page is
                // opened and creation is abandoned.
                if (defaultMeetingMode.Value == OnlineMeetingMode.Online && !TryEnsureOnlineMeetingProvider(owner, folder))
                    return false;

                onlineMeetingMode = defaultMeetingMode.Value;
            }
            else
            {
                using FormOptionSelect formMeeting = FormOptionSelect.Create(Resources.UI.Forms.FormMeetingTypeTitle, Resources.UI.Forms.FormMeetingTypeCaption,
                    Resources.UI.Forms.FormMeetingTypeOptionTitle1, Resources.UI.Forms.FormMeetingTypeOptionDescription1,
                    MultiResImageResources.Month, Resources.UI.Forms.FormMeetingTypeOptionTitle2,
                    Resources.UI.Forms.FormMeetingTypeOptionDescription2,
                    MultiResImageResources.OnlineMeeting, true, true);

                if (formMeeting.ShowDialogInForeground(owner) == DialogResult.OK)
                {
                    // Option 0 means a standard event, and any other selection means an online
                    // meeting.
                    onlineMeetingMode = formMeeting.SelectedOption == 0 ? OnlineMeetingMode.StandardEvent : OnlineMeetingMode.Online;
                    if (formMeeting.AlwaysUse)
                    {
                        // The choice is saved before the provider check. A saved Online default
                        // therefore persists even if this call then returns false for lack of a
                        // provider.
                        Program.Settings.DefaultMeetingType = (int)onlineMeetingMode;
                    }
                    if (onlineMeetingMode == OnlineMeetingMode.Online && !TryEnsureOnlineMeetingProvider(owner, folder))
                        return false;
                }
                else
                {
                    // Closing or cancelling the dialog aborts event creation.
                    return false;
                }
            }

            return true;
        }

        private static bool TryEnsureOnlineMeetingProvider(IWin32Window owner, Folder folder)
        {
            // Succeeds as soon as the folder has at least one online meeting provider.
            if (RenriVel.Abstractions.UI.Schedule.CommonOperations.GetOnlineMeetingProvidersForFolder(Program.OnlineMeetingManager, folder).Any())
                return true;

            // Open the options dialog at the online meeting providers section.
            UIUtils.OpenOnlineMeetingProvidersSettings(owner, true);
            // Returning false makes every caller abandon creating the form, so the user must start
            // the event again after adding a provider.
            return false;
        }

        /// <summary>
        /// Unlike the date overloads, this one does no read-only check and no meeting-type prompt.
        /// SchedulingChanged is raised only when the form ended up with at least one attendee.
        /// </summary>
        public static formEvent ShowEventForm(Folder folder, IEnumerable<IContact> attendees)
        {
            formEvent cdpEvent = new formEvent(folder, attendees);
            cdpEvent.Show();

            if (cdpEvent.attendees.Any())
                cdpEvent.SchedulingChanged = true;

            return cdpEvent;
        }
    }
}
