/*
 * Combines nine field queries built from the same text and phrase flag: first, middle and last
 * name, fileAs, displayName, nickName, prefix, title and organization. Name and Phrase keep the
 * inputs so Match can be worked out from them, as MailQuery does.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;

    public class NameQuery : BooleanQuery, IMatchQuery
    {
        private readonly string name;
        private readonly bool phrase;

        public NameQuery(string name, bool phrase) : base(false, new FirstNameQuery(name, phrase), new MiddleNameQuery(name, phrase), new LastNameQuery(name, phrase),
            new FileAsQuery(name, phrase), new DisplayNameQuery(name, phrase), new NickNameQuery(name, phrase),
            new PrefixQuery(name, phrase), new TitleQuery(name, phrase), new OrganizationQuery(name, phrase))
        {
            this.name = name;
            this.phrase = phrase;
        }

        /// <summary>
        /// Returns true for exactly the nine query types the constructor combines; if a member is
        /// added to or removed from that list, this test must change with it.
        /// </summary>
        public static bool IsEnclosedQuery(QueryCondition query)
        {
            return query is FirstNameQuery || query is MiddleNameQuery || query is LastNameQuery || query is FileAsQuery || query is DisplayNameQuery ||
                query is NickNameQuery || query is PrefixQuery || query is TitleQuery || query is OrganizationQuery;
        }

        public string Name => name;

        public bool Phrase => phrase;

        public QueryMatchType Match => QueryCondition.GetActualMatchType(Phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains, Name);
    }
}
