/*
 * Account avatar: nullable image bytes and a nullable integer type, both settable.
 */
using System.ComponentModel;

namespace RenriVel;

public interface IAccountConfigurationWithAvatar : RenriVel.Accounts.IAccountConfiguration, INotifyPropertyChanged, RenriVel.Sync.IEmSyncEntity
{
    int? AvatarType
    {
        get;
        set;
    }

    byte[]? Avatar
    {
        get;
        set;
    }
}
