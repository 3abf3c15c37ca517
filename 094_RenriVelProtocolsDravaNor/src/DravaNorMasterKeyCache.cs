/*
 * Holds at most one derived master key, tied to the password and user name it came from, so
 * repeated operations with the same credentials skip key derivation. All access goes through one
 * lock. The key is handed out only to a callback running inside that lock, so the key cannot be
 * replaced or disposed while the callback runs. The password is kept in a Secret rather than as a
 * plain string field.
 */
using System;
using System.Buffers;
using System.Threading;
using RenriVel.Sync.Crypto;

namespace RenriVel.Protocols.DravaNor;

internal sealed class DravaNorMasterKeyCache : IDisposable
{
    private readonly Lock cacheLock = new();
    private Entry? entry;

    public T Use<T>(string password, string userName, Func<MasterKey, T> operation)
    {
        using var _ = cacheLock.EnterScope();

        // The new key is derived before the old entry is disposed, so a derivation that throws
        // leaves the previous entry in place.
        if (entry == null || !entry.Matches(password, userName))
        {
            var masterKey = new Cryptography().GetMasterKey(password.AsSpan(), userName);
            entry?.Dispose();
            entry = new Entry(password, userName, masterKey);
        }

        // Callers must not keep the key beyond the callback: a later credential change or Clear
        // disposes it.
        return operation(entry.MasterKey);
    }

    public void Clear()
    {
        using var _ = cacheLock.EnterScope();
        entry?.Dispose();
        entry = null;
    }

    public void Dispose()
    {
        Clear();
    }

    private sealed class Entry : IDisposable
    {
        private readonly Secret<char> password;
        private readonly string userName;

        public Entry(string password, string userName, MasterKey masterKey)
        {
            this.password = new Secret<char>(password.AsSpan());
            this.userName = userName;
            MasterKey = masterKey;
        }

        public MasterKey MasterKey { get; }

        public bool Matches(string password, string userName)
        {
            if (!string.Equals(this.userName, userName, StringComparison.Ordinal))
                return false;
            var length = this.password.GetLength();
            // A length mismatch returns early. Equal-length passwords are compared in fixed time
            // over their UTF-16 bytes.
            if (length != password.Length)
                return false;
            // Pinned so the GC cannot move the buffer and leave copies of the revealed password
            // behind. The finally block zeroes it.
            var revealed = GC.AllocateUninitializedArray<char>(length, pinned: true);
            try
            {
                this.password.RevealInto(revealed);
                return System.Security.Cryptography.CryptographicOperations.FixedTimeEquals(
                    System.Runtime.InteropServices.MemoryMarshal.AsBytes(revealed.AsSpan()),
                    System.Runtime.InteropServices.MemoryMarshal.AsBytes(password.AsSpan()));
            }
            finally
            {
                System.Security.Cryptography.CryptographicOperations.ZeroMemory(
                    System.Runtime.InteropServices.MemoryMarshal.AsBytes(revealed.AsSpan()));
            }
        }

        public void Dispose()
        {
            password.Dispose();
            MasterKey.Dispose();
        }
    }
}
