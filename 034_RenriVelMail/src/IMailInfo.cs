/*
 * Pairs a mail object with an associated MailView instance.
 */
namespace RenriVel.Mail;

public interface IMailInfo
{
    IMail Mail { get; }

    MailView View { get; }
}
