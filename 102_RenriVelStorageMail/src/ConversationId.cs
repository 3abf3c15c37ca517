using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Storage.Mail;

/// <summary>
/// Represents a full conversation id representing a possibly deleted or junk
/// conversation, which is useful in the UI for maintaining uniqueness by
/// default.
/// </summary>
/// <param name="id">
/// The base conversation id.
/// </param>
/// <param name="kind">
/// The kind of id this is.
/// </param>
public class ConversationId(string id, ConversationKind kind) : IEquatable<ConversationId>
{
    /// <summary>
    /// The base conversation id.
    /// </summary>
    public string Id { get; } = id;
    /// <summary>
    /// The kind of id this is.
    /// </summary>
    public ConversationKind Kind { get; set; } = kind;

    /// <summary>
    /// Create a new instance from a string representing a full id.
    /// </summary>
    /// <param name="fullId">
    /// The full id of the conversation which may prefix the id with 'j+'
    /// or 't+' for a junk or deleted conversation, otherwise it is
    /// treated as a conversation with no special kind.
    /// </param>
    public static ConversationId FromString(string fullId)
    {
        // The match uses the current culture because no StringComparison is given; the prefix is
        // "j+" for Spam and "t+" for Deleted, and any other text keeps the whole string with
        // Undefined.
        if (fullId.StartsWith("j+"))
        {
            string id = fullId.Substring(2);
            return new ConversationId(id, ConversationKind.Spam);
        }

        if (fullId.StartsWith("t+"))
        {
            string id = fullId.Substring(2);
            return new ConversationId(id, ConversationKind.Deleted);
        }

        return new ConversationId(fullId, ConversationKind.Undefined);
    }

    /// <summary>
    /// Gets the full conversation id, which can be parsed back with
    /// <see cref="FromString(string)"/>.
    /// </summary>
    public override string ToString()
    {
        // Spam and Deleted get the same prefixes FromString removes, so a round trip gives back an
        // equal id.
        if (Kind == ConversationKind.Spam)
            return "j+" + (Id ?? string.Empty);
        if (Kind == ConversationKind.Deleted)
            return "t+" + (Id ?? string.Empty);

        return Id ?? string.Empty;
    }
    public override bool Equals(object? obj) => Equals(obj as ConversationId);
    public bool Equals(ConversationId? other)
    {
        // Id is compared as a case-sensitive ordinal string, so ids that differ only in case are
        // different.
        return other != null &&
               Id == other.Id &&
               Kind == other.Kind;
    }
    public override int GetHashCode() => HashCode.Combine(Id, Kind);
    /// <summary>
    /// Kind can be set, so an id's hash changes if Kind changes while the id is used as a hash key.
    /// </summary>
    public static bool operator ==(ConversationId? left, ConversationId? right)
    {
        if (ReferenceEquals(left, right)) return true;
        if (left is null) return false;

        return left.Equals(right);
    }
    public static bool operator !=(ConversationId? left, ConversationId? right)
    {
        return !(left == right);
    }
}

/// <summary>
/// Similar to a string or ConversationId, this type can be implicitly converted
/// to or from either and allows the same flexible syntax in methods.
/// </summary>
internal readonly struct ConversationIdLike
{
    /// <summary>
    /// Create a new instance from an implicit string conversion, this is the
    /// same as parsing the conversation id.
    /// </summary>
    /// <param name="id"></param>
    public ConversationIdLike(string? id)
    {
        Id = id;
    }

    /// <summary>
    /// The full conversation id or null.
    /// </summary>
    public string? Id { get; }

    /// <summary>
    /// Perform an implicit string conversion, this is the same as parsing the
    /// conversation id.
    /// </summary>
    public static implicit operator ConversationIdLike(string id)
    {
        return new ConversationIdLike(id);
    }
    public static implicit operator string?(ConversationIdLike like)
    {
        return like.Id;
    }
    public static implicit operator ConversationIdLike(ConversationId? id)
    {
        return new ConversationIdLike(id?.ToString());
    }
    public static implicit operator ConversationId?(ConversationIdLike id)
    {
        // A null Id becomes a null ConversationId rather than an Undefined id with an empty
        // string.
        if (id.Id != null) return ConversationId.FromString(id.Id);

        return null;
    }
    public override string? ToString() => Id;
}

internal readonly struct BaseConversationIdLike
{
    public BaseConversationIdLike(string baseId)
    {
        Id = baseId;
    }

    public string? Id { get; }

    public static implicit operator BaseConversationIdLike(string baseId)
    {
        return new BaseConversationIdLike(baseId);
    }
    public static implicit operator string?(BaseConversationIdLike like)
    {
        return like.Id;
    }
    public static implicit operator BaseConversationIdLike(ConversationId id)
    {
        // Only the base id is kept; the Kind prefix is dropped, so junk and deleted forms of the
        // same id give the same value.
        return new BaseConversationIdLike(id.Id);
    }
    public override string? ToString() => Id;
}
