/*
 * Describes how IMAP access-control rights are exposed as a privilege tree. Each static field is
 * one fine-grained privilege, built with false as its last argument and matching one IMAP right
 * such as lookup, read, keep seen, insert, post, create or delete mailbox, delete messages,
 * expunge or administer. PrivilegeMap groups them under two aggregate privileges, "read" and
 * "write", which are built with true. AccessControlList wraps the command's access-control entries
 * for callers.
 */
using RenriVel.Accounts.AccessControl;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.DelayedTasks;
using RenriVel.Diagnostics;
using RenriVel.Email.Providers.Protocols;
using RenriVel.Email.Services;
using RenriVel.Messages;
using RenriVel.Protocols;
using RenriVel.Resources.Protocols.Imap;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.Threading;
using RenriVel.UI;
using Microsoft.Win32;
using RenriVel.Imap.Base;

namespace RenriVel.Imap
{
	internal partial class Synchronizer : IFolderSynchronizer, IMailItemSynchronizer, IItemSynchronizer<IMailRepositoryItem>,
		IQuotaSynchronizer, IAccessControlSynchronizer
	{
		private partial class GetAclCommand : ImapCommand
		{
			/// <summary>
			/// Builds new aggregate objects on every read. Read covers lookup, read-content and
			/// keep-seen; write covers the other eight fine-grained privileges, administer
			/// included.
			/// </summary>
			public PrivilegeMap PrivilegeMap
			{
				get
				{
					Privilege read = new Privilege("DAV:", "read", new PrivilegeDescription("en-US", "Read"), true, new Privilege[] {
						lookupPrivilege, readPrivilege, keepSeenPrivilege });

					Privilege write = new Privilege("DAV:", "write", new PrivilegeDescription("en-US", "Write"), true, new Privilege[] {
						writePrivilege, insertPrivilege, postPrivilege, createMailboxesPrivilege, deleteMailboxPrivilege, deleteMessagesPrivilege,
					expungePrivilege, administerPrivilege});

					return new PrivilegeMap(new[] { read, write });
				}
			}

			public AccessControlList AccessControlList
			{
				get
				{
					return new AccessControlList(aces);
				}
			}

			/// <summary>
			/// Static fields are initialised before any instance property runs, so the aggregates
			/// built in PrivilegeMap always find these leaves set.
			/// </summary>
			private static Privilege lookupPrivilege = new Privilege(
				"http://icewarp.com/ns/", "lookup", new PrivilegeDescription("en-US", "Lookup"), false);
			private static Privilege readPrivilege = new Privilege(
				"DAV:", "read-content", new PrivilegeDescription("en-US", "Read"), false);
			private static Privilege keepSeenPrivilege = new Privilege(
				"http://icewarp.com/ns/", "write-seen", new PrivilegeDescription("en", "Keep seen/unseen information across sessions"), false);
			private static Privilege writePrivilege = new Privilege(
				"DAV:", "write-properties", new PrivilegeDescription("en-US", "Write"), false);
			private static Privilege insertPrivilege = new Privilege(
				"http://icewarp.com/ns/", "bind-item", new PrivilegeDescription("en-US", "Insert"), false);
			private static Privilege postPrivilege = new Privilege(
				"http://icewarp.com/ns/", "post", new PrivilegeDescription("en-US", "Post"), false);
			private static Privilege createMailboxesPrivilege = new Privilege(
				"http://icewarp.com/ns/", "bind-collection",
				new PrivilegeDescription("en-US", "Create mailboxes"), false);
			private static Privilege deleteMailboxPrivilege = new Privilege(
				"http://icewarp.com/ns/", "unbind-collection",
				new PrivilegeDescription("en-US", "Delete mailbox"), false);
			private static Privilege deleteMessagesPrivilege = new Privilege(
				"http://icewarp.com/ns/", "unbind-item", new PrivilegeDescription("en-US", "Delete messages"), false);
			private static Privilege expungePrivilege = new Privilege(
				"http://icewarp.com/ns/", "expunge", new PrivilegeDescription("en-US", "Expunge"), false);
			private static Privilege administerPrivilege = new Privilege(
				"DAV:", "write-acl", new PrivilegeDescription("en-US", "Administer"), false);
		}
	}
}
