/*
 * Queries the "subject" field with the given value, leaving the match type to FieldQuery's
 * default.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Certificate.Query;

public class SubjectQuery : FieldQuery<string>
{
    public SubjectQuery(string subject)
        : base("subject", subject)
    {
    }
}
