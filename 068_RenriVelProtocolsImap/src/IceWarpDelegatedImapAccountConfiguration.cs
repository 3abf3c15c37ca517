/*
 * Configures an IceWarp delegated IMAP account with localized special folders off; the constructor
 * that takes a binding account also clears the avatar.
 */
using RenriVel.Imap.Base;

namespace RenriVel.Protocols.Imap;

/// <summary>
/// Represents IceWarp delegated account configuration.
/// </summary>
public class IceWarpDelegatedImapAccountConfiguration : DelegatedImapAccountConfiguration
{
	public IceWarpDelegatedImapAccountConfiguration()
	{
		CreateLocalizedSpecialFolders = false;
	}

	public IceWarpDelegatedImapAccountConfiguration(string accountName, ImapAccountConfiguration bindingConfig, Namespace @namespace)
		: base(accountName, bindingConfig, @namespace)
	{
		// The avatar should always be undefined.
		Avatar = null;
		AvatarType = -1;

		CreateLocalizedSpecialFolders = false;
	}

	/// <summary>
	/// Returns this subtype so instances made through the override keep the IceWarp delegated
	/// behaviour.
	/// </summary>
	protected override ImapAccountConfiguration CreateInstance()
	{
		return new IceWarpDelegatedImapAccountConfiguration();
	}
}
