using System.Collections.Generic;
using RenriVel.Storage.Application;

namespace RenriVel.Import
{
	/// <summary>
	/// A folder of an import source, shown in the import wizard's tree so that the user can pick
	/// the folders to import.
	/// </summary>
	public interface IImportFolder
	{
		string DisplayName { get; }

		/// <summary>Whether the folder is to be imported.</summary>
		bool Import { get; set; }

		FolderType FolderType { get; }

		IEnumerable<IImportFolder> GetSubfolders();
	}
}
