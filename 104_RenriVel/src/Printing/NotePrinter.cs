/*
 * Prints, previews or exports to PDF a list of notes by turning them into one HTML mail message
 * and rendering it in a CefWebBrowserEx. The static entry points build an instance and call Print.
 * Print checks for printers, then passes a callback to the base ComposePrintMessage, which hands
 * it the mail built by the override below and a flag telling whether a selection was used. The
 * callback registers the mail with MsgProtocol and wires browser events. At the second load end it
 * previews, prints or writes the PDF on the owner's UI thread. preventSecondPrint blocks a new
 * Print while one is still loading.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Attachments;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.HtmlConversion;
using RenriVel.HtmlOperations;
using RenriVel.Mail;
using static RenriVel.Mail.MailComposer;
using RenriVel.Resources;
using RenriVel.Streams;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Note;
using RenriVel.UI.Forms.PrintingForms;
using RenriVel.UI.Mail;
using RenriVel.UI.Security;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;
using RenriVel.Common;

namespace RenriVel.Printing
{
	public class NotePrinter : BrowserPrinter
	{
		/// <summary>
		/// Set to true before the browser starts loading and reset on the UI thread after the load
		/// ends; while true, Print returns at once.
		/// </summary>
		protected bool preventSecondPrint;
		protected List<NoteItem> notes;
		/// <summary>
		/// The note whose currentNoteHtml from the base replaces its stored body; it is null for
		/// PDF export.
		/// </summary>
		protected NoteItem currentlyShownNote;
		protected PrintStyle printStyle;
		/// <summary>
		/// Only read in the PrintToPdf branch, as the target file for PrintToPdf.
		/// </summary>
		protected string pdfPath;

		#region Public methods

		public static void Print(Control owner, NoteItem mail, bool showPreview)
		{
			PrintMultiple(owner, new List<NoteItem>() { mail }, showPreview);
		}

		/// <summary>
		/// The given note is also the currently shown note, so the HTML from currentBrowser and
		/// frame can stand in for its body.
		/// </summary>
		public static void PrintWithSelected(Control owner, NoteItem mail, bool showPreview, CefWebBrowserEx currentBrowser, CefFrame frame = null)
		{
			PrintMultipleWithSelected(owner, new List<NoteItem>() { mail }, showPreview, mail, currentBrowser, frame);
		}
		public static void PrintMultiple(Control owner, List<NoteItem> mails, bool showPreview)
		{
			PrintMultiple(owner, mails, showPreview ? PrintStyle.PrintPreview : PrintStyle.Print, null, null, null);
		}

		public static void PrintMultipleWithSelected(Control owner, List<NoteItem> mails, bool showPreview,
		NoteItem currentlyShownMail, CefWebBrowserEx currentBrowser, CefFrame frame
		)
		{
			PrintMultiple(owner, mails, showPreview ? PrintStyle.PrintPreview : PrintStyle.Print, currentlyShownMail, currentBrowser, frame);
		}

		/// <summary>
		/// Uses the PDF constructor, so no shown note, browser or frame takes part.
		/// </summary>
		public static void PrintToPdf(Control owner, NoteItem mail, string filePath)
		{
			NotePrinter printer = new NotePrinter(owner, new List<NoteItem>() { mail }, filePath);
			printer.Print();
		}

		#endregion Public methods

		#region Internal methods

		#region Construction, initialization and finalization

		/// <summary>
		/// Shared path for the print and preview entry points; showPreview has already been mapped
		/// to PrintPreview or Print.
		/// </summary>
		static protected void PrintMultiple(Control owner, List<NoteItem> mails,
		PrintStyle printStyle, NoteItem currentlyShownMail,
		CefWebBrowserEx currentBrowser, CefFrame frame)
		{
			NotePrinter printer = new NotePrinter(owner, mails, printStyle, currentlyShownMail, currentBrowser, frame);
			printer.Print();
		}

		protected NotePrinter(Control owner, List<NoteItem> mails,
		PrintStyle printStyle, NoteItem currentlyShownMail, CefWebBrowserEx currentBrowser, CefFrame frame) : base(owner)
		{
			this.notes = mails;
			this.printStyle = printStyle;
			this.currentlyShownNote = currentlyShownMail;
			this.currentBrowser = currentBrowser;
			this.frame = frame;
		}

		/// <summary>
		/// PDF-only constructor: the style is fixed to PrintToPdf and the browser fields are
		/// cleared.
		/// </summary>
		protected NotePrinter(Control owner, List<NoteItem> mails, string pdfPath) : base(owner)
		{
			this.notes = mails;
			this.pdfPath = pdfPath;
			this.printStyle = PrintStyle.PrintToPdf;

			this.currentlyShownNote = null;
			this.currentBrowser = null;
			this.frame = null;
		}

		#endregion Construction, initialization and finalization

		protected void Print()
		{
			if (this.preventSecondPrint) return;

			// Reading InstalledPrinters may throw; any exception is swallowed and printing goes
			// on. With no printers, on a system other than Mac, an error box is shown and nothing
			// is printed.
			try
			{
				if (PrinterSettings.InstalledPrinters.Count == 0 && !this.owner.IsRunningOnMac())
				{
					RenriVel.Common.UI.MessageBox.Show(owner, Printing_base.CannotPrintNoPrinter, Printing_base.NoPritner, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}
			catch { }

			this.ComposePrintMessage((IMail createdMail, bool somethingSelected) =>
			{
				// A null mail, as the override returns after cancellation, ends the callback
				// without creating a browser.
				if (createdMail == null) return;
				// Captured now for the preview form's title; an empty note list gives an empty
				// string.
				string firstNoteTitle = this.notes.FirstOrDefault()?.Title ?? string.Empty;

				CefWebBrowserEx webBrowser = new CefWebBrowserEx();
				webBrowser.BrowserSettings.RemoteFonts = CefState.Enabled;
				webBrowser.Parent = this.owner;
				PrintStyle appliedPrintStyle = printStyle;

				// On Mac a preview is downgraded to a direct print, and for Print or PDF the
				// browser is hidden.
				if (webBrowser.IsRunningOnMac())
				{
					if (appliedPrintStyle == PrintStyle.PrintPreview)
					{
						appliedPrintStyle = PrintStyle.Print;
					}
					else
					{
						webBrowser.Visible = false;
					}
				}

				// Only URLs that start with "msg" or equal about:blank, compared ignoring case,
				// may load; every other navigation is cancelled.
				webBrowser.BeforeBrowse += (object s, RenriVel.Common.UI.Controls.CefWebBrowserEx.BrowseEventArgs e) =>
				{
					string url = MsgProtocol.TranslateRequestUrl(e.Request);
					StringComparison c = StringComparison.InvariantCultureIgnoreCase;
					if (!url.StartsWith("msg", c) && !url.Equals("about:blank", c))
					{
						e.Cancel = true;
					}
				};
				// The id ties the browser to the composed mail; the Disposed handler below removes
				// it, so the entry lives as long as the browser.
				string messageId = MsgProtocol.AddMessage(createdMail, null, true);

				webBrowser.Disposed += (object s, EventArgs e) =>
				{
					MsgProtocol.RemoveMessage(messageId);
				};

				// Set by the long-operation cancel callback below and checked once the load ends,
				// so a cancelled job never prints.
				bool cancelled = false;
				this.preventSecondPrint = true;
				webBrowser.LoadEnd += (object sender2, Xilium.CefGlue.WindowsForms.LoadEndEventArgs e) =>
				{
					if (e.Frame.Url == "about:blank")
					{
						webBrowser.Load("msg://dummy_read/" + messageId + "/printable");
						return;
					}
					this.EndLongOperation();
					// Output runs later on the owner's UI thread via BeginInvoke;
					// preventSecondPrint is reset there before the cancelled check, so a cancelled
					// job still frees the printer.
					this.owner.BeginInvoke(new MethodInvoker(() =>
					{
						this.preventSecondPrint = false;

						if (cancelled) return;
						if (somethingSelected)
						{
							webBrowser.ExecuteJavaScript(BrowserPrinter.createSelectionOverMarkedHtmlJS);
						}

						if (appliedPrintStyle == PrintStyle.PrintPreview)
						{
							// The form shows the browser. Closing the form disposes the browser,
							// which in turn removes the MsgProtocol entry.
							Form frm = new FormMailPrintPreview(webBrowser, somethingSelected, firstNoteTitle);
							frm.FormClosed += (object s, FormClosedEventArgs fe) =>
							{
								webBrowser.Dispose();
							};

							frm.ShowDialog();
						}
						else if (appliedPrintStyle == PrintStyle.Print)
						{
							using (CefBrowserHost host = webBrowser.Browser.GetHost())
							{
								host.Print();
							}
						}
						else if (appliedPrintStyle == PrintStyle.PrintToPdf)
						{
							using (CefBrowserHost host = webBrowser.Browser.GetHost())
							{
								// The PDF carries backgrounds and the current date as a short date
								// string.
								CefPdfPrintSettings cefPdfPrintSettings = new CefPdfPrintSettings()
								{
									LocalizedDate = RenriVel.Common.UI.DateTimeUtils.ToShortDateString(DateTime.Now),
									BackgroundsEnabled = true,
								};
								host.PrintToPdf(this.pdfPath, cefPdfPrintSettings);
							}
						}
					}));
					// Detach frame automatically to stop read messages, otherwise the ReadMessage can de detected as new opening of message.
					webBrowser.Parent = null;
				};
				// Queued on the UI thread. Cancelling the long operation marks the job cancelled
				// and stops a browser that has already been created.
				this.owner.BeginInvoke(new MethodInvoker(() =>
				{
					this.StartLongOperation(new MethodInvoker(() =>
					{
						cancelled = true;
						if (webBrowser.Browser != null)
						{
							webBrowser.Browser.StopLoad();
						}
					}));
				}));
			});
		}

		/// <summary>
		/// Builds one HTML document from all notes and wraps it as a text/html, base64, UTF-8 part
		/// inside a multipart/alternative part. The note content and the style rules taken from
		/// each note body go into separate streams. They are then joined inside the html, head,
		/// style and body elements. somethingSelected comes back true only if the shown note's
		/// current HTML was used.
		/// </summary>
		protected override IMail ComposePrintMessage(ref bool somethingSelected, string currentNoteHtml, CancellationToken cancellationToken)
		{
			int index = 0;
			bool hasExternalContent = false;
			bool currentNoteHtmlInserted = false;

			ScatteredMemoryStream textBodyStream = new ScatteredMemoryStream();
			ScatteredMemoryStream styleStream = new ScatteredMemoryStream();

			StreamWriter textBody = new StreamWriter(textBodyStream);
			StreamWriter style = new StreamWriter(styleStream);

			// Separator between notes: a page break if the PrintMailOnSeparatePage setting is
			// true, else the horizontal rule.
			string hr = Program.Settings.GetValue<bool>("PrintMailOnSeparatePage", false) ?
			this.pageBreak : this.hr;

			// Ends up as the document's title element; empty unless PrintUserNameInHeader is set.
			string userName = Program.Settings.GetValue<bool>("PrintUserNameInHeader", false) ?
			this.GetUserName() : string.Empty;

			foreach (NoteItem note in this.notes)
			{
				if (cancellationToken.IsCancellationRequested)
				{
					break;
				}

				// Only notes after the first get a separator, so three notes get two separators.
				if (index > 0)
				{
					textBody.Write(hr);
				}

				textBody.Write("<table style=\"font-size: 1em; width: 100%\">");

				// Each note starts with a table whose rows come from the htmlRow format, with the
				// label and the HTML-escaped value.
				textBody.Write(htmlRow, UI_base.Title, HtmlConversion.HtmlConversion.HtmlEscape(note.Title));

				if (note.Attachments.Count > 0)
				{
					StringBuilder sb = new StringBuilder();
					// File names are joined with "; ", e.g. "a.pdf; b.png", and the whole string
					// is escaped once.
					foreach (IAttachment attachment in note.Attachments)
					{
						if (sb.Length > 0)
						{
							sb.Append("; ");
						}
						sb.Append(attachment.Filename);
					}
					textBody.Write(string.Format(htmlRow, Printing_base.Attachments, HtmlConversion.HtmlConversion.HtmlEscape(sb.ToString())));
				}

				textBody.Write("</table>");

				textBody.Write("<br>");

				string noteBodyHtml = note.Body ?? string.Empty;
				// The shown note's current HTML is used at most once, for the first note equal to
				// it; any other match uses its stored body, and a null body counts as empty.
				if (note.Equals(this.currentlyShownNote) && !String.IsNullOrEmpty(currentNoteHtml) && !currentNoteHtmlInserted)
				{
					currentNoteHtmlInserted = true;
					using (StringReader reader = new StringReader(currentNoteHtml))
					{
						HtmlStyleWrapper.ProcessHtml(reader, null, textBody, style, out string resourceHeaders, cancellationToken);
					}
				}
				else
				{
					using (StringReader reader = new StringReader(noteBodyHtml))
					{
						HtmlStyleWrapper.ProcessHtml(reader, null, textBody, style, out string resourceHeaders, cancellationToken);
					}
				}

				index++;
			}

			// A cancelled build closes both writers and returns null, which the Print callback
			// treats as nothing to print.
			if (cancellationToken.IsCancellationRequested)
			{
				style.Close();
				textBody.Close();
				return null;
			}

			// StreamWriter buffers its output, so both writers are flushed before their underlying
			// streams are copied.
			textBody.Flush();
			style.Flush();

			ScatteredMemoryStream bodyDataStream = new ScatteredMemoryStream();
			StreamWriter body = new StreamWriter(bodyDataStream);
			body.Write("<html><head><title>{0}</title><style type=\"text/css\" media=\"print\">", userName);

			body.Write(MailCss.GetCssText(MailCssType.PrintWithBlockquote) + "\r\n");

			if (hasExternalContent)
			{
				body.Write(PGPUserInterface.GetCSS(null));
			}

			body.WriteLine("body,div > img { max-width: 100%; }");
			body.WriteLine("pre { white-space: pre-wrap; }");
			body.Flush();

			// Rewound so the collected note styles follow the built-in CSS inside the same style
			// element.
			style.BaseStream.Seek(0, SeekOrigin.Begin);
			style.BaseStream.CopyTo(bodyDataStream);
			style.Close();

			body.Write("</style></head>");
			body.Write("<body>");
			body.Flush();

			// The note content written above is copied in after the opening body tag.
			textBody.BaseStream.Seek(0, SeekOrigin.Begin);
			textBody.BaseStream.CopyTo(bodyDataStream);
			textBody.Close();

			body.Write("</body></html>");
			body.Flush();

			MimePart bodyPart = new MimePart(bodyDataStream);
			bodyPart.MediaType = "text/html";
			bodyPart.CharSet = "utf-8";
			bodyPart.ContentTransferEncoding = ContentTransferEncoding.Base64;

			MimePart mixedPart = new MimePart(Stream.Null);
			mixedPart.MediaType = "multipart/alternative";
			mixedPart.Subparts.Add(bodyPart);
			
			// The envelope is dated now, with invalid addresses and empty collections; only the
			// body part holds content.
			MailEnvelope mailEnvelope = new MailEnvelope(DateTime.Now,
				string.Empty,
				MailAddress.Invalid,
				MailAddress.Invalid,
				MailAddress.Invalid,
				new MailAddressCollection(),
				new MailAddressCollection(),
				new MailAddressCollection(),
				new MessageIdCollection(),
				new MessageIdCollection(),
				new MessageId(),
				MailImportance.Normal);

			somethingSelected = currentNoteHtmlInserted;

			return new MailComposer(mailEnvelope, mixedPart);
		}


		/// <summary>
		/// Returns user name for print data header
		/// </summary>
		protected string GetUserName()
		{
			// Finds the first non-empty UserDisplayName, in this order: the account of the shown
			// note, then each note's account other than that one, then every MailAccount in the
			// account manager. If none is found it returns the last value read, which is null or
			// empty, or empty if nothing was read.
			string result = string.Empty;

			MailAccount primaryUserNameSource = null;
			if (this.currentlyShownNote != null)
			{
				MailAccount currentAccount =
					AccountUtils.GetMailAccount(this.currentlyShownNote);

				if (currentAccount != null)
				{
					if (!string.IsNullOrEmpty(result = currentAccount.UserDisplayName))
					{
						return result;
					}

					primaryUserNameSource = currentAccount;
				}
			}

			foreach (NoteItem note in this.notes)
			{
				if (note != null)
				{
					NoteItem notex = note;
					MailAccount mailAccount =
						AccountUtils.GetMailAccount(notex);

					if (mailAccount != null && !mailAccount.Equals(primaryUserNameSource))
					{
						if (!string.IsNullOrEmpty(result = mailAccount.UserDisplayName))
						{
							return result;
						}
					}
				}
			}

			foreach (IAccount account in Program.AccountManager.Accounts)
			{
				MailAccount mailAccount = account as MailAccount;
				if (mailAccount != null)
				{
					if (!string.IsNullOrEmpty(result = mailAccount.UserDisplayName))
					{
						return result;
					}
				}
			}

			return result;
		}

		#endregion
	}
}
