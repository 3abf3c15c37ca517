/*
 * Builds routing keys from Firebase tokens as the lowercase hex MD5 of their UTF-8 bytes, giving
 * an empty key for a null or empty token; FromValue wraps an existing string instead.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace RenriVel.Push.Api.Contracts;

public class KeyId : StringValueId, IEquatable<KeyId>, IComparable<KeyId> {
    private KeyId(string value) : base(value) { }

    /// <summary>
    /// MD5 gives 16 bytes, so every non-empty token maps to a 32-character lowercase hex string;
    /// ToLower is needed because Convert.ToHexString emits uppercase.
    /// </summary>
    public static KeyId FromFirebaseToken(string? firebaseToken) => string.IsNullOrEmpty(firebaseToken) ? new KeyId(string.Empty) : new KeyId(Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(firebaseToken!))).ToLower());
    public static KeyId FromFirebaseToken(RegistrationId firebaseToken) => FromFirebaseToken(firebaseToken.ToString());
    /// <summary>
    /// A null registration id gives null from the null-conditional call, which yields the empty
    /// key.
    /// </summary>
    public static KeyId FromRegistrationId(RegistrationId registrationId) => FromFirebaseToken(registrationId?.ToString());
    public static KeyId FromValue(string? value) => new KeyId(value ?? string.Empty);

    /// <summary>
    /// Comparison is case-sensitive ordinal, unlike AccountId; keys built from tokens are always
    /// lowercase, but FromValue keeps whatever case it is given.
    /// </summary>
    public bool Equals(KeyId? other)    => Equals (this, other, StringComparison.Ordinal);
    public int CompareTo(KeyId? other) => Compare(this, other, StringComparison.Ordinal);

    public static bool operator ==(KeyId? left, KeyId? right) => Equals(left, right, StringComparison.Ordinal);
    public static bool operator !=(KeyId? left, KeyId? right) => !Equals(left, right, StringComparison.Ordinal);

    public override bool Equals(object? obj) => Equals(obj as KeyId);
    public override int GetHashCode() => GetHashCode(StringComparison.Ordinal);
    public static readonly KeyId Empty = new (string.Empty);
}
