/*
 * Immutable positional record bundling an instance name, a RegistrationId token and two boolean
 * flags.
 */
using RenriVel.Push.Api.Contracts;

namespace RenriVel.Push.Api.Client;

public record CodeRequestOptions (
    string InstanceName,
    RegistrationId FirebaseToken,
    bool IgnorePersistence,
    bool SuppressErrorLog);
