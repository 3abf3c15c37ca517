using RenriVel.Storage.Application.Mail;

namespace RenriVel
{
    /// <summary>
    /// What happened to a mail: it is new, was modified or was deleted.
    /// </summary>
    public enum MailChangeKind
    {
        New,
        Modified,
        Deleted
    }

    /// <summary>
    /// A new, modified or deleted mail, as handed to IMailChangeFilter and IMailChangeConsumer.
    /// </summary>
    public sealed record MailChange(MailItem Mail, MailChangeKind Kind);
}
