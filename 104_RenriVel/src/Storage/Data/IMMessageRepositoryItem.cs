#region

using System;
using RenriVel.Contact;
using RenriVel.IM;

#endregion

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// A saved chat message; everything except AccountId is fixed at construction.
	/// </summary>
	public class IMMessageRepositoryItem : RepositoryItem, IIMMessageRepositoryItem
	{
		#region Public Constructors

		/// <summary>
		/// Oid 0 creates a message that has not yet been stored.
		/// </summary>
		public IMMessageRepositoryItem(string accountId, ulong userIMId, IMType iMType, string userUIN, IMFlags flags, MessageType type,
			DateTime time, string thread, string subject, string message)
			: this(0, accountId, userIMId, iMType, userUIN, flags, type, time, thread, subject, message)
		{
		}

		public IMMessageRepositoryItem(ulong oid, string accountId, ulong userIMId, IMType iMType, string userUIN, IMFlags flags, MessageType type,
			DateTime time, string thread, string subject, string message)
			: base(oid)
		{
			this.accountId = accountId;
			this.userIMId = userIMId;
			this.iMType = iMType;
			this.userUIN = userUIN;
			this.flags = flags;
			this.type = type;
			this.time = time;
			this.thread = thread;
			this.subject = subject;
			this.message = message;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// The only settable property, so a stored message can be moved to another account without
		/// rebuilding it.
		/// </summary>
		public string AccountId
		{
			get => accountId;
			set => accountId = value;
		}

		public ulong UserIMId => userIMId;

		public string UserUIN => userUIN;

		public IMType IMType => iMType;

		public IMFlags Flags => flags;

		public MessageType Type => type;

		public DateTime Time => time;

		public string Thread => thread;

		public string Subject => subject;

		public string Message => message;

		#endregion

		/// <summary>
		/// Oid 0 makes the copy a new, unstored message with the same content.
		/// </summary>
		public override IRepositoryItem Copy()
		{
			return new IMMessageRepositoryItem(0, AccountId, userIMId, iMType, userUIN, flags, type,
				time, thread, subject, message);
		}

		#region Private Data Members

		private string accountId;
		private ulong userIMId;
		private IMType iMType;
		private string userUIN;
		private IMFlags flags;
		private MessageType type;
		private DateTime time;
		private string thread;
		private string subject;
		private string message;

		#endregion
	}
}
