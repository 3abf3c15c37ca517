/*
 * Starts the Chromium runtime, hosts the message editor in a shown form and waits for its empty
 * document to load. It then feeds eight key presses to the browser control and expects one
 * Modified event per key and the typed text, space included, in the inner HTML.
 */
using System.Reflection;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using Xilium.CefGlue;
using Xunit;

namespace RenriVel.Tests;

// The chat composer and a note's body learn of typing through the editor's Modified event (the page's textModified
// callback); the typed text, spaces included, is what the editor hands back.
public class EditorTypingTests
{
    [Fact]
    public void TypingRaisesModifiedAndKeepsSpaces()
    {
        CefRuntime.Initialize(new CefMainArgs(new string[0]), new CefSettings(), new CefAppEx(), IntPtr.Zero);
        _ = Screen.PrimaryScreen;
        RenriVel.Common.UI.DisplaySettingsManager.Initialize();
        RenriVel.UI.DisplaySettingsManager.Initialize();
        using var form = new Form();
        var editor = new RenriVel.UI.Controls.controlMessageEditor { Dock = DockStyle.Fill };
        form.Controls.Add(editor);
        bool loaded = false;
        editor.WebBrowser.LoadEnd += (s, e) => loaded = true;
        editor.LoadDocument(string.Empty);
        form.Show();
        HtmlViewTests.Pump(() => loaded);

        int modified = 0;
        editor.WebBrowser.Modified += (s, e) => modified++;
        // OnKeyPress is protected on Control, so it is invoked through reflection for each
        // character of "Buy milk", eight in all with the space.
        MethodInfo onKeyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance)!;
        foreach (char c in "Buy milk")
            onKeyPress.Invoke(editor.WebBrowser, new object[] { new KeyPressEventArgs(c) });
        HtmlViewTests.Pump(() => modified == 8);
        Assert.Equal(8, modified);

        // GetInnerHtml answers through a callback, so the test waits until the callback has set
        // html before checking it.
        string? html = null;
        editor.WebBrowser.GetInnerHtml(h => html = h);
        HtmlViewTests.Pump(() => html != null);
        Assert.Contains("Buy milk", html);
    }
}
