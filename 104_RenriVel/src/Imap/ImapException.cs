/*
 * Two IMAP exception types that only pass their arguments on to OperationException and, from
 * there, to AccountException. FolderOpenException builds its message from the CannotChangeFolder
 * resource text, filled in with the folder path, and passes the server message on to be added in
 * parentheses. Each type has a protected constructor taking SerializationInfo, which hands
 * restoring the account to AccountException.
 */
using System;
using System.Runtime.Serialization;
using RenriVel.Accounts;
using RenriVel.Resources.Protocols;
using MailExceptions;

namespace RenriVel.Imap
{
    [Serializable]
    public class ImapException : OperationException
    {
        public ImapException(string message) : base(message)
        {
        }

        public ImapException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public ImapException(string message, string serverMessage) : base(message, serverMessage)
        {
        }

        public ImapException(IAccount account, string message) : base (account, message)
        {
        }

        public ImapException(IAccount account, string message, string serverMessage) : base(account, message, serverMessage)
        {
        }

        protected ImapException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    ///<summary>
    ///	Exception used when a mailfolder cannot be changed
    ///</summary>
    [Serializable]
    public class FolderOpenException : ImapException
    {
        /// <summary>
        /// The format string is the CannotChangeFolder resource, with folderPath filling its
        /// placeholder.
        /// </summary>
        public FolderOpenException(IAccount account, string folderPath, string serverMessage) 
            : base(account, string.Format(Imap_base.CannotChangeFolder, folderPath), serverMessage)
        {
        }

        protected FolderOpenException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
