/*
 * Configuration of an account that other configurations bind to, exposed as a bindable list.
 */
using RenriVel.Collections;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace RenriVel.Accounts;

public interface IBindingAccountConfiguration : IAccountConfiguration, INotifyPropertyChanged, Sync.IEmSyncEntity
{
    IBindableList<IAccountConfiguration> AccountConfigurations
    {
        get;
    }
}
