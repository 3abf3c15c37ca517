/*
 * Turns one or more notes into printable HTML and sends it to printing, print preview or a PDF
 * file. The static entry points build a NotePrinter carrying the print style and, optionally, the
 * note currently shown with its browser and frame. Print then hands a NotePrintView to
 * ComposePrintMessage. For preview it also passes a callback that opens the preview form. The
 * worker override writes each note's title, attachment names and body HTML into the body and style
 * writers. GetTitle and GetBasicCss supply the heading and the note CSS.
 */
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Mail;
using RenriVel.Storage.Application.Note;
using RenriVel.UI.Forms.PrintingForms;
using Xilium.CefGlue;

namespace RenriVel.Printing.Note;

public class NotePrinter : BrowserPrinter
{
    /// <summary>
    /// This sequence is enumerated several times: ToList in Print, FirstOrDefault in the preview
    /// callback, and the loops in the worker and GetTitle. A lazily built sequence is therefore
    /// re-run on each pass.
    /// </summary>
    protected IEnumerable<NoteItem> notes;
    /// <summary>
    /// Its live browser HTML replaces its stored Body when printing. If set, it also decides the
    /// title.
    /// </summary>
    protected NoteItem? currentlyShownNote;

    /// <summary>
    /// Wraps the single note in a one-element list so all paths share PrintMultiple.
    /// </summary>
    public static void Print(Control owner, NoteItem note, bool showPreview)
    {
        PrintMultiple(owner, [note], showPreview);
    }

    public static void PrintWithSelected(Control owner, NoteItem note, bool showPreview,
        CefWebBrowserEx currentBrowser, CefFrame? frame = null)
    {
        PrintMultipleWithSelected(owner, [note], showPreview, note, currentBrowser, frame);
    }

    public static void PrintMultiple(Control owner, List<NoteItem> notes, bool showPreview)
    {
        PrintMultiple(owner, notes, showPreview ? PrintStyle.PrintPreview : PrintStyle.Print, null, null, null);
    }

    public static void PrintMultipleWithSelected(Control owner, List<NoteItem> notes, bool showPreview,
        NoteItem currentlyShownNote, CefWebBrowserEx? currentBrowser, CefFrame? frame = null)
    {
        PrintMultiple(owner, notes, showPreview ? PrintStyle.PrintPreview : PrintStyle.Print, currentlyShownNote, currentBrowser, frame);
    }

    /// <summary>
    /// Uses the PDF constructor, so no note is treated as shown and every note prints its stored
    /// Body.
    /// </summary>
    public static void PrintToPdf(Control owner, IEnumerable<NoteItem> notes, string filePath)
    {
        var calendarPrinter = new NotePrinter(owner, notes, filePath);
        calendarPrinter.Print();
    }

    protected static void PrintMultiple(Control owner, IEnumerable<NoteItem> notes, PrintStyle printStyle,
        NoteItem? currentlyShownNote, CefWebBrowserEx? currentBrowser, CefFrame? frame)
    {
        var notePrinter = new NotePrinter(owner, notes, printStyle, currentlyShownNote, currentBrowser, frame);
        notePrinter.Print();
    }

    protected NotePrinter(Control owner, IEnumerable<NoteItem> notes, PrintStyle printStyle,
        NoteItem? currentlyShownNote, CefWebBrowserEx? currentBrowser, CefFrame? frame)
        : base(owner, printStyle)
    {
        this.notes = notes;
        this.printStyle = printStyle;
        this.currentlyShownNote = currentlyShownNote;
        this.currentBrowser = currentBrowser;
        this.frame = frame;
    }

    /// <summary>
    /// Clears the shown note, browser and frame because PDF output never uses live browser HTML.
    /// </summary>
    protected NotePrinter(Control owner, IEnumerable<NoteItem> notes, string pdfPath)
        : base(owner, PrintStyle.PrintToPdf, pdfPath)
    {
        this.notes = notes;
        currentlyShownNote = null;
        currentBrowser = null;
        frame = null;
    }

    /// <summary>
    /// Returns at once when preventSecondPrint is set.
    /// </summary>
    protected void Print()
    {
        if (preventSecondPrint)
        {
            return;
        }

        try
        {
            // Only plain Print needs an installed printer. Preview and PDF continue without one,
            // and macOS skips the check.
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

        // The callback exists only for preview, and the other styles pass null. The tab title is
        // the first note's Title, or empty when there are no notes or the title is null.
        ComposePrintMessage(new NotePrintView(notes.ToList()), printStyle == PrintStyle.PrintPreview ? (webBrowser, createdMail, somethingSelected) =>
        {
            var firstNote = notes.FirstOrDefault();
            var tabTitle = firstNote?.Title ?? string.Empty;

            using (var form = new FormMailPrintPreview(webBrowser, this, somethingSelected, tabTitle))
            {
                // The preview form owns the browser, which is disposed when the form closes.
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
        var tabIndex = 0;
        bool hasSelected = false;

        // The separator is a page break when each item should start a new page, otherwise a
        // horizontal rule.
        var separatorString = Program.Settings.PrintMailOnSeparatePage ? pageBreak : hr;

        foreach (var note in notes)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // A separator goes only between notes, never before the first.
            if (tabIndex > 0)
            {
                // separator
                body.Write(separatorString);
            }

            body.Write("<table style=\"font-size: 1em; width: 100%\">");

            WriteHtmlRow(body, Resources.UI_base.Title, note.Title ?? string.Empty);

            // Attachment names are joined with "; ", for example "a.pdf; b.png". The row is left
            // out when there are none.
            if (note.Attachments.Count > 0)
            {
                var attachmentsHtml = new System.Text.StringBuilder();
                foreach (var attachment in note.Attachments)
                {
                    if (attachmentsHtml.Length > 0)
                    {
                        attachmentsHtml.Append("; ");
                    }

                    attachmentsHtml.Append(attachment.Filename);
                }

                WriteHtmlRow(body, Resources.Printing_base.Attachments, attachmentsHtml.ToString());
            }

            body.Write("</table><br>");

            string noteHtml;
            // Live HTML replaces only the first note equal to the shown one, and only if
            // currentHtml is non-empty. hasSelected makes later equal notes fall back to their
            // stored Body.
            if (note.Equals(currentlyShownNote) && !string.IsNullOrEmpty(currentHtml) && !hasSelected)
            {
                hasSelected = true;
                noteHtml = currentHtml;
            }
            else
            {
                noteHtml = note.Body ?? string.Empty;
            }

            // Images are rewritten to embedded parts only when the caller supplies a list to
            // collect them.
            if (embeddedParts != null)
            {
                using var htmlHandler = new RenriVel.HtmlOperations.HtmlRewriter(noteHtml);
                var imageRewrite = new RenriVel.Utils.HtmlImageEmbeddingRewriterHandler(false, null, embeddedParts);
                htmlHandler.Rewrite(imageRewrite);
                noteHtml = htmlHandler.GetRewrittenHtml();
            }

            using (StringReader sr = new StringReader(noteHtml))
            {
                RenriVel.Utils.HtmlStyleWrapper.ProcessHtml(
                    sr, 
                    string.Empty, 
                    body, 
                    style, 
                    cancellationToken);
            }

            tabIndex++;
        }

        // Reports through the ref flag whether live browser HTML was used.
        somethingSelected = hasSelected;
    }

    /// <summary>
    /// Uses the shown note's folder name first. Otherwise it uses the common folder, compared by
    /// reference: two notes in different Folder objects yield MultipleFolders even if the names
    /// match. A null note or an empty sequence yields an empty string.
    /// </summary>
    protected override string GetTitle()
    {
        if (currentlyShownNote is not null)
        {
            return currentlyShownNote.Folder.DisplayName;
        }

        RenriVel.Storage.Application.Folder? currentFolder = null;

        foreach (var note in notes)
        {
            if (note is null)
            {
                return string.Empty;
            }

            if (currentFolder is null)
            {
                currentFolder = note.Folder;
            }
            else if (!ReferenceEquals(currentFolder, note.Folder))
            {
                return Resources.Printing_base.MultipleFolders;
            }
        }

        return currentFolder is not null ? currentFolder.DisplayName : string.Empty;
    }

    /// <summary>
    /// Returns the CSS text built for the Notes style.
    /// </summary>
    protected override string GetBasicCss()
    {
        return RenriVel.UI.Mail.MailCss.GetCssText(UI.Mail.MailCssType.Notes);
    }
}
