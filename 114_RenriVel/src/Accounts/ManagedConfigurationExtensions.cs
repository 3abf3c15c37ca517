/*
 * Extension methods that connect a managed configuration to account configurations. They find an
 * existing managed mail configuration that matches a new one, read TransientData flags that record
 * which settings are set, check hosts and identities against the regex blacklists and whitelists,
 * and copy global account settings into TransientData. Host and identity checks and ApplyAllowLogs
 * recurse through the subconfigurations of binding accounts. BaseAccountUtils supplies the
 * username match used as the last matching step, plus a rule for HTML support.
 */
using RenriVel.Accounts.Mail;
using RenriVel.Protocols.AirSync;
using RenriVel.Utils;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Accounts;

public static class ManagedConfigurationExtensions
{
	/// <summary>
	/// Tries three lookups among managed mail configurations, each only when the previous one found
	/// nothing: the same ConfigurationUID, then overlapping addresses, then a username match, which
	/// runs only when the new configuration has a non-blank username.
	/// </summary>
	public static bool HasExistingManagedConfigurationSimilarTo(this AccountManager accountManager, MailAccountConfiguration mac,
		[NotNullWhen(true)] out MailAccountConfiguration? existingConfiguration)
	{
		// Managed config with the same unique configuration ID
		existingConfiguration = accountManager.AccountConfigurations
			.OfType<MailAccountConfiguration>()
			.Where(c => c.IsManaged())
			.FirstOrDefault(c => c.ConfigurationUID == mac.ConfigurationUID);
		// Managed config with the same email address or aliases
		existingConfiguration ??= accountManager.AccountConfigurations
			.OfType<MailAccountConfiguration>()
			.Where(c => c.IsManaged())
			.FirstOrDefault(c =>
			{
				// The inner expression is true only when every address differs, and the outer ==
				// false turns that into a match on any overlap. For example, if the existing
				// address is a@x and the new configuration has a@x as an alias, the third test is
				// false, so the configuration matches.
				return ( // Different email addresses
					c.EmailAddress.EqualAddress(mac.EmailAddress) == false
					&&
					c.Aliases.Any(a => a.EqualAddress(mac.EmailAddress)) == false
					&&
					mac.Aliases.Any(a => a.EqualAddress(c.EmailAddress)) == false
					&&
					!mac.Aliases.IntersectBy(c.Aliases.Select(a => a.Address), a => a.Address, StringComparer.InvariantCultureIgnoreCase).Any()
				) == false;
			});
		// Managed config with the same credentials username
		if (existingConfiguration == null && string.IsNullOrWhiteSpace(mac.Credentials.Username) == false)
			existingConfiguration = accountManager.AccountConfigurations
				.OfType<MailAccountConfiguration>()
				.Where(c => c.IsManaged())
				.FirstOrDefault(c => BaseAccountUtils.MDMMatchAccountsByProtocolsOrCredentialsUsername(mac, c));
		// The out value is non-null exactly when this returns true, as NotNullWhen(true) promises.
		return existingConfiguration != null;
	}

	/// <summary>
	/// Returns true unless the managed configuration holds AdvancedParametersSet as boolean true; a
	/// missing managed configuration, a missing key or false all give true.
	/// </summary>
	public static bool UserCanSeeAdvancedParameters(this MailAccountConfiguration configuration) => configuration.GetManagedConfiguration<MailAccountConfiguration>()?.TransientData.GetValueOrDefault("AdvancedParametersSet") is not true;

	/// <summary>
	/// Same rule for the CalDAV UseClientSchedulingSet flag on the managed configuration.
	/// </summary>
	public static bool CanEditUseClientForScheduling(this Protocols.CalDav.CalDavAccountConfiguration configuration) => configuration.GetManagedConfiguration<Protocols.CalDav.CalDavAccountConfiguration>()?.TransientData.GetValueOrDefault("UseClientSchedulingSet") is not true;

	/// <summary>
	/// These flag readers check the configuration itself rather than its managed configuration; a
	/// null configuration, a missing key or a non-bool value give false.
	/// </summary>
	public static bool IsShowLocalTagsOnlySet(this Protocols.Imap.ImapAccountConfiguration configuration) => configuration?.TransientData.GetValueOrDefault("ShowLocalTagsOnlySet") is bool isSet && isSet;
	public static bool IsSyncMessagesRawSet(this Protocols.Imap.ImapAccountConfiguration configuration) => configuration?.TransientData.GetValueOrDefault("SyncMessagesRawSet") is bool isSet && isSet;

	public static bool IsDeleteMessageInDaysSet(this Protocols.Pop3.Pop3AccountConfiguration configuration) => configuration?.TransientData.GetValueOrDefault("DeleteMessageInDaysSet") is bool isSet && isSet;
	public static bool IsLeaveMessagesOnServerSet(this Protocols.Pop3.Pop3AccountConfiguration configuration) => configuration?.TransientData.GetValueOrDefault("LeaveMessagesOnServerSet") is bool isSet && isSet;
	public static bool IsRemoveWhenDeletedSet(this Protocols.Pop3.Pop3AccountConfiguration configuration) => configuration?.TransientData.GetValueOrDefault("RemoveWhenDeletedSet") is bool isSet && isSet;

	/// <summary>
	/// Overload that drops the offending host.
	/// </summary>
	public static bool ValidateHosts(this IManagedConfiguration managedConfiguration, IAccountConfiguration account) => managedConfiguration.ValidateHosts(account, out _);

	/// <summary>
	/// Picks the host by the account's type, then rejects it if any blacklist regex matches it or
	/// if a non-null whitelist has no match. For a failure, badHost holds the host that was tested.
	/// </summary>
	public static bool ValidateHosts(this IManagedConfiguration managedConfiguration, IAccountConfiguration account, [NotNullWhen(false)] out string? badHost)
	{
		if (account is IAccountConfigurationWithHost accountWithHost)
		{
			badHost = accountWithHost.Host;
			if (Uri.TryCreate(accountWithHost.Host, UriKind.Absolute, out var hostUrl) is false
				&& Uri.TryCreate($"dummy://{accountWithHost.Host}", UriKind.Absolute, out hostUrl) is false)
				return false;

			if (managedConfiguration.UnmanagedAccountsHostBlacklist?.Any(h => h.IsMatch(hostUrl.Host)) is true)
				return false;
			// A null whitelist makes ?.Any yield null, which is not false, so nothing is rejected;
			// an empty whitelist yields false and rejects every host.
			if (managedConfiguration.UnmanagedAccountsHostWhitelist?.Any(r => r.IsMatch(hostUrl.Host)) is false)
				return false;
		}
		else if (account is IAccountConfigurationWithUri accoutnWithUri)
		{
			// URI accounts already carry a parsed Uri, so its Host is used directly.
			badHost = accoutnWithUri.Uri.Host;
			if (managedConfiguration.UnmanagedAccountsHostBlacklist?.Any(h => h.IsMatch(accoutnWithUri.Uri.Host)) is true)
				return false;
			if (managedConfiguration.UnmanagedAccountsHostWhitelist?.Any(r => r.IsMatch(accoutnWithUri.Uri.Host)) is false)
				return false;
		}
		else if (account is AirSyncAccountConfiguration airSyncAccount)
		{
			// The AirSync server string is matched as it is, without URI parsing.
			badHost = airSyncAccount.Server;
			if (managedConfiguration.UnmanagedAccountsHostBlacklist?.Any(h => h.IsMatch(airSyncAccount.Server)) is true)
				return false;
			if (managedConfiguration.UnmanagedAccountsHostWhitelist?.Any(r => r.IsMatch(airSyncAccount.Server)) is false)
				return false;
		}

		// Binding accounts also check every subconfiguration recursively, and the first failure
		// passes its badHost back up. A binding account that also matched a branch above is
		// checked both ways.
		if (account is IBindingAccountConfiguration bindingAccount)
			foreach (var configuration in bindingAccount.AccountConfigurations)
				if (!managedConfiguration.ValidateHosts(configuration, out badHost))
					return false;

		// Reached only when every applicable check passed.
		badHost = null;
		return true;
	}

	/// <summary>
	/// The username is checked only when it is non-blank; mail accounts also check their email
	/// address, and binding accounts check each subconfiguration recursively.
	/// </summary>
	public static bool ValidateIdentities(this IManagedConfiguration managedConfiguration, IAccountConfiguration account)
	{
		if (string.IsNullOrWhiteSpace(account.Credentials.Username) is false
			&& !managedConfiguration.ValidateIdentity(account.Credentials.Username))
			return false;

		if (account is Mail.MailAccountConfiguration mac
			&& !managedConfiguration.ValidateIdentity(mac.EmailAddress.Address))
			return false;

		if (account is IBindingAccountConfiguration bindingAccount
			&& bindingAccount.AccountConfigurations.Any(a => !managedConfiguration.ValidateIdentities(a)))
			return false;

		return true;
	}

	/// <summary>
	/// The identity is trimmed so surrounding whitespace does not affect matching. The blacklist is
	/// checked first, so an identity matching both lists is rejected.
	/// </summary>
	public static bool ValidateIdentity(this IManagedConfiguration managedConfiguration, string identity)
	{
		if (managedConfiguration.UnmanagedAccountsIdentityBlacklist?.Any(h => h.IsMatch(identity.AsSpan().Trim())) is true)
			return false;
		if (managedConfiguration.UnmanagedAccountsIdentityWhitelist?.Any(r => r.IsMatch(identity.AsSpan().Trim())) is false)
			return false;
		return true;
	}

	/// <summary>
	/// Applies the same blacklist and whitelist rule to a raw host string, without URI parsing.
	/// </summary>
	public static bool ValidateHost(this IManagedConfiguration managedConfiguration, string host)
	{
		if (managedConfiguration.UnmanagedAccountsHostBlacklist?.Any(h => h.IsMatch(host.AsSpan().Trim())) is true)
			return false;
		if (managedConfiguration.UnmanagedAccountsHostWhitelist?.Any(r => r.IsMatch(host.AsSpan().Trim())) is false)
			return false;
		return true;
	}

	/// <summary>
	/// Only mail configurations receive global settings. A null setting leaves the matching
	/// TransientData entry untouched, so any earlier value stays.
	/// </summary>
	public static void ApplyGlobalSettings(this IManagedConfiguration managedConfiguration, IAccountConfiguration account)
	{
		if (account is IBindingAccountConfiguration bindingAccount)
			bindingAccount.MarkAsManaged(false);

		if (account is Mail.MailAccountConfiguration mac)
		{
			// The flag is always recorded on the account itself, but only a true value reaches
			// BindingAccountConfiguration subconfigurations and lowers their Push setting.
			if (managedConfiguration.GlobalAccountSettings.DisablePushNotifications is bool disablePushNotifications)
			{
				mac.TransientData["DisablePushNotifications"] = disablePushNotifications;
				if (disablePushNotifications)
				{
					// Only the Push setting is lowered to Background; any other notification choice
					// the user made is left as is.
					if (mac.NewMailNotification == NewMailNotification.Push)
						mac.NewMailNotification = NewMailNotification.Background;
					foreach (var configuration in mac.AccountConfigurations.OfType<BindingAccountConfiguration>())
					{
						configuration.TransientData["DisablePushNotifications"] = disablePushNotifications;
						if (configuration.NewMailNotification == NewMailNotification.Push)
							configuration.NewMailNotification = NewMailNotification.Background;
					}
				}
			}
			if (managedConfiguration.GlobalAccountSettings.AllowReplyOrForwardFromOtherAccounts is bool allowReplyOrForwardFromOtherAccounts)
				mac.TransientData["AllowReplyOrForwardFromOtherAccounts"] = allowReplyOrForwardFromOtherAccounts;
			if (managedConfiguration.GlobalAccountSettings.AllowMoveOrCopyToOtherAccounts is bool allowMoveOrCopyToOtherAccounts)
				mac.TransientData["AllowMoveOrCopyToOtherAccounts"] = allowMoveOrCopyToOtherAccounts;
			if (managedConfiguration.GlobalAccountSettings.AllowMoveOrCopyToLocalFolders is bool allowMoveOrCopyToLocalFolders)
				mac.TransientData["AllowMoveOrCopyToLocalFolders"] = allowMoveOrCopyToLocalFolders;
			if (managedConfiguration.GlobalAccountSettings.AllowSystemContacts is bool allowSystemContacts)
				mac.TransientData["AllowSystemContacts"] = allowSystemContacts;
			if (managedConfiguration.GlobalAccountSettings.AllowShareOrSaveAttachments is bool allowShareOrSaveAttachments)
				mac.TransientData["AllowShareOrSaveAttachments"] = allowShareOrSaveAttachments;
			if (managedConfiguration.GlobalAccountSettings.AllowPrint is bool allowPrint)
				mac.TransientData["AllowPrint"] = allowPrint;
			// AllowLogs goes through ApplyAllowLogs so that it reaches subconfigurations and
			// respects a value already held by a managed configuration.
			if (managedConfiguration.GlobalAccountSettings.AllowLogs is bool allowLogs)
				mac.ApplyAllowLogs(allowLogs);
		}
	}

	/// <summary>
	/// Writes the flag only when the account has no managed configuration, or its managed
	/// configuration has no AllowLogs entry. Disabling also turns EnableLog off, while enabling
	/// leaves EnableLog as it is. Recursion into binding subconfigurations happens even when this
	/// account was skipped.
	/// </summary>
	public static void ApplyAllowLogs(this IAccountConfiguration account, bool allowLogs)
	{
		if (account.GetManagedConfiguration<IAccountConfiguration>() is not { } mc || mc.TransientData.ContainsKey("AllowLogs") == false)
		{
			account.TransientData["AllowLogs"] = allowLogs;
			if (!allowLogs)
				account.EnableLog = false;
		}
		if (account is IBindingAccountConfiguration bindingAccount)
			foreach (var configuration in bindingAccount.AccountConfigurations)
				configuration.ApplyAllowLogs(allowLogs);
	}
}

/// <summary>
/// Matching rules shared by the managed (MDM) configuration code.
/// </summary>
public static class BaseAccountUtils
{
    /// <summary>
    /// A managed configuration matches an existing one when both sign in with the same username,
    /// either on the binding configurations themselves or on a subaccount of the same protocol;
    /// usernames are compared without case and empty ones never match.
    /// </summary>
    public static bool MDMMatchAccountsByProtocolsOrCredentialsUsername(MailAccountConfiguration managed, MailAccountConfiguration existing)
    {
        // First compares the usernames on the two configurations themselves.
        if (SameUsername(managed.Credentials?.Username, existing.Credentials?.Username))
            return true;

        // Otherwise looks for any pair of subaccounts with the same ProtocolName, compared
        // ordinally and so case-sensitively, whose usernames also match.
        return managed.AccountConfigurations.Any(m => existing.AccountConfigurations.Any(e =>
            string.Equals(m.ProtocolName, e.ProtocolName, StringComparison.Ordinal) && SameUsername(m.Credentials?.Username, e.Credentials?.Username)));
    }

    /// <summary>
    /// Whether the account keeps descriptions of the item type as HTML: a Google calendar account
    /// can be set to keep event descriptions as plain text; every other account (or none) keeps HTML.
    /// </summary>
    public static bool AccountSupportsHtml(IAccount? account, AccountManager accountManager, RenriVel.Storage.Application.ItemType itemType)
        => !(itemType == RenriVel.Storage.Application.ItemType.Event
             && account?.Configuration is RenriVel.Protocols.Gdata.GdataCalendarAccountConfiguration { DisableHTMLSupportForEvents: true });

    /// <summary>
    /// A blank first name never matches, and a null second name fails Equals. For example, User and
    /// user match, but two empty strings do not.
    /// </summary>
    private static bool SameUsername(string? a, string? b)
        => !string.IsNullOrWhiteSpace(a) && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
}
