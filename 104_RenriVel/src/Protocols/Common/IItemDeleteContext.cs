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
	public interface IItemSynchronizeContext<TItem> : IItemContext
	{
		/// <summary>
		/// An estimate only, for progress reporting; the real count may differ.
		/// </summary>
		int ItemCountEstimate { get; set; }

		int Progress { get; set; }

		void FlushProgress();

		void UpdateStatus(string caption, string detail);

		void ReportException(Exception e);

		/// <summary>
		/// A full listing (Full, Slow) compares all items through getUniqueId and the version;
		/// new server items go through convertItems and existing ones are refreshed through
		/// updateItem.
		/// </summary>
		void Synchronize<T>(SynchronizationType synchronizationType, IEnumerable<T> items, Func<T, RenriVel.Storage.Data.UniqueId> getUniqueId,
			Func<T, RenriVel.Storage.Data.VersionId> getVersionId, Func<T, RenriVel.Storage.Data.VersionId, bool> hasChanged, Func<T, bool> isDeleted,
			Func<IEnumerable<T>, IEnumerable<TItem>> convertItems, Action<TItem, T> updateItem = null);
	}

	/// <summary>
	/// Item context for uploading items from storage to server (e.g. appending emails).
	/// </summary>
	public interface IItemUploadContext<TItem> : IItemContext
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
		void Error(TItem item, string message, bool transient = false);

		void SetUploadSize(TItem item, long size);

		/// <summary>
		/// Ends the upload early: the items not committed stay marked for a later upload.
		/// </summary>
		void Cancel();

		void ReportUploadProgress(TItem item, long processed);

		/// <summary>
		/// Parent and child links let uploads be ordered, so a parent is uploaded before its
		/// children.
		/// </summary>
		TItem GetParent(TItem item);

		IEnumerable<TItem> GetChildren(TItem item);
	}
}
