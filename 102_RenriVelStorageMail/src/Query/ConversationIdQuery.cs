using RenriVel.Storage.Query;

namespace RenriVel.Storage.Mail.Query;

/// <summary>
/// Represents a condition where a query's conversation id matches one of the
/// specified values.
/// </summary>
public class ConversationIdQuery : ListQuery<string>
{
    /// <summary>
    /// Creates a new instance that matches all records with the specified
    /// conversation id.
    /// </summary>
    /// <param name="conversationId">
    /// A <see cref="ConversationId"/> instance.
    /// </param>
    public ConversationIdQuery(ConversationId? conversationId) :
        base("conversationId",
            (IReadOnlyCollection<string>)(conversationId != null ? new[] { conversationId.ToString() } : Array.Empty<string>()))
    { }
    /// <summary>
    /// Creates a new instance that matches all records with the specified
    /// conversation id.
    /// </summary>
    /// <param name="conversationIds">
    /// Any number of <see cref="ConversationId"/> values.
    /// </param>
    public ConversationIdQuery(IReadOnlyCollection<ConversationId> conversationIds) :
        base("conversationId",
            (IReadOnlyCollection<string>)conversationIds.Select(i => i.ToString()).ToArray())
    { }
}
