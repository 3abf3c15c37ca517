/*
 * A text chip for one contact. Its caption comes either from the contact text box or from an
 * explicit mail address. It falls back to the contact's primary email when no address is given. It
 * also tracks the contact's highest instant-messenger online status.
 */
using System;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Mail;
using RenriVel.Contact;
using RenriVel.UI.DataObjects;
using RenriVel.Storage.Application.Contact;
using RenriVel.IM;
using RenriVel.UI.Controls.TextBox;

namespace RenriVel.UI.Controls
{
	public class ContactTextBlock : SelectableTextBlock
	{
		private ContactItem contact;
		private MailAddress email;
		public OnlineStatus status;

		public ContactItem Contact
		{
			get { return contact; }
		}

		public MailAddress Email
		{
			get {
				// An address passed to the constructor wins; otherwise the primary email's address
				// is used, and null is returned when the contact has none.
				if (email != null) {
					return email;
				}
				ContactEmail mail = contact.PrimaryEmail;
				if (mail != null) {
					return mail.Email;
				}
				return null;
			}
		}

		public ContactTextBlock(ControlContactTextBox textBox, ContactItem contact)
		{
			Text = textBox.GetContactDisplayString(contact);
			this.contact = contact;
			RefreshStatus();
		}

		public ContactTextBlock(ControlContactTextBox textBox, ContactItem contact, MailAddress email)
		{
			// A named address uses its own display form; an unnamed one is shown as the quoted
			// contact caption plus the bare address in angle brackets.
			if (!String.IsNullOrEmpty(email.Name)) {
				Text = email.ToDisplayString();
			} else {
				Text = "\"" + contact.Caption + "\" <" + email.Address + ">";
			}
			this.email = email;
			this.contact = contact;
			RefreshStatus();
		}

		/// <summary>
		/// Returns true only when the block crossed the offline boundary, for example last Offline
		/// and new anything else, or the reverse; changes between two online states return false.
		/// </summary>
		public bool RefreshStatus()
		{
			OnlineStatus last = status;
			status = RenriVel.IM.Common.GetHighestIMOnlineStatus(this.Contact);
			
			return (status == OnlineStatus.Offline) ^ (last == OnlineStatus.Offline);
		}

		public override object GetDataObject()
		{
			return ContactDataObject.Create(new ContactItem[] { Contact }, null);
		}
	}
}
