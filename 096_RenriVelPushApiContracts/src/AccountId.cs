/*
 * Wraps a string account identifier, used for the Email fields of the account DTOs, with equality,
 * ordering and hashing that ignore letter case, and serializes through StringValueIdJsonConverter.
 */
using System;
using System.Text.Json.Serialization;

namespace RenriVel.Push.Api.Contracts;

[JsonConverter(typeof(StringValueIdJsonConverter<AccountId>))]
public class AccountId : StringValueId, IEquatable<AccountId>, IComparable<AccountId> {
    /// <summary>
    /// Shared empty-valued instance that the DTOs use as the non-null default for Email.
    /// </summary>
    public static readonly AccountId Empty = new AccountId(string.Empty);

    public AccountId() { }
    public AccountId(string value) : base(value) { }

    public bool Equals(AccountId? other) => Equals(this, other, StringComparison.OrdinalIgnoreCase);
    public int CompareTo(AccountId other) => Compare(this, other, StringComparison.OrdinalIgnoreCase);

    public static bool operator ==(AccountId? left, AccountId? right) => Equals(left, right, StringComparison.OrdinalIgnoreCase);
    public static bool operator !=(AccountId? left, AccountId? right) => !Equals(left, right, StringComparison.OrdinalIgnoreCase);

    public override bool Equals(object? obj) => Equals(obj as AccountId);
    /// <summary>
    /// Uses the same OrdinalIgnoreCase comparison as Equals, so ids differing only in case stay
    /// consistent between Equals and hashing.
    /// </summary>
    public override int GetHashCode() => GetHashCode(StringComparison.OrdinalIgnoreCase);
}
