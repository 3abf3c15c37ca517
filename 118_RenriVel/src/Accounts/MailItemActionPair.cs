using RenriVel.Storage.Application.Mail;

namespace RenriVel.Accounts;

/// <summary>
/// A sent mail and what is to happen to it after sending; SentMessages handlers may change the
/// action.
/// </summary>
public class MailItemActionPair
{
    public MailItemActionPair(MailItem item, MailAction action)
    {
        Item = item;
        Action = action;
    }

    public MailItem Item { get; }

    public MailAction Action { get; set; }
}
