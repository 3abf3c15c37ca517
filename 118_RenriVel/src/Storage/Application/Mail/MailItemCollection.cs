/*
 * Stores and updates mail items for a single folder's mail repository and adds mail-specific
 * behavior to the generic item collection. Download checks walk each message's MIME tree and block
 * until every undecoded stream has arrived. On create, copy and move, it rewrites account ids,
 * conversation kinds and the inbox category so that items fit their destination folder. Flag and
 * snooze changes copy each storage item, edit the copy, write it to the repository, then give the
 * old/new pairs to the folder's synchronizer. Classification work runs in the background, chained
 * so that folders of the same account run one after another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.Streams;
using RenriVel.Utils.Text;
using RenriVel.Resources;
using RenriVel.UI.Mail;

namespace RenriVel.Storage.Application.Mail
{
	using MailDownloadState = RenriVel.Storage.Mail.MailDownloadState;

    using Task = System.Threading.Tasks.Task;
    public sealed class MailItemCollection : ItemCollection<MailItem, IMailRepositoryItem>
    {
		/// <summary>
		/// Throws when the folder has no mail repository, so every instance is backed by one.
		/// </summary>
		internal MailItemCollection(Folder folder) : base(folder, FolderType.Mail,
			folder.ItemRepositories.MailRepository ?? throw new InvalidOperationException($"Folder {folder.DisplayPath} does not have mail repository."))
		{
			// EMPTY
		}

		public override ItemType ItemType => ItemType.Mail;

		/// <summary>
		/// Walks through decoding wrappers to the stream that actually holds the bytes, then waits
		/// for it to download; other stream types need no waiting.
		/// </summary>
		private static void PrefetchStream(Stream stream, CancellationToken cancellationToken)
        {
			// Each decoding wrapper exposes its BaseStream, so the loop peels nested layers, e.g.
			// Base64 over quoted-printable, until it reaches a stream of another type.
			bool unwrapping = true;

            while (unwrapping)
            {
				switch (stream)
				{
					case Base64DecodeStream bs64:
						{
							stream = bs64.BaseStream;
							break;
						}
					case QuotedPrintableStream qps:
						{
							stream = qps.BaseStream;
							break;
						}
					case UUDecodeStream uus:
						{
							stream = uus.BaseStream;
							break;
						}
					default:
						{
							unwrapping = false;
							break;
						}
				}
            }

			switch (stream)
			{
				// An aggregated stream is made of several pieces, and each piece is unwrapped and
				// waited on separately by recursion.
				case AggregatedStream aggregated:
					foreach (Stream innerStream in aggregated)
					{
						PrefetchStream(innerStream, cancellationToken);
					}
					break;
				case IDownloadStream downloadStream:
					downloadStream.WaitForDownload(cancellationToken);
					break;
			}
		}

		/// <summary>
		/// Depth-first walk of the MIME part tree that opens and prefetches only the headers or
		/// contents not yet downloaded, disposing each stream when its wait ends.
		/// </summary>
		private static void PrefetchItemHack(IMailRepositoryItem item, IMimePart mimePart, CancellationToken cancellationToken)
		{
			try
			{
				if (!mimePart.IsHeaderDownloaded())
				{
					using Stream headerStream = mimePart.HeaderStream;

					PrefetchStream(headerStream, cancellationToken);
				}

				if (!mimePart.IsContentDownloaded())
				{
					using Stream contentStream = mimePart.ContentStream;

					PrefetchStream(contentStream, cancellationToken);
				}

				foreach (IMimePart subpart in mimePart.Subparts)
				{
					PrefetchItemHack(item, subpart, cancellationToken);
				}
			}
			catch (IOException e)
			{
				// I/O failures while waiting surface as OperationException, keeping the original
				// exception as the inner one.
				throw new OperationException(e.Message, e);
			}
		}

		protected override void EnsureDownloaded(MailItem item, CancellationToken cancellationToken)
		{
			// Starts at the root structure of the item's data object, so when this returns every
			// part of the message has been fetched.
			PrefetchItemHack(item.DataObject, item.DataObject.Structure, cancellationToken);
		}

		/// <summary>
		/// This method checks if for some reason account ids do not match.
		/// </summary>
		private static bool NeedsToResetAccountIds(MailItem item, IAccount account)
		{
			// A matching configuration id means the item already belongs to this account.
			if (account.Configuration.ConfigurationUID.Equals(item.AccountId))
				return false;

			// A mismatch forces a reset only for synchronizable accounts; for any other account
			// the foreign ids are kept.
			if (account is ISynchronizableAccount)
				return true;

			return false;
		}

		/// <summary>
		/// A mail synchronizer can first replace the data object through its hook; the account and
		/// conversation fixes below are then applied to the replaced object.
		/// </summary>
		protected internal override IMailRepositoryItem CreateStorageObject(MailItem item)
		{
			if (ItemSynchronizer is IMailItemSynchronizer mailSynchronizer)
				item.DataObject = mailSynchronizer.CreateStorageObjectHook(folder, item.DataObject);

			IMailRepositoryItem dataObject = base.CreateStorageObject(item);

			IAccount? account = folder.Account;

			if (account is not null)
			{
				if (NeedsToResetAccountIds(item, account))
				{
					// This logically means that this object is copied from a different account.
					// We need to clear UniqueId, VersionId, and ConversationId and store
					// object as a new one.

					item.DataObject.AccountId = account.Configuration.ConfigurationUID;
					// Clearing these ids makes the item count as new to the destination account
					// instead of pointing at server ids from the source account.
					item.DataObject.UniqueId = null;
					item.DataObject.VersionId = null;
					item.DataObject.ConversationId = null;
				}
			}

			ConversationKind kind = ConversationKindForFolder(folder);

			// The conversation id is rebuilt with the kind of this folder, keeping any existing
			// Id. A cleared or missing id still gets an object with a null Id.
			item.DataObject.ConversationId = (item.DataObject.ConversationId is null)
							? new ConversationId(null, kind)
							: new ConversationId(item.DataObject.ConversationId.Id, kind);
			

			return dataObject;
		}

		/// <summary>
		/// Arm order matters. A Trash-subfolder whose own special type is Spam hits the guarded arm
		/// first and yields Deleted, not Spam.
		/// </summary>
		private static ConversationKind ConversationKindForFolder(Folder folder)
		{
			return folder.SpecialType switch
			{
				SpecialFolderType.Trash => ConversationKind.Deleted,
				_ when folder.IsTrashSubfolder => ConversationKind.Deleted,
				SpecialFolderType.Spam => ConversationKind.Spam,
				_ => ConversationKind.Undefined
			};
		}

		/// <summary>
		/// Field-name lists passed to Modify, so that only those fields are written.
		/// </summary>
		private static readonly string[] MODIFIED_CONVERSATIONID = ["conversationId"];
		private static readonly string[] MODIFIED_CATEGORYNAMES = ["categoryNames"];

		protected internal override long GetSize(IMailRepositoryItem storageItem)
		{
			return storageItem.Size;
		}

		/// <summary>
		/// Resolves the destination account by following binding accounts. It stops at a
		/// BindingAccountBase or at an account whose binding account is the AccountManager.
		/// </summary>
		protected override void AdditionalPreCopyActions(Folder sourceFolder, ICollection<KeyValuePair<MailItem, MailItem>> itemClones, Folder destinationFolder)
		{
			base.AdditionalPreCopyActions(sourceFolder, itemClones, destinationFolder);

			IAccount? account = destinationFolder.Account;

			while (account is IBindableAccount bindableAccount)
			{
				var boundAccount = bindableAccount.BindingAccount;

				if (account is BindingAccountBase || boundAccount is AccountManager)
					break;

				account = boundAccount;
			}

			// So, for now we create all the new items with null conversationId
			// if copying between mailboxes of different accounts.
			if (!Equals(destinationFolder.Account, sourceFolder.Account))
			{
				// Only clones whose source account id differs from the resolved account are
				// treated as new. If no account was found, every clone is.
				IEnumerable<MailItem> createdItems = itemClones.Where(i => account is null || i.Key.AccountId != account.Configuration.ConfigurationUID).Select(i => i.Value);

				foreach (MailItem item in createdItems)
				{
					item.DataObject.ConversationId = null;

					// Cross-account copies need the full message locally. The first clone not
					// fully downloaded throws, after the conversation ids of earlier clones were
					// already cleared.
					if (item.DataObject.DownloadState != MailDownloadState.FullyDownloaded)
					{
						throw new OperationException(
							string.Format(RenriVel.Resources.MailExceptions.CopyBetweenAccountsMessageWasNotCompletelyDownloaded,
								item.Envelope.Subject, item.Envelope.OriginationDate, sourceFolder.DisplayPath));
					}
				}
			}
		}
		
		protected override void AdditionalPreMoveActions(EventScope eventScope, Folder sourceFolder, IReadOnlyList<MailItem> items, Folder destinationFolder)
		{
			base.AdditionalPreMoveActions(eventScope, sourceFolder, items, destinationFolder);

			// If trash/junk and being deleted from the "all" folder remove inbox tag.

			SpecialFolderType type = destinationFolder.SpecialType;

			// Inbox removal applies only when moving out of this collection's All folder into
			// Trash or Spam, and not for the account configuration id "Archive".
			bool inboxNegated = (type == SpecialFolderType.Trash || type == SpecialFolderType.Spam)
			                    && folder.SpecialType == SpecialFolderType.All
			                    && destinationFolder.Account!.Configuration.ConfigurationUID != "Archive";


			ConversationKind kind = ConversationKindForFolder(destinationFolder);

			List<MailItem>? inboxChanged = null;
			List<MailItem> conversationIdChanged = [];

			foreach (MailItem item in items)
			{
				// The old id is kept so that only items whose conversation id actually changes are
				// written back.
				ConversationId? oldConvID = item.DataObject.ConversationId;

				if (item.DataObject.ConversationId is null)
				{
					item.DataObject.ConversationId = new ConversationId(null, kind);
				}
				else
				{
					item.DataObject.ConversationId =
						new ConversationId(item.DataObject.ConversationId.Id, kind);
				}

				if (!Equals(oldConvID, item.DataObject.ConversationId))
				{
					conversationIdChanged.Add(item);
				}

				// Remove returns false when the category was absent, so only items that lost the
				// inbox category are collected. That list is created on first use.
				if (inboxNegated && item.DataObject.CategoryNames.Remove("\\Inbox"))
				{
					(inboxChanged ??= new List<MailItem>()).Add(item);
				}
            }

			if (inboxChanged is not null)
			{
				// Both updates share the caller's event scope but name different fields, so each
				// write touches only the property it changed.
				ItemRepository.Modify(eventScope, EnumerateStorageItems(inboxChanged), MODIFIED_CATEGORYNAMES);
			}

			if (conversationIdChanged.Count > 0)
			{
				ItemRepository.Modify(eventScope, EnumerateStorageItems(conversationIdChanged), MODIFIED_CONVERSATIONID);
			}
		}

		
		public override void Archive(IReadOnlyList<MailItem> itemsToMove, Folder destinationFolder, CancellationToken cancellationToken)
		{
			base.Archive(itemsToMove, destinationFolder, cancellationToken);
			// Notifications go out only after the base archive has returned.
			RaiseArchivedMessages(itemsToMove);
		}

		/// <summary>
		/// Notifies the bound mail account with this collection's folder as the source; an empty
		/// list sends nothing.
		/// </summary>
		private void RaiseArchivedMessages(IReadOnlyList<MailItem> archivedItems)
		{
			if (archivedItems.Count == 0)
				return;

			IAccount? account = folder.Account;
			account.GetBindingAccount<MailAccount>()?.OnArchivedMessages(folder.Account, archivedItems);
		}

		/// <summary>The distinct senders and recipients of the mails whose display name is displayName (case-insensitive).</summary>
		public IList<MailAddress> FindMailAddressesByDisplayName(string displayName) =>
			this.Where(m => m.Envelope != null).SelectMany(m => new[] { m.Envelope.From }.Concat(m.Envelope.To ?? Enumerable.Empty<MailAddress>()))
				.Where(a => a != null && string.Equals(a.Name, displayName, StringComparison.OrdinalIgnoreCase)).Distinct().ToList();

		/// <summary>
		/// Counts items matching the unread-and-not-snoozed query, so snoozed unread mail is
		/// excluded.
		/// </summary>
		public int CountUnseen => GetCount(UnreadAndNotSnoozedQuery.Query);

		public int CountRecent => GetCount(RecentAndNotSnoozedQuery.Query);

		/// <summary>
		/// A null restriction falls back to the unrestricted count; otherwise both conditions must
		/// match.
		/// </summary>
		public int GetCountUnseen(QueryCondition? restrictionQuery) => restrictionQuery is not null ? GetCount(BooleanQuery.MatchAll(restrictionQuery, UnreadAndNotSnoozedQuery.Query)) : CountUnseen;

		public int GetCountRecent(QueryCondition? restrictionQuery) => restrictionQuery is not null ? GetCount(BooleanQuery.MatchAll(restrictionQuery, RecentAndNotSnoozedQuery.Query)) : CountRecent;

		/// <summary>
		/// Upper bound of items per repository Modify call in SetFlags.
		/// </summary>
		private const int SetFlagsChunkSize = 1000;

		/// <summary>
		/// ExecutePerFolder invokes the local function for each folder's group of items. Each group
		/// gets its own read-only check and its own synchronizer.
		/// </summary>
		public void SetFlags(IReadOnlyList<MailItem> items, MailFlags addFlags, MailFlags removeFlags)
		{
			ExecutePerFolder(items, SetFlags);
			return;

			void SetFlags(Folder folder1, IReadOnlyList<MailItem> items1, IItemSynchronizer<IMailRepositoryItem>? synchronizer, IEnumerable<IMailRepositoryItem> storageItems)
			{
				MailFlags addFlags1 = addFlags;
				MailFlags removeFlags1 = removeFlags;

				if (folder1.IsReadOnly)
                {
					// In read-only folders the mutable flags are masked out of both sets, so only
					// the remaining flags change.
					addFlags1 &= ~SupportsMutableFlagsQuery.Flags;
					removeFlags1 &= ~SupportsMutableFlagsQuery.Flags;
                }

				List<RepositoryItemPair<IMailRepositoryItem>> updated = [];
			
				foreach (IMailRepositoryItem item in storageItems)
				{
					// The untouched original stays as the old half of the pair, so the
					// synchronizer can compare old and new flags.
					var updatedItem = new RepositoryItemPair<IMailRepositoryItem>(item, item.Copy() as IMailRepositoryItem);
				
					// Removal is applied after addition, so a flag named in both sets ends up
					// cleared.
					updatedItem.Item.Flags |= addFlags1;
					updatedItem.Item.Flags &= ~removeFlags1;

					updated.Add(updatedItem);
				}

				// We still want to split items into chunks here
				foreach (var chunk in updated.Chunk(SetFlagsChunkSize))
				{
					using EventScope eventScope = new EventScope();

					// Each chunk gets its own event scope. For example, 2500 items are written in
					// three Modify calls of 1000, 1000 and 500, while the synchronizer receives
					// all 2500 pairs at once.
					ItemRepository.Modify(eventScope, chunk.Select(p => p.Item), MODIFIED_FLAGS);
				}

				if (synchronizer != null)
					synchronizer.Modify(folder1, updated, MODIFIED_FLAGS);
			}
		}

		public void Flag(IReadOnlyList<MailItem> items)
		{
			SetFlags(items, MailFlags.Flagged, MailFlags.None);
		}

		public void UnFlag(IReadOnlyList<MailItem> items)
		{
			SetFlags(items, MailFlags.None, MailFlags.Flagged);
		}

		public void MarkAsRead(IReadOnlyList<MailItem> items)
		{
			// Reading an item also clears its Recent flag.
			SetFlags(items, MailFlags.HasBeenRead, MailFlags.Recent);
		}

		public void MarkAsUnread(IReadOnlyList<MailItem> items)
		{
			SetFlags(items, MailFlags.None, MailFlags.HasBeenRead);
		}

		public void RemoveRecentFlag(IReadOnlyList<MailItem> items)
		{
			SetFlags(items, MailFlags.None, MailFlags.Recent);
		}

		public void Pin(IReadOnlyList<MailItem> items)
		{
			SetFlags(items, MailFlags.Pinned, MailFlags.None);
		}

		public void Unpin(IReadOnlyList<MailItem> items)
		{
			SetFlags(items, MailFlags.None, MailFlags.Pinned);
		}

		/// <summary>
		/// Snooze and unsnooze write both the flags and the show-after date.
		/// </summary>
		private static readonly string[] snooze_fields = ["flags", "showAfterDate"];

		public void Snooze(IReadOnlyList<MailItem> items, DateTime? snoozeUntil)
		{
			ExecutePerFolder(items, Snooze);
			return;

			void Snooze(Folder folder1, IReadOnlyList<MailItem> _, IItemSynchronizer<IMailRepositoryItem>? synchronizer, IEnumerable<IMailRepositoryItem> storageItems)
			{
				DateTime now = DateTime.UtcNow;

				List<RepositoryItemPair<IMailRepositoryItem>> updated = [];

				// A value snoozes or unsnoozes according to the date; null cancels snoozing.
				if (snoozeUntil.HasValue)
				{
					// We delegate this operation to the server.

					DateTime dateTime = snoozeUntil.Value.ToUniversalTime();
					long tmp = dateTime.Ticks;

					// Ticks are 100 ns units, so 600000000 ticks is one minute and the date is cut
					// to a whole minute, e.g. 10:15:42.7 UTC becomes 10:15:00.
					DateTime truncatedSnoozeUntil = new DateTime(tmp - tmp % 600000000, DateTimeKind.Utc);

					foreach (IMailRepositoryItem item in storageItems)
					{
						var updatedItem =
							new RepositoryItemPair<IMailRepositoryItem>(item, item.Copy() as IMailRepositoryItem);

						// The untruncated date is compared with now. A past date clears Snoozed
						// but still stores the truncated date.
						if (dateTime > now)
						{
							updatedItem.Item.Flags |= MailFlags.Snoozed;
						}
						else
						{
							updatedItem.Item.Flags &= ~MailFlags.Snoozed;
						}

						// This is the faked snooze-until date.
						updatedItem.Item.ShowAfterDate = truncatedSnoozeUntil;

						updated.Add(updatedItem);
					}
				}
				else
				{
					// ReSharper disable once PossibleMultipleEnumeration
					foreach (IMailRepositoryItem item in storageItems)
					{
						var updatedItem =
							new RepositoryItemPair<IMailRepositoryItem>(item, item.Copy() as IMailRepositoryItem);

						updatedItem.Item.Flags &= ~MailFlags.Snoozed;
						// Without a snooze date, the item shows again from its received time,
						// converted to UTC.
						updatedItem.Item.ShowAfterDate = updatedItem.Item.ReceivedDate.ToUniversalTime();

						updated.Add(updatedItem);
					}
				}

				// A single event scope covers all of a folder's items; unlike SetFlags there is no
				// chunking.
				using (EventScope eventScope = new EventScope())
				{
					ItemRepository.Modify(eventScope, updated.Select(p => p.Item), snooze_fields);
				}

				if (synchronizer != null)
					synchronizer.Modify(folder1, updated, snooze_fields);
			}
		}

		public void Unsnooze(IReadOnlyList<MailItem> items, bool markAsRecent = false)
		{
			ExecutePerFolder(items, Unsnooze);
			return;

			void Unsnooze(Folder folder1, IReadOnlyList<MailItem> _, IItemSynchronizer<IMailRepositoryItem>? synchronizer, IEnumerable<IMailRepositoryItem> storageItems)
			{
				DateTime now = DateTime.UtcNow;

				List<RepositoryItemPair<IMailRepositoryItem>> updated = [];

				// Recent is restored only in Inbox, All or undefined folders, and only when the
				// caller asks for it.
				bool markFolderAsRecent = markAsRecent && (folder1.SpecialType is SpecialFolderType.Inbox or SpecialFolderType.All or SpecialFolderType.Undefined);
				
				// ReSharper disable once PossibleMultipleEnumeration
				foreach (IMailRepositoryItem item in storageItems)
				{
					// Items that are not snoozed are skipped entirely and are not passed to the
					// repository or the synchronizer.
					if ((item.Flags & MailFlags.Snoozed) == 0)
						continue;

					var updatedItem = new RepositoryItemPair<IMailRepositoryItem>(item, item.Copy() as IMailRepositoryItem);

					updatedItem.Item.Flags &= ~MailFlags.Snoozed;

					// Mail already read, replied to or forwarded does not become Recent again.
					if (markFolderAsRecent && !updatedItem.Item.Flags.HasFlag(MailFlags.HasBeenRead) && !updatedItem.Item.Flags.HasFlag(MailFlags.RepliedTo) &&
					     !updatedItem.Item.Flags.HasFlag(MailFlags.Forwarded))
					{
						updatedItem.Item.Flags |= MailFlags.Recent;
					}

					updatedItem.Item.ShowAfterDate = now;

					updated.Add(updatedItem);
				}

				using (EventScope eventScope = new EventScope())
				{
					ItemRepository.Modify(eventScope, updated.Select(p => p.Item), snooze_fields);
				}

				if (synchronizer != null)
					synchronizer.Modify(folder1, updated, snooze_fields);
			}
        }

		public override QueryCondition GetItemsByPersistentIdsQuery(List<string> itemsPersistentIds)
		{
			// Each persistent id is parsed back with MessageId.FromEncodedString, and the query
			// matches any of the resulting ids.
			return new MessageIdQuery(itemsPersistentIds.Select(id => MessageId.FromEncodedString(id)).ToArray());
		}

		public Task ClassifyAsync(IReadOnlyList<MailItem> items, IProgress<int>? progress, CancellationToken cancellationToken)
		{
			return Task.Run(async () =>
			{
				var tasksPerAccount = new Dictionary<IAccount, Task>();

				// ExecutePerFolder runs the local function synchronously for each folder, which
				// only queues work. WhenAll then waits for the last task queued for each account.
				ExecutePerFolder(items, Classify);
				await Task.WhenAll(tasksPerAccount.Values).ConfigureAwait(false);
				return;

				void Classify(Folder folder, IReadOnlyList<MailItem> mailItems, IItemSynchronizer<IMailRepositoryItem>? synchronizer, IEnumerable<IMailRepositoryItem> storageItems)
				{
					cancellationToken.ThrowIfCancellationRequested();

					if (!folder.IsPhysical)
						return; // Ignore

					IAccountWithFolder account = folder.Account!;
					
					// Ensure that we do not attempt to classify items of the same account simultaneously.
					if (!tasksPerAccount.TryGetValue(account, out Task? prevTask))
					{
						prevTask = Task.CompletedTask;
					}
					
					// ContinueWith with default options runs after the previous task finishes in
					// any state. Unwrap makes the stored task complete only when the inner async
					// work ends.
					Task task = prevTask.ContinueWith(async _ => {
						cancellationToken.ThrowIfCancellationRequested();

						if (folder.ItemRepositories.MailRepository is null)
							return;
					
						List<IMailRepositoryItem> storageItemsList = new List<IMailRepositoryItem>(mailItems.Count);

						// Storage items are copied into a list inside the continuation, so they
						// are enumerated only when this folder's turn comes.
						storageItemsList.AddRange(storageItems);

						// Synchronizable accounts classify through the account; all others
						// classify directly against the local repository.
						if (account is ISynchronizableMailAccount imap)
						{
							await imap.ClassifyAsync(folder, storageItemsList, progress, cancellationToken).ConfigureAwait(false);
						}
						else
						{
							BaseCommonOperations.Classify(folder.ItemRepositories.MailRepository, storageItemsList, progress, cancellationToken);
						}
					}).Unwrap();

					tasksPerAccount[account] = task;
				}
			});
		}

		public Task ChangeClassificationAsync(IReadOnlyList<MailItem> items, MailClassification newClassification, IProgress<int>? progress, CancellationToken cancellationToken)
		{
			return Task.Run(async () =>
			{
				var tasksPerAccount = new Dictionary<IAccount, Task>();

				ExecutePerFolder(items, Classify);
				await Task.WhenAll(tasksPerAccount.Values).ConfigureAwait(false);
				return;

				void Classify(Folder folder, IReadOnlyList<MailItem> mailItems, IItemSynchronizer<IMailRepositoryItem>? synchronizer, IEnumerable<IMailRepositoryItem> storageItems)
				{
					cancellationToken.ThrowIfCancellationRequested();
					
					if (!folder.IsPhysical)
						return; // Ignore

					IAccountWithFolder account = folder.Account!;
					
					// Ensure that we do not attempt to classify items of the same account simultaneously.
					if (!tasksPerAccount.TryGetValue(account, out Task? prevTask))
					{
						prevTask = Task.CompletedTask;
					}
					
					// Same per-account chaining as in ClassifyAsync.
					Task task = prevTask.ContinueWith(async _ => {
						cancellationToken.ThrowIfCancellationRequested();

						if (folder.ItemRepositories.MailRepository is null)
							return;
					
						List<IMailRepositoryItem> storageItemsList = new List<IMailRepositoryItem>(mailItems.Count);
						storageItemsList.AddRange(storageItems);

						// Gmail
						if (account is IImapAccount imap &&
						    folder.SpecialType == SpecialFolderType.All &&
						    imap.IsGoogle(out MailAccount? gAccount) &&
						    gAccount.Accounts.OfType<IChangeGmailClassificationAccount>().FirstOrDefault() is var gdata1 &&
						    gdata1 != null)
						{
							// The dictionary maps each item to a server-side id that is still to
							// be found; it is reused for every chunk of 100 items.
							Dictionary<MailItem, string?> itemToMsgId = new Dictionary<MailItem, string?>(Math.Min(100, mailItems.Count));

							foreach (var tmp in mailItems.Chunk(100))
							{
								itemToMsgId.Clear();

								foreach (MailItem item in tmp)
								{
									// Items already in the target classification are left out. For
									// example, in a chunk of 100 where 30 already match, 70 keys
									// remain.
									if (item.Classification != newClassification)
									{
										itemToMsgId[item] = null;
									}
								}

								// The search fills in the ids it can find; items without a match
								// keep null.
								await imap.SearchForGmailIdsAsync(folder, itemToMsgId, cancellationToken).ConfigureAwait(false);

								// Only found ids are reclassified remotely, and only those items
								// are then reclassified locally. If 65 of the 70 are found, 65
								// change in both places.
								await gdata1
									.ChangeClassification(itemToMsgId.Values.Where(id => id != null), newClassification,
										cancellationToken)
									.ConfigureAwait(false);

								BaseCommonOperations.Classify(folder.ItemRepositories.MailRepository,
									itemToMsgId.Where(kvp => kvp.Value != null)
										.Select(kvp => kvp.Key.DataObject), newClassification, progress, cancellationToken);
							}
						}
						else
						{
							// Folders outside that path change classification only in the local
							// repository.
							BaseCommonOperations.Classify(folder.ItemRepositories.MailRepository, storageItemsList, newClassification, progress, cancellationToken);
						}
						
					}).Unwrap();

					tasksPerAccount[account] = task;
				}
			});
		}
    }
}
