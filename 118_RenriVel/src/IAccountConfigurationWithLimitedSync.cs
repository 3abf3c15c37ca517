/*
 * Limited-sync settings: an on/off switch and the time window that is synchronized.
 */
using System.ComponentModel;

namespace RenriVel;

public interface IAccountConfigurationWithLimitedSync : RenriVel.Accounts.IAccountConfiguration, INotifyPropertyChanged, RenriVel.Sync.IEmSyncEntity
{
    bool LimitedSyncEnabled
    {
        get;
        set;
    }

    TimeSpan LimitedSyncWindow
    {
        get;
        set;
    }
}
