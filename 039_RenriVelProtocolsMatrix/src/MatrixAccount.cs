/*
 * Connects the app's IM account model to a Matrix homeserver. Most IIMAccount calls go straight to
 * helper objects that the constructor builds; this class itself runs the connection lifecycle and
 * the device cryptography. Going online runs GoOnlineInt, then GoOnlineAsync: HTTP client,
 * MatrixClient with its callbacks, access token, recovery state, contact sync. OnSynchronized then
 * starts the long-running sync loop, which feeds events back through the callbacks. Outgoing
 * encrypted messages and files use a Megolm session per room, cached in
 * MatrixConfiguration.RoomPrivateKeys, whose key is shared with member devices over Olm to-device
 * messages and uploaded to the key backup. chatClient and cancellationTokenSource hold
 * per-connection state that Disconnect tears down.
 */
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.Emoji;
using RenriVel.IM;
using RenriVel.Protocols;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Matrix.Encryption;
using RenriVel.Protocols.Matrix.Models;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.IM;
using RenriVel.Storage.Attachment.Data;
using RenriVel.Storage.Contact;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.IM;
using RenriVel.Storage.IM.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.Streams;
using RenriVel.Utils.Threading;
using File = System.IO.File;
using OfflineReason = RenriVel.Accounts.OfflineReason;
using RenriVel.Utils.Text;
using ObservableDictionary = RenriVel.Collections.ObservableDictionary<string, System.Collections.Concurrent.ConcurrentDictionary<string, RenriVel.Protocols.Matrix.Models.RoomPublicKey>>;
using RenriVel.Storage.Data;
using RenriVel.Protocols.Matrix.Resources;
using Microsoft.IdentityModel.Tokens;

namespace RenriVel.Protocols.Matrix;

public sealed partial class MatrixAccount : SynchronizableAccount, IIMAccount
{
	/// <summary>
	/// Explicit IIMAccount members for features this account does not provide: they return empty
	/// collections, neutral values or no-ops, or throw NotSupportedException. Being explicit, they
	/// are reachable only through an IIMAccount reference.
	/// </summary>
	Dictionary<string, string> global::RenriVel.Accounts.IIMAccount.AllowedReactions => new();
	Task global::RenriVel.Accounts.IIMAccount.ArchiveChannel(string channelId) => throw new NotSupportedException();
	void global::RenriVel.Accounts.IIMAccount.ClearPassphrase() { }
	ChatMessagesContext global::RenriVel.Accounts.IIMAccount.CreateEmptyMessagesContext() => new ChatMessagesContext();
	Task global::RenriVel.Accounts.IIMAccount.DeleteChannel(string channelId) => throw new NotSupportedException();
	IReadOnlyDictionary<string, string> global::RenriVel.Accounts.IIMAccount.ForbiddenChannelNameCharacters => new Dictionary<string, string>();
	bool global::RenriVel.Accounts.IIMAccount.IsThreadUnread(string channelId, string thread) => false;
	double? global::RenriVel.Accounts.IIMAccount.MaxEmojiVersion => null;
	int global::RenriVel.Accounts.IIMAccount.MaxStatusTextLength => 0;
	Task global::RenriVel.Accounts.IIMAccount.SaveMessage(string messageId, string channelId) => throw new NotSupportedException();
	Task global::RenriVel.Accounts.IIMAccount.Snooze(bool enable,
	    DateTime beginDate, DateTime endDate,
	    CancellationToken cancellationToken) => throw new NotSupportedException();
	Task global::RenriVel.Accounts.IIMAccount.UnarchiveChannel(string channelId) => throw new NotSupportedException();
	Task global::RenriVel.Accounts.IIMAccount.UnsaveMessage(string messageId, string channelId) => throw new NotSupportedException();

	/// <summary>
	/// Null until the first password login in InitAuthToken stores the server's user id. Many
	/// methods below use `UserUin!`, so they need a completed login.
	/// </summary>
	public string? UserUin => MatrixConfiguration.UserId;

	public byte[]? OwnAvatar => MatrixConfiguration.Avatar;

	/// <summary>
	/// Only these two states are offered; the Status setter below reacts only to Online and
	/// Offline.
	/// </summary>
	public OnlineStatus[] SupportedStates => [
		OnlineStatus.Online,
		OnlineStatus.Offline
	];

	public ChatSpecialFolderType SupportedSpecialFolderTypes =>
		ChatSpecialFolderType.Inbox |
		ChatSpecialFolderType.Favourites |
		ChatSpecialFolderType.Archive;

	public ChatAllowedTextFormatting AllowedTextFormatting =>
		ChatAllowedTextFormatting.Markdown |
		ChatAllowedTextFormatting.Images |
		ChatAllowedTextFormatting.UploadedFiles |
		ChatAllowedTextFormatting.Colors;

	/// <summary>
	/// The setter compares only the OnlineStatus part. A value with the same status but different
	/// text is ignored. On a change it stores the value first, then connects or disconnects, then
	/// raises PresenceChanged with the controller's default text rather than the text in the value.
	/// GoOnlineAsync and Disconnect also overwrite the status field directly.
	/// </summary>
	public ExtendedOnlineStatus Status
	{
		get => status;
		set
		{
			if (status.Status != value.Status)
			{
				status = value;
				if (value.Status == OnlineStatus.Online)
				{
					GoOnline();
				}
				else if (value.Status == OnlineStatus.Offline)
				{
					GoOffline(OfflineReason.User);
				}
				OnPresenceChanged(value.Status);
			}
		}
	}

	public IAccountConfigurationWithIM IMConfiguration => MatrixConfiguration;

	public IMAccountCapabilities Capabilities =>
		IMAccountCapabilities.MessageArchive |
		IMAccountCapabilities.FileTransfer |
		IMAccountCapabilities.SupportsChannels |
		IMAccountCapabilities.Reactions |
		IMAccountCapabilities.EditMessages |
		IMAccountCapabilities.DeleteMessages |
		IMAccountCapabilities.Threads |
		IMAccountCapabilities.ChannelMembers |
		IMAccountCapabilities.CreateChannels |
		IMAccountCapabilities.JoinChannels |
		IMAccountCapabilities.InviteMembers |
		IMAccountCapabilities.SearchUsers;

	/// <summary>
	/// Configuration is expected to be the MatrixAccountConfiguration passed to the constructor;
	/// any other type makes this cast throw InvalidCastException.
	/// </summary>
	public MatrixAccountConfiguration MatrixConfiguration => (MatrixAccountConfiguration)Configuration;

	public Folder ContactsFolder => GetHomeFolder(FolderType.Contact);

	public Folder ChatMessagesFolder => GetHomeFolder(FolderType.Chat);

	/// <summary>
	/// Token of the current connection. It is None while offline, so work started without a
	/// connection is not cancelled by a later Disconnect.
	/// </summary>
	internal CancellationToken CancellationToken => cancellationTokenSource?.Token ?? CancellationToken.None;

	/// <summary>
	/// Throws OperationCanceledException while no client exists (before GoOnlineAsync creates one
	/// or after Disconnect). Callers that catch cancellation, such as SendFiles, GoOnlineAsync and
	/// OnSynchronized, therefore end quietly after a disconnect.
	/// </summary>
	internal MatrixClient ChatClient => chatClient ?? throw new OperationCanceledException();

	public ReadOnlyDictionary<string, string> CustomEmoji { get; } = new(new Dictionary<string, string>());

	/// <summary>
	/// One reaction cache shared by the message synchronizer and the message mutation helper, so
	/// both work on the same reaction state.
	/// </summary>
	private readonly ReactionsCache reactions = new();

	private readonly ContactSynchronizer contactSynchronizer;
	private readonly MessageSynchronizer messageSynchronizer;
	private readonly MatrixAttachmentOperations attachmentOperations;
	private readonly MatrixCapabilityOperations capabilityOperations;
	private readonly MatrixChannelOperations channelOperations;
	private readonly MatrixConversationStateOperations conversationStateOperations;
	private readonly MatrixFileTransferOperations fileTransferOperations;
	private readonly MatrixMessageMutationOperations messageMutationOperations;
	private readonly MatrixMessageSendOperations messageSendOperations;
	private readonly MatrixQueryOperations queryOperations;
	private readonly MatrixRoomEventOperations roomEventOperations;
	private readonly MatrixRequestIssuer requestIssuer;
	private readonly ChannelMembersCache channelMembersCache;
	private readonly KeysStorage keysStorage;
	private readonly DeviceTrustSynchronizer deviceTrustSynchronizer;

	/// <summary>
	/// The account starts offline with empty status text; GoOnlineAsync sets Online after
	/// authentication succeeds.
	/// </summary>
	private ExtendedOnlineStatus status = new(IM.OnlineStatus.Offline, "");
	private MatrixClient? chatClient;
	private CancellationTokenSource? cancellationTokenSource;
	/// <summary>
	/// Recreated for every MatrixClient in CreateChatClient. The verification handlers dereference
	/// it with `!`, so they rely on a connection having been made.
	/// </summary>
	private SasVerificator? sasVerificator;

	public event EventHandler<IIMAccount>? InitialSyncCompleted;
	public event EventHandler<PresenceStatusEventArgs>? PresenceChanged;
	public event EventHandler<ItemWithAccountEventArgs<IIMMessage>>? MessageReceived;
	public event EventHandler<IMContactAndStatusEventArgs>? StatusChanged;
	public event EventHandler<IMChatStateChangedEventArgs>? ChatStateChanged;
	public event EventHandler? OwnAvatarChanged;
	public event EventHandler<IMChatArchiveLoadedEventArgs>? ArchiveMessagesLoaded;
	public event EventHandler<ContactIM>? LastReadChanged;
	public event EventHandler<IMChannelMembersChangedEventArgs>? ChannelMembersChanged;

	/// <summary>
	/// Internal constructor accessed only from the <see cref="RenriVel.Protocols.Matrix.MatrixProtocol"/> class.
	/// </summary>
	/// <param name="localDataStore">Local data store.</param>
	/// <param name="roamingDataStore">Roaming data store.</param>
	/// <param name="bindingAccount">Binding account.</param>
	/// <param name="config">Account configuration object.</param>
	/// <param name="controller">Account controller.</param>
	internal MatrixAccount(
		DataStore localDataStore,
		DataStore roamingDataStore,
		IBindingAccount? bindingAccount,
		MatrixAccountConfiguration config,
		IInteractionController controller)
		: base(localDataStore, roamingDataStore, bindingAccount, config, controller)
	{
		// Reset existing accounts with incorrect storage account index.
		if (AccountFolder is not null)
		{
			// The account folder must carry exactly the combined Chat, Contact and Mail type, a
			// non-null UniqueId and the ContainsMailAccount flag. If any of these is missing, all
			// three are rewritten and stored with a fresh GUID.
			if (AccountFolder is not { Type: FolderType.Chat | FolderType.Contact | FolderType.Mail, dataObject.UniqueId: not null } ||
				!AccountFolder.Flags.HasFlag(FolderFlags.ContainsMailAccount))
			{
				AccountFolder.dataObject.Properties["type"] = (long)(FolderType.Chat | FolderType.Contact | FolderType.Mail);
				AccountFolder.dataObject.UniqueId = Guid.NewGuid().ToString();
				AccountFolder.dataObject.Flags |= FolderFlags.ContainsMailAccount;
				// Persists only the three properties changed above.
				ItemRepositories.FolderRepository.Modify(null, new IFolder[] { AccountFolder.dataObject }, ["properties", "uniqueId", "flags"]);
				// Reset sync state when resetting the account folder.
				MatrixConfiguration.SyncToken = null;
			}
		}

		// Resume handling is attached only when the platform is not Win32NT; Dispose detaches it
		// under the same test so both stay paired.
		if (Environment.OSVersion.Platform != PlatformID.Win32NT)
		{
			controller.ProcessResumed += Controller_ProcessResumed;
		}

		// Construction order follows dependencies. The key storage and the contact synchronizer
		// come before the message synchronizer, which takes both plus the reaction cache. The
		// helpers that take the message synchronizer come after it. The file and message send
		// helpers receive this class's private encryption methods as delegates.
		keysStorage = new KeysStorage(MatrixConfiguration);
		deviceTrustSynchronizer = new DeviceTrustSynchronizer(this);

		contactSynchronizer = new ContactSynchronizer(this);
		messageSynchronizer = new MessageSynchronizer(this, contactSynchronizer, keysStorage, reactions);
		attachmentOperations = new MatrixAttachmentOperations(this, messageSynchronizer);
		capabilityOperations = new MatrixCapabilityOperations(this);
		channelOperations = new MatrixChannelOperations(this, contactSynchronizer);
		conversationStateOperations = new MatrixConversationStateOperations(this);
		fileTransferOperations = new MatrixFileTransferOperations(this, messageSynchronizer, SendEncryptedFileAsync);
		messageMutationOperations = new MatrixMessageMutationOperations(this, messageSynchronizer, reactions);
		messageSendOperations = new MatrixMessageSendOperations(this, messageSynchronizer, SendEncryptedMessage);
		queryOperations = new MatrixQueryOperations(this, contactSynchronizer, messageSynchronizer);
		roomEventOperations = new MatrixRoomEventOperations(this, contactSynchronizer);
		requestIssuer = new MatrixRequestIssuer(this);
		channelMembersCache = new ChannelMembersCache(this, contactSynchronizer);
	}

	private void Controller_ProcessResumed(object? sender, EventArgs e)
	{
		// Runs on the thread pool. The reconnect runs only if RunIfOnline sees the account online,
		// otherwise the empty delegate runs. GoOnlineInt also wipes local history before
		// reconnecting.
		_ = Task.Run(() => RunIfOnline(() =>
		{
			// Connection might have been lost, reconnect.
			Disconnect();
			GoOnlineInt();
		}, () => { }));
	}

	public override void Dispose()
	{
		// The base class is disposed first; then the resume handler is detached and the two
		// helpers that own resources are disposed.
		base.Dispose();

		if (Environment.OSVersion.Platform != PlatformID.Win32NT)
		{
			Controller.ProcessResumed -= Controller_ProcessResumed;
		}

		channelMembersCache.Dispose();
		messageSendOperations.Dispose();
	}

	[Obsolete]
	private void SuppressEventsNeverUsed()
	{
		// Never used.
		StatusChanged?.Invoke(this, null!);
		ChatStateChanged?.Invoke(this, null!);
		LastReadChanged?.Invoke(this, null!);
	}

	internal void OnChannelMembersChanged(
		ContactItem channel,
		ICollection<ContactItem> removedMembers,
		ICollection<ContactItem> addedMembers,
		int? membersCount)
	{
		// The event arguments carry the channel, the removed and added members, and null as the
		// last argument.
		ChannelMembersChanged?.Invoke(this, new IMChannelMembersChangedEventArgs(
			this,
			channel,
			removedMembers, addedMembers, null));
	}

	internal void OnOwnAvatarChanged()
	{
		OwnAvatarChanged?.Invoke(this, EventArgs.Empty);
	}

	internal void OnChatStateChanged(ContactItem user, ContactItem channel, ChatStateType chatState, ExtendedOnlineStatus status)
	{
		// The event arguments pass ChatStateType.Composing and the given chatState as the two
		// chat-state values, along with the user, the channel and the status.
		ChatStateChanged?.Invoke(
			this,
			new IMChatStateChangedEventArgs(this, user, channel, ChatStateType.Composing, chatState, status));
	}

	private void OnPresenceChanged(OnlineStatus status)
	{
		// Presence text is not taken from the caller; it comes from the controller's default text
		// for this account.
		PresenceChanged?.Invoke(this, new PresenceStatusEventArgs(
			new ExtendedOnlineStatus(status, Controller.GetDefaultIMStatusText(this))));
	}

	public void AddContact(ContactIM user)
	{
		throw new NotImplementedException();
	}

	public async Task AddReaction(ContactIM channel, MessageReaction reaction)
	{
		await messageMutationOperations.AddReaction(channel, reaction).ConfigureAwait(false);
	}

	public Task AddReminder(ContactIM user, string messageId, string? note, DateTime reminderTime)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Acts only when both filters are null, and then deletes all local attachments and messages.
	/// Any type or uin filter makes this call do nothing.
	/// </summary>
	public void DeleteHistory(IMType? type, string? uin)
	{
		if (type is null && uin is null)
		{
			DeleteHistory();
		}
	}

	public Task DeleteMessage(string messageId, string channelId)
	{
		return messageMutationOperations.DeleteMessage(messageId, channelId);
	}

	public async Task DeleteReaction(ContactIM channel, MessageReaction reaction)
	{
		await messageMutationOperations.DeleteReaction(channel, reaction).ConfigureAwait(false);
	}

	public Task DeleteReminder(ContactIM user, string messageId, string? note)
	{
		throw new NotImplementedException();
	}

	public async Task<IAttachment> EnsureDownloaded(
		IIMMessage msg,
		IAttachment attachment,
		CancellationToken cancellationToken,
		Action<long, int>? onProgressChaged)
	{
		return await attachmentOperations.EnsureDownloaded(msg, attachment, cancellationToken, onProgressChaged)
			.ConfigureAwait(false);
	}

	public async Task<ChatPage<ChannelInfo>> GetAllChannels(
		object? nextPage,
		string? searchText,
		CancellationToken cancellationToken)
	{
		return await channelOperations.GetAllChannels(nextPage, searchText, cancellationToken).ConfigureAwait(false);
	}

	public async Task GetArchivedMessages(ContactIM user, string requestId, CancellationToken cancellationToken)
	{
		await queryOperations.GetArchivedMessages(user, requestId, cancellationToken).ConfigureAwait(false);
	}

	public async Task<IContact?> GetChannel(string channelId, CancellationToken cancellationToken)
	{
		return await channelOperations.GetChannel(channelId, cancellationToken).ConfigureAwait(false);
	}

	public async Task<ChatPage<IContact>> GetChannelMembers(ContactIM channel, string? searchText, object? nextPage, CancellationToken cancellationToken)
	{
		return await channelOperations.GetChannelMembers(channel, searchText, nextPage, cancellationToken)
			.ConfigureAwait(false);
	}

	public async Task<ChatPage<IContact>> SearchUsers(string? searchText, object? nextPage, CancellationToken cancellationToken)
	{
		return await queryOperations.SearchUsers(searchText, nextPage, cancellationToken).ConfigureAwait(false);
	}

	public Task<int> GetChannelMembersCount(IContact channel)
	{
		return channelOperations.GetChannelMembersCount(channel);
	}

	public Task UpdateChannel(IContact oldChannel, ContactIM newChannel)
	{
		return channelOperations.UpdateChannel(oldChannel, newChannel);
	}

	public Task InviteChannelMembers(IEnumerable<ContactIM> users, string channelId)
	{
		return channelOperations.InviteChannelMembers(users, channelId);
	}

	public Task KickChannelMember(ContactIM user, string channelId)
	{
		return channelOperations.KickChannelMember(user, channelId);
	}

	/// <summary>
	/// Contacts and messages are not synchronized per folder; ContactSynchronizer and the sync loop
	/// started in OnSynchronized handle them.
	/// </summary>
	public override IFolderSynchronizer GetFolderSynchronizer(Folder folder)
	{
		return null!;
	}

	/// <summary>
	/// The single account folder serves as both chat and contact home. A request with both flags
	/// yields the same folder twice. Nothing is yielded before the account folder exists.
	/// </summary>
	public override IEnumerable<Folder> GetHomeSet(FolderType folderType)
	{
		if (AccountFolder is null)
		{
			yield break;
		}

		if (folderType.HasFlag(FolderType.Chat))
		{
			yield return AccountFolder;
		}

		if (folderType.HasFlag(FolderType.Contact))
		{
			yield return AccountFolder;
		}
	}

	public async Task<ChatPage> GetMessages(ContactIM user, ChatMessagesContext context, MessagesDirection direction,
		int? pageSize, CancellationToken cancellationToken)
	{
		return await queryOperations.GetMessages(user, context, direction, pageSize, cancellationToken)
			.ConfigureAwait(false);
	}

	/// <summary>
	/// Profiles are not fetched; the task always completes with null.
	/// </summary>
	public Task<IContact?> GetProfile(string uin, CancellationToken cancellationToken)
	{
		return Task.FromResult<IContact?>(null);
	}

	public override Folder GetSpecialFolder(SpecialFolderType type, bool create)
	{
		return null!;
	}

	/// <summary>
	/// Special folders are not browsed here; every call returns an empty page.
	/// </summary>
	public Task<ChatPage> GetSpecialFolderMessages(ChatSpecialFolderType specialFolder, string? nextPageCursor, CancellationToken cancellationToken)
	{
		return Task.FromResult(ChatPage.Empty);
	}

	public override string? GetSpecialFolderPath(SpecialFolderType type)
	{
		// Path not supported
		return null;
	}

	public override SpecialFolderType GetSpecialFolderType(Folder folder)
	{
		return SpecialFolderType.Undefined;
	}


	public ChatChannelActionType GetSupportedChannelActions(ChannelInfo channel, IContact? selectedMember)
	{
		// After disposal no channel actions are offered, so the helper is never asked about a
		// torn-down account.
		if (IsDisposed)
		{
			return ChatChannelActionType.None;
		}

		return capabilityOperations.GetSupportedChannelActions(channel, selectedMember);
	}

	public ChatMessageActionType GetSupportedMessageActions(IIMMessage message)
	{
		return capabilityOperations.GetSupportedMessageActions(message);
	}

	public Task<string?> TransformUriToLocal(Uri uri)
	{
		return capabilityOperations.TransformUriToLocal(uri);
	}

	public async Task<string?> CreateChannel(CreateChannelInfo channelInfo)
	{
		return await channelOperations.CreateChannel(channelInfo).ConfigureAwait(false);
	}

	public async Task<IContact?> OpenMultichat(ContactIM[] users)
	{
		return await channelOperations.OpenMultichat(users).ConfigureAwait(false);
	}

	public async Task<ChatPage> GetThreadReplies(string channelId, string thread, string? cursor, CancellationToken cancellationToken)
	{
		return await queryOperations.GetThreadReplies(channelId, thread, cursor, cancellationToken).ConfigureAwait(false);
	}

	public bool CanReplyToMessage(ContactIM channel)
	{
		return capabilityOperations.CanReplyToMessage(channel);
	}

	public ExtendedOnlineStatus GetUinOnlineStatus(ContactIM user)
	{
		return capabilityOperations.GetUinOnlineStatus(user);
	}

	// No privacy lists, contact renaming or roster groups here (Capabilities has none of them).
	public RenriVel.Storage.Application.PrivacyList.PrivacyList CurrentPrivacyList => null;
	public void RenameContact(ContactIM user, string newName) => throw new NotSupportedException();
	public void SetContactGroup(ContactIM user, string newGroupName) => throw new NotSupportedException();

	public void GrantAuthorization(ContactIM user, bool subscribe)
	{
		throw new NotImplementedException();
	}

	public bool HasArchivedMessages(ContactIM user)
	{
		return capabilityOperations.HasArchivedMessages(user);
	}

	/// <summary>
	/// Any status other than Offline counts as connected, including states set before the sync loop
	/// has started.
	/// </summary>
	public bool IsConnected()
	{
		return Status.Status != OnlineStatus.Offline;
	}

	public void RemoveAuthorization(ContactIM user)
	{
		throw new NotImplementedException();
	}

	public void RequestAuthorization(ContactIM user)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// async void, so the caller cannot await completion or observe exceptions from the helper.
	/// </summary>
	public async void SendChatStateChangeNotification(ContactIM user, ChatStateType state, string? thread)
	{
		await conversationStateOperations.SendChatStateChangeNotification(user, state, thread).ConfigureAwait(false);
	}

	/// <summary>
	/// Returns true only after the upload completes. Cancellation returns false without a message.
	/// Size errors and all other errors show a message to the user and return false.
	/// </summary>
	public async Task<bool> SendFiles(ContactIM user, string? thread, List<(Stream stream, string fileName)> files, string? description)
	{
		try
		{
			// Exactly one file is accepted. Zero or several files throw NotSupportedException,
			// which the general handler below turns into an error message.
			if (files.Count != 1)
			{
				throw new NotSupportedException(Base.SendMultipleFilesErrorText);
			}

			if (!string.IsNullOrEmpty(description))
			{
				// The description goes out first as a separate text message, but only if the
				// channel is found by the user's Uin as a unique id; otherwise it is not sent and
				// the file still is.
				var channel = ContactsFolder.ContactItems.FindItemByUniqueId(user.Uin!);

				if (channel is not null)
				{
					var message = new IMMessageComposer(
						user.ContactOid,
						channel,
						channel,
						IMType.Matrix,
						UserUin!,
						0,
						default,
						thread ?? string.Empty,
						string.Empty,
						description,
						MessageType.Standard);

					await messageSendOperations.SendMessageAsync(message, null).ConfigureAwait(false);
				}
			}

			var (stream, fileName) = files.First();
			await SendFilesAsync(user, thread, stream, fileName, CancellationToken).ConfigureAwait(false);
			return true;
		}
		catch (OperationCanceledException)
		{ }
		catch (FileSizeException ex)
		{
			// A non-negative UploadSizeLimit is formatted into the message text through
			// SizeToString. A negative limit means no limit is known, so the generic size error is
			// shown instead.
			if (ex.UploadSizeLimit >= 0)
			{
				var size = RenriVel.Utils.BaseTextHelpers.SizeToString(ex.UploadSizeLimit);
				Controller.ShowErrorMessage(string.Format(Base.UploadFileLimitError, size));
			}
			else
			{
				Controller.ShowErrorMessage(Base.UploadFileSizeError);
			}
		}
		catch (Exception ex)
		{
			WorkerStatus.ReportException(ex);
			// The exception is both recorded in the worker status and shown to the user in a
			// translated form.
			Controller.ShowErrorMessage(MatrixErrorTranslator.GetUserMessage(this, ex));
		}
		return false;
	}

	private async Task SendFilesAsync(ContactIM user, string? thread, Stream stream, string fileName, CancellationToken cancellationToken)
	{
		await fileTransferOperations.SendFilesAsync(user, thread, stream, fileName, cancellationToken).ConfigureAwait(false);
	}

	private async Task<string?> SendEncryptedFileAsync(ContactItem channel, string? thread, Stream stream, string fileName, StreamHelper.ProgressReporter? reporter, CancellationToken cancellationToken)
	{
		if (!FileExtensionContentTypeMap.TryMapFileNameToContentType(fileName, out var contentType))
		{
			contentType = "application/octet-stream";
		}

		bool isImage = contentType.StartsWith("image", StringComparison.OrdinalIgnoreCase);

		// The whole stream is read into memory, so it must report its Length; the buffer size
		// equals that length.
		var fileBytes = new byte[stream.Length];
		await stream.ReadExactlyAsync(fileBytes, 0, fileBytes.Length, cancellationToken).ConfigureAwait(false);
		// 48 random bytes are split: bytes 0–31 become the AES key and bytes 32–47 the 16-byte
		// counter IV.
		var keypair = CryptoUtility.GetSecureRandom(48);
		var secretKey = keypair.Take(..32).ToArray();
		var secretIv = keypair.Take(32..).ToArray();
		var encryptedFileBytes = CryptoUtility.AesCtr(secretKey, secretIv, fileBytes, true);
		// The hash is taken over the encrypted bytes, the same bytes that are uploaded.
		var hashBytes = CryptoUtility.Sha256(encryptedFileBytes);
		stream = new ScatteredMemoryStream(encryptedFileBytes);
		var uploadResponse = await ChatClient.UploadFile(
			stream,
			fileName,
			contentType,
			reporter,
			cancellationToken).ConfigureAwait(false);

		var sessionKeyData = await GetOrCreateSessionKey(channel, cancellationToken).ConfigureAwait(false);
		var olmLocalKey = keysStorage.GetKey("olmKey");
		// The JWK key field uses base64url, while the hash and IV above use the Base64 helper's
		// standard form.
		var encodedKey = Microsoft.IdentityModel.Tokens.Base64UrlEncoder.Encode(secretKey);
		var content = new MessageContent
		{
			Body = fileName,
			File = new EncryptedFile
			{
				Hashes = new Dictionary<string, string> { ["sha256"] = new Base64(hashBytes).ToString() },
				Iv = new Base64(secretIv).ToString(),
				Key = new JsonWebKey
				{
					Algorithm = "A256CTR",
					Extractable = true,
					Key = encodedKey,
					KeyOperations = ["encrypt", "decrypt"],
					KeyType = "oct"
				},
				Url = uploadResponse.ContentUri,
				Version = "v2"
			},
			AttachmentInfo = new AttachmentInfo
			{
				MimeType = contentType,
				Size = encryptedFileBytes.Length
			},
			MessageType = isImage ? "m.image" : "m.file"
		};
		// The content is serialized with the canonical context and parsed back, so the event
		// carries it as raw JSON in Content as well as the typed MatrixContent.
		var contentJson = JsonSerializer.Serialize(content, MatrixJsonSourceGenerationContext.CanonicalDefault.MessageContent);
		var contentObject = JsonDocument.Parse(contentJson).RootElement;

		var eventJson = JsonSerializer.Serialize(new MessageEvent
		{
			RoomId = channel.PrimaryIM!.Uin,
			Type = "m.room.message",
			MatrixContent = content,
			Content = contentObject
		}, MatrixJsonSourceGenerationContext.CanonicalDefault.MessageEvent);

		// The outbound session is rebuilt from the stored session key and private key of the
		// room's cached SessionKeyData.
		var megolmSession = MegolmSession.CreateOutboundSession(
			SessionKey.Create(sessionKeyData.SessionKey, Base64.AsArray(sessionKeyData.PrivateKey.RevealToString())));
		var encrypted = megolmSession.Encrypt(eventJson);

		var encryptedContent = new EncryptedMessageContent
		{
			Algorithm = "m.megolm.v1.aes-sha2",
			CipherText = new Base64(encrypted).ToString(),
			DeviceId = MatrixConfiguration.DeviceId,
			SenderKey = olmLocalKey?.PublicKey.Reveal().TrimEnd('=') ?? "",
			SessionId = sessionKeyData.SessionId,
		};

		// A non-empty thread id attaches the file to that thread with an m.thread relation on the
		// encrypted envelope.
		if (!thread.IsNullOrEmpty())
		{
			encryptedContent.RelatesTo = new RelatesTo
			{
				RelType = "m.thread",
				EventId = thread
			};
		}

		var eventResponse = await ChatClient.SendEncryptedMessage(channel.PrimaryIM.Uin, encryptedContent, cancellationToken).ConfigureAwait(false);
		return eventResponse.EventId;
	}

	public async void SendMessage(IIMMessage msg, Action<CompletionEventArgs>? completed)
	{
		await messageSendOperations.SendMessageAsync(msg, completed).ConfigureAwait(false);
	}

	/// <summary>
	/// Sends or edits a text message with Megolm encryption. Returns false without sending when the
	/// contact is not flagged encrypted, when either local key is missing, or when any step throws;
	/// exceptions are reported to the worker status. Returns true once the server accepts the
	/// event.
	/// </summary>
	private async Task<bool> SendEncryptedMessage(IIMMessage msg, ContactItem channel, ContactIM im)
	{
		try
		{
			if (!im.Flags.HasFlag(ContactChatFlags.IsEncrypted))
			{
				return false;
			}

			var sessionKeyData = await GetOrCreateSessionKey(channel, CancellationToken).ConfigureAwait(false);
			var megolmLocalPrivateKey = keysStorage.GetKey("deviceKey"); // Used for signing messages
			var olmLocalKey = keysStorage.GetKey("olmKey"); // Used for Curve25519 identity


			if (megolmLocalPrivateKey is not null && olmLocalKey is not null)
			{
				var megolmSession = MegolmSession.CreateOutboundSession(SessionKey.Create(sessionKeyData.SessionKey, Base64.AsArray(sessionKeyData.PrivateKey.RevealToString())));

				// When the converter yields HTML, the plain body is derived from that HTML and the
				// HTML goes into formatted_body with the org.matrix.custom.html format. Otherwise
				// only the plain body is set.
				var formattedBody = messageSynchronizer.ToMatrixHtml(msg.Message, out var isHtml, out _);
				var plainBody = isHtml ? HtmlConversion.HtmlConversion.MakePlainText(formattedBody, true) : formattedBody;
				var formattedHtmlBody = isHtml ? formattedBody : null;
				var format = isHtml ? "org.matrix.custom.html" : null;
				var content = new MessageContent()
				{
					Body = plainBody,
					FormattedBody = formattedHtmlBody,
					Format = format,
					MessageType = "m.text"
				};
				// A non-null UniqueId marks an edit of that event. The visible body gets a "* "
				// prefix, and the replacement text goes into NewContent.
				if (msg.UniqueId is not null)
				{
					content.Body = "* " + plainBody;
					content.NewContent = new MessageContent()
					{
						Body = plainBody,
						FormattedBody = formattedHtmlBody,
						Format = format,
						MessageType = "m.text"
					};
				}

				// Serialize, then deserialize into a JsonElement, so the event's Content holds the
				// exact canonical JSON that gets encrypted.
				var contentJson = JsonSerializer.Serialize(content, MatrixJsonSourceGenerationContext.CanonicalDefault.MessageContent);

				var contentObject = JsonSerializer.Deserialize<JsonElement>(contentJson, MatrixJsonSourceGenerationContext.CanonicalDefault.JsonElement);
				var eventJson = JsonSerializer.Serialize(new MessageEvent
				{
					RoomId = im.Uin!,
					Type = "m.room.message",
					Content = contentObject
				}, MatrixJsonSourceGenerationContext.CanonicalDefault.MessageEvent);

				var encrypted = megolmSession.Encrypt(eventJson);

				var encryptedContent = new EncryptedMessageContent
				{
					Algorithm = "m.megolm.v1.aes-sha2",
					CipherText = new Base64(encrypted).PaddedValue,
					DeviceId = MatrixConfiguration.DeviceId,
					SenderKey = olmLocalKey.PublicKey.Reveal().TrimEnd('='),
					SessionId = sessionKeyData.SessionId,
				};

				// The edit relation takes precedence: an edited message never also receives the
				// thread relation, even when msg.Thread is set.
				if (msg.UniqueId is not null)
				{
					encryptedContent.RelatesTo = new RelatesTo
					{
						EventId = msg.UniqueId,
						RelType = "m.replace"
					};
				}
                else if (!msg.Thread.IsNullOrEmpty())
				{
					encryptedContent.RelatesTo = new RelatesTo
					{
						RelType = "m.thread",
						EventId = msg.Thread,
					};
				}

				EventCreatedResponse eventResponse;
				if (msg.UniqueId is not null)
				{
					// Edits and new messages use different client calls; both take the same
					// encrypted envelope.
					eventResponse = await ChatClient.EditEncryptedMessage(im.Uin!, encryptedContent, CancellationToken);
				}
                else
				{
					eventResponse = await ChatClient.SendEncryptedMessage(im.Uin!, encryptedContent, CancellationToken);
				}

				// Encrypting advances the Megolm ratchet, by one index per message. Writing the
				// exported key and index back into the cached SessionKeyData object keeps the next
				// send from reusing an index. For example, if the index was 4 before this message,
				// it is stored as 5.
				var exportedKey = megolmSession.SessionKey.ToBase64();
				sessionKeyData.SessionKey = exportedKey;
				sessionKeyData.MessageIndex = megolmSession.SessionKey.Ratchet.CurrentIndex;
				return true;
			}
		}
		catch (Exception ex)
		{
			WorkerStatus.ReportException(ex);
		}
		return false;
	}

	/// <summary>
	/// Returns the room's cached outbound session, or creates and shares a new one. Creation
	/// follows a fixed order: new session and backup data, member device keys, one-time key claims
	/// for devices without an Olm session, per-device encrypted m.room_key messages, to-device
	/// send, local registration, backup upload. The result is cached only at the end, so if any
	/// step throws, nothing is cached and the next call starts over with a fresh session.
	/// </summary>
	private async Task<SessionKeyData> GetOrCreateSessionKey(ContactItem channel, CancellationToken cancellationToken)
	{
		var roomId = channel.PrimaryIM!.Uin!;

		if (MatrixConfiguration.RoomPrivateKeys.TryGetValue(roomId, out var existing))
		{
			return existing;
		}


		var outboundRoomKeyState = await CreateOutboundRoomKeyState(roomId, cancellationToken).ConfigureAwait(false);
		var sessionKeyData = outboundRoomKeyState.SessionKeyData;
		var devices = await GetRoomMemberDevices(channel, cancellationToken).ConfigureAwait(false);
		var olmSessionFactory = new OlmSessionFactory(MatrixConfiguration, keysStorage);
		var devicesNeedingSession = GetDevicesNeedingFreshSession(devices, olmSessionFactory);

		// The claim request is skipped when every device already has an Olm session; in that case
		// all recipients get normal Olm messages.
		var oneTimeKeyResponse = devicesNeedingSession.Count > 0
			? await ClaimOneTimeKeys(devicesNeedingSession, cancellationToken).ConfigureAwait(false)
			: null;

		var (messagesObject, recipientCount) = BuildEncryptedRoomKeyMessages(
			roomId,
			devices,
			oneTimeKeyResponse,
			olmSessionFactory,
			outboundRoomKeyState);

		// If no device could receive the key, for example when the only member device is this one
		// or every device lacked a valid one-time key, the session is abandoned before anything is
		// sent.
		if (recipientCount == 0)
		{
			throw new InvalidOperationException($"Matrix E2EE: no verified recipient devices available to share room key for room {roomId}.");
		}

		// Wraps the per-user, per-device object in the "messages" field of the to-device request
		// body.
		var messagesJson = $"{{ \"messages\": {messagesObject.ToJsonString()} }}";
		await ChatClient.SendToDeviceRoomEncryptedEvent(messagesJson, cancellationToken);

		var roomKeyContent = new RoomKeyContent
		{
			Algorithm = outboundRoomKeyState.Algorithm,
			RoomId = roomId,
			SessionId = outboundRoomKeyState.Session.SessionKey.PublicKeyBase64,
			SessionKey = outboundRoomKeyState.Session.SessionKey.ToBase64(2)
		};
		// Registers the new session with the message synchronizer as if it had arrived as a room
		// key, so this account's own encrypted messages can be decrypted when the sync returns
		// them.
		messageSynchronizer.HandleRoomKey(roomKeyContent);

		// Backup upload needs the active backup version; GetActiveBackupVersion throws when the
		// server reports none, and then the session is not cached.
		var backupVersion = await GetActiveBackupVersion(cancellationToken).ConfigureAwait(false);
		await ChatClient.BackupRoomKey(
			backupVersion,
			roomId,
			sessionKeyData.SessionId,
			outboundRoomKeyState.SessionData.Ciphertext,
			outboundRoomKeyState.SessionData.Ephemeral,
			outboundRoomKeyState.SessionData.Mac,
			0,
			cancellationToken).ConfigureAwait(false);

		// The session is also recorded in the local room public key store.
		StoreRoomPublicKey(roomId, sessionKeyData.SessionId, outboundRoomKeyState.BackupSessionData);

		MatrixConfiguration.RoomPrivateKeys[roomId] = sessionKeyData;
		return sessionKeyData;
	}

	/// <summary>
	/// Everything produced when a new outbound session is created, kept together so that key
	/// sharing, local registration and backup all use the same session and identity keys.
	/// </summary>
	private sealed class OutboundRoomKeyState
	{
		public required string Algorithm { get; init; }
		public required BackupSessionData BackupSessionData { get; init; }
		public required byte[] IdentityPrivateKey { get; init; }
		public required byte[] IdentityPublicKey { get; init; }
		public required string SenderCurveKey { get; init; }
		public required string SenderEdKey { get; init; }
		public required string SenderId { get; init; }
		public required MegolmSession Session { get; init; }
		public required SessionData SessionData { get; init; }
		public required SessionKeyData SessionKeyData { get; init; }
	}

	/// <summary>
	/// Requires the olmKey (Curve25519 identity) and deviceKey (Ed25519) entries in key storage. It
	/// also needs the backup key, which GetSessionBackupKey may fetch from secret storage. The
	/// backup copy of the session is encrypted with that key.
	/// </summary>
	private async Task<OutboundRoomKeyState> CreateOutboundRoomKeyState(string roomId, CancellationToken cancellationToken)
	{
		var session = MegolmSession.CreateOutboundSession(SessionKey.CreateNew());
		var curveKey = keysStorage.GetKey("olmKey")!;
		var edKey = keysStorage.GetKey("deviceKey")!;
		var senderCurveKey = curveKey.PublicKey.Reveal().TrimEnd('=');
		var senderEdKey = edKey.PublicKey.Reveal().TrimEnd('=');
		var backupKey = await GetSessionBackupKey(cancellationToken).ConfigureAwait(false);
		var backupSessionData = CreateBackupSessionData(roomId, session, senderCurveKey, senderEdKey);
		var sessionData = KeyBackupRestorer.EncryptSession(backupSessionData, backupKey);

		// Trailing '=' padding is removed from the three encrypted backup fields before they are
		// uploaded.
		sessionData.Ciphertext = sessionData.Ciphertext.TrimEnd('=');
		sessionData.Ephemeral = sessionData.Ephemeral.TrimEnd('=');
		sessionData.Mac = sessionData.Mac.TrimEnd('=');

		return new OutboundRoomKeyState
		{
			Algorithm = "m.megolm.v1.aes-sha2",
			BackupSessionData = backupSessionData,
			IdentityPrivateKey = Base64.AsArray(curveKey.PrivateKey.Reveal()),
			IdentityPublicKey = Base64.AsArray(curveKey.PublicKey.Reveal()),
			SenderCurveKey = senderCurveKey,
			SenderEdKey = senderEdKey,
			SenderId = UserUin!,
			Session = session,
			SessionData = sessionData,
			SessionKeyData = CreateSessionKeyData(session)
		};
	}

	private static SessionKeyData CreateSessionKeyData(MegolmSession session)
	{
		// The private key is kept padded and wrapped in a Secret. The session id is the session's
		// public key in base64, and SessionKey is the default export that SendEncryptedMessage
		// later overwrites after each send.
		return new SessionKeyData
		{
			PrivateKey = Secret.Create(new Base64(session.SessionKey.PrivateKey).PaddedValue),
			SessionId = session.SessionKey.PublicKeyBase64,
			SessionKey = session.SessionKey.ToBase64()
		};
	}

	private BackupSessionData CreateBackupSessionData(string roomId, MegolmSession session, string senderCurveKey, string senderEdKey)
	{
		// The forwarding chain is empty because this device created the session itself; the
		// claimed ed25519 key is this device's own signing key.
		return new BackupSessionData
		{
			Algorithm = "m.megolm.v1.aes-sha2",
			ForwardingCurve25519KeyChain = [],
			RoomId = roomId,
			SenderClaimedKeys = new Dictionary<string, string> { ["ed25519"] = senderEdKey },
			SenderKey = senderCurveKey,
			SessionKey = session.SessionKey.ToBase64(1)
		};
	}

	private async Task<KeysQueryResponse> GetRoomMemberDevices(ContactItem channel, CancellationToken cancellationToken)
	{
		// Device entries without a valid signature are removed before the keys are used for
		// sharing.
		var devices = await ChatClient.GetVerificationKeys(GetChannelMemberIds(channel), cancellationToken).ConfigureAwait(false);
		RemoveDeviceKeys(devices);
		return devices;
	}

	/// <summary>
	/// Members come from the channel's URIs, each read as a ContactHomepage whose Url is looked up
	/// as a component uid. Members with no local contact or no primary IM are left out.
	/// </summary>
	private string[] GetChannelMemberIds(ContactItem channel)
	{
		var userIds = new List<string>();
		foreach (var userId in channel.URIs.Cast<ContactHomepage>())
		{
			var user = ContactsFolder.ContactItems.FindItemByComponentUid(userId.Url!);
			if (user?.PrimaryIM is not null)
			{
				userIds.Add(user.PrimaryIM.Uin!);
			}
		}
		return userIds.ToArray();
	}

	/// <summary>
	/// Lists every member device except this one that has no stored Olm session for its Curve25519
	/// key. The comparison is by device id only, so any device that shares this device's id is
	/// skipped for every user.
	/// </summary>
	private List<(string userId, string deviceId)> GetDevicesNeedingFreshSession(
		KeysQueryResponse devices,
		OlmSessionFactory sessionFactory)
	{
		var devicesNeedingSession = new List<(string userId, string deviceId)>();
		foreach (var user in devices.DeviceKeys)
		{
			foreach (var device in user.Value.Where(ud => ud.Key != MatrixConfiguration.DeviceId))
			{
				var deviceId = device.Key;
				var curveKey = device.Value.Keys[$"curve25519:{deviceId}"];
				if (!sessionFactory.TryGetOlmSession(curveKey, out _))
				{
					devicesNeedingSession.Add((user.Key, deviceId));
				}
			}
		}
		return devicesNeedingSession;
	}

	/// <summary>
	/// Builds {userId: {deviceId: {algorithm, ciphertext: {curveKey: {body, type}}, sender_key}}}
	/// and counts the devices that got a message. Example: user A has devices D1 and D2 with D2
	/// skipped, and user B has E1; the result holds A:{D1} and B:{E1} with a count of 2. A user
	/// whose devices were all skipped is left out.
	/// </summary>
	private (JsonObject messagesObject, int recipientCount) BuildEncryptedRoomKeyMessages(
		string roomId,
		KeysQueryResponse devices,
		ClaimOneTimeKeyResponse? oneTimeKeyResponse,
		OlmSessionFactory sessionFactory,
		OutboundRoomKeyState outboundRoomKeyState)
	{
		var messagesObject = new JsonObject();
		int recipientCount = 0;
		foreach (var user in devices.DeviceKeys)
		{
			var userId = user.Key;
			var deviceMessages = new JsonObject();
			foreach (var device in user.Value.Where(ud => ud.Key != MatrixConfiguration.DeviceId))
			{
				var recipientDeviceId = device.Key;
				var recipientEdKey = device.Value.Keys[$"ed25519:{recipientDeviceId}"];
				var recipientCurveKey = device.Value.Keys[$"curve25519:{recipientDeviceId}"];
				// The payload is built per device because it names the recipient and binds the
				// recipient's ed25519 key.
				var payload = Encoding.UTF8.GetBytes(CreateEncryptedRoomKeyPayload(
					roomId,
					outboundRoomKeyState.Session,
					outboundRoomKeyState.SenderId,
					outboundRoomKeyState.SenderEdKey,
					userId,
					recipientEdKey));

				var (encryptedData, messageType) = EncryptRoomKeyPayload(
					userId,
					recipientDeviceId,
					recipientCurveKey,
					recipientEdKey,
					payload,
					oneTimeKeyResponse,
					sessionFactory,
					outboundRoomKeyState);
				if (encryptedData is not null)
				{
					deviceMessages.Add(
						recipientDeviceId,
						new JsonObject
						{
							["algorithm"] = "m.olm.v1.curve25519-aes-sha2",
							["ciphertext"] = new JsonObject
							{
								[recipientCurveKey] = new JsonObject
								{
									["body"] = new Base64(encryptedData).UnpaddedValue,
									["type"] = messageType
								}
							},
							["sender_key"] = outboundRoomKeyState.SenderCurveKey
						});
					recipientCount++;
				}
			}
			if (deviceMessages.Count > 0)
			{
				messagesObject.Add(userId, deviceMessages);
			}
		}
		return (messagesObject, recipientCount);
	}

	/// <summary>
	/// Encrypts one device's room-key payload over Olm. It reuses the stored session for the
	/// recipient's Curve25519 key and returns message type 1. Otherwise it starts a new session
	/// from a verified one-time key and returns a pre-key message of type 0. If no valid one-time
	/// key exists, it logs the skip and returns null data.
	/// </summary>
	private (byte[]? encryptedData, int messageType) EncryptRoomKeyPayload(
		string recipientId,
		string recipientDeviceId,
		string recipientCurveKey,
		string recipientEdKey,
		byte[] payload,
		ClaimOneTimeKeyResponse? oneTimeKeyResponse,
		OlmSessionFactory sessionFactory,
		OutboundRoomKeyState outboundRoomKeyState)
	{
		if (sessionFactory.TryGetOlmSession(recipientCurveKey, out var existingOlm))
		{
			var encryptedData = existingOlm.EncryptMessage(payload);
			// Encrypting changes the Olm session state, so the session is saved again after every
			// use.
			sessionFactory.SaveOlmSession(recipientCurveKey, existingOlm);
			return (encryptedData, 1);
		}

		if (oneTimeKeyResponse is null || !OneTimeKeySignatureVerifier.TryGetFirstValidOneTimePublicKey(oneTimeKeyResponse, recipientId, recipientDeviceId, recipientEdKey, out var recipientOtkPublicKey, out var oneTimeKeyId))
		{
			WriteLog($"Matrix E2EE: skipping device {recipientId}/{recipientDeviceId}; no valid signed_curve25519 one-time key in /keys/claim response.");
			return (null, 0);
		}

		var newOlmSession = new OlmSession(
			outboundRoomKeyState.IdentityPrivateKey,
			outboundRoomKeyState.IdentityPublicKey,
			new byte[32]);
		var encryptedPreKeyData = newOlmSession.EncryptPreKeyMessage(new Base64(recipientCurveKey).ToArray(), recipientOtkPublicKey, payload);
		// The new session is saved right away, so the next share to this device takes the
		// existing-session path.
		sessionFactory.SaveOlmSession(recipientCurveKey, newOlmSession);
		return (encryptedPreKeyData, 0);
	}

	/// <summary>
	/// Groups the claims as {userId: {deviceId: "signed_curve25519"}}. A duplicate user/device pair
	/// simply overwrites the same entry. The 10000 timeout is sent with the request.
	/// </summary>
	private async Task<ClaimOneTimeKeyResponse> ClaimOneTimeKeys(IEnumerable<(string UserId, string DeviceId)> devices, CancellationToken cancellationToken)
	{
		var otkClaims = new Dictionary<string, Dictionary<string, string>>();
		var otkRequest = new ClaimOneTimeKeyRequest { OneTimeKeys = otkClaims, Timeout = 10000 };
		foreach (var (userId, deviceId) in devices)
		{
			if (!otkClaims.TryGetValue(userId, out var userClaims))
			{
				userClaims = [];
				otkClaims[userId] = userClaims;
			}
			userClaims[deviceId] = "signed_curve25519";
		}

		return await ChatClient.ClaimOneTimeKey(otkRequest, cancellationToken).ConfigureAwait(false);
	}

	private string CreateEncryptedRoomKeyPayload(
		string roomId,
		MegolmSession session,
		string senderId,
		string senderEdKey,
		string recipientId,
		string recipientEdKey)
	{
		// m.room_key event in the layout Olm payloads use. chain_index 0 and the session key
		// export go to the recipient. The keys and recipient_keys fields bind the sender's and the
		// recipient's ed25519 keys, and the shared_history flag is set to true.
		var eventObj = new JsonObject
		{
			["content"] = new JsonObject
			{
				["algorithm"] = "m.megolm.v1.aes-sha2",
				["chain_index"] = 0u,
				["org.matrix.msc3061.shared_history"] = true,
				["room_id"] = roomId,
				["session_id"] = session.SessionKey.PublicKeyBase64,
				["session_key"] = session.SessionKey.ToBase64(2),
			},
			["keys"] = new JsonObject { { "ed25519", senderEdKey } },
			["recipient"] = recipientId,
			["recipient_keys"] = new JsonObject { { "ed25519", recipientEdKey } },
			["sender"] = senderId,
			["type"] = "m.room_key",
		};
		return eventObj.ToJsonString();
	}

	/// <summary>
	/// Returns readable text for a stored encrypted message, or null when the device is not
	/// verified, the message is not an encrypted envelope, the room cannot be found, or decryption
	/// fails. Messages with attachments return the first attachment's file name without decrypting.
	/// </summary>
	public string? DecryptMessage(IIMMessage msg)
	{
		try
		{
			if (!MatrixConfiguration.IsVerified)
			{
				return null;
			}

			if (msg.Attachments.Count > 0)
			{
				return msg.Attachments.First().Filename;
			}

			var sessionMessage = JsonSerializer.Deserialize<EncryptedMessageContent>(msg.Message, MatrixJsonSourceGenerationContext.Default.EncryptedMessageContent);
			if (sessionMessage is null || msg.Channel?.PrimaryIM?.Uin is null)
			{
				return null;
			}

			// This method is synchronous, so it blocks the calling thread until decryption and
			// formatting finish. Unwrap turns the Task<Task<...>> from the async lambda into the
			// inner task.
			var (decryptedBody, _) = Task.Factory.StartNew(async () =>
			{
				var evt = await messageSynchronizer.DecryptMessageContent(
					sessionMessage,
					msg.Channel.PrimaryIM.Uin,
					CancellationToken).ConfigureAwait(false);
				// Only decrypted events whose content is a MessageContent are formatted; anything
				// else yields a null body.
				return evt?.MatrixContent is MessageContent content ? await messageSynchronizer.FormatMessageBody(evt.RoomId, content, CancellationToken).ConfigureAwait(false) : (null!, false);
			}, CancellationToken).Unwrap().ConfigureAwait(false).GetAwaiter().GetResult();
			return decryptedBody;
		}
		catch (Exception ex)
		{
			ReportException(ex);
		}

		return null;
	}

	public async void SetLastRead(ContactIM user, string? lastRead, string? thread)
	{
		await conversationStateOperations.SetLastRead(user, lastRead, thread).ConfigureAwait(false);
	}

	public Task<bool> SetProfile(IContact contact)
	{
		throw new NotImplementedException();
	}

	public Task JoinChannel(string channelId)
	{
		return channelOperations.JoinChannel(channelId);
	}

	public Task LeaveChannel(string channelId)
	{
		return channelOperations.LeaveChannel(channelId);
	}

	/// <summary>
	/// Nothing to do here: synchronization runs continuously through the sync loop while online.
	/// </summary>
	public override void Synchronize(SynchronizationPriority priority)
	{ }

	public override Task SynchronizeAsync(SynchronizationPriority priority, CancellationToken cancellationToken = default)
	{
		return Task.CompletedTask;
	}

	public override bool TryGetItemSynchronizer<T>(Folder folder, FolderType resourceType, [NotNullWhen(true)] out IItemSynchronizer<T>? synchronizer)
	{
		synchronizer = null;
		return false;
	}

	/// <summary>
	/// Tears the connection down, then raises PresenceChanged(Offline) whatever the previous status
	/// was.
	/// </summary>
	protected override void GoOfflineInt(OfflineReason reason)
	{
		Disconnect();
		OnPresenceChanged(OnlineStatus.Offline);
	}

	/// <summary>
	/// Cancelling the token first stops the sync loop and pending commands before the client is
	/// disposed. Status is reset only when a token source existed, and the presence event fires
	/// only if the status was not already Offline. The per-connection member and room event caches
	/// are cleared in every case.
	/// </summary>
	private void Disconnect()
	{
		var onlineChanged = false;
		if (cancellationTokenSource is not null)
		{
			cancellationTokenSource.CancelSafelyAndDispose();
			cancellationTokenSource = null;
			onlineChanged = status.Status != OnlineStatus.Offline;
			status = new ExtendedOnlineStatus(OnlineStatus.Offline, "");
		}

		chatClient?.Dispose();
		chatClient = null;

		channelMembersCache.Clear();
		roomEventOperations.Clear();

		if (onlineChanged)
		{
			OnPresenceChanged(OnlineStatus.Offline);
		}
	}

	protected override async void GoOnlineInt()
	{
		// Every connection starts by wiping local attachments, non-AppKit messages and each
		// contact's last message, so the sync that follows rebuilds them.
		DeleteHistory();
		await GoOnlineAsync().ConfigureAwait(false);
	}

	/// <summary>
	/// The order matters. Authentication must succeed before the status becomes Online. Recovery
	/// errors are reported but do not stop the connection. Contact sync ends in OnSynchronized,
	/// which starts the sync loop. Credential errors go to UpdateCredentials, cancellation is
	/// ignored, and other failures report the error and go offline as a broken connection.
	/// </summary>
	private async Task GoOnlineAsync()
	{
		EnsureCancellationSource();

		try
		{
			var httpClient = CreateChatHttpClient();
			chatClient = CreateChatClient(httpClient);

			await InitAuthToken(httpClient);

			status = new ExtendedOnlineStatus(OnlineStatus.Online, "");
			OnPresenceChanged(OnlineStatus.Online);

			await InitializeRecoveryState().ConfigureAwait(false);
			StartContactSynchronization();
		}
		catch (MatrixException ex) when (MatrixErrorTranslator.RequiresCredentials(ex))
		{
			// Unknown or invalid access token.
			UpdateCredentials(ex.ServerMessage!, CancellationToken);
		}
		catch (LoginException ex)
		{
			UpdateCredentials(ex.Message, CancellationToken);
		}
		catch (OperationCanceledException)
		{ }
		catch (Exception ex)
		{
			ReportException(ex);
			GoOffline(OfflineReason.BrokenConnection);
		}
	}

	private void EnsureCancellationSource()
	{
		// An existing source is kept; Disconnect sets it to null so the next connection gets a
		// fresh one.
		cancellationTokenSource ??= new CancellationTokenSource();
	}

	private HttpClient CreateChatHttpClient()
	{
		var httpClient = Controller.CreateHttpClient(null, LoggingWriter, false, true, false, null, true);
		httpClient.BaseAddress = new Uri(MatrixConfiguration.BaseUrl);
		// Requests may run for up to 600 seconds before HttpClient times out.
		httpClient.Timeout = TimeSpan.FromSeconds(600);
		return httpClient;
	}

	private MatrixClient CreateChatClient(HttpClient httpClient)
	{
		var chatClient = new MatrixClient(httpClient);
		// Each client gets its own SAS verifier, replacing the one from any previous connection.
		sasVerificator = new SasVerificator(MatrixConfiguration, chatClient, Controller);
		ConfigureChatClientCallbacks(chatClient);
		return chatClient;
	}

	private void ConfigureChatClientCallbacks(MatrixClient chatClient)
	{
		// All sync callbacks are wired before any request is made, so no sync result arrives
		// unhandled.
		chatClient.ProcessRoomTimelineEvent = ProcessTimelineEvent;
		chatClient.ProcessRoomEphemeralEvent = roomEventOperations.ProcessEphemeralEvent;
		chatClient.ProcessToDeviceEvent = ProcessToDeviceEvent;
		chatClient.ProcessPushRuleEvent = ProcessPushRuleEvent;
		chatClient.ProcessRoomNotificationsCountChanged = roomEventOperations.ProcessNotificationsCountChanged;
		chatClient.ProcessChannelLeftEvent = roomEventOperations.ProcessChannelLeftEvent;
		chatClient.ProcessJoinedRoom = roomEventOperations.ProcessJoinedRoom;
		chatClient.ProcessInvitedRoom = roomEventOperations.ProcessInvitedRoom;
		chatClient.ProcessRoomAccountDataEvent = roomEventOperations.ProcessRoomAccountDataEvent;
		chatClient.ProcessDeviceLists = ProcessDeviceLists;
		chatClient.CompleteOneTimeKeys = CompleteOneTimeKeys;
		chatClient.ProcessDirectRoomsChanged = ProcessDirectRoomsChanged;
	}

	/// <summary>
	/// On an unverified device with a stored passphrase, it derives the recovery key and tries to
	/// cross-sign this device. It then loads room keys in every case. Any exception is reported and
	/// swallowed so going online continues.
	/// </summary>
	private async Task InitializeRecoveryState()
	{
		try
		{
			var passphrase = MatrixConfiguration.Passphrase.Reveal();
			if (!MatrixConfiguration.IsVerified && !passphrase.IsNullOrEmpty())
			{
				var recoveryKey = RecoveryKey.FromPassphrase(passphrase);
				await VerifyDevice(recoveryKey, UserUin!, MatrixConfiguration.DeviceId!, CancellationToken).ConfigureAwait(false);
			}

			await FetchRoomKeys(CancellationToken).ConfigureAwait(false);
		}
		catch (Exception ex)
		{
			ReportException(ex);
		}
	}

	private void StartContactSynchronization()
	{
		// The synchronizer is switched online before the foreground sync, whose completion
		// callback starts the long-running sync loop.
		contactSynchronizer.GoOnline();
		contactSynchronizer.Synchronize(
			ContactsFolder,
			SynchronizationPriority.Foreground,
			OnSynchronized);
	}

	/// <summary>
	/// Checks whether this device is already signed by the user's self-signing key. If not, it
	/// signs and uploads the signature using the key from secret storage. A signed device is marked
	/// verified, which for the own user causes a reconnect.
	/// </summary>
	private async Task VerifyDevice(RecoveryKey recoveryKey, string userUin, string? deviceId, CancellationToken cancellationToken)
	{
		var devices = await GetVerifiedDeviceKeys(userUin, deviceId, cancellationToken).ConfigureAwait(false);
		var selfSigningPublicKey = GetSelfSigningPublicKey(devices, userUin);
		var isSelfSigned = IsSignedBySelfSigningKey(devices, userUin, deviceId, selfSigningPublicKey);

		if (!isSelfSigned)
		{
			isSelfSigned = await TryUploadSelfSigningSignature(recoveryKey, userUin, deviceId, selfSigningPublicKey, cancellationToken).ConfigureAwait(false);
		}

		if (isSelfSigned)
		{
			MarkDeviceVerified(userUin, deviceId);
		}
	}

	private async Task<KeysQueryResponse> GetVerifiedDeviceKeys(string userUin, string? deviceId, CancellationToken cancellationToken)
	{
		var devices = await ChatClient.GetVerificationKeys([userUin], cancellationToken).ConfigureAwait(false);
		RemoveDeviceKeys(devices);

		// An invalid or missing signature on this device's own keys aborts verification with an
		// exception.
		if (!DeviceKeysSignatureVerifier.HasValidSignedDeviceKey(devices, userUin, deviceId))
		{
			throw new InvalidOperationException($"Device {deviceId} for user {userUin} has invalid or missing ed25519 signature in /keys/query.");
		}

		return devices;
	}

	private static string? GetSelfSigningPublicKey(KeysQueryResponse devices, string userUin)
	{
		// Picks the first self-signing key whose id starts with "ed25519:"; the Value is null when
		// there is none.
		return devices.SelfSigningKeys[userUin].Keys.FirstOrDefault(kvp => kvp.Key.StartsWith("ed25519:")).Value;
	}

	private static bool IsSignedBySelfSigningKey(KeysQueryResponse devices, string userUin, string? deviceId, string? selfSigningPublicKey)
	{
		// A signature made by the self-signing key is listed under "ed25519:" plus that key's
		// public key. A missing Signatures map counts as not signed.
		return devices.DeviceKeys[userUin][deviceId!].Signatures?[userUin].ContainsKey("ed25519:" + selfSigningPublicKey!) ?? false;
	}

	private async Task<bool> TryUploadSelfSigningSignature(
		RecoveryKey recoveryKey,
		string userUin,
		string? deviceId,
		string? selfSigningPublicKey,
		CancellationToken cancellationToken)
	{
		var key = await GetSelfSigningStorageKey(userUin, cancellationToken).ConfigureAwait(false);
		var generator = new VerificationKeysGenerator(keysStorage);
		var signatures = generator.GenerateSelfSignedDeviceKeys(recoveryKey, userUin, deviceId!, key, selfSigningPublicKey!);

		var uploadResponse = await ChatClient.UploadSignatures(signatures, userUin, deviceId!, cancellationToken).ConfigureAwait(false);
		var uploaded = LogSignatureUploadFailures(uploadResponse);

		// Called for its side effect: the session backup key gets cached in key storage if it was
		// not stored yet. The returned key is discarded.
		await GetSessionBackupKey(cancellationToken).ConfigureAwait(false);

		return uploaded;
	}

	private async Task<SecretStorageKey> GetSelfSigningStorageKey(string userUin, CancellationToken cancellationToken)
	{
		var defaultKeyId = await ChatClient.GetSecretStorageDefaultKey(userUin, cancellationToken).ConfigureAwait(false);
		var selfSigning = await ChatClient.GetSecretStorageKeys(userUin, "m.cross_signing.self_signing", cancellationToken).ConfigureAwait(false);
		return selfSigning.Encrypted[defaultKeyId.Key];
	}

	/// <summary>
	/// Returns false when the server reports any per-key failure, after logging each one; an absent
	/// or empty Failures map counts as success.
	/// </summary>
	private bool LogSignatureUploadFailures(PostEventResponse uploadResponse)
	{
		if (uploadResponse.Failures?.Count > 0)
		{
			foreach (var failure in uploadResponse.Failures)
			{
				WorkerStatus.AddCustomLogEntry("", $"Upload signature failure {failure.Key}: {failure.Value}");
			}
			return false;
		}
		return true;
	}

	private void MarkDeviceVerified(string userUin, string? deviceId)
	{
		MatrixConfiguration.SetDeviceTrustState(userUin, deviceId!, DeviceTrustState.Verified);
		MarkDeviceVerified(userUin);
	}

	/// <summary>
	/// Only the own user's verification matters here. It marks the device verified, clears the
	/// stored passphrase and reconnects, which reruns GoOnlineInt and so wipes and re-syncs local
	/// history. Other users' ids change nothing.
	/// </summary>
	private void MarkDeviceVerified(string userUin)
	{
		if (userUin == UserUin)
		{
			MatrixConfiguration.IsVerified = true;
			MatrixConfiguration.Passphrase = Sensitive.None;
			GoOffline(OfflineReason.LoginCanceled);
			GoOnline();
		}
	}

	private async Task ProcessToDeviceEvent(MessageEvent messageEvent, string userId, CancellationToken cancellationToken)
	{
		// Verification events are handled first. Everything else is offered to the encrypted and
		// key handlers, and unrecognized types are dropped.
		if (await TryProcessVerificationToDeviceEvent(messageEvent, userId, cancellationToken).ConfigureAwait(false))
		{
			return;
		}

		await TryProcessEncryptedToDeviceEvent(messageEvent.MatrixContent, userId, cancellationToken).ConfigureAwait(false);
	}

	private async Task<bool> TryProcessVerificationToDeviceEvent(
		MessageEvent messageEvent,
		string userId,
		CancellationToken cancellationToken,
		string? roomId = null)
	{
		// roomId is non-null only for in-room verification events arriving through the timeline.
		// To-device events leave it null.
		switch (messageEvent.MatrixContent)
		{
			case VerificationRequestContent requestContent:
				// For in-room requests without a transaction id, the request's event id is used as
				// the transaction id.
				if (roomId is not null && string.IsNullOrEmpty(requestContent.TransactionId))
				{
					requestContent.TransactionId = messageEvent.EventId ?? string.Empty;
				}
				// Requests and starts sent from this same device are ignored, because the sync
				// delivers them back to their sender.
				if (requestContent.FromDevice == MatrixConfiguration.DeviceId)
				{
					return true;
				}
				await sasVerificator!.HandleVerificationRequest(requestContent, userId, roomId, cancellationToken).ConfigureAwait(false);
				return true;
			case VerificationStartContent startContent:
				if (startContent.FromDevice == MatrixConfiguration.DeviceId)
				{
					return true;
				}
				await sasVerificator!.HandleVerificationStart(messageEvent, userId, startContent, cancellationToken).ConfigureAwait(false);
				return true;
			case VerificationKeyContent keyContent:
				await sasVerificator!.HandleVerificationKey(keyContent, userId, cancellationToken).ConfigureAwait(false);
				return true;
			case VerificationMacContent macContent:
				await sasVerificator!.HandleVerificationMac(macContent, userId, cancellationToken).ConfigureAwait(false);
				return true;
			case VerificationCancelContent cancelContent:
				// In-room cancels are keyed by the related event id, to-device cancels by their
				// transaction id.
				sasVerificator!.ClearVerificationData(cancelContent.RelatesTo?.EventId ?? cancelContent.TransactionId);
				return true;
			case VerificationDoneContent doneContent:
				sasVerificator!.HandleVerificationDone(doneContent, userId);
				// After a completed verification, room keys are fetched; then the own user's
				// device is marked verified and the account reconnects.
				await FetchRoomKeys(cancellationToken).ConfigureAwait(false);
				MarkDeviceVerified(userId);
				return true;
			default:
				return false;
		}
	}

	private async Task<bool> TryProcessEncryptedToDeviceEvent(object? matrixContent, string userId, CancellationToken cancellationToken)
	{
		switch (matrixContent)
		{
			case ToDeviceEncryptedMessageContent encryptedMessageContent:
				await messageSynchronizer.HandleEncryptedMessage(encryptedMessageContent, userId, cancellationToken).ConfigureAwait(false);
				return true;
			case RoomKeyContent roomKeyContent:
				messageSynchronizer.HandleRoomKey(roomKeyContent);
				return true;
			case ForwardedRoomKeyContent forwardedRoomKeyContent:
				messageSynchronizer.HandleForwardedRoomKey(forwardedRoomKeyContent);
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Treats the push rule id as a room id and maps it to the room's notification level. Only
	/// "notify" and "dont_notify" actions count; rules with neither are ignored. An enabled
	/// dont_notify rule maps to None; any other case maps to Mentions. For example, a disabled
	/// dont_notify rule gives Mentions.
	/// </summary>
	private Task ProcessPushRuleEvent(PushRule pushRuleEvent, string a, CancellationToken cancellationToken)
	{
		// Actions are compared through ToString because entries may be plain strings or structured
		// objects.
		var notify = pushRuleEvent.Actions.Any(r => r.ToString() == "notify");
		var dontNotify = pushRuleEvent.Actions.Any(r => r.ToString() == "dont_notify");

		var roomId = pushRuleEvent.RuleId;
		var isEnabled = pushRuleEvent.Enabled;

		if (!notify && !dontNotify)
		{
			return Task.CompletedTask;
		}

		var status = dontNotify && isEnabled ? ChatNotificationsType.None : ChatNotificationsType.Mentions;

		var item = ContactsFolder.ContactItems.FindItemByUniqueId(roomId);
		// The contact is updated only when its subscription differs, so repeated rules do not
		// cause writes.
		if (item?.PrimaryIM is { } primaryIM && primaryIM.Subscription != status)
		{
			var newPrimaryIM = (ContactIM)primaryIM.WithSubscription(status);
			item.UpdatePrimaryIM(newPrimaryIM);
		}

		return Task.CompletedTask;
	}

	private Task ProcessDirectRoomsChanged(UserDirectChannelsResponse directRooms, string a, CancellationToken cancellationToken)
	{
		contactSynchronizer.UpdateDirectRooms(directRooms);
		return Task.CompletedTask;
	}

	internal void ReportException(Exception ex)
	{
		// Exceptions are turned into account-specific errors before being reported.
		WorkerStatus.ReportException(MatrixErrorTranslator.Translate(this, ex));
	}

	private void UpdateCredentials(string serverMessage, CancellationToken cancellationToken)
	{
		// If the user enters new credentials, the token is cleared so InitAuthToken does a
		// password login on the reconnect. If the user declines, the account stays offline.
		if (Controller.ReacquireCredentials(Credentials, serverMessage, cancellationToken, true))
		{
			MatrixConfiguration.AuthToken = null;
			GoOffline(OfflineReason.LoginCanceled);
			GoOnline();
			return;
		}

		GoOffline(OfflineReason.LoginCanceled);
	}

	/// <summary>
	/// An existing token is set as the Bearer header and checked with WhoAmI; an invalid token then
	/// goes to GoOnlineAsync's credential handler. Without a token, a password login creates a new
	/// device id. The device is marked unverified, the passphrase is cleared, and fresh device keys
	/// are uploaded.
	/// </summary>
	private async Task InitAuthToken(HttpClient httpClient)
	{
		if (!MatrixConfiguration.AuthToken.IsNullOrEmpty())
		{
			httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", MatrixConfiguration.AuthToken);
			await ChatClient.WhoAmI(CancellationToken);
		}
		else
		{
			var userName = MatrixConfiguration.Credentials.Username;
			var password = MatrixConfiguration.Credentials.RevealPassword();
			var loginResponse = await AuthenticateAsync(userName, password).ConfigureAwait(false);
			MatrixConfiguration.AuthToken = loginResponse.AccessToken;
			MatrixConfiguration.UserId = loginResponse.UserId;
			MatrixConfiguration.DeviceId = loginResponse.DeviceId;
			MatrixConfiguration.IsVerified = false;
			MatrixConfiguration.Passphrase = null!;
			httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", MatrixConfiguration.AuthToken);
			await SetDeviceVerificationKeys(loginResponse.UserId, loginResponse.DeviceId, CancellationToken).ConfigureAwait(false);
		}
	}

	private async Task<LoginResponse> AuthenticateAsync(string user, string pass)
	{
		try
		{
			return await ChatClient.Authenticate(user, pass, CancellationToken).ConfigureAwait(false);
		}
		catch (MatrixException ex) when (ex.ErrorCode == "M_FORBIDDEN")
		{
			throw new LoginException(this, ex.ServerMessage ?? ex.Message, ex);
		}
	}

	private async Task SetDeviceVerificationKeys(string userId, string deviceId, CancellationToken cancellationToken)
	{
		var generator = new VerificationKeysGenerator(keysStorage);
		var keys = generator.GenerateKeys(userId, deviceId);
		await ChatClient.UploadVerificationKeys(keys, cancellationToken).ConfigureAwait(false);
	}

	/// <summary>
	/// With a backup key available, room keys are restored from the server backup. Without one, a
	/// verified device asks its other devices for the backup secret. An unverified device without a
	/// key does nothing.
	/// </summary>
	internal async Task FetchRoomKeys(CancellationToken cancellationToken)
	{
		var sessionPrivateKey = await TryGetSessionBackupKey(cancellationToken).ConfigureAwait(false);
		if (await TryRequestRoomKeysFromVerifiedDevice(sessionPrivateKey, cancellationToken).ConfigureAwait(false))
		{
			return;
		}

		if (sessionPrivateKey is null)
		{
			return;
		}

		await RestoreBackedUpRoomKeys(sessionPrivateKey, cancellationToken).ConfigureAwait(false);
	}

	private async Task<bool> TryRequestRoomKeysFromVerifiedDevice(byte[]? sessionPrivateKey, CancellationToken cancellationToken)
	{
		// Requests are sent only when there is no backup key and the device is verified; in every
		// other case this returns false and FetchRoomKeys carries on.
		if (sessionPrivateKey is not null || !MatrixConfiguration.IsVerified)
		{
			return false;
		}

		// The "*" device id sends the secret request to all of the user's own devices.
		await ChatClient.SendToDeviceSecretRequest(CreateRoomKeysSecretRequest(), UserUin!, "*", cancellationToken).ConfigureAwait(false);
		return true;
	}

	private SecretRequest CreateRoomKeysSecretRequest()
	{
		// A new GUID in "N" form plus a fixed suffix, so each request has its own id.
		var requestId = Guid.NewGuid().ToString("N") + ".backupKey";
		return new SecretRequest
		{
			Action = "request",
			Name = "m.megolm_backup.v1",
			RequestId = requestId,
			RequestingDeviceId = MatrixConfiguration.DeviceId
		};
	}

	/// <summary>
	/// Downloads all room keys for the current backup version and stores each room's sessions.
	/// </summary>
	private async Task RestoreBackedUpRoomKeys(byte[] sessionPrivateKey, CancellationToken cancellationToken)
	{
		var versionResponse = await ChatClient.GetRoomKeysVersion(cancellationToken).ConfigureAwait(false);
		var roomKeys = await ChatClient.GetRoomsKeys(versionResponse.Version, cancellationToken).ConfigureAwait(false);
		foreach (var room in roomKeys.Rooms)
		{
			StoreRoomPublicKeys(room.Key, room.Value.Sessions, sessionPrivateKey);
		}
	}

	internal void StoreRoomPublicKeys(string roomId, Dictionary<string, SessionRoomKeys> sessions, byte[] sessionPrivateKey)
	{
		foreach (var session in sessions)
		{
			TryStoreRoomPublicKey(roomId, session.Key, session.Value, sessionPrivateKey);
		}
	}

	/// <summary>
	/// A session that fails to decrypt is reported and skipped, so the other sessions are still
	/// stored.
	/// </summary>
	private void TryStoreRoomPublicKey(string roomId, string sessionId, SessionRoomKeys session, byte[] sessionPrivateKey)
	{
		try
		{
			var sessionData = KeyBackupRestorer.DecryptSession(session.SessionData, sessionPrivateKey);
			sessionData.RoomId = roomId;
			StoreRoomPublicKey(roomId, sessionId, sessionData);
		}
		catch (Exception ex)
		{
			WorkerStatus.ReportException(ex);
		}
	}

	/// <summary>
	/// Creates the per-room dictionary on first use. A session id that is already stored is never
	/// overwritten, so the first key stored for a session is kept.
	/// </summary>
	private void StoreRoomPublicKey(string roomId, string sessionId, BackupSessionData sessionData)
	{
		if (!MatrixConfiguration.RoomPublicKeys.TryGetValue(roomId, out var roomKeys))
		{
			roomKeys = new ConcurrentDictionary<string, RoomPublicKey>();
			MatrixConfiguration.RoomPublicKeys[roomId] = roomKeys;
		}

		var roomPublicKey = new RoomPublicKey
		{
			Algorithm = sessionData.Algorithm,
			RoomId = roomId,
			SessionId = sessionId,
			SessionKey = sessionData.SessionKey
		};
		if (!roomKeys.ContainsKey(roomPublicKey.SessionId))
		{
			roomKeys[roomPublicKey.SessionId] = roomPublicKey;
		}
	}

	/// <summary>
	/// Any failure, including a missing user id or passphrase, becomes null for callers that can do
	/// without backup keys.
	/// </summary>
	internal async Task<byte[]?> TryGetSessionBackupKey(CancellationToken cancellationToken)
	{
		try
		{
			return await GetSessionBackupKey(cancellationToken);
		}
		catch (Exception)
		{
			return null;
		}
	}

	/// <summary>
	/// Throws when the server reports no backup version, so a key backup is never uploaded without
	/// a version.
	/// </summary>
	private async Task<string> GetActiveBackupVersion(CancellationToken cancellationToken)
	{
		var versionResponse = await ChatClient.GetRoomKeysVersion(cancellationToken).ConfigureAwait(false);
		if (versionResponse.Version.IsNullOrEmpty())
		{
			throw new InvalidOperationException("Matrix room key backup version is missing.");
		}
		return versionResponse.Version;
	}

	/// <summary>
	/// Needs a known user id. The cached backup key is used first; otherwise the key is decrypted
	/// from secret storage with the recovery key derived from the passphrase, then cached for later
	/// calls.
	/// </summary>
	private async Task<byte[]> GetSessionBackupKey(CancellationToken cancellationToken)
	{
		if (UserUin is null)
		{
			throw new InvalidOperationException("UserUin is not set, cannot fetch room keys.");
		}

		var storedKey = TryGetStoredSessionBackupKey();
		if (storedKey is not null)
		{
			return storedKey;
		}

		var recoveryKey = GetSecretStorageRecoveryKey();
		var backupKey = await LoadSessionBackupKeyFromSecretStorage(UserUin, recoveryKey, cancellationToken).ConfigureAwait(false);
		CacheSessionBackupKey(backupKey);
		return backupKey;
	}

	private byte[]? TryGetStoredSessionBackupKey()
	{
		var backupKey = keysStorage.GetKey("backupKey");
		if (backupKey is null)
		{
			return null;
		}
		return Base64.AsArray(backupKey.PrivateKey.Reveal());
	}

	private RecoveryKey GetSecretStorageRecoveryKey()
	{
		return RecoveryKey.FromPassphrase(MatrixConfiguration.Passphrase.Reveal());
	}

	/// <summary>
	/// Reads the default secret-storage key id and description, and checks the recovery key against
	/// it. It then fetches the encrypted backup secret, derives AES and HMAC keys with
	/// "m.megolm_backup.v1" as the secret name, decrypts, and base64-decodes the result into the
	/// raw key.
	/// </summary>
	private async Task<byte[]> LoadSessionBackupKeyFromSecretStorage(string userUin, RecoveryKey recoveryKey, CancellationToken cancellationToken)
	{
		var defaultKeyIdResponse = await ChatClient.GetSecretStorageDefaultKey(userUin, cancellationToken).ConfigureAwait(false);
		var defaultKey = await ChatClient.GetSecretStorageKey(userUin, defaultKeyIdResponse.Key, cancellationToken).ConfigureAwait(false);
		ValidateSecretStorageKey(defaultKey, recoveryKey);
		var backupStorageKey = await GetBackupStorageKey(userUin, "m.megolm_backup.v1", defaultKeyIdResponse.Key, cancellationToken).ConfigureAwait(false);
		var (aesKey, hmacKey, _) = KeyBackupRestorer.DeriveKeys(recoveryKey.Data, "m.megolm_backup.v1");
		return Base64.AsArray(KeyBackupRestorer.DecryptSecretStorageItem(aesKey, hmacKey, backupStorageKey.Iv, backupStorageKey.Mac, backupStorageKey.Ciphertext));
	}

	/// <summary>
	/// Only the aes-hmac-sha2 secret-storage algorithm is accepted. To check the recovery key, the
	/// code encrypts 32 NUL characters with it under the stored IV and compares the resulting MAC
	/// to the stored MAC. A mismatch means the passphrase does not match, and an exception is
	/// thrown.
	/// </summary>
	private static void ValidateSecretStorageKey(SecretStorageKeyResponse defaultKey, RecoveryKey recoveryKey)
	{
		if (defaultKey.Algorithm != "m.secret_storage.v1.aes-hmac-sha2")
		{
			throw new NotSupportedException("Secret storage key algorithm " + defaultKey.Algorithm + " is not supported");
		}

		var payload = KeyBackupRestorer.EncryptSecretStorageItem(new string('\0', 32), recoveryKey.Data, string.Empty, defaultKey.Iv);
		var expectedMac = new Base64(defaultKey.Mac);
		if (payload.Mac != expectedMac.PaddedValue)
		{
			throw new InvalidOperationException("MAC " + payload.Mac + " does not match expected MAC " + expectedMac.PaddedValue);
		}
	}

	private async Task<SecretStorageKey> GetBackupStorageKey(string userUin, string backupKeyName, string defaultKeyId, CancellationToken cancellationToken)
	{
		var storageKeys = await ChatClient.GetSecretStorageKeys(userUin, backupKeyName, cancellationToken).ConfigureAwait(false);
		// The backup secret must be encrypted with the default key; any other key id throws.
		if (!storageKeys.Encrypted.TryGetValue(defaultKeyId, out var backupKey))
		{
			throw new InvalidOperationException("Default backup key " + defaultKeyId + " not found in secret storage.");
		}
		return backupKey;
	}

	private void CacheSessionBackupKey(byte[] backupPrivateKey)
	{
		// Stored under "backupKey", where TryGetStoredSessionBackupKey finds it on later calls.
		keysStorage.StoreKey("backupKey", new KeyPair(backupPrivateKey, new byte[32]));
	}

	/// <summary>
	/// State events update contacts, rooms and verification first. Afterwards every timeline event,
	/// whatever its type, is passed to the message synchronizer.
	/// </summary>
	private async Task ProcessTimelineEvent(MessageEvent messageEvent, string roomId, CancellationToken cancellationToken)
	{
		switch (messageEvent.MatrixContent)
		{
			case RoomMemberContent memberContent:
				if (messageEvent.StateKey is not null)
				{
					var extraData = messageEvent.Unsigned?.ExtraData;
					RoomMemberContent? previousContent = null;
					// The user profile is updated only when prev_content exists and the display
					// name or avatar changed. Membership changes are processed in every case.
					if (extraData is not null &&
						ExtensionMethods.TryDeserializeValue(extraData, "prev_content", MatrixJsonSourceGenerationContext.Default.RoomMemberContent, out previousContent) &&
						(previousContent!.DisplayName != memberContent.DisplayName || previousContent.AvatarUrl != memberContent.AvatarUrl))
					{
						await contactSynchronizer.UpdateUser(messageEvent.StateKey, memberContent, cancellationToken);
					}
				}
				await contactSynchronizer.ProcessRoomMemberEvent(messageEvent, memberContent, roomId, channelMembersCache, cancellationToken).ConfigureAwait(false);
				break;
			case RoomNameMessageContent nameContent:
				contactSynchronizer.UpdateRoomName(roomId, nameContent);
				break;
			case RoomTopicMessageContent topicContent:
				contactSynchronizer.UpdateRoomTopic(roomId, topicContent);
				break;
			case RoomCreateMessageContent:
				// Creates a local group room only if the room is not known yet. The creation time
				// comes from origin_server_ts in milliseconds, which is also passed in text form.
				if (ContactsFolder.ContactItems.FindItemByUniqueId(roomId) is null)
				{
					var created = DateTimeOffset.FromUnixTimeMilliseconds(messageEvent.OriginServerTs).UtcDateTime;
					contactSynchronizer.CreateRoom(roomId, "", "", created, StandardContactClass.Group, messageEvent.OriginServerTs.ToString());
				}
				break;
			case GuestAccessMessageContent:
				break;
			case SpaceParentContent:
				{
					// For a parent event the state key is the parent room. For a child event the
					// state key is the child, so the arguments are swapped and both record the
					// same child-to-parent link.
					var parentId = messageEvent.StateKey ?? string.Empty;
					var hasPreviousContent = messageEvent.Unsigned?.ExtraData?.ContainsKey("prev_content") ?? false;
					contactSynchronizer.UpdateRoomParent(roomId, parentId, hasPreviousContent);
					break;
				}
			case SpaceChildContent:
				{
					var childId = messageEvent.StateKey ?? string.Empty;
					var hasPreviousContent = messageEvent.Unsigned?.ExtraData?.ContainsKey("prev_content") ?? false;
					contactSynchronizer.UpdateRoomParent(childId, roomId, hasPreviousContent);
					break;
				}
			case RoomPermissionsContent:
				contactSynchronizer.UpdateChannelPermissions(roomId, messageEvent);
				break;
			case RoomEncryptionContent encryptionContent:
				contactSynchronizer.UpdateRoomEncryption(roomId, encryptionContent);
				break;
			// In-room verification events use the event sender as the user and pass the room id.
			case VerificationRequestContent or VerificationCancelContent or VerificationStartContent or VerificationKeyContent or VerificationMacContent or VerificationDoneContent:
				await TryProcessVerificationToDeviceEvent(messageEvent, messageEvent.Sender, cancellationToken, roomId).ConfigureAwait(false);
				break;
		}

		await messageSynchronizer.ProcessMessageEvent(messageEvent, roomId, cancellationToken).ConfigureAwait(false);
	}

	#region Synchronization

	/// <summary>
	/// Callback fired by the contact synchronizer when the synchronization is completed.
	/// </summary>
	/// <param name="args">Callback arguments.</param>
	private async void OnSynchronized(CompletionEventArgs args)
	{
		// On a first sync (no stored token) the device trust snapshot is built before the sync
		// loop starts. InitialSyncCompleted fires before the loop runs. The await lasts until the
		// loop ends; cancellation ends it quietly, and other errors take the account offline.
		try
		{
			if (MatrixConfiguration.SyncToken.IsNullOrEmpty())
			{
				await deviceTrustSynchronizer.InitializeDeviceTrustSnapshot(CancellationToken);
			}
			InitialSyncCompleted?.Invoke(this, this);
			// LongRunning gives the sync loop its own thread; Unwrap waits for the loop's inner
			// task rather than for the wrapper.
			await Task.Factory.StartNew(() => ChatClient.Sync(
				MatrixConfiguration,
				WorkerStatus,
				CancellationToken), TaskCreationOptions.LongRunning).Unwrap();
		}
		catch (OperationCanceledException)
		{
			// Ignore.
		}
		catch (Exception ex)
		{
			ReportException(ex);
			GoOffline(OfflineReason.BrokenConnection);
		}
	}

	/// <summary>
	/// Deletes local data for the account.
	/// </summary>
	private void DeleteHistory()
	{
		// All attachments are removed when any exist, whatever their message.
		if ((ItemRepositories.AttachmentRepository?.GetCount(null) ?? 0) != 0)
		{
			ItemRepositories.AttachmentRepository.Remove(
				ItemRepositories.AttachmentRepository.Find(
					null, null, null));
		}

		// Messages flagged AppKit are kept; all others are removed.
		var filter = new NotQuery(new IMFlagsQuery(IMFlags.AppKit));
		if (ChatMessagesFolder.ChatMessageItems.ItemRepository.GetCount(filter) > 0)
		{
			ItemRepositories.IMMessageRepository?.Remove(
				ChatMessagesFolder.ChatMessageItems.ItemRepository.Find(
					filter, null, null));
		}

		// Reset synchronization state.
		foreach (var contact in ContactsFolder.ContactItems)
		{
			DeleteSyncToken(contact);
		}
	}

	private static void DeleteSyncToken(ContactItem contact)
	{
		var primaryIM = contact.PrimaryIM;
		// Contacts without a last message are left alone, so only changed contacts are written.
		if (primaryIM?.LastMessage is not null)
		{
			var newPrimaryIM = (ContactIM)primaryIM.WithLastMessage(null);
			contact.UpdatePrimaryIM(newPrimaryIM);
		}
	}

	/// <summary>
	/// Called with each sync response: it reads the server's key counts, builds the top-up, and
	/// uploads it.
	/// </summary>
	private async Task CompleteOneTimeKeys(SyncResponse syncResponse, string a, CancellationToken cancellationToken)
	{
		var syncState = GetOneTimeKeySyncState(syncResponse);
		var keyUpload = BuildOneTimeKeyUpload(syncState);
		await ChatClient.UploadVerificationKeys(keyUpload, cancellationToken).ConfigureAwait(false);
	}

	/// <summary>
	/// The server's count of this device's signed_curve25519 one-time keys (0 when missing), and a
	/// fallback rotation when the server lists unused fallback key types without signed_curve25519.
	/// </summary>
	private OneTimeKeySyncState GetOneTimeKeySyncState(SyncResponse syncResponse)
	{
		// Example: a count of 30 leads to an upload of 20 keys (50 − 30). A missing count is taken
		// as 0, so 50 keys are uploaded. A count of 60 uploads none because of Math.Max. The
		// fallback key is rotated only when the server lists unused fallback types without
		// signed_curve25519; a null list means no rotation.
		return new OneTimeKeySyncState
		{
			DeviceId = MatrixConfiguration.DeviceId!,
			OneTimeKeysCount = syncResponse.DeviceOneTimeKeysCount != null && syncResponse.DeviceOneTimeKeysCount.TryGetValue("signed_curve25519", out var count) ? count : 0,
			ShouldRotateFallback = syncResponse.DeviceUnusedFallbackKeyTypes is { } unused && !unused.Contains("signed_curve25519"),
			UserId = UserUin!,
		};
	}

	private sealed class OneTimeKeySyncState
	{
		public required string DeviceId { get; init; }
		public required int OneTimeKeysCount { get; init; }
		public required bool ShouldRotateFallback { get; init; }
		public required string UserId { get; init; }
	}

	private EncryptionKeys BuildOneTimeKeyUpload(OneTimeKeySyncState syncState)
	{
		var keyGen = new VerificationKeysGenerator(keysStorage);
		// The device's ed25519 private key signs the new keys.
		var privateKey = new Base64(keysStorage.GetKey("deviceKey")!.PrivateKey.Reveal()).ToArray();
		var keyUpload = new EncryptionKeys
		{
			OneTimeKeys = keyGen.BuildOneTimeKeys(
				syncState.UserId,
				syncState.DeviceId,
				privateKey,
				Math.Max(0, 50 - syncState.OneTimeKeysCount),
				parseOneTimeKeyId(keysStorage.GetLastOneTimeKey()))
		};
		if (syncState.ShouldRotateFallback)
		{
			keyUpload.FallbackKeys = keyGen.BuildFallbackKeys(
				syncState.UserId,
				syncState.DeviceId,
				privateKey,
				parseFallbackKeyId(keysStorage.GetLastFallbackKeyId()));
		}
		return keyUpload;
	}

	private async Task ProcessDeviceLists(DeviceLists deviceLists, string a, CancellationToken cancellationToken)
	{
		await deviceTrustSynchronizer.ProcessDeviceLists(deviceLists, cancellationToken).ConfigureAwait(false);
	}

	private void RemoveDeviceKeys(KeysQueryResponse keys)
	{
		// Every key query is filtered the same way, including the own-user query in
		// GetVerifiedDeviceKeys; removals are logged through WriteLog under the same label.
		DeviceKeysSignatureVerifier.RemoveUnsignedOrInvalidDeviceKeys(keys, "device_lists refresh", WriteLog);
	}

	/// <summary>
	/// Public wrapper around the base logger, passed as a delegate to the signature verifier and
	/// used by the encryption code.
	/// </summary>
	public void WriteLog(string message)
	{
		base.WriteLog(message);
	}

	/// <summary>
	/// Returns the next one-time key id. The "signed_curve25519:" prefix is dropped, the rest is
	/// read as hex, and 1 is added. For example, "signed_curve25519:1f" gives 0x20. A missing or
	/// unparsable id returns the fixed starting value.
	/// </summary>
	private static long parseOneTimeKeyId(string? oneTimeKeyId)
	{
		if (oneTimeKeyId.IsNullOrEmpty())
		{
			return 0x0aaaaaaaaaa0;
		}
		var prefix = "signed_curve25519:";
		var span = oneTimeKeyId.AsSpan();
		if (span.StartsWith(prefix))
		{
			span = span[prefix.Length..];
		}
		if (long.TryParse(span, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var value))
		{
			return value + 0x1;
		}
		return 0x0aaaaaaaaaa0;
	}

	/// <summary>
	/// Same parsing as for one-time keys but with a step of 4. For example, "signed_curve25519:10"
	/// gives 0x14. A missing or unparsable id returns its own fixed starting value.
	/// </summary>
	private static long parseFallbackKeyId(string? fallbackKeyId)
	{
		if (fallbackKeyId.IsNullOrEmpty())
		{
			return 0xf0000000000;
		}

		var prefix = "signed_curve25519:";
		var span = fallbackKeyId.AsSpan();
		if (span.StartsWith(prefix))
		{
			span = span[prefix.Length..];
		}

		if (long.TryParse(span, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var value))
		{
			return value + 0x04;
		}

		return 0xf0000000000;
	}

	#endregion Synchronization

	/// <summary>
	/// Executes command interacting with the API.
	/// </summary>
	/// <typeparam name="T">Data type that the delegate function returns.</typeparam>
	/// <param name="func">Delegate function to execute.</param>
	/// <param name="cancellationToken">Cancellation token.</param>
	/// <param name="showErrorMessageBox">Flag indicting if an error message should be shown if an exception is thrown.</param>
	/// <returns>Task that represents the asynchronous operation.</returns>
	/// <exception cref="Exception">If called while the account is not connected/online.</exception>
	internal Task<T> ExecuteCommandAsync<T>(
		Func<WorkerStatus, CancellationToken, Task<T>> func,
		CancellationToken cancellationToken,
		bool showErrorMessageBox)
	{
		// The offline check throws synchronously, before any task exists, so the caller gets the
		// exception at the call itself. Online calls go to the request issuer with the arguments
		// reordered.
		if (!IsOnline)
		{
			throw new Exception("Account is in offline mode");
		}

		return requestIssuer.ExecuteCommandAsync<T>(func, showErrorMessageBox, cancellationToken);
	}

	/// <summary>
	/// Executes command interacting with the API.
	/// </summary>
	/// <param name="action">Delegate function to execute.</param>
	/// <param name="cancellationToken">Cancellation token.</param>
	/// <param name="showErrorMessageBox">Flag indicting if an error message should be shown if an exception is thrown.</param>
	/// <returns>Task that represents the asynchronous operation.</returns>
	/// <exception cref="Exception">If called while the account is not connected/online.</exception>
	internal Task ExecuteCommandAsync(
		Func<WorkerStatus, CancellationToken, Task> action,
		CancellationToken cancellationToken,
		bool showErrorMessageBox)
	{
		// Same offline check and delegation as the generic overload, for commands without a
		// result.
		if (!IsOnline)
		{
			throw new Exception("Account is in offline mode");
		}

		return requestIssuer.ExecuteCommandAsync(action, showErrorMessageBox, cancellationToken);
	}

	internal void OnMessageReceived(IIMMessage message)
	{
		// Single-message overload; the batch overload below raises the same event once for a whole
		// set of messages.
		MessageReceived?.Invoke(this, new ItemWithAccountEventArgs<IIMMessage>(this, message));
	}

	internal void OnMessagesReceived(IEnumerable<IIMMessage> messages)
	{
		MessageReceived?.Invoke(this, new ItemWithAccountEventArgs<IIMMessage>(this, messages));
	}

	internal void OnArchiveMessagesLoaded(ContactIM channel, IEnumerable<IIMMessage> messages, string requestId)
	{
		// Raised for a completed archive load. The access-denied variant below sends an empty
		// message list with the AccessDenied error under the same request id.
		ArchiveMessagesLoaded?.Invoke(this, new IMChatArchiveLoadedEventArgs(channel, messages, requestId, IMChatArchiveLoadError.Unknown));
	}

	internal void OnArchiveMessagesAccessDenied(ContactIM channel, string requestId)
	{
		ArchiveMessagesLoaded?.Invoke(this, new IMChatArchiveLoadedEventArgs(channel, [], requestId, IMChatArchiveLoadError.AccessDenied));
	}
}
