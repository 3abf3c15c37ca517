using RenriVel.Accounts;
using RenriVel.Storage.Application;

namespace RenriVel.Protocols.Common
{
    /// <summary>
    /// Represents an exception occured when account is read-only.
    /// </summary>
    public class ReadOnlyAccountException : OperationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReadOnlyAccountException" /> class.
        /// </summary>
        /// <param name="account">The read-only account.</param>
        /// <param name="message">The message that describes the error.</param>
        public ReadOnlyAccountException(IAccount account, string message)
            : base(account, message)
        {
        }
    }
}
