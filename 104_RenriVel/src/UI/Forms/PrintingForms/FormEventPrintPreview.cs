/*
 * Shows a print preview for a set of calendar events, switching between a document preview drawn
 * by a PrintPreviewControl and the web browser preview provided by the base form. OnLoad fills the
 * sort, style and zoom choices and picks a starting style from the calendar's default view or from
 * the item count. UpdatePrintView then builds the PrintView that matches that style, and
 * RefreshUIBySelectedPrintView shows whichever preview control suits the view. Later style changes
 * come through OnChangedPrintView, which repeats those two steps. Setup runs between Suspend and
 * Resume so that the base change handlers stay quiet until the form is ready.
 */
using RenriVel.Printing;
using RenriVel.Printing.Event;
using RenriVel.Storage.Application.Event;
using RenriVel.UI.Controls.Calendar;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Mail;


namespace RenriVel.UI.Forms.PrintingForms;
    /// <summary>
    /// Adds a PrintPreviewControl, layered over the base preview container, for views that render
    /// into a PrintDocument rather than into the browser.
    /// </summary>
    public class FormEventPrintPreview : FormPrintPreviewWebBrowserBase
    {
        /// <summary>
        /// The one PrintDocument shared by every document view; RefreshUIBySelectedPrintView hands
        /// it both to the current view and to the preview control.
        /// </summary>
        public System.Drawing.Printing.PrintDocument PrintDocument
        {
            get
            {
                return this.printDocument;
            }
        }

        /// <summary>
        /// The view for the current style; it is replaced whenever UpdatePrintView runs, and it
        /// starts as the item printer's own view, or null without one.
        /// </summary>
        private RenriVel.Printing.PrintView<RenriVel.Storage.Application.Event.EventItem> printView;
        private readonly RenriVel.UI.Controls.Calendar.CalendarPaintOptions paintOptions;
        private readonly RenriVel.UI.Controls.Calendar.controlCalendar calendar;
        /// <summary>
        /// Orientation in effect before month view forced landscape; null when there is nothing to
        /// restore.
        /// </summary>
        private bool? oldLandscape;
        /// <summary>
        /// Set only while this class assigns IsLandscape, so that a refresh re-entered during that
        /// assignment skips the orientation step.
        /// </summary>
        private bool settingOrientation;
        /// <summary>
        /// Source items, copied into a fresh list on every UpdatePrintView.
        /// </summary>
        private System.Collections.Generic.IEnumerable<RenriVel.Storage.Application.Event.EventItem> events;
        private System.Windows.Forms.PrintPreviewControl printPreviewControl;

        [Browsable(false)]
        public override string PageCaption
        {
            get
            {
                return RenriVel.Resources.Printing_base.Events;
            }
        }

        /// <summary>
        /// Passes null browser, calendar and printer and no events, so OnLoad offers only the table
        /// and detail styles.
        /// </summary>
        public FormEventPrintPreview() : this((RenriVel.Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx)null,
            (RenriVel.UI.Controls.Calendar.controlCalendar)null, (RenriVel.Printing.Event.EventPrinter)null,
            Enumerable.Empty<EventItem>())
        {
        }

        readonly System.Drawing.Printing.PrintDocument printDocument = new System.Drawing.Printing.PrintDocument() { OriginAtMargins = false };

        public FormEventPrintPreview(RenriVel.Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx internalWebBrowser,
            RenriVel.UI.Controls.Calendar.controlCalendar calendar, RenriVel.Printing.Event.EventPrinter itemPrinter,
            System.Collections.Generic.IEnumerable<RenriVel.Storage.Application.Event.EventItem> events) : base(
            internalWebBrowser, itemPrinter)
        {
            this.calendar = calendar;
            // Designer mode gets default paint options; at runtime they come from
            // CreatePaintOptions and are later edited by the settings dialog.
            this.paintOptions = UIUtils.DesignMode
                ? new RenriVel.UI.Controls.Calendar.CalendarPaintOptions()
                : RenriVel.UI.Controls.Calendar.CalendarPaintOptions.CreatePaintOptions();
            base.ShowPrintSettings = true;
            // Only the initial view; OnLoad replaces it through UpdatePrintView.
            this.printView = itemPrinter?.PrintView;
            this.events = events;
            // The preview control starts hidden and fills the container; BringToFront puts it
            // above the browser/PDF control for the times it is shown.
            this.printPreviewControl = new System.Windows.Forms.PrintPreviewControl() { UseAntiAlias = true };
            this.printPreviewControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.printPreviewControl.Visible = false;
            this.panel_PreviewContainer.Controls.Add(this.printPreviewControl);
            this.printPreviewControl.BringToFront();
        }

        protected override void OnLoad(System.EventArgs e)
        {
            // While suspended, OnChangedPrintView returns at once and OnChanged defers to the
            // base, so the setters below do not rebuild the view one by one.
            base.Suspend();
            base.PrintSelectionVisible = false;
            base.PrintBackgroundGraphicsVisible = false;
            base.PrintBackgroundGraphics = true;
            base.SetSortOptions(new System.Collections.Generic.List<System.Tuple<string, object>>
            {
                new System.Tuple<string, object>(RenriVel.Resources.Printing_base.SortStart,
                    RenriVel.Printing.SortParameter.Start),
                new System.Tuple<string, object>(RenriVel.Resources.Printing_base.SortEnd,
                    RenriVel.Printing.SortParameter.Due),
                new System.Tuple<string, object>(RenriVel.Resources.Printing_base.SortLocation,
                    RenriVel.Printing.SortParameter.Location),
                new System.Tuple<string, object>(RenriVel.Resources.UI_base.Title,
                    RenriVel.Printing.SortParameter.Summary)
            });
            List<System.Tuple<string, object>> list = new List<System.Tuple<string, object>>
            {
                new System.Tuple<string, object>(RenriVel.Resources.Printing_base.StyleTableView, (object)"tableview"),
                new System.Tuple<string, object>(RenriVel.Resources.Printing_base.StyleDetailView, (object)"detailview")
            };
            // The calendar styles need the calendar's WeekView or MonthView, which UpdatePrintView
            // dereferences, so they are offered only when a calendar exists and the printer
            // settings are valid.
            if (this.calendar != null && this.PrinterSettings.IsValid)
            {
                list.Add(new System.Tuple<string, object>(RenriVel.Resources.Printing_base.StyleWeekView,
                    (object)"weekview"));
                list.Add(new System.Tuple<string, object>(RenriVel.Resources.Printing_base.StyleMonthView,
                    (object)"monthview"));
                list.Add(new System.Tuple<string, object>(RenriVel.Resources.Printing_base.StyleDayView,
                    (object)"dayview"));
            }

            base.SetZoomOptions(new List<System.Tuple<string, object>>
            {
                new System.Tuple<string, object>(RenriVel.Resources.Printing_base.ZoomAuto, (object)"auto")
            });
            // "auto" is neither fitToWidth nor a number, so ApplyZoom turns it into AutoZoom.
            base.SetZoom("auto");
            base.SetStyleOptions(list);
            bool flag = false;
            if (this.calendar != null && this.PrinterSettings.IsValid)
            {
                // Maps the calendar's default view name to a print style: the three week-like
                // views all print as weekview, and any other name falls back below.
                string defaultView =
                    RenriVel.Program.Settings.CalendarDefaultView;
                switch (defaultView)
                {
                    case "Week View":
                    case "Work Week View":
                    case "Upcoming Days View":
                        base.SetStyle("weekview");
                        break;
                    case "Month View":
                        base.SetStyle("monthview");
                        break;
                    case "Day View":
                        base.SetStyle("dayview");
                        break;
                    default:
                        flag = true;
                        break;
                }
            }
            else
            {
                flag = true;
            }

            // Captured after any calendar-based choice but before the fallback, so the later
            // comparison tells whether the fallback changed the style.
            StyleOption style = base.GetStyle();
            if (flag)
            {
                RenriVel.Printing.PrintView<RenriVel.Storage.Application.Event.EventItem> printView = this.printView;
                // Counts the items of the initial view, not the events field: exactly one item
                // gives detailview, while zero, several or a null view give tableview.
                if (((printView != null) ? printView.Values.Count<RenriVel.Storage.Application.Event.EventItem>() : 0) == 1)
                {
                    base.SetStyle("detailview");
                }
                else
                {
                    base.SetStyle("tableview");
                }
            }

            // The base load runs before the view is built; UpdatePrintView then creates the view
            // for the chosen style while change events are still suspended.
            base.OnLoad(e);
            this.UpdatePrintView();
            base.Resume();
            // The argument is false only when the fallback picked a different style, and in that
            // case a browser view also gets its message refreshed.
            this.RefreshUIBySelectedPrintView(style == base.GetStyle());

            // Hooked last so that resizing reapplies the zoom; fit-to-width depends on the
            // control's client width.
            this.printPreviewControl.SizeChanged += this.printPreviewControl_SizeChanged;
        }

        protected virtual void printPreviewControl_SizeChanged(object sender, EventArgs e)
        {
            this.ApplyZoom();
        }

        /// <summary>
        /// Handles three cases: "fitToWidth" (any case) fits the page width, a number is a
        /// percentage (e.g. "150" gives Zoom 1.5), and anything else turns on AutoZoom.
        /// </summary>
        protected virtual void ApplyZoom()
        {
            object zoom = base.GetZoom();
            if (zoom == null)
            {
                return;
            }

            if ((zoom.ToString() ?? string.Empty).Equals("fitToWidth",
                    System.StringComparison.InvariantCultureIgnoreCase))
            {
                this.FitWidth();
                return;
            }

            double result;
            if (double.TryParse(zoom.ToString(), out result))
            {
                this.printPreviewControl.Zoom = (double)((double)result / 100d);
                return;
            }

            this.printPreviewControl.AutoZoom = true;
        }

        /// <summary>
        /// Zoom is the client width minus two scrollbar widths, divided by the paper width, or by
        /// the paper height in landscape; for example, a client width of 900, a scrollbar of 17 and
        /// paper of 827 give 866 / 827 ≈ 1.047.
        /// </summary>
        protected virtual void FitWidth()
        {
            PrintDocument printDocument = this.printPreviewControl.Document;
            if (printDocument == null)
            {
                return;
            }

            PageSettings pageSettings = printDocument.DefaultPageSettings;
            if (pageSettings == null)
            {
                return;
            }

            int num = System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
            int num5;
            int num4;
            // Reading PaperSize can raise Win32Exception; the catch falls back to AutoZoom instead
            // of a computed ratio.
            try
            {
                int num2;
                if (!this.IsLandscape)
                {
                    int paperWidth = pageSettings.PaperSize.Width;
                    num2 = this.printPreviewControl.ClientSize.Width;
                    num4 = num2;
                    num5 = paperWidth;
                }
                else
                {
                    int paperHeight = pageSettings.PaperSize.Height;
                    num2 = this.printPreviewControl.ClientSize.Width;
                    num4 = num2;
                    num5 = paperHeight;
                }
            }
            catch (System.ComponentModel.Win32Exception)
            {
                this.printPreviewControl.AutoZoom = true;
                return;
            }

            double num3 = (double)(num4 - num * 2) / (double)num5;
            // A zero ratio, reached when the client width equals exactly two scrollbar widths,
            // leaves the current zoom unchanged.
            if (num3 == 0.0)
            {
                return;
            }

            this.printPreviewControl.Zoom = num3;
        }

        protected override void OnZoomChanged()
        {
            // While the document preview is visible, zoom is applied here; otherwise the base form
            // zooms its browser preview.
            if (this.printPreviewControl.Visible)
            {
                this.ApplyZoom();
                return;
            }

            base.OnZoomChanged();
        }

        /// <summary>
        /// A document view prints the selected pages with the form's current printer settings and
        /// closes the form with OK; other views print through the base.
        /// </summary>
        protected override void OnPrint()
        {
            RenriVel.Printing.IDocumentPrintView documentPrintView =
                this.printView as RenriVel.Printing.IDocumentPrintView;
            if (documentPrintView != null)
            {
                documentPrintView.PagesToPrint = base.GetSelectedPages();
                this.printDocument.PrinterSettings = this.PrinterSettings;
                RenriVel.Printing.PrintUtils.Print(documentPrintView, this);
                base.DialogResult = System.Windows.Forms.DialogResult.OK;
                return;
            }

            base.OnPrint();
        }

        protected override void OnPrintSystem()
        {
            RenriVel.Printing.IDocumentPrintView documentPrintView =
                this.printView as RenriVel.Printing.IDocumentPrintView;
            if (documentPrintView != null)
            {
                // The form closes only when PrintSelectPrinter returns true; otherwise it stays
                // open with no result set.
                if (RenriVel.Printing.PrintUtils.PrintSelectPrinter(documentPrintView, this))
                {
                    base.DialogResult = System.Windows.Forms.DialogResult.OK;
                    return;
                }
            }
            else
            {
                base.OnPrintSystem();
            }
        }

        protected override void OnChanged()
        {
            // While suspended, or for a browser view, the base handles the change; a document view
            // only needs its preview refreshed, and any other view type is ignored.
            if (base.Suspended ||
                this.printView is RenriVel.Printing.IBrowserPrintView)
            {
                base.OnChanged();
                return;
            }

            if (this.printView is RenriVel.Printing.IDocumentPrintView)
            {
                this.RefreshUIBySelectedPrintView(false);
            }
        }

        /// <summary>
        /// Runs when the style changes: it rebuilds the view for the new style and then updates the
        /// visible controls.
        /// </summary>
        protected override void OnChangedPrintView()
        {
            if (base.Suspended)
            {
                return;
            }

            this.UpdatePrintView();
            this.RefreshUIBySelectedPrintView(false);
        }

        /// <summary>
        /// Shows the document preview when the view renders into a PrintDocument and the printer
        /// settings are valid, and shows the browser/PDF control for a browser view. It then
        /// updates the sort, PDF and orientation controls for the current style and reapplies zoom.
        /// fromLoad suppresses the browser message refresh.
        /// </summary>
        private void RefreshUIBySelectedPrintView(bool fromLoad)
        {
            RenriVel.Printing.IDocumentPrintView documentPrintView =
                this.printView as RenriVel.Printing.IDocumentPrintView;
            if (documentPrintView != null && this.PrinterSettings.IsValid)
            {
                this.stripButton_Print.Enabled = true;
                this.printPreviewControl.Visible = true;
                this.pdfControl.AsControl().Visible = false;
                // The page settings come from the printer before the document goes to the view, so
                // the preview lays out pages for the selected paper and orientation.
                this.PrintDocument.DefaultPageSettings = this.PrinterSettings.DefaultPageSettings;
                documentPrintView.PrintDocument = this.PrintDocument;

                documentPrintView.PagePrinted += this.printView_PagePrinted;
                this.printPreviewControl.Document = this.PrintDocument;
                this.printPreviewControl.InvalidatePreview();
            }
            else
            {
                RenriVel.Printing.IBrowserPrintView browserPrintView = this.printView as RenriVel.Printing.IBrowserPrintView;
                if (browserPrintView != null)
                {
                    this.printPreviewControl.Visible = false;
                    this.pdfControl.AsControl().Visible = true;
                    if (!fromLoad)
                    {
                        // The refresh callback calls OnChanged, which for a browser view passes on
                        // to the base form.
                        this.itemPrinter?.RefreshMessage(this.baseWebBrowser, browserPrintView, (CefWebBrowserEx webBrowser, IMail createdMail, bool somethingSelected) =>
                        {
                            OnChanged();
                        });
                    }
                }
            }

            string text = base.GetStyle()?.Tag as string;
            // Sorting and saving as PDF are offered only for the list-like table and detail
            // styles.
            if (text == "tableview" || text == "detailview")
            {
                base.ShowSort = true;
                base.SaveAsPdfVisible = true;
            }
            else
            {
                base.ShowSort = false;
                base.SaveAsPdfVisible = false;
            }

            if (!this.settingOrientation)
            {
                // When month view is set to print landscape, the current orientation is saved and
                // landscape is forced; leaving month view later restores the saved orientation and
                // clears it.
                if ((base.GetStyle()?.Tag as string) == "monthview" && this.paintOptions.MonthPrintLandscape)
                {
                    this.oldLandscape = new bool?(this.IsLandscape);
                    this.settingOrientation = true;
                    this.IsLandscape = true;
                    this.settingOrientation = false;
                }
                else if (this.oldLandscape.HasValue)
                {
                    this.settingOrientation = true;
                    this.IsLandscape = this.oldLandscape.Value;
                    this.oldLandscape = null;
                    this.settingOrientation = false;
                }
            }

            // Runs last because the orientation or the shown control may have changed, and
            // fit-to-width depends on both.
            this.ApplyZoom();
        }

        protected override RenriVel.Printing.IPrintView GetPrintView()
        {
            return this.printView;
        }

        /// <summary>
        /// Replaces the view with a new one for the current style; an empty or unknown style tag
        /// keeps the existing view. The day style reuses EventWeekView with IsDayView set to true.
        /// The events are copied in before sorting. The view held before this call is detached from
        /// the shared PrintDocument, and the sort is applied only when the base sort value is a
        /// SortParameter.
        /// </summary>
        private void UpdatePrintView()
        {
            RenriVel.Printing.PrintView<RenriVel.Storage.Application.Event.EventItem> printView = this.printView;
            if (!(base.GetStyle()?.Tag is string text))
            {
                text = string.Empty;
            }

            switch (text)
            {
                case "tableview":
                    this.printView = new RenriVel.Printing.Event.EventTableView();
                    break;
                case "detailview":
                    this.printView = new RenriVel.Printing.Event.EventDetailView();
                    break;
                case "weekview":
                    this.paintOptions.IsDayView = false;
                    this.printView = new RenriVel.Printing.Event.EventWeekView(this.calendar.WeekView, this.paintOptions);
                    break;
                case "monthview":
                    this.paintOptions.IsDayView = false;
                    this.printView = new RenriVel.Printing.Event.EventMonthView(this.calendar.MonthView, this.paintOptions);
                    break;
                case "dayview":
                    this.paintOptions.IsDayView = true;
                    this.printView = new RenriVel.Printing.Event.EventWeekView(this.calendar.WeekView, this.paintOptions);
                    break;
            }

            this.printView.Values = this.events.ToList<RenriVel.Storage.Application.Event.EventItem>();
            if (printView != null)
            {
                RenriVel.Printing.IDocumentPrintView documentPrintView = printView as RenriVel.Printing.IDocumentPrintView;
                if (documentPrintView != null)
                {
                    documentPrintView.PrintDocument = null;
                }
            }

            object sort = base.GetSort();
            if (sort is RenriVel.Printing.SortParameter)
            {
                this.printView.SortBy = (RenriVel.Printing.SortParameter)sort;
            }
        }

        protected override void OnPrintSettingsNeeded()
        {
            // The dialog is given paintOptions and, on OK, the same object is read back and saved
            // to the program settings.
            using (RenriVel.UI.Forms.PrintingForms.FormEventPrintSettings formEventPrintSettings = new RenriVel.UI.Forms.PrintingForms.FormEventPrintSettings(this.paintOptions))
            {
                if (formEventPrintSettings.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Program.Settings.SetPrintDayCalendarGranularity(this.paintOptions.DayGranularity);
                    // Times are stored with "H:mm", so 9:05 is saved as "9:05" and 14:30 as
                    // "14:30".
                    Program.Settings.SetPrintDayPrintFrom(this.paintOptions.DayPaintFrom.ToString("H:mm"));
                    Program.Settings.SetPrintDayPrintTo(this.paintOptions.DayPaintTo.ToString("H:mm"));
                    Program.Settings.PrintDayUseCalendarRange = this.paintOptions.DayUseCalendarRange;
                    Program.Settings.SetPrintWeekCalendarGranularity(this.paintOptions.WeekGranularity);
                    Program.Settings.SetPrintWeekPrintFrom(this.paintOptions.WeekPaintFrom.ToString("H:mm"));
                    Program.Settings.SetPrintWeekPrintTo(this.paintOptions.WeekPaintTo.ToString("H:mm"));
                    Program.Settings.PrintWeekUseCalendarRange = this.paintOptions.WeekUseCalendarRange;
                    Program.Settings.PrintWeekPrintOnlyWorkdays = this.paintOptions.WeekOnlyWorkdays;
                    Program.Settings.PrintMonthPrintOnlyWorkdays = this.paintOptions.MonthOnlyWorkdays;
                    Program.Settings.PrintMonthLandscape = this.paintOptions.MonthPrintLandscape;
                    Program.Settings.PrintExactlyOneMonthPerPage = this.paintOptions.OneMonthPerPage;
                    Program.Settings.PrintInGrayscale = this.paintOptions.PrintInGrayscale;
                    // Redraws the preview so the calendar pages pick up the edited options.
                    this.printPreviewControl.InvalidatePreview();
                }
            }
        }

        /// <summary>
        /// Raised by the document view for each printed page, so the page count shown follows
        /// rendering; the same count is passed for both arguments.
        /// </summary>
        private void printView_PagePrinted(object sender, System.EventArgs e)
        {
            RenriVel.Printing.IDocumentPrintView documentPrintView =
                this.printView as RenriVel.Printing.IDocumentPrintView;
            if (documentPrintView != null)
            {
                base.SetPageCount(documentPrintView.PageCount, documentPrintView.PageCount);
            }
        }
    }
