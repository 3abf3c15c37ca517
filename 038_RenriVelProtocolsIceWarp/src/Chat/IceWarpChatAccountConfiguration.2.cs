/*
 * Configures an IceWarp Chat account whose AccountType always reports IceWarpChat, while reading
 * ProtocolName or Server, or calling CreateAccount, throws NotSupportedException.
 */
using RenriVel.Accounts;
using RenriVel.Storage.Data;
using System;
using System.Runtime.CompilerServices;

namespace RenriVel.Protocols.IceWarp.Chat;

/// <summary>
/// Represents an IceWarp Chat account configuration.
/// </summary>
public class IceWarpChatAccountConfiguration : AccountConfiguration
{
    /// <inheritdoc/>
    public override AccountType AccountType => AccountType.IceWarpChat;

    /// <inheritdoc/>
    public override string ProtocolName => throw new NotSupportedException("Linked away");

    /// <summary>
    /// Every read throws, so callers get no server value from this configuration.
    /// </summary>
    public string Server =>
        throw new NotSupportedException("Linked away");

    /// <inheritdoc/>
    public override IAccount CreateAccount(
        DataStore incomingConfigurationDataStore,
        DataStore outgoingConfigurationDataStore,
        IBindingAccount? bindingAccount,
        IInteractionController? controller)
    {
        // No data store, binding account or controller is read before throwing, so no IAccount is
        // ever returned.
        throw new NotSupportedException("Linked away");
    }
}
