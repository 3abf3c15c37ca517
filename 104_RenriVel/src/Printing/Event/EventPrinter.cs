using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Storage.Application.Event;
using RenriVel.UI.Controls.Calendar;
using RenriVel.UI.Forms.PrintingForms;

namespace RenriVel.Printing.Event
{
	/// <summary>
	/// Prints events through the browser printer, directly or after a preview; with the calendar
	/// the preview also offers its day, week and month layouts.
	/// </summary>
	public class EventPrinter : BrowserPrinter
	{
		private readonly EventPrintView printView;
		private readonly controlCalendar calendar;
		private readonly List<EventItem> events;

		protected EventPrinter(Control owner, controlCalendar calendar, IEnumerable<EventItem> events, EventPrintView printView, PrintStyle printStyle)
			: base(owner, printStyle)
		{
			this.calendar = calendar;
			this.events = events.ToList();
			this.printView = printView;
			printView.Values = this.events.ToList();
		}

		/// <summary>
		/// The view the events are printed in; the preview starts with it.
		/// </summary>
		public PrintView<EventItem> PrintView => printView;

		public static void Print(Control owner, controlCalendar calendar, EventItem item, EventPrintView printView, bool showPreview)
		{
			PrintMultiple(owner, calendar, new List<EventItem> { item }, printView, showPreview);
		}

		public static void PrintMultiple(Control owner, controlCalendar calendar, IEnumerable<EventItem> events, EventPrintView printView, bool showPreview)
		{
			new EventPrinter(owner, calendar, events, printView, showPreview ? PrintStyle.PrintPreview : PrintStyle.Print).Print();
		}

		protected void Print()
		{
			if (preventSecondPrint)
				return;

			try
			{
				// Printing straight to the printer needs one; a preview or a file does not.
				if (printStyle == PrintStyle.Print && PrinterSettings.InstalledPrinters.Count == 0 && !OperatingSystem.IsMacOS())
				{
					RenriVel.Common.UI.MessageBox.Show(owner, Resources.Printing_base.CannotPrintNoPrinter, Resources.Printing_base.NoPritner,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}
			catch (System.ComponentModel.Win32Exception)
			{
			}

			ComposePrintMessage(printView, printStyle == PrintStyle.PrintPreview ? (webBrowser, createdMail, somethingSelected) =>
			{
				using (var form = new FormEventPrintPreview(webBrowser, calendar, this, events))
				{
					form.FormClosed += (s, e) => webBrowser.Dispose();
					form.ShowDialog(owner);
				}
			} : null);
		}

		protected override string GetTitle()
		{
			return Resources.Printing_base.Events;
		}
	}
}
