/*
 * Queries the "issuer" field with the given value, leaving the match type to FieldQuery's default.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Certificate.Query;

public class IssuerQuery : FieldQuery<string>
{
    public IssuerQuery(string issuer)
        : base("issuer", issuer)
    {
    }
}
