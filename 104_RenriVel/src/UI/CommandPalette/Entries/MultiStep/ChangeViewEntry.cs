/*
 * Offers a palette command that switches the layout of whichever calendar, task or contact view is
 * active, as a single list of choices. CreateSession inspects the context and picks the option set
 * for the first supported view it finds. It hands that set, with the view's current view name, to
 * a ChangeViewWorkflow. The workflow lists every option and preselects the one whose view name
 * equals the current one. Each option holds a deferred factory that builds the matching SetView
 * command only when its transition delegate is invoked.
 */
using RenriVel.UI.CommandPalette.Commands;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.UI.CommandPalette.Entries.MultiStep
{
    internal sealed class ChangeViewEntry : CommandPaletteMultiStepEntry
    {
        public ChangeViewEntry(ICommandPaletteShortcutResolver shortcutResolver)
            : base(
                shortcutResolver,
                702,
                "change_view",
                "Command_ChangeView_Title",
                "Command_ChangeView_Description",
                "Command_ChangeView_Keywords",
                CommandPaletteEntryAvailability.HasChangeableView,
                RenriVel.MultiResImageResources.Layout)
        {
        }

        /// <summary>
        /// Checks the views in a fixed order: calendar, then task, then contact. A context exposing
        /// more than one of them therefore gets the calendar options.
        /// </summary>
        protected override ICommandPaletteWorkflowSession CreateSession(CommandPaletteContext context)
        {
            if (context is not null)
            {
                if (context.CalendarView is { } calendarView)
                {
                    return new ChangeViewWorkflow(calendarView.CurrentView, CreateCalendarViewOptions());
                }

                if (context.TaskView is { } taskView)
                {
                    return new ChangeViewWorkflow(taskView.CurrentView, CreateTaskViewOptions());
                }

                if (context.ContactView is { } contactView)
                {
                    return new ChangeViewWorkflow(contactView.CurrentView, CreateContactViewOptions());
                }
            }

            // Reached on a null context or on one with none of the three views. Throwing here
            // means a caller never receives a workflow without an option list.
            throw new InvalidOperationException("Change view command requires a supported active view.");
        }

        /// <summary>
        /// The second argument of each option is the view name that is compared with CurrentView
        /// and passed to SetView. The first argument only selects the resource keys, so the two can
        /// differ: "Agenda" reads its text from Step_ChangeView_Agenda_* but sets "Detail View".
        /// </summary>
        private static ViewOption[] CreateCalendarViewOptions()
        {
            return
            [
                CreateViewOption("Day", "Day View", RenriVel.MultiResImageResources.Day, CalendarViewUiCommands.SetView),
                CreateViewOption("WorkWeek", "Work Week View", RenriVel.MultiResImageResources.WorkWeek, CalendarViewUiCommands.SetView),
                CreateViewOption("Week", "Week View", RenriVel.MultiResImageResources.Week, CalendarViewUiCommands.SetView),
                CreateViewOption("UpcomingDays", "Upcoming Days View", RenriVel.MultiResImageResources.UpcomingEvent, CalendarViewUiCommands.SetView),
                CreateViewOption("Month", "Month View", RenriVel.MultiResImageResources.Month, CalendarViewUiCommands.SetView),
                CreateViewOption("Agenda", "Detail View", RenriVel.MultiResImageResources.Agenda, CalendarViewUiCommands.SetView)
            ];
        }

        private static ViewOption[] CreateTaskViewOptions()
        {
            return
            [
                CreateViewOption("Detail", "Detail List", RenriVel.MultiResImageResources.Details, TaskViewUiCommands.SetView),
                CreateViewOption("List", "List", RenriVel.MultiResImageResources.List, TaskViewUiCommands.SetView)
            ];
        }

        private static ViewOption[] CreateContactViewOptions()
        {
            return
            [
                CreateViewOption("People", "People", RenriVel.MultiResImageResources.UserOutline, ContactViewUiCommands.SetView),
                CreateViewOption("BusinessCards", "BusinessCards", RenriVel.MultiResImageResources.BusinessCard, ContactViewUiCommands.SetView),
                CreateViewOption("PhoneList", "Phone List", RenriVel.MultiResImageResources.PhoneOutline, ContactViewUiCommands.SetView),
                CreateViewOption("ByCompany", "By Company", RenriVel.MultiResImageResources.Company, ContactViewUiCommands.SetView),
                CreateViewOption("ByLocation", "By Location", RenriVel.UI.MultiResImageResources.Location, ContactViewUiCommands.SetView),
                CreateViewOption("CustomView", "Custom", RenriVel.MultiResImageResources.CustomView, ContactViewUiCommands.SetView)
            ];
        }

        /// <summary>
        /// Builds the three resource keys from resourceName, so "Month" gives
        /// Step_ChangeView_Month_Title, _Description and _Keywords. The lambda captures view and
        /// createCommand, so no command exists until the transition delegate runs, and each run
        /// creates a fresh one.
        /// </summary>
        private static ViewOption CreateViewOption(
            string resourceName,
            string view,
            RenriVel.Common.UI.ImageList.ImageList imageList,
            Func<string, IApplicationCommand> createCommand)
        {
            return new ViewOption(
                view,
                new CommandPaletteStepOption(
                    CommandPaletteResources.GetString("Step_ChangeView_" + resourceName + "_Title"),
                    CommandPaletteResources.GetString("Step_ChangeView_" + resourceName + "_Description"),
                    CommandPaletteResources.GetString("Step_ChangeView_" + resourceName + "_Keywords"),
                    imageList,
                    () => new CommandPaletteTransition.ExecuteCommand(createCommand(view))));
        }

        /// <summary>
        /// Holds one view name and its option array for a single palette session. Both are fixed at
        /// construction, so a view change made after the session opens does not move the
        /// preselection.
        /// </summary>
        private sealed class ChangeViewWorkflow : ICommandPaletteWorkflowSession
        {
            private readonly string _currentView;
            private readonly ViewOption[] _viewOptions;

            public ChangeViewWorkflow(string currentView, ViewOption[] viewOptions)
            {
                _currentView = currentView;
                _viewOptions = viewOptions;
            }

            public CommandPaletteStep CreateInitialStep()
            {
                // Takes the first option whose view name equals the current one by ordinal string
                // comparison. If the current view is a name missing from the list, selectedOption
                // stays null and the step opens with nothing selected.
                CommandPaletteStepOption? selectedOption = _viewOptions
                    .Where(viewOption => viewOption.View == _currentView)
                    .Select(viewOption => viewOption.Option)
                    .FirstOrDefault();

                // The listed options keep the order of the array built above, and the selected
                // option is one of those same instances.
                return new CommandPaletteStep(
                    CommandPaletteResources.GetString("Step_ChangeView_Placeholder"),
                    _viewOptions.Select(viewOption => viewOption.Option).ToArray(),
                    selectedOption);
            }
        }

        /// <summary>
        /// Pairs the raw view name, used both for matching and for the command, with its display
        /// option.
        /// </summary>
        private sealed record ViewOption(
            string View,
            CommandPaletteStepOption Option);
    }
}
