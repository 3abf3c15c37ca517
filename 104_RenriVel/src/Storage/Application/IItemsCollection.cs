namespace RenriVel.Storage.Application
{
	using System;
	using System.Linq;
	using System.Collections.Generic;

	using RenriVel.Storage.Data;
	using RenriVel.Data;
	using RenriVel.Commands;
	using RenriVel.Storage.Synchronization;

	/// <summary>
	/// Interface that provides basic methods and events for working with different types of items.
	/// </summary>
	/// <typeparam name="TItem">Type of items in this collection.</typeparam>
	public interface IItemCollection<TItem> : IEnumerable<TItem>
	{
		/// <summary>
		/// Gets the number of items contained in this collection.
		/// </summary>
		int Count { get; }

		/// <summary>
		/// Gets a value indicating whether collection is readonly or not.
		/// </summary>
		bool IsReadOnly { get; }

		/// <summary>
		/// Adds items to collection. Required to have proper collection displaying and performing synchronizing operations.
		/// </summary>
		/// <param name="item"></param>
		void Add(TItem item);

		/// <summary>
		/// Clears all items from collectio and setup proper dataset so collection can be re-synchronized from scratch.
		/// </summary>
		void Clear();

		/// <summary>
		/// Determines, whether message is contained in collection.
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		bool Contains(TItem item);

		/// <summary>
		/// Removes items from collection. Note, that collection might be synchronized from scratch in case item is
		/// deleted from different instance of collection. This does not cause data loss, just display fix.
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		bool Remove(TItem item);

		/// <summary>
		/// Adds all items from specified items into collection.
		/// </summary>
		/// <param name="items"></param>
		void AddRange(IEnumerable<TItem> items);

		/// <summary>
		/// Removes all specified items from collection.
		/// </summary>
		/// <param name="items"></param>
		bool RemoveRange(IEnumerable<TItem> items);

		/// <summary>
		/// Moves specified item to specified folder.
		/// </summary>
		/// <param name="item"></param>
		/// <param name="destinationFolder"></param>
		void Move(TItem item, Folder destinationFolder);

		/// <summary>
		/// Moves all items to specified destination folder.
		/// </summary>
		/// <param name="items"></param>
		/// <param name="destinationFolder"></param>
		void MoveRange(IEnumerable<TItem> items, Folder destinationFolder);

		/// <summary>
		/// Copies specified item to specified folder.
		/// </summary>
		/// <param name="item"></param>
		/// <param name="destinationFolder"></param>
		void Copy(TItem item, Folder destinationFolder);

		/// <summary>
		/// Copies all items to specified destination folder.
		/// </summary>
		/// <param name="items"></param>
		/// <param name="destinationFolder"></param>
		void CopyRange(IEnumerable<TItem> items, Folder destinationFolder);

		/// <summary>
		/// Occurs when new items are added to collection.
		/// </summary>
		event EventHandler<ItemEventArgs<TItem>> NewItems;
		/// <summary>
		/// Occurs when a storage item is unlinked from collection.
		/// </summary>
		event EventHandler<ItemEventArgs<TItem>> RemovingItems;
		/// <summary>
		/// Occurs when a message is removed from collection.
		/// </summary>
		event EventHandler<ItemEventArgs<TItem>> RemoveItems;
		/// <summary>
		/// Occurs when a message is refreshed. Refreshing is done mainly in case user marks mail as read/unread or flags mail.
		/// </summary>
		event EventHandler<ItemPropertyChangedEventArgs<TItem>> RefreshItems;
		/// <summary>
		/// Starts collection monitoring.
		/// </summary>
		void Activate();
		/// <summary>
		/// Stops collection monitoring.
		/// </summary>
		void Deactivate();
		/// <summary>
		/// Updates local collection to be consistent with server.
		/// </summary>
		void Synchronize();

		/// <summary>
		/// Asynchronous overloads; completed is invoked when the run ends, including on failure,
		/// through CompletionEventArgs.
		/// </summary>
		void Synchronize(Action<CompletionEventArgs> completed);
		/// <summary>
		/// Priority orders this request among queued synchronizations.
		/// </summary>
		void Synchronize(SynchronizationPriority priority, Action<CompletionEventArgs> completed);

		/// <summary>
		/// Gets or sets synchronizer context of the collection.
		/// </summary>
		object ItemSynchronizerContext { get; set; }
	}

	/// <summary>
	/// Describes interface for todo interface.
	/// </summary>
	public interface ITodoItem : RenriVel.Categories.ICategorizableItem
	{
		/// <summary>
		/// Gets or sets subject of todo.
		/// </summary>
		string Summary { get; set; }
		/// <summary>
		/// Gets Due date.
		/// </summary>
		/// <remarks>
		///	Due date either comes from flag or from Now.
		/// </remarks>
		DateTime Due { get; set; }
		DateTime Date2 { get; set; }
		/// <summary>
		/// Gets a value indicating whether todo uses date only or precise time as well
		/// </summary>
		bool DateOnly { get; }
		/// <summary>
		/// Gets or sets whether item is completed or not.
		/// </summary>
		bool IsCompleted { get; set; }
	}
}
