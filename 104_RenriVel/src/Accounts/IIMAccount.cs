/*
 * Declares what an instant-messaging account offers on top of IAccount: managing contacts, groups
 * and authorization, sending messages and files, and switching privacy lists. Events report
 * presence and contact property changes.
 */
namespace RenriVel.Accounts
{
    using System;

    using RenriVel.Contact;
    using RenriVel.IM;

    public interface IIMAccount : IAccount
    {
        ExtendedOnlineStatus GetUinOnlineStatus(string uin);

        void AddContact(IContactIM user);

        void RemoveContact(IContactIM user);

        void RenameContact(IContactIM user, string newName);

        void SendMessage(IIMMessage msg);

        void SendFile(IContactIM user, string fileName, string description);

        void GrantAuthorization(IContactIM user);

        void RequestAuthorization(IContactIM user);

        void RemoveAuthorization(IContactIM user);

        void RefreshCachedProfileData(IContactIM user);

        void SetContactGroup(IContactIM user, string newGroupName);

        void RenameGroup(string oldGroupName, string newGroupName);

        void RemoveGroup(string groupName);

        bool IsConnected();

        string GetSpecificUIN(string uin, IMType type);

        ExtendedOnlineStatus Status { get; set; }

        IIMAccountConfiguration IMConfiguration { get; }

        IPrivacyList PrimaryPrivacyList { get; set; }

        IPrivacyList InvisibilityPrivacyList { get; set; }

        /// <summary>
        /// CurrentPrivacyList is read-only, unlike the two settable lists above, so the
        /// implementation decides which list is current.
        /// </summary>
        IPrivacyList CurrentPrivacyList { get; }

        /// <summary>
        /// This is a bit set of IMAccountCapabilities, and callers can test it before using the
        /// contact, group, authorization or file transfer members.
        /// </summary>
        IMAccountCapabilities Capabilities { get; }

        event EventHandler<RenriVel.Accounts.ContactPropertiesChangeEventArgs> IMContactPropertiesChanged;

        event EventHandler<PresenceStatusEventArgs> PresenceChanged;
    }
}
