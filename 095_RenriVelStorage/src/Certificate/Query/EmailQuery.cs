/*
 * Matches the "email" field against the given address by exact equality.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Certificate.Query;

public class EmailQuery : FieldQuery<string>
{
    public EmailQuery(string address)
        : base("email", address, QueryMatchType.Equal)
    {
    }
}
