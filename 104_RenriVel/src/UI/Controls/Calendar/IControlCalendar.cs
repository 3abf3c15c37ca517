/*
 * Public surface of the calendar control: events for date, view type, visible days, item and
 * folder changes, plus the visible time range, the week view, the current view type and the
 * balloon manager.
 */
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using System;
using System.Drawing.Drawing2D;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.Calendar
{
    public interface IControlCalendar
    {
        event EventHandler SelectedDateChanged;
        /// <summary>
        /// This event uses a delegate type nested in controlCalendar rather than EventHandler.
        /// </summary>
        event controlCalendar.DelegateViewTypeChanged ViewTypeChanged;
        event EventHandler VisibleDaysChanged;
        /// <summary>
        /// The item events carry EventItem objects through the generic ItemEventArgs from Storage.
        /// </summary>
        event EventHandler<Storage.ItemEventArgs<EventItem>> NewItems;
        event EventHandler<Storage.ItemEventArgs<EventItem>> RemoveItems;
        event EventHandler<Storage.ItemEventArgs<EventItem>> RefreshItems;
        event EventHandler FolderRefresh;
        event EventHandler FolderChanged;
        DateTime VisiblePartStart {get;}
        DateTime VisiblePartEnd {get;}
        IWeekCalendarView WeekView { get; }
        controlCalendar.ViewType ActualViewType { get; set; }
        UI.BalloonDetail.BalloonManager BalloonManager { get; }
    }

}
