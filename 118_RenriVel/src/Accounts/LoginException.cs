using System;

namespace RenriVel.Accounts
{
    /// <summary>
    /// Authentication failure while attempting to connect to the server.
    /// </summary>
    public class LoginException : ConnectionException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LoginException"/> class.
        /// </summary>
        /// <param name="account">The account to use</param>
        /// <param name="message">The message that describes the error</param>
        public LoginException(IAccount account, string message)
            : base(account, message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LoginException"/> class.
        /// </summary>
        /// <param name="account">The account to use</param>
        /// <param name="message">The message that describes the error</param>
        /// <param name="innerException">
        /// The exception that is the cause of the current exception, or a null reference if no inner exception is
        /// specified
        /// </param>
        public LoginException(IAccount account, string message, Exception innerException)
            : base(account, message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LoginException"/> class.
        /// </summary>
        /// <param name="account">The account to use</param>
        /// <param name="message">The message that describes the error</param>
        /// <param name="serverMessage">The server error message</param>
        public LoginException(IAccount account, string message, string serverMessage)
            : base(account, message, serverMessage)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LoginException"/> class.
        /// </summary>
        /// <param name="account">The account to use</param>
        /// <param name="message">The message that describes the error</param>
        /// <param name="serverMessage">The server error message</param>
        /// <param name="innerException">
        /// The exception that is the cause of the current exception, or a null reference if no inner exception is
        /// specified
        /// </param>
        public LoginException(IAccount account, string message, string serverMessage, Exception innerException)
            : base(account, message, serverMessage, innerException)
        {
        }
    }
}
