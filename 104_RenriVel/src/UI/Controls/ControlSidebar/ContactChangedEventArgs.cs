using RenriVel.Mail;
using RenriVel.Storage.Application.Contact;

namespace RenriVel.UI.Controls.ControlSidebar
{
	/// <summary>
	/// The contact the sidebar shows changed: the contact, or for an address without a contact
	/// the address alone (the contact is then null).
	/// </summary>
	public class ContactChangedEventArgs : EventArgs
	{
		public ContactChangedEventArgs(ContactItem contact, MailAddress mailAddress)
		{
			Contact = contact;
			MailAddress = mailAddress;
		}

		public ContactItem Contact { get; }

		public MailAddress MailAddress { get; }
	}
}
