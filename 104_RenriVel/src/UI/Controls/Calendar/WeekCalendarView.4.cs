/*
 * Turns mouse-up, key, key-press, text-box key and double-click input in the week grid into
 * selection changes, inline event creation or editing, and commits of moves and resizes. Each
 * handler branches on the shared Mode state and moves it to the next mode, for example Creating to
 * InitialEditing to SelectedExisting. New events are built with EventComposer from the selected
 * range, placed in the inline TextBox by LocateAndFillTextbox, then ShowTextBox, and turned into a
 * real event by CreateNewFromActual when Enter is pressed. Keyboard range selection works from
 * markSelectionDate, the grid cell at the moving edge of ParentControl's selection. WeekStartHour
 * scrolls the view so the active time stays on screen.
 */
using RenriVel.Attachments;
using RenriVel.Common;
using RenriVel.Common.UI;
using RenriVel.Resources;
using RenriVel.Resources.UI.Controls;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.Resources;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Schedule;
using RenriVel.UI.Forms;
using RenriVel.UI.Schedule;
using RenriVel.Utils;
using RenriVel.VObject;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CommonOperations = RenriVel.UI.Schedule.CommonOperations;

namespace RenriVel.UI.Controls.Calendar;

public partial class WeekCalendarView : CalendarView, IDisposable, IWeekCalendarView {
    /// <summary>
    /// Only left-button releases are handled; each mode finishes the gesture its mouse-down or drag
    /// started, and resetSelectionOnMouseUp is cleared at the end either way.
    /// </summary>
    public override void MouseUp(object sender, MouseEventArgs e) {
        if (e.Button == MouseButtons.Left) {
            // A drag over empty cells has ended, so the dragged range becomes a new event that is
            // edited in place.
            if(Mode == UserMode.Creating) {
                ParentControl.BalloonManager.ForceHideBalloon();
                Mode = UserMode.InitialEditing;
                System.DateTime startDate, endDate;
                // The drag may have gone upward, leaving the start after the end, so the two are
                // swapped to give an ordered range.
                if(internalSelectedStartDate <= internalSelectedEndDate) {
                    startDate = internalSelectedStartDate;
                    endDate = internalSelectedEndDate;
                } else {
                    startDate = internalSelectedEndDate;
                    endDate = internalSelectedStartDate;
                }
                // Start and end are kept as Unspecified wall-clock times plus their UTC
                // equivalents in PrimaryTimeZone. The title is the NewEvent resource text. The
                // reminder is the folder default, or a TimeSpan of -1 tick when FolderNew is null.
                IEvent newEvent = new EventComposer(null, null, System.DateTime.UtcNow, System.DateTime.SpecifyKind(startDate, DateTimeKind.Unspecified), startDate.ConvertTimeToUtc(ParentControl.PrimaryTimeZone),
                    ParentControl.PrimaryTimeZone, System.DateTime.SpecifyKind(endDate, DateTimeKind.Unspecified), endDate.ConvertTimeToUtc(ParentControl.PrimaryTimeZone),
                    ParentControl.PrimaryTimeZone, ScheduleStatus.Confirmed, controlCalendar_base.NewEvent, string.Empty, string.Empty, (RenriVel.VObject.Calendar)null, null, null, string.Empty, null,
                    new ScheduleClass(StandardScheduleClass.Public), ScheduleTransparency.Opaque, ParentControl.FolderNew?.DefaultReminderAdvance ?? new System.TimeSpan(-1L), default, default, default,
                    System.TimeZoneInfo.Local, null);
                // For a timed event that starts above the visible area, the top of the view is
                // moved up to the start; all-day events are left out of this check.
                if(!ScheduleUtils.IsAllDay(newEvent) && startDate.TimeOfDay < WeekStartHour) {
                    WeekStartHour = startDate.TimeOfDay;
                }
                LocateAndFillTextbox(newEvent, true, true);
                ShowTextBox();
                // All of the placeholder title is selected so the first keystroke replaces it.
                TextBox.SelectAll();
                ParentControl.Invalidate();
                ParentControl.Telemetry?.AddTimedEntry("UI.Calendar.WeekCalendarView EventCreatedByMouse");
            } else if(Mode == UserMode.ResizingUp || Mode == UserMode.ResizingBottom) {
                if(!ParentControl.SelectedEvent.Folder.IsReadOnly) {
                    ParentControl.GetStartAndEndDateInPrimaryTimeZone(ParentControl.SelectedEvent, out var start, out var end);
                    // A zero-length result is given one grid step from the preview start, e.g.
                    // GridHeight 30 and preview start 10:00 give an end of 10:30.
                    if(start == end) {
                        ParentControl.SetLocalEndForSelectedEvent(ParentControl.ResizePreviewStartLocal + new System.TimeSpan(0, ParentControl.GridHeight, 0));
                    }
                    ParentControl.SetSelectedDate(start, end);
                    CommitResize();
                    ParentControl.Telemetry?.AddTimedEntry("UI.Calendar.WeekCalendarView EventResizedByMouse");
                }
            } else if(Mode == UserMode.SelectedExisting) {
                // With the disjoint modifier held, a click toggles the event under the pointer in
                // or out of the multi-selection instead of editing it.
                if (Control.ModifierKeys.IsDisjointModifier()) {
                    EventItem evt = GetEventAtLocation(e.Location);
                    if (evt != null) {
                        if (ParentControl.SelectedEventsContainsItem(evt)) {
                            ParentControl.RemoveSelectedEvent(evt);
                            ParentControl.Invalidate();
                        } else {
                            ParentControl.AddSelectedEvent(evt);
                        }
                    }
                } else if(resetSelectionOnMouseUp) {
                    // Assigning the selected event to itself runs the ParentControl property
                    // setter again.
                    ParentControl.SelectedEvent = ParentControl.SelectedEvent;
                } else if (!selectedExistingOnlyByMouseDown
                    && ParentControl.SelectedEvent != null
                    && !handlingDoubleClick
                    && !ParentControl.SelectedEvent.Folder.IsReadOnly
                    && ParentControl.SelectedEvent.GetScheduleUserRole(out var _, out var _) != ScheduleUserRole.Attendee
                    && GetSelectedCharByClick(e.X, e.Y, out var charIndex)) {
                    // When the box shows the NoTitle placeholder and the event really has no
                    // summary, the placeholder is cleared and the caret goes to position 0.
                    if (string.Equals(TextBox.Text, UI_base.NoTitle) && ParentControl.SelectedEvent.Summary.IsNullOrEmpty()) {
                        TextBox.Text = "";
                        charIndex = 0;
                    }
                    ParentControl.BalloonManager.ForceHideBalloon();
                    ParentControl.GetStartAndEndDateInPrimaryTimeZone(ParentControl.SelectedEvent, out DateTime startTime, out DateTime endTime);
                    // Single-day events that start above the visible top scroll the view up to
                    // their start; multi-day events do not.
                    if (!CalendarUtils.IsMultiday(startTime, endTime) && startTime.TimeOfDay < WeekStartHour) {
                        WeekStartHour = startTime.TimeOfDay;
                    }
                    // The box is filled before the mode and caret are set, so the caret index
                    // applies to the text of the event.
                    LocateAndFillTextbox(ParentControl.SelectedEvent, false, false);
                    Mode = UserMode.Editing;
                    TextBox.SelectionStart = charIndex;
                    TextBox.SelectionLength = 0;
                    ShowTextBox();
                    ParentControl.Invalidate();
                    ParentControl.Telemetry?.AddTimedEntry("UI.Calendar.WeekCalendarView EventEditedByMouse");
                }
                // These flags last for one click: both are cleared after every mouse-up in this
                // mode.
                selectedExistingOnlyByMouseDown = false;
                handlingDoubleClick = false;
            } else if (Mode == UserMode.Moving) {
                // Dragging is turned off before CommitMove, and the selected date range is then
                // synced to the event's new times.
                Dragging = false;
                CommitMove();
                if(ParentControl.SelectedEvent != null) {
                    ParentControl.GetStartAndEndDateInPrimaryTimeZone(ParentControl.SelectedEvent, out DateTime startTime, out DateTime endTime);
                    ParentControl.SetSelectedDate(startTime, endTime);
                }
                selectedExistingOnlyByMouseDown = false;
                ParentControl.Invalidate();
                ParentControl.Telemetry?.AddTimedEntry("UI.Calendar.WeekCalendarView EventMovedByMouse");
            } else if(Mode == UserMode.DraggedInCorrectArea) {					
                Mode = ParentControl.SelectedEvents.Count > 0 ? UserMode.SelectedExisting : UserMode.Browsing;
            } else if(Mode == UserMode.DraggedInCorrectArea) {
                Mode = ParentControl.SelectedEvents.Count > 0 ? UserMode.SelectedExisting : UserMode.Browsing;
            }
            // Cleared on every left-button release, whatever branch ran.
            resetSelectionOnMouseUp = false;
        }
    }

    /// <summary>
    /// Arrow keys move or extend the selected range by day or by grid step. PageUp and PageDown
    /// move it by a week, Home jumps to now, and Enter opens or creates an event.
    /// </summary>
    public override void KeyDown(object sender, KeyEventArgs keyArgs) {
        ParentControl.BalloonManager.HideBalloon();
        if(keyArgs.KeyCode == Keys.Left) {
            // When markSelectionDate is not among VisibleDays, daysBack stays at Count and the
            // else branch measures from the last visible day.
            int daysBack = VisibleDays.Count;
            for(int i = 0; i < VisibleDays.Count; i++) {
                if(VisibleDays[i] == markSelectionDate.Date) {
                    daysBack = i;
                    break;
                }
            }
            int prevDayCount;
            // On the first visible day the step is one day. When only work days are shown, it
            // walks back through WorkDays, indexed by DayOfWeek with Sunday at 0, until it finds a
            // work day. The walk stops at 7 steps. Example: from Monday with Saturday and Sunday
            // off, index 0 and then 6 are skipped and the step is 3 days, landing on Friday.
            if(daysBack == 0) {
                prevDayCount = 1;
                if(ParentControl.ShowWorkDaysOnly) {
                    int index = (int)markSelectionDate.DayOfWeek - 1;
                    if (index < 0) {
                        index = 6;
                    }
                    while(!ParentControl.WorkDays[index] && prevDayCount < 7) {
                        index--;
                        if(index < 0) {
                            index = 6;
                        }
                        prevDayCount++;
                    }
                }
            } else {
                // Otherwise the step is the gap to the previous visible day, e.g. 3 when a hidden
                // weekend lies between.
                prevDayCount = (int)(markSelectionDate.Date - VisibleDays[daysBack - 1].Date).TotalDays;
            }
            // Only Shift alone extends the range here; the Up and Down keys test the Shift bit
            // instead.
            if(keyArgs.Modifiers == Keys.Shift) {
                // When the anchor is the range start, the start is pushed back by the step.
                if(ParentControl.SelectedDateStart == markSelectionDate) {
                    ParentControl.SelectedDateStart = markSelectionDate - new System.TimeSpan(prevDayCount, 0, 0, 0);
                } else if(ParentControl.SelectedDateStart <= (markSelectionDate - new System.TimeSpan(prevDayCount, 0, 0, 0))) {
                    changingSelectedDate = true;
                    ParentControl.SelectedDateEnd = (markSelectionDate - new System.TimeSpan(prevDayCount, 0, 0, 0)).AddMinutes(ParentControl.GridHeight);
                    markSelectionDate = ParentControl.SelectedDateEnd.AddMinutes(-ParentControl.GridHeight);
                    changingSelectedDate = false;
                    UpdateWeekStartDate(true, true);
                    ParentControl.Invalidate();
                } else {
                    // Otherwise the range flips to run from the new position to one cell after the
                    // old anchor.
                    ParentControl.SetSelectedDate((markSelectionDate - new System.TimeSpan(prevDayCount, 0, 0, 0)), markSelectionDate.AddMinutes(ParentControl.GridHeight));
                }
            } else {
                // Without Shift the whole selection moves back by the computed day count.
                ParentControl.DecreaseSelectedDateBy(new System.TimeSpan(prevDayCount, 0, 0, 0));
            }
            ParentControl.SelectedEvent = null;
            Mode = UserMode.Browsing;
        } else if(keyArgs.KeyCode == Keys.Right) {
            // When markSelectionDate is not visible, daysForward stays -1 and the else branch
            // measures to VisibleDays[0].
            int daysForward = -1;
            for(int i = VisibleDays.Count - 1; i >= 0; i--) {
                if(VisibleDays[i] == markSelectionDate.Date) {
                    daysForward = i;
                    break;
                }
            }
            int nextDayCount;
            // The mirror of the Left case: on the last visible day, step one day, or walk forward
            // to the next work day, capped at 7.
            if(daysForward == VisibleDays.Count - 1) {
                nextDayCount = 1;
                if(ParentControl.ShowWorkDaysOnly) {
                    int index = (int)markSelectionDate.Date.DayOfWeek + 1;
                    if (index > 6) {
                        index = 0;
                    }
                    while(!ParentControl.WorkDays[index] && nextDayCount < 7) {
                        index++;
                        if(index > 6) {
                            index = 0;
                        }
                        nextDayCount++;
                    }
                }
            } else {
                nextDayCount = (int)(VisibleDays[daysForward + 1].Date - markSelectionDate.Date).TotalDays;
            }
            if(keyArgs.Modifiers == Keys.Shift) {
                // The anchor is the last cell of the range, so the end is pushed forward. The week
                // scrolls once the anchor passes WeekEndDate.
                if(ParentControl.SelectedDateEnd.AddMinutes(-ParentControl.GridHeight) == markSelectionDate) {
                    ParentControl.SelectedDateEnd = (markSelectionDate + new System.TimeSpan(nextDayCount, 0, 0, 0)).AddMinutes(ParentControl.GridHeight);
                    markSelectionDate = ParentControl.SelectedDateEnd.AddMinutes(-ParentControl.GridHeight);
                    if(markSelectionDate > WeekEndDate) {
                        UpdateWeekStartDate(true, true);
                        ParentControl.Invalidate();
                    }
                } else if(ParentControl.SelectedDateEnd <= markSelectionDate + new System.TimeSpan(nextDayCount, 0, 0, 0)) {
                    ParentControl.SetSelectedDate(ParentControl.SelectedDateEnd.AddMinutes(-ParentControl.GridHeight), (markSelectionDate + new System.TimeSpan(nextDayCount, 0, 0, 0)).AddMinutes(ParentControl.GridHeight));
                    markSelectionDate = ParentControl.SelectedDateEnd.AddMinutes(-ParentControl.GridHeight);
                } else {
                    // Otherwise only the start moves forward, shrinking the range.
                    ParentControl.SelectedDateStart = markSelectionDate + new System.TimeSpan(nextDayCount, 0, 0, 0);
                }
            } else {
                ParentControl.IncreaseSelectedDateBy(new System.TimeSpan(nextDayCount, 0, 0, 0));
            }
            ParentControl.SelectedEvent = null;
            Mode = UserMode.Browsing;
        } else if(keyArgs.KeyCode == Keys.Up) {
            // Bit test: Shift counts even when combined with other modifiers.
            if((keyArgs.Modifiers & Keys.Shift) != 0) {
                if(ParentControl.SelectedDateStart == markSelectionDate) {
                    // The start moves up only when one grid step earlier is still the same date,
                    // so a selection never crosses midnight.
                    if(ParentControl.SelectedDateStart.Date == ParentControl.SelectedDateStart.AddMinutes(-ParentControl.GridHeight).Date) {
                        ParentControl.SelectedDateStart -= new System.TimeSpan(0, ParentControl.GridHeight, 0);
                        // When the new start is above the visible top, the view scrolls up to it.
                        if((ParentControl.SelectedDateStart - ParentControl.SelectedDateStart.Date) < weekStartHour) {
                            WeekStartHour = ParentControl.SelectedDateStart - ParentControl.SelectedDateStart.Date;
                        }
                    }
                } else {
                    // The anchor is the end, so pressing Up shrinks the range from the bottom, and
                    // markSelectionDate follows the new last cell.
                    ParentControl.SelectedDateEnd -= new System.TimeSpan(0, ParentControl.GridHeight, 0);
                    markSelectionDate = ParentControl.SelectedDateEnd.AddMinutes(-ParentControl.GridHeight);
                    if((markSelectionDate - markSelectionDate.Date) < weekStartHour) {
                        WeekStartHour = markSelectionDate - markSelectionDate.Date;
                    }
                }
            } else {
                // Without Shift the selection becomes the single cell just above the old start.
                // The old start becomes the new end.
                if(ParentControl.SelectedDateStart.Date == ParentControl.SelectedDateStart.AddMinutes(-ParentControl.GridHeight).Date) {
                    ParentControl.SetSelectedDate(ParentControl.SelectedDateStart.AddMinutes(-ParentControl.GridHeight), ParentControl.SelectedDateStart);
                    if((ParentControl.SelectedDateStart - ParentControl.SelectedDateStart.Date) < weekStartHour) {
                        WeekStartHour = ParentControl.SelectedDateStart - ParentControl.SelectedDateStart.Date;
                    }
                }
            }
            ParentControl.SelectedEvent = null;
            Mode = UserMode.Browsing;
        } else if(keyArgs.KeyCode == Keys.Down) {
            if((keyArgs.Modifiers & Keys.Shift) != 0) {
                if(ParentControl.SelectedDateEnd.AddMinutes(-ParentControl.GridHeight) == markSelectionDate) {
                    // The end grows only while one more step stays on the same date.
                    if(ParentControl.SelectedDateEnd.Date == ParentControl.SelectedDateEnd.AddMinutes(ParentControl.GridHeight).Date) {
                        ParentControl.SelectedDateEnd += new System.TimeSpan(0, ParentControl.GridHeight, 0);
                        markSelectionDate = ParentControl.SelectedDateEnd.AddMinutes(-ParentControl.GridHeight);
                        // Scrolls so the end is on screen. Example: ShownHours 10, WeekStartHour
                        // 8:00 and an end of 18:30 give 18:30 > 18:00, so WeekStartHour becomes
                        // 8:30.
                        if((ParentControl.SelectedDateEnd) - ParentControl.SelectedDateEnd.Date > weekStartHour + new System.TimeSpan(ParentControl.ShownHours, 0, 0)) {
                            WeekStartHour = ParentControl.SelectedDateEnd - ParentControl.SelectedDateEnd.Date - new System.TimeSpan(ParentControl.ShownHours, 0, 0);
                        }
                    }
                } else {
                    // The anchor is the start, so pressing Down shrinks the range from the top.
                    ParentControl.SelectedDateStart += new System.TimeSpan(0, ParentControl.GridHeight, 0);
                    if((markSelectionDate) - markSelectionDate.Date > weekStartHour + new System.TimeSpan(ParentControl.ShownHours, 0, 0)) {
                        WeekStartHour = markSelectionDate - markSelectionDate.Date - new System.TimeSpan(ParentControl.ShownHours, 0, 0);
                    }
                }
            } else {
                // Without Shift the selection becomes the single cell below the old start, but
                // only if that cell is on the same date.
                if(ParentControl.SelectedDateStart.Date == ParentControl.SelectedDateStart.AddMinutes(ParentControl.GridHeight).Date) {
                    ParentControl.SetSelectedDate(ParentControl.SelectedDateStart.AddMinutes(ParentControl.GridHeight), ParentControl.SelectedDateStart.AddMinutes(ParentControl.GridHeight * 2));
                    // The view scrolls down when the new end is at least one step past the visible
                    // bottom.
                    if(ParentControl.SelectedDateEnd - ParentControl.SelectedDateEnd.Date >= weekStartHour + new System.TimeSpan(ParentControl.ShownHours, 0, 0) + new System.TimeSpan(0, ParentControl.GridHeight, 0)) {
                        WeekStartHour = ParentControl.SelectedDateEnd - ParentControl.SelectedDateEnd.Date - new System.TimeSpan(ParentControl.ShownHours, 0, 0);
                    } else if(ParentControl.SelectedDateEnd - ParentControl.SelectedDateEnd.Date == new System.TimeSpan(0)) {
                        WeekStartHour = new System.TimeSpan(1, 0, 0, 0) - new System.TimeSpan(ParentControl.ShownHours, 0, 0);
                    }
                }
            }
            ParentControl.SelectedEvent = null;
            Mode = UserMode.Browsing;
        } else if(keyArgs.KeyCode == Keys.PageDown) {
            ParentControl.IncreaseSelectedDateBy(new System.TimeSpan(7, 0, 0, 0));
        } else if(keyArgs.KeyCode == Keys.PageUp) {
            ParentControl.DecreaseSelectedDateBy(new System.TimeSpan(7, 0, 0, 0));
        } else if(keyArgs.KeyCode == Keys.Home) {
            ParentControl.SelectedDate = System.DateTime.Now;
        } else if(keyArgs.KeyCode == Keys.Enter && !ParentControl.ReadOnly) {
            // With exactly one existing event selected, Enter opens its full edit dialog instead
            // of creating an event.
            if(Mode == UserMode.SelectedExisting && ParentControl.SelectedEvents.Count == 1) {
                CommonOperations.ShowEditScheduleObjectDialog(ParentControl.ParentForm, ParentControl.SelectedEvent);
            } else {
                if (ParentControl.FolderNew != null && !ParentControl.FolderNew.IsReadOnly) {
                    // Otherwise the current selection becomes a new inline event, as with a mouse
                    // drag, if the folder for new events is writable.
                    if(Mode == UserMode.Browsing || Mode == UserMode.ClickedInCorrectArea) {
                        ParentControl.BalloonManager.ForceHideBalloon();
                        Mode = UserMode.InitialEditing;
                        // The selection is copied into the internal fields the creation path uses,
                        // then ordered below.
                        internalSelectedStartDate = ParentControl.SelectedDateStart;
                        internalSelectedEndDate = ParentControl.SelectedDateEnd;
                        System.DateTime startDate, endDate;
                        if(internalSelectedStartDate <= internalSelectedEndDate) {
                            startDate = internalSelectedStartDate;
                            endDate = internalSelectedEndDate;
                        } else {
                            startDate = internalSelectedEndDate;
                            endDate = internalSelectedStartDate;
                        }
                        if(ParentControl.SelectedEvent != null) {
                            ParentControl.SelectedEvent = null;
                        }
                        IEvent newEvent = new EventComposer(null, null, System.DateTime.UtcNow, System.DateTime.SpecifyKind(startDate, DateTimeKind.Unspecified), startDate.ConvertTimeToUtc(ParentControl.PrimaryTimeZone),
                            ParentControl.PrimaryTimeZone, System.DateTime.SpecifyKind(endDate, DateTimeKind.Unspecified), endDate.ConvertTimeToUtc(ParentControl.PrimaryTimeZone),
                            ParentControl.PrimaryTimeZone, ScheduleStatus.Confirmed, controlCalendar_base.NewEvent, string.Empty, string.Empty, null, null, null, string.Empty, null,
                            new ScheduleClass(StandardScheduleClass.Public), ScheduleTransparency.Opaque, ParentControl.FolderNew?.DefaultReminderAdvance ?? new System.TimeSpan(-1L), default, default, default, System.TimeZoneInfo.Local, null);
                        // The view scrolls up when the new event starts above the visible area.
                        if(startDate.TimeOfDay < WeekStartHour) {
                            WeekStartHour = startDate.TimeOfDay;
                        }
                        LocateAndFillTextbox(newEvent, true, true);
                        ShowTextBox();
                        ParentControl.Invalidate();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Exposes the date and time last recorded for a right click.
    /// </summary>
    public override System.DateTime SelectedDateTimeByRightClick => lastSelectedDateTimeByRightClick;

    /// <summary>
    /// Exposes whether the last right click was recorded as all-day.
    /// </summary>
    public override bool SelectedAllDayByRightClick => lastSelectedAllDayByRightClick;

    /// <summary>
    /// Typing a printable character over the grid starts a new event whose title begins with that
    /// character. Control characters such as Enter and Backspace are ignored.
    /// </summary>
    public override void KeyPress(object sender, KeyPressEventArgs keyArgs) {
        if(!char.IsControl(keyArgs.KeyChar)) {
            if(ParentControl.FolderNew != null 
                && !ParentControl.ReadOnly
                && !ParentControl.FolderNew.IsReadOnly) {
                // Typing is only accepted while browsing or after a click or drag in the grid, not
                // while an event is being edited.
                if (Mode == UserMode.ClickedInCorrectArea
                    || Mode == UserMode.Browsing
                    || Mode == UserMode.DraggedInCorrectArea) {
                    ParentControl.BalloonManager.ForceHideBalloon();
                    Mode = UserMode.InitialEditing;
                    internalSelectedStartDate = ParentControl.SelectedDateStart;
                    internalSelectedEndDate = ParentControl.SelectedDateEnd;
                    System.DateTime startDate, endDate;
                    if (internalSelectedStartDate <= internalSelectedEndDate) {
                        startDate = internalSelectedStartDate;
                        // A one-cell selection is widened to the folder's DefaultMeetingLength and
                        // written back to the control. Example: GridHeight 30, 9:00–9:30 and a
                        // one-hour default give 9:00–10:00.
                        if (ParentControl.FolderNew != null && (internalSelectedEndDate - internalSelectedStartDate) == new System.TimeSpan(0, ParentControl.GridHeight, 0)) {
                            internalSelectedEndDate = startDate + ParentControl.FolderNew.DefaultMeetingLength;
                            endDate = internalSelectedEndDate;
                            ParentControl.SetSelectedDateInternal(startDate, endDate);
                        } else {
                            endDate = internalSelectedEndDate;
                        }
                    } else {
                        startDate = internalSelectedEndDate;
                        // The same widening for a reversed range, where the end field holds the
                        // earlier time.
                        if (ParentControl.FolderNew != null && (internalSelectedStartDate - internalSelectedEndDate) == new System.TimeSpan(0, ParentControl.GridHeight, 0)) {
                            internalSelectedStartDate = startDate + ParentControl.FolderNew.DefaultMeetingLength;
                            endDate = internalSelectedStartDate;
                            ParentControl.SetSelectedDateInternal(startDate, endDate);
                        } else {
                            endDate = internalSelectedStartDate;
                        }
                    }
                    if (ParentControl.SelectedEvent != null) {
                        ParentControl.SelectedEvent = null;
                    }
                    // The typed character is passed as the summary, so it becomes the first letter
                    // of the title.
                    IEvent newEvent = new EventComposer(null, null, System.DateTime.UtcNow, System.DateTime.SpecifyKind(startDate, DateTimeKind.Unspecified), startDate.ConvertTimeToUtc(ParentControl.PrimaryTimeZone),
                        ParentControl.PrimaryTimeZone, System.DateTime.SpecifyKind(endDate, DateTimeKind.Unspecified), endDate.ConvertTimeToUtc(ParentControl.PrimaryTimeZone),
                        ParentControl.PrimaryTimeZone, ScheduleStatus.Confirmed, keyArgs.KeyChar.ToString(), string.Empty, string.Empty, null, null, null, string.Empty, null,
                        new ScheduleClass(StandardScheduleClass.Public), ScheduleTransparency.Opaque, ParentControl.FolderNew?.DefaultReminderAdvance ?? new System.TimeSpan(-1L), default, default, default, System.TimeZoneInfo.Local, null);
                    if(startDate.TimeOfDay < WeekStartHour) {
                        WeekStartHour = startDate.TimeOfDay;
                    }
                    LocateAndFillTextbox(newEvent, true, true);
                    // The caret goes after the typed character so the following keystrokes append
                    // to it.
                    TextBox.SelectionStart = TextBox.Text.Length;
                    // Refresh repaints at once, before the box is shown over the grid.
                    ParentControl.Refresh();
                    ShowTextBox();
                    ParentControl.Telemetry?.AddTimedEntry("UI.Calendar.WeekCalendarView EventCreatedByKeyboard");
                }
            }
        }
    }

    /// <summary>
    /// Escape throws away the inline edit. Enter without Shift commits it; Shift+Enter is left to
    /// the text box.
    /// </summary>
    public override void TextBoxKeyDown(object sender, KeyEventArgs keyArgs) {
        if(keyArgs.KeyCode == Keys.Escape) {
            Mode = UserMode.Browsing;
            TextBox.Visible = false;
            ParentControl.SelectedEvent = null;
            ParentControl.Invalidate();
            ParentControl.Focus();
        } else if (keyArgs.KeyCode == Keys.Enter && !keyArgs.Shift) {
            if(Mode == UserMode.Editing) {
                // In Editing mode the text goes back to the existing event.
                CommitEdit();
                ParentControl.Invalidate();
                ParentControl.Focus();
            } else if(Mode == UserMode.InitialEditing) {
                Mode = UserMode.SelectedExisting;
                ParentControl.SelectedEvent = CreateNewFromActual();
                RefreshEvents();
                TextBox.Visible = false;
                ParentControl.Invalidate();
                ParentControl.Focus();
            }
        }
    }

    /// <summary>
    /// Double-click opens the full edit dialog for the selected event, or a new-event form for the
    /// clicked slot.
    /// </summary>
    public override void MouseDoubleClick(object sender, MouseEventArgs e) {
        if (ParentControl.ReadOnly) {
            return;
        }
        // A move or resize still in progress is committed first, so the dialog opens on the
        // updated event.
        if(ParentControl.SelectedEvent != null) {
            if(Mode == UserMode.Moving) {
                CommitMove();
            } else if (Mode == UserMode.ResizingUp || Mode == UserMode.ResizingBottom) {
                    CommitResize();
            }
            ParentControl.Telemetry?.AddTimedEntry("UI.Calendar.WeekCalendarView EventEditedByDoubleclick");            
            CommonOperations.ShowEditScheduleObjectDialog(ParentControl.ParentForm, ParentControl.SelectedEvent);
            // Lets the MouseUp that follows skip starting inline title editing; MouseUp clears the
            // flag.
            handlingDoubleClick = true;
            ParentControl.Invalidate();
        } else if(ParentControl.FolderNew != null) {
            ParentControl.Telemetry?.AddTimedEntry("UI.Calendar.WeekCalendarView EventCreatedByDoubleclick");
            if(GetDateTime(e.X, e.Y, false, SnapToGridMode.Rectangle, out System.DateTime date)) {                
                formEvent.ShowEventForm(ParentControl.ParentForm, ParentControl.FolderNew, date, false);
            } else if(GetDateTime(e.X, e.Y, true, out date)) {
                formEvent.ShowEventForm(ParentControl.ParentForm, ParentControl.FolderNew, date, true);
            }
        }
    }
}
