/*
 * Matches the "fileAs" field, exactly when phrase is true and by containment otherwise.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;

    public class FileAsQuery : FieldQuery<string>
    {
        public FileAsQuery(string fileAs, bool phrase) : base("fileAs", fileAs, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        { }
    }
}
