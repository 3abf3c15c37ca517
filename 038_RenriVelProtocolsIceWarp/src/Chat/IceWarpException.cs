/*
 * Exception for IceWarp chat failures, carrying either a message with an optional inner exception,
 * or a separate error and details pair.
 */
using System;

namespace RenriVel.Protocols.IceWarp.Chat
{
    class IceWarpException : Exception
    {
        public IceWarpException()
        {
        }

        public IceWarpException(String message) : base(message)
        {
        }

        public IceWarpException(String message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// The base Message is not set here, so the text lives only in Error and ErrorDetails.
        /// </summary>
        public IceWarpException(String error, String errorDetails)
        {
            Error = error;
            ErrorDetails = errorDetails;
        }

        public String Error { get; set; }

        public String ErrorDetails { get; set; }
    }
}
