using System.Collections.Generic;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Interface for folder.
	/// </summary>
	public interface IFolder : ISynchronizableRepositoryItem
	{
		/// <summary>
		/// Parent folder oid.
		/// </summary>
		ulong ParentFolderId { get; set; }

		/// <summary>
		/// Name of the folder.
		/// </summary>
		string Name { get; set; }

		/// <summary>
		/// Path delimiter.
		/// </summary>
		char Delimiter { get; set; }

		/// <summary>
		/// Path to the folder.
		/// </summary>
		string Path { get; set; }

		/// <summary>
		/// Flags that describes the folder.
		/// </summary>
		FolderFlags Flags { get; set; }

		/// <summary>
		/// Content version id.
		/// </summary>
		object ContentVersionId { get; set; }

		/// <summary>
		/// The way the folder is shown to the user.
		/// </summary>
		string DisplayName { get; set; }

		/// <summary>
		/// Folder color.
		/// </summary>
		int? Color { get; set; }

		/// <summary>
		/// Gets the folder properties.
		/// </summary>
		IDictionary<string,object> Properties { get; }
	}
}
