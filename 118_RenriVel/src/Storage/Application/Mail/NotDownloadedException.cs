/*
 * Defines an IOException for a mail message that was not completely downloaded, carrying a fixed
 * localized resource message.
 */
namespace RenriVel.Storage.Application.Mail
{
    public class NotDownloadedException : System.IO.IOException
    {
        public NotDownloadedException()
            : base(RenriVel.Resources.MailExceptions.MessageWasNotCompletely)
        { }

        /// <summary>
        /// Keeps the underlying failure as the inner exception while reusing the same message.
        /// </summary>
        public NotDownloadedException(System.Exception innerException)
            : base(RenriVel.Resources.MailExceptions.MessageWasNotCompletely, innerException)
        { }
    }
}
