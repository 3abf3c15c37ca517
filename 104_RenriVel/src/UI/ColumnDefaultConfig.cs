#region Usings

using RenriVel.Storage.Data;
using RenriVel.Utils;
using RenriVel.Storage.Application;

using System.Net.Mail;


#endregion


namespace RenriVel.UI {
    /// <summary>
    /// Default column configurations that can be selected in the column configuration.
    /// </summary>
    public enum ColumnDefaultConfig {

        #region Mail Folders

        /// <summary>
        /// Default mails column configuration.
        /// </summary>
        MailsDefault = 1,

        /// <summary>
        /// Default outgoing mails column configuration.
        /// </summary>
        MailsOutgoing = 2,


        /// <summary>
        /// Default mails column configuration with enabled folder selector.
        /// </summary>
        MailsDefaultWithFolder = 10,

        /// <summary>
        /// Default outgoing mails column configuration with enabled folder selector.
        /// </summary>
        MailsOutgoingWithFolder = 11,

        #endregion

        #region Events Folders

        /// <summary>
        /// Default events column configurations.
        /// </summary>
        EventsDefault = 3,


        /// <summary>
        /// Default events column configurations with enabled folder selector.
        /// </summary>
        EventsWithFolder = 12,

        #endregion

        #region Tasks Folders

        /// <summary>
        /// Default tasks column configuration.
        /// </summary>
        TasksDefault = 4,

        /// <summary>
        /// Default tasks column configuration with enabled folder selector.
        /// </summary>
        TasksWithFolder = 13,

        #endregion

        #region Contacts Folders

        /// <summary>
        /// Address book contacts column configuration.
        /// </summary>
        ContactsAddressBook = 5,

        /// <summary>
        /// Address book contacts with phone numbers column configuration.
        /// </summary>
        ContactsPhoneList = 6,
        
        /// <summary>
        /// Contacts by company configuration.
        /// </summary>
        ContactsByCompany = 7,
        
        /// <summary>
        /// Contacts by location configuration.
        /// </summary>
        ContactsByLocation = 8,
        
        /// <summary>
        /// Custom contacts configuration.
        /// </summary>
        ContactsCustom = 9,


        /// <summary>
        /// Address book contacts column configuration with enabled folder selector.
        /// </summary>
        ContactsAddressBookWithFolder = 14,

        /// <summary>
        /// Address book contacts with phone numbers column configuration with enabled folder selector.
        /// </summary>
        ContactsPhoneListWithFolder = 15,

        /// <summary>
        /// Contacts by company configuration with enabled folder selector.
        /// </summary>
        ContactsByCompanyWithFolder = 16,

        /// <summary>
        /// Contacts by location configuration with enabled folder selector.
        /// </summary>
        ContactsByLocationWithFolder = 17,

        /// <summary>
        /// Custom contacts configuration with enabled folder selector.
        /// </summary>
        ContactsCustomWithFolder = 18,

        #endregion

        /// <summary>
        /// Undefined column configurations.
        /// </summary>
        Unknown = 19
    }
}
