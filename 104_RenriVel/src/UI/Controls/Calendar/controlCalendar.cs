/*
 * Applies the stored settings to the calendar and its week and month views, loads weather
 * forecasts in the background, and lets other code run work on the control's UI thread.
 * ApplySettings copies each setting into a control property, refreshes time zones and the month
 * start only when they changed, then redraws the active view and raises SettingsApplied.
 * ApplyWeatherSettings compares the enabled flag, stored location and temperature unit with what
 * was last loaded, and calls RefreshWeather only when one differs. RefreshWeather fetches on a
 * worker task, rebuilds dayForecasts in the preferred unit under weatherLocker, and posts a
 * repaint back to the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Views;
using RenriVel.UI.Categories;
using RenriVel.Utils;
using RenriVel.Utils.Threading;
using RenriVel.Weather;
using RenriVel.Weather.Objects;

namespace RenriVel.UI.Controls.Calendar
{
    /// <summary>
    /// User control containing overall Calendar view, works as a master-view for <see cref="WeekCalendarView"/> and
    /// <see cref="MonthCalendarView"/>
    /// </summary>
    public partial class controlCalendar : AutomationViewUserControl, IUIDispatcher, ICategoryGroupEditable, IItemsCountObserver, IControlWithPopup, IControlCalendar
    {
        /// <summary>
        /// The views the calendar shows; Default is taken as the week view.
        /// </summary>
        public enum ViewType { Default, Day, Week, Month }

        /// <summary>
        /// Raised with ViewTypeChanged; refreshVisibleDays tells whether the visible days must be
        /// computed again.
        /// </summary>
        public delegate void DelegateViewTypeChanged(bool refreshVisibleDays);

        /// <summary>
        /// Time zones and the month start are recomputed only when their settings changed; the
        /// other values are simply copied over on every call.
        /// </summary>
        public void ApplySettings()
        {
            // Both views rebuild their time zones only when the primary zone reports a change.
            if (RefreshPrimaryTimeZoneFromSettings())
            {
                weekCalendarView.RefreshTimeZonesFromSettings();
                monthCalendarView.RefreshTimeZonesFromSettings();
            }
            MonthViewWeeks = settings.CalendarMonthViewWeeks;
            GridHeight = settings.CalendarGranularity;
            RefreshWorkDaysSettings();
            ShowBalloons = settings.CalendarShowBalloons;
            BalloonsShowInterval = settings.CalendarShowBalloonInterval;
            // The stored value is shifted by one and 7 wraps to 0. For example, a stored 0 gives 1
            // (Monday) and a stored 6 gives 7, then 0 (Sunday).
            int firstDayOfWeek = settings.CalendarFirstDayOfWeek + 1;
            DayOfWeek weekStartDay = (DayOfWeek)(firstDayOfWeek == 7 ? 0 : firstDayOfWeek);
            // The month view recomputes its start only on a real change, and only after
            // WeekFirstDayOfWeek holds the new day.
            if (weekStartDay != WeekFirstDayOfWeek)
            {
                WeekFirstDayOfWeek = weekStartDay;
                monthCalendarView.UpdateMonthStartDateAsFullMonth(selectSingleMonth: false, isForward: false);
            }
            WeekRule = CalendarUtils.ParseFirstWeekOfYear(settings.CalendarFirstWeekOfYear);

            // The branding feature flag decides which color source is the default when none is
            // stored.
            string defaultSourceOfColor;
            if ((BrandingUtils.Features & ApplicationFeatures.UsePrimarilyColorOfCalendar) != 0)
                defaultSourceOfColor = "CalendarThenCategory";
            else
                defaultSourceOfColor = "CategoryThenCalendar";
            string sourceOfColor = settings.GetCalendarSourceOfColor(defaultSourceOfColor);
            // Any other value, such as "CalendarThenCategory", uses category colors only when
            // Folder is an AggregatedViewProvider with exactly one folder. When Folder is not one,
            // the null-conditional result is null, the comparison is false, and calendar colors
            // are used.
            if (sourceOfColor == "CategoryThenCalendar")
                UseCategoryColors = true;
            else if (sourceOfColor == "CalendarOnly")
                UseCategoryColors = false;
            else
                UseCategoryColors = (Folder as AggregatedViewProvider)?.AggregatedFolders.Count() == 1;
            
            // Both times are parsed before either is assigned, so a bad value leaves both
            // unchanged. Any parse failure, including a range that is not a number, skips the rest
            // of this block silently.
            try
            {
                string showRange = settings.CalendarShowRange;
                DateTime workDayStart = DateTime.ParseExact(settings.WorkDayStart, "H:mm", CultureInfo.InvariantCulture);
                DateTime workDayEnd = DateTime.ParseExact(settings.WorkDayEnd, "H:mm", CultureInfo.InvariantCulture);
                WorkTimeStart = workDayStart;
                WorkTimeEnd = workDayEnd;
                if (showRange == "Work Day Hours")
                {
                    // A partial hour counts as a full one. For example, 8:30 to 17:15 is 8h45m,
                    // which becomes 9 shown hours. If the end is before the start the result is
                    // negative, and ShownHours keeps its old value.
                    TimeSpan hourDuration = workDayEnd - workDayStart;
                    int hours = hourDuration.Hours;
                    if (hourDuration.Minutes > 0)
                        hours++;
                    if (hours >= 1)
                        ShownHours = Convert.ToInt32(hours);
                    // Subtracting midnight of the same day leaves the time of day as a TimeSpan,
                    // so 8:30 gives 08:30:00.
                    WeekStartHour = workDayStart - new DateTime(workDayStart.Year, workDayStart.Month, workDayStart.Day, 0, 0, 0);
                }
                else
                    ShownHours = Convert.ToInt32(showRange);
            }
            catch { } // ignore exception
            
            // There may be no active view yet, so the redraw is skipped in that case.
            activeView?.ForceVisiblePortionUpdate();
            
            SettingsApplied?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A reload happens only when weather switches from off to on, when the stored location key
        /// differs from the one last loaded, or when the preferred unit differs from the unit last
        /// stored.
        /// </summary>
        public void ApplyWeatherSettings()
        {
            bool isEnabledBefore = IsWeatherEnabled;
            IsWeatherEnabled = settings.GetEnableWeather(IsWeatherEnabled);
            bool newlyEnabled = isEnabledBefore != IsWeatherEnabled && IsWeatherEnabled;
            
            // A null weatherKey counts as a change. The key is null before any successful load,
            // and RefreshWeather clears it while the control is hidden.
            bool locationChanged = weatherKey == null || weatherKey != weatherProvider?.GetStoredWeatherLocation()?.Key;
            
            // Without a stored preference, Celsius is used when the current region is metric.
            if (!settings.TryGetUseCelsiusWeatherFormat(out var useCelsius))
            {
                useCelsius = RegionInfo.CurrentRegion.IsMetric;
            }
            
            string temperatureFormat = useCelsius ? "C" : "F";

            bool unitsChanged = weatherUnits == null || weatherUnits != temperatureFormat;
            
            if(newlyEnabled || locationChanged || unitsChanged)
                RefreshWeather();
        }

        /// <summary>
        /// Starts a load only when weather is enabled and no load is running. When hidden, it
        /// clears weatherKey instead, so the next ApplyWeatherSettings call sees a location change
        /// and retries.
        /// </summary>
        public void RefreshWeather()
        {
            if (IsWeatherEnabled && weatherTask == null)
            {
                if (!Visible)
                {
                    weatherKey = null;
                    return;
                }
                // Any earlier token source is cancelled and disposed before the new one is
                // created.
                weatherTaskCancellation?.CancelSafelyAndDispose();
                weatherTaskCancellation = new CancellationTokenSource();
                weatherTask = Task.Run(() =>
                {
                    // Runs on a thread-pool thread and blocks on the async call. weather is null
                    // when the Weather feature is off or there is no provider.
                    WeatherForecastDto weather = BrandingUtils.Features.HasFlag(ApplicationFeatures.Weather) ? weatherProvider?.GetWeatherAsync(weatherTaskCancellation.Token).ConfigureAwait(false).GetAwaiter().GetResult() : null;

                    if (!settings.TryGetUseCelsiusWeatherFormat(out var useCelsius))
                    {
                        useCelsius = RegionInfo.CurrentRegion.IsMetric;
                    }
                    
                    if (weather != null)
                    {
                        // The lock covers replacing the key, the units and the whole dictionary
                        // together.
                        lock (weatherLocker)
                        {
                            weatherKey = weatherProvider?.GetStoredWeatherLocation()?.Key;
                            weatherUnits = weather.Units.Temperature;
                            dayForecasts = new Dictionary<DateOnly, WeatherForecastDayRecord>();
                            foreach (var day in weather.Forecast)
                            {
                                dayForecasts.Add(day.Date, day);
                                // If the source unit differs from the preferred one, the day and
                                // night minimum and maximum are converted. Record `with` copies
                                // replace the stored entry, and weatherUnits is set to the unit
                                // actually shown.
                                if (useCelsius && weather.Units.Temperature == "F")
                                {
                                    weatherUnits = "C";
                                    dayForecasts[day.Date] = dayForecasts[day.Date] with
                                    {
                                        Day =
                                            dayForecasts[day.Date].Day with
                                            {
                                                TemperatureMin =
                                                    Weather.Common.ConvertToCelsius(dayForecasts[day.Date].Day.TemperatureMin),
                                                TemperatureMax =
                                                    Weather.Common.ConvertToCelsius(dayForecasts[day.Date].Day.TemperatureMax)
                                            },
                                        Night = dayForecasts[day.Date].Night with
                                        {
                                            TemperatureMin =
                                                Weather.Common.ConvertToCelsius(dayForecasts[day.Date].Night.TemperatureMin),
                                            TemperatureMax =
                                                Weather.Common.ConvertToCelsius(dayForecasts[day.Date].Night.TemperatureMax)
                                        }
                                    };
                                }
                                else if (!useCelsius && weather.Units.Temperature == "C")
                                {
                                    weatherUnits = "F";
                                    dayForecasts[day.Date] = dayForecasts[day.Date] with
                                    {
                                        Day =
                                            dayForecasts[day.Date].Day with
                                            {
                                                TemperatureMin =
                                                    Weather.Common.ConvertToFahrenheit(dayForecasts[day.Date].Day
                                                        .TemperatureMin),
                                                TemperatureMax =
                                                    Weather.Common.ConvertToFahrenheit(dayForecasts[day.Date].Day
                                                        .TemperatureMax)
                                            },
                                        Night = dayForecasts[day.Date].Night with
                                        {
                                            TemperatureMin =
                                                Weather.Common.ConvertToFahrenheit(dayForecasts[day.Date].Night.TemperatureMin),
                                            TemperatureMax =
                                                Weather.Common.ConvertToFahrenheit(dayForecasts[day.Date].Night.TemperatureMax)
                                        }
                                    };
                                }
                            }
                        }

                        // The repaint is posted to the UI thread and skipped if the control has
                        // been hidden meanwhile.
                        this.SafeBeginInvoke(() =>
                        {
                            if(Visible)
                                Invalidate();
                        });
                    }

                    // Cleared even when no forecast arrived, so a later RefreshWeather can start a
                    // new load.
                    weatherTask = null;
                });
            }
        }

        #region == IUIDispatcher ==
        /// <summary>
        /// Queues the delegate on the control's thread without waiting, calling it late-bound
        /// through DynamicInvoke with the given arguments.
        /// </summary>
        void IUIDispatcher.Dispatch(Delegate methodDelegate, params object[] parameters)
        {
            this.SafeBeginInvoke(() => methodDelegate.DynamicInvoke(parameters));
        }

        /// <summary>
        /// True when the caller is already on the thread that owns the control.
        /// </summary>
        bool IUIDispatcher.CheckAccess()
        {
            return !this.SafeInvokeRequired();
        }
        #endregion
    }
}
