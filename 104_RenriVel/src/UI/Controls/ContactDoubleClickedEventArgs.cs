/*
 * Carries the contact item given at construction to double-click event handlers; the read-only
 * property returns it unchanged, without any null check.
 */
using System;
using RenriVel.Storage.Application.Contact;

namespace RenriVel.UI.Controls
{
    public class ContactDoubleClickedEventArgs : EventArgs
    {

        ContactItem contact;
        public ContactItem Contact
        {
            get
            {
                return contact;
            }
        }

        public ContactDoubleClickedEventArgs(ContactItem contact)
        {
            this.contact = contact;
        }
    }
}
