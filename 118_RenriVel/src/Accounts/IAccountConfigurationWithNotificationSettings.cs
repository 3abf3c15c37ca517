/*
 * Configuration that holds an account's notification settings as one replaceable collection.
 */
using System.ComponentModel;

namespace RenriVel.Accounts;

public interface IAccountConfigurationWithNotificationSettings : IAccountConfiguration, INotifyPropertyChanged, Sync.IEmSyncEntity
{
    NotificationSettingCollection NotificationSettings { get; set; }
}
