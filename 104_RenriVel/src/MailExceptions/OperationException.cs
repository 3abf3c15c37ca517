/*
 * An exception for a failed operation, with or without a related account. The constructors that
 * take no account pass null to AccountException, so Account and AccountId are then null. The
 * serverMessage constructors get the message text with the server message appended in parentheses.
 */
using System;
using System.Runtime.Serialization;
using RenriVel.Accounts;

namespace MailExceptions
{
    [Serializable]
    public class OperationException : AccountException
    {
        public OperationException(string message) : base(null, message)
        {
        }

        public OperationException(string message, Exception innerException) : base(null, message, innerException)
        {
        }

        public OperationException(string message, string serverMessage) : base(null, message, serverMessage)
        {
        }

        public OperationException(IAccount account, string message) : base(account, message)
        {
        }

        public OperationException(IAccount account, string message, string serverMessage) : base(account, message, serverMessage)
        {
        }

        protected OperationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
