using System;
using System.Security;
using System.Collections.Generic;
using RenriVel.Storage.Application;
using RenriVel.Security.Authentication;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Represents a worker base used by both clients and the server in order to present as equal as possible handling regardless
	/// of protocol support.
	/// </summary>
	/// <remarks>
	/// Subclasses this interface does not need to support transactions of the threading level.
	/// </remarks>
	public interface IFolder : ISynchronizableRepositoryItem
	{
		/// <summary>
		/// Gets the parent of the item.
		/// </summary>
		ulong ParentFolderId { get;set;}
				
		/// <summary>
		/// Gets or sets the name of the folder.
		/// </summary>
		string Name { get;set;}
		
		/// <summary>
		/// Gets or sets the path delimiter token.
		/// </summary>
		char Delimiter { get;set;}

		/// <summary>
		/// Gets or sets the fully qualified name of the folder, with a path delimiter token as a separator.
		/// </summary>
		string Path { get; set;}

		/// <summary>
		/// Gets the flags for the scheduled item, determining the status for the item.
		/// </summary>
		FolderFlags Flags { get; set;}

		/// <summary>
		/// Server version of the folder contents, compared during sync to spot changes; its type
		/// depends on the protocol.
		/// </summary>
		object ContentVersionId { get;set;}

		/// <summary>
		/// Gets a dictionary providing information about additional properties
		/// associated with the specific instance.
		/// </summary>
		IDictionary<string, object> Properties { get;}
	}
}
