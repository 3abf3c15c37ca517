/*
 * Single-recipient form of the AI reply entry at palette order 104, passing false so options reply
 * only to the sender.
 */
namespace RenriVel.UI.CommandPalette.Entries.MultiStep;

internal sealed class ReplyWithAiSelectedMailEntry : CommandPaletteReplyWithAiEntry
{
    public ReplyWithAiSelectedMailEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(shortcutResolver, 104, "reply_with_ai_selected_mail", "Command_ReplyWithAiSelectedMail_Title", "Command_ReplyWithAiSelectedMail_Description", "Command_ReplyWithAiSelectedMail_Keywords", false)
    {
    }
}
