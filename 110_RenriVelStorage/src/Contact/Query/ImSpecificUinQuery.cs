/*
 * Matches the "specificUin" field with StartsWith, so the given text is compared as a leading
 * part.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;

    public class ImSpecificUinQuery : FieldQuery<string>
    {
        public ImSpecificUinQuery(string specificUin) : base("specificUin", specificUin, QueryMatchType.StartsWith) { }
    }
}
