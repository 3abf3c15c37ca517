using RenriVel.Storage.Query;

namespace RenriVel.Storage.Mail.Query;

/// <summary>
/// Matches the conversations (and their messages) in which at least one message matches
/// <see cref="Condition"/>.
/// </summary>
public class ConversationExistsCondition : QueryCondition
{
    public ConversationExistsCondition(QueryCondition condition)
    {
        Condition = condition;
    }

    /// <summary>
    /// The condition a message of the conversation has to match.
    /// </summary>
    public QueryCondition Condition { get; }

}
