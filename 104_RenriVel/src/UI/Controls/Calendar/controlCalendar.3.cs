using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Schedule;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application.Event;
using RenriVel.UI.BalloonDetail;
using RenriVel.Utils;
using RenriVel.Weather;
using RenriVel.Weather.Objects;

namespace RenriVel.UI.Controls.Calendar
{
    public partial class controlCalendar
    {
        #region Events

        public event EventHandler SelectedDateChanged;
        public event DelegateViewTypeChanged ViewTypeChanged;
        public event EventHandler VisibleDaysChanged;
        public event EventHandler<Storage.ItemEventArgs<EventItem>> NewItems;
        public event EventHandler<Storage.ItemEventArgs<EventItem>> RemoveItems;
        public event EventHandler<Storage.ItemEventArgs<EventItem>> RefreshItems;
        public event EventHandler FolderRefresh;
        public event EventHandler FolderChanged;
        public event EventHandler<EventArgs> SelectedEventsChanged;
        public event EventHandler ShownHoursChanged;
        public event EventHandler ShowWorkDaysChanged;
        public event EventHandler ShowUpcomingDaysChanged;
        public event EventHandler SettingsApplied;

        #endregion

        #region Fields

        private readonly global::RenriVel.Settings.Settings settings = Program.Settings;

        private WeekCalendarView weekCalendarView;
        private MonthCalendarView monthCalendarView;
        private ViewType actualViewType = ViewType.Default; // the first view type set (the designer's Week) activates its view

        private readonly IWeatherProvider weatherProvider = Program.WeatherProvider;
        private readonly object weatherLocker = new object();
        private Dictionary<DateOnly, WeatherForecastDayRecord> dayForecasts;
        private string weatherKey;
        private string weatherUnits;
        private Task weatherTask;
        private CancellationTokenSource weatherTaskCancellation;

        private BalloonManager balloonManager;

        private Point mouseDownLocation;
        private bool mouseDragStarted;

        private DateTime selectedDateStart;
        private DateTime selectedDateEnd;

        private int shownHours = 8;
        private int gridHeight = 30;

        #endregion

        #region Properties

        /// <summary>
        /// The number of hours the week view shows in its visible height.
        /// </summary>
        public int ShownHours
        {
            get => shownHours;
            set
            {
                if (shownHours != value)
                {
                    shownHours = value;
                    ShownHoursChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The grid step in minutes, one of <see cref="CalendarGranularityValues"/>.
        /// </summary>
        public int GridHeight
        {
            get => gridHeight;
            set
            {
                if (gridHeight != value)
                {
                    gridHeight = value;
                    activeView?.RefreshEvents();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The first shown time of day of the week view.
        /// </summary>
        public TimeSpan WeekStartHour
        {
            get => weekCalendarView.WeekStartHour;
            set => weekCalendarView.WeekStartHour = value;
        }

        public DayOfWeek WeekFirstDayOfWeek { get; set; } = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;

        /// <summary>
        /// The rule for the first week of the year; null follows the culture.
        /// </summary>
        public CalendarWeekRule? WeekRule { get; set; }

        public DateTime WorkTimeStart { get; set; }

        public DateTime WorkTimeEnd { get; set; }

        public int MonthViewWeeks { get; set; }

        /// <summary>
        /// True when events take the colour of their category before that of their calendar.
        /// </summary>
        public bool UseCategoryColors { get; set; }

        /// <summary>
        /// Shows the detail balloons of events and weather over the calendar.
        /// </summary>
        public BalloonManager BalloonManager => balloonManager ??= new BalloonManager(this);

        public bool ShowBalloons
        {
            get => BalloonManager.ShowBalloons;
            set => BalloonManager.ShowBalloons = value;
        }

        public int BalloonsShowInterval
        {
            get => BalloonManager.ShowInterval;
            set => BalloonManager.ShowInterval = value;
        }

        public bool IsWeatherEnabled { get; private set; }

        /// <summary>
        /// The loaded forecast by day; empty until a forecast was loaded.
        /// </summary>
        public Dictionary<DateOnly, WeatherForecastDayRecord> DayForecasts
        {
            get
            {
                lock (weatherLocker)
                {
                    return dayForecasts ?? new Dictionary<DateOnly, WeatherForecastDayRecord>();
                }
            }
        }

        #endregion

        #region Time zones

        public global::RenriVel.Settings.Settings Settings => settings;

        /// <summary>
        /// The time zone the calendar shows times in: the one chosen in the settings, or the
        /// system's.
        /// </summary>
        public TimeZoneInfo PrimaryTimeZone { get; private set; } = TimeZoneInfo.Local;

        public bool PrimaryTimeZoneIsLocal => PrimaryTimeZone.Id == TimeZoneInfo.Local.Id;

        public IReadOnlyCollection<TimeZoneInfo> SystemTimeZones => Program.SystemTimeZones;

        /// <summary>
        /// Takes the primary time zone from the settings; an unset or unknown zone gives the
        /// system's. Returns true when it changed.
        /// </summary>
        public bool RefreshPrimaryTimeZoneFromSettings()
        {
            TimeZoneInfo timeZone = Program.SystemTimeZones.FirstOrDefault(x => x.Id == settings.CalendarPrimaryTimeZoneId) ?? TimeZoneInfo.Local;
            if (timeZone.Id == PrimaryTimeZone.Id)
            {
                return false;
            }

            PrimaryTimeZone = timeZone;
            return true;
        }

        /// <summary>
        /// An event's start and end in the primary time zone; while it is moved or resized, its
        /// preview times.
        /// </summary>
        public void GetStartAndEndDateInPrimaryTimeZone(IScheduleObject item, out DateTime start, out DateTime end)
        {
            if (item is EventItem eventItem && previewTimes.TryGetValue(eventItem, out var preview))
            {
                // Floating times keep their wall-clock value in every zone.
                start = eventItem.StartTimeZone == TimeZoneConvert.Floating ? preview.StartLocal : CalendarUtils.ConvertFromLocalToTimeZone(preview.StartLocal, PrimaryTimeZone);
                end = eventItem.EndTimeZone == TimeZoneConvert.Floating ? preview.EndLocal : CalendarUtils.ConvertFromLocalToTimeZone(preview.EndLocal, PrimaryTimeZone);
                return;
            }

            CalendarUtils.GetEventStartAndEndDateInTimeZone(item, PrimaryTimeZone, out start, out end);
        }

        public DateTime ConvertFromPrimaryToLocalTimeZone(DateTime dateTime)
        {
            return PrimaryTimeZone.ConvertTimeToLocalTimeZone(dateTime);
        }

        #endregion

        #region Selection

        /// <summary>
        /// The selected events; the first one is <see cref="SelectedEvent"/>.
        /// </summary>
        public List<EventItem> SelectedEvents { get; } = new List<EventItem>();

        /// <summary>
        /// The (first) selected event; setting it makes it the only selected one, null clears the
        /// selection.
        /// </summary>
        public EventItem SelectedEvent
        {
            get => SelectedEvents.Count > 0 ? SelectedEvents[0] : null;
            set
            {
                SelectedEvents.Clear();
                if (value != null)
                {
                    SelectedEvents.Add(value);
                }
                SelectedEventChanged();
            }
        }

        public void AddSelectedEvent(EventItem item)
        {
            if (!SelectedEvents.Contains(item))
            {
                SelectedEvents.Add(item);
                SelectedEventChanged();
            }
        }

        public void RemoveSelectedEvent(EventItem item)
        {
            if (SelectedEvents.Remove(item))
            {
                SelectedEventChanged();
            }
        }

        public bool SelectedEventsContainsItem(EventItem item) => SelectedEvents.Contains(item);

        /// <summary>
        /// The selection or the selected event changed: tells the listeners and repaints.
        /// </summary>
        public void SelectedEventChanged()
        {
            SelectedEventsChanged?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }

        /// <summary>
        /// The selected time range, in the primary time zone.
        /// </summary>
        public DateTime SelectedDateStart
        {
            get => selectedDateStart;
            set => SetSelectedDate(value, selectedDateEnd);
        }

        public DateTime SelectedDateEnd
        {
            get => selectedDateEnd;
            set => SetSelectedDate(selectedDateStart, value);
        }

        /// <summary>
        /// The start of the selected range; setting it selects that point, which the shown view
        /// widens to one grid cell.
        /// </summary>
        public DateTime SelectedDate
        {
            get => SelectedDateStart;
            set => SetSelectedDate(value, value);
        }

        /// <summary>
        /// Selects a range and lets the shown view snap it to its grid and follow it.
        /// </summary>
        public void SetSelectedDate(DateTime start, DateTime end)
        {
            DateTime visibleStart = VisiblePartStart, visibleEnd = VisiblePartEnd;
            SetSelectedDateInternal(start, end);
            activeView?.SelectedDateChanged(start, end);
            // The listeners (the navigation's range text) read the visible days too, which the view moves only now.
            if (visibleStart != VisiblePartStart || visibleEnd != VisiblePartEnd)
            {
                SelectedDateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Stores the selected range without telling the views; raises SelectedDateChanged when it
        /// changed.
        /// </summary>
        public void IncreaseSelectedDateBy(TimeSpan span)
        {
            SetSelectedDate(SelectedDateStart + span, SelectedDateEnd + span);
        }

        public void DecreaseSelectedDateBy(TimeSpan span)
        {
            SetSelectedDate(SelectedDateStart - span, SelectedDateEnd - span);
        }

        public void SetSelectedDateInternal(DateTime start, DateTime end)
        {
            if (selectedDateStart == start && selectedDateEnd == end)
            {
                return;
            }

            selectedDateStart = start;
            selectedDateEnd = end;
            SelectedDateChanged?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }

        #endregion

        #region Construction, views

        public controlCalendar()
        {
            InitializeComponent();

            weekCalendarView = new WeekCalendarView(this, textBoxEdit, scrollBar);
            monthCalendarView = new MonthCalendarView(this);
        }

        /// <summary>
        /// The shown view: the one that activated itself for the current view type.
        /// </summary>
        private CalendarView activeView => weekCalendarView != null && weekCalendarView.IsActive ? weekCalendarView : null;

        public WeekCalendarView WeekView => weekCalendarView;

        public MonthCalendarView MonthView => monthCalendarView;

        IWeekCalendarView IControlCalendar.WeekView => weekCalendarView;

        /// <summary>
        /// The view type shown; Default is taken as the week view. A change lets the views
        /// activate or deactivate themselves and recompute the visible days.
        /// </summary>
        public ViewType ActualViewType
        {
            get => actualViewType;
            set
            {
                if (value == ViewType.Default)
                {
                    value = ViewType.Week;
                }

                if (actualViewType != value)
                {
                    actualViewType = value;
                    ViewTypeChanged?.Invoke(true);
                }
            }
        }

        private int updateCount;

        /// <summary>
        /// Groups several changes into one repaint, at the matching <see cref="EndUpdate"/>.
        /// </summary>
        public void BeginUpdate()
        {
            updateCount++;
        }

        public void EndUpdate()
        {
            if (--updateCount == 0)
            {
                Invalidate();
            }
        }

        /// <summary>
        /// The days the shown view shows, in order.
        /// </summary>
        public List<DateTime> VisibleDays { get; } = new List<DateTime>();

        /// <summary>
        /// Start of the first and end of the last visible day.
        /// </summary>
        public DateTime VisiblePartStart => VisibleDays.Count > 0 ? VisibleDays[0] : default;

        public DateTime VisiblePartEnd => VisibleDays.Count > 0 ? VisibleDays[VisibleDays.Count - 1].AddDays(1) : default;

        public void SetVisibleDays(DateTime[] days)
        {
            VisibleDays.Clear();
            VisibleDays.AddRange(days);
            VisibleDaysChanged?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }

        #endregion

        #region Display options

        private bool showUpcomingDays;
        private bool showWorkDaysOnly;
        private global::RenriVel.Common.UI.Themes.CalendarColors.ICalendarColors calendarColors;

        /// <summary>
        /// The theme colours the calendar paints with (the active theme's until the theme setter
        /// gives others); a change repaints.
        /// </summary>
        public global::RenriVel.Common.UI.Themes.CalendarColors.ICalendarColors CalendarColors
        {
            get => calendarColors ?? global::RenriVel.Common.UI.Themes.ThemeManager.Instance.GetActiveTheme(this).CalendarColors;
            set
            {
                calendarColors = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The folder new events are created in.
        /// </summary>
        public Storage.Application.Folder FolderNew { get; set; }

        /// <summary>
        /// The week view starts today instead of at the start of the selected week.
        /// </summary>
        public bool ShowUpcomingDays
        {
            get => showUpcomingDays;
            set
            {
                if (showUpcomingDays != value)
                {
                    showUpcomingDays = value;
                    ShowUpcomingDaysChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The week view shows only the work days.
        /// </summary>
        public bool ShowWorkDaysOnly
        {
            get => showWorkDaysOnly;
            set
            {
                if (showWorkDaysOnly != value)
                {
                    showWorkDaysOnly = value;
                    ShowWorkDaysChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        #endregion

        #region Move and resize previews

        /// <summary>
        /// Local start and end shown for events being moved or resized; written to the events
        /// only on commit.
        /// </summary>
        private readonly Dictionary<EventItem, (DateTime StartLocal, DateTime EndLocal)> previewTimes = new Dictionary<EventItem, (DateTime StartLocal, DateTime EndLocal)>();

        public DateTime ResizePreviewStartLocal => SelectedEvent != null && previewTimes.TryGetValue(SelectedEvent, out var preview) ? preview.StartLocal : default;

        public DateTime ResizePreviewEndLocal => SelectedEvent != null && previewTimes.TryGetValue(SelectedEvent, out var preview) ? preview.EndLocal : default;

        /// <summary>
        /// Starts resizing the selected event from its current times.
        /// </summary>
        public void BeginResizePreview()
        {
            previewTimes.Clear();
            previewTimes[SelectedEvent] = (SelectedEvent.StartLocal, SelectedEvent.EndLocal);
        }

        public void SetLocalStartForSelectedEvent(DateTime start)
        {
            SetStartAndEndLocalForSelectedEvent(start, ResizePreviewEndLocal);
        }

        public void SetLocalEndForSelectedEvent(DateTime end)
        {
            SetStartAndEndLocalForSelectedEvent(ResizePreviewStartLocal, end);
        }

        public void SetStartAndEndLocalForSelectedEvent(DateTime start, DateTime end)
        {
            previewTimes[SelectedEvent] = (start, end);
            Invalidate();
        }

        public void CommitResizePreview()
        {
            CommitPreview();
        }

        public void CancelResizePreview()
        {
            previewTimes.Clear();
            Invalidate();
        }

        /// <summary>
        /// Starts moving the given events from their current times.
        /// </summary>
        public void BeginDragPreview(IEnumerable<EventItem> events)
        {
            previewTimes.Clear();
            foreach (EventItem item in events)
            {
                previewTimes[item] = (item.StartLocal, item.EndLocal);
            }
        }

        public void MoveDragPreviewBy(IEnumerable<EventItem> events, TimeSpan delta)
        {
            foreach (EventItem item in events)
            {
                if (previewTimes.TryGetValue(item, out var preview))
                {
                    previewTimes[item] = (preview.StartLocal + delta, preview.EndLocal + delta);
                }
            }
            Invalidate();
        }

        public void CommitDragPreview()
        {
            CommitPreview();
        }

        public void CancelDragPreview()
        {
            previewTimes.Clear();
            Invalidate();
        }

        /// <summary>
        /// Writes the previewed times to the events whose times changed.
        /// </summary>
        private void CommitPreview()
        {
            var previews = previewTimes.ToList();
            previewTimes.Clear();

            foreach (var preview in previews)
            {
                if (preview.Key.StartLocal != preview.Value.StartLocal || preview.Key.EndLocal != preview.Value.EndLocal)
                {
                    preview.Key.SetStartAndEndLocal(preview.Value.StartLocal, preview.Value.EndLocal);
                }
            }

            Invalidate();
        }

        #endregion

        #region Control events, forwarded to the shown view

        private void controlCalendar_Load(object sender, EventArgs e)
        {
            // The views activate themselves for the current view type.
            ViewTypeChanged?.Invoke(true);
        }

        private void controlCalendar_Paint(object sender, PaintEventArgs e)
        {
            activeView?.Paint(sender, e);
        }

        private void controlCalendar_Resize(object sender, EventArgs e)
        {
            activeView?.Resize(sender, e);
        }

        private void controlCalendar_MouseDown(object sender, MouseEventArgs e)
        {
            mouseDownLocation = e.Location;
            mouseDragStarted = false;
            activeView?.MouseDown(sender, e);
        }

        /// <summary>
        /// A move of the left button past the system drag size starts a drag once per press.
        /// </summary>
        private void controlCalendar_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && !mouseDragStarted &&
                (Math.Abs(e.X - mouseDownLocation.X) >= SystemInformation.DragSize.Width ||
                 Math.Abs(e.Y - mouseDownLocation.Y) >= SystemInformation.DragSize.Height))
            {
                mouseDragStarted = true;
                activeView?.MouseDrag(sender, e);
            }

            activeView?.MouseMove(sender, e);
        }

        private void controlCalendar_MouseUp(object sender, MouseEventArgs e)
        {
            mouseDragStarted = false;
            activeView?.MouseUp(sender, e);
        }

        private void controlCalendar_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            activeView?.MouseDoubleClick(sender, e);
        }

        private void controlCalendar_KeyDown(object sender, KeyEventArgs e)
        {
            activeView?.KeyDown(sender, e);
        }

        private void scrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            activeView?.Scroll(sender, e);
        }

        private void textBoxEdit_KeyDown(object sender, KeyEventArgs e)
        {
            activeView?.TextBoxKeyDown(sender, e);
        }

        private void textBoxEdit_Leave(object sender, EventArgs e)
        {
            activeView?.Leave(sender, e);
        }

        #endregion
    }
}
