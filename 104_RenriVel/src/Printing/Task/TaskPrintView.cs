/*
 * Writes tasks as HTML for the browser printer, as a block of fields per task or as one table.
 * Setting SortBy stores the key and hands Values to the TaskSorting method for it, so the order is
 * fixed before ComposePrintMessage runs; the key starts as Due. FormatDate and WriteEscaped
 * prepare each value so that an extreme date or a null text prints as empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RenriVel.Storage.Application.Task;

namespace RenriVel.Printing.Task
{
	/// <summary>
	/// The HTML printout of tasks; setting SortBy reorders the tasks at once.
	/// </summary>
	public abstract class TaskPrintView : BrowserPrintView<TaskItem>
	{
		private SortParameter sortParam = SortParameter.Due;

		protected TaskPrintView()
		{
		}

		protected TaskPrintView(List<TaskItem> values)
			: base(values)
		{
		}

		public override SortParameter SortBy
		{
			get => sortParam;
			set
			{
				// A key without a case here is stored but leaves the tasks in their current order;
				// tasks assigned to Values afterwards are not re-sorted.
				sortParam = value;
				switch (value)
				{
					case SortParameter.Start:
						TaskSorting.SortByStart(Values);
						break;
					case SortParameter.Due:
						TaskSorting.SortByDue(Values);
						break;
					case SortParameter.Percentage:
						TaskSorting.SortByPercentage(Values);
						break;
					case SortParameter.Location:
						TaskSorting.SortByLocation(Values);
						break;
					case SortParameter.Summary:
						TaskSorting.SortBySummary(Values);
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

		/// <summary>
		/// A date as the user's settings show it; nothing for a task without one.
		/// </summary>
		protected static string FormatDate(DateTime value)
		{
			return value == DateTime.MinValue || value == DateTime.MaxValue ? string.Empty : value.ToString("g");
		}

		protected static void WriteEscaped(StreamWriter writer, string text)
		{
			RenriVel.HtmlConversion.HtmlConversion.WriteAsHtmlEscapedString(writer, (text ?? string.Empty).AsSpan());
		}
	}

	/// <summary>
	/// Each task with its fields and its description, one after another.
	/// </summary>
	public class TaskDetailView : TaskPrintView
	{
		public TaskDetailView()
		{
		}

		public TaskDetailView(List<TaskItem> values)
			: base(values)
		{
		}

		public override void ComposePrintMessage(StreamWriter bodyWriter, StreamWriter styleWriter)
		{
			styleWriter.Write("table.task { width: 100%; margin-bottom: 1em; } td.fieldName { font-weight: bold; width: 25%; vertical-align: top; }");

			foreach (TaskItem task in Values)
			{
				bodyWriter.Write("<table class=\"task\">");
				WriteRow(bodyWriter, Resources.Printing_base.Subject, task.Summary);
				WriteRow(bodyWriter, Resources.Printing_base.Start, FormatDate(task.StartLocal));
				WriteRow(bodyWriter, Resources.Printing_base.End, FormatDate(task.EndLocal));
				// The percentage text always ends in " %", so this row is never dropped, not even
				// at 0 %.
				WriteRow(bodyWriter, Resources.Printing_base.PercentCompleted, task.PercentComplete + " %");
				WriteRow(bodyWriter, Resources.Printing_base.Location, task.Location);
				bodyWriter.Write("</table>");

				// Only a non-empty description adds a paragraph; pre-wrap keeps its line breaks
				// and runs of spaces.
				if (!string.IsNullOrEmpty(task.Description))
				{
					bodyWriter.Write("<p style=\"white-space: pre-wrap\">");
					WriteEscaped(bodyWriter, task.Description);
					bodyWriter.Write("</p>");
				}

				bodyWriter.WriteLine("<hr/>");
			}
		}

		private static void WriteRow(StreamWriter writer, string title, string value)
		{
			// Blank values drop the row together with its title, which is how a start or end date
			// FormatDate turned into nothing disappears.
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
	/// All tasks in one table, a row each.
	/// </summary>
	public class TaskTableView : TaskPrintView
	{
		public TaskTableView()
		{
		}

		public TaskTableView(List<TaskItem> values)
			: base(values)
		{
		}

		public override void ComposePrintMessage(StreamWriter bodyWriter, StreamWriter styleWriter)
		{
			styleWriter.Write("table.tasks { width: 100%; border-collapse: collapse; } table.tasks th, table.tasks td { border-bottom: 1px solid #ccc; padding: 2px 4px; text-align: left; }");

			bodyWriter.Write("<table class=\"tasks\"><tr>");
			foreach (string header in new[] { Resources.Printing_base.Subject, Resources.Printing_base.Start, Resources.Printing_base.End, Resources.Printing_base.PercentCompleted, Resources.Printing_base.Location })
			{
				bodyWriter.Write("<th>");
				WriteEscaped(bodyWriter, header);
				bodyWriter.Write("</th>");
			}
			bodyWriter.WriteLine("</tr>");

			foreach (TaskItem task in Values)
			{
				bodyWriter.Write("<tr>");
				// All five cells are written for every task, empty ones included, so the columns
				// match the header row; the percent cell always holds a number followed by " %".
				foreach (string cell in new[] { task.Summary, FormatDate(task.StartLocal), FormatDate(task.EndLocal), task.PercentComplete + " %", task.Location })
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
