using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.IM;
using RenriVel.UI.Forms;

namespace RenriVel.IM
{
	/// <summary>
	/// Chat hub of the desktop client: follows every chat account of the account manager and
	/// re-raises their presence, chat state, message and read events with itself as the sender, so
	/// views subscribe once here. It also opens the chat window and the profile form, and holds the
	/// file transfer manager and the automatic away status.
	/// </summary>
	public sealed class IMManager
	{
		private static readonly object instanceLock = new object();
		private static IMManager instance;

		private readonly object accountsLock = new object();
		private readonly HashSet<IIMAccount> accounts = new HashSet<IIMAccount>();
		private readonly HashSet<AccountList> accountLists = new HashSet<AccountList>();
		private bool chatShowOnlineUsersOnly;

		public event EventHandler<IMContactAndStatusEventArgs> IMStatusChanged;
		public event EventHandler<IMChatStateChangedEventArgs> IMChatStateChanged;
		public event EventHandler<IMMessagesEventArgs> IMMessagesReceived;
		public event EventHandler<IMMessageEventArgs> IMMessageReceived;
		public event EventHandler<IMMessageEventArgs> IMMessageSent;
		public event EventHandler<IMHistoryDeletedEventArgs> IMHistoryDeleted;
		public event EventHandler<ContactIM> LastReadChanged;
		public event EventHandler ChatWindowActivated;
		public event EventHandler ChatShowOnlineUsersOnlyChanged;
		public event EventHandler SelectedChannelChanged;

		private IMManager()
		{
			FileTransferManager = new IMFileTransferManager();
			AutomaticStatusChanger = new AutomaticStatusChanger();

			Watch(Program.AccountManager.Accounts);
		}

		/// <summary>
		/// True once Instance has been read; views that may run before the chat hub exists check
		/// this instead of creating it.
		/// </summary>
		public static bool IsInitialized => instance != null;

		public static IMManager Instance
		{
			get
			{
				lock (instanceLock)
				{
					return instance ??= new IMManager();
				}
			}
		}

		public IMFileTransferManager FileTransferManager { get; }

		public AutomaticStatusChanger AutomaticStatusChanger { get; }

		/// <summary>
		/// The separate chat window while it is open, otherwise null.
		/// </summary>
		public FormChat ChatWindow { get; private set; }

		/// <summary>
		/// Whether the chat folder lists only contacts that are online.
		/// </summary>
		public bool ChatShowOnlineUsersOnly
		{
			get => chatShowOnlineUsersOnly;
			set
			{
				if (chatShowOnlineUsersOnly == value)
					return;

				chatShowOnlineUsersOnly = value;
				ChatShowOnlineUsersOnlyChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		#region Accounts

		private void Watch(AccountList list)
		{
			lock (accountsLock)
			{
				if (!accountLists.Add(list))
					return;
			}

			list.CollectionChanged += Accounts_CollectionChanged;
			foreach (var account in list)
				Add(account);
		}

		private void Add(IAccount account)
		{
			if (account is IBindingAccount bindingAccount)
				Watch(bindingAccount.Accounts);

			if (account is not IIMAccount imAccount)
				return;

			lock (accountsLock)
			{
				if (!accounts.Add(imAccount))
					return;
			}

			imAccount.StatusChanged += Account_StatusChanged;
			imAccount.ChatStateChanged += Account_ChatStateChanged;
			imAccount.MessageReceived += Account_MessageReceived;
			imAccount.LastReadChanged += Account_LastReadChanged;
		}

		private void Remove(IAccount account)
		{
			if (account is IBindingAccount bindingAccount)
			{
				bool watched;
				lock (accountsLock)
				{
					watched = accountLists.Remove(bindingAccount.Accounts);
				}

				if (watched)
				{
					bindingAccount.Accounts.CollectionChanged -= Accounts_CollectionChanged;
					foreach (var child in bindingAccount.Accounts)
						Remove(child);
				}
			}

			if (account is not IIMAccount imAccount)
				return;

			lock (accountsLock)
			{
				if (!accounts.Remove(imAccount))
					return;
			}

			imAccount.StatusChanged -= Account_StatusChanged;
			imAccount.ChatStateChanged -= Account_ChatStateChanged;
			imAccount.MessageReceived -= Account_MessageReceived;
			imAccount.LastReadChanged -= Account_LastReadChanged;
		}

		private void Accounts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<IAccount> e)
		{
			if (e.OldItems != null)
				foreach (var account in e.OldItems)
					Remove(account);

			if (e.NewItems != null)
				foreach (var account in e.NewItems)
					Add(account);
		}

		private IIMAccount[] ChatAccounts
		{
			get
			{
				lock (accountsLock)
				{
					return accounts.ToArray();
				}
			}
		}

		private void Account_StatusChanged(object sender, IMContactAndStatusEventArgs e)
		{
			IMStatusChanged?.Invoke(this, e);
		}

		private void Account_ChatStateChanged(object sender, IMChatStateChangedEventArgs e)
		{
			IMChatStateChanged?.Invoke(this, e);
		}

		private void Account_MessageReceived(object sender, ItemWithAccountEventArgs<IIMMessage> e)
		{
			var account = (IIMAccount)sender;
			IMMessagesReceived?.Invoke(this, new IMMessagesEventArgs(account, e.Items));

			// The batch carries every message; only incoming ones are announced one by one.
			foreach (var message in e.Items.Where(m => (m.Flags & IMFlags.Incoming) != 0))
				IMMessageReceived?.Invoke(this, new IMMessageEventArgs(account, message));
		}

		private void Account_LastReadChanged(object sender, ContactIM e)
		{
			LastReadChanged?.Invoke(this, e);
		}

		#endregion

		#region Presence

		/// <summary>
		/// Presence of a chat contact as reported by the chat account whose contacts hold it;
		/// Unknown when no chat account has it.
		/// </summary>
		public ExtendedOnlineStatus GetItemStatus(ContactIM im)
		{
			foreach (var account in ChatAccounts)
			{
				if (account.GetHomeSet(FolderType.Contact).Any(folder => folder.ContactItems.FindItemsByUin(im.Uin).Any()))
					return account.GetUinOnlineStatus(im) ?? new ExtendedOnlineStatus(OnlineStatus.Unknown, string.Empty);
			}

			return new ExtendedOnlineStatus(OnlineStatus.Unknown, string.Empty);
		}

		public void SendChatStateChangeNotification(IIMAccount account, ContactIM user, ChatStateType state)
		{
			if (account.IsConnected())
				account.SendChatStateChangeNotification(user, state, null);
		}

		#endregion

		#region Chat window and profile

		public void StartChat(IIMAccount account, IContact contact)
		{
			StartChat(null, account, contact, null, false);
		}

		public void StartChat(IWin32Window owner, IIMAccount account, IContact contact)
		{
			StartChat(owner, account, contact, null, false);
		}

		/// <summary>
		/// Opens the conversation with the message's channel, showing the message in a new tab.
		/// </summary>
		public void StartChat(IIMAccount account, IIMMessage message)
		{
			StartChat(null, account, message.Channel, new List<IIMMessage> { message }, false);
		}

		/// <summary>
		/// Selects the conversation with the contact in the chat window, creating the window and a
		/// tab for the conversation when there is none. A silent start does not bring the window to
		/// the front.
		/// </summary>
		public void StartChat(IWin32Window owner, IIMAccount account, IContact contact, List<IIMMessage> messages, bool silent)
		{
			if (owner is Control control && control.InvokeRequired)
			{
				control.Invoke(new Action(() => StartChat(owner, account, contact, messages, silent)));
				return;
			}

			var window = ChatWindow;
			if (window == null || window.IsDisposed)
			{
				window = new FormChat();
				window.Activated += ChatWindow_Activated;
				window.FormClosed += ChatWindow_FormClosed;
				ChatWindow = window;
			}

			// The window shows and activates itself unless the start is silent.
			window.StartNewChat(account, contact, !silent, messages);
		}

		/// <summary>
		/// Tells listeners that the channel shown in the main chat view changed or was shown again.
		/// </summary>
		public void OnSelectedChannelChanged()
		{
			SelectedChannelChanged?.Invoke(this, EventArgs.Empty);
		}

		private void ChatWindow_Activated(object sender, EventArgs e)
		{
			ChatWindowActivated?.Invoke(this, EventArgs.Empty);
		}

		private void ChatWindow_FormClosed(object sender, FormClosedEventArgs e)
		{
			var window = (FormChat)sender;
			window.Activated -= ChatWindow_Activated;
			window.FormClosed -= ChatWindow_FormClosed;
			if (ChatWindow == window)
				ChatWindow = null;
		}

		/// <summary>
		/// Shows the profile of the user with the given id, or the account's own profile (editable)
		/// when uin is null. The profile is fetched from the server first.
		/// </summary>
		public static async void ShowProfile(IIMAccount account, string uin)
		{
			IContact contact = null;
			if (account != null)
			{
				try
				{
					contact = await account.GetProfile(uin ?? account.UserUin, CancellationToken.None);
				}
				catch (Exception)
				{
					// The form reports a profile it could not get.
				}
			}

			new FormIMProfile(account, contact, uin).Show();
		}

		#endregion

		#region Messages and history

		/// <summary>
		/// Hands the message to its account. False when the account is not connected; otherwise the
		/// completion callback reports the outcome and a sent message is announced by IMMessageSent.
		/// </summary>
		public bool SendMessage(IIMAccount account, IIMMessage message, Action<CompletionEventArgs> completed)
		{
			if (!account.IsConnected())
				return false;

			account.SendMessage(message, e =>
			{
				if (e.CompletionStatus == CompletionStatus.RanToCompletion)
					IMMessageSent?.Invoke(this, new IMMessageEventArgs(account, message));

				completed?.Invoke(e);
			});

			return true;
		}

		/// <summary>
		/// One page of the stored conversation with the contact, older than the given time, oldest
		/// first.
		/// </summary>
		public IEnumerable<IIMMessage> GetHistoryForContact(IIMAccount account, ContactIM im, DateTime olderThan, int maxCount, out bool isComplete)
		{
			return new IMHistory(account).FindIMMessages(im.IMType, im.ContactOid, olderThan, maxCount, out isComplete);
		}

		public IEnumerable<IMMessage> GetThreadReplies(IIMAccount account, ContactIM im, string thread, bool includeSearchResults)
		{
			return new IMHistory(account).GetThreadReplies(im.IMType, im.ContactOid, thread, includeSearchResults);
		}

		/// <summary>
		/// Deletes the history with one contact in every chat account.
		/// </summary>
		public void DeleteMessageHistory(IMType type, string uin)
		{
			foreach (var account in ChatAccounts)
				account.DeleteHistory(type, uin);

			IMHistoryDeleted?.Invoke(this, new IMHistoryDeletedEventArgs(uin));
		}

		/// <summary>
		/// Deletes the whole chat history of every chat account.
		/// </summary>
		public void DeleteMessageHistory()
		{
			foreach (var account in ChatAccounts)
				account.DeleteHistory(null, null);

			IMHistoryDeleted?.Invoke(this, new IMHistoryDeletedEventArgs());
		}

		#endregion

		#region Attachments

		/// <summary>
		/// Downloads the attachment of a chat message (if needed) and opens it.
		/// </summary>
		public async void OpenAttachment(ulong attachmentId, IIMAccount account, IWin32Window owner)
		{
			try
			{
				var (message, attachment) = await GetDownloadedAttachment(attachmentId, account);
				if (attachment != null)
					RenriVel.UI.Attachments.CommonOperations.OpenAttachment(owner, message, attachment, null);
			}
			catch (Exception ex)
			{
				RenriVel.Common.UI.MessageBox.Show(owner, ex.Message, RenriVel.Resources.UI.Chat.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Downloads the attachment of a chat message (if needed) and saves it where the user chooses.
		/// </summary>
		public async Task DownloadAttachmentAsync(ulong attachmentId, IIMAccount account, IWin32Window owner)
		{
			try
			{
				var (_, attachment) = await GetDownloadedAttachment(attachmentId, account);
				if (attachment == null)
					return;
				using (SaveFileDialog dialog = new SaveFileDialog { FileName = attachment.Filename })
				{
					if (dialog.ShowDialog(owner) != DialogResult.OK)
						return;
					using (System.IO.Stream source = attachment.ContentStream)
					using (System.IO.FileStream target = System.IO.File.Create(dialog.FileName))
						await source.CopyToAsync(target);
				}
			}
			catch (Exception ex)
			{
				RenriVel.Common.UI.MessageBox.Show(owner, ex.Message, RenriVel.Resources.UI.Chat.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// The stored chat message holding the attachment and the attachment, downloaded by the
		/// account; nulls when no chat folder of the account stores it.
		/// </summary>
		private static async Task<(IMMessage, RenriVel.Attachments.IAttachment)> GetDownloadedAttachment(ulong attachmentId, IIMAccount account)
		{
			foreach (Folder folder in account.GetHomeSet(FolderType.Chat))
			{
				var attachmentItem = folder.ItemRepositories?.AttachmentRepository?.FindByOids(new[] { attachmentId }).FirstOrDefault();
				var messageItem = attachmentItem == null ? null : folder.ChatMessageItems.ItemRepository?.FindByOids(new[] { attachmentItem.AttachmentsItemOid }).FirstOrDefault();
				if (messageItem == null)
					continue;
				IMMessage message = new IMMessage(account, messageItem);
				var attachment = message.Attachments.FirstOrDefault(a => a.Oid == attachmentId);
				if (attachment != null)
					return (message, await account.EnsureDownloaded(message, attachment, CancellationToken.None, null));
			}
			return (null, null);
		}

		#endregion
	}
}
