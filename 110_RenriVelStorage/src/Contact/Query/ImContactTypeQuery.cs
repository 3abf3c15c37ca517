/*
 * Flags query on the "contactType" field, using the IMContactType value as a ulong.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Contact;
    using RenriVel.Storage.Query;

    public class ImContactTypeQuery : FlagsQuery
    {
        public ImContactTypeQuery(IMContactType contactType) : base("contactType", (ulong)contactType) { }
    }
}
