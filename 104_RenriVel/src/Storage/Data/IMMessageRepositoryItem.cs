/*
 * Stores one chat message for the repository: account, contact id and UIN, protocol type, flags,
 * message type, time, thread, subject, body, optional unique id, folder and thread info. The
 * shorter constructor forwards oid 0, so messages built that way have no storage id yet. The
 * contact identity, protocol type, time and unique id are read-only after construction. Copy keeps
 * every field but resets the oid to 0.
 */
#region

using System;
using RenriVel.Contact;
using RenriVel.IM;

#endregion

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// A saved chat message; the account, flags, type, thread, subject, text, folder and thread info can change after construction.
	/// </summary>
	public class IMMessageRepositoryItem : RepositoryItem, IIMMessageRepositoryItem
	{
		#region Public Constructors

		/// <summary>
		/// Builds an unsaved message: the oid is fixed at 0, and the optional arguments default to
		/// no unique id, folder 0 and no thread info.
		/// </summary>
		public IMMessageRepositoryItem(string accountId, ulong userIMId, IMType iMType, string userUIN, IMFlags flags, MessageType type,
			DateTime time, string thread, string subject, string message, string uniqueId = null, ulong folderId = 0, ThreadInfo threadInfo = null)
			: this(0, accountId, userIMId, iMType, userUIN, flags, type, time, thread, subject, message, uniqueId, folderId, threadInfo)
		{
		}

		/// <summary>
		/// Takes an explicit oid, used when the message already has a storage id.
		/// </summary>
		public IMMessageRepositoryItem(ulong oid, string accountId, ulong userIMId, IMType iMType, string userUIN, IMFlags flags, MessageType type,
			DateTime time, string thread, string subject, string message, string uniqueId = null, ulong folderId = 0, ThreadInfo threadInfo = null)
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
			this.uniqueId = uniqueId;
			this.folderId = folderId;
			this.threadInfo = threadInfo;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Settable, so a stored message can be moved to another account without rebuilding it.
		/// </summary>
		public string AccountId
		{
			get => accountId;
			set => accountId = value;
		}

		/// <summary>
		/// The contact identity, protocol, time and unique id have no setters, so they can only be
		/// set through a constructor.
		/// </summary>
		public ulong UserIMId => userIMId;

		public string UserUIN => userUIN;

		public IMType IMType => iMType;

		public IMFlags Flags
		{
			get => flags;
			set => flags = value;
		}

		public MessageType Type
		{
			get => type;
			set => type = value;
		}

		public DateTime Time => time;

		public string Thread
		{
			get => thread;
			set => thread = value;
		}

		public string Subject
		{
			get => subject;
			set => subject = value;
		}

		public string Message
		{
			get => message;
			set => message = value;
		}

		public ulong FolderId
		{
			get => folderId;
			set => folderId = value;
		}

		/// <summary>
		/// Null when the caller left the optional uniqueId out.
		/// </summary>
		public string UniqueId => uniqueId;

		public ThreadInfo ThreadInfo
		{
			get => threadInfo;
			set => threadInfo = value;
		}

		#endregion

		/// <summary>
		/// All values carry over except the oid, which becomes 0. The ThreadInfo reference is
		/// passed as is, so the copy and the original point to the same ThreadInfo object.
		/// </summary>
		public override IRepositoryItem Copy()
		{
			return new IMMessageRepositoryItem(0, AccountId, userIMId, iMType, userUIN, flags, type,
				time, thread, subject, message, uniqueId, folderId, threadInfo);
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
		private string uniqueId;
		private ulong folderId;
		private ThreadInfo threadInfo;

		#endregion
	}
}
