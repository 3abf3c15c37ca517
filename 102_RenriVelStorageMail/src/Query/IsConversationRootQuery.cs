/*
 * Condition for conversation-root messages built from the inReplyTo and references fields. For
 * each field, an is-null test and an equals-empty-string test are placed in a BooleanQuery created
 * with false. The two resulting nodes are placed in a root BooleanQuery created with true.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Mail.Query
{
    public class IsConversationRootQuery : BooleanQuery
    {
        /// <summary>
        /// The root passes true while the two nested null-or-empty nodes pass false as their first
        /// argument, so swapping these flags changes how the field tests combine.
        /// </summary>
        private IsConversationRootQuery() : base(
            true,
            new InReplyToIsNullOrEmpty(),
            new ReferencesIsNullOrEmptyQuery())
        {
        }

        /// <summary>
        /// Shared instance built once. The private constructor means callers reuse this one object
        /// rather than creating new query trees.
        /// </summary>
        public static IsConversationRootQuery Instance { get; } = new IsConversationRootQuery();

        private class InReplyToIsNullQuery : IsNullQuery
        {
            public InReplyToIsNullQuery() : base("inReplyTo")
            {
            }
        }

        private class InReplyToIsEmpty : StringFieldQuery
        {
            public InReplyToIsEmpty() : base("inReplyTo", string.Empty)
            {
            }
        }

        private class InReplyToIsNullOrEmpty : BooleanQuery
        {
            public InReplyToIsNullOrEmpty() : base(
                false,
                new InReplyToIsNullQuery(),
                new InReplyToIsEmpty())
            {
            }
        }

        private class ReferencesIsNullQuery : IsNullQuery
        {
            public ReferencesIsNullQuery() : base("references")
            {
            }
        }

        private class ReferencesIsEmptyQuery : StringFieldQuery
        {
            public ReferencesIsEmptyQuery() : base("references", string.Empty)
            {
            }
        }

        private class ReferencesIsNullOrEmptyQuery : BooleanQuery
        {
            public ReferencesIsNullOrEmptyQuery() : base(
                false,
                new ReferencesIsNullQuery(),
                new ReferencesIsEmptyQuery())
            {
            }
        }
    }
}
