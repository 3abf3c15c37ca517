/*
 * Matches the "department" field, exactly when phrase is true and by containment otherwise.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;

    public class DepartmentQuery : FieldQuery<string>
    {
        public DepartmentQuery(string department, bool phrase) : base("department", department, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        { }
    }
}
