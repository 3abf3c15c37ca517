/*
 * Declares the persisted instant-messaging settings: the user's chosen status, the ignored
 * contacts, and the names of the primary and invisibility privacy lists.
 */
namespace RenriVel.Accounts
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;

    using RenriVel.IM;
    using Sasl;

    public interface IIMAccountConfiguration : IAccountConfiguration, INotifyPropertyChanged
    {
        OnlineStatus UserStatus { get; set; }

        IEnumerable<string> IgnoredContacts { get; set; }

        String PrimaryPrivacyListName { get; set; }

        String InvisibilityPrivacyListName { get; set; }
    }
}
