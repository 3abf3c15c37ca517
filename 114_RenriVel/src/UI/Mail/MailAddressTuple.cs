/*
 * Pairs a mail's Sender and From addresses; both must be assigned after construction.
 */
namespace RenriVel.UI.Mail;

using RenriVel.Mail;

public class MailAddressTuple
{
    public MailAddress Sender = null!;
    public MailAddress From = null!;
}
