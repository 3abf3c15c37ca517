using RenriVel.Schedule.Event;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application.Event;
using RenriVel.UI.DataObjects;
using RenriVel.Weather.Objects;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ControlScrollBar = RenriVel.Common.UI.Controls.ControlScrollbar.ControlScrollBar;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel.UI.Controls.Calendar
{
    /// <summary>
    /// Base of the views that <see cref="controlCalendar"/> shows (<see cref="WeekCalendarView"/> and
    /// <see cref="MonthCalendarView"/>). It holds the parent control, its in-place text box and
    /// scrollbar, the interaction mode and the moving/resizing state, and turns the view on and off
    /// when the calendar's view type changes. Drawing, hit-testing and input handling come from the
    /// derived view.
    /// </summary>
    public abstract class CalendarView
    {
        #region Constants

        public const int HOURS_PER_DAY = 24;
        public const int MINUTES_PER_HOUR = 60;
        public const int MINUTES_PER_DAY = HOURS_PER_DAY * MINUTES_PER_HOUR;

        #endregion

        #region Types

        /// <summary>
        /// What the user is doing in the view right now.
        /// </summary>
        public enum UserMode
        {
            Browsing,
            ClickedInCorrectArea,
            DraggedInCorrectArea,
            Creating,
            SelectedExisting,
            SelectingOneEvent,
            ButtonMenuActive,
            InitialEditing,
            Editing,
            Moving,
            ResizingUp,
            ResizingBottom
        }

        #endregion

        #region Fields

        /// <summary>
        /// Start (in the primary time zone) of the event under the pointer when a move began.
        /// </summary>
        protected DateTime startTimeBeforeMove;

        private static readonly Dictionary<WeatherIcon, ImageList> weatherIconImages = new Dictionary<WeatherIcon, ImageList>();

        #endregion

        #region Construction

        protected CalendarView(controlCalendar controlcalendar, TextBoxExCalendar textbox, ControlScrollBar scrollbar)
        {
            this.ParentControl = controlcalendar;
            this.TextBox = textbox;
            this.ScrollBar = scrollbar;

            this.ParentControl.ViewTypeChanged += this.controlCalendar_ViewTypeChanged;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The calendar control this view draws into.
        /// </summary>
        public controlCalendar ParentControl { get; }

        /// <summary>
        /// The parent's in-place text box used to type an event's title.
        /// </summary>
        public TextBoxExCalendar TextBox { get; }

        /// <summary>
        /// The parent's vertical scrollbar.
        /// </summary>
        public ControlScrollBar ScrollBar { get; }

        public UserMode Mode { get; set; }

        /// <summary>
        /// The view types of the parent this view shows; a view may handle two (week and day).
        /// </summary>
        public controlCalendar.ViewType HandledViewType { get; protected set; }

        public controlCalendar.ViewType HandledViewType2 { get; protected set; }

        /// <summary>
        /// True while this view is the one the parent shows.
        /// </summary>
        public bool IsActive { get; private set; }

        /// <summary>
        /// True while selected events are being dragged with the mouse.
        /// </summary>
        public bool Dragging { get; set; }

        public abstract bool IsPaintingToPrinter { get; }

        /// <summary>
        /// The date and time (and whether it lies in the all-day area) of the last right click,
        /// used by the context menu.
        /// </summary>
        public abstract DateTime SelectedDateTimeByRightClick { get; }

        public abstract bool SelectedAllDayByRightClick { get; }

        #endregion

        #region Activation

        private void controlCalendar_ViewTypeChanged(bool refreshVisibleDays)
        {
            if (HandledViewType == ParentControl.ActualViewType || HandledViewType2 == ParentControl.ActualViewType)
            {
                this.Activate(refreshVisibleDays);
            }
            else if (IsActive)
            {
                this.Deactivate();
            }
        }

        /// <summary>
        /// Makes this the shown view and lays it out for the parent's current view type.
        /// </summary>
        public void Activate(bool refreshVisibleDays)
        {
            IsActive = true;
            ViewActivate(refreshVisibleDays);
            Activated();
        }

        /// <summary>
        /// Resolves pending interaction and stops being the shown view.
        /// </summary>
        public void Deactivate()
        {
            ViewDeactivate();
            IsActive = false;
        }

        protected abstract void ViewActivate(bool refreshvisibledays);

        protected abstract void ViewDeactivate();

        /// <summary>
        /// Called when this instance becomes the active view.
        /// </summary>
        public abstract void Activated();

        #endregion

        #region Moving, resizing, creating

        /// <summary>
        /// The selected events changed their times: lays them out again and repaints.
        /// </summary>
        protected void EventsChanged()
        {
            RefreshEvents();
            ParentControl.Invalidate();
        }

        /// <summary>
        /// Shifts the move preview of the given events by delta.
        /// </summary>
        protected void MoveEventsBy(IEnumerable<EventItem> events, TimeSpan delta)
        {
            if (delta == TimeSpan.Zero)
            {
                return;
            }

            ParentControl.MoveDragPreviewBy(events, delta);
            EventsChanged();
        }

        /// <summary>
        /// Writes the moved times to the events and leaves the moving state.
        /// </summary>
        protected void CommitMove()
        {
            ParentControl.CommitDragPreview();
            Mode = UserMode.SelectedExisting;
            EventsChanged();
        }

        /// <summary>
        /// Drops the move preview; the events keep their old times.
        /// </summary>
        protected void CancelMove()
        {
            Dragging = false;
            ParentControl.CancelDragPreview();
            Mode = UserMode.SelectedExisting;
            EventsChanged();
        }

        /// <summary>
        /// Writes the resized times to the selected event and leaves the resizing state.
        /// </summary>
        protected void CommitResize()
        {
            ParentControl.CommitResizePreview();
            Mode = UserMode.SelectedExisting;
            EventsChanged();
        }

        /// <summary>
        /// Drops the resize preview; the event keeps its old times.
        /// </summary>
        protected void CancelResize()
        {
            ParentControl.CancelResizePreview();
            Mode = UserMode.SelectedExisting;
            EventsChanged();
        }

        /// <summary>
        /// The pointer left the view during a move: the move preview is dropped and the selected
        /// events are dragged by drag and drop instead, e.g. onto another calendar.
        /// </summary>
        protected void SwitchFromMovingToDrag(bool draggedOutside)
        {
            ParentControl.CancelDragPreview();
            Dragging = false;
            Mode = UserMode.SelectedExisting;
            ParentControl.Invalidate();

            var data = ScheduleDataObject.Create(ParentControl.SelectedEvents.ToList());
            DragDropEffects result = BaseDataObject.DoDragDrop(ParentControl, data, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll);
            OnDragDropFinished(data, result);
        }

        /// <summary>
        /// Copies every selected event into its calendar and selects the copies, so a following
        /// move moves the copies.
        /// </summary>
        protected void CloneSelectedEvents()
        {
            var clones = new List<EventItem>();
            foreach (EventItem ev in ParentControl.SelectedEvents.ToList())
            {
                var clone = new EventItem(ev, true);
                ev.Folder.EventItems.Add(clone);
                clones.Add(clone);
            }

            ParentControl.SelectedEvent = null;
            foreach (EventItem clone in clones)
            {
                ParentControl.AddSelectedEvent(clone);
            }
        }

        /// <summary>
        /// Stores a new event in the calendar new events go to.
        /// </summary>
        protected void AddNewEvent(EventItem ev)
        {
            ParentControl.FolderNew.EventItems.Add(ev);
        }

        /// <summary>
        /// Splits the text typed in the in-place text box: the first line is the subject, the rest
        /// the body.
        /// </summary>
        protected void ParseTextboxText(out string subject, out string body)
        {
            string text = TextBox.TextWithoutPlaceholder;
            int lineEnd = text.IndexOfAny(new[] { '\r', '\n' });

            if (lineEnd < 0)
            {
                subject = text;
                body = string.Empty;
            }
            else
            {
                subject = text.Substring(0, lineEnd);
                body = text.Substring(lineEnd).TrimStart('\r', '\n');
            }
        }

        /// <summary>
        /// Saves what is being typed, moved or resized (or drops an empty new event), as when the
        /// view loses focus.
        /// </summary>
        protected void SaveOrCancelCurrentEvent()
        {
            Leave(this, EventArgs.Empty);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The header of a time zone column: its label, or its UTC offset such as "UTC+02:00".
        /// </summary>
        protected static string GetTimeZoneHeaderText(TimeZoneInfo timeZone, string label)
        {
            if (!string.IsNullOrEmpty(label))
            {
                return label;
            }

            TimeSpan offset = timeZone.GetUtcOffset(DateTime.UtcNow);
            return "UTC" + (offset < TimeSpan.Zero ? "-" : "+") + offset.ToString(@"hh\:mm");
        }

        /// <summary>
        /// Measures text; GDI text measuring (TextRenderer) serves the screen only, so printing
        /// measures with GDI+.
        /// </summary>
        protected Size MeasureText(Graphics graphics, string text, Font font, Size proposedSize, TextFormatFlags flags, bool paintToPrinter)
        {
            if (paintToPrinter)
            {
                return Size.Ceiling(graphics.MeasureString(text, font, proposedSize));
            }

            return TextRenderer.MeasureText(graphics, text, font, proposedSize, flags);
        }

        /// <summary>
        /// The images of a forecast's weather icon; null for an unknown icon.
        /// </summary>
        public static ImageList GetWeatherIconImage(WeatherIcon icon)
        {
            lock (weatherIconImages)
            {
                if (!weatherIconImages.TryGetValue(icon, out ImageList images))
                {
                    Image image = icon switch
                    {
                        WeatherIcon.Sun => RenriVel.Resources.WeatherIcons.weather,
                        WeatherIcon.SunWithClouds => RenriVel.Resources.WeatherIcons.weather_cloud,
                        WeatherIcon.Clouds => RenriVel.Resources.WeatherIcons.weather_clouds,
                        WeatherIcon.MoreClouds => RenriVel.Resources.WeatherIcons.weather_cloudy,
                        WeatherIcon.Rain => RenriVel.Resources.WeatherIcons.weather_rain,
                        WeatherIcon.Storm => RenriVel.Resources.WeatherIcons.weather_lightning,
                        WeatherIcon.Snow => RenriVel.Resources.WeatherIcons.weather_snow,
                        WeatherIcon.Moon => RenriVel.Resources.WeatherIcons.weather_moon,
                        WeatherIcon.MoonClouds => RenriVel.Resources.WeatherIcons.weather_moon_clouds,
                        WeatherIcon.MoonFog => RenriVel.Resources.WeatherIcons.weather_moon_fog,
                        WeatherIcon.Fog => RenriVel.Resources.WeatherIcons.weather_fog,
                        _ => null
                    };

                    if (image != null)
                    {
                        images = new ImageList();
                        images.AddImageCustomSize(image, image.Size);
                    }
                    weatherIconImages[icon] = images;
                }

                return images;
            }
        }

        #endregion

        #region View members supplied by the derived view

        public abstract void RefreshEvents();

        public abstract void RefreshFonts(bool paintToPrinter);

        /// <summary>
        /// Recomputes the visible part from the parent's selected dates.
        /// </summary>
        public abstract void ForceVisiblePortionUpdate();

        /// <summary>
        /// The time intervals whose events the view shows.
        /// </summary>
        public abstract TimeInterval[] GenerateVisibleIntervals();

        public abstract void SelectedDateChanged(DateTime newSelectedDateStart, DateTime newSelectedDateEnd);

        protected abstract bool IsDateTimeInCurrentView(DateTime datetime);

        public abstract DateTime GetDateTimeAt(Point point, out bool dateOnly);

        public abstract void RemovingSelectedEvent();

        public abstract void GoToEvent(IEvent ev);

        public abstract void GoToToday();

        public abstract void Scale();

        public abstract void AfterCultureChanged();

        #endregion

        #region Parent control events, forwarded by the parent

        public abstract void FolderChanged(object sender, EventArgs e);

        public abstract void Resize(object sender, EventArgs e);

        public abstract void Paint(object sender, PaintEventArgs e);

        public abstract void Leave(object sender, EventArgs e);

        public abstract void Scroll(object sender, ScrollEventArgs e);

        public abstract void MouseDown(object sender, MouseEventArgs e);

        public abstract void MouseMove(object sender, MouseEventArgs e);

        public abstract void MouseUp(object sender, MouseEventArgs e);

        public abstract void MouseDrag(object sender, MouseEventArgs e);

        public abstract void MouseDoubleClick(object sender, MouseEventArgs e);

        public abstract void KeyDown(object sender, KeyEventArgs keyArgs);

        public abstract void KeyPress(object sender, KeyPressEventArgs keyArgs);

        public abstract void TextBoxKeyDown(object sender, KeyEventArgs keyArgs);

        public abstract void ContextMenu(object sender, Point p);

        public abstract void OnDragDropFinished(object data, DragDropEffects result);

        #endregion
    }
}
