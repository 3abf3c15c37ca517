namespace RenriVel
{
    /// <summary>
    /// Interface for filtering mail change.
    /// </summary>
    public interface IMailChangeFilter
    {
        /// <summary>
        /// Whether it is expected mail change.
        /// </summary>
        /// <param name="change">Mail change param.</param>
        /// <returns>Returns true if the mail change is expected otherwise false.</returns>
        bool IsDesiredMailChange(MailChange change);
    }
}
