/*
 * Declares one postal address of a contact as settable strings, a primary flag and an IsEmpty
 * check.
 */
namespace RenriVel.Contact
{
    public interface IContactAddress
    {
        string City { get; set; }
        string Country { get; set; }
        string County { get; set; }
        string Description { get; set; }
        string MailingName { get; set; }
        string Purpose { get; set; }
        string Street { get; set; }
        string Zip { get; set; }


        string GEO { get; set; }
        bool IsPrimary { get; set; }

        bool IsEmpty();
    }
}
