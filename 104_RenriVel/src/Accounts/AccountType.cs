using System;

namespace RenriVel.Accounts
{
    /// <summary>
    /// Each kind is a separate bit, so one account can consume several kinds. For example, Mail |
    /// Calendar = 0x0A. Chat uses 0x00010000, far above the others. No member is zero, so
    /// default(AccountType) has no name.
    /// </summary>
    [Flags]
    /// <summary>
    /// Represents the kinds of items an account consumes.
    /// </summary>
    public enum AccountType
    {
        /// <summary>
        /// Mail account, which consumes E-Mails
        /// </summary>
        Mail = 0x02,
        /// <summary>
        /// Contact account, which consumes Contacts
        /// </summary>
        Contact = 0x04,
        /// <summary>
        /// Calendar account, which consumes Appointments and Meetings
        /// </summary>
        Calendar = 0x08,
        /// <summary>
        /// Chat account that allows Instant Messaging and other online operations
        /// </summary>
        Chat = 0x00010000
    }
}
