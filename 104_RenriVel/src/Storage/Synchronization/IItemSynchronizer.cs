using System;
using System.Collections.Generic;
using RenriVel.Mail;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Storage.Application;

namespace RenriVel.Storage.Synchronization
{
	/// <summary>
	/// Exposes methods that allows for typed item synchronization.
	/// </summary>
	/// <remarks>
	/// No exceptions should be thrown, instead post as much information as possible
	/// via the events instances.
	/// </remarks>
	public interface IItemSynchronizer<TStorageItem>
	{
		/// <summary>
		/// Hints the implementor that a specific folder has been accessed.
		/// </summary>
		/// <param name="folder">The folder that was accessed.</param>
		void Activate(Folder folder);

		/// <summary>
		/// Hints the implemnetor that all items have been popped off the stack for a specific folder.
		/// </summary>
		/// <param name="folder">The folder to deactivate.</param>
		void Deactivate(Folder folder);

		/// <summary>
		/// Adds the specified storage items to the remote server.
		/// </summary>
		/// <param name="folder">The target folder to add the instances to.</param>
		/// <param name="items">The items to add.</param>
		void Add(Folder folder, IEnumerable<TStorageItem> items);

		/// <summary>
		/// Called when the specified set of instances are about to be copied and when the specified target folder is
		/// about to be accessed (hence <see cref="Activate"/> will not be called.)
		/// </summary>
		void PreCopy(Folder folder, IEnumerable<RepositoryItemPair<TStorageItem>> items, Folder targetFolder);

		/// <summary>
		/// Called after an operatin as been committed to repository.
		/// </summary>
		/// <param name="folder">The source folder.</param>
		/// <param name="items">The source instances.</param>
		/// <param name="targetFolder">The target folder.</param>
		void PostCopy(Folder folder, IEnumerable<RepositoryItemPair<TStorageItem>> items, Folder targetFolder);

		/// <summary>
		/// Moves the specified items to the target folder.
		/// </summary>
		/// <param name="folder">The source folder.</param>
		/// <param name="items">The instances to move.</param>
		/// <param name="targetFolder">The target folder.</param>
		/// <exception cref="ArgumentNullException"><c>folder</c> is null.</exception>
		/// <exception cref="InvalidOperationException"><c>folder</c> must not be synchronizing.</exception>
		/// <exception cref="ArgumentNullException"><c>targetFolder</c> is null.</exception>
		/// <exception cref="InvalidOperationException"><c>targetFolder</c> must not be synchronizing.</exception>
		/// <exception cref="ArgumentNullException"><c>items</c> is null.</exception>
		/// <remarks>
		/// No exceptions should be thrown, instead post as much information as possible
		/// via the event instances.
		/// </remarks>
		MoveResult Move(Folder folder, IEnumerable<TStorageItem> items, Folder targetFolder);

		/// <summary>
		/// Removes the specified items from the remote server.
		/// </summary>
		/// <param name="folder">The folder to remove the instances for.</param>
		/// <param name="items">The instances to remove.</param>
		/// <exception cref="ArgumentNullException"><c>folder</c> is null.</exception>
		/// <exception cref="InvalidOperationException"><c>folder</c> must not be synchronizing.</exception>
		/// <exception cref="ArgumentNullException"><c>items</c> is null.</exception>
		/// <remarks>
		/// No exceptions should be thrown, instead post as much information as possible
		/// via the event instances.
		/// </remarks>
		RemoveResult Remove(Folder folder, IEnumerable<TStorageItem> items);

		/// <summary>
		/// Modifies the specified list with the specified set of field names.
		/// </summary>
		/// <param name="folder">The folder to modify instances for.</param>
		/// <param name="items">The specified items with the new values replacing the orginal value in the item.</param>
		/// <param name="fields">The names of the fields to modify. Non supported names for a protocol silently fails.</param>
		/// <exception cref="ArgumentNullException"><c>folder</c> is null.</exception>
		/// <exception cref="InvalidOperationException"><c>folder</c> must not be synchronizing.</exception>
		/// <exception cref="ArgumentNullException"><c>fields</c> is null.</exception>
		/// <exception cref="ArgumentNullException"><c>items</c> is null.</exception>
		void Modify(Folder folder, IEnumerable<RepositoryItemPair<TStorageItem>> items, IEnumerable<string> fields);

		/// <summary>
		/// Synchronizes the remote items with the local folder storage.
		/// </summary>
		/// <param name="folder">The folder to synchronize instances for.</param>
		/// <param name="priority">Slot priority.</param>
		/// <param name="completed">An action to invoke after the synchronizing is completed.</param>
		/// <exception cref="ArgumentNullException"><c>folder</c> is null.</exception>
		/// <exception cref="InvalidOperationException"><c>folder</c> must not be synchronizing.</exception>
		/// <remarks>
		/// No exceptions should be thrown, instead post as much information as possible
		/// via the event instances.
		/// </remarks>
		void Synchronize(Folder folder, SynchronizationPriority priority, Action<CompletionEventArgs> completed);

		/// <summary>
		/// Fetches the given items ahead of use at the given priority; prefetchType picks what to
		/// download, and completed runs when the fetch ends.
		/// </summary>
		void PrefetchItems(Folder folder, IEnumerable<TStorageItem> items, PrefetchType prefetchType, 
			SynchronizationPriority priority, Action<CompletionEventArgs> completed);
	}
}
