/*
 * Offers a palette command that sets the reminder on the selected calendar items, gated by
 * CanModifySelectedCalendarItems. Its step lists a no-reminder choice, then a zero-minute choice,
 * then every pair from UIUtils.EnumReminderOptions(true), in that order. Each option passes its
 * TimeSpan unchanged to CalendarViewUiCommands.SetReminder, with a span of -1 tick standing for no
 * reminder.
 */
using RenriVel.Resources.UI;
using RenriVel.UI.CommandPalette.Commands;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace RenriVel.UI.CommandPalette.Entries.MultiStep
{
    internal sealed class SetEventReminderEntry : CommandPaletteMultiStepEntry
    {
        public SetEventReminderEntry(ICommandPaletteShortcutResolver shortcutResolver)
            : base(
                shortcutResolver,
                307,
                "set_event_reminder",
                "Command_SetEventReminder_Title",
                "Command_SetEventReminder_Description",
                "Command_SetEventReminder_Keywords",
                CommandPaletteEntryAvailability.CanModifySelectedCalendarItems,
                RenriVel.UI.MultiResImageResources.Reminder)
        {
        }

        protected override ICommandPaletteWorkflowSession CreateSession(CommandPaletteContext context)
        {
            return new SetEventReminderWorkflow();
        }

        private sealed class SetEventReminderWorkflow : ICommandPaletteWorkflowSession
        {
            public CommandPaletteStep CreateInitialStep()
            {
                // The -1 tick span is the only value CreateReminderOption treats as none, so the
                // no-reminder choice must keep exactly that span. TimeSpan.Zero is a separate,
                // regular option.
                List<CommandPaletteStepOption> options = new List<CommandPaletteStepOption>
                {
                    CreateReminderOption(Controls_base.NoReminder, new TimeSpan(-1)),
                    CreateReminderOption(Controls_base.Minutes0, TimeSpan.Zero)
                };

                // Each tuple supplies both the displayed title and the advance passed to the
                // command. These options are appended after the two fixed ones.
                foreach ((string title, TimeSpan reminderAdvance) in UIUtils.EnumReminderOptions(true))
                {
                    options.Add(CreateReminderOption(title, reminderAdvance));
                }

                return new CommandPaletteStep(
                    CommandPaletteResources.GetString("Step_EventReminder_Placeholder"),
                    options.ToArray());
            }

            /// <summary>
            /// The title doubles as the keywords, and every option uses the same Reminder icon. For
            /// -1 ticks the description is the fixed none text. Otherwise the title is inserted
            /// into Step_EventReminder_DescriptionFormat using the current culture.
            /// </summary>
            private static CommandPaletteStepOption CreateReminderOption(string title, TimeSpan reminderAdvance)
            {
                return new CommandPaletteStepOption(
                    title,
                    reminderAdvance.Ticks == -1
                        ? CommandPaletteResources.GetString("Step_EventReminder_None_Description")
                        : string.Format(
                            CultureInfo.CurrentCulture,
                            CommandPaletteResources.GetString("Step_EventReminder_DescriptionFormat"),
                            title),
                    title,
                    RenriVel.UI.MultiResImageResources.Reminder,
                    () => new CommandPaletteTransition.ExecuteCommand(CalendarViewUiCommands.SetReminder(reminderAdvance)));
            }
        }
    }
}
