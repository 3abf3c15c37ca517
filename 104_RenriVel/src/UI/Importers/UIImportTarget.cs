/*
 * Wraps another import target. Folder lookups are forwarded unchanged, and each queue request
 * resolves its folder the same way and then wraps it in a UIImportQueue, so every queued contact
 * gets a FileAs.
 */
using RenriVel.Import;
using RenriVel.Storage.Application;

namespace RenriVel.UI.Importers;

internal class UIImportTarget : IImportTarget
{
	private readonly IImportTarget importTarget;

	public UIImportTarget(IImportTarget importTarget)
	{
		this.importTarget = importTarget;
	}

	public ImportQueue GetImportQueue(SpecialFolderType specialFolderType)
	{
		var folder = GetTargetFolder(specialFolderType);
		// Passed to ImportQueue as flush timeout 1000 ms, max cached text 1000*1000 = 1,000,000
		// and max count 100.
		return new UIImportQueue(folder, 1000, 1000*1000, 100);
	}

	public ImportQueue GetImportQueue(FolderType type, params string[] sourcePath)
	{
		var folder = GetTargetFolder(type, sourcePath);
		// Uses the same limits as the special-folder overload.
		return new UIImportQueue(folder, 1000, 1000*1000, 100);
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
