using System.Collections.Generic;

using RenriVel.Storage.Application;

namespace RenriVel.Import.MailApp
{
	/// <summary>
	/// An import folder implementation for the Apple Mail desktop app.
	/// </summary>
	public class MailAppImportFolder : IImportFolder
	{
		private string folderName;
		private IList<IImportFolder> subfolders;
		private string physicalPath;
		private FolderType folderType;

		/// <summary>
		/// Creates a new instance of the <see cref="MailAppImportFolder"/> class.
		/// </summary>
		/// <param name="folderName">The internal folder name.</param>
		/// <param name="physicalPath">The full disk path.</param>
		/// <param name="folderType">The type of the folder.</param>
		public MailAppImportFolder(string folderName, string physicalPath, FolderType folderType)
			: this(folderName, physicalPath, new List<IImportFolder>(), folderType)
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="MailAppImportFolder"/> class.
		/// </summary>
		/// <param name="folderName">The internal folder name.</param>
		/// <param name="physicalPath">The full disk path.</param>
		/// <param name="subfolders">A list of subfolders.</param>
		/// <param name="folderType">The type of the folder.</param>
		public MailAppImportFolder(string folderName, string physicalPath, IList<IImportFolder> subfolders, FolderType folderType)
		{
			this.folderName = folderName;
			this.physicalPath = physicalPath;
			// The list is stored as passed, not copied, so a caller that keeps the reference and
			// adds to it later changes what GetSubfolders returns.
			this.subfolders = subfolders;
			this.folderType = folderType;
			// Every folder starts selected for import, so a caller that never sets Import gets the
			// whole tree imported.
			this.Import = true;
		}

		#region IImportFolder Members

		/// <summary>
		/// Gets the folder name used for display purposes.
		/// </summary>
		public string DisplayName
		{
			// The internal folder name doubles as the display name, so renaming one renames the
			// other.
			get { return this.folderName; }
		}

		/// <summary>
		/// Gets or sets a value indiciating whether the folder want the container to import.
		/// </summary>
		public bool Import { get; set; }

		/// <summary>
		/// Gets the physical diskpath to open the message files from.
		/// </summary>
		public string PhysicalPath
		{
			get { return this.physicalPath; }
		}

		/// <summary>
		/// Gets the type of the folder.
		/// </summary>
		public FolderType FolderType
		{
			get { return this.folderType; }
		}

		/// <summary>
		/// Gets any subfolders the folder might have.
		/// </summary>
		/// <returns>A list of folders.</returns>
		public IEnumerable<IImportFolder> GetSubfolders()
		{
			// Returns the stored list itself, never null when built through the short constructor,
			// which supplies an empty list.
			return this.subfolders;
		}

		#endregion
	}
}
