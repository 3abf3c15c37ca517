/*
 * Account configuration whose server is addressed by a settable URI.
 */
using System.ComponentModel;

namespace RenriVel.Accounts;

public interface IAccountConfigurationWithUri : IAccountConfiguration, INotifyPropertyChanged, Sync.IEmSyncEntity
{
    Uri Uri
    {
        get;
        set;
    }
}
