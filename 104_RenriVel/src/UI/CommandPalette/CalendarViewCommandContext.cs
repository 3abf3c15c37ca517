using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.UI.Controls.MainViewControls;

namespace RenriVel.UI.CommandPalette;

/// <summary>
/// What a palette command sees of the calendar view: the view and its form, the folder new
/// events go to, the new-event dates, the focused and selected events and the current view.
/// </summary>
public sealed class CalendarViewCommandContext(
    ControlMainViewEvent activeCalendarView,
    Form? formMain,
    Folder? folder,
    DateTime newEventDate,
    DateTime? newEventEndDate,
    EventItem? focusedItem,
    IReadOnlyList<EventItem> selectedItems,
    string currentView
  ) : CommandExecutionContext
{
    public ControlMainViewEvent ActiveCalendarView { get; } = activeCalendarView;

    public Form? FormMain { get; } = formMain;

    public Folder? Folder { get; } = folder;

    public DateTime NewEventDate { get; } = newEventDate;

    public DateTime? NewEventEndDate { get; } = newEventEndDate;

    public EventItem? FocusedItem { get; } = focusedItem;

    public IReadOnlyList<EventItem> SelectedItems { get; } = selectedItems;

    public string CurrentView { get; } = currentView;
}
