/*
 * Decorates an IImportTarget. Folder lookups pass straight through, while each GetImportQueue call
 * builds a new UIImportQueue over the resolved folder, so that imported contacts get a FileAs
 * alias.
 */
using RenriVel.Storage.Application;
using RenriVel.Import;

namespace RenriVel.UI.Importers
{
	public class UIImportTarget : IImportTarget
	{
		private readonly IImportTarget importTarget;
		private Settings.Settings settings;

		public UIImportTarget(IImportTarget importTarget, Settings.Settings settings)
		{
			this.importTarget = importTarget;
			this.settings = settings;
		}

		public ImportQueue GetImportQueue(SpecialFolderType specialFolderType)
		{
			// The values map in order to flushTimoutMs, maxCachedText and maxCount; both overloads
			// use the same ones.
			return new UIImportQueue(GetTargetFolder(specialFolderType), 1000, 1000000, 100, settings);
		}

		public ImportQueue GetImportQueue(FolderType type, params string[] sourcePath)
		{
			return new UIImportQueue(GetTargetFolder(type, sourcePath), 1000, 1000000, 100, settings);
		}

		public Folder GetTargetFolder(SpecialFolderType specialFolderType)
		{
			return importTarget.GetTargetFolder(specialFolderType);
		}

		public Folder GetTargetFolder(FolderType type, params string[] sourcePath)
		{
			return importTarget.GetTargetFolder(type, sourcePath);
		}
	}
}
