/*
 * Acts as the UI Automation root for the calendar control, switching between week and month layout
 * according to ActualViewType. Each day in the current view gets a CalendarDayAutomationProvider,
 * cached by its short-date string and given an increasing id. Hit testing turns a screen point
 * into a date, then into an event rectangle on that date, if any. Scrolling is delegated to a
 * UiaScrollProvider that reads live vertical metrics from the owner. The constructor subscribes to
 * owner events, which Dispose removes.
 */
using RenriVel.Collections;
using RenriVel.Common.UI.Automation;
using RenriVel.Schedule.Event;
using RenriVel.Storage.Application.Event;
using RenriVel.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using λ = RenriVel.Resources.UI.Forms;

namespace RenriVel.UI.Controls.Calendar.Automation;

internal class CalendarViewAutomationProvider : UiaRootControlBase<controlCalendar> {
    private readonly UiaScrollProvider scrollProvider;

    /// <summary>
    /// Keyed by GetProviderIdentifierForDay, so repeated lookups of one date return the same
    /// provider while its entry remains.
    /// </summary>
    private readonly WeakDictionary<string, CalendarDayAutomationProvider> cachedDays = [];

    /// <summary>
    /// Incremented before each new day provider, so the first one gets id 1 and later ones get
    /// distinct runtime ids.
    /// </summary>
    private int idCounter = 0;

    public CalendarViewAutomationProvider(controlCalendar owner)
        : base(owner, ControlType.List.Id) {
        // The first metrics callback reports no horizontal scrolling. The second reads the
        // vertical state live on each query, so it stays current without caching.
        scrollProvider = new(
            this,
            () => new UiaScrollMetrics(false, 0, 0, 0, 0),
            () => new UiaScrollMetrics(
                Owner.IsVerticallyScrollableForAutomation,
                Owner.AutomationVerticalScrollPosition,
                Owner.AutomationVerticalScrollMaximum,
                Owner.AutomationVerticalViewportSize,
                Owner.AutomationVerticalContentSize
            ),
            ScrollForAutomation,
            SetScrollPercentForAutomation
        );

        // These handlers raise scroll change notifications. They are detached in Dispose so the
        // owner does not keep calling a disposed provider.
        owner.scrollBar.ValueChanged += Owner_ScrollBarValueChanged;
        owner.scrollBar.VisibleChanged += Owner_ScrollBarVisibilityChanged;
        owner.Resize += Owner_Resize;
        owner.ViewTypeChanged += Owner_ViewTypeChanged;
    }

    #region UIA provider override members

    public override void Dispose() {
        if (!IsDisposed) {
            Owner.scrollBar.ValueChanged -= Owner_ScrollBarValueChanged;
            Owner.scrollBar.VisibleChanged -= Owner_ScrollBarVisibilityChanged;
            Owner.Resize -= Owner_Resize;
            Owner.ViewTypeChanged -= Owner_ViewTypeChanged;
        }

        base.Dispose();
    }

    [return: MarshalAs(UnmanagedType.IUnknown)]
    public override object GetPatternProvider(int patternId) {
        return patternId is UIAutomationPatternIDs.ScrollPattern
            ? scrollProvider
            : base.GetPatternProvider(patternId);
    }

    /// <summary>
    /// Only vertical scrolling is handled. Large steps move by the viewport size and small steps by
    /// the small change. Example: position 300, viewport 200 and LargeDecrement give 100. The
    /// computed value is passed on without range checks here.
    /// </summary>
    private void ScrollForAutomation(ScrollAmount horizontalAmount, ScrollAmount verticalAmount) {
        if (verticalAmount == ScrollAmount.NoAmount) {
            return;
        }

        int position = Owner.AutomationVerticalScrollPosition;
        int change = verticalAmount is ScrollAmount.LargeDecrement or ScrollAmount.LargeIncrement
            ? Owner.AutomationVerticalViewportSize
            : Owner.AutomationVerticalSmallChange;

        if (verticalAmount is ScrollAmount.LargeDecrement or ScrollAmount.SmallDecrement) {
            position -= change;
        } else if (verticalAmount is ScrollAmount.LargeIncrement or ScrollAmount.SmallIncrement) {
            position += change;
        }

        Owner.SetVerticalScrollPositionForAutomation(position);
    }

    /// <summary>
    /// A negative vertical percent, as UI Automation sends for "no scroll", leaves the position
    /// unchanged. The percent scales the scroll maximum. Example: maximum 5 at 50 percent gives
    /// 2.5, which rounds away from zero to 3.
    /// </summary>
    private void SetScrollPercentForAutomation(double horizontalPercent, double verticalPercent) {
        if (verticalPercent < 0) {
            return;
        }

        int position = (int)Math.Round(
            Owner.AutomationVerticalScrollMaximum * verticalPercent / 100,
            MidpointRounding.AwayFromZero
        );
        Owner.SetVerticalScrollPositionForAutomation(position);
    }

    private void Owner_ScrollBarValueChanged(object sender, EventArgs e) {
        scrollProvider.RaiseScrollChanged(horizontal: false, vertical: true);
    }

    private void Owner_ScrollBarVisibilityChanged(object sender, EventArgs e) {
        scrollProvider.RaiseScrollPropertiesChanged();
    }

    private void Owner_Resize(object sender, EventArgs e) {
        scrollProvider.RaiseScrollPropertiesChanged();
    }

    private void Owner_ViewTypeChanged(bool refreshVisibleDays) {
        scrollProvider.RaiseScrollPropertiesChanged();
    }

    /// <summary>
    /// The first and last children are the providers for the first and last dates of the current
    /// week or month view. Other directions give null.
    /// </summary>
    public override IRawElementProviderFragment Navigate(NavigateDirection direction) {
        return direction switch {
            NavigateDirection.FirstChild => GetProviderForDay(GetStartDateTime()),
            NavigateDirection.LastChild => GetProviderForDay(GetEndDateTime()),
            _ => null
        };
    }

    /// <summary>
    /// Scroll properties are answered first, then Name from the resource string, then the base
    /// provider.
    /// </summary>
    public override object GetPropertyValue(int propertyId) {
        return scrollProvider.TryGetPropertyValue(propertyId, out object value)
            ? value
            : propertyId == AutomationElementIdentifiers.NameProperty.Id
                ? λ.Calendar
                : base.GetPropertyValue(propertyId);
    }

    #endregion

    /// <summary>
    /// The Default view type is laid out as a week view.
    /// </summary>
    public bool IsActualViewTypeWeek(controlCalendar.ViewType actualViewType) {
        return actualViewType
            is controlCalendar.ViewType.Week
            or controlCalendar.ViewType.Default;
    }

    public DateTime GetStartDateTime() {
        return IsActualViewTypeWeek(Owner.ActualViewType)
            ? Owner.WeekView.WeekStartDate
            : Owner.MonthView.MonthStartDate;
    }

    /// <summary>
    /// Adding 14 days to the visible start lands inside the month being shown. Example: a visible
    /// start of March 28 gives April 11, so the test is whether the visible range covers April 1
    /// through April 30. Date arithmetic near the limits of DateTime throws, and that case counts
    /// as false.
    /// </summary>
    private bool IsWholeMonth() {
        DateTime date = Owner.VisiblePartStart.AddDays(14);
        DateTime firstDayOfMonth = new(date.Year, date.Month, 1);
        try {
            if (Owner.VisiblePartStart <= firstDayOfMonth &&
                Owner.VisiblePartEnd >= firstDayOfMonth.AddMonths(1).AddDays(-1)) {
                return true;
            }
        } catch (ArgumentOutOfRangeException) {
        }

        return false;
    }

    public void ScrollIntoView() {
    }

    public DateTime GetEndDateTime() {
        return IsActualViewTypeWeek(Owner.ActualViewType)
            ? Owner.WeekView.WeekEndDate
            : Owner.MonthView.MonthEndDate;
    }

    public DateTime GetDateTimeAt(Point point) {
        if (IsActualViewTypeWeek(Owner.ActualViewType)) {
            return Owner.WeekView.GetDateTimeAt(point, true, out _);
        }

        return Owner.MonthView.GetDateTimeAt(point, out _);
    }

    /// <summary>
    /// The coordinates arrive in screen space and are converted to client space for the views.
    /// Events on the hit date are tested in GetEventItemsInDay order, and the first rectangle that
    /// contains the point wins. Otherwise the day itself is returned. A default date means no day
    /// was hit.
    /// </summary>
    public override IRawElementProviderFragment ElementProviderFromPoint(double x, double y) {
        Point locationOnCalendarView = Owner.PointToClient(new Point((int)x, (int)y));
        DateTime localizedDatetime = GetDateTimeAt(locationOnCalendarView);
        if (localizedDatetime != default) {
            IEnumerable<EventItem> eventItems = GetEventItemsInDay(localizedDatetime);
            foreach (EventItem eventItem in eventItems) {
                Rectangle eventItemRectangle = GetEventItemRectangle(eventItem, localizedDatetime);
                if (eventItemRectangle.Contains(locationOnCalendarView)) {
                    return GetProviderForDay(localizedDatetime)?.getProviderForEventItem(eventItem);
                }
            }

            return GetProviderForDay(localizedDatetime);
        }

        return null;
    }

    /// <summary>
    /// In week view, multi-day events take the part of their rectangle drawn on the given day,
    /// while single-day events use a float rectangle rounded to integers. isLastDayOfEvent is true
    /// when the day-of-month differs from the event's start. Month view measures from the start of
    /// the week containing the date.
    /// </summary>
    public Rectangle GetEventItemRectangle(EventItem eventItem, DateTime dateTime) {
        if (IsActualViewTypeWeek(Owner.ActualViewType)) {
            Owner.GetStartAndEndDateInPrimaryTimeZone(eventItem, out DateTime start, out DateTime end);
            bool isLastDayOfEvent = dateTime.Day != start.Day;
            if (CalendarUtils.IsMultiday(start, end)) {
                Owner.WeekView.GetMultiDayEventRectangle(
                    eventItem,
                    out _,
                    out _,
                    out _,
                    out _,
                    out _,
                    out Rectangle rectangle,
                    dayToDraw: dateTime
                );

                return rectangle;
            } else {
                Owner.WeekView.GetEventRectangle(
                    eventItem,
                    false,
                    isLastDayOfEvent,
                    out _,
                    out _,
                    out _,
                    out _,
                    out RectangleF rectangle
                );

                return Rectangle.Round(rectangle);
            }
        } else {
            DateTime monthStart = Owner.MonthView.getStartOfTheWeek(dateTime);
            Rectangle rectangle = Owner.MonthView.GetEventItemRectangle(eventItem, monthStart, dayToDraw: dateTime, false);
            return rectangle;
        }
    }

    public void ScrollOnEvent(EventItem eventItem) {
        if (IsActualViewTypeWeek(Owner.ActualViewType)) {
            Owner.WeekView.ScrollToEventItem(eventItem);
        } else {
            Owner.MonthView.ScrollToEventItem(eventItem);
        }
    }

    public Rectangle GetDayRectangle(DateTime dateTime) {
        return IsActualViewTypeWeek(Owner.ActualViewType)
            ? Owner.WeekView.GetDayRectangle(dateTime)
            : Owner.MonthView.GetDayRectangle(dateTime);
    }

    /// <summary>
    /// Both ends of the view are inclusive.
    /// </summary>
    public bool IsDateTimeValid(DateTime dateTime) {
        return dateTime >= GetStartDateTime() && dateTime <= GetEndDateTime();
    }

    /// <summary>
    /// Returns null for a default date or a date outside the current view. Otherwise it returns the
    /// cached provider or creates and caches a new one.
    /// </summary>
    internal CalendarDayAutomationProvider GetProviderForDay(DateTime dateTime) {
        if (dateTime == default || !IsDateTimeValid(dateTime)) {
            return null;
        }

        string providerId = GetProviderIdentifierForDay(dateTime);

        if (cachedDays.TryGetValue(providerId, out CalendarDayAutomationProvider provider)) {
            return provider;
        }

        idCounter++;
        provider = new CalendarDayAutomationProvider(this, dateTime, idCounter);
        cachedDays[providerId] = provider;
        return provider;
    }

    public string GetProviderIdentifierForDay(DateTime dateTime) {
        // Uses the current culture's short date and drops the time of day, so different times on
        // one date share a provider.
        return dateTime.ToShortDateString();
    }

    public EventItem GetEventAtLocation(Point point) {
        return IsActualViewTypeWeek(Owner.ActualViewType)
            ? Owner.WeekView.GetEventAtLocation(point)
            : Owner.MonthView.GetEventAtLocation(point);
    }

    public IEnumerable<EventItem> GetEventItemsInDaySorted(DateTime dateTime) {
        // Earliest start comes first, and among events with the same start the longest comes
        // first.
        return GetEventItemsInDay(dateTime).OrderBy(o => o.Start).ThenByDescending(o => o.Duration);
    }

    public IEnumerable<EventItem> GetEventItemsInDay(DateTime dateTime) {
        // A null EventsToShow yields an empty sequence instead of throwing.
        return Owner.EventsToShow?.Where(e => CalendarUtils.IsInDay(e, dateTime)) ?? [];
    }
}
