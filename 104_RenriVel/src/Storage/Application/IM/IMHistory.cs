using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Attachments;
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

		private readonly IIMAccount account;

		/// <summary>
		/// The protocol message this one was stored from; null for a message read from the repository.
		/// </summary>
		private readonly IIMMessage message;

		private readonly ICollection<IAttachment> attachments = new List<IAttachment>();

		private readonly ICollection<ItemReaction> reactions = new List<ItemReaction>();

		internal IIMMessageRepositoryItem DataObject => dataObject;

		/// <summary>
		/// A message bound to no stored message, where a view needs an instance of the item type.
		/// </summary>
		public IMMessage()
		{
		}

		internal IMMessage(IIMMessageRepositoryItem storageItem)
		{
			dataObject = storageItem;
		}

		/// <summary>
		/// A message of account read from its repository.
		/// </summary>
		public IMMessage(IIMAccount account, IIMMessageRepositoryItem storageItem)
			: this(storageItem)
		{
			this.account = account;
		}

		/// <summary>
		/// A message of account to be stored from a message the protocol sent or received.
		/// </summary>
		public IMMessage(IIMAccount account, IIMMessage message)
			: this(account, new IMMessageRepositoryItem(account.Configuration.ConfigurationUID, message.ContactId, message.IMType,
				message.UserUIN, message.Flags, message.MessageType, message.Time, message.Thread, message.Subject, message.Message,
				message.UniqueId, threadInfo: message.ThreadInfo))
		{
			this.message = message;
			foreach (ItemReaction reaction in message.Reactions)
			{
				reactions.Add(reaction);
			}
		}

		public IIMAccount Account {
			// Without an account given, the account is looked up on each read, so it follows later
			// changes and may be missing.
			get { return account ?? (IIMAccount)Program.AccountManager.GetAccountById(dataObject.AccountId); }
		}

		/// <summary>
		/// The chat folder that holds the message (its account's chat folder when none is stored).
		/// </summary>
		public Folder Folder {
			get { return Folder.GetFolderObjectByOid(dataObject.FolderId) ?? Account?.GetHomeSet(FolderType.Chat).FirstOrDefault(); }
		}

		public string AccountId {
			get { return dataObject.AccountId; }
		}

		public ulong ContactId {
			get { return dataObject.UserIMId; }
		}

		/// <summary>
		/// The conversation partner: the protocol's contact, else the account's contact with the
		/// message's UIN (null when the account has none).
		/// </summary>
		public IContact Channel {
			get { return message != null ? message.Channel : Account?.GetHomeSet(FolderType.Contact).FirstOrDefault()?.ContactItems.FindItemsByUin(UserUIN).FirstOrDefault(); }
		}

		/// <summary>
		/// The protocol's sender, else the conversation partner for an incoming message and none for
		/// an outgoing one.
		/// </summary>
		public IContact Sender {
			get { return message != null ? message.Sender : ((Flags & IMFlags.Incoming) != 0 ? Channel : null); }
		}

		public IMType IMType {
			get { return dataObject.IMType; }
		}

		public string UserUIN {
			get { return dataObject.UserUIN; }
		}

		public IMFlags Flags {
			get { return dataObject.Flags; }
			set { dataObject.Flags = value; Changed("flags"); }
		}

		public MessageType Type {
			get { return dataObject.Type; }
			set { dataObject.Type = value; Changed("type"); }
		}

		public DateTime Time {
			get { return dataObject.Time; }
		}

		public string Thread {
			get { return dataObject.Thread; }
			set { dataObject.Thread = value; Changed("thread"); }
		}

		public string Subject {
			get { return dataObject.Subject; }
			set { dataObject.Subject = value; Changed("subject"); }
		}

		public string Message {
			get { return dataObject.Message; }
			set { dataObject.Message = value; Changed("message"); }
		}

		public MessageType MessageType {
			get { return Type; }
			set { Type = value; }
		}

		public string UniqueId {
			get { return dataObject.UniqueId; }
		}

		public ThreadInfo ThreadInfo {
			get { return dataObject.ThreadInfo; }
			set { dataObject.ThreadInfo = value; Changed("threadInfo"); }
		}

		public ICollection<IAttachment> Attachments {
			get { return attachments; }
		}

		/// <summary>
		/// Looks at the attachment list, as IMMessageComposer does.
		/// </summary>
		public bool HasAttachments {
			get { return attachments.Any(); }
		}

		public ICollection<ItemReaction> Reactions {
			get { return reactions; }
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
		/// The value of the message for a sort field, by the repository's column names.
		/// </summary>
		public IComparable GetKeyFromObject(SortField field)
		{
			switch (field.Fields[0])
			{
				case "time": return Time;
				case "subject": return Subject;
				case "message": return Message;
				case "thread": return Thread;
				case "uniqueId": return UniqueId;
				case "flags": return (long)Flags;
				case "type": return (long)Type;
				case "id": return dataObject.Oid;
				default: throw new NotSupportedException($"Chat messages cannot be sorted by {field.Fields[0]}.");
			}
		}

		#region Updates

		private readonly HashSet<string> changedFields = new HashSet<string>();

		private int updateCount;

		/// <summary>
		/// Holds the changes made until the matching <see cref="EndUpdate"/>, which stores them at once.
		/// </summary>
		public void BeginUpdate()
		{
			lock (changedFields)
			{
				updateCount++;
			}
		}

		/// <summary>
		/// Stores the changes made since the outermost <see cref="BeginUpdate"/>.
		/// </summary>
		public void EndUpdate()
		{
			string[] fields;
			lock (changedFields)
			{
				if (--updateCount > 0)
					return;
				fields = changedFields.ToArray();
				changedFields.Clear();
			}
			// A message not stored yet is written whole when it is added to its folder.
			if (fields.Length > 0 && dataObject.Oid != 0)
				Account?.ItemRepositories.IMMessageRepository.Modify(this, new[] { dataObject }, fields);
		}

		/// <summary>
		/// Stores a changed field at once, or at the end of the update in progress.
		/// </summary>
		private void Changed(string field)
		{
			lock (changedFields)
			{
				changedFields.Add(field);
			}
			BeginUpdate();
			EndUpdate();
		}

		#endregion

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
