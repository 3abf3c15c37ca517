/*
 * Wraps a device's Firebase registration token as a string id whose equality, ordering and hash
 * all use ordinal comparison, so tokens differing only in case are different. JSON holds it as a
 * bare string.
 */
using System;
using System.Text.Json.Serialization;

namespace RenriVel.Push.Api.Contracts;

/// <summary>
/// The Firebase token a device registers with; compared as is.
/// </summary>
[JsonConverter(typeof(StringValueIdJsonConverter<RegistrationId>))]
public class RegistrationId : StringValueId, IEquatable<RegistrationId>, IComparable<RegistrationId> {
    public static readonly RegistrationId Empty = new RegistrationId(string.Empty);

    /// <summary>
    /// This constructor lets the JSON converter create an instance and then set Value.
    /// </summary>
    public RegistrationId() { }
    public RegistrationId(string value) : base(value) { }

    public bool Equals(RegistrationId? other) => Equals(this, other, StringComparison.Ordinal);
    public int CompareTo(RegistrationId? other) => Compare(this, other, StringComparison.Ordinal);

    public static bool operator ==(RegistrationId? left, RegistrationId? right) => Equals(left, right, StringComparison.Ordinal);
    public static bool operator !=(RegistrationId? left, RegistrationId? right) => !Equals(left, right, StringComparison.Ordinal);

    public override bool Equals(object? obj) => Equals(obj as RegistrationId);
    public override int GetHashCode() => GetHashCode(StringComparison.Ordinal);
}
