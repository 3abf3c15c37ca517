namespace RenriVel.Accounts;

/// <summary>
/// What happens to a mail: it is kept or deleted permanently. The filters and rules also report
/// whether a copy was saved elsewhere (SaveOnly) and what a rule did with it (Processed, Copied).
/// </summary>
[System.Flags]
public enum MailAction
{
    Keep,
    DeletePermanent,
    SaveOnly = 2,
    Processed = 4,
    Copied = 8,
}
