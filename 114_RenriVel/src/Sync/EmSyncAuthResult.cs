/*
 * Holds a sync authentication outcome: a code that decides success, optional error detail or
 * exception, and protected keys set at initialization.
 */
using System;
using RenriVel.Sync.Crypto;

namespace RenriVel.Sync;

public sealed record EmSyncAuthResult(EmSyncAuthResultCode Code, string ErrorDetail = default, Exception Exception = default)
{
    public bool Succeeded => Code == EmSyncAuthResultCode.Success;

    public ProtectedSymmetricKeyWithHashDto ProtectedSymmetricKey { get; init; }

    public ProtectedAsymmetricKeyDto ProtectedAsymmetricKey { get; init; }
}
