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
	/// Data container for instant messages.
	/// </summary>
	public class IMHistory
	{
		IIMMessageRepository messageRepository;

		internal IMHistory()
		{
			messageRepository = RepositoryFactory.IMMessageRepository;
		}

		public void AddIMMessage(IIMMessage message)
		{
			// 0 is stored when the message has no ContactIM.
			ulong contactId = 0;
			ContactIM userIM = message.UserIM as ContactIM;

			if (userIM != null) {
				contactId = userIM.dataObject.Oid;
			}

			messageRepository.Add(
				new IMMessageRepositoryItem(
					message.Account != null ? message.Account.Configuration.ConfigurationUID : String.Empty,
					contactId,
					message.IMType,
					message.UserUIN,
					message.Flags,
					message.Type,
					message.Time,
					message.Thread,
					message.Subject,
					message.Message)
			);
		}

		/// <summary>
		/// Queries repository and returns instant messages. Messages are ordered in reverse chronological order.
		/// </summary>
		/// <param name="type">IM type (Yahoo, MSN)</param>
		/// <param name="uin">Contacts UIN</param>
		/// <returns>All messages sorted by reverse chronological order.</returns>
		public IEnumerable<IMMessage> FindIMMessages(IMType type, string uin)
		{
			return FindIMMessages(type, uin, 0);
		}

		/// <summary>
		/// Queries repository and returns instant messages. Messages are ordered in reverse chronological order.
		/// </summary>
		/// <param name="type">IM type (Yahoo, MSN)</param>
		/// <param name="uin">Contacts UIN</param>
		/// <param name="messagesCount">Number of last messages to return. 0 for all messages.</param>
		/// <returns>Last <paramref name="messagesCount"/> or all messages sorted by reverse chronological order.</returns>
		public IEnumerable<IMMessage> FindIMMessages(IMType type, string uin, int messagesCount)
		{
			QueryDefinition queryDefinition = new QueryDefinition(
				new BooleanQuery(
					true,
					new FieldQuery("iMType", ((int)type).ToString()),
					new FieldQuery("userUin", uin)
				),
				messagesCount != 0
					? new LimitModifier(messagesCount)
					: null,
				new OrderModifier(
					new SortField("time", SortField.SortOrder.Descending)
				)
			);

			foreach (IIMMessageRepositoryItem storageItem in messageRepository.Find(queryDefinition)) {
				yield return new IMMessage(storageItem);
			}
		}

		/// <summary>
		/// Returns the messages after newerthan in oldest-first order, the reverse of the other
		/// overloads.
		/// </summary>
		public IEnumerable<IMMessage> FindIMMessages(IMType type, string uin, DateTime newerthan)
		{
			QueryDefinition queryDefinition = new QueryDefinition(
				new BooleanQuery(
					true,
					new FieldQuery("iMType", ((int)type).ToString()),
					new FieldQuery("userUin", uin),
					new DateQuery("time", newerthan.ToUniversalTime(),
						DateTime.MaxValue, true)
				),
				null,
				new OrderModifier(
					new SortField("time", SortField.SortOrder.Ascending)
				)
			);

			foreach (IIMMessageRepositoryItem storageItem in messageRepository.Find(queryDefinition)) {
				yield return new IMMessage(storageItem);
			}
		}

		public IEnumerable<IMMessage> FindIMMessages(IMType type, string uin, DateTime newerthan, int maxCount)
		{
			// 0 means no limit and falls back to the unlimited oldest-first query.
			if (maxCount == 0) {
				return FindIMMessages(type, uin, newerthan);
			}

			var retval = new List<IMMessage>(maxCount);

			QueryDefinition queryDefinition = new QueryDefinition(
				new BooleanQuery(
					true,
					new FieldQuery("iMType", ((int)type).ToString()),
					new FieldQuery("userUin", uin),
					new DateQuery("time", newerthan.ToUniversalTime(),
						DateTime.MaxValue, true)
				),
				new LimitModifier(maxCount),
				new OrderModifier(
					new SortField("time", SortField.SortOrder.Descending)
				)
			);

			foreach (IIMMessageRepositoryItem storageItem in messageRepository.Find(queryDefinition)) {
				retval.Add(new IMMessage(storageItem));
			}

			retval.Reverse();
			return retval;
		}

		public void DeleteHistory(string uin)
		{
			QueryDefinition queryDefinition = new QueryDefinition(
				new FieldQuery("userUin", uin)
			);

			// Deletes messages with this UIN across every IM type and account.
			messageRepository.Remove(messageRepository.Find(queryDefinition));
		}

		public void DeleteHistory()
		{
			QueryDefinition queryDefinition = new QueryDefinition(
				new TrueQuery()
			);

			// Deletes the whole history.
			messageRepository.Remove(messageRepository.Find(queryDefinition));
		}
	}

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
