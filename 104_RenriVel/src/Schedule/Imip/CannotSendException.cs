using RenriVel.Schedule.Itip;
using System;
using System.Runtime.Serialization;

namespace RenriVel.Schedule.Imip
{
    /// <summary>
    /// An exception which signals that a scheduling message cannot be sent
    /// </summary>
    [Serializable]
    public class CannotSendException : ItipException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CannotSendException"/> class.
        /// </summary>
        /// <param name="message">The error message</param>
        /// <param name="innerException">Defines the inner exception</param>
        public CannotSendException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CannotSendException"/> class.
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        protected CannotSendException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
