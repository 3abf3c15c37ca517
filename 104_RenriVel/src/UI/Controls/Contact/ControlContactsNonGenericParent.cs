/*
 * Gives the contact list a non-generic base type by closing the generic categorizable list over
 * ContactItem, and defines the event data that carries the double-clicked contact.
 */
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Controls.Automation;
using System;
using System.Windows.Automation.Provider;

namespace RenriVel.UI.Controls.Contact;

public class ControlContactsNonGenericParent : controlCategorizableItemList<ContactItem>
{

	public ControlContactsNonGenericParent()
	{

	}
}

public class ContactDoubleClickedEventArgs : EventArgs
{
	private ContactItem contact;

	public ContactItem Contact => this.contact;

	public ContactDoubleClickedEventArgs(ContactItem contact)
	{
		this.contact = contact;
	}

}
