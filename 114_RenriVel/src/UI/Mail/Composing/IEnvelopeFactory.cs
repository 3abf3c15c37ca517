using RenriVel.Mail;

namespace RenriVel.UI.Mail.Composing;

/// <summary>
/// Makes the envelope of a mail for one recipient group (as for a mass mail), on top of the
/// envelope of the original mail when one is given.
/// </summary>
public interface IEnvelopeFactory
{
    IMailEnvelope CreateEnvelope(MailRecipientInfo recipient, IMailEnvelope? originalEnvelope = null);
}
