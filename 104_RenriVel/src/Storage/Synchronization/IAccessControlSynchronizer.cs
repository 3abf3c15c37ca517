using System;
using System.Collections.Generic;
using System.Threading;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Storage.Globalization;
using RenriVel.Globalization;
using RenriVel.Storage.Application;
using RenriVel.Accounts.AccessControl;

namespace RenriVel.Storage.Synchronization
{
	#region Public interfaces

	/// <summary>
	/// Exposes methods that allows for typed item synchronization.
	/// </summary>
	/// <remarks>
	/// No exceptions should be thrown, instead post as much information as possible via the events instances.
	/// </remarks>
	internal interface IAccessControlSynchronizer
	{
		/// <summary>
		/// Gets whether a folder has an access control list.
		/// </summary>
		/// <param name="folder">The folder to investigate.</param>
		/// <returns><c>True</c> if the folder has an acl; otherwise <c>false</c>.</returns>
		/// <exception cref="ArgumentNullException"><c>folder</c> is null.</exception>
		/// <exception cref="ArgumentException"><c>folder</c> is null.</exception>
		/// <exception cref="InvalidOperationException"><c>folder</c> must not be synchronizing.</exception>
		/// <remarks>
		/// The <see cref="Folder"/> instance must have its oids assigned.
		/// </remarks>
		bool HasAcl(Folder folder);

		/// <summary>
		/// Loads the access control list for the specified folder.
		/// </summary>
		/// <param name="folder">The folder to load the access control list for.</param>
		/// <param name="completed">The callback providing event arguments informing about the result.</param>
		/// <returns>A <see cref="AccessControlList"/> instance if the information was found otherwise <c>null</c>.</returns>
		/// <remarks>
		/// The completed event contains the loaded <see cref="AccessControlList"/> instance but can contain none of its
		/// properties if the function were to return false.
		/// </remarks>
		/// <exception cref="ArgumentNullException"><c>folder</c> is null.</exception>
		/// <exception cref="ArgumentException"><c>folder</c> is null.</exception>
		/// <remarks>
		/// The <see cref="Folder"/> instance must have its oids assigned.
		/// </remarks>
		void GetAclAsync(Folder folder, CancellationToken cancellationToken,
			Action<CompletionEventArgs, PrivilegeMap, Restrictions, AccessControlList> completed);

		/// <summary>
		/// Searches the server for principals matching searchString and passes them to completed,
		/// so an ACL editor can choose users. It reports results through the callback and does not
		/// throw.
		/// </summary>
		void GetPrincipalsAsync(Folder folder, string searchString, CancellationToken cancellationToken,
			Action<CompletionEventArgs, IList<PrincipalReference>> completed);

		/// <summary>
		/// Saves the access control list for the specified folder.
		/// </summary>
		/// <param name="folder">The folder to save the list for.</param>
		/// <param name="completed">The callback providing event arguments informing about the result.</param>
		/// <exception cref="ArgumentNullException"><c>folder</c> is null.</exception>
		/// <exception cref="ArgumentException"><c>folder</c> is null.</exception>
		/// <exception cref="ArgumentNullException"><c>acl</c> is null.</exception>
		/// <exception cref="ArgumentException"><c>acl</c> is null.</exception>
		void SetAclAsync(Folder folder, AccessControlList acl, CancellationToken cancellationToken,
			Action<CompletionEventArgs> completed);
	}
	#endregion
}
