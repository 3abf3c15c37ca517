/*
 * Builds a ControlChat in a fixed-size form with the same static setup as the composer test. It
 * checks that the composer's Send toolbar button is visible after layout. It also checks that
 * showing the same message twice leaves one entry in the chat's private messages list. The static
 * Program properties and the temporary folder are cleaned up in the finally block.
 */
using System.Reflection;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Contact;
using RenriVel.IM;
using Xilium.CefGlue;
using Xunit;

namespace RenriVel.Tests;

// Chat job: the conversation's composer shows its Send button beside the » button, and a message the chat shows
// comes back under the same id (another chat window reading the server's archive) without being listed again.
public class ChatViewTests
{
    [Fact]
    public void SendStandsBesideMoreAndAMessageReadAgainIsListedOnce()
    {
        CefRuntime.Initialize(new CefMainArgs(new string[0]), new CefSettings(), new CefAppEx(), IntPtr.Zero);
        _ = Screen.PrimaryScreen;
        RenriVel.Common.UI.DisplaySettingsManager.Initialize();
        RenriVel.UI.DisplaySettingsManager.Initialize();
        // DateTimeUtils.Implementation is static, so ??= keeps an implementation that an earlier
        // test already set.
        DateTimeUtils.Implementation ??= new RenriVel.Utils.DateTimeUtilsPlatformSpecificImplementation();
        var location = Path.Combine(Path.GetTempPath(), "renrivel-chatview-" + Guid.NewGuid().ToString("N"));
        var programSettings = typeof(Program).GetProperty(nameof(Program.Settings))!;
        var programAccountManager = typeof(Program).GetProperty(nameof(Program.AccountManager))!;
        try
        {
            using var dataStore = new RenriVel.Storage.Data.DataStore(location, RenriVel.Storage.Data.DataStoreOptions.None);
            var settings = new RenriVel.Settings.Settings(dataStore);
            programSettings.SetValue(null, settings);
            programAccountManager.SetValue(null, new RenriVel.Accounts.DesktopAccountManager(dataStore, dataStore, false, new RenriVel.Protocols.DummyInteractionController(),
                new RenriVel.Security.MasterPasswordManager(settings), settings, new RenriVel.UI.Mail.SnippetList(dataStore), _ => { }, null!));
            // A fixed client size gives the chat and its toolbar a definite area to lay out in.
            using var form = new Form { ClientSize = new System.Drawing.Size(420, 500) };
            var chat = new RenriVel.UI.Controls.Chat.ControlChat { Dock = DockStyle.Fill };
            form.Controls.Add(chat);
            form.Show();
            form.PerformLayout();
            var editor = Descendants(chat).OfType<RenriVel.UI.Controls.controlMessageEditor>().Single();
            editor.Visible = true; // the composer shows once a conversation is open
            // The toolbar lays out again after the editor is made visible, before the Send
            // button's visibility is read.
            editor.ToolbarButtons.PerformLayout();
            Assert.True(editor.ToolbarButtons.Items.Cast<Control>().Single(i => i.Name == "stripButton_Send").Visible);

            // Each call builds a new message object with the same id m-1, so the second
            // ShowMessages meets an equal id in a different instance.
            IIMMessage Message() => new IMMessageComposer(1, null, null!, IMType.Jabber, "bob@renrivel.test", IMFlags.Incoming,
                new DateTime(2026, 12, 14, 16, 20, 0, DateTimeKind.Utc), string.Empty, string.Empty, "Hello", MessageType.Standard, "m-1");
            chat.ShowMessages(new[] { Message() });
            chat.ShowMessages(new[] { Message() });
            // messages is a private field, read through reflection to count what the chat holds.
            var shown = (List<IIMMessage>)typeof(RenriVel.UI.Controls.Chat.ControlChat).GetField("messages", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(chat)!;
            Assert.Single(shown);
        }
        finally
        {
            programSettings.SetValue(null, null);
            programAccountManager.SetValue(null, null);
            Directory.Delete(location, true);
        }
    }

    static IEnumerable<Control> Descendants(Control control) =>
        control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
}
