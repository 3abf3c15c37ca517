/*
 * Offers a palette command that sets the attendee status on the selected event, gated by
 * CanSetSelectedEventAttendeeStatus. The step has three fixed options, accepted, tentative and
 * declined, with no preselection. Each option runs CalendarViewUiCommands.SetAttendeeStatus with
 * its StandardAttendeePartStatus value.
 */
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;
using RenriVel.Resources.UI.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.UI.CommandPalette.Commands;
using System.Globalization;

namespace RenriVel.UI.CommandPalette.Entries.MultiStep
{
    internal sealed class SetEventStatusEntry : CommandPaletteMultiStepEntry
    {
        public SetEventStatusEntry(ICommandPaletteShortcutResolver shortcutResolver)
            : base(
                shortcutResolver,
                306,
                "set_event_status",
                "Command_SetEventStatus_Title",
                "Command_SetEventStatus_Description",
                "Command_SetEventStatus_Keywords",
                CommandPaletteEntryAvailability.CanSetSelectedEventAttendeeStatus,
                RenriVel.MultiResImageResources.Tick)
        {
        }

        protected override ICommandPaletteWorkflowSession CreateSession(CommandPaletteContext context)
        {
            return new SetEventStatusWorkflow();
        }

        private sealed class SetEventStatusWorkflow : ICommandPaletteWorkflowSession
        {
            public CommandPaletteStep CreateInitialStep()
            {
                // Declined takes its cross icon from the common image resources, while the other
                // two come from the application's own image set.
                return new CommandPaletteStep(
                    CommandPaletteResources.GetString("Step_EventStatus_Placeholder"),
                    new[]
                    {
                        CreateStatusOption(StandardAttendeePartStatus.Accepted, Imip_base.Accepted, RenriVel.MultiResImageResources.Tick),
                        CreateStatusOption(StandardAttendeePartStatus.Tentative, Imip_base.Tentative, RenriVel.MultiResImageResources.Tentative),
                        CreateStatusOption(StandardAttendeePartStatus.Declined, Imip_base.Declined, RenriVel.Common.UI.ImageResources.Cross)
                    });
            }

            /// <summary>
            /// The title comes from the Imip_base status string and is reused as the keywords. It
            /// is also inserted into Step_EventStatus_DescriptionFormat, using the current culture,
            /// to form the description. The status is captured, so the command is only created when
            /// the transition delegate is invoked.
            /// </summary>
            private static CommandPaletteStepOption CreateStatusOption(
                StandardAttendeePartStatus status,
                string title,
                ImageList imageList)
            {
                return new CommandPaletteStepOption(
                    title,
                    string.Format(
                        CultureInfo.CurrentCulture,
                        CommandPaletteResources.GetString("Step_EventStatus_DescriptionFormat"),
                        title),
                    title,
                    imageList,
                    () => new CommandPaletteTransition.ExecuteCommand(CalendarViewUiCommands.SetAttendeeStatus(status)));
            }
        }
    }
}
