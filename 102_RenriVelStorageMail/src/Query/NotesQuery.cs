/*
 * Matches the notes field exactly when phrase is true, and otherwise by whether it contains the
 * given text.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Mail.Query
{
    public class NotesQuery : FieldQuery<string>
    {
        public NotesQuery(string notes, bool phrase) : base("notes", notes, phrase ? QueryMatchType.MatchExact : QueryMatchType.MatchContains)
        {
        }
    }
}
