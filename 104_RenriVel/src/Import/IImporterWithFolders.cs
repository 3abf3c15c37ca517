namespace RenriVel.Import
{
	/// <summary>
	/// An importer whose source has a folder tree the user picks from.
	/// </summary>
	public interface IImporterWithFolders
	{
		/// <summary>The root of the source's folder tree, or null when it cannot be read.</summary>
		IImportFolder GetFolders();
	}
}
