/*
 * Message item linked to the SQLite message repository it was created for. Both constructors
 * forward only the core fields, so the unique id, folder and thread info fall back to null, 0 and
 * null. This holds even when copying an IIMMessageRepositoryItem that has them set.
 */
#region

using System;
using RenriVel.Contact;
using RenriVel.IM;

#endregion

namespace RenriVel.Storage.Data.SQLite
{
	internal class DbIMMessageRepositoryItem : IMMessageRepositoryItem
	{
		internal DbIMMessageRepository store;

		public DbIMMessageRepositoryItem(ulong oid, DbIMMessageRepository store, string accountId, ulong userIMId, IMType iMType, string userUIN,
			IMFlags flags, MessageType type, DateTime time, string thread, string subject, string message)
			: base(oid, accountId, userIMId, iMType, userUIN, flags, type, time, thread, subject, message)
		{
			this.store = store;
		}

		public DbIMMessageRepositoryItem(ulong oid, DbIMMessageRepository store, IIMMessageRepositoryItem iMMessage)
			: base(oid, iMMessage.AccountId, iMMessage.UserIMId, iMMessage.IMType, iMMessage.UserUIN, iMMessage.Flags, iMMessage.Type,
				iMMessage.Time, iMMessage.Thread, iMMessage.Subject, iMMessage.Message)
		{
			this.store = store;
		}

		/// <summary>
		/// Returns a plain IMMessageRepositoryItem with oid 0 and no store link, built from the
		/// same core fields only.
		/// </summary>
		public override IRepositoryItem Copy()
		{
			return new IMMessageRepositoryItem(0, AccountId, UserIMId, IMType, UserUIN, Flags, Type,
				Time, Thread, Subject, Message);
		}
	}
}
