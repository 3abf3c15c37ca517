using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Mail;
using Xilium.CefGlue;

namespace RenriVel.Printing
{
	/// <summary>
	/// Prints items through the browser: the print view writes them as one HTML page (a title, the
	/// basic style sheet of the kind of item, the items), which is then printed, shown in a
	/// preview, written to a PDF file or saved as an HTML file, as the print style says.
	/// </summary>
	public abstract class BrowserPrinter
	{
		/// <summary>
		/// Between two items when each starts on its own page.
		/// </summary>
		protected const string pageBreak = "<div style=\"page-break-after: always\"></div>";

		/// <summary>
		/// Between two items on the same page.
		/// </summary>
		protected const string hr = "<hr/>";

		protected readonly Control owner;
		protected PrintStyle printStyle;
		protected string filePath;
		protected CefWebBrowserEx currentBrowser;
		protected CefFrame frame;

		/// <summary>
		/// Set once the page is composed, so a printer prints once.
		/// </summary>
		protected bool preventSecondPrint;

		protected BrowserPrinter(Control owner)
			: this(owner, PrintStyle.Print)
		{
		}

		protected BrowserPrinter(Control owner, PrintStyle printStyle)
		{
			this.owner = owner;
			this.printStyle = printStyle;
		}

		protected BrowserPrinter(Control owner, PrintStyle printStyle, string filePath)
			: this(owner, printStyle)
		{
			this.filePath = filePath;
		}

		/// <summary>
		/// The title of the page; empty unless the printer names one.
		/// </summary>
		protected virtual string GetTitle()
		{
			return string.Empty;
		}

		/// <summary>
		/// The style sheet the page starts with; none unless the printer gives one.
		/// </summary>
		protected virtual string GetBasicCss()
		{
			return string.Empty;
		}

		/// <summary>
		/// Writes the items into the body and their styles into the style sheet. The view writes
		/// them unless the printer writes them itself.
		/// </summary>
		protected virtual void ComposePrintMessageWorkerInternal(IBrowserPrintView printView, string currentHtml, ref bool somethingSelected,
			CancellationToken cancellationToken, StreamWriter body, StreamWriter style, List<IMimePart> embeddedParts)
		{
			printView.ComposePrintMessage(body, style);
		}

		/// <summary>
		/// A row of a two-column table: the field's name and its value, both escaped.
		/// </summary>
		protected static void WriteHtmlRow(StreamWriter body, string title, string value)
		{
			body.Write("<tr><td class=\"fieldName\">");
			RenriVel.HtmlConversion.HtmlConversion.WriteAsHtmlEscapedString(body, (title ?? string.Empty).AsSpan());
			body.Write("</td><td>");
			RenriVel.HtmlConversion.HtmlConversion.WriteAsHtmlEscapedString(body, (value ?? string.Empty).AsSpan());
			body.WriteLine("</td></tr>");
		}

		/// <summary>
		/// Writes the whole page (UTF-8): the title, the basic and the items' style sheet, the items.
		/// </summary>
		protected void WriteHtmlToStream(Stream stream, IBrowserPrintView printView, string currentHtml, ref bool somethingSelected,
			List<IMimePart> embeddedParts, CancellationToken cancellationToken)
		{
			var bodyStream = new MemoryStream();
			var styleStream = new MemoryStream();
			using (var body = new StreamWriter(bodyStream, new UTF8Encoding(false), 4096, true))
			using (var style = new StreamWriter(styleStream, new UTF8Encoding(false), 4096, true))
			{
				ComposePrintMessageWorkerInternal(printView, currentHtml, ref somethingSelected, cancellationToken, body, style, embeddedParts);
			}

			using (var writer = new StreamWriter(stream, new UTF8Encoding(false), 4096, true))
			{
				writer.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>");
				RenriVel.HtmlConversion.HtmlConversion.WriteAsHtmlEscapedString(writer, (GetTitle() ?? string.Empty).AsSpan());
				writer.Write("</title><style>");
				writer.Write(GetBasicCss());
				writer.Flush();
				styleStream.Position = 0;
				styleStream.CopyTo(stream);
				writer.Write("</style></head><body>");
				writer.Flush();
				bodyStream.Position = 0;
				bodyStream.CopyTo(stream);
				writer.Write("</body></html>");
			}
		}

		/// <summary>
		/// Composes the page and sends it where the print style says. For a preview, the browser
		/// holding the page is handed to <paramref name="previewCallback"/> (which owns it then),
		/// with no composed mail and whether only the selection was printed.
		/// </summary>
		protected void ComposePrintMessage(IBrowserPrintView printView, Action<CefWebBrowserEx, IMail, bool> previewCallback)
		{
			if (preventSecondPrint)
				return;
			preventSecondPrint = true;

			bool somethingSelected = false;
			string html;
			using (var stream = new MemoryStream())
			{
				WriteHtmlToStream(stream, printView, null, ref somethingSelected, null, CancellationToken.None);
				html = Encoding.UTF8.GetString(stream.ToArray());
			}

			if (printStyle == PrintStyle.PrintToHtml)
			{
				File.WriteAllText(filePath, html, new UTF8Encoding(false));
				return;
			}

			var browser = new CefWebBrowserEx();
			browser.CreateControl();

			if (printStyle == PrintStyle.PrintPreview && previewCallback != null)
			{
				browser.SetDocumentHtml(html);
				previewCallback(browser, null, somethingSelected);
				return;
			}

			// Printing and PDF output start once the browser has the page; the browser goes with
			// the printout.
			bool started = false;
			browser.LoadEnd += (sender, e) =>
			{
				if (started)
					return;
				started = true;

				CefBrowserHost host = browser.Browser?.GetHost();
				if (printStyle == PrintStyle.PrintToPdf)
				{
					host?.PrintToPdf(filePath, new CefPdfPrintSettings { PrintBackground = true }, new PdfPrintedCallback(browser));
				}
				else
				{
					host?.Print();
				}
			};
			browser.SetDocumentHtml(html);
		}

		/// <summary>
		/// Composes the page again into the preview's own browser (after its options changed) and
		/// hands that browser to <paramref name="previewCallback"/>, with no composed mail and
		/// whether only the selection was printed.
		/// </summary>
		public void RefreshMessage(CefWebBrowserEx browser, IBrowserPrintView printView, Action<CefWebBrowserEx, IMail, bool> previewCallback)
		{
			bool somethingSelected = false;
			string html;
			using (var stream = new MemoryStream())
			{
				WriteHtmlToStream(stream, printView, null, ref somethingSelected, null, CancellationToken.None);
				html = Encoding.UTF8.GetString(stream.ToArray());
			}

			browser.SetDocumentHtml(html);
			previewCallback?.Invoke(browser, null, somethingSelected);
		}

		/// <summary>The PDF settings a printout starts from: background graphics printed.</summary>
		public static CefPdfPrintSettings GetDefaultPdfPrintSettings() => new CefPdfPrintSettings { PrintBackground = true };

		/// <summary>
		/// Lets the browser go once the PDF is written.
		/// </summary>
		private sealed class PdfPrintedCallback : CefPdfPrintCallback
		{
			private readonly CefWebBrowserEx browser;

			public PdfPrintedCallback(CefWebBrowserEx browser)
			{
				this.browser = browser;
			}

			protected override void OnPdfPrintFinished(string path, bool ok)
			{
				browser.BeginInvoke((MethodInvoker)browser.Dispose);
			}
		}
	}
}
