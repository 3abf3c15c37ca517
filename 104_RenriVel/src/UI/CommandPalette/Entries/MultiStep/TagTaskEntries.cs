/*
 * Defines the concrete tag (order 700) and untag (order 701) entries, which differ in id, resource
 * keys, icon and the tag flag passed to the shared base.
 */
namespace RenriVel.UI.CommandPalette.Entries.MultiStep;

internal sealed class TagSelectedItemEntry : CommandPaletteTagOrUntagEntry
{
	public TagSelectedItemEntry(ICommandPaletteShortcutResolver shortcutResolver)
		: base(shortcutResolver, 700, "tag_selected_item", "Command_TagSelectedItem_Title", "Command_TagSelectedItem_Description", "Command_TagSelectedItem_Keywords", RenriVel.MultiResImageResources.TagOutline, tag: true)
	{
	}
}

internal sealed class UntagSelectedItemEntry : CommandPaletteTagOrUntagEntry
{
	/// <summary>
	/// tag: false makes the shared workflow sort checked categories first and build untag commands.
	/// </summary>
	public UntagSelectedItemEntry(ICommandPaletteShortcutResolver shortcutResolver)
		: base(shortcutResolver, 701, "untag_selected_item", "Command_UntagSelectedItem_Title", "Command_UntagSelectedItem_Description", "Command_UntagSelectedItem_Keywords", RenriVel.MultiResImageResources.TagOutlineRemove, tag: false)
	{
	}
}
