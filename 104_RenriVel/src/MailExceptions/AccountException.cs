/*
 * An exception that carries the account it relates to. Constructors given a server message append
 * it to the main message in parentheses. When serialized, only the account's configuration id is
 * stored under the key "account". Deserializing looks that id up again through
 * Program.AccountManager, so the account comes back only if the manager still knows it.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using RenriVel.Accounts;

namespace RenriVel.Accounts
{
    public class AccountException : Exception
    {
        /// <summary>
        /// May be null: OperationException passes null when no account is given.
        /// </summary>
        protected IAccount account;

        public IAccount Account
        {
            get { return account; }
        }

        /// <summary>
        /// The configuration id of the account, or null without an account.
        /// </summary>
        public string AccountId => account?.Configuration?.ConfigurationUID;

        public AccountException(IAccount account, string message) : base(message)
        {
            this.account = account;
        }

        /// <summary>
        /// For example "Login failed" with server message "NO denied" gives the message "Login
        /// failed (NO denied)".
        /// </summary>
        public AccountException(IAccount account, string message, string serverMessage) : base(message + " (" + serverMessage + ")")
        {
            this.account = account;
        }

        public AccountException(IAccount account, string message, string serverMessage, Exception innerException) :
            base(message + " (" + serverMessage + ")", innerException)
        {
            this.account = account;
        }

        public AccountException(IAccount account, string message, Exception innerException) :
            base(message, innerException)
        {
            this.account = account;
        }

        /// <summary>
        /// Restores only the id stored by GetObjectData; a null id leaves account null, and an
        /// unknown id yields whatever GetAccountById returns for it.
        /// </summary>
        protected AccountException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            if (info != null)
            {
                string accountId = info.GetString("account");
                if (accountId != null)
                    account = Program.AccountManager.GetAccountById(accountId);
            }
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base stores the standard exception data first; the account id is added under
            // "account", or null when there is no account.
            base.GetObjectData(info, context);

            if (info != null)
                info.AddValue("account", account != null ? (object)account.Configuration.ConfigurationUID : null);
        }

    }
}
