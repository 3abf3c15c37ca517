/*
 * Matches the "title" field, exactly when phrase is true, otherwise by containment.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;

    public class TitleQuery : FieldQuery<string>
    {
        public TitleQuery(string title, bool phrase) : base("title", title, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        { }
    }
}
