/*
 * Null test on the "primaryEmailAddressId" field; it takes no arguments.
 */
namespace RenriVel.Storage.Contact.Query
{
    using RenriVel.Storage.Query;

    public class EmptyPrimaryEmailQuery : IsNullQuery
    {
        public EmptyPrimaryEmailQuery() : base("primaryEmailAddressId") { }
    }
}
