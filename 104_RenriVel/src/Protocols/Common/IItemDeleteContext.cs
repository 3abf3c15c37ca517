namespace RenriVel.Protocols.Common
{
	using System;
	using System.Linq;
	using System.Collections.Generic;

	//
	// Interfaces defining context for item synchronization.
	//




	/// <summary>
	/// Item context for synchronizing.
	/// </summary>
	internal interface IItemSynchronizeContext<TItem> : IItemContext
	{
		/// <summary>
		/// An estimate only, for progress reporting; the real count may differ.
		/// </summary>
		int ItemCountEstimate { get; set; }

		/// <summary>
		/// Slow compares all items through getUniqueId and hasChanged; new server items go through
		/// convertItems and existing ones are refreshed through updateItem.
		/// </summary>
		void Synchronize<T>(SynchronizationType synchronizationType, IEnumerable<T> items, Func<T, object> getUniqueId,
			Func<T, object, bool> hasChanged, Func<T, bool> isDeleted, Func<IEnumerable<T>, IEnumerable<TItem>> convertItems,
			Action<TItem, T> updateItem);
	}

	/// <summary>
	/// Item context for uploading items from storage to server (e.g. appending emails).
	/// </summary>
	internal interface IItemUploadContext<TItem> : IItemContext
	{
		/// <summary>
		/// Commits item newly uploaded to the server.
		/// </summary>
		/// <param name="item"></param>
		void Commit(TItem item, params string[] additionalProperties);

		/// <summary>
		/// Resets item upload state.
		/// </summary>
		/// <param name="item"></param>
		/// <param name="getItem"></param>
		void Revert(TItem item, Func<object, TItem> getItem);

		/// <summary>
		/// Marks item upload as failed.
		/// </summary>
		/// <param name="item"></param>
		void Error(TItem item, string message, bool transient);

		/// <summary>
		/// Parent and child links let uploads be ordered, so a parent is uploaded before its
		/// children.
		/// </summary>
		TItem GetParent(TItem item);

		IEnumerable<TItem> GetChildren(TItem item);
	}
}
