/*
 * Sends every import into the one folder it was given: any special-folder request gets that folder
 * itself, and a typed source path is found or created beneath it. Each queue writes after 100
 * items, 1,000,000 units of text or one second.
 */
using RenriVel.Storage.Application;

namespace RenriVel.Import
{
	/// <summary>
	/// Imports everything into one folder; a source folder path becomes subfolders under it.
	/// </summary>
	public class ImportTargetFolder : IImportTarget
	{
		private readonly Folder folder;

		public ImportTargetFolder(Folder folder)
		{
			this.folder = folder;
		}

		public ImportQueue GetImportQueue(SpecialFolderType specialFolderType)
		{
			return new ImportQueue(GetTargetFolder(specialFolderType), 1000, 1000 * 1000, 100);
		}

		public ImportQueue GetImportQueue(FolderType type, params string[] sourcePath)
		{
			return new ImportQueue(GetTargetFolder(type, sourcePath), 1000, 1000 * 1000, 100);
		}

		public Folder GetTargetFolder(SpecialFolderType specialFolderType)
		{
			return folder;
		}

		public Folder GetTargetFolder(FolderType type, params string[] sourcePath)
		{
			return ImportTarget.GetOrCreatePath(folder, type, sourcePath);
		}
	}
}
