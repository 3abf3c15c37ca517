/*
 * Describes a managed configuration as read-only properties: security switches, password and PIN
 * rules, regex lists that block or permit unmanaged accounts by identity and by host, preset mail
 * account configurations, nullable global account settings and an optional advanced-parameters
 * string. ManagedConfigurationExtensions reads the regex lists and the global settings to validate
 * and adjust account configurations.
 */
using System.Text.RegularExpressions;

namespace RenriVel.Accounts;

public interface IManagedConfiguration
{
	bool AllowUnmanagedAccounts { get; }
	bool DisableScreenCapture { get; }
	bool ClearClipboardOnPause { get; }
	bool DisableShareSelectedText { get; }
	bool DisableCameraAttachment { get; }
	bool AllowArtificialIntelligence { get; }
	bool UsePasswordProtection { get; }
	bool AllowPinInsteadOfPassword { get; }
	int? PasswordMinLength { get; }
	PasswordComplexity RequiredPasswordComplexity { get; }
	int? PinMinLength { get; }
	int? AppInactivityLockscreenTimeout { get; }
	/// <summary>
	/// ManagedConfigurationExtensions treats a null array here as having no rule, while a non-null
	/// whitelist needs at least one match, so an empty whitelist rejects everything.
	/// </summary>
	Regex[] UnmanagedAccountsIdentityBlacklist { get; }
	Regex[] UnmanagedAccountsIdentityWhitelist { get; }
	Regex[] UnmanagedAccountsHostBlacklist { get; }
	Regex[] UnmanagedAccountsHostWhitelist { get; }
	string PersonName { get; }
	Mail.MailAccountConfiguration[] MailAccountConfigurations { get; }
	IGlobalAccountSettings GlobalAccountSettings { get; }
	string? AdvancedParameters { get; }

	/// <summary>
	/// A setting counts only when it has a value; ApplyGlobalSettings skips nulls and copies set
	/// values into the account's TransientData.
	/// </summary>
	interface IGlobalAccountSettings
	{
		bool? DisablePushNotifications { get; }
		bool? AllowReplyOrForwardFromOtherAccounts { get; }
		bool? AllowMoveOrCopyToOtherAccounts { get; }
		bool? AllowMoveOrCopyToLocalFolders { get; }
		bool? AllowSystemContacts { get; }
		bool? AllowShareOrSaveAttachments { get; }
		bool? AllowPrint { get; }
		bool? AllowLogs { get; }
	}

	public enum PasswordComplexity
	{
		None,
		Standard
	}
}
