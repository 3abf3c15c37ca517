/*
 * Web proxy setting as a string, plus optional CA certificate bytes to trust, which may be null.
 */
using System.ComponentModel;

namespace RenriVel.Accounts;

public interface IAccountConfigurationWithWebProxy : IAccountConfiguration, INotifyPropertyChanged, Sync.IEmSyncEntity
{
    string WebProxy
    {
        get;
        set;
    }

    byte[]? TrustedCACertificate
    {
        get;
        set;
    }
}
