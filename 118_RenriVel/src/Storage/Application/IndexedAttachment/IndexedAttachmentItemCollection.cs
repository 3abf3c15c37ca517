/*
 * Binds a folder's indexed-attachment repository to the generic item collection, tagging it with
 * the IndexedAttachment item and folder types.
 */
namespace RenriVel.Storage.Application.IndexedAttachment
{
	/// <summary>
	/// Represents a collection of IndexedAttachmentItems.
	/// </summary>
	public sealed class IndexedAttachmentItemCollection : ItemCollection<IndexedAttachmentItem, RenriVel.Storage.IndexedAttachment.Data.IIndexedAttachmentRepositoryItem>
	{
		/// <inheritdoc/>
		public override ItemType ItemType => ItemType.IndexedAttachment;

		/// <summary>
		/// Throws InvalidOperationException, naming the folder's display path, when the folder has
		/// no such repository, so no collection is ever built without one.
		/// </summary>
		internal IndexedAttachmentItemCollection(Folder folder)
			: base(folder, FolderType.IndexedAttachment, folder.ItemRepositories.IndexedAttachmentRepository
			      ?? throw new System.InvalidOperationException($"Folder {folder.DisplayPath} does not have indext attachments repository."))
		{ }
	}
}
