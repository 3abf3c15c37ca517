using System.Collections.Generic;
using System.Linq;
using RenriVel.Accounts.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Task;

namespace RenriVel.Accounts;

/// <summary>
/// Defines extension methods used to handle common operations with account configuration instances used as managed
/// configurations for other accounts.
/// </summary>
public static class BaseManagedConfigurationExtensions {
	/// <summary>
	/// Gets the managed configuration.
	/// </summary>
	/// <typeparam name="TAccountConfiguration">The type of the account configuration.</typeparam>
	/// <param name="accountConfiguration">The account configuration.</param>
	/// <returns>The managed configuration.</returns>
	public static TAccountConfiguration? GetManagedConfiguration<TAccountConfiguration>(this TAccountConfiguration accountConfiguration) where TAccountConfiguration : class, IAccountConfiguration {
		// The as cast yields null when the stored value is missing or is not a
		// TAccountConfiguration. A value of the wrong type therefore reads the same as having no
		// managed configuration.
		return accountConfiguration.TransientData.GetValueOrDefault("ManagedConfiguration") as TAccountConfiguration;
	}

	/// <summary>
	/// Gets whether the account has a managed configuration.
	/// </summary>
	/// <param name="accountConfiguration">The account configuration.</param>
	/// <returns><see langword="true"/> if the account has a managed configuration; <see langword="false"/> otherwise.</returns>
	public static bool HasManagedConfiguration(this IAccountConfiguration accountConfiguration) {
		// Every configuration is an IAccountConfiguration, so any non-null stored configuration
		// counts here, whatever its concrete type.
		return accountConfiguration.GetManagedConfiguration<IAccountConfiguration>() != null;
	}

	/// <summary>
	/// Gets whether the account is managed.
	/// </summary>
	/// <param name="accountConfiguration">The account configuration.</param>
	/// <returns><see langword="true"/> if the account is managed; <see langword="false"/> otherwise.</returns>
	public static bool IsManaged(this IAccountConfiguration accountConfiguration) {
		// An account is managed if Managed is true or if it has a managed configuration
		return accountConfiguration.TransientData.GetValueOrDefault("Managed") is bool managed && managed ||
			accountConfiguration.HasManagedConfiguration();
	}

	/// <summary>
	/// Gets whether the account configuration is read-only.
	/// </summary>
	/// <param name="accountConfiguration">The account configuration.</param>
	/// <returns><see langword="true"/> if the account configuration is read-only.</returns>
	public static bool IsManagedReadOnly(this IAccountConfiguration accountConfiguration) {
		// An account is managed read-only if ManagedReadOnly is true or if it has a managed configuration
		return accountConfiguration.TransientData.GetValueOrDefault("ManagedReadOnly") is bool managedReadOnly && managedReadOnly ||
			accountConfiguration.HasManagedConfiguration();
	}

	/// <summary>
	/// Sets the managed configuration.
	/// </summary>
	/// <param name="accountConfiguration">The account configuration.</param>
	/// <param name="managedConfiguration">The managed configuration.</param>
	public static void SetManagedConfiguration(this IAccountConfiguration accountConfiguration, IAccountConfiguration managedConfiguration) {
		// Attaching a managed configuration always makes the account both managed and read-only.
		// IsManaged and IsManagedReadOnly would report true anyway through
		// HasManagedConfiguration, but writing the flags keeps code that reads TransientData
		// directly consistent.
		accountConfiguration.TransientData["Managed"] = true;
		accountConfiguration.TransientData["ManagedReadOnly"] = true;
		// This replaces any earlier managed configuration. There is no method here that removes
		// it, so once set it keeps blocking account removal and most edits.
		accountConfiguration.TransientData["ManagedConfiguration"] = managedConfiguration;
	}

	/// <summary>
	/// Marks the account and all its subconfigurations as managed.
	/// </summary>
	/// <param name="bindingAccountConfiguration">The binding account configuration.</param>
	/// <param name="readOnly">A value indicating whether the configuration is read-only.</param>
	public static void MarkAsManaged(this IBindingAccountConfiguration bindingAccountConfiguration, bool readOnly = false) {
		// The flags are only ever set to true here. Calling again with readOnly false leaves an
		// existing ManagedReadOnly of true in place.
		bindingAccountConfiguration.TransientData["Managed"] = true;

		// The read-only flag is optional: a managed account can still be editable unless the
		// caller asks otherwise.
		if (readOnly) {
			bindingAccountConfiguration.TransientData["ManagedReadOnly"] = true;
		}

		// also mark all child configurations as managed
		foreach (var configuration in bindingAccountConfiguration.AccountConfigurations) {
			// Each direct child is flagged even if it is not a binding configuration, so leaf
			// configurations are covered too.
			configuration.TransientData["Managed"] = true;

			if (readOnly) {
				configuration.TransientData["ManagedReadOnly"] = true;
			}

			// Nested binding configurations recurse with the same readOnly value, so the whole
			// tree is marked. The tree must not contain cycles, or this recursion never ends.
			// Nested children get their flags twice, once here and once in their own call, which
			// is harmless because the values are the same.
			if (configuration is IBindingAccountConfiguration childBindingConfiguration) {
				childBindingConfiguration.MarkAsManaged(readOnly);
			}
		}
	}

	/// <summary>
	/// Gets the item type for the specified item.
	/// </summary>
	/// <typeparam name="TItem">The type of the item.</typeparam>
	/// <returns>The item type.</returns>
	static ItemType GetItemType<TItem>() where TItem : IItemWithFolder {
		// determine if item is a mail item or an entirely different item
		var itemType = typeof(TItem);

		// check if item is a conversation too since that is a valid type for mail items
		if (itemType == typeof(MailItem) || itemType == typeof(ConversationItem)) {
			// Conversations map to Mail, so the mail rules apply to a conversation as a whole.
			return ItemType.Mail;
		} else if (itemType == typeof(ContactItem)) {
			return ItemType.Contact;
		} else if (itemType == typeof(EventItem)) {
			return ItemType.Event;
		} else if (itemType == typeof(TaskItem)) {
			return ItemType.Task;
		} else if (itemType == typeof(NoteItem)) {
			return ItemType.Note;
		}

		// unknown item type, return None and fallback to server
		return ItemType.None;
	}

	/// <summary>
	/// Gets whether the specified item type is valid.
	/// </summary>
	/// <param name="itemType">The item type.</param>
	/// <returns>Whether the specified item type is valid.</returns>
	static bool IsValidItemType(ItemType itemType) {
		// ensure item type is valid
		switch (itemType) {
			case ItemType.Mail:
			case ItemType.Contact:
			case ItemType.Event:
			case ItemType.Task:
			case ItemType.Note:
				return true;

			default:
				return false;
		}
	}

	/// <summary>
	/// Gets whether the specified folder type is valid.
	/// </summary>
	/// <param name="folderType">The folder type.</param>
	/// <returns>Whether the specified folder type is valid.</returns>
	static bool IsValidFolderType(FolderType folderType) {
		// ensure folder type is valid
		switch (folderType) {
			case FolderType.Mail:
			case FolderType.Contact:
			case FolderType.Event:
			case FolderType.Task:
			case FolderType.Note:
				return true;

			default:
				return false;
		}
	}

	/// <summary>
	/// Gets whether the account allows moving or copying to other accounts.
	/// </summary>
	/// <param name="configuration">The account configuration.</param>
	/// <returns>Whether the account allows moving or copying to other accounts.</returns>
	static bool IsMoveOrCopyToOtherAccountsAllowed(this IAccountConfiguration configuration) {
		// The value from the managed configuration wins over the account's own value. A missing
		// key or a non-bool value means denied, so a managed account must opt in explicitly.
		var allowMoveOrCopy = configuration.GetAccountOrGlobalTransientValue("AllowMoveOrCopyToOtherAccounts");
		return allowMoveOrCopy is bool managed && managed;
	}

	/// <summary>
	/// Gets whether moving or copying items to other accounts is allowed by using the specified account configuration and item
	/// type.
	/// </summary>
	/// <typeparam name="TItem">The type of item to check.</typeparam>
	/// <param name="configuration">The account configuration.</param>
	/// <returns><see langword="true"/> if items accordingly copied; <see langword="false"/> otherwise.</returns>
	public static bool IsMoveOrCopyToOtherAccountsAllowed<TItem>(this IAccountConfiguration configuration) where TItem : IItemWithFolder {
		// check if account is managed first
		if (!configuration.IsManaged()) {
			// An unmanaged account is always allowed, and no keys are read at all.
			return true;
		}

		// check if item type is valid and the configuration allows moving or copying to other accounts
		return GetItemType<TItem>() != ItemType.None && configuration.IsMoveOrCopyToOtherAccountsAllowed();
	}

	/// <summary>
	/// Gets whether the account allows moving or copying to other accounts.
	/// </summary>
	/// <param name="configuration">The account configuration.</param>
	/// <param name="itemType">The type of item.</param>
	/// <returns>Whether the account allows moving or copying to other accounts.</returns>
	static bool IsMoveOrCopyToOtherAccountsAllowed(this IAccountConfiguration configuration, ItemType itemType) {
		// check if account is managed first
		if (!configuration.IsManaged()) {
			return true;
		}

		// ensure item type is valid
		if (!IsValidItemType(itemType)) {
			// An item type outside the five known kinds, for example None, is denied for managed
			// accounts, even when the setting allows moving.
			return false;
		}

		// check if the configuration allows moving or copying to other accounts
		return configuration.IsMoveOrCopyToOtherAccountsAllowed();
	}

	/// <summary>
	/// Gets whether the account allows moving or copying to other accounts.
	/// </summary>
	/// <param name="configuration">The account configuration.</param>
	/// <param name="folderType">The type of folder.</param>
	/// <returns>Whether the account allows moving or copying to other accounts.</returns>
	static bool IsMoveOrCopyToOtherAccountsAllowed(this IAccountConfiguration configuration, FolderType folderType) {
		// check if account is managed first
		if (!configuration.IsManaged()) {
			return true;
		}

		// ensure folder type is valid
		if (!IsValidFolderType(folderType)) {
			// The same holds for folder types outside the five known kinds.
			return false;
		}

		// check if the configuration allows moving or copying to other accounts
		return configuration.IsMoveOrCopyToOtherAccountsAllowed();
	}

	/// <summary>
	/// Gets whether moving or copying items to other accounts is allowed by using the specified account and item
	/// type.
	/// </summary>
	/// <typeparam name="TItem">The type of item to check.</typeparam>
	/// <param name="account">The account.</param>
	/// <returns><see langword="true"/> if items accordingly copied; <see langword="false"/> otherwise.</returns>
	public static bool IsMoveOrCopyToOtherAccountsAllowed<TItem>(this IAccount account) where TItem : IItemWithFolder {
		// must use parent account
		var parentAccount = account.GetRootAccount();

		// When no root account can be found, the answer is denied. This is stricter than an
		// unmanaged account, which is allowed.
		if (parentAccount == null) {
			return false;
		}

		// check if account is managed first
		if (!parentAccount.Configuration.IsManaged()) {
			return true;
		}

		// The root account's configuration decides, so child accounts inherit the policy of the
		// account they belong to.
		return parentAccount.Configuration.IsMoveOrCopyToOtherAccountsAllowed<TItem>();
	}

	/// <summary>
	/// Gets whether the account allows moving or copying to other accounts.
	/// </summary>
	/// <param name="account">The account.</param>
	/// <param name="itemType">The type of item.</param>
	/// <returns>Whether the account allows moving or copying to other accounts.</returns>
	public static bool IsMoveOrCopyToOtherAccountsAllowed(this IAccount account, ItemType itemType) {
		// must use parent account
		var parentAccount = account.GetRootAccount();

		if (parentAccount == null) {
			return false;
		}

		// check if account is managed first
		if (!parentAccount.Configuration.IsManaged()) {
			return true;
		}

		return parentAccount.Configuration.IsMoveOrCopyToOtherAccountsAllowed(itemType);
	}

	/// <summary>
	/// Gets whether the account allows moving or copying to other accounts.
	/// </summary>
	/// <param name="account">The account.</param>
	/// <param name="folderType">The type of folder.</param>
	/// <returns>Whether the account allows moving or copying to other accounts.</returns>
	public static bool IsMoveOrCopyToOtherAccountsAllowed(this IAccount account, FolderType folderType) {
		// must use parent account
		var parentAccount = account.GetRootAccount();

		if (parentAccount == null) {
			return false;
		}

		// check if account is managed first
		if (!parentAccount.Configuration.IsManaged()) {
			return true;
		}

		return parentAccount.Configuration.IsMoveOrCopyToOtherAccountsAllowed(folderType);
	}

	/// <summary>
	/// Gets whether moving or copying items to other accounts is allowed by using the specified account and item
	/// type.
	/// </summary>
	/// <typeparam name="TItem">The type of item to check.</typeparam>
	/// <param name="account">The account.</param>
	/// <returns><see langword="true"/> if items accordingly copied; <see langword="false"/> otherwise.</returns>
	public static bool IsMoveOrCopyToOtherAccountsAllowed<TItem>(this MailAccount account) where TItem : IItemWithFolder {
		// check if account is managed first
		if (!account.Configuration.IsManaged()) {
			// The MailAccount overloads use the account's own configuration, not a root account,
			// so they can answer differently from the IAccount overloads for the same account.
			return true;
		}

		return account.Configuration.IsMoveOrCopyToOtherAccountsAllowed<TItem>();
	}

	/// <summary>
	/// Gets whether the account allows moving or copying to other accounts.
	/// </summary>
	/// <param name="account">The account.</param>
	/// <param name="itemType">The type of item.</param>
	/// <returns>Whether the account allows moving or copying to other accounts.</returns>
	public static bool IsMoveOrCopyToOtherAccountsAllowed(this MailAccount account, ItemType itemType) {
		// check if account is managed first
		if (!account.Configuration.IsManaged()) {
			return true;
		}

		return account.Configuration.IsMoveOrCopyToOtherAccountsAllowed(itemType);
	}

	/// <summary>
	/// Gets whether the account allows moving or copying to other accounts.
	/// </summary>
	/// <param name="account">The account.</param>
	/// <param name="folderType">The type of folder.</param>
	/// <returns>Whether the account allows moving or copying to other accounts.</returns>
	public static bool IsMoveOrCopyToOtherAccountsAllowed(this MailAccount account, FolderType folderType) {
		// check if account is managed first
		if (!account.Configuration.IsManaged()) {
			return true;
		}

		return account.Configuration.IsMoveOrCopyToOtherAccountsAllowed(folderType);
	}

	/// <summary>
	/// Gets whether the account allows moving or copying to local folders.
	/// </summary>
	/// <param name="configuration">The account configuration.</param>
	/// <returns>Whether the account allows moving or copying to local folders.</returns>
	static bool IsMoveOrCopyToLocalFoldersAllowed(this IAccountConfiguration configuration) {
		// This uses the same managed-first lookup as for other accounts. Missing or non-bool means
		// denied.
		var allowMoveOrCopy = configuration.GetAccountOrGlobalTransientValue("AllowMoveOrCopyToLocalFolders");
		return allowMoveOrCopy is bool managed && managed;
	}

	/// <summary>
	/// Gets whether moving or copying items to local folders is allowed by using the specified account configuration and item
	/// type.
	/// </summary>
	/// <typeparam name="TItem">The type of item to check.</typeparam>
	/// <param name="configuration">The account configuration.</param>
	/// <returns><see langword="true"/> if items accordingly copied; <see langword="false"/> otherwise.</returns>
	public static bool IsMoveOrCopyToLocalFoldersAllowed<TItem>(this IAccountConfiguration configuration) where TItem : IItemWithFolder {
		// check if account is managed first
		if (!configuration.IsManaged()) {
			return true;
		}

		// check if item type is valid and the configuration allows moving or copying to local folders
		return GetItemType<TItem>() != ItemType.None && configuration.IsMoveOrCopyToLocalFoldersAllowed();
	}

	/// <summary>
	/// Gets whether the account allows moving or copying to local folders.
	/// </summary>
	/// <param name="configuration">The account configuration.</param>
	/// <param name="itemType">The type of item.</param>
	/// <returns>Whether the account allows moving or copying to local folders.</returns>
	public static bool IsMoveOrCopyToLocalFoldersAllowed(this IAccountConfiguration configuration, ItemType itemType) {
		// check if account is managed first
		if (!configuration.IsManaged()) {
			return true;
		}

		// ensure item type is valid
		if (!IsValidItemType(itemType)) {
			// An unknown item type is denied, which also covers export, because export defers to
			// this check.
			return false;
		}

		// check if the configuration allows moving or copying to local folders
		return configuration.IsMoveOrCopyToLocalFoldersAllowed();
	}

	/// <summary>
	/// Gets whether the account allows moving or copying to local folders.
	/// </summary>
	/// <param name="configuration">The account configuration.</param>
	/// <param name="folderType">The type of folder.</param>
	/// <returns>Whether the account allows moving or copying to local folders.</returns>
	public static bool IsMoveOrCopyToLocalFoldersAllowed(this IAccountConfiguration configuration, FolderType folderType) {
		// check if account is managed first
		if (!configuration.IsManaged()) {
			return true;
		}

		// ensure folder type is valid
		if (!IsValidFolderType(folderType)) {
			return false;
		}

		// check if the configuration allows moving or copying to local folders
		return configuration.IsMoveOrCopyToLocalFoldersAllowed();
	}

	/// <summary>
	/// Gets whether moving or copying items to local folders is allowed by using the specified account and item
	/// type.
	/// </summary>
	/// <typeparam name="TItem">The type of item to check.</typeparam>
	/// <param name="account">The account.</param>
	/// <returns><see langword="true"/> if items accordingly copied; <see langword="false"/> otherwise.</returns>
	public static bool IsMoveOrCopyToLocalFoldersAllowed<TItem>(this IAccount account) where TItem : IItemWithFolder {
		// must use parent account
		var parentAccount = account.GetRootAccount();

		if (parentAccount == null) {
			return false;
		}

		// check if account is managed first
		if (!parentAccount.Configuration.IsManaged()) {
			return true;
		}

		return parentAccount.Configuration.IsMoveOrCopyToLocalFoldersAllowed<TItem>();
	}

	/// <summary>
	/// Gets whether the account allows moving or copying to local folders.
	/// </summary>
	/// <param name="account">The account.</param>
	/// <param name="itemType">The type of item.</param>
	/// <returns>Whether the account allows moving or copying to local folders.</returns>
	public static bool IsMoveOrCopyToLocalFoldersAllowed(this IAccount account, ItemType itemType) {
		// must use parent account
		var parentAccount = account.GetRootAccount();

		if (parentAccount == null) {
			return false;
		}

		// check if account is managed first
		if (!parentAccount.Configuration.IsManaged()) {
			return true;
		}

		return parentAccount.Configuration.IsMoveOrCopyToLocalFoldersAllowed(itemType);
	}

	/// <summary>
	/// Gets whether the account allows moving or copying to local folders.
	/// </summary>
	/// <param name="account">The account.</param>
	/// <param name="folderType">The type of folder.</param>
	/// <returns>Whether the account allows moving or copying to local folders.</returns>
	public static bool IsMoveOrCopyToLocalFoldersAllowed(this IAccount account, FolderType folderType) {
		// must use parent account
		var parentAccount = account.GetRootAccount();

		if (parentAccount == null) {
			return false;
		}

		// check if account is managed first
		if (!parentAccount.Configuration.IsManaged()) {
			return true;
		}

		return parentAccount.Configuration.IsMoveOrCopyToLocalFoldersAllowed(folderType);
	}

	/// <summary>
	/// Gets whether moving or copying items to local folders is allowed by using the specified account and item
	/// type.
	/// </summary>
	/// <typeparam name="TItem">The type of item to check.</typeparam>
	/// <param name="account">The account.</param>
	/// <returns><see langword="true"/> if items accordingly copied; <see langword="false"/> otherwise.</returns>
	public static bool IsMoveOrCopyToLocalFoldersAllowed<TItem>(this MailAccount account) where TItem : IItemWithFolder {
		// check if account is managed first
		if (!account.Configuration.IsManaged()) {
			return true;
		}

		return account.Configuration.IsMoveOrCopyToLocalFoldersAllowed<TItem>();
	}

	/// <summary>
	/// Gets whether the account allows moving or copying to local folders.
	/// </summary>
	/// <param name="account">The account.</param>
	/// <param name="itemType">The type of item.</param>
	/// <returns>Whether the account allows moving or copying to local folders.</returns>
	public static bool IsMoveOrCopyToLocalFoldersAllowed(this MailAccount account, ItemType itemType) {
		// check if account is managed first
		if (!account.Configuration.IsManaged())  {
			return true;
		}

		return account.Configuration.IsMoveOrCopyToLocalFoldersAllowed(itemType);
	}

	/// <summary>
	/// Gets whether the account allows moving or copying to local folders.
	/// </summary>
	/// <param name="account">The account.</param>
	/// <param name="folderType">The type of folder.</param>
	/// <returns>Whether the account allows moving or copying to local folders.</returns>
	public static bool IsMoveOrCopyToLocalFoldersAllowed(this MailAccount account, FolderType folderType) {
		// check if account is managed first
		if (!account.Configuration.IsManaged()) {
			return true;
		}

		return account.Configuration.IsMoveOrCopyToLocalFoldersAllowed(folderType);
	}

	/// <summary>
	/// Gets whether moving or copying items to local folders is allowed by using the specified account configuration and item
	/// type.
	/// </summary>
	/// <param name="configuration">The account configuration.</param>
	/// <param name="itemType">The type of item.</param>
	/// <returns><see langword="true"/> if items accordingly copied; <see langword="false"/> otherwise.</returns>
	public static bool IsItemsExportAllowed(this IAccountConfiguration configuration, ItemType itemType) {
		// items export is same as moving or copying items to local folders
		return configuration.IsMoveOrCopyToLocalFoldersAllowed(itemType);
	}

	/// <summary>
	/// Gets whether system contacts are allowed.
	/// </summary>
	/// <param name="configuration">The account configuration.</param>
	/// <returns><see langword="true"/> if system contacts are allowed; <see langword="false"/> otherwise.</returns>
	public static bool IsSystemContactsAllowed(this IAccountConfiguration configuration) {
		// check if account is managed first
		if (configuration.IsManaged()) {
			// System contacts are denied for a managed account unless the key is true, either in
			// the managed configuration or on the account.
			var allowSystemContacts = configuration.GetAccountOrGlobalTransientValue("AllowSystemContacts");
			return allowSystemContacts is bool managed && managed;
		}

		return true;
	}

	/// <summary>
	/// Gets whether printing is allowed.
	/// </summary>
	/// <param name="configuration">The account configuration.</param>
	/// <param name="itemType">The type of item.</param>
	/// <returns><see langword="true"/> if printing is allowed; <see langword="false"/> otherwise.</returns>
	public static bool IsPrintAllowed(this IAccountConfiguration configuration, ItemType itemType) {
		// check if account is managed first
		if (configuration.IsManaged()) {
			// For a managed account, the setting applies the same way whatever the itemType.
			var allowPrint = configuration.GetAccountOrGlobalTransientValue("AllowPrint");
			return allowPrint is bool managed && managed;
		}

		return true;
	}

	/// <summary>
	/// Gets whether logging is allowed.
	/// </summary>
	/// <param name="configuration">The account configuration.</param>
	/// <returns><see langword="true"/> if logging is allowed; <see langword="false"/> otherwise.</returns>
	public static bool IsLogAllowed(this IAccountConfiguration configuration) {
		// check if account is managed first
		if (configuration.IsManaged()) {
			// For a managed account, logging needs AllowLogs to be true. When there is a managed
			// configuration, its value wins.
			var allowLogs = configuration.GetAccountOrGlobalTransientValue("AllowLogs");
			return allowLogs is bool managed && managed;
		}

		return true;
	}

	/// <summary>
	/// Gets whether logging is allowed for the managed configuration.
	/// </summary>
	/// <param name="configuration">The account configuration.</param>
	/// <returns><see langword="true"/> if logging is allowed; <see langword="false"/> otherwise.</returns>
	public static bool IsManagedConfigurationWithLogAllowed(this IAccountConfiguration configuration) {
		// This reads only the configuration's own TransientData. It does not ask whether the
		// account is managed and does not look at a managed configuration, so a missing key means
		// false.
		var allowLogs = configuration.TransientData.GetValueOrDefault("AllowLogs");
		return allowLogs is bool managed && managed;
	}

	/// <summary>
	/// Gets whether exporting items is allowed by using the specified account and item type.
	/// </summary>
	/// <param name="account">The account.</param>
	/// <param name="itemType">The type of item.</param>
	/// <returns><see langword="true"/> if items accordingly printed; <see langword="false"/> otherwise.</returns>
	public static bool IsItemsExportAllowed(this IAccount account, ItemType itemType) {
		// check if account is managed first
		if (!account.Configuration.IsManaged()) {
			return true;
		}

		// Item export follows the local-folders setting, so allowing one allows the other.
		return account.Configuration.IsItemsExportAllowed(itemType);
	}

	/// <summary>
	/// Gets whether attachments export is allowed.
	/// </summary>
	/// <param name="account">The account.</param>
	/// <returns><see langword="true"/> if attachments export is allowed; <see langword="false"/> otherwise.</returns>
	public static bool IsAttachmentsExportAllowed(this MailAccount account) {
		// check if account is managed first
		if (!account.Configuration.IsManaged()) {
			return true;
		}

		// Sharing and saving attachments share one setting. For a managed account, a missing value
		// denies both.
		var allowShareOrSave = account.Configuration.GetAccountOrGlobalTransientValue("AllowShareOrSaveAttachments");
		return allowShareOrSave is bool managed && managed;
	}

	/// <summary>
	/// Gets whether printing is allowed by using the specified account and item type.
	/// </summary>
	/// <param name="account">The account.</param>
	/// <param name="itemType">The type of item.</param>
	/// <returns><see langword="true"/> if items accordingly printed; <see langword="false"/> otherwise.</returns>
	public static bool IsPrintAllowed(this IAccount account, ItemType itemType) {
		// check if account is managed first
		if (!account.Configuration.IsManaged()) {
			return true;
		}

		return account.Configuration.IsPrintAllowed(itemType);
	}

	/// <summary>
	/// Gets whether replying or forwarding from other accounts is allowed.
	/// </summary>
	/// <param name="account">The account.</param>
	/// <returns><see langword="true"/> if replying or forwarding from other accounts is allowed; <see langword="false"/> otherwise.</returns>
	public static bool IsReplyOrForwardFromOtherAccountsAllowed(this IAccount account) {
		// check if account is managed first
		if (!account.Configuration.IsManaged()) {
			return true;
		}

		// For a managed account, a missing key denies replying or forwarding from another account.
		var allowReply = account.Configuration.GetAccountOrGlobalTransientValue("AllowReplyOrForwardFromOtherAccounts");
		return allowReply is bool managed && managed;
	}

	/// <summary>
	/// Gets whether an account can be exported.
	/// </summary>
	/// <param name="configuration">The account configuration.</param>
	/// <returns><see langword="true"/> if the account can be exported; <see langword="false"/> otherwise.</returns>
	public static bool CanBeExported(this IAccountConfiguration configuration) {
		// only allow export if account is not managed
		return !configuration.IsManaged();
	}

	/// <summary>
	/// Gets whether an account can be removed.
	/// </summary>
	/// <param name="configuration">The account configuration.</param>
	/// <returns><see langword="true"/> if the account can be removed; <see langword="false"/> otherwise.</returns>
	public static bool CanRemoveAccount(this IAccountConfiguration configuration) {
		// Only an attached managed configuration blocks removal. An account flagged Managed
		// without one can still be removed.
		return !configuration.HasManagedConfiguration();
	}

	/// <summary>
	/// Specifies whether the account ether does not have a managed configuration, or the managed configuration has one or more aliases specified.
	/// </summary>
	/// <param name="configuration">The account configuration.</param>
	/// <returns><see langword="true"/> if the account can Edit or Show Aliases; <see langword="false"/> otherwise.</returns>
	public static bool CanEditOrShowAliases(this MailAccountConfiguration configuration) {
		// Without a managed configuration, aliases are always available. With one, they are shown
		// only when at least one alias exists, and Aliases must not be null.
		return !configuration.HasManagedConfiguration() ||
			configuration.Aliases.Length > 0;
	}

	/// <summary>
	/// Specifies whether the aliases can be edited.
	/// </summary>
	/// <param name="configuration">The account configuration.</param>
	/// <returns><see langword="true"/> if the aliases can be edited; <see langword="false"/> otherwise.</returns>
	public static bool CanEditAliases(this MailAccountConfiguration configuration) {
		// This is false whenever a managed configuration is attached, because IsManagedReadOnly
		// treats that as read-only.
		return !configuration.IsManagedReadOnly();
	}

	/// <summary>
	/// Specifies whether the account name can be edited.
	/// </summary>
	/// <param name="configuration">The account configuration.</param>
	/// <returns><see langword="true"/> if the account name can be edited; <see langword="false"/> otherwise.</returns>
	public static bool CanEditAccountName(this IAccountConfiguration configuration) {
		// With no managed configuration the value is null, and null counts as blank, so the name
		// is editable. A blank or whitespace name in the managed configuration also leaves it
		// editable. For example, a managed name of "Work" locks the field, while a managed name of
		// " " does not.
		return string.IsNullOrWhiteSpace(configuration.GetManagedConfiguration<IAccountConfiguration>()?.AccountName);
	}

	/// <summary>
	/// Specifies whether the name of the account configuration can be edited this is dependent on if the configuration is managed.
	/// </summary>
	/// <param name="configuration">The account configuration.</param>
	/// <returns><see langword="true"/> if the username in the configuration can be edited; <see langword="false"/> otherwise.</returns>
	public static bool CanEditName(this MailAccountConfiguration configuration) {
		// The same null-means-editable rule applies here: only a non-blank value in the managed
		// configuration locks the field.
		return string.IsNullOrWhiteSpace(configuration.GetManagedConfiguration<MailAccountConfiguration>()?.EmailAddress.Name);
	}

	/// <summary>
	/// Specifies whether the email of the account configuration can be edited this is dependent on if the configuration is managed.
	/// </summary>
	/// <param name="configuration">The account configuration.</param>
	/// <returns><see langword="true"/> if the email in the configuration can be edited; <see langword="false"/> otherwise.</returns>
	public static bool CanEditEmail(this MailAccountConfiguration configuration) {
		// The value is null when there is no managed configuration, which makes the field
		// editable.
		return string.IsNullOrWhiteSpace(configuration.GetManagedConfiguration<MailAccountConfiguration>()?.EmailAddress.Name);
	}

	/// <summary>
	/// Specifies whether the username of the account configuration can be edited this is dependent on if the configuration is managed.
	/// </summary>
	/// <param name="configuration">The account configuration.</param>
	/// <returns><see langword="true"/> if the username in the configuration can be edited; <see langword="false"/> otherwise.</returns>
	public static bool CanEditUsername(this MailAccountConfiguration configuration) {
		// The checks below run in order, and any one of them locks the user name. Only a managed
		// configuration that sets none of them, and that has at least one subconfiguration, leaves
		// the user name editable.
		var managedConfiguration = configuration.GetManagedConfiguration<MailAccountConfiguration>();
		if (managedConfiguration == null) {
			return true;
		}

		// A missing or non-bool UsernameSet value does not lock the user name.
		if (managedConfiguration.TransientData.GetValueOrDefault("UsernameSet") is bool usernameSet && usernameSet) {
			return false;
		}

		// When UseAutoDiscover is true, the managed configuration supplies the user name, so it
		// cannot be edited.
		if (managedConfiguration.TransientData.GetValueOrDefault("UseAutoDiscover") is bool useAutoDiscover && useAutoDiscover) {
			return false;
		}

		// A managed configuration with no subconfigurations also locks the user name.
		if (!managedConfiguration.AccountConfigurations.Any()) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Specifies whether a copy of the item will be saved in the user's sent items folder.
	/// </summary>
	/// <param name="configuration">The account configuration.</param>
	/// <returns><see langword="true"/> if SaveCopyToSentFolder can be edited; <see langword="false"/> otherwise.</returns>
	public static bool CanEditSaveCopyToSentFolder(this MailAccountConfiguration configuration) {
		// When there is no managed configuration this is null, so the setting stays editable. Only
		// a true value locks it.
		var saveToSentSet = configuration.GetManagedConfiguration<MailAccountConfiguration>()?.TransientData.GetValueOrDefault("SaveToSentSet");
		return !(saveToSentSet is bool managed && managed);
	}

	/// <summary>
	/// Gets the account or global transient value.
	/// </summary>
	/// <param name="configuration">The account configuration.</param>
	/// <param name="key">The key.</param>
	/// <returns>The account or global transient value.</returns>
	static object? GetAccountOrGlobalTransientValue(this IAccountConfiguration configuration, string key) {
		// first try to get the value from the managed configuration
		var value = configuration?.GetManagedConfiguration<IAccountConfiguration>()?.TransientData.GetValueOrDefault(key);

		// if not found, fall back to the account configuration itself
		return value ?? configuration?.TransientData.GetValueOrDefault(key);
	}

	/// <summary>
	/// Gets whether push notifications are disabled for the account.
	/// </summary>
	/// <param name="configuration">The account configuration.</param>
	/// <returns><see langword="true"/> if the push notifications are disabled otherwise, <see langword="false"/>.</returns>
	public static bool ArePushNotificationsDisabled(this MailAccountConfiguration configuration)
	{
		// A null configuration counts as not disabled. Otherwise the managed configuration's value
		// wins over the account's own value, and any non-bool value counts as not disabled.
		var disablePushNotifications = configuration is not null ? configuration.GetAccountOrGlobalTransientValue("DisablePushNotifications") : null;
		return disablePushNotifications is bool managed && managed;
	}
}
