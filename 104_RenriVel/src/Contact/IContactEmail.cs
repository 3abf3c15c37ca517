/*
 * One contact e-mail entry: a MailAddress, description, purpose and primary flag.
 */
namespace RenriVel.Contact
{
    using RenriVel.Mail;

    public interface IContactEmail
    {
        string Description { get; set; }
        MailAddress Email { get; set; }
        string Purpose { get; set; }
        bool IsPrimary { get; set; }
    }
}
