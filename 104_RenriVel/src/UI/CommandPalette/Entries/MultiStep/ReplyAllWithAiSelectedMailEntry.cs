/*
 * Reply-all form of the AI reply entry at palette order 105, passing true so every option replies
 * to all recipients.
 */
namespace RenriVel.UI.CommandPalette.Entries.MultiStep;

internal sealed class ReplyAllWithAiSelectedMailEntry : CommandPaletteReplyWithAiEntry
{
    public ReplyAllWithAiSelectedMailEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(shortcutResolver, 105, "reply_all_with_ai_selected_mail", "Command_ReplyAllWithAiSelectedMail_Title", "Command_ReplyAllWithAiSelectedMail_Description", "Command_ReplyAllWithAiSelectedMail_Keywords", true)
    {
    }
}
