/*
 * Bundles a print page's context, paint options, header and body fonts, page number and selected
 * events into one event-argument object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using RenriVel.Storage.Application.Event;

namespace RenriVel.UI.Controls.Calendar
{
    public class CalendarPrintEventArgs : EventArgs
    {
        #region Properties
        public readonly CalendarPaintOptions Options;

        public readonly PrintPageEventArgs PrintPageEventArgs;

        public readonly Font HeaderFont;

        public readonly Font Font;

        /// <summary>
        /// Page and SelectedEvents are not readonly, so a receiver can reassign them after
        /// construction.
        /// </summary>
        public int Page;

        public IList<EventItem> SelectedEvents;
        #endregion

        #region CalendarPrintEventArgs(...)
        /// <summary>
        /// Stores each argument unchecked; SelectedEvents shares the caller's list rather than
        /// copying it.
        /// </summary>
        public CalendarPrintEventArgs(PrintPageEventArgs e, CalendarPaintOptions options, Font headerFont, Font font, int page, IList<EventItem> selectedEvents)
        {
            Options = options;

            PrintPageEventArgs = e;

            HeaderFont = headerFont;

            Font = font;

            Page = page;

            SelectedEvents = selectedEvents;
        }
        #endregion
    }
}
