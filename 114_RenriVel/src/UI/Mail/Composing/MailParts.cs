/*
 * Holds three MailComposer MIME parts (main, message and body) in public readonly fields that are
 * set once by the constructor; the class itself links them in no way.
 */
using RenriVel.Mail;

#nullable enable

namespace RenriVel.UI.Mail.Composing;

public class MailParts
{
    public readonly MailComposer.MimePart mainMailPart;
    public readonly MailComposer.MimePart messageMailPart;
    public readonly MailComposer.MimePart bodyMailPart;

    public MailParts(MailComposer.MimePart mainMailPart, MailComposer.MimePart messageMailPart, MailComposer.MimePart bodyMailPart)
    {
        this.mainMailPart = mainMailPart;
        this.messageMailPart = messageMailPart;
        this.bodyMailPart = bodyMailPart;
    }
}
