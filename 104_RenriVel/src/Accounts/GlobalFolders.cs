/*
 * Builds cross-account aggregate folders: one virtual folder per special folder type and one per
 * item type, each gathering matching folders from every registered account.
 * AccountRepositoryHelper calls RegisterRepository and UnregisterRepository as accounts come and
 * go, and these add or remove that account's folders in each aggregate. Special-folder path
 * changes keep the aggregates in step. Item-type aggregates are built lazily on first indexer
 * access, and registration extends only those already built. After construction, every read or
 * update locks the dictionary it touches.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using RenriVel.Protocols.Imap;
using RenriVel.Storage.Application;
using RenriVel.Storage.Query;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Mail;

namespace RenriVel.Accounts
{
	public class GlobalFolders : IDisposable, ISearchViewProvider
	{
		private AccountManager accountManager;
		private AccountRepositoryHelper repositoryHelper;

		/// <summary>
		/// Paired by index with specialTypeCategories in the constructor, so both arrays must keep
		/// the same order and length; Trash and Spam get a null category.
		/// </summary>
		private static SpecialFolderType[] specialTypes = {
			SpecialFolderType.Inbox,
			SpecialFolderType.Outbox,
			SpecialFolderType.Sent,
			SpecialFolderType.Trash,
			SpecialFolderType.Draft,
			SpecialFolderType.Spam
		};

		private static string[] specialTypeCategories = {
			AccountManager.CATEGORY_NAME_INBOX,
			AccountManager.CATEGORY_NAME_OUTBOX,
			AccountManager.CATEGORY_NAME_SENT,
			null,
			AccountManager.CATEGORY_NAME_DRAFT,
			null
		};

		/// <summary>
		/// Holds an entry for every type in specialTypes from the constructor onward.
		/// </summary>
		private Dictionary<SpecialFolderType, Folder> specialFolders;
		/// <summary>
		/// Filled lazily by the item-type indexer; only keys already present are extended when an
		/// account registers.
		/// </summary>
		private Dictionary<ItemType, Folder> allItemFolders;


		public GlobalFolders(AccountManager accountManager)
		{
			this.accountManager = accountManager;
			specialFolders = new Dictionary<SpecialFolderType, Folder>();
			allItemFolders = new Dictionary<ItemType, Folder>();

			int i = 0;
			foreach(var type in specialTypes)
			{
				// i advances with the loop, so specialTypes[k] gets specialTypeCategories[k].
				specialFolders[type] = new Folder(FolderType.Virtual, this) { AssociatedCategoryName = specialTypeCategories[i++] };
			}

			// The Inbox entry is swapped for a filtered view that hides snoozed items.
			specialFolders[SpecialFolderType.Inbox] = specialFolders[SpecialFolderType.Inbox]
				.CreateFilteredFolder(new QueryDefinition(new NotQuery(new SnoozedQuery())), false);

			// Created after both dictionaries exist because the register and unregister callbacks
			// it receives use them.
			repositoryHelper = new AccountRepositoryHelper(accountManager, RegisterRepository, UnregisterRepository);
		}

		public Action<string> WmDebugWriteLineAction
		{
			get
			{
				return repositoryHelper.WmDebugWriteLineAction;
			}
			set
			{
				repositoryHelper.WmDebugWriteLineAction = value;
			}
		}

		public void Dispose()
		{
			repositoryHelper.Dispose();
		}

		/// <summary>
		/// Adds the account's own special folders to the matching aggregates and subscribes to path
		/// changes so later moves are tracked.
		/// </summary>
		private void RegisterRepository(IAccountWithFolder account, Folder allItems)
		{
			foreach(var type in specialTypes)
			{
				var folder = account.GetSpecialFolder(type, false);
				//If multiple of AccountWithFolder can return the same folder (what happens for type ==  Drafts)
				//Only add folder once
				if(folder != null && folder.Account == account)
				{
					lock(specialFolders)
					{
						specialFolders[type].AddQueryFolder(folder);
					}
				}
			}

			account.SpecialFolderPathChanged += account_SpecialFolderPathChanged;

			lock(allItemFolders)
			{
				foreach(var pair in allItemFolders)
				{
					if(account.SupportsItemType(pair.Key))
					{
						// Accounts that lack a type still feed the Attachment aggregate, as
						// allItems is added for that key regardless.
						pair.Value.AddQueryFolder(allItems);
					}
					else if(pair.Key == ItemType.Attachment)
						pair.Value.AddQueryFolder(allItems);
				}
			}
		}

		/// <summary>
		/// Moves the account's entry in the special aggregate from the folder at oldPath to the one
		/// at newPath; either path may be null, for a folder appearing or disappearing.
		/// </summary>
		private void account_SpecialFolderPathChanged(IAccount account, SpecialFolderType type, string oldPath, string newPath)
		{
			lock(specialFolders)
			{
				if(specialFolders.ContainsKey(type))
				{
					Folder folder = null;
					if(oldPath != null)
					{
						folder = accountManager.GetFolder(oldPath);

						if(folder != null && folder.Account == account)
							specialFolders[type].RemoveQueryFolder(folder);
					}
					if(newPath != null)
					{
						folder = accountManager.GetFolder(newPath);

						if(folder != null && folder.Account == account)
							specialFolders[type].AddQueryFolder(folder);
					}
				}
			}

			// Only Trash, Spam and AllNoThreading change what GetAllItemsFolder returns, so other
			// types leave item-type aggregates as they are.
			if(type != SpecialFolderType.Trash && type != SpecialFolderType.Spam && type != SpecialFolderType.AllNoThreading) return;

			lock(allItemFolders)
			{
				foreach(var pair in allItemFolders)
				{
					if(account.SupportsItemType(pair.Key))
					{
						//Problem singleThreaded updates
						//Folder is mark disposed after this before it get be removed from query
						//So when new All folder get added it throw Nullref exception
						pair.Value.RemoveQueryFolder(pair.Value.QueryTextAndFolders.Folders.Where(f => f.Account == account).First());
						pair.Value.AddQueryFolder(GetAllItemsFolder((IAccountWithFolder)account, ((IAccountWithFolder)account).FolderCache.AllItemFolder, pair.Key));
					}
				}
			}
		}

		/// <summary>
		/// Undoes RegisterRepository: removes the account's first matching folder from each special
		/// aggregate and from item-type aggregates it feeds.
		/// </summary>
		private void UnregisterRepository(IAccountWithFolder account, Folder allItems)
		{
			foreach(var type in specialTypes)
			{
				lock(specialFolders)
				{
					var folder = specialFolders[type].QueryTextAndFolders.Folders
						.Where(f => f.Account == account)
						.FirstOrDefault();

					if(folder != null)
						specialFolders[type].RemoveQueryFolder(folder);
				}
			}

			lock(allItemFolders)
			{
				foreach(var pair in allItemFolders)
				{
					//If account support certain folder type or folder type is attachment
					// Attachments are not mails so some account providers whgich support only mails do not support them
					if(account.SupportsItemType(pair.Key) || pair.Key == ItemType.Attachment)
					{
						// Matches on the account owning allItems.
						var folder = pair.Value.QueryTextAndFolders.Folders
								.Where(f => f.Account == allItems.Account)
								.FirstOrDefault();

						if(folder != null)
							pair.Value.RemoveQueryFolder(folder);
					}
				}
			}
		}

		IViewProvider ISearchViewProvider.CreateViewProvider(Folder searchFolder)
		{
			// Each search gets an AggregatedViewProvider holding just the search folder;
			// UpdateViewProvider clears and refills the same provider.
			var alwaysNull = new AggregatedViewProvider();
			alwaysNull.Add(searchFolder);
			return alwaysNull;
		}

		void ISearchViewProvider.UpdateViewProvider(IViewProvider viewProvider, Folder searchFolder)
		{
			((AggregatedViewProvider)viewProvider).ClearAndAdd(searchFolder);
		}

		Folder ISearchViewProvider.ResolvePath(string folderPath)
		{
			return accountManager.GetFolder(folderPath);
		}

		public Folder this[SpecialFolderType type]
		{
			get
			{
				lock(specialFolders)
				{
					return specialFolders[type];
				}
			}
		}

		/// <summary>
		/// Picks the folder that stands for all of an account's items of one type. For IMAP,
		/// AllNoThreading is used when its Type holds every bit of itemType: with a Type of 3 and
		/// an itemType of 2, 3 &amp; 2 = 2 so it is used, while an itemType of 4 gives 0 and falls
		/// through.
		/// </summary>
		private Folder GetAllItemsFolder(IAccountWithFolder account, Folder baseFolder, ItemType itemType)
		{
			if(account is ImapAccount)
			{
				Folder allImapFolder = account.GetSpecialFolder(SpecialFolderType.AllNoThreading, false);
				if(allImapFolder != null && ((int)allImapFolder.Type & (int)itemType) == (int)itemType)
					return allImapFolder;
			}

			// After that return virtual folder witch eclude trash & spam
			// This is for contacts & sometimes when we for somehow obtain AllNoThreading which has that type blacklisted
			Folder trashFolder = account.GetSpecialFolder(SpecialFolderType.Trash, false);
			Folder spamFolder = account.GetSpecialFolder(SpecialFolderType.Spam, false);

			// With neither trash nor spam there is nothing to exclude, so the base folder is
			// returned unfiltered.
			if(spamFolder == null && trashFolder == null)
				return baseFolder;

			// Do not filter attachment type because spam & trash are not supporting attechments
			if(itemType == ItemType.Attachment)
				return baseFolder;

			// A missing trash or spam folder passes a null Oid, so only the one that exists is
			// excluded.
			return baseFolder.CreateFilteredFolder(new QueryDefinition(new ExcludeTrashAndSpamQuery(trashFolder?.Oid, spamFolder?.Oid)), false);
		}

		/// <summary>
		/// Wraps one account's attachment source in a new Attachment folder, built on each call
		/// rather than cached.
		/// </summary>
		public Folder AllIndexedAttachmentsFolder(IAccountWithFolder account)
		{
			return new Folder(FolderType.Attachment, this)
			{
				QueryTextAndFolders = new QueryTextAndFolders(null, new List<Folder>()
					{ GetAllItemsFolder(account, account.FolderCache.AllItemFolder, ItemType.Attachment)}, false, true)
			};
		}

		public Folder AllIndexedAttachmentsFolder(IEnumerable<IAccountWithFolder> accounts)
		{
			// One attachment source per account, unfiltered where GetAllItemsFolder skips
			// filtering for attachments.
			var containedFolders = accounts.Select(a => GetAllItemsFolder(a, a.FolderCache.AllItemFolder, ItemType.Attachment));
			return new Folder(FolderType.Attachment, this)
			{
				QueryTextAndFolders = new QueryTextAndFolders(null, containedFolders, false, true)
			};
		}

		public Folder this[ItemType itemType]
		{
			get
			{
				lock(allItemFolders)
				{
					// First access builds the aggregate from the accounts registered at that
					// moment; later accounts arrive through RegisterRepository.
					if(!allItemFolders.ContainsKey(itemType))
					{
						// Attachments are drawn from every account, matching the Attachment
						// exception in RegisterRepository.
						var toAssociate = itemType != ItemType.Attachment ?
							repositoryHelper.Accounts.Where((a) => a.SupportsItemType(itemType)) :
							repositoryHelper.Accounts;

						var x = new Folder(itemType, this)
						{
							QueryTextAndFolders = new QueryTextAndFolders(null,
								toAssociate.Select((a) => GetAllItemsFolder(a, a.FolderCache.AllItemFolder, itemType))
								.ToList(), false, true)
						};

						// The Mail aggregate is wrapped to leave out folders flagged for
						// conversation threading.
						if(itemType == ItemType.Mail)
							x = x.CreateFilteredFolder(new QueryDefinition(new NotQuery(new FolderFlagsQuery(Storage.FolderFlags.ConversationThreading))), false);

						allItemFolders[itemType] = x;
					}

					return allItemFolders[itemType];
				}
			}
		}
	}
}
