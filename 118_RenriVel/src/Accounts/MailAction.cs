namespace RenriVel.Accounts;

/// <summary>
/// What happens to a mail: it is kept or deleted permanently.
/// </summary>
public enum MailAction
{
    Keep,
    DeletePermanent
}
