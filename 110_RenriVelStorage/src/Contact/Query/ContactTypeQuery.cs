/*
 * Builds a list query on the "type" field from one or more ContactType values, each converted to
 * its ulong number.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Contact;
    using RenriVel.Storage.Query;
    using System.Linq;

    public class ContactTypeQuery : ListQuery<ulong>
    {
        public ContactTypeQuery(params ContactType[] types) : base("type", [.. types.Select(t => (ulong)t)])
        { }
        public ContactTypeQuery(ContactType type) : base("type", (ulong)type) { }
    }
}
