using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RenriVel.Printing
{
	/// <summary>
	/// Where a printout goes: to the printer, to a preview first, into a PDF or an HTML file.
	/// </summary>
	public enum PrintStyle
	{
		Print,
		PrintPreview,
		PrintToPdf,
		PrintToHtml,
	}

	/// <summary>
	/// The items a printout shows, in the order SortBy gives them.
	/// </summary>
	public abstract class PrintView<T> : IPrintView
	{
		protected List<T> values;

		protected PrintView()
			: this(new List<T>())
		{
		}

		protected PrintView(List<T> values)
		{
			this.values = values ?? new List<T>();
		}

		/// <summary>
		/// The items to print; set them before SortBy, which orders them in place.
		/// </summary>
		public List<T> Values
		{
			get => values;
			set => values = value ?? new List<T>();
		}

		public abstract SortParameter SortBy { get; set; }
	}

	/// <summary>
	/// A printout written as an HTML page (its body and its style sheet), which a browser then lays
	/// out and prints.
	/// </summary>
	public abstract class BrowserPrintView<T> : PrintView<T>, IBrowserPrintView
	{
		protected BrowserPrintView()
		{
		}

		protected BrowserPrintView(List<T> values)
			: base(values)
		{
		}

		public abstract bool PlainText();

		public abstract bool NoLinks();

		/// <summary>
		/// Writes the items, one paragraph each, as their text.
		/// </summary>
		public virtual void ComposePrintMessage(StreamWriter bodyWriter, StreamWriter styleWriter)
		{
			foreach (T value in Values.Where(v => v != null))
			{
				bodyWriter.Write("<p>");
				RenriVel.HtmlConversion.HtmlConversion.WriteAsHtmlEscapedString(bodyWriter, (value.ToString() ?? string.Empty).AsSpan());
				bodyWriter.WriteLine("</p>");
			}
		}
	}
}
