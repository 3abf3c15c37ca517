using System.Collections.Generic;
using System.Linq;
using RenriVel.Common.UI.Profiles;
using RenriVel.Filters.UserRules;
using RenriVel.Storage.Rule;
using RenriVel.Storage.Application.Mail;
using MailFlags = RenriVel.Storage.MailFlags;

namespace RenriVel.UI.CommandPalette.Commands
{
    /// <summary>
    /// The tests that decide whether a palette entry is offered in a context: which view is active,
    /// what is selected there and whether the stored items an entry lists (templates, quick texts,
    /// rules, quick actions, profiles) exist.
    /// </summary>
    internal static class CommandPaletteEntryAvailability
    {
        public static bool HasMainForm(CommandPaletteContext context) => context?.MainForm != null;

        public static bool HasMailView(CommandPaletteContext context) => context?.MailView != null;

        public static bool HasCalendarView(CommandPaletteContext context) => context?.CalendarView != null;

        public static bool HasContactView(CommandPaletteContext context) => context?.ContactView != null;

        /// <summary>The calendar, task and contact views each have views to switch between.</summary>
        public static bool HasChangeableView(CommandPaletteContext context)
            => context?.CalendarView != null || context?.TaskView != null || context?.ContactView != null;

        public static bool HasSelectedMail(CommandPaletteContext context)
            => context?.MailView?.GetActionableItems().Any() ?? false;

        public static bool HasSelectedMailWithAttachments(CommandPaletteContext context)
            => context?.MailView?.GetActionableItems().Any(static mail => mail.HasAttachments) ?? false;

        /// <summary>Every selected message is one sent from here.</summary>
        public static bool IsOutgoingMail(CommandPaletteContext context)
        {
            var mails = context?.MailView?.GetActionableItems().ToList();
            return mails is { Count: > 0 } && mails.All(static mail => (mail.Flags & MailFlags.Sent) != 0);
        }

        public static bool HasSelectedCalendarItem(CommandPaletteContext context)
            => context?.CalendarView?.SelectedItems.Count > 0;

        public static bool HasSingleSelectedCalendarItem(CommandPaletteContext context)
            => context?.CalendarView?.SelectedItems.Count == 1;

        /// <summary>Events are selected and none of them is in a read-only folder.</summary>
        public static bool CanModifySelectedCalendarItems(CommandPaletteContext context)
            => HasSelectedCalendarItem(context) && context.CalendarView.SelectedItems.All(static item => item.Folder?.IsReadOnly != true);

        /// <summary>A single event of a writable folder is selected, to answer as an attendee.</summary>
        public static bool CanSetSelectedEventAttendeeStatus(CommandPaletteContext context)
            => HasSingleSelectedCalendarItem(context) && CanModifySelectedCalendarItems(context);

        public static bool CanModifySelectedTasks(CommandPaletteContext context)
            => context?.TaskView?.Tasks.FocusedTask != null && context.TaskView.Folder?.IsReadOnly != true;

        public static bool CanSetSelectedTaskReminder(CommandPaletteContext context) => CanModifySelectedTasks(context);

        public static bool HasFocusedContact(CommandPaletteContext context) => context?.ContactView?.FocusedContact != null;

        public static bool HasCategorizableSelection(CommandPaletteContext context)
            => CommandPaletteCategorySelection.Resolve(context) != null;

        public static bool HasTemplates(CommandPaletteContext context) => HasMainForm(context) && Program.Templates.Count > 0;

        public static bool HasQuickTexts(CommandPaletteContext context)
            => HasSelectedMail(context) && Program.Snippets.SortedQuickTexts.Any();

        public static bool HasExecutableRules(CommandPaletteContext context)
            => HasMailView(context) && Program.MailFilterManager.UserRules.GetRules().Any(static rule => rule.Type != RuleType.Offline);

        public static bool HasQuickActions(CommandPaletteContext context)
            => HasMainForm(context) && Program.QuickActionsManager.GetQuickActions().Any();

        public static bool HasMultipleProfiles(CommandPaletteContext context)
            => HasMainForm(context) && ProfileManager.Instance.Profiles.Count() > 1;
    }
}
