namespace RenriVel.Import
{
	/// <summary>
	/// Helpers for import targets.
	/// </summary>
	public static class ImportTarget
	{
		/// <summary>Whether there is no target.</summary>
		public static bool IsNull(IImportTarget target)
		{
			return target == null;
		}

		/// <summary>
		/// The subfolder of <paramref name="folder"/> reached by following
		/// <paramref name="sourcePath"/>, each missing step created with the given type.
		/// </summary>
		internal static Storage.Application.Folder GetOrCreatePath(Storage.Application.Folder folder, Storage.Application.FolderType type, string[] sourcePath)
		{
			if (sourcePath == null)
				return folder;

			foreach (string name in sourcePath)
			{
				if (folder == null)
					break;
				if (string.IsNullOrEmpty(name))
					continue;

				Storage.Application.Folder existing = null;
				foreach (var subfolder in folder.Subfolders)
				{
					if (string.Equals(subfolder.Name, name, System.StringComparison.OrdinalIgnoreCase))
					{
						existing = subfolder;
						break;
					}
				}

				folder = existing ?? folder.CreateFolder(type, name);
			}

			return folder;
		}
	}
}
