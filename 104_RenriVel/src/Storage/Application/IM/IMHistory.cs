using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using RenriVel.Accounts;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Utils;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Application.Contact;

namespace RenriVel.Storage.Application.IM
{

	/// <summary>
	/// Class for instant message.
	/// </summary>
	public class IMMessage : IIMMessage, ICommunicationItem, IComparable
	{
		internal IIMMessageRepositoryItem dataObject;

		internal IMMessage(IIMMessageRepositoryItem storageItem)
		{
			dataObject = storageItem;
		}

		public IIMAccount Account {
			// The account and contact are looked up on each read, so they follow later changes and
			// may be missing.
			get { return (IIMAccount)AccountManager.Instance.LocalAccounts.GetAccountById(dataObject.AccountId); }
		}

		public IContactIM UserIM {
			get { return ContactItem.FindContactIMById(dataObject.UserIMId); }
		}

		public IMType IMType {
			get { return dataObject.IMType; }
		}

		public string UserUIN {
			get { return dataObject.UserUIN; }
		}

		public IMFlags Flags {
			get { return dataObject.Flags; }
		}

		public MessageType Type {
			get { return dataObject.Type; }
		}

		public DateTime Time {
			get { return dataObject.Time; }
		}

		public string Thread {
			get { return dataObject.Thread; }
		}

		public string Subject {
			get { return dataObject.Subject; }
		}

		public string Message {
			get { return dataObject.Message; }
		}

		string ICommunicationItem.Summary {
			// Throws when the message text is null.
			get { return Message.Replace("\r\n", " "); }
		}

		DateTime ICommunicationItem.Date {
			get { return Time; }
		}

		bool ICommunicationItem.IsIncoming {
			get { return (Flags & IMFlags.Incoming) != 0; }
		}

		/// <summary>
		/// Orders by database oid, not time. Any object that is not an IMMessage sorts first, which
		/// makes the order one-sided.
		/// </summary>
		public int CompareTo(object obj)
		{
			if (!(obj is IMMessage)) {
				return -1;
			}

			return dataObject.Oid.CompareTo(((IMMessage)obj).dataObject.Oid);
		}
	}
}
