using System;
using System.Collections.Generic;
using RenriVel.Storage.Application.Contact;

namespace RenriVel.UI.Contacts
{
    /// <summary>The contacts the user has just created (e.g. from mail addresses).</summary>
    public class ContactsAddedEventArgs : EventArgs
    {
        public ContactsAddedEventArgs(IReadOnlyList<ContactItem> contacts)
        {
            Contacts = contacts;
        }

        public IReadOnlyList<ContactItem> Contacts { get; }
    }
}
