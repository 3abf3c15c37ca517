/*
 * A settable advanced-parameters string, alongside a read-only list of arguments.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace RenriVel;

public interface IAccountConfigurationWithAdvancedParameters : RenriVel.Accounts.IAccountConfiguration, INotifyPropertyChanged, RenriVel.Sync.IEmSyncEntity
{
    string AdvancedParameters
    {
        get;
        set;
    }

    IReadOnlyList<string> AdvancedParametersArgs
    {
        get;
    }
}
