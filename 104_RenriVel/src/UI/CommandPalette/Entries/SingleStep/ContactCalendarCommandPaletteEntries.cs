/*
 * Defines calendar and contact command palette entries. Each one is a sealed class whose
 * constructor only forwards the injected shortcut resolver and fixed arguments to
 * CommandPaletteSingleStepEntry. Those arguments are a number, a string id, key strings for the
 * title, description and keywords, and a static lambda that ignores its argument and builds the
 * command through CalendarViewUiCommands or ContactViewUiCommands. They end with an availability
 * predicate, an icon and, for some entries, a shortcut binding looked up on formMain. No class
 * declares fields or members beyond its constructor, and the numbers differ for every entry.
 */
namespace RenriVel.UI.CommandPalette.Entries.SingleStep;

using RenriVel.UI.CommandPalette.Commands;
using RenriVel.UI.Forms;
using static RenriVel.MultiResImageResources;

internal sealed class NewCalendarEventEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// Passes 300 and the id "new_calendar_event". The lambda body runs only when the lambda is
    /// invoked, so CreateEvent(false, StandardEvent) is called at that point, not while this entry
    /// is constructed. The shortcut is found on formMain by the logical name "NewEvent" rather than
    /// by a menu item name.
    /// </summary>
    public NewCalendarEventEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            300,
            "new_calendar_event",
            "Command_NewCalendarEvent_Title",
            "Command_NewCalendarEvent_Description",
            "Command_NewCalendarEvent_Keywords",
            static _ => CalendarViewUiCommands.CreateEvent(false, formEvent.OnlineMeetingMode.StandardEvent),
            CommandPaletteEntryAvailability.HasCalendarView,
            Day,
            CommandPaletteShortcutBinding.FromLogicalName(typeof(formMain), "NewEvent"))
    {
    }
}

internal sealed class NewAllDayCalendarEventEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// Matches the timed-event entry except that the first CreateEvent argument is true and the
    /// shortcut's logical name is "NewEventAllDay"; the two entries differ in just those values and
    /// their ids and keys.
    /// </summary>
    public NewAllDayCalendarEventEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            301,
            "new_all_day_calendar_event",
            "Command_NewAllDayCalendarEvent_Title",
            "Command_NewAllDayCalendarEvent_Description",
            "Command_NewAllDayCalendarEvent_Keywords",
            static _ => CalendarViewUiCommands.CreateEvent(true, formEvent.OnlineMeetingMode.StandardEvent),
            CommandPaletteEntryAvailability.HasCalendarView,
            Day,
            CommandPaletteShortcutBinding.FromLogicalName(typeof(formMain), "NewEventAllDay"))
    {
    }
}

internal sealed class NewOnlineMeetingEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// Reuses CreateEvent with false but OnlineMeetingMode.Online. It passes no shortcut binding,
    /// so the base is called with one argument fewer than the two entries above.
    /// </summary>
    public NewOnlineMeetingEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            302,
            "new_online_meeting",
            "Command_NewOnlineMeeting_Title",
            "Command_NewOnlineMeeting_Description",
            "Command_NewOnlineMeeting_Keywords",
            static _ => CalendarViewUiCommands.CreateEvent(false, formEvent.OnlineMeetingMode.Online),
            CommandPaletteEntryAvailability.HasCalendarView,
            OnlineMeeting)
    {
    }
}

internal sealed class GoToTodayEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// Unlike the event entries, its shortcut binding comes from the formMain menu item
    /// "menuItem_Go_Today" instead of a logical name.
    /// </summary>
    public GoToTodayEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            303,
            "go_to_today",
            "Command_GoToToday_Title",
            "Command_GoToToday_Description",
            "Command_GoToToday_Keywords",
            static _ => CalendarViewUiCommands.GoToToday(),
            CommandPaletteEntryAvailability.HasCalendarView,
            Day,
            CommandPaletteShortcutBinding.FromMenuItem(typeof(formMain), "menuItem_Go_Today"))
    {
    }
}

internal sealed class EditCalendarEventEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// Availability is HasSelectedCalendarItem. The icon is passed by name and the shortcut
    /// argument is left out.
    /// </summary>
    public EditCalendarEventEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            304,
            "edit_calendar_event",
            "Command_EditCalendarEvent_Title",
            "Command_EditCalendarEvent_Description",
            "Command_EditCalendarEvent_Keywords",
            static _ => CalendarViewUiCommands.EditSelectedEvent(),
            CommandPaletteEntryAvailability.HasSelectedCalendarItem,
            icon: Edit)
    {
    }
}

internal sealed class ShowCalendarEventPropertiesEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// Uses HasSingleSelectedCalendarItem rather than the HasSelectedCalendarItem predicate of the
    /// edit entry, so editing and showing properties can be offered under different selection
    /// states.
    /// </summary>
    public ShowCalendarEventPropertiesEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            305,
            "show_calendar_event_properties",
            "Command_ShowCalendarEventProperties_Title",
            "Command_ShowCalendarEventProperties_Description",
            "Command_ShowCalendarEventProperties_Keywords",
            static _ => CalendarViewUiCommands.ShowSelectedEventProperties(),
            CommandPaletteEntryAvailability.HasSingleSelectedCalendarItem,
            Details)
    {
    }
}

internal sealed class NewContactEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// Numbering moves to 400 for the contact entries. Availability depends on HasContactView, and
    /// the shortcut is found on formMain by the logical name "NewContact".
    /// </summary>
    public NewContactEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            400,
            "new_contact",
            "Command_NewContact_Title",
            "Command_NewContact_Description",
            "Command_NewContact_Keywords",
            static _ => ContactViewUiCommands.CreateContact(),
            CommandPaletteEntryAvailability.HasContactView,
            UserOutline,
            CommandPaletteShortcutBinding.FromLogicalName(typeof(formMain), "NewContact"))
    {
    }
}

internal sealed class NewDistributionListEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// Same availability as the new-contact entry; only the command, icon and logical name
    /// "NewDistributionList" change.
    /// </summary>
    public NewDistributionListEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            401,
            "new_distribution_list",
            "Command_NewDistributionList_Title",
            "Command_NewDistributionList_Description",
            "Command_NewDistributionList_Keywords",
            static _ => ContactViewUiCommands.CreateDistributionList(),
            CommandPaletteEntryAvailability.HasContactView,
            DistributionList,
            CommandPaletteShortcutBinding.FromLogicalName(typeof(formMain), "NewDistributionList"))
    {
    }
}

internal sealed class ShowContactCommunicationHistoryEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// The only entry here gated on HasFocusedContact rather than HasContactView or a calendar
    /// predicate, and it has no shortcut binding.
    /// </summary>
    public ShowContactCommunicationHistoryEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            402,
            "show_contact_communication_history",
            "Command_ShowContactCommunicationHistory_Title",
            "Command_ShowContactCommunicationHistory_Description",
            "Command_ShowContactCommunicationHistory_Keywords",
            static _ => ContactViewUiCommands.ShowCommunicationHistory(),
            CommandPaletteEntryAvailability.HasFocusedContact,
            CommunicationHistory)
    {
    }
}
