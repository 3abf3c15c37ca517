using RenriVel.Accounts;
using RenriVel.Storage.Data;

namespace RenriVel.Json;

/// <summary>
/// A stored account configuration whose type this build does not know (e.g. one written by a newer
/// version). It keeps its type name so it is written back unchanged, offers nothing, and its
/// account is the dummy account.
/// </summary>
public sealed class UnknownAccountConfiguration : AccountConfiguration, IUnknownJsonDeserializedType
{
    public string OriginalTypeName { get; set; } = string.Empty;

    public override AccountType AccountType => 0;

    public override string ProtocolName => OriginalTypeName;

    public override IAccount CreateAccount(DataStore localDataStore, DataStore? roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
        => DummyAccount.Value;
}
