/*
 * Matches the "hobbies" field, exactly when phrase is true and by containment otherwise.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;

    public class HobbiesQuery : FieldQuery<string>
    {
        public HobbiesQuery(string hobbies, bool phrase) : base("hobbies", hobbies, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        { }
    }
}
