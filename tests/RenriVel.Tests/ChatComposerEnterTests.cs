/*
 * Hosts a ControlChat in a shown form and sends a synthetic Enter to its composer's browser
 * control. It checks that the chat marks the key press as suppressed when nothing has been typed.
 * The CEF runtime, the display settings and the static Program.Settings and Program.AccountManager
 * must all be set before the chat is built. The static properties are reset afterwards so later
 * tests do not see them.
 */
using System.Reflection;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using Xilium.CefGlue;
using Xunit;

namespace RenriVel.Tests;

// Chat job: a plain Enter typed in a chat's composer reaches the chat, which decides whether it sends: the editor hands
// the keys of its page on to its own KeyDown handlers (with nothing typed, the chat swallows the key press).
public class ChatComposerEnterTests
{
    [Fact]
    public void EnterInTheComposerReachesTheChat()
    {
        // The CEF runtime is initialized before any control is created, because the composer hosts
        // a CEF browser.
        CefRuntime.Initialize(new CefMainArgs(new string[0]), new CefSettings(), new CefAppEx(), IntPtr.Zero);
        _ = Screen.PrimaryScreen;
        RenriVel.Common.UI.DisplaySettingsManager.Initialize();
        RenriVel.UI.DisplaySettingsManager.Initialize();
        var location = Path.Combine(Path.GetTempPath(), "renrivel-chatenter-" + Guid.NewGuid().ToString("N"));
        // Both properties are looked up before the try block so that the finally block can use
        // them to reset Program's state.
        var programSettings = typeof(Program).GetProperty(nameof(Program.Settings))!;
        var programAccountManager = typeof(Program).GetProperty(nameof(Program.AccountManager))!;
        try
        {
            using var dataStore = new RenriVel.Storage.Data.DataStore(location, RenriVel.Storage.Data.DataStoreOptions.None);
            var settings = new RenriVel.Settings.Settings(dataStore);
            programSettings.SetValue(null, settings);
            programAccountManager.SetValue(null, new RenriVel.Accounts.DesktopAccountManager(dataStore, dataStore, false, new RenriVel.Protocols.DummyInteractionController(),
                new RenriVel.Security.MasterPasswordManager(settings), settings, new RenriVel.UI.Mail.SnippetList(dataStore), _ => { }, null!));
            using var form = new Form();
            var chat = new RenriVel.UI.Controls.Chat.ControlChat { Dock = DockStyle.Fill };
            form.Controls.Add(chat);
            form.Show();
            var composer = Descendants(chat).OfType<RenriVel.UI.Controls.controlMessageEditor>().Single().WebBrowser;

            var enter = new KeyEventArgs(Keys.Enter);
            // OnKeyDown is protected on Control, so it is invoked through reflection. This runs
            // the composer's KeyDown handlers as a real key press would.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(composer, new object[] { enter });
            Assert.True(enter.SuppressKeyPress);
        }
        finally
        {
            programSettings.SetValue(null, null);
            programAccountManager.SetValue(null, null);
            Directory.Delete(location, true);
        }
    }

    /// <summary>
    /// Walks the whole control tree depth first, yielding each child before its own descendants.
    /// </summary>
    static IEnumerable<Control> Descendants(Control control) =>
        control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
}
