using System;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Represents an item which supports synchronization with one or more remote datasources.
	/// </summary>
	public interface ISynchronizableRepositoryItem
	{
		/// <summary>
		/// Gets or sets item state flags.
		/// </summary>
		ItemFlags Flags { get;set;}

		/// <summary>
		/// Server-side identity and version of the item, with types that depend on the protocol.
		/// </summary>
		object UniqueId { get;set;}
		object VersionId { get;set;}

		/// <summary>
		/// Pending sync operation bits.
		/// </summary>
		ulong SynchronizationFlags { get; set;}
		/// <summary>
		/// Folder the item was in before a move that has not been synced yet.
		/// </summary>
		ulong OldFolderId { get;set;}
	}
}
