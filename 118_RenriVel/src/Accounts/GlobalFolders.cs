using RenriVel.Collections;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using AppFolder=RenriVel.Storage.Application.Folder;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using System.Threading;

namespace RenriVel.Accounts;

public class GlobalFolders : IDisposable, ISearchViewProvider
{
	private readonly AccountManager accountManager;
	private readonly AccountRepositoryHelper repositoryHelper;
	private readonly Func<IAccountWithFolder, bool>? accountFilter;
	private readonly Dictionary<IAccountWithFolder, AppFolder> repositoryFolders = new();
	private readonly Dictionary<IAccountWithFolder, IAccountConfigurationWithFilteredGlobalFolders> filteredGlobalFolderConfigurations = new();
	private readonly HashSet<IAccountWithFolder> includedAccounts = [ ];
	private readonly Dictionary<SpecialFolderType, AppFolder> specialFolders = new();
	private readonly Dictionary<ItemType, AppFolder> itemTypeToAllItemFolders = new();
	private readonly HashSet<AppFolder> allItemFolders = new();
	private readonly Lock changedNotificationLock = new();
	private int changedNotificationDeferralCount;
	private bool changedWhileDeferred;

	public const string
		SnoozedAssociatedCategoryName = "\\Snoozed",
		WatchForReplyAssociatedCategoryName = "\\WatchForReply",
		PinnedAssociatedCategoryName = "\\Pinned";

	private static readonly SpecialFolderType[] baseSpecialTypes = [
		SpecialFolderType.Inbox,
		SpecialFolderType.Outbox,
		SpecialFolderType.Sent,
		SpecialFolderType.Trash,
		SpecialFolderType.Draft,
		SpecialFolderType.Spam,
		SpecialFolderType.Archive
	];
	private static readonly string?[] specialTypeCategories = [
		"\\Inbox",
		"\\Outbox",
		"\\Sent",
		null,
		"\\Draft",
		null,
		null
	];

	public GlobalFolders(AccountManager accountManager, Func<IAccountWithFolder, bool>? accountFilter = null)
	{
		this.accountManager = accountManager;
		this.accountFilter = accountFilter;

		// initialize
		int i = 0;
		foreach (SpecialFolderType specialType in baseSpecialTypes)
		{
			// don't let Trash, Spam or Archive set the type of the "combined"
			// All folder since we are going from all to saved folders, not
			// all types to all.

			specialFolders[specialType] = new AppFolder(FolderType.Mail, this)
			{
				SpecialType = specialType,
				AssociatedCategoryName = specialTypeCategories[i++]
			};
		}

		// keep snoozed messages out of the combined inbox
		specialFolders[SpecialFolderType.Inbox] = specialFolders[SpecialFolderType.Inbox]
			.CreateFilteredFolder(new NotQuery(new SnoozedQuery()), false);
	
		repositoryHelper = new AccountRepositoryHelper(accountManager, RegisterRepository, UnregisterRepository);
	
		AppFolder allUnreadFolder = CreateAllItemFolder(ItemType.Mail,
			SpecialFolderType.Unread).CreateFilteredFolder(RenriVel.Storage.Mail.Query.UnreadAndNotSnoozedQuery.Query,
			false);
		allUnreadFolder.SpecialType = SpecialFolderType.Unread;
		specialFolders[SpecialFolderType.Unread] = allUnreadFolder;

		AppFolder allFlaggedFolder = CreateAllItemFolder(ItemType.Mail,
			SpecialFolderType.Flagged).CreateFilteredFolder(new ItemFlagsQuery(ItemFlags.Flagged), false);
		allFlaggedFolder.SpecialType = SpecialFolderType.Flagged;
		specialFolders[SpecialFolderType.Flagged] = allFlaggedFolder;

		AppFolder allWatchForReplyFolder = CreateAllItemFolder(ItemType.Mail,
			SpecialFolderType.ReplyNotification).CreateFilteredFolder(
			new ItemFlagsQuery(ItemFlags.WatchForReply), false);
		allWatchForReplyFolder.SpecialType = SpecialFolderType.ReplyNotification;
		allWatchForReplyFolder.AssociatedCategoryName = WatchForReplyAssociatedCategoryName;
		specialFolders[SpecialFolderType.ReplyNotification] = allWatchForReplyFolder;

		AppFolder allSnoozedFolder = CreateAllItemFolder(ItemType.Mail,
			SpecialFolderType.Snoozed).CreateFilteredFolder(new SnoozedQuery(), false);
		allSnoozedFolder.SpecialType = SpecialFolderType.Snoozed;
		allSnoozedFolder.AssociatedCategoryName = SnoozedAssociatedCategoryName;
		specialFolders[SpecialFolderType.Snoozed] = allSnoozedFolder;

		AppFolder allPinnedFolder = CreateAllItemFolder(ItemType.Mail,
			SpecialFolderType.Pinned).CreateFilteredFolder(new ItemFlagsQuery(ItemFlags.Pinned), false);
		allPinnedFolder.SpecialType = SpecialFolderType.Pinned;
		allPinnedFolder.AssociatedCategoryName = PinnedAssociatedCategoryName;
		specialFolders[SpecialFolderType.Pinned] = allPinnedFolder;
	}

	public event EventHandler? Changed;

	public IDisposable DeferChangedNotifications()
	{
		using (changedNotificationLock.EnterScope())
			changedNotificationDeferralCount++;

		return new ChangedNotificationDeferral(this);
	}

	public Action<string>? WmDebugWriteLineAction
	{
		get => repositoryHelper.WmDebugWriteLineAction;
		set => repositoryHelper.WmDebugWriteLineAction = value;
	}

	public void Dispose()
	{
		repositoryHelper.Dispose();
		lock (repositoryFolders)
		{
			foreach (IAccountConfigurationWithFilteredGlobalFolders configuration in
				filteredGlobalFolderConfigurations.Values)
			{
				configuration.PropertyChanged -= accountConfiguration_PropertyChanged;
			}

			filteredGlobalFolderConfigurations.Clear();
			repositoryFolders.Clear();
		}
	}

	private void RegisterRepository(IAccountWithFolder account, AppFolder? allItems)
	{
		if (ReferenceEquals(account, accountManager.SearchFolderAccount))
			return;

		if (accountFilter is not null)
		{
			IAccountConfigurationWithFilteredGlobalFolders? accountConfiguration =
				AccountUtils.GetFilteredGlobalFoldersConfiguration(account);
			lock (repositoryFolders)
			{
				repositoryFolders[account] = allItems;
				if (accountConfiguration is not null)
					filteredGlobalFolderConfigurations[account] = accountConfiguration;
			}

			if (accountConfiguration is not null)
				accountConfiguration.PropertyChanged += accountConfiguration_PropertyChanged;
		}

		if (!IsAccountIncluded(account))
			return;

		RegisterIncludedRepository(account, allItems);
	}

	private void RegisterIncludedRepository(IAccountWithFolder account, AppFolder? allItems)
	{
		lock (includedAccounts)
		{
			if (!includedAccounts.Add(account))
				return;
		}

		// go through base types and update specialFolders
		foreach (SpecialFolderType type in baseSpecialTypes)
		{
			AppFolder? specialFolder = account.GetSpecialFolder(type, false);
			if (specialFolder is not null && ReferenceEquals(specialFolder.Account, account))
			{
				lock (specialFolders)
					specialFolders[type].AddQueryFolder(specialFolder);
			}
		}

		account.SpecialFolderPathChanged += account_SpecialFolderPathChanged;

		// Go through all the all item folders we have and add files from this account that support that type
		if (allItems is not null)
		{
			lock (allItemFolders)
			{
				foreach (AppFolder appFolder in allItemFolders)
				{
					if (AccountUtils.SupportsItemType(account, (ItemType)appFolder.Type))
					{
						appFolder.AddQueryFolder(allItems);
					}
					else if (appFolder.Type == FolderType.IndexedAttachment)
					{
						appFolder.AddQueryFolder(allItems);
					}
				}
			}
		}

		RaiseChanged();
	}

	private void account_SpecialFolderPathChanged(IAccount account, SpecialFolderType type, string? oldPath,
		string? newPath)
	{
		lock (specialFolders)
		{
			// remove old queries folders; note that old and new paths might be available at
			// the same time and pointing to the same mail store

			if (specialFolders.ContainsKey(type))
			{
				AppFolder? targetFolder = null;
				if (oldPath is not null)
				{
					targetFolder = accountManager.GetFolder(oldPath);
					if (targetFolder is not null && ReferenceEquals(targetFolder.Account, account))
						specialFolders[type].RemoveQueryFolder(targetFolder);
				}
				if (newPath is not null)
				{
					targetFolder = accountManager.GetFolder(newPath);
					if (targetFolder is not null && ReferenceEquals(targetFolder.Account, account))
						specialFolders[type].AddQueryFolder(targetFolder);
				}
			}
		}

		if (type is SpecialFolderType.Trash or SpecialFolderType.Spam or SpecialFolderType.Draft)
		{
			lock (allItemFolders)
			{
				foreach (AppFolder appFolder in allItemFolders)
				{
					if (AccountUtils.SupportsItemType(account, (ItemType)appFolder.Type))
					{
						// Remove old all folder from the query folders if present in the all item folder
						AppFolder? oldSpecialFolder =
							appFolder.QueryTextAndFolders?.Folders?.FirstOrDefault(f => ReferenceEquals(f.Account, account));
						if (oldSpecialFolder is not null)
							appFolder.RemoveQueryFolder(oldSpecialFolder);

						// Add new special/all folder to query folders in all item folder
						if (account is IAccountWithFolder accountWithFolder)
						{
							appFolder.AddQueryFolder(GetAllItemsFolder(accountWithFolder, accountWithFolder.FolderCache.AllItemFolder,
								(ItemType)appFolder.Type));
						}
					}
				}
			}
		}
	}
	private void UnregisterRepository(IAccountWithFolder account, AppFolder? allItems)
	{
		if (ReferenceEquals(account, accountManager.SearchFolderAccount))
			return;

		if (accountFilter is not null)
		{
			IAccountConfigurationWithFilteredGlobalFolders? accountConfiguration = null;
			lock (repositoryFolders)
			{
				if (filteredGlobalFolderConfigurations.Remove(account, out IAccountConfigurationWithFilteredGlobalFolders? configuration))
					accountConfiguration = configuration;
				repositoryFolders.Remove(account);
			}

			if (accountConfiguration is not null)
				accountConfiguration.PropertyChanged -= accountConfiguration_PropertyChanged;
		}

		UnregisterIncludedRepository(account, allItems);
	}

	private void UnregisterIncludedRepository(IAccountWithFolder account, AppFolder? allItems)
	{
		lock (includedAccounts)
		{
			if (!includedAccounts.Remove(account))
				return;
		}

		// go through base types and update specialFolders
		foreach (SpecialFolderType type in baseSpecialTypes)
		{
			lock (specialFolders)
			{
				AppFolder? specialFolder = specialFolders[type].QueryTextAndFolders?.Folders
					?.Where(f => ReferenceEquals(f.Account, account)).FirstOrDefault();
				if (specialFolder is not null)
					specialFolders[type].RemoveQueryFolder(specialFolder);
			}
		}

		lock (allItemFolders)
		{
			foreach (AppFolder appFolder in allItemFolders)
			{
				if (AccountUtils.SupportsItemType(account, (ItemType)appFolder.Type) ||
					appFolder.Type == FolderType.IndexedAttachment)
				{
					AppFolder? oldAllFolder =
						appFolder.QueryTextAndFolders?.Folders?.Where(f => ReferenceEquals(f.Account, account))
							.FirstOrDefault();
					if (oldAllFolder is not null)
						appFolder.RemoveQueryFolder(oldAllFolder);
				}
			}
		}

		account.SpecialFolderPathChanged -= account_SpecialFolderPathChanged;

		RaiseChanged();
	}

	private void RaiseChanged()
	{
		using (changedNotificationLock.EnterScope())
		{
			if (changedNotificationDeferralCount is not 0)
			{
				changedWhileDeferred = true;
				return;
			}
		}

		Changed?.Invoke(this, EventArgs.Empty);
	}

	private void ReleaseChangedNotificationDeferral()
	{
		bool shouldRaiseChanged = false;

		using (changedNotificationLock.EnterScope())
		{
			if (changedNotificationDeferralCount is 0)
				return;

			changedNotificationDeferralCount--;
			if (changedNotificationDeferralCount is 0 && changedWhileDeferred)
			{
				changedWhileDeferred = false;
				shouldRaiseChanged = true;
			}
		}

		if (shouldRaiseChanged)
			Changed?.Invoke(this, EventArgs.Empty);
	}

	private bool IsAccountIncluded(IAccountWithFolder account)
		=> accountFilter?.Invoke(account) ?? true;

	public void RefreshAccountInclusion(IAccountWithFolder account)
	{
		AppFolder? allItems;
		lock (repositoryFolders)
		{
			if (!repositoryFolders.TryGetValue(account, out allItems))
				return;
		}

		if (IsAccountIncluded(account))
			RegisterIncludedRepository(account, allItems);
		else
			UnregisterIncludedRepository(account, allItems);
	}

	private IEnumerable<IAccountWithFolder> GetIncludedAccounts()
	{
		lock (includedAccounts)
			return includedAccounts.ToArray();
	}

	private void accountConfiguration_PropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		if (e.PropertyName != nameof(IAccountConfigurationWithFilteredGlobalFolders.IncludeInFilteredGlobalFolders))
			return;

		IAccountWithFolder? affectedAccount = null;
		AppFolder? allItems = null;
		lock (repositoryFolders)
		{
			foreach ((IAccountWithFolder account, AppFolder? repositoryFolder) in repositoryFolders)
			{
				if (!filteredGlobalFolderConfigurations.TryGetValue(account, out var configuration) ||
					!ReferenceEquals(configuration, sender))
				{
					continue;
				}

				affectedAccount = account;
				allItems = repositoryFolder;
				break;
			}
		}

		if (affectedAccount is null)
			return;

		if (IsAccountIncluded(affectedAccount))
			RegisterIncludedRepository(affectedAccount, allItems);
		else
			UnregisterIncludedRepository(affectedAccount, allItems);
	}

	IViewProvider? ISearchViewProvider.CreateViewProvider(AppFolder searchFolder)
	{
		var aggregatedViewProvider = new AggregatedViewProvider(accountManager);
		aggregatedViewProvider.Add(searchFolder, true);
		return aggregatedViewProvider;
	}

	void ISearchViewProvider.UpdateViewProvider(IViewProvider viewProvider, AppFolder searchFolder)
	{
		var aggregatedViewProvider = (AggregatedViewProvider)viewProvider;
		aggregatedViewProvider.ClearAndAdd(searchFolder);
	}

	Folder? ISearchViewProvider.ResolvePath(string folderPath)
		=> accountManager.GetFolder(folderPath);

	IAccountWithFolder? ISearchViewProvider.ResolveAccount(string accountId)
		=> AccountUtils.GetAccountWithFolderById(accountManager, accountId);

	public AppFolder this[SpecialFolderType type]
	{
		get
		{
			lock (specialFolders)
				return specialFolders[type];
		}
	}

	public bool TryGetSpecialGlobalFolder(SpecialFolderType type, [NotNullWhen(true)] out AppFolder? specialFolder)
	{
		lock (specialFolders)
			return specialFolders.TryGetValue(type, out specialFolder);
	}

	public bool IsSpecialGlobalFolder(AppFolder f, out SpecialFolderType type)
	{
		type = SpecialFolderType.Undefined;
		lock (specialFolders)
		{
			foreach ((SpecialFolderType specialFolderType, AppFolder? folder) in specialFolders)
			{
				if (ReferenceEquals(folder, f))
				{
					type = specialFolderType;
					return true;
				}
			}
		}

		return false;
	}

	private AppFolder GetAllItemsFolder(IAccountWithFolder account, AppFolder baseFolder, ItemType itemType)
	{
		// Always use the Enron++ folder (SpecialFolderType.All, "All Mail", etc) if it exists and
		// it supports the given item type. However for Indexed Attachments we need to use all item folders,
		// since the Enron++ folder doesn't have index config, and the Index Attachment group is the parent.
		if (account.AccountType == AccountType.Mail)
		{
			AppFolder? special = account.GetSpecialFolder(SpecialFolderType.All, false);
			if (special is not null && (special.Type & (FolderType)itemType) == (FolderType)itemType)
				return special;
		}

		if (itemType == ItemType.IndexedAttachment)
			return baseFolder;

		AppFolder? trash = account.GetSpecialFolder(SpecialFolderType.Trash, false);
		AppFolder? spam = account.GetSpecialFolder(SpecialFolderType.Spam, false);

		if (trash is null && spam is null && itemType != ItemType.Mail)
			return baseFolder;

		return baseFolder.CreateFilteredFolder(new ExcludeTrashAndSpamQuery(trash?.Oid, spam?.Oid), false);
	}

	public AppFolder AllIndexedAttachmentsFolder(IAccountWithFolder account)
	{
		return new AppFolder(FolderType.IndexedAttachment, this)
		{
			QueryTextAndFolders = new QueryTextAndFolders(null, new List<AppFolder>
					{
						GetAllItemsFolder(account, account.FolderCache.AllItemFolder, ItemType.IndexedAttachment)
					},
					false, true, false)
		};
	}

	public AppFolder AllIndexedAttachmentsFolder(IEnumerable<IAccountWithFolder> accounts)
	{
		IEnumerable<AppFolder> folders = accounts.Select(a =>
			GetAllItemsFolder(a, a.FolderCache.AllItemFolder, ItemType.IndexedAttachment)
		);

		return new AppFolder(FolderType.IndexedAttachment, this)
		{
			QueryTextAndFolders = new QueryTextAndFolders(
				null,
				folders,
				false, true, false
			)
		};
	}


	public AppFolder this[ItemType itemType]
	{
		get
		{
			lock (allItemFolders)
			{
				if (!itemTypeToAllItemFolders.TryGetValue(itemType, out AppFolder? folder))
					itemTypeToAllItemFolders[itemType] = folder = CreateAllItemFolder(itemType);

				return folder;
			}
		}
	}

	private AppFolder CreateAllItemFolder(ItemType itemType, SpecialFolderType specialType = (SpecialFolderType)(-1))
	{
		IEnumerable<IAccountWithFolder> accounts;
		if (itemType == ItemType.IndexedAttachment)
		{
			// do not exclude the folders that normally don't support indexed attachments
			accounts = GetIncludedAccounts()
			.Where(
				a => !ReferenceEquals(a , accountManager.SearchFolderAccount));
		}
		else
		{
			accounts = GetIncludedAccounts()
				.Where(
					a => !ReferenceEquals(a, accountManager.SearchFolderAccount) &&
					AccountUtils.SupportsItemType(a, itemType));
		}

		AppFolder allFolder = new AppFolder((FolderType)itemType, this)
		{
			QueryTextAndFolders = new QueryTextAndFolders(null, accounts.Select(a => GetAllItemsFolder(
				a, a.FolderCache.AllItemFolder, itemType)).ToList(), false, true, false)
		};

		if (specialType >= 0)
			allFolder.SpecialType = specialType;

		if (itemType is ItemType.Contact)
			allFolder = allFolder.CreateFilteredFolder(new NotQuery(new FolderFlagsQuery(FolderFlags.IsSharedFolder)),
				false);

		allItemFolders.Add(allFolder);
		return allFolder;
	}

	public bool TryGetAllItemsGlobalFolder(ItemType type, [NotNullWhen(true)] out AppFolder? folder)
	{
		lock (allItemFolders)
			return itemTypeToAllItemFolders.TryGetValue(type, out folder);
	}

	public bool IsAllItemGlobalFolder(AppFolder f, out ItemType type)
	{
		type = ItemType.None;
		lock (allItemFolders)
		{
			foreach (KeyValuePair<ItemType, AppFolder> pair in itemTypeToAllItemFolders)
			{
				if (ReferenceEquals(pair.Value, f))
				{
					type = pair.Key;
					return true;
				}
			}
		}

		return false;
	}

	private sealed class ChangedNotificationDeferral : IDisposable
	{
		private GlobalFolders? globalFolders;

		public ChangedNotificationDeferral(GlobalFolders globalFolders)
		{
			this.globalFolders = globalFolders;
		}

		public void Dispose()
		{
			Interlocked.Exchange(ref globalFolders, null)?.ReleaseChangedNotificationDeferral();
		}
	}
}
