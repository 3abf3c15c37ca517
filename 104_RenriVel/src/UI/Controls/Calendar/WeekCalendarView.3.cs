/*
 * Turns mouse input on the week grid into selection, creation, resizing, moving and hover
 * feedback, all coordinated through the shared Mode value. MouseDown decides what a press means
 * from the current Mode and from what lies under the pointer: an event, a time-grid cell, an
 * all-day cell or nothing. MouseMove has two jobs. During a left drag it advances Mode from a
 * click to creating a range, or from a selected event to resizing or moving it. With no button
 * held, it sets the cursor, records resizeDirection and shows detail or weather balloons.
 * MouseDrag starts a move only when hover has not left a resize cursor, so the cursor and
 * resizeDirection set while hovering decide which gesture a later drag becomes.
 */
#region Imports

using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Schedule;
using System.Drawing.Drawing2D;
using RenriVel.Schedule.Event;
using RenriVel.Utils;
using RenriVel.UI.Controls.DetailControls;
using RenriVel.UI.BalloonDetail;
using RenriVel.Common.UI;

#endregion

#pragma warning disable IDE1006

namespace RenriVel.UI.Controls.Calendar
{
    public partial class WeekCalendarView : CalendarView, IWeekCalendarView
    {
        #region Events

        /// <summary>
        /// A right press first closes any creation, resize or move in progress and records the date
        /// under the pointer. A left press records its location. Unless a move is running, the
        /// press then works as a click on an event or on the grid.
        /// </summary>
        public override void MouseDown(object sender, MouseEventArgs e)
        {
            // Cleared on every press. Only a left press on an already selected event, inside a
            // multi-selection and without Ctrl, sets it again below.
            resetSelectionOnMouseUp = false;

            ParentControl.Focus();
            if (e.Button == MouseButtons.Right)
            {
                // Drops any resize cursor left from hovering, so a later drag cannot be read as a
                // resize.
                ParentControl.Cursor = Cursors.Default;
                // A right press abandons a drag-to-create range. Invalidate repaints so the
                // preview disappears.
                if (Mode == UserMode.Creating)
                {
                    Mode = UserMode.Browsing;
                    ParentControl.Invalidate();
                }
                else if (Mode == UserMode.ResizingUp || Mode == UserMode.ResizingBottom)
                {
                    // A resize that collapsed to zero length is given one grid slot, because
                    // GridHeight is added as minutes. For example, a preview start of 10:00 with
                    // GridHeight 30 gives an end of 10:30.
                    if (ParentControl.ResizePreviewStartLocal == ParentControl.ResizePreviewEndLocal)
                    {
                        ParentControl.SetLocalEndForSelectedEvent(
                            ParentControl.ResizePreviewStartLocal.AddMinutes(ParentControl.GridHeight)
                        );
                    }
                    // Mode leaves the resize states before the resize is committed.
                    Mode = UserMode.SelectedExisting;
                    CommitResize();
                }
                else if (Mode == UserMode.Moving)
                {
                    // A right press during a move commits the event where the preview currently
                    // is.
                    CommitMove();
                    selectedExistingOnlyByMouseDown = false;
                }

                // The date for the right-click is resolved in order: first with the third argument
                // false; then with true, which marks the all-day flag; and, if both miss, the
                // control's SelectedDate is used.
                lastSelectedAllDayByRightClick = false;
                if (!GetDateTime(e.X, e.Y, false, out lastSelectedDateTimeByRightClick))
                {
                    if (GetDateTime(e.X, e.Y, true, out lastSelectedDateTimeByRightClick))
                    {
                        lastSelectedAllDayByRightClick = true;
                    }
                    else
                    {
                        lastSelectedDateTimeByRightClick = ParentControl.SelectedDate;
                    }
                }
            }
            else if (e.Button == MouseButtons.Left)
            {
                // Only left presses update lastClickLocation; a right press keeps the previous
                // value.
                this.lastClickLocation = new Point(e.X, e.Y);
            }

            // While moving, nothing else reacts to a press. For a right press, the move was
            // already committed above.
            if (Mode == UserMode.Moving)
            {
                return;
            }

            EventItem eventAtLocation = GetEventAtLocation(e.Location);

            if (eventAtLocation != null)
            {
                // Get start and end
                DateTime startDate, endDate;
                // Start and end are taken in the primary time zone. The same pair feeds
                // startTimeBeforeMove and the midnight split test below.
                ParentControl.GetStartAndEndDateInPrimaryTimeZone(eventAtLocation, out startDate, out endDate);

                if (e.Button == MouseButtons.Left)
                {
                    // Recorded on every left press on an event, before selection changes, so a
                    // following move knows where the event began.
                    this.startTimeBeforeMove = startDate;
                }

                // ... and just commit that open event
                if (ParentControl.SelectedEventsContainsItem(eventAtLocation) && Mode == UserMode.Editing)
                {
                    // Clicking the event that is being edited commits the edit and stops, so the
                    // selection stays as it was.
                    this.CommitEdit();
                    return;
                }

                // Clicking a different event while editing commits that edit, then goes on to
                // select the clicked event.
                if (Mode == UserMode.Editing)
                {
                    this.CommitEdit();
                }
                else if (Mode == UserMode.InitialEditing)
                {
                    // A new event's text box is pending. If the user typed text, the event is
                    // created from it, selected and the list refreshed. If only the placeholder
                    // shows, the box is hidden and nothing is created.
                    if (!TextBox.IsPlaceholderActive)
                    {
                        ParentControl.SelectedEvent = CreateNewFromActual();
                        RefreshEvents();
                        TextBox.Visible = false;
                        ParentControl.Invalidate();
                        ParentControl.Focus();
                    }
                    else
                    {
                        TextBox.Visible = false;
                    }
                }
                if (e.Button == MouseButtons.Left)
                {
                    // An event that spans midnight is drawn in two columns, and this flag records
                    // which part was pressed. For example, for an event from Monday 22:00 to
                    // Tuesday 02:00, a press in the Tuesday column gives a hit date unequal to the
                    // start date, so the flag is true. If the hit test fails, the flag keeps its
                    // old value.
                    if (CalendarUtils.SpansMidnight(startDate, endDate))
                    {
                        if (GetDateTime(e.X, e.Y, false, out DateTime hitDate))
                        {
                            if (hitDate.Date == startDate.Date)
                            {
                                draggingSelectedEventWithItsSecondPart = false;
                            }
                            else
                            {
                                draggingSelectedEventWithItsSecondPart = true;
                            }
                        }
                    }
                    else
                    {
                        draggingSelectedEventWithItsSecondPart = false;
                    }
                }

                // Only select the event?
                if (!ParentControl.SelectedEventsContainsItem(eventAtLocation))
                {
                    // For an unselected event: Ctrl alone adds it to the selection, and no
                    // disjoint modifier makes it the only selection. A disjoint modifier leaves
                    // the selection unchanged. In every case Mode becomes SelectedExisting, so the
                    // next mouse move can start a resize or a move.
                    if (Control.ModifierKeys == Keys.Control)
                    {
                        ParentControl.AddSelectedEvent(eventAtLocation);
                    }
                    else if (!Control.ModifierKeys.IsDisjointModifier())
                    {
                        ParentControl.SelectedEvent = eventAtLocation;
                    }

                    // Set mode for next drag event...
                    Mode = UserMode.SelectedExisting;

                    // When AllowMoveOnMultiDayMouseDownClickToStartDate is set, the selected date
                    // range is set to the span of the selected event.
                    if (ParentControl.SelectedEvent != null && ParentControl.AllowMoveOnMultiDayMouseDownClickToStartDate)
                    {
                        ParentControl.GetStartAndEndDateInPrimaryTimeZone(ParentControl.SelectedEvent, out DateTime selectedDateStart, out DateTime selectedDateEnd);
                        ParentControl.SetSelectedDate(selectedDateStart, selectedDateEnd);
                    }

                    // Marks that this press only selected the event and returns before any drag
                    // state is touched.
                    selectedExistingOnlyByMouseDown = true;
                    return;
                }
                else if (!Control.ModifierKeys.IsDisjointModifier() && e.Button == MouseButtons.Left)
                {
                    // A left press on an event that is already selected. Without Ctrl, a
                    // multi-selection is kept, so the group can be dragged together, and
                    // resetSelectionOnMouseUp is flagged. A single selection is simply replaced.
                    // With Ctrl, the event is added again and the selection is kept.
                    if (Control.ModifierKeys != Keys.Control)
                    {
                        if (ParentControl.SelectedEvents.Count > 1)
                        {
                            ParentControl.AddSelectedEvent(eventAtLocation);
                            selectedExistingOnlyByMouseDown = true;
                            resetSelectionOnMouseUp = true;
                        }
                        else
                        {
                            ParentControl.SelectedEvent = eventAtLocation;
                        }
                    }
                    else
                    {
                        ParentControl.AddSelectedEvent(eventAtLocation);
                        selectedExistingOnlyByMouseDown = true;
                    }
                    ParentControl.Invalidate();
                    return;
                }
            }
            else
            {
                // No event under the pointer. A hit with the third argument true starts range
                // handling. A miss goes to the else branch that ends edits or clears the
                // selection.
                if (GetDateTime(e.X, e.Y, true, out DateTime hitDate))
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        // Any open edit is finished before a new range starts on the grid.
                        if (Mode == UserMode.Editing)
                        {
                            this.CommitEdit();
                        }
                        else if (Mode == UserMode.InitialEditing)
                        {
                            // Typed text always becomes an event. With only the placeholder
                            // showing, the pending box is dropped when the click falls outside the
                            // pending range or that range is longer than one day. Otherwise the
                            // click creates the event.
                            if (!TextBox.IsPlaceholderActive)
                            {
                                ParentControl.SelectedEvent = CreateNewFromActual();
                                RefreshEvents();
                                TextBox.Visible = false;
                                ParentControl.Invalidate();
                                ParentControl.Focus();
                            }
                            else if (hitDate < internalSelectedStartDate
                                || hitDate >= internalSelectedEndDate
                                || internalSelectedEndDate - internalSelectedStartDate > TimeSpan.FromDays(1))
                            {
                                TextBox.Visible = false;
                                ParentControl.Invalidate();
                            }
                            else
                            {
                                ParentControl.SelectedEvent = CreateNewFromActual();
                                RefreshEvents();
                                TextBox.Visible = false;
                                ParentControl.Invalidate();
                                ParentControl.Focus();
                            }
                        }

                        // Snapping to a grid rectangle, a time-grid hit moves Mode to
                        // ClickedInCorrectArea. This is the first step of drag-to-create in
                        // MouseMove.
                        if (GetDateTime(e.X, e.Y, false, SnapToGridMode.Rectangle, out DateTime selectionDate))
                        {
                            Mode = UserMode.ClickedInCorrectArea;

                            // Ctrl+click extends the range from markSelectionDate. A click before
                            // the mark selects from the click to one slot past the mark. The mark
                            // then moves to SelectedDateEnd plus one slot: with GridHeight 30 and
                            // the mark at 14:00, a click at 11:00 selects 11:00 to 14:30, and if
                            // SelectedDateEnd reads 14:30 the mark becomes 15:00.
                            if (Control.ModifierKeys == Keys.Control)
                            {
                                if (selectionDate < markSelectionDate)
                                {
                                    ParentControl.SetSelectedDate(selectionDate, markSelectionDate.AddMinutes(ParentControl.GridHeight));
                                    markSelectionDate = ParentControl.SelectedDateEnd.AddMinutes(ParentControl.GridHeight);
                                }
                                else
                                {
                                    ParentControl.SetSelectedDate(markSelectionDate, selectionDate.AddMinutes(ParentControl.GridHeight));
                                }
                            }
                            else
                            {
                                // A plain click starts a one-slot range. For example, 09:00 with
                                // GridHeight 30 gives 09:00 to 09:30, which MouseMove then
                                // extends.
                                internalSelectedStartDate = selectionDate;
                                internalSelectedEndDate = internalSelectedStartDate.AddMinutes(ParentControl.GridHeight);
                                ParentControl.SelectedDate = selectionDate;
                            }

                            // Clicking empty grid clears any selected event.
                            if (ParentControl.SelectedEvent != null)
                            {
                                ParentControl.SelectedEvent = null;
                                ParentControl.Invalidate();
                            }
                        }
                        else if (GetDateTime(e.X, e.Y, true, out selectionDate))
                        {
                            Mode = UserMode.ClickedInCorrectArea;
                            // An all-day cell: the internal range covers that whole day, from
                            // midnight up to the next midnight.
                            internalSelectedStartDate = new DateTime(selectionDate.Year, selectionDate.Month, selectionDate.Day);
                            internalSelectedEndDate = internalSelectedStartDate.AddDays(1);

                            if (ParentControl.SelectedEvent != null)
                            {
                                ParentControl.SelectedEvent = null;
                                ParentControl.Invalidate();
                            }

                            ParentControl.SetSelectedDate(internalSelectedStartDate, internalSelectedEndDate);
                        }
                        else
                        {
                            // A date was found, but not through either grid test. The view returns
                            // to browsing and only SelectedDate is set.
                            Mode = UserMode.Browsing;
                            ParentControl.SelectedEvent = null;
                            ParentControl.Invalidate();

                            ParentControl.SelectedDate = hitDate;
                        }

                        // Only left presses reach this point. A right press on empty grid does
                        // nothing further, because its date was recorded above.
                        ParentControl.Focus();
                        return;
                    }
                }
                else
                {
                    // The press hit no date at all, for example outside the day columns. Editing
                    // is committed and the selection is cleared.
                    if (Mode == UserMode.Editing)
                    {
                        this.CommitEdit();
                        Mode = UserMode.Browsing;
                        ParentControl.SelectedEvent = null;
                        ParentControl.Invalidate();
                        return;
                    }
                    else if (Mode == UserMode.InitialEditing)
                    {
                        // The pending text box is turned into an event or discarded, following the
                        // same rule as above, and then the view returns to browsing.
                        if (!TextBox.IsPlaceholderActive)
                        {
                            ParentControl.SelectedEvent = CreateNewFromActual();
                            RefreshEvents();
                            TextBox.Visible = false;
                            ParentControl.Invalidate();
                            ParentControl.Focus();
                        }
                        else
                        {
                            TextBox.Visible = false;
                        }
                        Mode = UserMode.Browsing;
                        ParentControl.Invalidate();
                        ParentControl.Focus();
                        return;
                    }
                    else if (Mode == UserMode.SelectedExisting || Mode == UserMode.ClickedInCorrectArea)
                    {
                        // A selected event or a started range is dropped when the click lands on
                        // no date.
                        Mode = UserMode.Browsing;
                        ParentControl.SelectedEvent = null;
                        ParentControl.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// A left drag on a writable control drives the Mode state machine. With no button held,
        /// the pointer gives hover feedback through the cursor and balloons. Other buttons are
        /// ignored.
        /// </summary>
        public override void MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && !ParentControl.ReadOnly)
            {
                // The first move after a grid click only notes that a drag began. Creating starts
                // on the next move, and only if the target folder allows writing.
                if (Mode == UserMode.ClickedInCorrectArea)
                {
                    Mode = UserMode.DraggedInCorrectArea;
                    return;
                }
                else if (Mode == UserMode.DraggedInCorrectArea)
                {
                    // If FolderNew is missing or read-only, Mode stays DraggedInCorrectArea and no
                    // range is created.
                    if (ParentControl.FolderNew != null && !ParentControl.FolderNew.IsReadOnly)
                    {
                        Mode = UserMode.Creating;
                        return;
                    }
                }
                else if (Mode == UserMode.Creating)
                {
                    // In the time grid the internal end follows the pointer and may fall before
                    // the start. The pair is passed to SetSelectedDate in order, so a start of
                    // 10:00 dragged to 08:30 selects 08:30 to 10:00.
                    if (GetDateTime(e.X, e.Y, false, out DateTime hitDate))
                    {
                        Mode = UserMode.Creating;
                        TextBox.Visible = false;

                        // A pointer back on the start cell leaves the range unchanged.
                        if (hitDate != internalSelectedStartDate)
                        {
                            internalSelectedEndDate = hitDate;

                            if (internalSelectedStartDate < internalSelectedEndDate)
                            {
                                ParentControl.SetSelectedDate(internalSelectedStartDate, internalSelectedEndDate);
                            }
                            else
                            {
                                ParentControl.SetSelectedDate(internalSelectedEndDate, internalSelectedStartDate);
                            }
                        }
                    }
                    else if (GetDateTime(e.X, e.Y, true, out hitDate))
                    {
                        Mode = UserMode.Creating;
                        TextBox.Visible = false;

                        if (hitDate != internalSelectedStartDate)
                        {
                            if (hitDate >= internalSelectedStartDate)
                            {
                                internalSelectedEndDate = hitDate + TimeSpan.FromDays(1);
                            }
                            else
                            {
                                // Dragging backward from a one-day range first moves the start one
                                // day forward, so the anchor day stays covered. For example, with
                                // start Wednesday and end Thursday, pointing at Monday gives start
                                // Thursday and end Monday, a span that covers Monday to Wednesday.
                                if (internalSelectedEndDate - internalSelectedStartDate == TimeSpan.FromDays(1))
                                {
                                    internalSelectedStartDate += TimeSpan.FromDays(1);
                                }
                                internalSelectedEndDate = hitDate;
                            }
                        }
                        else
                        {
                            // If a backward drag had left the end before the start, the start
                            // takes that end before the end is set to the day after the pointer.
                            if (internalSelectedEndDate < hitDate)
                            {
                                internalSelectedStartDate = internalSelectedEndDate;
                            }

                            internalSelectedEndDate = hitDate + TimeSpan.FromDays(1);
                        }
                    }
                    // Repaints on every move while creating, whether or not the pointer hit a
                    // cell.
                    ParentControl.Invalidate();
                    ParentControl.Focus();
                    return;
                }
                else if (Mode == UserMode.SelectedExisting)
                {
                    // Resizing or moving an event needs a selected event in a writable folder. The
                    // cursor left by hovering decides between the two.
                    if (ParentControl.SelectedEvent != null && !ParentControl.SelectedEvent.Folder.IsReadOnly)
                    {
                        // Check if the user is trying to resize...
                        if (ParentControl.Cursor == Cursors.SizeNS || ParentControl.Cursor == Cursors.SizeWE)
                        {
                            // Hides the detail balloon so it does not cover the event while its
                            // edge is being dragged.
                            ParentControl.BalloonManager.HideBalloon();

                            // Set resizing mode...
                            switch (resizeDirection)
                            {
                                case ResizeDirection.Up:
                                    Mode = UserMode.ResizingUp;
                                    break;

                                case ResizeDirection.Down:
                                    Mode = UserMode.ResizingBottom;
                                    break;
                            }

                            // The resize preview starts before the first resizing move, and later
                            // branches read ResizePreviewStartLocal and ResizePreviewEndLocal from
                            // it.
                            ParentControl.BeginResizePreview();
                            return;
                        }
                        else if (Dragging)
                        {
                            // ...or moving the event.
                            Mode = UserMode.Moving;
                            return;
                        }
                    }
                    else if (Control.ModifierKeys.IsDisjointModifier())
                    {
                        EventItem eventAtLocation = GetEventAtLocation(e.Location);

                        if (eventAtLocation != null)
                        {
                            if (!ParentControl.SelectedEvents.Contains(eventAtLocation))
                            {
                                ParentControl.AddSelectedEvent(eventAtLocation);
                            }
                            return;
                        }
                    }
                }
                else if (Mode == UserMode.ResizingUp)
                {
                    // BeginUpdate and EndUpdate bracket every change in this resize step, and each
                    // path reaches EndUpdate.
                    ParentControl.BeginUpdate();
                    ParentControl.GetStartAndEndDateInPrimaryTimeZone(ParentControl.SelectedEvent, out DateTime eventStart, out DateTime eventEnd);

                    // One day event
                    if (!CalendarUtils.IsMultiday(eventStart, eventEnd))
                    {
                        // The start follows the pointer. Once the pointer reaches or passes the
                        // end, the event is rebuilt from the preview end to the pointer, and Mode
                        // flips to ResizingBottom so the same drag now moves the end. If the
                        // pointer is exactly on the end, only Mode flips.
                        if (GetDateTime(e.X, e.Y, true, out DateTime hitDate))
                        {
                            if (eventEnd - hitDate <= TimeSpan.Zero)
                            {
                                if (eventEnd != hitDate)
                                {
                                    ParentControl.SetStartAndEndLocalForSelectedEvent(ParentControl.ResizePreviewEndLocal, ParentControl.ConvertFromPrimaryToLocalTimeZone(hitDate));
                                }
                                EventsChanged();

                                Mode = UserMode.ResizingBottom; // Invert dragging direction
                            }
                            else
                            {
                                ParentControl.SetLocalStartForSelectedEvent(ParentControl.ConvertFromPrimaryToLocalTimeZone(hitDate));
                                EventsChanged();
                            }
                        }
                    }
                    else // Multi day
                    {
                        if (GetDateTime(e.X, e.Y, true, out DateTime dragStart))
                        {
                            // Above WeekMainVerticalPosition the pointer only picks a day, so the
                            // start keeps its original time of day.
                            if (e.Y < WeekMainVerticalPosition)
                            {
                                dragStart = new DateTime(dragStart.Year, dragStart.Month, dragStart.Day, eventStart.Hour, eventStart.Minute, eventStart.Second, eventStart.Millisecond);
                            }

                            if (eventEnd - dragStart <= TimeSpan.Zero)
                            {
                                // Dragging the start past the end turns the event into a two-day
                                // span around the preview end's date, from the day before to the
                                // day after, and the drag direction flips.
                                ParentControl.SetStartAndEndLocalForSelectedEvent(new System.DateTime(ParentControl.ResizePreviewEndLocal.Year, ParentControl.ResizePreviewEndLocal.Month, ParentControl.ResizePreviewEndLocal.Day) - TimeSpan.FromDays(1), new System.DateTime(ParentControl.ResizePreviewEndLocal.Year, ParentControl.ResizePreviewEndLocal.Month, ParentControl.ResizePreviewEndLocal.Day).AddDays(1));
                                Mode = UserMode.ResizingBottom; // Invert dragging direction
                            }
                            else
                            {
                                ParentControl.SetLocalStartForSelectedEvent(ParentControl.ConvertFromPrimaryToLocalTimeZone(dragStart));
                            }

                            EventsChanged();
                        }
                    }
                    ParentControl.EndUpdate();
                    return;
                }
                else if (Mode == UserMode.ResizingBottom)
                {
                    ParentControl.BeginUpdate();
                    DateTime hitDate;
                    // Mirrors ResizingUp for the end edge.
                    ParentControl.GetStartAndEndDateInPrimaryTimeZone(ParentControl.SelectedEvent, out DateTime eventStart, out DateTime eventEnd);

                    // One day event
                    if (!CalendarUtils.IsMultiday(eventStart, eventEnd))
                    {
                        if (GetDateTime(e.X, e.Y, true, out hitDate))
                        {
                            // Avoid negative event length
                            if (hitDate - eventStart <= TimeSpan.Zero)
                            {
                                // Pulling the end onto or before the start leaves a one-slot
                                // event. If the pointer is exactly on the start, the slot ends at
                                // the preview end. Otherwise it ends at the preview start, so with
                                // GridHeight 30 and a preview start of 10:00 the event becomes
                                // 09:30 to 10:00. The drag direction then flips.
                                if (hitDate == eventStart)
                                {
                                    ParentControl.SetStartAndEndLocalForSelectedEvent(ParentControl.ResizePreviewEndLocal - TimeSpan.FromMinutes(ParentControl.GridHeight), ParentControl.ResizePreviewEndLocal);
                                }
                                else {
                                    ParentControl.SetStartAndEndLocalForSelectedEvent(ParentControl.ResizePreviewStartLocal - TimeSpan.FromMinutes(ParentControl.GridHeight), ParentControl.ResizePreviewStartLocal);
                                }

                                Mode = UserMode.ResizingUp; // Invert dragging direction
                            }
                            else
                            {
                                ParentControl.SetLocalEndForSelectedEvent(ParentControl.ConvertFromPrimaryToLocalTimeZone(hitDate));
                            }

                            EventsChanged();
                        }
                    }
                    else
                    {
                        if (GetDateTime(e.X, e.Y, true, out hitDate))
                        {
                            if (e.Y < WeekMainVerticalPosition)
                            {
                                // Above the main grid only the day is chosen, so the end keeps its
                                // time of day and its DateTimeKind.
                                hitDate = new DateTime(hitDate.Year, hitDate.Month, hitDate.Day, eventEnd.Hour, eventEnd.Minute, eventEnd.Second, eventEnd.Millisecond, eventEnd.Kind);

                                // Only if the event ends at midnight...
                                if (eventEnd.Hour == 0 && eventEnd.Minute == 0 && eventEnd.Second == 0 && eventEnd.Millisecond == 0)
                                {
                                    // Add additional day to handle overlapping correctly...
                                    hitDate = hitDate.AddDays(1);
                                }
                            }

                            // Dragging the end onto or before the start leaves one full day at the
                            // pointer's date, converted to local time, and the drag continues as
                            // ResizingUp.
                            if (hitDate - eventStart <= TimeSpan.Zero)
                            {
                                ParentControl.SetStartAndEndLocalForSelectedEvent(ParentControl.ConvertFromPrimaryToLocalTimeZone(new System.DateTime(hitDate.Year, hitDate.Month, hitDate.Day)), ParentControl.ConvertFromPrimaryToLocalTimeZone(new System.DateTime(hitDate.Year, hitDate.Month, hitDate.Day)) + TimeSpan.FromDays(1));
                                Mode = UserMode.ResizingUp; // Invert dragging direction
                            }
                            else
                            {
                                ParentControl.SetLocalEndForSelectedEvent(ParentControl.ConvertFromPrimaryToLocalTimeZone(hitDate));
                            }

                            EventsChanged();
                        }
                    }
                    ParentControl.EndUpdate();
                    return;
                }
                else if (Mode == UserMode.Moving)
                {
                    // On macOS the drag switches to drag-and-drop once the Mac drag is no longer
                    // in progress. Elsewhere it switches when the pointer leaves the client area.
                    // Otherwise the move preview follows the pointer.
                    bool draggedOutside = !ParentControl.ClientRectangle.Contains(e.Location);

                    if (OperatingSystem.IsMacOS() ? !ParentControl.IsMacDnDInProgress : draggedOutside)
                    {
                        SwitchFromMovingToDrag(draggedOutside);
                    }
                    else
                    {
                        UpdateMovingPreview(e.Location);
                    }

                    return;
                }
            }
            else if (e.Button == MouseButtons.None)
            {
                EventItem eventAtLocation = GetEventAtLocation(e.Location);

                // Hover over an event: the cursor shows whether a press would resize or move it,
                // and the detail balloon is shown.
                if (eventAtLocation != null)
                {
                    // Get start and end
                    ParentControl.GetStartAndEndDateInPrimaryTimeZone(eventAtLocation, out DateTime start, out DateTime end);

                    // Check if this is a small one day event
                    if (!CalendarUtils.IsMultiday(start, end))
                    {
                        // The result is ignored. hitDate is only used to tell which side of
                        // midnight the pointer is on.
                        GetDateTime(e.X, e.Y, false, out DateTime hitDate);

                        DateTime reducedEnd;

                        // Example: an event ending at 00:00 is measured up to 23:59 of the day
                        // before, so its bottom edge stays in the same column.
                        if (end.Hour == 0 && end.Minute == 0 && end.Second == 0 && end.Millisecond == 0)
                        {
                            reducedEnd = end - TimeSpan.FromMinutes(1); // Avoid ending at 00:00, which would show it on two following columns.
                        }
                        else
                        {
                            reducedEnd = end;
                        }

                        Point startPoint;
                        Point endPoint;

                        // Check if event doesn't spans midnight
                        if (!CalendarUtils.SpansMidnight(start, end))
                        {
                            GetLocation(start, out startPoint);
                            GetLocation(reducedEnd, out endPoint);
                        }
                        // ... or spans midnight
                        else {
                            // Check if we're hovering dragged event part after the midnight
                            if (hitDate.Date == start.Date)
                            {
                                GetLocation(start, out startPoint);
                                GetLocation(new DateTime(start.Year, start.Month, start.Day, 23, 59, 59), out endPoint);
                            }
                            else
                            {
                                GetLocation(new DateTime(end.Year, end.Month, end.Day, 0, 0, 0), out startPoint);
                                GetLocation(reducedEnd, out endPoint);
                            }
                        }

                        // Very short events are stretched to minEventHeight, so their top and
                        // bottom zones have room.
                        if (endPoint.Y - startPoint.Y < minEventHeight)
                        {
                            endPoint = new Point(endPoint.X, startPoint.Y + minEventHeight);
                        }

                        // Check if mouse is at the first/final ResizeBorderWidth pixels of the event and set the cursor.
                        if (e.Y < startPoint.Y + 5 && !eventAtLocation.Folder.IsReadOnly)
                        {
                            ParentControl.Cursor = Cursors.SizeNS;
                            resizeDirection = ResizeDirection.Up;
                        }
                        else if (e.Y > endPoint.Y - 5 && !eventAtLocation.Folder.IsReadOnly)
                        {
                            ParentControl.Cursor = Cursors.SizeNS;
                            resizeDirection = ResizeDirection.Down;
                        }
                        else
                        {
                            // Draw hand cursor...
                            ParentControl.Cursor = CommonUIUtils.HandCursor;

                            RectangleF nameBounds = new();

                            // The post-midnight part uses the rectangle of the event's second
                            // part, so the balloon sits beside the part that is hovered.
                            if (CalendarUtils.SpansMidnight(start, end) && hitDate.Date != start.Date)
                            {
                                nameBounds = GetEventRectangle(eventAtLocation, false, true);
                            }
                            else
                            {
                                nameBounds = GetEventRectangle(eventAtLocation, false);
                            }

                            // The balloon's top is clamped to WeekMainVerticalPosition and its
                            // height runs to the event's bottom. The detail size is further
                            // limited to ParentControl.Bottom minus the top.
                            nameBounds.Y = Math.Max(nameBounds.Y, WeekMainVerticalPosition);
                            nameBounds.Height = endPoint.Y - nameBounds.Y;

                            SizeF detailSize = new(nameBounds.Width, Math.Min(nameBounds.Height, ParentControl.Bottom - nameBounds.Top));
                            ParentControl.BalloonManager.ShowBalloon<ControlBalloonScheduleDetail>(eventAtLocation, ParentControl, new Rectangle(new Point((int)nameBounds.Location.X, (int)nameBounds.Location.Y), detailSize.ToSize()), BalloonAlignment.Right);
                        }
                        // ... or multiday one. Just find the rectangle.
                    }
                    else {
                        // A multi-day event is a horizontal bar, so its resize zones are its left
                        // and right 5 pixels. No read-only test is made here, but MouseMove checks
                        // the folder before a resize can start.
                        GetMultiDayEventRectangle(eventAtLocation, out _, out _, out _, out _, out _, out Rectangle multiDayEventRectangle);

                        // Check if mouse is at the first/final ResizeBorderWidth pixels of the event and set the cursor.
                        if (e.X >= multiDayEventRectangle.X && e.X < multiDayEventRectangle.X + 5)
                        {
                            ParentControl.Cursor = Cursors.SizeWE;
                            resizeDirection = ResizeDirection.Up;
                        }
                        else if (e.X > multiDayEventRectangle.Right - 5 && e.X <= multiDayEventRectangle.Right)
                        {
                            ParentControl.Cursor = Cursors.SizeWE;
                            resizeDirection = ResizeDirection.Down;
                        }
                        else
                        {
                            // Use start and end of event in this week
                            DateTime eventWeekStart = start;
                            // The bar is clipped to WeekStartDate and WeekEndDate, so the balloon
                            // covers only the part visible this week.
                            if (eventWeekStart < WeekStartDate)
                            {
                                eventWeekStart = WeekStartDate;
                            }
                            int eventWeekStartX = GetXByDateTime(eventWeekStart);

                            DateTime eventWeekEnd = end;
                            if (eventWeekEnd > WeekEndDate)
                            {
                                eventWeekEnd = WeekEndDate;
                            }

                            int eventWeekEndX = GetXByDateTime(eventWeekEnd);

                            // Draw hand cursor...
                            ParentControl.Cursor = CommonUIUtils.HandCursor;

                            Rectangle balloonRectangle = new Rectangle();
                            balloonRectangle.X = eventWeekStartX;
                            balloonRectangle.Y = weekHeaderHeight;
                            // The balloon starts below the week header and reaches down through
                            // the multi-day rows to this event's row. Order 0 gives one
                            // multidayEventHeight, order 2 gives three.
                            balloonRectangle.Height = (multidayEventOrders[eventAtLocation] + 1) * multidayEventHeight;
                            balloonRectangle.Width = eventWeekEndX - eventWeekStartX;

                            Size size = new Size(balloonRectangle.Width, Math.Min(balloonRectangle.Height, ParentControl.Bottom - balloonRectangle.Top));

                            ParentControl.BalloonManager.ShowBalloon<ControlBalloonScheduleDetail>(eventAtLocation, ParentControl, new Rectangle(balloonRectangle.Location, size), BalloonAlignment.Bottom);
                        }

                    }
                    return;
                }
                else
                {
                    // Hover away from any event: the default cursor is restored, and a weather
                    // balloon may appear.
                    ParentControl.Cursor = Cursors.Default;

                    // Check if mouse is at day part of header zone...
                    if (e.Y < weekHeaderHeight && GetDateTime(e.X, e.Y, true, out DateTime hitDate))
                    {
                        DateOnly dateForecast = new DateOnly(hitDate.Year, hitDate.Month, hitDate.Day);
                        // ... and a forecast is available for it
                        if (ParentControl.IsWeatherEnabled && ParentControl.DayForecasts.ContainsKey(dateForecast))
                        {
                            // Show icon only over day columns
                            int column = GetColumn(e.X, e.Y);
                            if (column >= 0)
                            {
                                // The last column has no following column X, so its right edge is
                                // InnerWidth minus 1.
                                int rightEdge = column < internalVisibleDays.Count ? GetColumnX(column + 1) - 1 : InnerWidth - 1;
                                int iconSize = ScaleUtils.Scale(ParentControl, 16);
                                // The balloon covers the scaled icon square, 6 pixels in from the
                                // column's right edge, across the full header height. If the
                                // scaled size is 16 and the right edge is 300, it starts at x 278.
                                Rectangle iconBalloonRect = new Rectangle(rightEdge - iconSize - 6, 0, iconSize, weekHeaderHeight);

                                ParentControl.BalloonManager.ShowBalloon<ControlBalloonWeatherDetail>(ParentControl.DayForecasts[dateForecast], ParentControl, iconBalloonRect, BalloonAlignment.Top);
                                return;
                            }
                        }
                    }

                    // Reached for every miss: outside the header, no forecast, weather disabled or
                    // no column.
                    ParentControl.BalloonManager.HideBalloonWithTimeout();
                }
            }
        }

        /// <summary>
        /// A drag turns a selected, writable event into a move, unless hovering left a resize
        /// cursor, in which case MouseMove handles the resize.
        /// </summary>
        public override void MouseDrag(object sender, MouseEventArgs e)
        {
            if (ParentControl.Cursor == Cursors.SizeNS || ParentControl.Cursor == Cursors.SizeWE) // Can't move NS/WE-resizable event.
            {
                return;
            }
            else if (Mode == UserMode.SelectedExisting && ParentControl.SelectedEvent != null && !ParentControl.SelectedEvent.Folder.IsReadOnly)
            {
                ParentControl.BalloonManager.HideBalloon();

                // Clone the selected event into the current calendar
                if (Control.ModifierKeys.IsDragDropCopyModifier())
                {
                    // With the copy modifier, the event under the pointer joins the selection
                    // before cloning, so it is cloned too.
                    EventItem eventAtLocation = GetEventAtLocation(e.Location);

                    if (eventAtLocation != null)
                    {
                        ParentControl.AddSelectedEvent(eventAtLocation);
                    }

                    CloneSelectedEvents();
                }

                // Dragging and Mode are set before the preview starts, so the next MouseMove
                // already takes the Moving branch.
                Dragging = true;
                Mode = UserMode.Moving;

                ParentControl.BeginDragPreview(ParentControl.SelectedEvents);
            }
        }
		
        /// <summary>
        /// Takes no action when a drag-drop operation ends, whatever its result.
        /// </summary>
        public override void OnDragDropFinished(object data, DragDropEffects result)
        {
        }

        #endregion
    }
}

#pragma warning restore IDE1006
