/*
 * Prints a list of mails through the browser-based printer it derives from, either directly or in
 * a preview dialog. The static entry points all end in PrintMultipleWithSelected, which builds a
 * printer and calls Print. Print checks for a printer, then hands a MailPrintView to
 * ComposePrintMessage, with a preview callback or with none. The base then calls
 * ComposePrintMessageWorkerInternal, which writes each mail as a header table followed by its body
 * into the body and style writers. The base also asks GetTitle and GetBasicCss for the printout's
 * title and base CSS.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Mail;
using RenriVel.Printing;
using RenriVel.UI.Forms.PrintingForms;

namespace RenriVel.UI.Mail
{
    /// <summary>
    /// Prints mails through the browser printer, as a direct print or a preview window: each mail
    /// with a table of its sender, date, recipients, subject and attachments, then its body.
    /// </summary>
    public class MailPrinter : BrowserPrinter
    {
        private readonly List<IMail> mails;
        private readonly IMail? currentlyShownMail;

        public static void Print(IWin32Window owner, IMail mail, bool showPreview)
        {
            // A single mail goes the same way as a list of one, so it prints with no separator.
            PrintMultiple(owner, new List<IMail> { mail }, showPreview);
        }

        public static void PrintMultiple(IWin32Window owner, List<IMail> mails, bool showPreview)
        {
            PrintMultipleWithSelected(owner, mails, showPreview, null, false, null, null, false);
        }

        /// <summary>
        /// Prints the mails; <paramref name="currentlyShownMail"/> (the mail on screen) names the
        /// printout. The translation, browser, frame and conversation arguments describe what is
        /// shown on screen; the printout is made from the stored mails.
        /// </summary>
        public static void PrintMultipleWithSelected(IWin32Window owner, List<IMail> mails, bool showPreview, IMail? currentlyShownMail,
            bool isTranslated, CefWebBrowserEx? currentBrowser, string? frameName, bool conversation)
        {
            // An owner that is not a Control is passed on as null.
            var printer = new MailPrinter(owner as Control, mails, showPreview ? PrintStyle.PrintPreview : PrintStyle.Print, currentlyShownMail, currentBrowser);
            printer.Print();
        }

        private MailPrinter(Control? owner, List<IMail> mails, PrintStyle printStyle, IMail? currentlyShownMail, CefWebBrowserEx? currentBrowser)
            : base(owner, printStyle)
        {
            this.mails = mails;
            this.currentlyShownMail = currentlyShownMail;
            this.currentBrowser = currentBrowser;
        }

        private void Print()
        {
            // While preventSecondPrint is set, the call does nothing.
            if (preventSecondPrint)
            {
                return;
            }

            try
            {
                // Only a direct print needs an installed printer, and macOS is not checked. If
                // reading the printer list throws, the exception is dropped and printing goes on.
                if (printStyle == PrintStyle.Print && PrinterSettings.InstalledPrinters.Count == 0 && !OperatingSystem.IsMacOS())
                {
                    RenriVel.Common.UI.MessageBox.Show(owner,
                        Resources.Printing_base.CannotPrintNoPrinter,
                        Resources.Printing_base.NoPritner,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            catch
            {
            }

            // Only a preview passes a callback, which shows the preview dialog modally and
            // disposes the browser when that dialog closes; a direct print passes null.
            ComposePrintMessage(new MailPrintView(mails), printStyle == PrintStyle.PrintPreview ? (webBrowser, createdMail, somethingSelected) =>
            {
                using (var form = new FormMailPrintPreview(webBrowser, this, somethingSelected, GetTitle()))
                {
                    form.FormClosed += (s, fe) =>
                    {
                        webBrowser.Dispose();
                    };

                    form.ShowDialog();
                }
            } : null);
        }

        protected override void ComposePrintMessageWorkerInternal(IBrowserPrintView printView, string currentHtml, ref bool somethingSelected, CancellationToken cancellationToken, StreamWriter body, StreamWriter style, List<IMimePart>? embeddedParts)
        {
            // Program.Settings.PrintMailOnSeparatePage puts a page break between mails instead of
            // a horizontal rule.
            var separatorString = Program.Settings.PrintMailOnSeparatePage ? pageBreak : hr;
            int index = 0;

            foreach (var mail in mails)
            {
                // Cancellation is checked once per mail, so a cancel takes effect before the next
                // mail is started, not in the middle of one.
                cancellationToken.ThrowIfCancellationRequested();
                // The separator goes only between mails.
                if (index > 0)
                {
                    body.Write(separatorString);
                }

                var envelope = mail.Envelope;
                var view = new MailView(mail);

                body.Write("<table style=\"font-size: 1em; width: 100%\">");
                WriteHtmlRow(body, Resources.Printing_base.From, envelope.From?.ToString() ?? string.Empty);
                // The origination date is shown in local time as the short date, a space, then the
                // short time.
                WriteHtmlRow(body, Resources.Printing_base.Sent, RenriVel.Utils.DateTimeUtils.ToShortDateString(envelope.OriginationDate.ToLocalTime()) + " " + envelope.OriginationDate.ToLocalTime().ToShortTimeString());
                WriteHtmlRow(body, Resources.Printing_base.To, envelope.To?.ToString() ?? string.Empty);
                // The CC row appears only when there is at least one CC address, while From and To
                // rows are always written and left empty when missing.
                if (envelope.CC != null && envelope.CC.Count > 0)
                {
                    WriteHtmlRow(body, Resources.Printing_base.CC, envelope.CC.ToString());
                }
                WriteHtmlRow(body, Resources.Printing_base.Subject, envelope.Subject ?? string.Empty);
                // Attachment names are joined with "; "; the row is left out when there are none.
                if (view.Attachments.Count > 0)
                {
                    WriteHtmlRow(body, Resources.Printing_base.Attachments, string.Join("; ", view.Attachments.Select(a => a.FileName)));
                }
                body.Write("</table><br>");

                // Program.Settings.ReadInPlaintext decides whether the plain or the HTML body is
                // chosen.
                var display = BaseCommonOperations.GetBestDisplayInformationWithoutStyles(view, Program.Settings.ReadInPlaintext, false);
                string text;
                System.Text.Encoding encoding;
                try
                {
                    // A missing or unknown charset name falls back to UTF-8, so a mail with a bad
                    // charset label still gets printed.
                    encoding = string.IsNullOrEmpty(display.CharSet) ? System.Text.Encoding.UTF8 : System.Text.Encoding.GetEncoding(display.CharSet);
                }
                catch (ArgumentException)
                {
                    encoding = System.Text.Encoding.UTF8;
                }

                using (var reader = new StreamReader(display.ContentStream, encoding))
                {
                    text = reader.ReadToEnd();
                }

                // Plain text is HTML-escaped inside pre so its line breaks and spacing are kept.
                // HTML goes through HtmlStyleWrapper, which is given both the body writer and the
                // style writer.
                if (display.IsPlain)
                {
                    body.Write("<pre>");
                    RenriVel.HtmlConversion.HtmlConversion.WriteAsHtmlEscapedString(body, text.AsSpan());
                    body.Write("</pre>");
                }
                else
                {
                    using (var reader = new StringReader(text))
                    {
                        RenriVel.Utils.HtmlStyleWrapper.ProcessHtml(reader, string.Empty, body, style, cancellationToken);
                    }
                }

                index++;
            }

            // The flag is always false on return, whatever it was on entry.
            somethingSelected = false;
        }

        /// <summary>The subject of the mail on screen, else of the first mail.</summary>
        protected override string GetTitle()
        {
            // With an empty list and no mail on screen, the title is an empty string.
            return (currentlyShownMail ?? mails.FirstOrDefault())?.Envelope.Subject ?? string.Empty;
        }

        protected override string GetBasicCss()
        {
            return MailCss.GetCssText(MailCssType.PrintWithBlockquote);
        }

        /// <summary>The mails of a printout; the order is that of the list.</summary>
        private sealed class MailPrintView : BrowserPrintView<IMail>
        {
            public MailPrintView(List<IMail> values) : base(values)
            {
            }

            /// <summary>
            /// Sorting is fixed to Start and any value set is ignored, so the print order stays
            /// that of the list.
            /// </summary>
            public override SortParameter SortBy { get => SortParameter.Start; set { } }

            public override bool NoLinks() => false;

            /// <summary>
            /// This follows the same setting the worker uses to choose each body.
            /// </summary>
            public override bool PlainText() => Program.Settings.ReadInPlaintext;
        }
    }
}
