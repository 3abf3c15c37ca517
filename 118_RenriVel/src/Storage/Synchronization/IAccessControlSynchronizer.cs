/*
 * Declares folder access-control operations: synchronous readability and ACL checks, plus
 * callback-based calls that fetch a folder's ACL with its privileges and restrictions, search
 * principals, and store an ACL.
 */
using RenriVel.Accounts.AccessControl;
using RenriVel.Commands;
using RenriVel.Storage.Application;

namespace RenriVel.Storage.Synchronization;

public interface IAccessControlSynchronizer
{
	public bool IsFolderReadable(Folder folder);

	bool HasAcl(Folder folder);

	void GetAclAsync(Folder folder, CancellationToken cancellationToken,
		Action<CompletionEventArgs, PrivilegeMap?, Restrictions?, AccessControlList?> completed);

	void GetPrincipalsAsync(Folder folder, string searchString, CancellationToken cancellationToken,
		Action<CompletionEventArgs, IList<PrincipalReference>?> completed);

	void SetAclAsync(Folder folder, AccessControlList acl, CancellationToken cancellationToken,
		Action<CompletionEventArgs> completed);
}
