namespace RenriVel.Storage.Mail.Query
{
    /// <summary>
    /// The mail flags kept on the server that a writable folder lets change (IMAP \Seen, \Flagged,
    /// \Answered, $Forwarded, $MDNSent, \Draft, \Deleted); a read-only folder keeps them as they are.
    /// </summary>
    public static class SupportsMutableFlagsQuery
    {
        public const MailFlags Flags = MailFlags.HasBeenRead | MailFlags.Flagged | MailFlags.Forwarded | MailFlags.RepliedTo
            | MailFlags.DispositionNotified | MailFlags.Draft | MailFlags.Deleted;
    }
}
