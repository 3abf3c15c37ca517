using RenriVel.Storage.Application;

namespace RenriVel.Import
{
	/// <summary>
	/// A target that can also create search folders (smart mailboxes).
	/// </summary>
	public interface IImportTargetSearchFolder
	{
		Folder CreateSearchFolder(ItemType type, string name, QueryTextAndFolders query);
	}
}
