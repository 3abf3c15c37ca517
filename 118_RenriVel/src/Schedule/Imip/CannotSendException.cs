using System;
namespace RenriVel.Schedule.Imip
{
    /// <summary>
    /// Exception that is thrown when renrivel cannot send the scheduling message though SMTP server.
    /// </summary>
    public class CannotSendException : Itip.ItipException
    {
        /// <summary>
        /// Create a new instance of <see cref="CannotSendException"/>.
        /// </summary>
        /// <param name="message">Detailed message of the exception.</param>
        /// <param name="innerException">The exception that is the cause of this exception.</param>
        public CannotSendException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }
}
