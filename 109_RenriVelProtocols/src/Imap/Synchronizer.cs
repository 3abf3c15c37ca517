/*
 * Runs the per-folder IMAP synchronization steps used by the Synchronizer: reading a folder's ACL
 * and quota, polling for changes, and prefetching message parts, plus folder-level helpers for
 * searches, UID lookups and access-right checks. Each step is an ImapCommand subclass whose
 * ExecuteInternal opens a ConnectionContext for the account or folder, runs raw IMAP commands, and
 * collects untagged results through notification callbacks. GETACL and quota commands publish
 * themselves in the synchronizer's getAclCommand and getQuotaCommand fields while their command
 * runs. Execute retries a step once when a BYE response broke the connection, and OnlineLock
 * serializes work that does not run on one of the synchronizer's own queues.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Linq;
using System.Linq.Expressions;
using System.Security;
using RenriVel.Imap.Base;
using RenriVel.Sasl;
using RenriVel.VObject;
using RenriVel.Accounts;
using RenriVel.Accounts.AccessControl;
using RenriVel.Accounts.Authentication;
using RenriVel.Accounts.AutoConfiguration;
using RenriVel.Accounts.BadCertificateHandling;
using RenriVel.Accounts.ClientCertificates;
using RenriVel.Accounts.Contact;
using RenriVel.Accounts.Quota;
using RenriVel.Accounts.Schedule;
using RenriVel.Attachment;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.IM;
using RenriVel.Mail;
using RenriVel.Protocols.Imap;
using RenriVel.Schedule;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Attachment.Data;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Folders.Data;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Schedule.Messaging.Data;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Streams;
using RenriVel.Threading;
using Command = RenriVel.Imap.Base.Command;

namespace RenriVel.Protocols.Imap
{
	/// <summary>
	/// IMAP4rev1 and ICE (http://www.icewarp.com/) protocol synchronizer.
	/// </summary>
	internal partial class Synchronizer : IFolderSynchronizer, IMailItemSynchronizer, IItemSynchronizer<IMailRepositoryItem>, IQuotaSynchronizer, IAccessControlSynchronizer
	{
		/// <summary>
		/// Handles the ACL part of the synchronization process.
		/// </summary>
		private class GetAclCommand : ImapCommand
		{
			/// <summary>
			/// True only between sending GETACL and its completion callback, so AclNotification
			/// ignores ACL data that arrives outside that window.
			/// </summary>
			private bool commandInProgress = false;
			/// <summary>
			/// Entries accumulated from every ACL notification received while the command runs;
			/// AccessControlList wraps them.
			/// </summary>
			private List<AccessControlEntry> aces = new List<AccessControlEntry>();
			/// <summary>
			/// Maps each single-letter IMAP ACL right to its privilege; it is filled at the start
			/// of ExecuteInternal.
			/// </summary>
			private Dictionary<string, Privilege> rightsMap = new Dictionary<string, Privilege>();
			private static Privilege lookupPrivilege = new Privilege("http://icewarp.com/ns/", "lookup",
																	 new PrivilegeDescription("en-US", "Lookup"), false);
			private static Privilege readPrivilege = new Privilege("DAV:", "read-content",
																   new PrivilegeDescription("en-US", "Read"), false);
			private static Privilege keepSeenPrivilege = new Privilege("http://icewarp.com/ns/", "write-seen",
																	   new PrivilegeDescription("en", "Keep seen/unseen information across sessions"),
																	   false);
			private static Privilege writePrivilege = new Privilege("DAV:", "write-properties",
																	new PrivilegeDescription("en-US", "Write"), false);
			private static Privilege insertPrivilege = new Privilege("http://icewarp.com/ns/", "bind-item",
																	 new PrivilegeDescription("en-US", "Insert"), false);
			private static Privilege postPrivilege = new Privilege("http://icewarp.com/ns/", "post",
																   new PrivilegeDescription("en-US", "Post"), false);
			private static Privilege createMailboxesPrivilege = new Privilege("http://icewarp.com/ns/", "bind-collection",
																			  new PrivilegeDescription("en-US", "Create mailboxes"), false);
			private static Privilege deleteMailboxPrivilege = new Privilege("http://icewarp.com/ns/", "unbind-collection",
																			new PrivilegeDescription("en-US", "Delete mailbox"), false);
			private static Privilege deleteMessagesPrivilege = new Privilege("http://icewarp.com/ns/", "unbind-item",
																			 new PrivilegeDescription("en-US", "Delete messages"), false);
			private static Privilege expungePrivilege = new Privilege("http://icewarp.com/ns/", "expunge",
																	  new PrivilegeDescription("en-US", "Expunge"), false);
			private static Privilege administerPrivilege = new Privilege("DAV:", "write-acl",
																		 new PrivilegeDescription("en-US", "Administer"), false);

			public GetAclCommand(Synchronizer synchronizer, FolderInfo folderInfo) : base(synchronizer, folderInfo)
			{
			}

			public override void ExecuteInternal(WorkerStatus status)
			{
				// Folders still waiting to be created on the server, or marked as not existing,
				// have no ACL to read, so the step does nothing.
				if ((FolderInfo.Actions & SynchronizeActions.CreateFolder) != 0 ||
					(Folder.dataObject.Flags & ImapConstants.FolderFlags.DoesNotExist) != 0)
				{
					return;
				}

				using (ConnectionContext connection = new ConnectionContext(Account))
				{
					rightsMap.Add("l", lookupPrivilege);
					rightsMap.Add("r", readPrivilege);
					rightsMap.Add("s", keepSeenPrivilege);
					rightsMap.Add("w", writePrivilege);
					rightsMap.Add("i", insertPrivilege);
					rightsMap.Add("k", createMailboxesPrivilege);
					rightsMap.Add("x", deleteMailboxPrivilege);
					rightsMap.Add("t", deleteMessagesPrivilege);
					rightsMap.Add("e", expungePrivilege);
					rightsMap.Add("a", administerPrivilege);

					// Without the ACL capability no command is sent, which leaves aces empty and
					// AccessControlList returns an empty list.
					if (connection.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.Acl))
					{
						try
						{
							// The instance is published in the synchronizer field only for the
							// duration of the GETACL round trip; the finally block clears it even
							// if RunCommand throws.
							Interlocked.Exchange(ref Synchronizer.getAclCommand, this);
							commandInProgress = true;

							Command getAcl = new Command("GETACL",
														 delegate(Command command) {
															 // The completion callback closes the collection
															 // window, so later ACL notifications are dropped.
															 commandInProgress = false;
														 } ,
														 new FolderNameParameter(GetSelectPath(Account, FolderInfo.Folder)));
							connection.Connection.RunCommand(getAcl);
						}
						finally
						{
							Interlocked.Exchange(ref Synchronizer.getAclCommand, null);
						}
					}
				}
			}

			public void AclNotification(AclNotification notification)
			{
				if (!commandInProgress)
				{
					return;
				}

				// Each key is an identifier and each value is its rights string; every pair
				// becomes one grant entry.
				foreach (KeyValuePair<string, string> pair in notification.RightsMap)
				{
					PrincipalReference principal;

					// The special identifier "anyone" becomes a reference to all principals; any
					// other identifier is used as both arguments of a new Principal.
					if (pair.Key == "anyone")
					{
						principal = new PrincipalReference(PrincipalReferenceType.All);
					}
					else
					{
						principal = new PrincipalReference(new Principal(pair.Key, pair.Key));
					}

					List<Privilege> privileges = new List<Privilege>();
					Privilege privilege;

					// Each rights letter is looked up separately and unknown letters are skipped,
					// so "lrx" yields lookup, read-content and delete-mailbox, while a string with
					// no known letters still adds an entry with an empty privilege list.
					foreach (char c in pair.Value)
					{
						if (rightsMap.TryGetValue(c.ToString(), out privilege))
						{
							privileges.Add(privilege);
						}
					}

					aces.Add(new AccessControlEntry(principal, AccessControlType.Grant, privileges, false, String.Empty));
				}
			}

            /// <summary>
            /// Builds a new two-level map on every read: a "read" group over lookup, read-content
            /// and write-seen, and a "write" group over the remaining eight privileges.
            /// </summary>
            public PrivilegeMap PrivilegeMap
            {
                get
                {
					Privilege read = new Privilege("DAV:", "read",
												   new PrivilegeDescription("en-US", "Read"), true,
												   new Privilege[] { lookupPrivilege, readPrivilege, keepSeenPrivilege });
					Privilege write = new Privilege("DAV:", "write",
													new PrivilegeDescription("en-US", "Write"), true,
													new Privilege[] {
																		writePrivilege, insertPrivilege, postPrivilege,
																		createMailboxesPrivilege, deleteMailboxPrivilege,
																		deleteMessagesPrivilege, expungePrivilege, administerPrivilege});
					return new PrivilegeMap(new Privilege[] { read, write });
                }
            }

            public AccessControlList AccessControlList
            {
                get
                {
                    return new AccessControlList(aces);
                }
            }
		}

		/// <summary>
		/// Handles the quota part of the synchronization process.
		/// </summary>
		private class GetQuotaCommand : ImapCommand
		{
			/// <summary>
			/// One QuotaInformation per quota notification received, in arrival order.
			/// </summary>
			private List<QuotaInformation> quotaInformationList = new List<QuotaInformation>();

			public GetQuotaCommand(Synchronizer synchronizer, FolderInfo folderInfo) : base(synchronizer, folderInfo)
			{
			}

			public override void ExecuteInternal(WorkerStatus status)
			{
				// Same guard as GetAclCommand: folders awaiting creation or marked as not existing
				// are skipped.
				if ((FolderInfo.Actions & SynchronizeActions.CreateFolder) != 0 ||
					(Folder.dataObject.Flags & ImapConstants.FolderFlags.DoesNotExist) != 0)
				{
					return;
				}

				using (ConnectionContext connection = new ConnectionContext(Account))
				{
					if (connection.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.Quota))
					{
						try
						{
							// Published in the synchronizer field while the command runs, and
							// cleared in the finally block whatever the outcome.
							Interlocked.Exchange(ref Synchronizer.getQuotaCommand, this);

							Command quotaCommand;

							// The account folder asks for the quota root named by an empty string
							// directly; any other folder asks the server which quota roots apply
							// to its path.
							if (Folder.Equals(Account.AccountFolder))
							{
								quotaCommand = new Command("GETQUOTA", new FolderNameParameter(String.Empty));
							}
							else
							{
								quotaCommand = new Command("GETQUOTAROOT",
														   new FolderNameParameter(GetSelectPath(Account, FolderInfo.Folder)));
							}

							connection.Connection.RunCommand(quotaCommand);
						}
						finally
						{
							Interlocked.Exchange(ref Synchronizer.getQuotaCommand, null);
						}
					}
				}
			}

			public void QuotaNotification(QuotaNotification notification)
			{
				QuotaInformation quotaInformation;
				List<ResourceQuota> resourceQuotaList = new List<ResourceQuota>();

				foreach (QuotaNotification.Quota quota in notification.Quotas)
				{
					// IMAP STORAGE quotas are counted in units of 1024 octets, so they are
					// converted to bytes, e.g. usage 2048 and limit 10240 become 2,097,152 and
					// 10,485,760 bytes.
					if (quota.Name == "STORAGE")
					{
						resourceQuotaList.Add(new StorageQuota(((ulong)(quota.Usage)) * 1024UL, ((ulong)(quota.Limit)) * 1024UL));
					}
					else if (quota.Name == "MESSAGE")
					{
						// MESSAGE quotas are message counts and are kept as they are; resources
						// with any other name are ignored.
						resourceQuotaList.Add(new ItemQuota(((ulong)(quota.Usage)), ((ulong)(quota.Limit))));
					}
				}

				// An entry is recorded even when none of the notification's resources were
				// recognized, giving a QuotaInformation with an empty array.
				quotaInformation = new QuotaInformation(notification.QuotaRoot, resourceQuotaList.ToArray());
				quotaInformationList.Add(quotaInformation);
			}

            public QuotaInformation[] QuotaInformation
            {
                get
                {
                    return quotaInformationList.ToArray();
                }
            }
		}

		/// <summary>
		/// Base class for a synchronization command.
		/// </summary>
		private abstract class ImapCommand : RenriVel.Commands.Command
		{
			private readonly Synchronizer synchronizer;
			private readonly FolderInfo folderInfo;
			/// <summary>
			/// Set only by ThrowIfConnectionBroken, just before it throws for a BYE response, so
			/// that Execute knows one retry is worthwhile.
			/// </summary>
			private bool shouldRetry;

			protected ImapCommand(Synchronizer synchronizer, FolderInfo folderInfo)
			{
				this.synchronizer = synchronizer;
				this.folderInfo = folderInfo;
			}

			/// <summary>
			/// Subclasses put their work here; the base implementation does nothing.
			/// </summary>
			public virtual void ExecuteInternal(WorkerStatus status)
			{
			}

			/// <summary>
			/// Runs the step and, on a ConnectionException, repeats it exactly once if a BYE
			/// response caused that exception; a second failure, or any connection failure not
			/// caused by BYE, propagates to the caller.
			/// </summary>
			public override void Execute(WorkerStatus status)
			{
				try
				{
					ExecuteInternal(status);
				}
				catch (ConnectionException)
				{
					if (shouldRetry)
					{
						ExecuteInternal(status);
					}
					else
					{
						throw;
					}
				}
			}

			/// <summary>
			/// Subclasses call this after each command; a BYE status means the server ended the
			/// session.
			/// </summary>
			protected void ThrowIfConnectionBroken(BasicResponse response)
			{
				if (response.Status == "BYE")
				{
					// When the account is going offline the step is aborted instead of being
					// marked for retry.
					if (Account.GoingOffline)
					{
						throw new AbortedException("Going offline");
					}

					shouldRetry = true;
					throw new ConnectionException(Account, String.Empty, response.Message);
				}
			}

			protected Synchronizer Synchronizer
			{
				get
				{
					return synchronizer;
				}
			}

			protected ImapAccount Account
			{
				get
				{
					return synchronizer.account;
				}
			}

			protected FolderInfo FolderInfo
			{
				get
				{
					return folderInfo;
				}
			}

			protected Folder Folder
			{
				get
				{
					return folderInfo.Folder;
				}
			}
		}

		/// <summary>
		/// Sends the NOOP command from the IMAP4rev1 protocol.
		/// </summary>
		private class NoopCommand : ImapCommand
		{
			/// <summary>
			/// When true, the poll is sent even if the connection uses IDLE.
			/// </summary>
			private bool forced;

			public NoopCommand(Synchronizer synchronizer, FolderInfo folderInfo, bool forced) : base(synchronizer, folderInfo)
			{
				this.forced = forced;
			}

			public override void ExecuteInternal(WorkerStatus status)
			{
				// Folders awaiting creation, marked as not existing or not selectable cannot be
				// polled, so the pending activation command is cleared and nothing is sent.
				if ((FolderInfo.Actions & SynchronizeActions.CreateFolder) != 0 ||
					(Folder.dataObject.Flags &
					 (ImapConstants.FolderFlags.DoesNotExist | ImapConstants.FolderFlags.NoSelect)) != 0)
				{
					Interlocked.Exchange(ref FolderInfo.activateFolderCommand, null);
					return;
				}

				try
				{
					using (ConnectionContext connection = new ConnectionContext(Account, Folder))
					{
						// An IDLE connection already receives server updates, so polling happens
						// only when forced or when IDLE is not in use.
						if (forced || !connection.UseIdle)
						{
							// For ImapServerType.Gimap with CONDSTORE and a known baseline, labels
							// and flags changed since that mod-sequence are fetched, e.g.
							// LastSeenUid 500 and noopModSeq 1200 send "UID FETCH 1:500
							// (X-GM-LABELS FLAGS) (CHANGEDSINCE 1200)".
							if (connection.ServerType == ImapServerType.Gimap &&
								connection.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.CondStore) &&
								FolderInfo.noopModSeq != 0UL)
							{
								using (Command gmailNoop = new Command("UID FETCH", new object[]{
																		"1:" + FolderInfo.LastSeenUid,
																		"(X-GM-LABELS FLAGS)",
																		String.Format("(CHANGEDSINCE {0})", FolderInfo.noopModSeq)}))
								{
									connection.Connection.RunCommand(gmailNoop);
									// Moves the baseline to the folder's highest known
									// mod-sequence so the next poll only asks for newer changes.
									FolderInfo.noopModSeq = FolderInfo.HighestItemModSeq;
								}
							}
							else if (connection.ServerType == ImapServerType.GoDaddy)
							{
								// This server type is polled by fetching UIDs from the last seen
								// UID onward, e.g. "UID FETCH 500:* (UID)", in place of NOOP.
								using (Command godaddyNoop = new Command("UID FETCH", new object[]{
																			FolderInfo.LastSeenUid + ":*", "(UID)"}))
								{
									connection.Connection.RunCommand(godaddyNoop);
								}
							}
							else
							{
								using (Command noOpCommand = new Command("NOOP"))
								{
									connection.Connection.RunCommand(noOpCommand);
								}
							}
						}
					}
				}
				catch (FolderOpenException)
				{
					// Failing to open the folder is swallowed only when the folder has meanwhile
					// been marked as not existing; otherwise the error propagates.
					if ((Folder.dataObject.Flags & ImapConstants.FolderFlags.DoesNotExist) == 0)
					{
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Used to lock the synchronization process when the account goes offline.
		/// </summary>
		private class OnlineLock : IDisposable
		{
			private Synchronizer synchronizer;
			/// <summary>
			/// True when the calling thread is running on one of the synchronizer's download,
			/// upload or fast-download queues, in which case no monitor is taken.
			/// </summary>
			private bool inQueue;

			public OnlineLock(Synchronizer synchronizer)
			{
				this.synchronizer = synchronizer;

				SynchronizationQueue queue = SynchronizationQueue.Current;

				if (queue != null)
				{
					if (queue == synchronizer.queueDownload || queue == synchronizer.queueUpload ||
						queue == synchronizer.queueFastDownload)
					{
						inQueue = true;
					}
				}

				// Callers outside those queues hold the synchronizer's onlineLock until Dispose;
				// Monitor requires that Dispose runs on the same thread, so the lock is meant for
				// a using block.
				if (!inQueue)
				{
					Monitor.Enter(this.synchronizer.onlineLock);
				}
			}

			#region IDisposable Members

			public void Dispose()
			{
				if (!inQueue)
				{
					Monitor.Exit(synchronizer.onlineLock);
				}
			}

			#endregion

			public bool IsOnline
			{
				get
				{
					// Work running on a synchronizer queue always reports online; other callers
					// see the synchronizer's online flag, read while holding the lock.
					return inQueue || synchronizer.online;
				}
			}
		}

		/// <summary>
		/// Handles the downloading of item parts for a set of items.
		/// </summary>
		private sealed partial class PrefetchCommand : ImapCommand, IInterruptibleCommand
		{
			/// <summary>
			/// Used in the item-list mode; items are dequeued as they are processed, so what
			/// remains is exactly the unprocessed work.
			/// </summary>
			private readonly Queue<IMailRepositoryItem> itemsToPrefetch;
			/// <summary>
			/// Used in the query mode; null in the item-list mode, which is how LoadItemsToPrefetch
			/// and GetContinuation tell the two modes apart.
			/// </summary>
			private readonly QueryDefinition queryToPrefetch;
			private readonly PrefetchType prefetchType;
			private readonly bool ignoreDeleted;

			// Downloads all items in a folder that match a given query
			public PrefetchCommand(Synchronizer synchronizer, FolderInfo folderInfo,
									 QueryDefinition queryToPrefetch, PrefetchType prefetchType, bool ignoreDeleted)
				: base(synchronizer, folderInfo)
			{
				this.queryToPrefetch = queryToPrefetch;
				this.prefetchType = prefetchType;
				this.ignoreDeleted = ignoreDeleted;
			}

			// Downloads only the given items
			public PrefetchCommand(Synchronizer synchronizer, FolderInfo folderInfo,
									 IEnumerable<IMailRepositoryItem> items, PrefetchType prefetchType, bool ignoreDeleted)
				: base(synchronizer, folderInfo)
			{
				this.itemsToPrefetch = new Queue<IMailRepositoryItem>(items);
				this.prefetchType = prefetchType;
				this.ignoreDeleted = ignoreDeleted;
			}

			/// <summary>
			/// Yields the items lazily: the item-list mode drains the queue, and the query mode
			/// reads pages of 100 ordered by Id until a page comes back short.
			/// </summary>
			private IEnumerable<IMailRepositoryItem> LoadItemsToPrefetch()
			{
				if (queryToPrefetch == null)
				{
					while (itemsToPrefetch.Count > 0)
					{
						yield return itemsToPrefetch.Dequeue();
					}

					yield break;
				}

				int pageNumber = 0;

				while (true)
				{
					List<IMailRepositoryItem> page = new List<IMailRepositoryItem>(FolderInfo.ItemRepository.Find(
						queryToPrefetch, new OrderByDefinition(OrderByProperty.Id), pageNumber, 100));

					foreach (IMailRepositoryItem item in page)
					{
						yield return item;
					}

					// A short page ends the scan, e.g. 250 matches read pages 0, 1 and 2 and stop
					// after 50 items; exactly 200 matches cost one extra, empty page.
					if (page.Count < 100)
					{
						break;
					}

					++pageNumber;
				}
			}

			public override void ExecuteInternal(WorkerStatus status)
			{
				status.UpdateStatus(Resources.Protocols.Imap.Synchronizer.DownloadingMessagesCaption,
									String.Format(CultureInfo.InvariantCulture, Resources.Protocols.Imap.Synchronizer.DownloadingMessagesDetail,
												  Account.Configuration.AccountName, Synchronizer.GetDisplayPath(Account, Folder)));
				status.Progress = 0;

				if (queryToPrefetch != null)
				{
					// The progress maximum comes from a count query or the queue length, taken
					// before any item is dequeued.
					status.ProgressMaximum = (int)FolderInfo.ItemRepository.GetCount(queryToPrefetch);
				}
				else
				{
					status.ProgressMaximum = itemsToPrefetch.Count;
				}

				try
				{
					List<IMailRepositoryItem> unswitchedItems = new List<IMailRepositoryItem>();
					List<IMailRepositoryItem> unFlaggedItems = new List<IMailRepositoryItem>();

					using (ConnectionContext connection = new ConnectionContext(Account, Folder))
					{
						foreach (IMailRepositoryItem item in LoadItemsToPrefetch())
						{
							if (IsAborted())
							{
								return;
							}

							// Items without a server UID cannot be fetched and are counted as
							// done.
							if (item.UniqueId == null)
							{
								status.Progress++;
								continue;
							}

							if ((item.Flags & ImapConstants.ItemFlags.Deleted) != 0 && ignoreDeleted)
							{
								status.Progress++;
								continue;
							}

							List<string> fetchParts = new List<string>(GetFetchParts(item.Structure));

							if (fetchParts.Count > 0)
							{
								bool gotFetch = false;
								BasicResponse response;
								// Watches untagged FETCH responses for one whose UID matches this
								// item, proving the server actually returned data for it.
								EventHandler<NotificationEventArgs> handler = delegate(object sender, NotificationEventArgs e) {
									FetchNotification fetch = e.Notification as FetchNotification;
									object uid;

									if (fetch != null && fetch.Parts.TryGetValue("UID", out uid) &&
										uid.ToString().Equals(item.UniqueId.ToString()))
									{
										gotFetch = true;
									}
								} ;
								try
								{
									connection.Connection.Notification += handler;
									response = connection.Connection.RunCommand(new Command("UID FETCH",
																								item.UniqueId, String.Format("({0})", String.Join(" ", fetchParts.ToArray()))));
									ThrowIfConnectionBroken(response);
								}
								finally
								{
									// The handler is detached in finally so it never outlives this
									// item's fetch, even when the command throws.
									connection.Connection.Notification -= handler;
								}

								// The fetch counts as failed if the status is not OK, no matching
								// FETCH arrived, or VerifyPrefetch rejects the stored structure
								// for this prefetch type.
								if (response.Status != "OK" || !gotFetch || !VerifyPrefetch(item.Structure, prefetchType))
								{
									// When deleted items are ignored, a failure on a deleted item
									// or one the server returned nothing for is treated as a
									// vanished message and skipped.
									if ((item.Flags & ImapConstants.ItemFlags.Deleted) != 0 || !gotFetch)
									{
										if (ignoreDeleted)
										{
											status.Progress++;
											continue;
										}
									}

									string message = String.Format(Resources.Protocols.Imap.Synchronizer.UnableToPrefetch,
										item.Envelope.Subject, Synchronizer.GetDisplayPath(Account, Folder));

									// The server's response text is attached only when the command
									// itself failed; otherwise the exception carries just the
									// message.
									if (response.Status != "OK")
									{
										throw new OperationException(Account, message, response.Message);
									}
									else
									{
										throw new OperationException(Account, message);
									}
								}
							}

							// Prefetched items lose the Recent flag; the changed items are written
							// in batches.
							if ((item.Flags & ImapConstants.ItemFlags.Recent) != 0)
							{
								item.Flags &= ~ImapConstants.ItemFlags.Recent;
								unFlaggedItems.Add(item);
							}

							// Fix up the item state
							if (item.DownloadState == MailDownloadState.Unknown)
							{
								item.DownloadState = item.Structure.GetDownloadState();
								unswitchedItems.Add(item);
							}

							status.Progress++;

							// Flag and download-state changes are written once a batch exceeds 500
							// items, and leftovers are written after the loop.
							if (unFlaggedItems.Count > 500)
							{
								FolderInfo.ItemRepository.Modify(unFlaggedItems, "flags");
								unFlaggedItems.Clear();
							}

							// Do delayed modification rather than a potentially large number of small updates in a bulk transaction
							if (unswitchedItems.Count > 500)
							{
								FolderInfo.ItemRepository.Modify(unswitchedItems, "downloadState");
								unswitchedItems.Clear();
							}
						}
					}

					if (unFlaggedItems.Count > 0)
					{
						FolderInfo.ItemRepository.Modify(unFlaggedItems, "flags");
					}

					if (unswitchedItems.Count > 0)
					{
						FolderInfo.ItemRepository.Modify(unswitchedItems, "downloadState");
					}
				}
				finally
				{
					// The finally block sets progress to its maximum and reports done even when
					// the step fails.
					status.Progress = status.ProgressMaximum;
					status.Detail = Resources.Protocols.Common.Done;
				}
			}

            #region Helper methods

			/// <summary>
			/// A top-level multipart/signed message is fetched whole; anything else goes to the
			/// recursive walk starting at the root.
			/// </summary>
			private IEnumerable<string> GetFetchParts(IStoredMimePart part)
			{
				if (part.ContentType.MediaType.Equals("multipart/signed", StringComparison.OrdinalIgnoreCase))
				{
					return new string[] { "BODY.PEEK[]" };
				}

				return GetFetchParts(part, null);
			}

			/// <summary>
			/// Walks the stored MIME tree and yields fetch items, numbering parts in IMAP section
			/// form with baseName null at the root and "2.1" for the first child of the second
			/// child.
			/// </summary>
			private IEnumerable<string> GetFetchParts(IStoredMimePart part, string baseName)
			{
				if (part.ContentType.MediaType.Equals("multipart/signed", StringComparison.OrdinalIgnoreCase))
				{
					yield return "BODY.PEEK[]";
				}
				else
				{
					// A message/rfc822 part is handled by walking its first child as a new
					// message, so section names restart there, and nothing else under this part is
					// requested.
					IStoredMimePart rfc822Part = part.GetPart(MimeConstants.ContentTypes.MessageRfc822);

					if (rfc822Part != null)
					{
						IStoredMimePart child = rfc822Part.Children.FirstOrDefault();

						if (child != null)
						{
							foreach (string i in GetFetchParts(child))
							{
								yield return i;
							}
						}

						yield break;
					}

					// A structure-only prefetch requests no bodies beyond the embedded-message
					// case above.
					if (prefetchType == PrefetchType.Structure)
					{
						yield break;
					}

					// Parts already downloaded are skipped; only parts in the None or Error state
					// are requested again.
					if (part.DownloadState != MailDownloadState.None &&
						part.DownloadState != MailDownloadState.Error)
					{
						yield break;
					}

					if (part.ContentType.Boundary != null)
					{
						int childNumber = 1;

						foreach (IStoredMimePart child in part.Children)
						{
							string name = baseName == null ? childNumber.ToString() : baseName + "." + childNumber;

							foreach (string i in GetFetchParts(child, name))
							{
								yield return i;
							}

							++childNumber;
						}
					}

					// A header and a body prefix are requested for every leaf and for every nested
					// multipart, but not for a multipart root.
					if (baseName != null || part.ContentType.Boundary == null)
					{
						int downloadSize;

						// The prefix length placed in the partial range is 0 for a content
						// prefetch of a body under 16384 bytes and 8192 otherwise, e.g. part "2"
						// yields "BODY.PEEK[2.HEADER] BODY.PEEK[2]<0.8192>".
						if (prefetchType == PrefetchType.Content && part.BodySize < 16384)
						{
							downloadSize = 0;
						}
						else
						{
							downloadSize = 8192;
						}

						if (baseName == null)
						{
							yield return String.Format("BODY.PEEK[HEADER] BODY.PEEK[]<0.{0}>", downloadSize);
						}
						else
						{
							yield return String.Format("BODY.PEEK[{0}.HEADER] BODY.PEEK[{0}]<0.{1}>", baseName, downloadSize);
						}
					}
				}
			}

		    #endregion

            /// <summary>
            /// Creates a new command for the remaining work: the item-list mode passes the partly
            /// drained queue, while the query mode restarts the paged scan from page 0.
            /// </summary>
            public RenriVel.Commands.Command GetContinuation()
			{
				if (queryToPrefetch != null)
				{
					return new PrefetchCommand(Synchronizer, FolderInfo, queryToPrefetch, prefetchType, ignoreDeleted);
				}

				return new PrefetchCommand(Synchronizer, FolderInfo, itemsToPrefetch, prefetchType, ignoreDeleted);
			}
		}

		/// <summary>
		/// Contains information about a given folder.
		/// </summary>
		private partial class FolderInfo
		{
            /// <summary>
            /// Clears the cached UID-next, highest mod-sequence and lowest synced UID, then removes
            /// this folder's stored items that have a server UID and a SyncFolderId of 0.
            /// </summary>
            public void ResetCache()
            {
				CachedUidNext = 0;
                CachedHighestModSeq = 0;
				CachedLowestSyncedUid = 0;

				// Reconstruct item cache
				ItemRepository.Remove(new List<IMailRepositoryItem>(ItemRepository.Find(new QueryDefinition(BooleanQuery.MatchAll(
				   new FolderIdQuery(Folder.dataObject.Oid),
				   new NotQuery(new EmptyUniqueIdQuery()),
                   new SyncFolderIdQuery(0))))));
            }

			public ConnectionContext CreateConnectionContext()
			{
				return new ConnectionContext(account, folder);
			}

			/// <summary>
			/// The lock serializes searches because all of them share the searchResult field, which
			/// is cleared before each command and read after it.
			/// </summary>
			public SequenceSet SearchToUidSet(string searchKey)
			{
				lock (searchLock)
				{
					using (ConnectionContext connection = CreateConnectionContext())
					{
						searchResult = null;
						BasicResponse response;

						// With ESEARCH the command asks for "RETURN (ALL)"; otherwise a plain UID
						// SEARCH is sent.
						if (connection.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.ESearch))
						{
							response = connection.Connection.RunCommand(new Command("UID SEARCH", new object[]{
								"RETURN", "(ALL)", searchKey}));
						}
						else
						{
							response = connection.Connection.RunCommand(new Command("UID SEARCH", searchKey));
						}

						// The result is returned only for an OK response with a non-empty
						// sequence; a failed or empty search returns null.
						if (response.Status == "OK" && searchResult != null && !String.IsNullOrEmpty(searchResult.ImapSequence))
						{
							return searchResult;
						}
					}

					return null;
				}
			}

            /// <summary>
            /// Resolves the UID to an object id through UidToOid and loads that item; null when the
            /// UID is not mapped.
            /// </summary>
            public IMailRepositoryItem FindItemByUid(uint uid)
            {
            	ulong oid;
            	
				if (UidToOid.TryGetValue(uid, out oid))
				{
					return ItemRepository.FindByOid(oid);
				}

				return null;
            }

			/// <summary>
			/// A folder without a "myrights" property is treated as granting every right; otherwise
			/// the right is granted only if its letter appears, e.g. "lr" grants 'r' but not 'w'.
			/// </summary>
			public bool HasAccessRights(char requiredRight)
			{
				object value;

				if (!Folder.dataObject.Properties.TryGetValue("myrights", out value) ||
					(((string)value).IndexOf(requiredRight) != -1))
				{
					return true;
				}

				return false;
			}

			/// <summary>
			/// Throws an OperationException when HasAccessRights returns false, with no side effect
			/// otherwise.
			/// </summary>
			public void VerifyAccessRights(char requiredRight)
			{
				if (!HasAccessRights(requiredRight))
				{
					throw new OperationException(Resources.Protocols.Imap.Synchronizer.InsufficientAccessRights);
				}
			}
		}
	}
}
