/*
 * Queries the "thumbprint" field with the given value, leaving the match type to FieldQuery's
 * default.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Certificate.Query;

public class ThumbprintQuery : FieldQuery<string>
{
    public ThumbprintQuery(string thumbprint)
        : base("thumbprint", thumbprint)
    {
    }
}
