/*
 * Writes events as HTML for the browser printer, either as a block of fields per event or as one
 * table with a row each. The base keeps the chosen sort key and reorders Values in place the
 * moment SortBy is set, so the subclasses' ComposePrintMessage writes Values in the order it finds
 * them. Dates pass through FormatDate and every text through WriteEscaped, which turns null into
 * an empty string before escaping.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RenriVel.Storage.Application.Event;

namespace RenriVel.Printing.Event
{
	/// <summary>
	/// The HTML printout of events; setting SortBy reorders the events at once.
	/// </summary>
	public abstract class EventPrintView : BrowserPrintView<EventItem>
	{
		private SortParameter sortParam = SortParameter.Start;

		protected EventPrintView()
		{
		}

		protected EventPrintView(List<EventItem> values)
			: base(values)
		{
		}

		public override SortParameter SortBy
		{
			get => sortParam;
			set
			{
				// The key is stored even when the switch has no case for it, and such a key leaves
				// the order as it is. Events assigned to Values later are not re-sorted, and
				// because List.Sort is not stable, events with equal keys may swap places.
				sortParam = value;
				switch (value)
				{
					case SortParameter.Start:
						Values.Sort((e1, e2) => e1.StartLocal.CompareTo(e2.StartLocal));
						break;
					// The Due value sorts events by their end.
					case SortParameter.Due:
						Values.Sort((e1, e2) => e1.EndLocal.CompareTo(e2.EndLocal));
						break;
					case SortParameter.Location:
						Values.Sort((e1, e2) => string.Compare(e1.Location, e2.Location, StringComparison.CurrentCulture));
						break;
					case SortParameter.Summary:
						Values.Sort((e1, e2) => string.Compare(e1.Summary, e2.Summary, StringComparison.CurrentCulture));
						break;
				}
			}
		}

		public override bool NoLinks()
		{
			return true;
		}

		public override bool PlainText()
		{
			return false;
		}

		protected static string FormatDate(DateTime value)
		{
			// The smallest and largest DateTime print as nothing; any other value uses the current
			// culture's short date and time ("g").
			return value == DateTime.MinValue || value == DateTime.MaxValue ? string.Empty : value.ToString("g");
		}

		protected static void WriteEscaped(StreamWriter writer, string text)
		{
			RenriVel.HtmlConversion.HtmlConversion.WriteAsHtmlEscapedString(writer, (text ?? string.Empty).AsSpan());
		}
	}

	/// <summary>
	/// Each event with its fields and its description, one after another.
	/// </summary>
	public class EventDetailView : EventPrintView
	{
		public EventDetailView()
		{
		}

		public EventDetailView(List<EventItem> values)
			: base(values)
		{
		}

		public override void ComposePrintMessage(StreamWriter bodyWriter, StreamWriter styleWriter)
		{
			styleWriter.Write("table.event { width: 100%; margin-bottom: 1em; } td.fieldName { font-weight: bold; width: 25%; vertical-align: top; }");

			foreach (EventItem evnt in Values)
			{
				bodyWriter.Write("<table class=\"event\">");
				WriteRow(bodyWriter, Resources.Printing_base.Subject, evnt.Summary);
				WriteRow(bodyWriter, Resources.Printing_base.Start, FormatDate(evnt.StartLocal));
				WriteRow(bodyWriter, Resources.Printing_base.End, FormatDate(evnt.EndLocal));
				WriteRow(bodyWriter, Resources.Printing_base.Location, evnt.Location);
				bodyWriter.Write("</table>");

				// An event without a description gets no paragraph; pre-wrap keeps the
				// description's line breaks in the printout.
				if (!string.IsNullOrEmpty(evnt.Description))
				{
					bodyWriter.Write("<p style=\"white-space: pre-wrap\">");
					WriteEscaped(bodyWriter, evnt.Description);
					bodyWriter.Write("</p>");
				}

				bodyWriter.WriteLine("<hr/>");
			}
		}

		private static void WriteRow(StreamWriter writer, string title, string value)
		{
			// Blank values, including the empty text FormatDate gives for the extreme dates, drop
			// the whole row, title included.
			if (string.IsNullOrWhiteSpace(value))
				return;

			writer.Write("<tr><td class=\"fieldName\">");
			WriteEscaped(writer, title);
			writer.Write("</td><td>");
			WriteEscaped(writer, value);
			writer.WriteLine("</td></tr>");
		}
	}

	/// <summary>
	/// All events in one table, a row each.
	/// </summary>
	public class EventTableView : EventPrintView
	{
		public EventTableView()
		{
		}

		public EventTableView(List<EventItem> values)
			: base(values)
		{
		}

		public override void ComposePrintMessage(StreamWriter bodyWriter, StreamWriter styleWriter)
		{
			styleWriter.Write("table.events { width: 100%; border-collapse: collapse; } table.events th, table.events td { border-bottom: 1px solid #ccc; padding: 2px 4px; text-align: left; }");

			bodyWriter.Write("<table class=\"events\"><tr>");
			foreach (string header in new[] { Resources.Printing_base.Subject, Resources.Printing_base.Start, Resources.Printing_base.End, Resources.Printing_base.Location })
			{
				bodyWriter.Write("<th>");
				WriteEscaped(bodyWriter, header);
				bodyWriter.Write("</th>");
			}
			bodyWriter.WriteLine("</tr>");

			foreach (EventItem evnt in Values)
			{
				bodyWriter.Write("<tr>");
				// All four cells are written for every event, even when empty, so the columns stay
				// aligned with the header; a null summary or location prints as an empty cell.
				foreach (string cell in new[] { evnt.Summary, FormatDate(evnt.StartLocal), FormatDate(evnt.EndLocal), evnt.Location })
				{
					bodyWriter.Write("<td>");
					WriteEscaped(bodyWriter, cell);
					bodyWriter.Write("</td>");
				}
				bodyWriter.WriteLine("</tr>");
			}

			bodyWriter.WriteLine("</table>");
		}
	}
}
