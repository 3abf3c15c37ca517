/*
 * Gives read access to a mail's envelope, MIME structure, headers and size.
 */
namespace RenriVel.Mail;

public interface IMail
{
    IMailEnvelope Envelope { get; }

    IMimePart MimeStructure { get; }

    MailHeaderDictionary Headers { get; }

    long Size { get; }
}
