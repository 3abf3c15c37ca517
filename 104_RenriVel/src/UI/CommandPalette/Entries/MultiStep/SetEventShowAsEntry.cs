/*
 * Lets the user set how the selected calendar events show their time, such as busy, free,
 * tentative or out of office. When a session is created, the selected events are reduced to their
 * distinct scheduling accounts. Exactly one account with a non-empty support list limits the
 * options to that list; any other case offers all four values. The options always appear in a
 * fixed order. Choosing one returns a command that applies that transparency to the selection.
 */
namespace RenriVel.UI.CommandPalette.Entries.MultiStep;

using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Accounts;
using static RenriVel.MultiResImageResources;
using RenriVel.Schedule;
using RenriVel.Storage.Application.Event;
using RenriVel.UI.CommandPalette.Commands;

internal sealed class SetEventShowAsEntry : CommandPaletteMultiStepEntry
{
    /// <summary>
    /// The full set used as the fallback whenever the supported values cannot be narrowed to one
    /// account.
    /// </summary>
    private static readonly ScheduleTransparency[] allTransparency =
    [
        ScheduleTransparency.Opaque,
        ScheduleTransparency.Transparent,
        ScheduleTransparency.Tentative,
        ScheduleTransparency.OutOfOffice
    ];

    public SetEventShowAsEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(shortcutResolver,
               308,
               "set_event_show_as",
               "Command_SetEventShowAs_Title",
               "Command_SetEventShowAs_Description",
               "Command_SetEventShowAs_Keywords",
               CommandPaletteEntryAvailability.CanModifySelectedCalendarItems,
               RenriVel.UI.MultiResImageResources.FolderUnread)
    {
    }

    protected override ICommandPaletteWorkflowSession CreateSession(CommandPaletteContext context)
    {
        // Without a calendar view an empty list is used, which gives zero accounts and so all four
        // options.
        return new SetEventShowAsWorkflow(ResolveSupportedTransparency(context.CalendarView?.SelectedItems ?? Array.Empty<EventItem>()));
    }

    private static IReadOnlyCollection<ScheduleTransparency> ResolveSupportedTransparency(IReadOnlyList<EventItem> items)
    {
        // Items whose account is not an ISchedulingAccount map to null; Distinct merges them and
        // OfType drops the null. For example, two events from account A and one from account B
        // give two accounts.
        var accounts = items
                      .Select(item => item.Folder.Account as ISchedulingAccount)
                      .Distinct()
                      .OfType<ISchedulingAccount>()
                      .ToList();

        // Zero accounts, or two or more as in that example, fall back to the full set, since no
        // single support list applies.
        if (accounts.Count != 1)
        {
            return allTransparency;
        }

        var supported = accounts[0].SupportedTransparency?.ToList();
        // A null or empty support list also falls back to all four values.
        return supported != null && supported.Count > 0 ? supported : allTransparency;
    }

    private sealed class SetEventShowAsWorkflow(IReadOnlyCollection<ScheduleTransparency> supportedTransparency) : ICommandPaletteWorkflowSession
    {
        /// <summary>
        /// Checks run in a fixed order, so options appear as Busy, Free, Tentative, Out of office
        /// whatever order the account lists. Values outside these four produce no option.
        /// </summary>
        public CommandPaletteStep CreateInitialStep()
        {
            var options = new List<CommandPaletteStepOption>();

            if (supportedTransparency.Contains(ScheduleTransparency.Opaque))
            {
                options.Add(CreateShowAsOption(ScheduleTransparency.Opaque, "Step_EventShowAs_Busy_Title"));
            }

            if (supportedTransparency.Contains(ScheduleTransparency.Transparent))
            {
                options.Add(CreateShowAsOption(ScheduleTransparency.Transparent, "Step_EventShowAs_Free_Title"));
            }

            if (supportedTransparency.Contains(ScheduleTransparency.Tentative))
            {
                options.Add(CreateShowAsOption(ScheduleTransparency.Tentative, "Step_EventShowAs_Tentative_Title"));
            }

            if (supportedTransparency.Contains(ScheduleTransparency.OutOfOffice))
            {
                options.Add(CreateShowAsOption(ScheduleTransparency.OutOfOffice, "Step_EventShowAs_OutOfOffice_Title"));
            }

            return new CommandPaletteStep(CommandPaletteResources.GetString("Step_EventShowAs_Placeholder"), options.ToArray());
        }

        private static CommandPaletteStepOption CreateShowAsOption(ScheduleTransparency transparency, string titleResourceKey)
        {
            var title = CommandPaletteResources.GetString(titleResourceKey);

            // The description inserts the localized title into a format string, and the title also
            // serves as search text.
            return new CommandPaletteStepOption(title,
                                               string.Format(CommandPaletteResources.GetString("Step_EventShowAs_DescriptionFormat"), title),
                                               title,
                                               RenriVel.UI.MultiResImageResources.FolderUnread,
                                               () => new CommandPaletteTransition.ExecuteCommand(CalendarViewUiCommands.SetShowAs(transparency)));
        }
    }
}
