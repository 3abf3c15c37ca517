/*
 * Defines two reply-with-quick-text palette entries that differ only in order (139 and 140), id,
 * resource keys and the replyAll flag passed to the shared base class.
 */
namespace RenriVel.UI.CommandPalette.Entries.MultiStep;

internal sealed class ReplyWithQuickTextSelectedMailEntry : CommandPaletteReplyWithQuickTextEntry
{
	public ReplyWithQuickTextSelectedMailEntry(ICommandPaletteShortcutResolver shortcutResolver)
		: base(shortcutResolver, 139, "reply_with_quick_text_selected_mail", "Command_ReplyWithQuickTextSelectedMail_Title", "Command_ReplyWithQuickTextSelectedMail_Description", "Command_ReplyWithQuickTextSelectedMail_Keywords", replyAll: false)
	{
	}
}

internal sealed class ReplyAllWithQuickTextSelectedMailEntry : CommandPaletteReplyWithQuickTextEntry
{
	/// <summary>
	/// Same as the entry above except that replyAll is true.
	/// </summary>
	public ReplyAllWithQuickTextSelectedMailEntry(ICommandPaletteShortcutResolver shortcutResolver)
		: base(shortcutResolver, 140, "reply_all_with_quick_text_selected_mail", "Command_ReplyAllWithQuickTextSelectedMail_Title", "Command_ReplyAllWithQuickTextSelectedMail_Description", "Command_ReplyAllWithQuickTextSelectedMail_Keywords", replyAll: true)
	{
	}
}
