using System;

namespace Sasl
{
    /// <summary>
    /// Thrown when a SASL mechanism throws an exception.
    /// </summary>
    [Serializable()]
    public class SaslException : Exception
    {
        /// <summary>
        /// Construct a new exception.
        /// </summary>
        public SaslException()
            : base()
        {
        }

        /// <summary>
        /// Construct a new exception.
        /// </summary>
        /// <param name="message">The detailed message.</param>
        public SaslException(string message)
            : base(message)
        {
        }
    }
    /// <summary>
    ///	Thrown when a client can't authenticate with a server.
    /// </summary>
    [Serializable()]
    public class AuthenticationException : SaslException
    {
        /// <summary>
        /// Construct a new authentication exception.
        /// </summary>
        public AuthenticationException()
            : base()
        {
        }
        /// <summary>
        /// Construct a new authentication exception.
        /// </summary>
        /// <param name="message">The detailed message.</param>
        public AuthenticationException(string message)
            : base(message)
        {
        }
    }
}
