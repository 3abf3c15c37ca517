using System;
using System.Security.Cryptography;
using System.Text;

namespace RenriVel.Push.Api.Contracts;

/// <summary>
/// The session a registration's requests stick to, derived from its Firebase token so that the
/// token itself is not sent in the query.
/// </summary>
public class SessionId : StringValueId, IEquatable<SessionId>, IComparable<SessionId> {
    private SessionId(string value) : base(value) { }

    public static SessionId FromRegistrationId(RegistrationId? registrationId) {
        var token = registrationId?.ToString();
        return string.IsNullOrEmpty(token) ? new SessionId(string.Empty) : new SessionId(Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(token!))).ToLower());
    }

    public bool Equals(SessionId? other)    => Equals (this, other, StringComparison.Ordinal);
    public int CompareTo(SessionId? other) => Compare(this, other, StringComparison.Ordinal);

    public static bool operator ==(SessionId? left, SessionId? right) => Equals(left, right, StringComparison.Ordinal);
    public static bool operator !=(SessionId? left, SessionId? right) => !Equals(left, right, StringComparison.Ordinal);

    public override bool Equals(object? obj) => Equals(obj as SessionId);
    public override int GetHashCode() => GetHashCode(StringComparison.Ordinal);
    public static readonly SessionId Empty = new (string.Empty);
}
