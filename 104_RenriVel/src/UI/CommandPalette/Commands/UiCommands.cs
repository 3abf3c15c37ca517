using RenriVel.QuickActions;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Snippet;

namespace RenriVel.UI.CommandPalette.Commands
{
    /// <summary>
    /// The palette's application commands: the windows of the Tools menu and new items, as the menu
    /// and toolbar open them.
    /// </summary>
    internal static class CommandPaletteUiCommands
    {
        public static CommandPaletteUiCommand OpenSettings() => new(mainForm => mainForm.OpenPreferences());

        public static CommandPaletteUiCommand OpenAccounts() => new(mainForm => mainForm.OpenAccounts());

        public static CommandPaletteUiCommand OpenContacts() => new(mainForm => mainForm.OpenContacts());

        public static CommandPaletteUiCommand OpenQuickActions() => new(mainForm => mainForm.OpenQuickActions());

        public static CommandPaletteUiCommand OpenReminders() => new(mainForm => mainForm.OpenReminders());

        public static CommandPaletteUiCommand CreateNewMail() => new(mainForm => mainForm.NewMail());

        public static CommandPaletteUiCommand CreateNewCalendarEvent() => new(mainForm => mainForm.NewEvent());

        public static CommandPaletteUiCommand CreateNewTask() => new(mainForm => mainForm.NewTask());

        public static CommandPaletteUiCommand CreateNewContact() => new(mainForm => mainForm.NewContact());

        public static CommandPaletteUiCommand CreateNewDistributionList() => new(mainForm => mainForm.NewDistributionList());

        public static CommandPaletteUiCommand CreateNewNote() => new(mainForm => mainForm.NewNote());

        public static CommandPaletteUiCommand CreateNewOnlineMeeting() => new(mainForm => mainForm.NewEvent(false, RenriVel.UI.Forms.formEvent.OnlineMeetingMode.Online));

        public static CommandPaletteUiCommand CreateNewChatMessage() => new(mainForm => UIUtils.ShowNewChatMessage(mainForm));

        public static CommandPaletteUiCommand CreateNewChatChannel() => new(mainForm => UIUtils.ShowNewChannel(mainForm, null, null, false));

        public static CommandPaletteUiCommand OpenRules() => new(mainForm => RenriVel.UI.Forms.formRuleManager.ShowRules(null, false));

        /// <summary>A new rule, local (null account) or on the account's server, in the rule editor.</summary>
        public static CommandPaletteUiCommand CreateCustomRule(RenriVel.Accounts.Rules.IServerRulesAccount? account) => new(mainForm =>
        {
            using var form = new RenriVel.UI.Forms.FormEditRule(rule: null, account: account);
            form.ShowDialog(mainForm);
        });

        /// <summary>A new rule from a template of the rule library, in the rule editor.</summary>
        public static CommandPaletteUiCommand CreateRuleFromLibrary() => new(mainForm =>
        {
            using var form = new RenriVel.UI.Forms.FormRuleLibrary();
            form.ShowDialog(mainForm);
        });

        /// <summary>A new rule described in words, turned into a rule by the AI service, in the rule editor.</summary>
        public static CommandPaletteUiCommand CreateRuleFromNaturalLanguagePrompt() => new(mainForm =>
        {
            using var form = new RenriVel.UI.Forms.FormAIRuleNaturalLanguage();
            if (form.ShowDialog(mainForm) == System.Windows.Forms.DialogResult.OK && !string.IsNullOrWhiteSpace(form.Result?.UiRuleXml))
            {
                using var editForm = new RenriVel.UI.Forms.FormEditRule(RenriVel.Filters.UserRules.UIRule.Deserialize(form.Result.UiRuleXml), null);
                editForm.ShowDialog(mainForm);
            }
        });

        /// <summary>Starts the program on the profile (the profile in use only comes to the front).</summary>
        public static CommandPaletteUiCommand LaunchProfile(RenriVel.Common.UI.Profiles.StartupProfile profile) => new(mainForm => ProfileManager.LaunchProfile(mainForm, profile, string.Empty));
    }

    /// <summary>
    /// The palette's commands on the selected messages of the mail view, handed to the view as its
    /// menu commands are (the view reads the selection when the command runs).
    /// </summary>
    internal static class MailViewUiCommands
    {
        private static CommandPaletteUiCommand ViewCommand(FormMainCommand command, object value = null)
            => new(mainForm => mainForm.PerformViewCommand(command, value));

        /// <summary>A new message made from the template.</summary>
        public static CommandPaletteUiCommand CreateNewMail(RenriVel.Storage.Application.Template.Template template) => new(mainForm => UIUtils.ShowNewMessage(template));

        public static CommandPaletteUiCommand Cut() => ViewCommand(FormMainCommand.Cut);

        public static CommandPaletteUiCommand Copy() => ViewCommand(FormMainCommand.Copy);

        public static CommandPaletteUiCommand PasteFromClipboard() => ViewCommand(FormMainCommand.Paste);

        public static CommandPaletteUiCommand SelectAll() => ViewCommand(FormMainCommand.SelectAll);

        /// <summary>The view deletes as from its menu: permanently with Shift held, to the trash otherwise.</summary>
        public static CommandPaletteUiCommand Delete(bool permanently, bool toTrashOnly, bool fusePressed) => ViewCommand(FormMainCommand.Delete);

        public static CommandPaletteUiCommand Print(bool showDialog, bool fromContextMenu) => ViewCommand(FormMainCommand.Print);

        public static CommandPaletteUiCommand Archive(bool fromContextMenu) => ViewCommand(FormMainCommand.MoveToArchive);

        public static CommandPaletteUiCommand MoveToFolder(Folder folder) => ViewCommand(FormMainCommand.MoveToFolder, folder);

        public static CommandPaletteUiCommand CopyToFolder(Folder folder) => ViewCommand(FormMainCommand.CopyToFolder, folder);

        public static CommandPaletteUiCommand CreateEventFromMessage() => ViewCommand(FormMainCommand.CreateEventFromMessage);

        public static CommandPaletteUiCommand CreateTaskFromMessage() => ViewCommand(FormMainCommand.CreateTaskFromMessage);

        public static CommandPaletteUiCommand SaveAs(bool fromContextMenu) => ViewCommand(FormMainCommand.SaveAs);

        public static CommandPaletteUiCommand SaveAttachments(bool fromContextMenu) => ViewCommand(FormMainCommand.SaveAttachments);

        public static CommandPaletteUiCommand Download() => ViewCommand(FormMainCommand.DownloadSelected);

        public static CommandPaletteUiCommand OpenMessageDetailSearchDialog() => ViewCommand(FormMainCommand.SearchDialog);

        public static CommandPaletteUiCommand ShowColumnsConfig() => ViewCommand(FormMainCommand.ShowColumnsConfigForm);

        public static CommandPaletteUiCommand EditNote() => ViewCommand(FormMainCommand.Edit);

        public static CommandPaletteUiCommand WatchForReply() => ViewCommand(FormMainCommand.WatchForReply);

        public static CommandPaletteUiCommand StopWatchingForReply() => ViewCommand(FormMainCommand.StopWatching);

        /// <summary>Snoozes the selection until the given time; null unsnoozes it.</summary>
        public static CommandPaletteUiCommand Snooze(System.DateTime? until) => ViewCommand(FormMainCommand.Snooze, until);

        public static CommandPaletteUiCommand RunQuickAction(IQuickAction quickAction) => ViewCommand(FormMainCommand.QuickAction, quickAction);

        /// <summary>Applies the rule to the mail folder selected in the view, in the apply-rule window.</summary>
        public static CommandPaletteUiCommand ExecuteRule(RenriVel.Accounts.Rules.IRule rule) => new(mainForm =>
        {
            var folder = mainForm.GetCurrentlySelectedFolderOfType(FolderType.Mail);
            using var form = new RenriVel.UI.Forms.formApplyRule(folder != null ? new[] { folder } : null, rule, folder?.Account, null);
            form.ShowDialog(mainForm);
        });

        public static CommandPaletteUiCommand ReplyWithPrompt(bool replyAll, bool fromContextMenu)
            => ViewCommand(replyAll ? FormMainCommand.ReplyAllWithPrompt : FormMainCommand.ReplyWithPrompt);

        public static CommandPaletteUiCommand ReplyWithQuickText(Snippet quickText, bool replyAll, bool fromContextMenu)
            => ViewCommand(replyAll ? FormMainCommand.ReplyAllWithQuickText : FormMainCommand.ReplyWithQuickText, quickText);
    }

    /// <summary>The palette's commands on the calendar view.</summary>
    internal static class CalendarViewUiCommands
    {
        public static CommandPaletteUiCommand SetView(string view) => new(mainForm => mainForm.PerformViewCommand(FormMainCommand.SetView, view));

        public static CommandPaletteUiCommand GoToToday() => new(mainForm => mainForm.PerformViewCommand(FormMainCommand.Today));

        /// <summary>A new event (all-day or not, online meeting or not) on the view's new-event date.</summary>
        public static CommandPaletteUiCommand CreateEvent(bool allDay, RenriVel.UI.Forms.formEvent.OnlineMeetingMode onlineMeetingMode)
            => new(mainForm => mainForm.NewEvent(allDay, onlineMeetingMode));

        /// <summary>
        /// Changes each selected event in one update, as the calendar's context menu does.
        /// </summary>
        private static CommandPaletteUiCommand ModifySelectedEvents(System.Action<RenriVel.Storage.Application.Event.EventItem> modify) => new(mainForm =>
        {
            var selected = (mainForm.ActiveViewControl as RenriVel.UI.Controls.MainViewControls.ControlMainViewEvent)?.CreateCalendarViewCommandContext().SelectedItems;
            foreach (var item in selected ?? [])
            {
                item.BeginUpdate();
                try
                {
                    modify(item);
                }
                finally
                {
                    item.EndUpdate();
                }
            }
        });

        public static CommandPaletteUiCommand SetShowAs(RenriVel.Schedule.ScheduleTransparency transparency) => ModifySelectedEvents(item => item.Transparency = transparency);

        public static CommandPaletteUiCommand SetReminder(System.TimeSpan reminderAdvance) => ModifySelectedEvents(item => item.ReminderAdvance = reminderAdvance);

        /// <summary>Replies to the selected invitations with the status, as the calendar's context menu does.</summary>
        public static CommandPaletteUiCommand SetAttendeeStatus(RenriVel.Schedule.Attendee.StandardAttendeePartStatus status) => new(mainForm =>
            RenriVel.UI.Schedule.CommonOperations.AttendeeSetState(
                (mainForm.ActiveViewControl as RenriVel.UI.Controls.MainViewControls.ControlMainViewEvent)?.CreateCalendarViewCommandContext().SelectedItems ?? [], status));

        /// <summary>Opens the selected event for editing.</summary>
        public static CommandPaletteUiCommand EditSelectedEvent() => new(mainForm => mainForm.PerformViewCommand(FormMainCommand.Open));

        /// <summary>Shows the properties of the first selected event.</summary>
        public static CommandPaletteUiCommand ShowSelectedEventProperties() => new(mainForm =>
        {
            var selected = (mainForm.ActiveViewControl as RenriVel.UI.Controls.MainViewControls.ControlMainViewEvent)?.CreateCalendarViewCommandContext().SelectedItems;
            if (selected is { Count: > 0 })
            {
                using var form = new RenriVel.UI.Forms.FormItemProperties(selected[0]);
                form.ShowDialog(mainForm);
            }
        });
    }

    /// <summary>Tags or untags the items selected in the active view.</summary>
    internal static class CategorizeSelectionUiCommands
    {
        public static CommandPaletteUiCommand Tag(RenriVel.Categories.CategoryItem[] categories)
            => new(mainForm => mainForm.CategorizeSelection(categories, true));

        public static CommandPaletteUiCommand Untag(RenriVel.Categories.CategoryItem[] categories)
            => new(mainForm => mainForm.CategorizeSelection(categories, false));
    }

    /// <summary>Replies to the selected message with a reply the AI writes, in the style chosen.</summary>
    internal sealed class ReplyWithAiSelectedMailUiCommand : CommandPaletteUiCommand
    {
        public ReplyWithAiSelectedMailUiCommand(bool fromContextMenu, bool replyAll, RenriVel.Protocols.AI.ReplyWithAI? replyStyle)
            : base(mainForm => mainForm.PerformViewCommand(replyAll ? FormMainCommand.ReplyAllWithAI : FormMainCommand.ReplyWithAI, replyStyle))
        {
        }
    }

    /// <summary>Moves the selected messages to the junk folder, as the menu's Move to Junk does.</summary>
    internal sealed class MoveSelectedMailToJunkCommand : CommandPaletteUiCommand
    {
        public MoveSelectedMailToJunkCommand()
            : base(mainForm => mainForm.PerformViewCommand(FormMainCommand.MoveToJunk))
        {
        }
    }

    /// <summary>Moves the selected messages back to the inbox, as the menu's Move to Inbox does.</summary>
    internal sealed class MoveSelectedMailToInboxCommand : CommandPaletteUiCommand
    {
        public MoveSelectedMailToInboxCommand()
            : base(mainForm => mainForm.PerformViewCommand(FormMainCommand.MoveToInbox))
        {
        }
    }

    /// <summary>The palette's commands on the task view; they act on the tasks selected there.</summary>
    internal static class TaskViewUiCommands
    {
        private static CommandPaletteUiCommand OnTasks(System.Action<RenriVel.UI.Controls.Tasks.controlTasks> action) => new(mainForm =>
        {
            if (mainForm.ActiveViewControl is RenriVel.UI.Controls.MainViewControls.ControlMainViewTask taskView)
                action(taskView.CreateTaskViewCommandContext().Tasks);
        });

        public static CommandPaletteUiCommand SetView(string view) => new(mainForm => mainForm.PerformViewCommand(FormMainCommand.SetView, view));

        public static CommandPaletteUiCommand SetStatus(RenriVel.Schedule.ScheduleStatus status) => OnTasks(tasks => tasks.SetStatus(status));

        public static CommandPaletteUiCommand SetDueDate(System.DateTime dueDate) => OnTasks(tasks => tasks.SetDueDate(dueDate));

        public static CommandPaletteUiCommand SetCustomDueDate(System.DateTime dueDate) => OnTasks(tasks => tasks.SetCustomDueDate(dueDate));

        public static CommandPaletteUiCommand SetReminder(System.TimeSpan reminderAdvance) => OnTasks(tasks => tasks.SetReminder(reminderAdvance));
    }

    /// <summary>The palette's commands on the contact view.</summary>
    internal static class ContactViewUiCommands
    {
        public static CommandPaletteUiCommand SetView(string view) => new(mainForm => mainForm.PerformViewCommand(FormMainCommand.SetView, view));

        public static CommandPaletteUiCommand CreateContact() => new(mainForm => mainForm.NewContact());

        public static CommandPaletteUiCommand CreateDistributionList() => new(mainForm => mainForm.NewDistributionList());

        /// <summary>Shows the communication history of the focused contact.</summary>
        public static CommandPaletteUiCommand ShowCommunicationHistory() => new(mainForm =>
        {
            var contact = (mainForm.ActiveViewControl as RenriVel.UI.Controls.MainViewControls.ControlMainViewContact)?.CreateContactViewCommandContext().FocusedContact;
            if (contact != null)
                RenriVel.UI.Contacts.CommonOperations.ShowCommunicationHistory(contact);
        });
    }
}
