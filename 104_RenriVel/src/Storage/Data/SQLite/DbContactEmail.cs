using System;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Data.SQLite
{
	/// <summary>
	/// Class for email
	/// </summary>
	internal class DbContactEmail : ContactEmail
	{
		internal DbContactRepositoryItem parentItem;

		/// <summary>
		/// Constructs a new instance of <see cref="DbContactEmail"/>.
		/// </summary>
		/// <param name="oid">Object ID</param>
		/// <param name="parentItem">Parent item</param>
		/// <param name="item">Source item</param>
		public DbContactEmail(ulong oid, DbContactRepositoryItem parentItem, ContactEmail item)
			: base(oid, item)
		{
			this.parentItem = parentItem;
		}

		/// <summary>
		/// Constructs a new instance of <see cref="DbContactEmail"/>.
		/// </summary>
		/// <param name="oid">Object ID</param>
		/// <param name="parentItem">Parent item</param>
		/// <param name="email">E-mail address</param>
		/// <param name="purpose">Purpose of e-mail</param>
		/// <param name="description">Description</param>
		/// <param name="isPrimary">Whether e-mail is primary address</param>
		/// <param name="sendCount">Number of mails sent to the address</param>
		/// <param name="lastSend">Time of last send</param>
		public DbContactEmail(ulong oid, DbContactRepositoryItem parentItem,
						MailAddress email,
						string purpose, string description, bool isPrimary, int sendCount, DateTime lastSend)
			: base(oid, email, purpose, description, isPrimary, sendCount, lastSend)
		{
			this.parentItem = parentItem;
		}
	}
}
