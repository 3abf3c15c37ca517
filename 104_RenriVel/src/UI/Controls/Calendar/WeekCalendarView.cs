/*
 * Implements the week and day view of a calendar control. It works out which dates are visible,
 * optionally padding them with preview days from the neighbouring period, and turns the start hour
 * into a scroll position. It also owns the fonts, pens, brushes and pixel metrics used to paint
 * the day columns, the hours panel and the events. updateUnitScale drives the layout: it rebuilds
 * the time-zone list through EnsureHoursPanelTimeZones when settings changed, recreates fonts when
 * the screen/printer mode changed, scales the base pixel values, and last rebuilds the pens and
 * brushes in initGraphicObjects. The constructor runs this chain once for the screen, while theme
 * and time-zone setting changes only set flags. Dispose releases the pens and brushes and
 * unsubscribes from the theme manager.
 */
using RenriVel.Schedule;
using RenriVel.Schedule.Event;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Themes;
using RenriVel.Resources.UI;
using RenriVel.Utils;
using static RenriVel.Utils.CalendarUtils;
using RenriVel.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using MemberLogging = System.Runtime.CompilerServices.CallerMemberNameAttribute;
using SourcePosLogging = System.Runtime.CompilerServices.CallerLineNumberAttribute;
using SourcePathLogging = System.Runtime.CompilerServices.CallerFilePathAttribute;

namespace RenriVel.UI.Controls.Calendar
{
    public partial class WeekCalendarView : CalendarView, IDisposable, IWeekCalendarView
    {
        #region Fields

        /// <summary>
        /// Raised by the HoursPanelWidth setter, and only when the width actually changes.
        /// </summary>
        public event EventHandler HoursPanelWidthChanged;

        /// <summary>
        /// Starts at 56 pixels. updateUnitScale replaces it with a measured width whenever it is
        /// given a Graphics object.
        /// </summary>
        private int hoursPanelWidth = 56;

        /// <summary>
        /// The layout metrics from here down are reset by updateUnitScale on every call to base
        /// values in unscaled pixels, then multiplied by the control's scale factor unless painting
        /// to a printer. Because of the reset, repeated calls never compound the scaling.
        /// </summary>
        private int weekHeaderHeight;
        private int eventRightLeftMargin;
        private int middleTextMargin;
        private int splitterBarHeight;
        private int eventHeaderHeight;
        private int eventItemYAxisMargin;
        private int eventItemYAxisTopBottomMargin;
        private int additionalIconAndTextMarginBetween;
        private int eventHeaderCategoryHeight;
        private int multidayEventHeight;
        private int multidayEventItemYAxisMargin;
        private int minEventHeight;
        private int shortEventLeftMarginWidth;
        private int minWidthForCaption;
        private int minWidthForAdditionalText;
        private int minWidthForAdditionalTextWithIcon;
        private int eventCategoryWidth;
        private int eventCategoryWidthMargin;
        private int eventCategoryHeight;
        private int eventIconsHeight;
        private int nowLineCircleDiameter;
        private int ellipseTopHeaderDiameter;
        private int freeRightEventSpaceScaled;
        private int skippingHourLabelRate = 1;

        /// <summary>
        /// Every font below is recreated by RefreshFonts, for either screen or printer sizes.
        /// </summary>
        private Font fontCaptionItalic;
        private Font fontCaptionSemibold;
        private Font fontCaptionSemiboldStrikethrough;
        private Font fontCaptionRegular;
        private Font fontCaptionBold;
        private Font fontHours;
        private Font fontHeader;
        private Font fontAllDayInHeader;
        private Font fontLabelHours;
        private Font fontLabelMinutes;

        /// <summary>
        /// The pens and brushes are disposed and recreated together by initGraphicObjects from the
        /// parent control's colour preset, and Dispose releases them.
        /// </summary>
        private Pen penStrongerLine;
        private Pen penLighterLine;
        private Pen penVeryLightLine;
        private Pen penDarkerLine;
        private Pen penHeaderBorder;
        private Brush brushHeader;
        private SolidBrush brushBackgroundHours;
        private SolidBrush brushBackgroundOffHours;
        private SolidBrush brushBackgroundActive;
        private Brush brushBackgroundToday;
        private Brush brushBackgroundAllDay;
        private SolidBrush brushBackgroundDayEllipse;
        private SolidBrush brushBackgroundSubheader;
        private SolidBrush brushSplitterLine;

        /// <summary>
        /// For monthcalendars, this is the date of the week in the week row. For other views, this is the first
        /// day of the displayed week.
        /// </summary>
        public DateTime WeekStartDate
        {
            get
            {
                // When no day is visible, DateTime.MinValue is returned rather than throwing on
                // the empty list.
                if (this.VisibleDays.Count > 0)
                {
                    return this.VisibleDays[0];
                }
                else
                {
                    return DateTime.MinValue;
                }
            }
        }

        /// <summary>
        /// The width in pixels of the panel which displays the time of the events appearing next to them.
        /// </summary>
        [DefaultValue(56)]
        public int HoursPanelWidth
        {
            get => this.hoursPanelWidth;
            set
            {
                if (value != this.hoursPanelWidth)
                {
                    this.hoursPanelWidth = value;
                    this.HoursPanelWidthChanged?.Invoke(this, new EventArgs());
                    this.RefreshEvents();
                }
            }
        }

        [DefaultValue(8)]
        public int FreeRightEventSpace { get; set; } = 8;

        /// <summary>
        /// For Work week, this is the date of the last day displayed.
        /// For month calendars, this is the date of the week in the week row.
        /// </summary>
        public DateTime WeekEndDate
        {
            get
            {
                if (this.VisibleDays.Count > 0)
                {
                    // Subtracting one millisecond and adding one day gives the last instant of the
                    // last visible day. If that day is stored as midnight of day D, the result is
                    // D at 23:59:59.999.
                    return this.VisibleDays[this.VisibleDays.Count - 1] - new TimeSpan(0, 0, 0, 0, 1) + new TimeSpan(1, 0, 0, 0);
                }
                else
                {
                    return DateTime.MinValue;
                }
            }
        }

        /// <summary>
        /// Same rules as WeekStartDate and WeekEndDate, but over internalVisibleDays, so these
        /// bounds include any preview days from the neighbouring periods.
        /// </summary>
        public DateTime internalWeekStartDate => this.internalVisibleDays.Count > 0 ? this.internalVisibleDays[0] : DateTime.MinValue;
        public DateTime internalWeekEndDate => this.internalVisibleDays.Count > 0 ? this.internalVisibleDays[this.internalVisibleDays.Count - 1] - new TimeSpan(0, 0, 0, 0, 1) + new TimeSpan(1, 0, 0, 0) : DateTime.MinValue;

        /// <summary>
        /// The time which will be at the top. One can use this to display the calendar centered on a time period.
        /// </summary>
        public TimeSpan WeekStartHour
        {
            get => this.weekStartHour;

            set
            {
                this.weekStartHour = value;
                // Maps the time of day onto the scrollable height as a fraction of 24 hours. For
                // example, 08:00 is 1/3 of a day, so a virtualHeight of 2400 gives 800. The result
                // is capped at ScrollBar.Maximum.
                var newValue = (int)(this.virtualHeight * (float)this.weekStartHour.TotalDays);
                if (newValue > ScrollBar.Maximum)
                {
                    newValue = ScrollBar.Maximum;
                }

                // The value is always stored, but the scroll bar only moves while this view is
                // active.
                if (IsActive)
                {
                    ScrollBar.Value = newValue;
                }
            }
        }

        /// <summary>
        /// Backing field for WeekStartHour. The constructor writes it directly, so no scrolling
        /// happens during construction.
        /// </summary>
        private TimeSpan weekStartHour;


        /// <summary>
        /// The width of a week day column.
        /// </summary>
        private float WeekColumnWidth
        {
            get
            {
                // When printing, the width comes from the paint rectangle instead of the on-screen
                // client area, and it is not clamped at zero.
                if (this.paintOptions?.PaintToPrinter == true)
                {
                    return (float)(this.PaintRectangle.Width - this.hoursPanelWidth) / (float)this.VisibleDays.Count;
                }

                // Splits the space right of the hours panel evenly between the days. For example,
                // an InnerWidth of 856 with a 56-pixel panel and 7 days gives 800 / 7 ≈ 114.3
                // pixels per column. A panel wider than the client area gives 0 rather than a
                // negative width.
                return Math.Max(0f, (float)(this.InnerWidth - this.hoursPanelWidth) / (float)this.VisibleDays.Count);
            }
        }

        /// <summary>
        /// Width of the area right of the hours panel, excluding the scroll bar.
        /// </summary>
        private int HorizontalScrollWidth => this.InnerWidth - this.hoursPanelWidth;

        [DefaultValue(false)]
        public bool SingleDayOnlyHeader { get; set; }

        /// <summary>
        /// The client width of a week day column. (if a free space for the right is to reserved)
        /// </summary>
        private float WeekColumnClientWidth => this.WeekColumnWidth - this.freeRightEventSpaceScaled;

        /// <summary>
        /// The index of the column which corresponds to today's date.
        /// </summary>
        public int SelectedColumn
        {
            get
            {
                // Compares date parts only, so the time of day in SelectedDate does not matter.
                // Returns -1 when the selected date is outside the visible days.
                var dayCounter = 0;
                foreach (var date in this.VisibleDays)
                {
                    if (this.ParentControl.SelectedDate.Date == date.Date)
                    {
                        return dayCounter;
                    }

                    dayCounter++;
                }

                return -1;
            }
        }

        /// <summary>
        /// Client width minus the vertical scroll bar.
        /// </summary>
        public int InnerWidth => this.ParentControl.ClientSize.Width - this.ScrollBar.Width;

        public int InnerHeight => this.ParentControl.ClientSize.Height;

        /// <summary>
        /// The position in pixels of the bar between the upper and lower half of the week view, which can be dragged
        /// by the user. This position determines the height of the upper and lower parts. Set this to 0
        /// to make the lower part the only one visible, and set this to int.MaxValue to make only the upper part
        /// visible.
        /// </summary>
        /// <remarks>The WeekView can have several display modes (which part is visible), which are dictated
        /// by this value and the height of the control.
        /// If painting to a printer, the returned value may not equal to setter's value, the printer does some calculations
        /// which make the returned value lower with (possibly) as much as 2 pixels. This also applies to
        /// the case when the user drags the bar at runtime.</remarks>
        public int WeekMainVerticalPosition
        {
            get
            {
                if (this.paintOptions?.PaintToPrinter == true)
                {
                    // In printer mode the stored value is lowered by splitterBarHeight - 1. With
                    // the unscaled printer splitter height of 2, the getter returns one pixel less
                    // than was set.
                    return this.weekMainVerticalPosition - this.splitterBarHeight + 1;
                }
                else
                {
                    return this.weekMainVerticalPosition;
                }
            }

            set => this.weekMainVerticalPosition = value;
        }

        /// <summary>The vertical size in pixels of the upper part (all day events). If this is 0, then only
        /// the lower part (timed events) are visible.</summary>
        private int WeekMainVisibleHeight
        {
            get
            {
                // Clamped at zero, so a splitter position below the control's height never
                // produces a negative height.
                var result = this.InnerHeight - this.WeekMainVerticalPosition;
                return result > 0 ? result : 0;
            }
        }

        private bool changingSelectedDate;
        /// <summary>
        /// Set to Week by the constructor. internalVisibleDays reads it to choose a one-day preview
        /// span (Day) or a seven-day span (otherwise).
        /// </summary>
        private RealMode actualRealMode;

        /// <summary>
        /// Returns a <see cref="RealMode"/> which indicates
        /// whether this week is displayed with more than 5 days,
        /// in which case we have to hide the "All-day" label.
        /// </summary>
        public RealMode ActualRealMode => this.actualRealMode;

        /// <summary>
        /// A list assigned to this view takes precedence over the parent control's visible days.
        /// </summary>
        public List<DateTime> VisibleDays => this.visibleDays ?? ParentControl.VisibleDays;

        private List<DateTime> internalVisibleDays
        {
            get
            {
                // Without any preview option the plain visible days are returned, the same list
                // instance as VisibleDays.
                if (!this.ParentControl.PreviewEventsFromPreviousTimePeriod && !this.ParentControl.PreviewEventsFromNextTimePeriod)
                {
                    return this.VisibleDays;
                }

                var publicvisibleDays = new List<DateTime>();
                if (this.ParentControl.PreviewEventsFromPreviousTimePeriod)
                {
                    // The preview before the period covers the offsets -span .. -1 from the first
                    // visible day, where span is 1 in Day mode and 7 otherwise. In Week mode with
                    // i = 0..6 these are -7 .. -1.
                    for (var i = 0; i < (this.actualRealMode == RealMode.Day ? 1 : 7); i++)
                    {
                        // The work-day filter uses position i counted from WeekFirstDayOfWeek, not
                        // the DayOfWeek of the date being added.
                        var dayofweek = (i + (int)this.ParentControl.WeekFirstDayOfWeek) % 7;
                        if (!this.ParentControl.ShowWorkDaysOnly || (this.ParentControl.ShowWorkDaysOnly && this.ParentControl.WorkDays[dayofweek]))
                        {
                            try
                            {
                                publicvisibleDays.Add(this.ParentControl.VisibleDays[0] + new TimeSpan(-(this.actualRealMode == RealMode.Day ? 1 : 7) + i, 0, 0, 0));
                            }
                            catch (ArgumentOutOfRangeException)
                            {
                                // Stops adding preview days when the parent has no visible days
                                // (the list indexer throws) or the date arithmetic would leave the
                                // DateTime range.
                                break;
                            }
                        }
                    }
                }

                //"visibleDays" is always a contiguous series of days.
                foreach (var day in this.VisibleDays)
                {
                    // The preview days before and after are placed around the real visible days,
                    // so the resulting list stays in chronological order.
                    publicvisibleDays.Add(day);
                }

                if (this.ParentControl.PreviewEventsFromNextTimePeriod)
                {
                    for (var i = 0; i < (this.actualRealMode == RealMode.Day ? 1 : 7); i++)
                    {
                        var dayofweek = (i + (int)this.ParentControl.WeekFirstDayOfWeek) % 7;
                        if (!this.ParentControl.ShowWorkDaysOnly || (this.ParentControl.ShowWorkDaysOnly && this.ParentControl.WorkDays[dayofweek]))
                        {
                            try
                            {
                                // The preview after the period is offset from the first visible
                                // day, not the last one. In Week mode it covers first + 7 .. first
                                // + 13, and in Day mode first + 1.
                                publicvisibleDays.Add(this.ParentControl.VisibleDays[0] + new TimeSpan((this.actualRealMode == RealMode.Day ? 1 : 7) + i, 0, 0, 0));
                            }
                            catch (ArgumentOutOfRangeException)
                            {
                                break;
                            }
                        }
                    }
                }

                return publicvisibleDays;
            }
        }

        /// <summary>
        /// Zero until EnsureHoursPanelTimeZones has built the list, and again after
        /// RefreshTimeZonesFromSettings clears it.
        /// </summary>
        public int TimeZonesCount => this.displayTimeZones.Count;

        /// <summary>
        /// Paint options, when present, supply the clip rectangle used for printing or partial
        /// painting. Otherwise the parent's full client rectangle is used.
        /// </summary>
        public Rectangle PaintRectangle => this.paintOptions?.ClipRectangle ?? this.ParentControl.ClientRectangle;

        /// <summary>
        /// The area of the calendar that should be considered in printing.
        /// </summary>
        protected Rectangle ClipRectangle => this.IsPaintingToPrinter ? PaintRectangle.Inset(printClipInset) : PaintRectangle;
        /// <summary>
        /// Requires both paint options and their printer flag. Screen painting with options set
        /// still counts as screen.
        /// </summary>
        public override bool IsPaintingToPrinter => this.paintOptions != null && this.paintOptions.PaintToPrinter;

        private SolidBrush brushBackgroundHoursPanel = null;

        private readonly Pen blackPen = Pens.Black;

        /// <summary>
        /// Per-event layout results, keyed by event instance.
        /// </summary>
        private readonly Dictionary<IEvent, EventSizeAndLocation> eventsSizesAndLocations;
        private readonly Dictionary<IEvent, int> multidayEventOrders;
        /// <summary>
        /// Coloured busy time ranges grouped by day key.
        /// </summary>
        private readonly Dictionary<DateTime, List<(DateTime Start, DateTime End, Color Color)>> busyBackgroundRangesByDay;
        private int AllDayBusyBackgroundAlpha = 38;

        /// <summary>
        /// Hours-panel time zones in drawing order: the enabled non-primary zones in reverse of
        /// their stored order, then the primary zone as the last entry.
        /// </summary>
        private readonly List<DisplayTimeZone> displayTimeZones = new List<DisplayTimeZone>();

        /// <summary>
        /// True when the calendar's primary time zone is the local one.
        /// </summary>
        private bool primaryTimeZoneIsLocal = true;

        private Image locationImage;
        private List<DateTime> visibleDays;

        /// <summary>
        /// Null outside printing or option-driven painting. Several getters switch to printer rules
        /// when it is set with PaintToPrinter.
        /// </summary>
        private CalendarPaintOptions paintOptions;

        private int timeWidth;
        private int virtualHeight;
        private int fontHeight;
        private bool handlingDoubleClick;
        private bool selectedExistingOnlyByMouseDown;
        private bool resetSelectionOnMouseUp = false;

        private bool updateUnitScaleOnNextPaint;
        private bool updateGraphicObjectsOnNextPaint;
        /// <summary>
        /// Null until fonts are first created. After that it records whether the current fonts were
        /// sized for a printer, so updateUnitScale can tell when to recreate them.
        /// </summary>
        private bool? fontsCreatedForPrinter;

        private DateTime markSelectionDate;
        private DateTime internalSelectedStartDate;
        private DateTime internalSelectedEndDate;
        private Point lastClickLocation;
        private ResizeDirection resizeDirection = ResizeDirection.Up;
        private int weekMainVerticalPosition;
        private DateTime lastSelectedDateTimeByRightClick;
        private bool lastSelectedAllDayByRightClick = false;
        private int touchScrollOffset;
        private bool draggingSelectedEventWithItsSecondPart;

        private TouchScrollHorizontalDirection touchScrollHorizontalDirection = TouchScrollHorizontalDirection.None;
        private bool inertiaScrollStepStarted;

        #endregion

        #region Construction, destruction

        public WeekCalendarView(controlCalendar controlcalendar, TextBoxExCalendar textbox, RenriVel.Common.UI.Controls.ControlScrollbar.ControlScrollBar scrollbar)
            : base(controlcalendar, textbox, scrollbar)
        {
            // The constructor order matters. The theme subscription and fonts come first, then the
            // start-date update, then updateUnitScale, which needs the fonts to measure text
            // heights.
            this.Mode = UserMode.Browsing;

            this.HandledViewType = controlCalendar.ViewType.Week;
            this.HandledViewType2 = controlCalendar.ViewType.Day;

            this.resizeDirection = ResizeDirection.Up;

            this.actualRealMode = RealMode.Week;

            this.multidayEventOrders = new Dictionary<IEvent, int>();
            this.busyBackgroundRangesByDay = new Dictionary<DateTime, List<(DateTime Start, DateTime End, Color Color)>>();
            this.eventsSizesAndLocations = new Dictionary<IEvent, EventSizeAndLocation>();

            // Assigned to the field, not the property, so no scroll-bar value is set before layout
            // exists.
            this.weekStartHour = new TimeSpan(8, 0, 0);

            // In design mode no theme-change handler is attached.
            if (!UIUtils.DesignMode)
            {
                ThemeManager.Instance.ThemeChanged += this.ThemeManager_ThemeChanged;
            }
            // Fonts are created for the screen here. This sets fontsCreatedForPrinter to false, so
            // the updateUnitScale(false) call below does not create them a second time.
            RefreshFonts(false);
            this.createImages();

            ParentControl.ShownHoursChanged += this.controlCalendar_ShownHoursChanged;
            ParentControl.ShowWorkDaysChanged += this.controlCalendar_ShowWorkDaysChanged;
            ParentControl.ShowUpcomingDaysChanged += this.controlCalendar_ShowUpcomingDaysChanged;

            UpdateWeekStartDate(true, false);
            // Called without a Graphics object, so the hours panel keeps its default width until a
            // later call can measure text.
            this.updateUnitScale(false);
            ParentControl.Invalidate();
        }

        public void Dispose()
        {
            // Removing the handler works even if it was never attached in design mode, because
            // removing an unknown handler from a .NET event does nothing.
            ThemeManager.Instance.ThemeChanged -= this.ThemeManager_ThemeChanged;
            this.brushBackgroundToday?.Dispose();
            this.brushBackgroundHoursPanel?.Dispose();
            this.brushBackgroundActive?.Dispose();
            this.brushBackgroundHours?.Dispose();
            this.brushBackgroundOffHours?.Dispose();
            this.brushBackgroundAllDay?.Dispose();
            this.brushBackgroundDayEllipse?.Dispose();
            this.brushBackgroundSubheader?.Dispose();
            this.brushSplitterLine?.Dispose();
            this.brushHeader?.Dispose();
            this.penStrongerLine?.Dispose();
            this.penLighterLine?.Dispose();
            this.penVeryLightLine?.Dispose();
            this.penDarkerLine?.Dispose();
            this.penHeaderBorder?.Dispose();
            this.penEventActiveBorder?.Dispose();
            this.penEventIsInvitationBorder?.Dispose();
        }
        #endregion

        /// <summary>
        /// Handles the ThemeChanged event of the ThemeManager control, causing the calendar
        /// to repaint with the new theme.
        /// </summary>
        private void ThemeManager_ThemeChanged(object sender, EventArgs e)
        {
            // Only raises a flag. Nothing is rebuilt or invalidated inside this handler.
            this.updateGraphicObjectsOnNextPaint = true;
        }

        private void initGraphicObjects()
        {
            // Each object is disposed before it is replaced, so calling this repeatedly on theme
            // or scale changes does not pile up GDI handles.
            this.brushBackgroundToday?.Dispose();
            // The gradient starts at y = 1 and spans the week header minus one pixel. Without a
            // week header the height falls back to 1, so the rectangle never has zero height.
            this.brushBackgroundToday = CommonPaintUtils.CreateLinearGradientBrush(new Rectangle(0, 1, 10,
                ParentControl.DisplayWeekHeader ? this.weekHeaderHeight - 1 : 1),
                ParentControl.CalendarColors.TodayHeaderBackgroundStart,
                ParentControl.CalendarColors.TodayHeaderBackgroundEnd,
                LinearGradientMode.Vertical);

            this.brushBackgroundHoursPanel?.Dispose();
            this.brushBackgroundHoursPanel = new SolidBrush(ParentControl.CalendarColors.HoursBackground);

            this.brushBackgroundActive?.Dispose();
            this.brushBackgroundActive = new SolidBrush(ParentControl.CalendarColors.SelectedDayBackground);

            this.brushBackgroundHours?.Dispose();
            this.brushBackgroundHours = new SolidBrush(ParentControl.CalendarColors.WorkingHoursBackground);

            this.brushBackgroundOffHours?.Dispose();
            this.brushBackgroundOffHours = new SolidBrush(ParentControl.CalendarColors.NonWorkingHoursBackground);

            this.brushBackgroundAllDay?.Dispose();
            this.brushBackgroundAllDay = new SolidBrush(ParentControl.CalendarColors.AllDayBackground);

            this.brushBackgroundDayEllipse?.Dispose();
            this.brushBackgroundDayEllipse = new SolidBrush(ParentControl.CalendarColors.HeaderTodayCircleColor);

            this.brushBackgroundSubheader?.Dispose();
            this.brushBackgroundSubheader = new SolidBrush(ParentControl.CalendarColors.SubheaderBackground);

            this.brushSplitterLine?.Dispose();
            // The splitter colour comes from the active theme for the parent control, not from the
            // calendar colour preset like the other objects.
            this.brushSplitterLine = new SolidBrush(ThemeManager.Instance.GetActiveTheme(ParentControl).LightLine);

            this.brushHeader?.Dispose();
            // The width is eventHeaderHeight and the height is the full week header height, or 1
            // without a header. Both values must already be scaled, which is why updateUnitScale
            // calls this method last.
            this.brushHeader = CommonPaintUtils.CreateLinearGradientBrush(
                new Rectangle(0, 0, this.eventHeaderHeight, ParentControl.DisplayWeekHeader ? this.weekHeaderHeight : 1),
                ParentControl.CalendarColors.HeaderBackgroundStart,
                ParentControl.CalendarColors.HeaderBackgroundEnd,
                LinearGradientMode.Vertical);

            this.penStrongerLine?.Dispose();
            this.penStrongerLine = new Pen(ParentControl.CalendarColors.GridStrongLine);
            this.penLighterLine?.Dispose();
            this.penLighterLine = new Pen(ParentControl.CalendarColors.GridLightLine);
            this.penVeryLightLine?.Dispose();
            this.penVeryLightLine = new Pen(ParentControl.CalendarColors.GridVeryLightLine);
            this.penDarkerLine?.Dispose();
            this.penDarkerLine = new Pen(ParentControl.CalendarColors.GridDarkLine);
            this.penHeaderBorder?.Dispose();
            this.penHeaderBorder = new Pen(ParentControl.CalendarColors.HeaderBorder);
            this.penEventActiveBorder?.Dispose();
            // The selected-event border is 2 pixels wide. The invitation border below is 1 pixel
            // wide and dashed.
            this.penEventActiveBorder = new Pen(ParentControl.CalendarColors.SelectedEventBorder, 2);
            this.penEventIsInvitationBorder?.Dispose();
            this.penEventIsInvitationBorder = new Pen(ParentControl.CalendarColors.InvitationBorder, 1);

            float[] dashValues =
            {
                10, 2, 1, 2
            };

            // The dash pattern is given in multiples of the pen width: a 10-unit dash, a 2-unit
            // gap, a 1-unit dot, then another 2-unit gap, repeated.
            this.penEventIsInvitationBorder.DashPattern = dashValues;
        }

        private ColorPreset currentColors;
        private Pen penEventActiveBorder;
        private Pen penEventInactiveBorder;
        private Pen penEventIsInvitationBorder;

        /// <summary>
        /// Copies of the three settings strings used for the last rebuild. Comparing them lets
        /// EnsureHoursPanelTimeZones skip work on every paint.
        /// </summary>
        private string cachedPrimaryTimeZoneId;
        private string cachedPrimaryTimeZoneLabel;
        private string cachedOtherTimeZonesJson;

        private void EnsureHoursPanelTimeZones()
        {
            var primaryId = ParentControl.Settings.CalendarPrimaryTimeZoneId;
            var primaryLabel = ParentControl.Settings.CalendarPrimaryTimeZoneLabel;
            // A missing JSON value is treated as an empty array, so a null setting and "[]"
            // compare as the same cached state.
            var othersJson = ParentControl.Settings.CalendarOtherTimeZonesJson ?? "[]";

            // The list is only rebuilt when it is empty or any of the three settings differ by
            // ordinal comparison from the cached copies.
            if (displayTimeZones.Count > 0 &&
                string.Equals(cachedPrimaryTimeZoneId, primaryId, StringComparison.Ordinal) &&
                string.Equals(cachedPrimaryTimeZoneLabel, primaryLabel, StringComparison.Ordinal) &&
                string.Equals(cachedOtherTimeZonesJson, othersJson, StringComparison.Ordinal))
            {
                return;
            }

            cachedPrimaryTimeZoneId = primaryId;
            cachedPrimaryTimeZoneLabel = primaryLabel;
            cachedOtherTimeZonesJson = othersJson;

            displayTimeZones.Clear();
            // Asks the parent to reload its primary zone before it is read. The primary zone and
            // the local-zone flag are taken from the parent afterwards.
            ParentControl.RefreshPrimaryTimeZoneFromSettings();
            var primaryTimeZone = ParentControl.PrimaryTimeZone;
            this.primaryTimeZoneIsLocal = ParentControl.PrimaryTimeZoneIsLocal;

            if (ParentControl.ShowNonPrimaryTimeZones)
            {
                var otherDisplayTimeZones = new List<DisplayTimeZone>();
                foreach (var storedTimeZone in CommonSettings.LoadCalendarOtherTimeZones(ParentControl.Settings))
                {
                    // Stored zones with no id or with Enabled off are skipped.
                    if (storedTimeZone.Id.IsNullOrEmpty() || !storedTimeZone.Enabled)
                    {
                        continue;
                    }

                    // Ids not found among the system time zones are dropped without error.
                    var otherTimeZone = ParentControl.SystemTimeZones.FirstOrDefault(x => x.Id == storedTimeZone.Id);
                    if (otherTimeZone == null)
                    {
                        continue;
                    }

                    otherDisplayTimeZones.Add(new DisplayTimeZone()
                    {
                        TimeZone = otherTimeZone,
                        HeaderText = GetTimeZoneHeaderText(otherTimeZone, storedTimeZone.Label)
                    });
                }

                // Added in reverse of their stored order, ahead of the primary zone.
                for (var i = otherDisplayTimeZones.Count - 1; i >= 0; i--)
                {
                    displayTimeZones.Add(otherDisplayTimeZones[i]);
                }
            }
            // The primary zone is appended whether or not other zones are shown, so after a
            // rebuild the list holds at least one entry.
            displayTimeZones.Add(new DisplayTimeZone()
            {
                TimeZone = primaryTimeZone,
                HeaderText = GetTimeZoneHeaderText(primaryTimeZone, primaryLabel)
            });
        }

        /// <summary>
        /// Drops the cached time zone list, so that the next paint recomputes it from settings
        /// and updates the unit scale.
        /// </summary>
        public void RefreshTimeZonesFromSettings()
        {
            // Nulling the cache and clearing the list makes the next EnsureHoursPanelTimeZones
            // call rebuild, even if the settings strings are unchanged.
            cachedPrimaryTimeZoneId = null;
            cachedPrimaryTimeZoneLabel = null;
            cachedOtherTimeZonesJson = null;
            displayTimeZones.Clear();
            this.updateUnitScaleOnNextPaint = true;
        }

        /// <summary>
        /// Updates the size of the hours panel and the  sizes and positions of the shapes depending on
        /// the current <see cref="HoursPanelWidth"/> and <see cref="CalendarView.ShownHours"/>.
        /// </summary>
        private void updateUnitScale(bool paintToPrinter, Graphics e = null)
        {
            // Runs first because the time-zone count affects the hours panel width computed just
            // below.
            this.EnsureHoursPanelTimeZones();
            if (e != null)
            {
                // The panel width can only be measured when a Graphics object is supplied.
                // Otherwise HoursPanelWidth keeps its current value.
                var textFormat = TextFormatFlags.NoPadding | TextFormatFlags.VerticalCenter;
                var allDayLabelSize = this.MeasureText(e, RenriVel.Resources.UI.Forms.AllDay, this.fontAllDayInHeader, new Size(int.MaxValue, int.MaxValue), textFormat, paintToPrinter);
                var hours20 = this.MeasureText(e, "20", this.fontLabelHours, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix, paintToPrinter);
                var minutes50 = this.MeasureText(e, "50", this.fontLabelMinutes, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix, paintToPrinter);
                var numberOfTimeZones = Math.Max(1, this.displayTimeZones.Count);
                // One time-zone column fits a large hour number, a small minute number, a 5-pixel
                // gap and 6 pixels of padding per side, all scaled. For example, at 100% scale
                // with "20" measuring 20 and "50" measuring 12, a cell is 20 + 12 + 5 + 12 = 49
                // pixels. Two zones then need at least 98.
                var cellWidth = hours20.Width + minutes50.Width + ScaleUtils.Scale(ParentControl, 5) + 2 * ScaleUtils.Scale(ParentControl, 6);
                int widthNeeded;
                if (this.ShouldDrawTimeZoneHeaders())
                {
                    // With time-zone headers, each zone column must also fit a widest-case offset
                    // label plus padding, multiplied by the number of zones.
                    var labelSize = this.MeasureText(e, "UTC+22:00", this.fontAllDayInHeader, new Size(int.MaxValue, int.MaxValue), textFormat, paintToPrinter);
                    widthNeeded = (labelSize.Width + 2 * ScaleUtils.Scale(ParentControl, 6)) * numberOfTimeZones;
                }
                else
                {
                    // Without headers, the panel must fit the "All day" label with padding.
                    widthNeeded = allDayLabelSize.Width + 2 * ScaleUtils.Scale(ParentControl, 6);
                }
                // The larger of the text needs and the cell needs wins. Going through the property
                // raises HoursPanelWidthChanged and refreshes events only when the width changes.
                this.HoursPanelWidth = Math.Max(widthNeeded, cellWidth * numberOfTimeZones);
            }

            // Fonts are recreated the first time, and whenever the screen/printer mode differs
            // from the one they were built for.
            if (!this.fontsCreatedForPrinter.HasValue || this.fontsCreatedForPrinter.Value != paintToPrinter)
            {
                RefreshFonts(paintToPrinter);
            }

            // The raw pixel values below are written before scaling. They are scaled further down
            // only for the screen.
            this.weekHeaderHeight = ParentControl.DisplayWeekHeader ? 40 : 0;

            this.eventRightLeftMargin = 6;
            this.middleTextMargin = 6;
            this.splitterBarHeight = 2;

            this.eventHeaderHeight = 1;
            this.eventItemYAxisMargin = 5;
            this.eventItemYAxisTopBottomMargin = 5;
            this.multidayEventItemYAxisMargin = 0;
            this.eventHeaderCategoryHeight = 3;

            this.minWidthForCaption = 100;
            this.minWidthForAdditionalText = 15;
            this.minWidthForAdditionalTextWithIcon = 50;
            this.shortEventLeftMarginWidth = 5;
            this.multidayEventHeight = 20;

            this.additionalIconAndTextMarginBetween = 2;

            this.eventCategoryWidth = 4;
            this.eventCategoryWidthMargin = 0;
            this.eventCategoryHeight = 16;
            this.eventIconsHeight = 16;

            this.nowLineCircleDiameter = 10;

            this.ellipseTopHeaderDiameter = 28;
            this.freeRightEventSpaceScaled = FreeRightEventSpace;

            // The line height is the taller of "M" in the semibold caption font and in the hours
            // font.
            this.fontHeight = Math.Max(TextRenderer.MeasureText("M", this.fontCaptionSemibold).Height,
              TextRenderer.MeasureText("M", this.fontHours).Height);
            // Measures 11:00 and 23:59:59 in the short time format and keeps the wider width, so
            // both morning and evening hours fit.
            this.timeWidth = Math.Max(
                TextRenderer.MeasureText(DateTimeUtils.DateTimeToShorterTime(new DateTime(1901, 1, 1, 11, 0, 0)), this.fontHours, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPrefix).Width,
                TextRenderer.MeasureText(DateTimeUtils.DateTimeToShorterTime(new DateTime(1901, 1, 1, 23, 59, 59)), this.fontHours, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPrefix).Width
                );
            if (paintToPrinter)
            {
                // Printer path: the margins stay unscaled, and the two measured values are divided
                // by the OS scale factor.
                this.minEventHeight = this.fontHeight + 2 * this.eventItemYAxisTopBottomMargin;
                //Convert those values back to be minimum.
                this.fontHeight = (int)(this.fontHeight / ScaleUtils.OSScaleFactor.Width);
                this.timeWidth = (int)(this.timeWidth / ScaleUtils.OSScaleFactor.Width);
            }
            else
            {
                var factor = ScaleUtils.GetScaleFactor(ParentControl);
                // The top/bottom margin is scaled explicitly here because its field is only scaled
                // a few lines below.
                this.minEventHeight = this.fontHeight + 2 * ScaleUtils.Scale(factor, this.eventItemYAxisTopBottomMargin);

                this.weekHeaderHeight = ScaleUtils.Scale(factor, this.weekHeaderHeight);
                this.eventRightLeftMargin = ScaleUtils.Scale(factor, this.eventRightLeftMargin);
                this.middleTextMargin = ScaleUtils.Scale(factor, this.middleTextMargin);
                this.splitterBarHeight = ScaleUtils.Scale(factor, this.splitterBarHeight);
                this.eventHeaderHeight = ScaleUtils.Scale(factor, this.eventHeaderHeight);
                this.eventItemYAxisMargin = ScaleUtils.Scale(factor, this.eventItemYAxisMargin);
                this.eventItemYAxisTopBottomMargin = ScaleUtils.Scale(factor, this.eventItemYAxisTopBottomMargin);
                this.multidayEventItemYAxisMargin = ScaleUtils.Scale(factor, this.multidayEventItemYAxisMargin);
                this.eventHeaderCategoryHeight = ScaleUtils.Scale(factor, this.eventHeaderCategoryHeight);
                this.minWidthForCaption = ScaleUtils.Scale(factor, this.minWidthForCaption);
                this.minWidthForAdditionalText = ScaleUtils.Scale(factor, this.minWidthForAdditionalText);
                this.minWidthForAdditionalTextWithIcon = ScaleUtils.Scale(factor, this.minWidthForAdditionalTextWithIcon);
                this.shortEventLeftMarginWidth = ScaleUtils.Scale(factor, this.shortEventLeftMarginWidth);
                this.multidayEventHeight = ScaleUtils.Scale(factor, this.multidayEventHeight);
                this.additionalIconAndTextMarginBetween = ScaleUtils.Scale(factor, this.additionalIconAndTextMarginBetween);
                this.eventCategoryWidth = ScaleUtils.Scale(factor, this.eventCategoryWidth);
                this.eventCategoryWidthMargin = ScaleUtils.Scale(factor, this.eventCategoryWidthMargin);
                this.eventCategoryHeight = ScaleUtils.Scale(factor, this.eventCategoryHeight);
                this.eventIconsHeight = ScaleUtils.Scale(factor, this.eventIconsHeight);
                this.nowLineCircleDiameter = ScaleUtils.Scale(factor, this.nowLineCircleDiameter);
                this.ellipseTopHeaderDiameter = ScaleUtils.Scale(factor, this.ellipseTopHeaderDiameter);
                // Starts from the unscaled FreeRightEventSpace assigned above, so it is scaled
                // exactly once per call.
                this.freeRightEventSpaceScaled = ScaleUtils.Scale(factor, this.freeRightEventSpaceScaled);
            }

            // Must come last: the gradient brushes use the scaled header heights.
            this.initGraphicObjects();
        }

        [MemberNotNull(nameof(fontCaptionRegular))]
        [MemberNotNull(nameof(fontCaptionItalic))]
        [MemberNotNull(nameof(fontCaptionSemibold))]
        [MemberNotNull(nameof(fontCaptionSemiboldStrikethrough))]
        [MemberNotNull(nameof(fontCaptionBold))]
        [MemberNotNull(nameof(fontHeader))]
        [MemberNotNull(nameof(fontAllDayInHeader))]
        [MemberNotNull(nameof(fontHours))]
        [MemberNotNull(nameof(fontLabelHours))]
        [MemberNotNull(nameof(fontLabelMinutes))]
        public override void RefreshFonts(bool paintToPrinter)
        {
            // Printing uses a fixed 9-point base. The screen follows the parent control's font
            // size.
            var fontFamilyPointSize = paintToPrinter ? 9.0f : ParentControl.Font.SizeInPoints;
            // Caption fonts are 90% of the base size, and header text is 120%, both passed through
            // FontCache.RoundSize.
            var textSize = FontCache.RoundSize(fontFamilyPointSize * .9f);

            this.fontCaptionRegular = FontCache.CreateFont(ParentControl.Font.FontFamily, textSize, FontStyle.Regular);
            this.fontCaptionItalic = FontCache.CreateFont(ParentControl.Font.FontFamily, textSize, FontStyle.Italic);
            this.fontCaptionSemibold = FontCache.TryCreateSemiboldFont(ParentControl.Font.Name, textSize);
            // Derived from the semibold font, so that font must be created first. This keeps the
            // struck-out caption on the same face and size as its normal form.
            this.fontCaptionSemiboldStrikethrough = FontCache.CreateFont(this.fontCaptionSemibold.Name, this.fontCaptionSemibold.Size, this.fontCaptionSemibold.Style | FontStyle.Strikeout);
            this.fontCaptionBold = FontCache.CreateFont(ParentControl.Font.FontFamily, textSize, FontStyle.Bold);

            this.fontHeader = FontCache.TryCreateSemiboldFont(ParentControl.Font.Name, FontCache.RoundSize(fontFamilyPointSize * 1.2f));
            this.fontAllDayInHeader = FontCache.TryCreateSemiboldFont(ParentControl.Font.Name, textSize);
            // The hour and label fonts use fixed point sizes that are then scaled for the control,
            // instead of following the caption size.
            this.fontHours = ScaleUtils.ScaleFont(ParentControl, FontCache.CreateFont(ParentControl.Font.FontFamily, 8.0f, FontStyle.Regular));
            this.fontLabelHours = ScaleUtils.ScaleFont(ParentControl, FontCache.CreateFont("Trebuchet MS", 13.0f, FontStyle.Regular));
            this.fontLabelMinutes = ScaleUtils.ScaleFont(ParentControl, FontCache.CreateFont("Trebuchet MS", 8.0f, FontStyle.Regular));
            if (!paintToPrinter)
            {
                // The text box font is only updated for screen fonts, so printing leaves the
                // editing text box unchanged.
                SetTextBoxFont();
            }
            // Read by updateUnitScale to decide whether the fonts must be rebuilt for a change of
            // output mode.
            this.fontsCreatedForPrinter = paintToPrinter;
        }

        /// <summary>
        /// Called when this instance becomes the active view.
        /// </summary>
        public override void Activated()
        {
            // Only re-applies the text box font. Fonts and layout metrics are not recreated on
            // activation.
            SetTextBoxFont();
        }
    }
}
