using System;
using System.Diagnostics.CodeAnalysis;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Storage.Data.SQLite;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Storage record for one e-mail address of a contact, with send statistics.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "Reviewed.")]
	public class ContactEmail : RepositoryItem
	{
		#region Class variables
		private MailAddress email;
		private string purpose;
		private string description;
		private bool isPrimary;
		private int sendCount;
		private DateTime lastSend;
		#endregion

		#region Contructors and initializers
		/// <summary>
		/// Constructs a new instance of <see cref="ContactEmail"/>.
		/// </summary>
		/// <param name="oid">Oid of database item</param>
		/// <param name="item">Source item</param>
		public ContactEmail(ulong oid, ContactEmail item)
			: this(oid, item.Email, item.Purpose, item.Description, item.IsPrimary, item.SendCount, item.LastSend)
		{ }

		/// <summary>
		/// Constructs a new instance of <see cref="ContactEmail"/>.
		/// </summary>
		/// <param name="oid">Oid of database item</param>
		/// <param name="item">Source item</param>
		/// <param name="sendCount">Number of mails sent to the user</param>
		/// <param name="lastSend">Date of last send</param>
		public ContactEmail(ulong oid, IContactEmail item, int sendCount, DateTime lastSend)
			: this(oid, item.Email, item.Purpose, item.Description, item.IsPrimary, sendCount, lastSend)
		{ }

		/// <summary>
		/// Constructs a new instance of <see cref="ContactEmail"/>.
		/// </summary>
		/// <param name="oid">Oid of database item</param>
		/// <param name="email">MailAddress of email</param>
		/// <param name="purpose">Purpose of email</param>
		/// <param name="description">Description</param>
		/// <param name="isPrimary">Determines whether email is primary</param>
		/// <param name="sendCount">Number of mails sent to the user</param>
		/// <param name="lastSend">Date of last send</param>
		public ContactEmail(ulong oid, MailAddress email,
							string purpose, string description, bool isPrimary, int sendCount, DateTime lastSend)
			: base(oid)
		{
			this.email = email;
			this.purpose = purpose;
			this.description = description;
			this.isPrimary = isPrimary;
			this.sendCount = sendCount;
			this.lastSend = lastSend;
		}
		#endregion

		/// <summary>
		/// Email address.
		/// </summary>
		public virtual MailAddress Email {
			get { return email; }
			set { email = value; }
		}

		/// <summary>
		/// Purpose of address.
		/// </summary>
		public virtual string Purpose {
			get { return purpose; }
			set { purpose = value; }
		}

		/// <summary>
		/// Description.
		/// </summary>
		public virtual string Description {
			get { return description; }
			set { description = value; }
		}

		/// <summary>
		/// Whether address is primay.
		/// </summary>
		public virtual bool IsPrimary {
			get { return isPrimary; }
			set { isPrimary = value; }
		}

		/// <summary>
		/// Number of mails sent to the address.
		/// </summary>
		public virtual int SendCount {
			get { return sendCount; }
			set { sendCount = value; }
		}

		/// <summary>
		/// When last mail was sent.
		/// </summary>
		public virtual DateTime LastSend {
			get { return lastSend; }
			set { lastSend = value; }
		}

		/// <summary>
		/// Copies the item. Oid set to 0.
		/// </summary>
		/// <returns>Copy of an item.</returns>
		public override IRepositoryItem Copy()
		{
			return new ContactEmail(
				0, Email, Purpose, Description, IsPrimary, SendCount, LastSend);
		}
	}
}
