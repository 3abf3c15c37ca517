using RenriVel.Storage.Application;

namespace RenriVel.Import
{
	/// <summary>
	/// Where imported items go: gives the folder for a special folder or for a source folder
	/// path of a given type, and a queue that writes items into it.
	/// </summary>
	public interface IImportTarget
	{
		ImportQueue GetImportQueue(SpecialFolderType specialFolderType);

		ImportQueue GetImportQueue(FolderType type, params string[] sourcePath);

		Folder GetTargetFolder(SpecialFolderType specialFolderType);

		Folder GetTargetFolder(FolderType type, params string[] sourcePath);
	}
}
