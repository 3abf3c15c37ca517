/*
 * Queries "specificUin" with the base's two-argument default match type, unlike
 * ImSpecificUinQuery.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;

    public class SpecificIdQuery : FieldQuery<string>
    {
        public SpecificIdQuery(string specificIds) : base("specificUin", specificIds) { }
    }
}
