using System.Windows.Forms;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using Xilium.CefGlue;
using Xunit;

namespace RenriVel.Tests;

// The composer's editor (a new message from a mailto link, a reply) loads the page it registered for itself
// (msg://dummy_compose/ID/...), so its LoadEnd comes (the reply with AI waits for it) and the body shows.
public class ComposerEditorTests
{
    [Fact]
    public void EditorLoadsTheDocumentItRegistered()
    {
        CefRuntime.Initialize(new CefMainArgs(new string[0]), new CefSettings(), new CefAppEx(), IntPtr.Zero);
        _ = Screen.PrimaryScreen;
        RenriVel.Common.UI.DisplaySettingsManager.Initialize();
        RenriVel.UI.DisplaySettingsManager.Initialize();
        using var form = new Form();
        var editor = new RenriVel.UI.Controls.controlMessageEditor { Dock = DockStyle.Fill };
        form.Controls.Add(editor);
        bool loaded = false;
        editor.WebBrowser.LoadEnd += (s, e) => loaded |= e.Frame.Url.StartsWith("msg://dummy_compose/", StringComparison.Ordinal);
        editor.LoadDocument("<html><body><p>Hello Bob</p></body></html>");
        form.Show();
        HtmlViewTests.Pump(() => loaded);
        Assert.True(loaded);

        string? html = null;
        editor.WebBrowser.GetCleanedDocumentHtml(h => html = h);
        HtmlViewTests.Pump(() => html != null);
        Assert.Contains("Hello Bob", html);
    }
}
