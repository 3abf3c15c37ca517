/*
 * Loads a quoted message into the composer's editor and waits for the page to finish loading. It
 * then inserts HTML at the selection, reads the cleaned document back, and checks that the answer
 * comes before the blockquote.
 */
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using Xilium.CefGlue;
using Xunit;

namespace RenriVel.Tests;

// Reply with AI hands the answer to the composer's editor as HTML put in where the caret stands (above the quote).
public class AIReplyEditorTests
{
    [Fact]
    public void TheAnswerGoesIntoTheEditorAboveTheQuote()
    {
        CefRuntime.Initialize(new CefMainArgs(new string[0]), new CefSettings(), new CefAppEx(), IntPtr.Zero);
        _ = Screen.PrimaryScreen;
        RenriVel.Common.UI.DisplaySettingsManager.Initialize();
        RenriVel.UI.DisplaySettingsManager.Initialize();
        using var form = new Form();
        var editor = new RenriVel.UI.Controls.controlMessageEditor { Dock = DockStyle.Fill };
        form.Controls.Add(editor);
        bool loaded = false;
        // The insert has to wait for LoadEnd, so this flag records it and HtmlViewTests.Pump polls
        // it.
        editor.WebBrowser.LoadEnd += (s, e) => loaded = true;
        editor.LoadDocument("<html><body contenteditable=\"true\"><blockquote>Can we meet on Friday?</blockquote></body></html>");
        form.Show();
        HtmlViewTests.Pump(() => loaded);

        ((CefWebBrowserEx)editor.WebBrowser).SetSelectedHtml("Friday suits me.<br />");
        string? html = null;
        // The cleaned HTML comes back through a callback, so html stays null until it arrives, and
        // the pump waits for that.
        editor.WebBrowser.GetCleanedDocumentHtml(h => html = h);
        HtmlViewTests.Pump(() => html != null);
        // The pattern accepts "<br>", "<br/>" and "<br />", so it passes however the cleaned HTML
        // writes the break.
        Assert.Matches("Friday suits me\\.<br ?/?>.*<blockquote>Can we meet", html);
    }
}
