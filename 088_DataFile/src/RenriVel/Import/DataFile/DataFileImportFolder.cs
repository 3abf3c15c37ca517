/*
 * Wraps a storage Folder for import, exposing its name and type and an Import flag that starts
 * true, and yields a new wrapper for each subfolder on every enumeration.
 */
namespace RenriVel.Import.DataFile;

using System.Collections.Generic;
using Storage.Application;

internal class DataFileImportFolder : IImportFolder {
	public Folder Folder { get; init; }

	public string DisplayName => this.Folder.DisplayName;

	public FolderType FolderType => this.Folder.Type;

	public bool Import { get; set; } = true;

	public DataFileImportFolder( Folder folder ) {
		this.Folder = folder;
	}

	public IEnumerable<IImportFolder> GetSubfolders() {
		foreach( Folder folder in this.Folder.Subfolders ) {
			yield return new DataFileImportFolder( folder );
		}
	}
}
