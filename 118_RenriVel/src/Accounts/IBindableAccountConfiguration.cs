/*
 * Lets an account configuration choose where its credentials come from and name the configuration
 * it binds to by UID. The model is serialized as the enum name string, and UseAccountDefaults is
 * zero, the default value.
 */
using System.ComponentModel;

namespace RenriVel.Accounts;

[System.Text.Json.Serialization.JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter<CredentialsModelTypes>))]
public enum CredentialsModelTypes
{
    UseAccountDefaults = 0,
    UseBindingAccount,
    Anonymous,
    /// <summary>
    /// The account signs in with an OAuth token of its own.
    /// </summary>
    OAuth
}

public interface IBindableAccountConfiguration : IAccountConfiguration, INotifyPropertyChanged, Sync.IEmSyncEntity
{
    /// <summary>
    /// Never ignored, so the model is written even when it holds the default UseAccountDefaults.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore(Condition = System.Text.Json.Serialization.JsonIgnoreCondition.Never)]
    CredentialsModelTypes AccountCredentialsModel
    {
        get;
        set;
    }

    string BindingConfigurationUID
    {
        get;
        set;
    }
}
