/*
 * Holds one e-mail entry of a contact: an address, a purpose tag, a description and a primary
 * flag. The constructor and every setter reject null for the address, purpose and description, so
 * readers can rely on those three being non-null, though empty strings still pass.
 */
using System;
using RenriVel.Mail;

namespace RenriVel.Contact
{
	public sealed class ContactEmail : IContactEmail
	{
		MailAddress email;
		string purpose;
		string description;
		bool isPrimary;

		public ContactEmail(MailAddress email, string purpose, string description, bool isPrimary)
		{
			if (email == null) {
				throw new ArgumentNullException("email");
			}
			if (purpose == null) {
				throw new ArgumentNullException("purpose");
			}
			if (description == null) {
				throw new ArgumentNullException("description");
			}
			this.email = email;
			this.purpose = purpose;
			this.description = description;
			this.isPrimary = isPrimary;
		}

		/// <summary>
		/// Copies the four values from any IContactEmail through the main constructor, so a null
		/// Email, Purpose or Description on the source throws here.
		/// </summary>
		public ContactEmail(IContactEmail item)
			: this(item.Email, item.Purpose, item.Description, item.IsPrimary)
		{
		}

		public MailAddress Email {
			get { return email; }
			set {
				if (value == null) {
					throw new ArgumentNullException("value");
				}
				email = value;
			}
		}

		public string Purpose {
			get { return purpose; }
			set {
				if (value == null) {
					throw new ArgumentNullException("value");
				}
				purpose = value;
			}
		}

		public string Description {
			get { return description; }
			set {
				if (value == null) {
					throw new ArgumentNullException("value");
				}
				description = value;
			}
		}

		public bool IsPrimary {
			get { return isPrimary; }
			set { isPrimary = value; }
		}
	}
}
