/*
 * Configures an IceWarp public-folder IMAP account with localized special folders off; the
 * constructor taking a binding account also clears the avatar and sets its type to -1.
 */
using RenriVel.Imap.Base;
using Namespace = RenriVel.Imap.Base.Namespace;

namespace RenriVel.Protocols.Imap;

/// <summary>
/// Represents IceWarp public folder account configuration.
/// </summary>
public class IceWarpPublicFolderImapAccountConfiguration : PublicFolderImapAccountConfiguration
{
	public IceWarpPublicFolderImapAccountConfiguration()
	{
		CreateLocalizedSpecialFolders = false;
	}

	public IceWarpPublicFolderImapAccountConfiguration(string accountName, ImapAccountConfiguration bindingConfig, Namespace @namespace)
		: base(accountName, bindingConfig, @namespace)
	{
		// The avatar should always be undefined.
		Avatar = null;
		AvatarType = -1;

		CreateLocalizedSpecialFolders = false;
	}

	/// <summary>
	/// Yields this subtype rather than the base public-folder configuration.
	/// </summary>
	protected override ImapAccountConfiguration CreateInstance()
	{
		return new IceWarpPublicFolderImapAccountConfiguration();
	}
}
