/*
 * One contact phone entry with prefix, suffix, purpose, a primary flag and an IsEmpty check.
 */
namespace RenriVel.Contact
{
    public interface IContactTelephone
    {
        string Description { get; set; }
        string Prefix { get; set; }
        string Purpose { get; set; }
        string Suffix { get; set; }
        string Telephone { get; set; }
        bool IsPrimary { get; set; }

        bool IsEmpty();
    }
}
