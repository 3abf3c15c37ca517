/*
 * Declares the parts of a contact's name, from prefix and given names to suffix, plus display
 * name, nickname, initials and salutation.
 */
namespace RenriVel.Contact
{
    public interface IContactName
    {
        string DisplayName { get; set; }
        string FirstName { get; set; }
        string Initials { get; set; }
        string LastName { get; set; }
        string MiddleName { get; set; }
        string NickName { get; set; }
        string Prefix { get; set; }
        string Suffix { get; set; }
        string Salutation { get; set; }
    }
}
