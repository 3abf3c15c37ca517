namespace RenriVel.Filters
{
    /// <summary>
    /// Filter action
    /// </summary>
    public enum MailFilterAction
    {
        /// <summary>
        /// Keep the message
        /// </summary>
        Keep = 0,
        /// <summary>
        /// Move to trash
        /// </summary>
        Delete = 1,
        /// <summary>
        /// Move to trash and delete
        /// </summary>
        DeletePermanent = 2,
    }
}
