/*
 * Chat account settings: the user's presence status and status text, ignored contacts, the primary
 * and invisibility privacy list names, a creation flag, and unread counts per special chat folder
 * in an observable dictionary.
 */
using RenriVel.IM;
using System.ComponentModel;
using RenriVel.Collections;

namespace RenriVel.Accounts;

public interface IAccountConfigurationWithIM : IAccountConfiguration, INotifyPropertyChanged, Sync.IEmSyncEntity
{
	OnlineStatus UserStatus
	{
		get;
		set;
	}

	string UserStatusText
	{
		get;
		set;
	}

	IEnumerable<string> IgnoredContacts
	{
		get;
		set;
	}

	string PrimaryPrivacyListName
	{
		get;
		set;
	}

	string InvisibilityPrivacyListName
	{
		get;
		set;
	}

	bool AccountCreated
	{
		get;
		set;
	}

	ObservableDictionary<ChatSpecialFolderType, int> SpecialFolderUnreadCount { get; }
}
