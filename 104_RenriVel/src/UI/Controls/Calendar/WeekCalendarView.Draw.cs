/*
 * Paints the week view in layers, each over the last: panel and all-day backgrounds, then
 * per-column day backgrounds, headers and dividers, then hour lines and labels, then multi-day
 * bars, then timed events clipped to the hour grid. Pens, fonts and the unit scale are rebuilt
 * lazily from flags at the start of a paint, so other code only sets a flag. Each event box gets
 * its rectangle from the geometry methods (GetEventRectangle, GetMultiDayEventRectangle) and is
 * drawn by DrawEventBox.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Storage.Application.Event;
using RenriVel.Utils;

namespace RenriVel.UI.Controls.Calendar
{
    // Screen painting of the week view: day headers, the all-day area with the multi-day bars, the
    // hours panel with the hour lines, and the timed events of the shown days.
    public partial class WeekCalendarView
    {
        /// <summary>
        /// NoPrefix shows '&amp;' literally, WordBreak wraps the summary over the box's lines,
        /// EndEllipsis cuts what does not fit.
        /// </summary>
        private const TextFormatFlags EventTextFormat = TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis;

        private void Draw(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // A null penLighterLine means the objects were never built, so the first paint builds
            // them even without the flag.
            if (this.updateGraphicObjectsOnNextPaint || this.penLighterLine == null)
            {
                this.initGraphicObjects();
                this.updateGraphicObjectsOnNextPaint = false;
            }
            if (this.fontCaptionRegular == null)
            {
                this.RefreshFonts(false);
            }
            if (this.updateUnitScaleOnNextPaint)
            {
                this.updateUnitScale(false, g);
                this.updateUnitScaleOnNextPaint = false;
            }

            var colors = ParentControl.CalendarColors;
            g.FillRectangle(this.brushBackgroundHoursPanel, 0, 0, this.hoursPanelWidth, this.InnerHeight);
            // Max(0, …) keeps the all-day fill from getting a negative height when the main area
            // starts at or above the header's bottom.
            g.FillRectangle(this.brushBackgroundAllDay, this.hoursPanelWidth, this.weekHeaderHeight, this.InnerWidth - this.hoursPanelWidth, Math.Max(0, this.WeekMainVerticalPosition - this.weekHeaderHeight));

            for (int column = 0; column < this.VisibleDays.Count; column++)
            {
                DateTime day = this.VisibleDays[column];
                int x = this.GetColumnX(column);
                int width = (int)this.WeekColumnWidth;
                // Compares with the selection's start date, so a selection from Monday 10:30 to
                // Tuesday 00:00 highlights the whole Monday column and not Tuesday.
                bool selected = day >= ParentControl.SelectedDateStart.Date && day < ParentControl.SelectedDateEnd;
                g.FillRectangle(selected ? this.brushBackgroundActive : this.brushBackgroundHours, x, this.WeekMainVerticalPosition, width, this.WeekMainVisibleHeight);

                var header = new Rectangle(x, 0, width, this.weekHeaderHeight);
                bool today = day == DateTime.Today;
                g.FillRectangle(today ? this.brushBackgroundToday : this.brushHeader, header);
                TextRenderer.DrawText(g, day.ToString("ddd d"), this.fontHeader, header, today ? colors.TodayHeaderFontColor : colors.HeaderFontColor,
                    TextFormatFlags.NoPrefix | TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                g.DrawLine(this.penDarkerLine, x, 0, x, this.InnerHeight);
            }

            if (this.VisibleDays.Count > 0)
            {
                for (int hour = 0; hour < HOURS_PER_DAY; hour++)
                {
                    // Hour lines use the first visible day's times with Exact snapping, so they
                    // follow the scroll position; lines scrolled under the all-day area or past
                    // the bottom are skipped.
                    int y = this.GetHourY(this.VisibleDays[0].Date.AddHours(hour), false, SnapToGridMode.Exact);
                    if (y < this.WeekMainVerticalPosition || y > this.InnerHeight)
                    {
                        continue;
                    }

                    g.DrawLine(this.penLighterLine, this.hoursPanelWidth, y, this.InnerWidth, y);
                    TextRenderer.DrawText(g, hour.ToString(), this.fontLabelHours, new Point(2, y), colors.HoursFontColor, TextFormatFlags.NoPrefix);
                }
            }
            g.DrawLine(this.penDarkerLine, this.hoursPanelWidth, this.WeekMainVerticalPosition, this.InnerWidth, this.WeekMainVerticalPosition);

            if (ParentControl.EventsToShow == null)
            {
                return;
            }

            // Multi-day bars are drawn before the clip is set, since they lie in the all-day area
            // above the hour grid.
            foreach (EventItem ev in ParentControl.EventsToShow)
            {
                ParentControl.GetStartAndEndDateInPrimaryTimeZone(ev, out DateTime start, out DateTime end);
                if (CalendarUtils.IsMultiday(start, end))
                {
                    this.GetMultiDayEventRectangle(ev, out _, out _, out _, out _, out _, out Rectangle bar);
                    if (!bar.IsEmpty)
                    {
                        this.UpdateColorSettings(ev);
                        this.DrawEventBox(g, ev, bar);
                    }
                }
            }

            // The clip keeps timed events scrolled above the grid from painting over the headers
            // and the all-day area; the old clip is put back afterwards.
            var oldClip = g.Clip;
            g.SetClip(new Rectangle(this.hoursPanelWidth, this.WeekMainVerticalPosition, this.InnerWidth - this.hoursPanelWidth, this.WeekMainVisibleHeight));
            foreach (EventItem ev in ParentControl.EventsToShow)
            {
                this.DrawIEventItem(g, ev);
            }
            g.Clip = oldClip;
        }

        private void DrawOneDayEvent(Graphics g, EventItem ev)
        {
            this.UpdateColorSettings(ev);
            this.DrawEventBox(g, ev, this.GetEventRectangle(ev, false));
        }

        /// <summary>
        /// An event crossing midnight is drawn as two boxes: the part until midnight and the part
        /// from midnight in the next column.
        /// </summary>
        private void DrawSpanningEvent(Graphics g, EventItem ev)
        {
            // UpdateColorSettings runs before DrawEventBox for the same event, which paints from
            // currentColors.
            this.UpdateColorSettings(ev);
            this.DrawEventBox(g, ev, this.GetEventRectangle(ev, false, false));
            // For an event from 22:00 to 01:00 the first box runs 22:00 to 23:59:59 in the start
            // column, this one 00:00 to 01:00 in the next; if that day is not shown, the empty
            // rectangle is skipped in DrawEventBox.
            this.DrawEventBox(g, ev, this.GetEventRectangle(ev, false, true));
        }

        private void DrawEventBox(Graphics g, EventItem ev, RectangleF bounds)
        {
            // Empty rectangles, as GetEventRectangle returns for events outside the shown days,
            // draw nothing.
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }

            bool selected = ParentControl.SelectedEvents.Contains(ev);
            // Rounds the fractional sub-column bounds to whole pixels for filling and the border.
            Rectangle rectangle = Rectangle.Round(bounds);
            using (var brush = new SolidBrush(selected ? this.currentColors.ActiveBackgroundLeft : this.currentColors.BackgroundLeft))
            {
                g.FillRectangle(brush, rectangle);
            }
            g.DrawRectangle(selected ? this.penEventActiveBorder : this.penEventInactiveBorder, rectangle);
            // Text is inset 2 by 1 pixels so it stays inside the border; a null summary draws as
            // empty text.
            TextRenderer.DrawText(g, ev.Summary ?? string.Empty, this.fontCaptionRegular, Rectangle.Inflate(rectangle, -2, -1), this.currentColors.ContentText, EventTextFormat);
        }
    }
}
