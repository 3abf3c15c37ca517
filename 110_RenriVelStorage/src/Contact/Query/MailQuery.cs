/*
 * Combines an "email" query and a "displayName" query built from the same text and phrase flag,
 * and keeps both inputs for matching and equality.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;
    using System;

    public class MailQuery : BooleanQuery, IMatchQuery
    {
        public string Name { get; }
        public bool Phrase { get; }

        public MailQuery(string name, bool phrase) : base(false, new MailAddressQuery(name, phrase), new MailNameQuery(name, phrase))
        {
            Name = name;
            Phrase = phrase;
        }

        /// <summary>
        /// Passes the phrase-chosen type together with Name to QueryCondition.GetActualMatchType,
        /// so the result can differ from the requested type.
        /// </summary>
        public QueryMatchType Match => QueryCondition.GetActualMatchType(Phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains, Name);
        public bool IsWildcardText => Match == QueryMatchType.MatchExact || Match == QueryMatchType.MatchContains;

        public override int GetHashCode()
        {
            return HashCode.Combine(Name, Phrase);
        }

        /// <summary>
        /// Equality and GetHashCode both use only Name and Phrase, so two MailQuery objects built
        /// from the same arguments compare equal.
        /// </summary>
        public override bool Equals(object? obj)
        {
            return obj is MailQuery other && Name.Equals(other.Name) && Phrase.Equals(other.Phrase);
        }
    }
}
