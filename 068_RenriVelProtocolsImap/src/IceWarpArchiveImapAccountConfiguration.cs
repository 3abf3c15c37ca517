/*
 * Configures a read-only IceWarp archive subaccount tied to a binding IMAP account, with an Inbox
 * path defaulting to "Inbox" and localized special folders turned off in both constructors.
 */
using System.Text.Json.Serialization;
using RenriVel.Imap.Base;
using RenriVel.Protocols.Imap.Resources;
using Namespace = RenriVel.Imap.Base.Namespace;

namespace RenriVel.Protocols.Imap;

/// <summary>
/// Represents IceWarp archive account configuration.
/// </summary>
public class IceWarpArchiveImapAccountConfiguration : ImapSubaccountConfiguration
{
	[JsonIgnore]
	public override bool ReadOnly => true;

	/// <summary>
	/// Gets or sets the remote account Inbox folder path.
	/// </summary>
	public string InboxPath
	{
		get => inboxPath;
		set
		{
			// Null resets the path to "Inbox" instead of storing null, and an unchanged value
			// raises no change notification.
			if (value == null)
			{
				value = "Inbox";
			}

			if (inboxPath == value)
			{
				return;
			}

			inboxPath = value;
			OnPropertyChanged(nameof(InboxPath));
		}
	}

	private string inboxPath = "Inbox";

	public IceWarpArchiveImapAccountConfiguration()
	{
		CreateLocalizedSpecialFolders = false;
	}

	public IceWarpArchiveImapAccountConfiguration(ImapAccountConfiguration bindingConfig, Namespace @namespace) : base(Resources.Imap.IwRemoteArchiveAccountName, bindingConfig, @namespace)
	{
		CreateLocalizedSpecialFolders = false;
	}

	protected override ImapAccountConfiguration CreateInstance()
	{
		return new IceWarpArchiveImapAccountConfiguration();
	}

	protected override void ConfigureClonedConfiguration(ImapAccountConfiguration configuration)
	{
		// After the base copy, the clone's custom notification actions and classification
		// blacklist are cleared so they are not carried into it.
		base.ConfigureClonedConfiguration(configuration);
		configuration.CustomNotificationActions = null;
		configuration.NotificationsClassificationBlacklist = null;
	}
}
