namespace RenriVel.UI.Folders;

/// <summary>
/// What a folder count counts: nothing (no count shown), all items, the unread ones, the recent
/// ones, or the unread ones that are also recent.
/// </summary>
public enum FolderCountKind
{
	None,
	All,
	Unread,
	Recent,
	UnreadRecent
}
