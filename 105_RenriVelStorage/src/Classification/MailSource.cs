namespace RenriVel.Storage.Classification
{
    /// <summary>
    /// Which address of a message a classification rule matches: the sender or the recipients.
    /// </summary>
    public enum MailSource
    {
        From,
        To,
    }
}
