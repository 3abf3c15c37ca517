using RenriVel.Storage.Note.Data;

namespace RenriVel.Storage.Application.Note
{
	/// <summary>
	/// Represents a collection of NoteItems.
	/// </summary>
	public sealed class NoteItemCollection : ItemCollection<NoteItem, INoteRepositoryItem>
	{
		/// <inheritdoc/>
		public override ItemType ItemType => ItemType.Note;

		/// <summary>
		/// Throws InvalidOperationException when the folder has no note repository,
		/// so a collection never exists without a backing store.
		/// </summary>
		internal NoteItemCollection(Folder folder)
			: base(folder, FolderType.Note, folder.ItemRepositories.NoteRepository
			      ?? throw new System.InvalidOperationException($"Folder {folder.DisplayPath} does not have notes repository."))
		{ }
	}
}
