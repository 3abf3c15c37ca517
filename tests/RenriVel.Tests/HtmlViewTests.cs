/*
 * Drives the editable HTML control end to end inside a real form: the CEF runtime is started, the
 * control gets a document and is made editable, and Pump runs the Windows message loop until
 * asynchronous browser work lands. The test types into the live document, reads the cleaned HTML
 * back through a callback, then prints the page to a temporary PDF and searches its raw bytes.
 */
using System.Text;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using Xilium.CefGlue;
using Xunit;

namespace RenriVel.Tests;

public class HtmlViewTests
{
    /// <summary>Runs the control's message loop until <paramref name="done"/> holds (or 10 s pass).</summary>
    internal static void Pump(Func<bool> done)
    {
        var until = DateTime.UtcNow.AddSeconds(10);
        // Stops silently at the deadline, so on a timeout it is the caller's next assertion that
        // fails.
        while (!done() && DateTime.UtcNow < until)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    [Fact]
    public void EditorHandsBackTheDocumentAsSetAndTypedAndPrintsItsTextToPdf()
    {
        CefRuntime.Initialize(new CefMainArgs(new string[0]), new CefSettings(), new CefAppEx(), IntPtr.Zero);
        using var form = new Form();
        var browser = new CefWebBrowserEx { Dock = DockStyle.Fill };
        form.Controls.Add(browser);
        browser.SetDocumentHtml("<html><body><p>Hello <b>Anna</b></p></body></html>");
        browser.Editable = true;
        form.Show();
        Pump(() => browser.Browser != null);

        // Typing goes into the document while it is editable, at the start of its body.
        foreach (char c in "Hi\r")
            browser.Browser!.GetMainFrame().Document.Type(c);

        string? html = null;
        // The HTML arrives through the callback, not as a return value, which is why the message
        // loop is pumped until it is set.
        browser.GetCleanedDocumentHtml(h => html = h);
        Pump(() => html != null);
        Assert.Contains("<body>Hi<br><p>Hello <b>Anna</b></p></body>", html);

        string pdf = Path.Combine(Path.GetTempPath(), "renrivel-print-" + Guid.NewGuid().ToString("N") + ".pdf");
        try
        {
            browser.Browser!.GetHost().PrintToPdf(pdf, new CefPdfPrintSettings(), null);
            // Code page 1252 maps each byte to one character, so the PDF's text operators can be
            // searched as a plain string.
            string text = Encoding.GetEncoding(1252).GetString(File.ReadAllBytes(pdf));
            Assert.StartsWith("%PDF-1.4", text);
            Assert.Contains("(Hello Anna) Tj", text);
        }
        finally
        {
            File.Delete(pdf);
        }
    }
}
