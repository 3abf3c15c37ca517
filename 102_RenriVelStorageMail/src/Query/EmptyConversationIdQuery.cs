using RenriVel.Storage.Query;

namespace RenriVel.Storage.Mail.Query;

/// <summary>
/// Represents a condition where a query's conversation id is empty.
/// </summary>
public class EmptyConversationIdQuery : IsNullQuery
{
    /// <summary>
    /// Create a new instance.
    /// </summary>
    public EmptyConversationIdQuery() : base("conversationId")
    {
    }
}
