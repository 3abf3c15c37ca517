/*
 * Runs one XMPP chat account on the Sharp.Xmpp client. It creates and authenticates a client,
 * keeps each contact's presence in a table keyed by bare JID, turns incoming messages, chat states
 * and archive pages into account events, and maps vCards to and from contact profiles. Connection
 * work runs off the caller's thread. A status change goes through ChangeIMOnlineStatus, which
 * rebuilds the client under connectionLock if needed and then starts a roster synchronization.
 * When that synchronization completes, the stored presence is replayed. Disconnect cancels pending
 * connects, drops the client and reports each contact in the presence table as offline. Many
 * channel, thread, reaction and reminder members of the IM interface return empty results, do
 * nothing or throw NotSupportedException.
 */
namespace RenriVel.Protocols.Jabber
{
	using System;
	using System.IO;
	using System.Xml;
	using Sgml;
	using Sharp.Xmpp;
	using Sharp.Xmpp.Im;
	using System.Xml.Linq;
	using Sharp.Xmpp.Extensions;
	using RenriVel.Contact;
	using RenriVel.Accounts;
	using RenriVel.Accounts.IM;
	using RenriVel.Mail;
	using System.Collections.Generic;
	using System.Collections.Concurrent;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;
	using RenriVel.Storage.Application.IM;
	using RenriVel.Storage.Application;
	using RenriVel.Storage.Data;
	using RenriVel.Storage.Application.Contact;
	using RenriVel.Storage.Contact.Data;
	using RenriVel.Storage.Synchronization;
	using RenriVel.Protocols.Jabber.Resources;
	using RenriVel.Protocols.Common;
	using RenriVel.Attachments;
	using RenriVel.Utils.Threading;
	using RenriVel.Streams;
	using RenriVel.IM;
	using Sharp.Xmpp.Client;
	using RenriVel.Commands;
	using RenriVel.Protocols.Gdata;
	using RenriVel.Utils.Text;
	using System.Diagnostics.CodeAnalysis;
	using System.Security.Authentication;
	using Sharp.Xmpp.Core;
	using CompletionStatus = RenriVel.Commands.CompletionStatus;
	using MessageType = RenriVel.IM.MessageType;
	using System.Text.Json;

	public sealed partial class JabberAccount : SynchronizableAccount, IIMAccount, IAccountWithTelemetryStatistics
	{
		/// <summary>
		/// A new empty dictionary is built on every read, so entries added by a caller are not
		/// kept.
		/// </summary>
		Dictionary<string, string> global::RenriVel.Accounts.IIMAccount.AllowedReactions => new();
		Task global::RenriVel.Accounts.IIMAccount.ArchiveChannel(string channelId) => throw new NotSupportedException();
		void global::RenriVel.Accounts.IIMAccount.ClearPassphrase() { }
		Task<string?> global::RenriVel.Accounts.IIMAccount.CreateChannel(CreateChannelInfo channelInfo) => throw new NotSupportedException();
		ChatMessagesContext global::RenriVel.Accounts.IIMAccount.CreateEmptyMessagesContext() => new ChatMessagesContext();
		string global::RenriVel.Accounts.IIMAccount.DecryptMessage(IIMMessage msg) => throw new NotSupportedException();
		Task global::RenriVel.Accounts.IIMAccount.DeleteChannel(string channelId) => throw new NotSupportedException();
		IReadOnlyDictionary<string, string> global::RenriVel.Accounts.IIMAccount.ForbiddenChannelNameCharacters => new Dictionary<string, string>();
		/// <summary>
		/// The member count is the number of URIs on the channel contact; no server request is
		/// made.
		/// </summary>
		Task<int> global::RenriVel.Accounts.IIMAccount.GetChannelMembersCount(IContact channel) => Task.FromResult(channel.URIs.Count);
		Task global::RenriVel.Accounts.IIMAccount.InviteChannelMembers(IEnumerable<ContactIM> users, string channelId) => throw new NotSupportedException();
		bool global::RenriVel.Accounts.IIMAccount.IsThreadUnread(string channelId, string thread) => false;
		Task global::RenriVel.Accounts.IIMAccount.JoinChannel(string channelId) => throw new NotSupportedException();
		Task global::RenriVel.Accounts.IIMAccount.KickChannelMember(ContactIM user, string channelId) => throw new NotSupportedException();
		Task global::RenriVel.Accounts.IIMAccount.LeaveChannel(string channelId) => throw new NotSupportedException();
		double? global::RenriVel.Accounts.IIMAccount.MaxEmojiVersion => null;
		int global::RenriVel.Accounts.IIMAccount.MaxStatusTextLength => 0;
		Task global::RenriVel.Accounts.IIMAccount.SaveMessage(string messageId, string channelId) => throw new NotSupportedException();
		/// <summary>
		/// Directory search always yields an empty page.
		/// </summary>
		Task<ChatPage<IContact>> global::RenriVel.Accounts.IIMAccount.SearchUsers(string? searchText, object? nextPage, CancellationToken cancellationToken)
		    => Task.FromResult(ChatPage<IContact>.Empty);
		Task global::RenriVel.Accounts.IIMAccount.Snooze(bool enable,
		    DateTime beginDate, DateTime endDate,
		    CancellationToken cancellationToken) => throw new NotSupportedException();
		/// <summary>
		/// No URI is turned into a local reference; callers always get null.
		/// </summary>
		Task<string?> global::RenriVel.Accounts.IIMAccount.TransformUriToLocal(Uri uri) => Task.FromResult<string?>(null);
		Task global::RenriVel.Accounts.IIMAccount.UnarchiveChannel(string channelId) => throw new NotSupportedException();
		Task global::RenriVel.Accounts.IIMAccount.UnsaveMessage(string messageId, string channelId) => throw new NotSupportedException();

		/// <summary>
		/// Pulls the server roster into ContactsFolder. It is also the contact item synchronizer
		/// that TryGetItemSynchronizer hands out.
		/// </summary>
		private readonly RosterSynchronizer rosterSynchronizer;
		/// <summary>
		/// Latest presence for each bare JID. The dictionary also serves as the lock for every
		/// presence read and write and for rosterSynchronized. Disconnect clears it.
		/// </summary>
		private readonly Dictionary<Jid, ExtendedOnlineStatus> onlineStatuses;
		/// <summary>
		/// Outgoing file offers that are waiting for the peer's answer. The key is the set of IQ
		/// ids sent for one file, with one id per target resource. HashSet keeps reference
		/// equality, so an entry is found by scanning for a set that contains the id, not by
		/// hashing a new set.
		/// </summary>
		private readonly ConcurrentDictionary<HashSet<string>, XmppImFileTransfer> outgoingTransfers;
		/// <summary>
		/// Transfers in progress, keyed by XMPP session id. The cancellation source is set only for
		/// incoming files accepted in AcceptIncomingFile; outgoing entries carry null.
		/// </summary>
		private readonly ConcurrentDictionary<string, (CancellationTokenSource transferCTS, XmppImFileTransfer transfer)> executingTransfers;
		/// <summary>
		/// Stays false from the start of each connect until the roster synchronization succeeds.
		/// While it is false, presence updates are only stored, and RosterSynchronized replays them
		/// later.
		/// </summary>
		private bool rosterSynchronized;
		/// <summary>
		/// Sent with each presence in ChangeIMOnlineStatus. It is updated from the own vCard at
		/// connect time and after SetProfile.
		/// </summary>
		private string OwnAvatarHash;
		/// <summary>
		/// Upper bound on connect rounds in CreateNewClientAndInit. Only a Retry result, which
		/// follows re-entered credentials after a failed login, starts another round.
		/// </summary>
		private const int maxClientInitializationAttempts = 5;
		public static readonly DateTime archiveThreshold = new DateTime(1998, 12, 31);
		/// <summary>
		/// Serializes creation, replacement and destruction of JabberClient.
		/// </summary>
		private readonly Lock connectionLock = new Lock();
		internal XmppClient JabberClient { get; private set; } = null;
		private ExtendedOnlineStatus LastUserStatus { get; set; } = null;
		/// <summary>
		/// Cancels a connect that is still running. Disconnect cancels it and, once it is
		/// cancelled, swaps in a fresh source for the next connect.
		/// </summary>
		private CancellationTokenSource connectCancelCTS = new();
		private Telemetry Telemetry { get; set; } = null;
		/// <summary>
		/// Cached answer of IsGoogle; null until it is first asked.
		/// </summary>
		private bool? isGoogle = null;

		public event EventHandler<IIMAccount> InitialSyncCompleted;
		public event EventHandler<PresenceStatusEventArgs> PresenceChanged;
		public event EventHandler<ItemWithAccountEventArgs<IIMMessage>> MessageReceived;
		public event EventHandler<IMContactAndStatusEventArgs> StatusChanged;
		public event EventHandler<IMChatStateChangedEventArgs> ChatStateChanged;
		public event EventHandler OwnAvatarChanged;
		public byte[] OwnAvatar { get; private set; }
		public event EventHandler<IMChatArchiveLoadedEventArgs> ArchiveMessagesLoaded;
		public event EventHandler<ContactIM> LastReadChanged;
		public event EventHandler<IMChannelMembersChangedEventArgs> ChannelMembersChanged;

		internal JabberAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, JabberAccountConfiguration configuration, IInteractionController controller)
			: base(localDataStore, roamingDataStore, bindingAccount, configuration, controller)
		{
			// The roster synchronizer is created before the folder id is assigned, but it only
			// reads the folder later.
			this.rosterSynchronizer = new RosterSynchronizer(this);
			// The roster is kept in the account folder, which the synchronizer works on only once it has an id.
			if (this.AccountFolder is { dataObject.UniqueId: null })
			{
				this.AccountFolder.dataObject.UniqueId = Guid.NewGuid().ToString();
				// Only the uniqueId property of the folder record is written back to storage.
				this.ItemRepositories.FolderRepository.Modify(null, new RenriVel.Storage.Data.IFolder[] { this.AccountFolder.dataObject }, ["uniqueId"]);
			}
			this.onlineStatuses = new Dictionary<Jid, ExtendedOnlineStatus>();
			this.outgoingTransfers = new ConcurrentDictionary<HashSet<string>, XmppImFileTransfer>();
			this.executingTransfers = new ConcurrentDictionary<string, (CancellationTokenSource transferCTS, XmppImFileTransfer transfer)>();
			// After the machine resumes, the connection is made anew.
			controller.ProcessResumed += Controller_ProcessResumed;
		}

		/// <summary>
		/// Runs on the thread pool, so the resume notification returns at once. If the account is
		/// online, the client is torn down and the connection rebuilt in a further queued task; if
		/// it is offline, nothing happens.
		/// </summary>
		private void Controller_ProcessResumed(object sender, EventArgs e)
		{
			_ = Task.Run(() =>
			{
				RunIfOnline(() =>
				{
					this.Disconnect();
					this.GoOnlineInt();
				},
				() =>
				{
				});
			});
		}

		/// <summary>
		/// Account-level synchronization does nothing. Contacts are kept current by the roster
		/// synchronizer, which connect and roster events start.
		/// </summary>
		public override void Synchronize(SynchronizationPriority priority)
		{
		}

		public override Task SynchronizeAsync(SynchronizationPriority priority, CancellationToken cancellationToken = default)
		{
			return Task.CompletedTask;
		}

		public override IFolderSynchronizer GetFolderSynchronizer(Storage.Application.Folder folder)
		{
			return null;
		}

		/// <summary>
		/// Only contact folders get a synchronizer. The as-cast yields null when T is not the
		/// roster synchronizer's item type, and the method then returns false.
		/// </summary>
		public override bool TryGetItemSynchronizer<T>(Storage.Application.Folder folder, FolderType resourceType, [NotNullWhen(true)] out IItemSynchronizer<T> synchronizer)
		{
			if (resourceType == FolderType.Contact)
			{
				synchronizer = this.rosterSynchronizer as IItemSynchronizer<T>;
				if (synchronizer != null)
				{
					return true;
				}
			}

			synchronizer = null;
			return false;
		}

		/// <summary>
		/// These are the states a user can pick; Invisible is not among them.
		/// </summary>
		public OnlineStatus[] SupportedStates { get; } =
		[
			OnlineStatus.Online,
			OnlineStatus.Away,
			OnlineStatus.NotAvailable,
			OnlineStatus.Offline
		];

		/// <summary>
		/// Looks a string up as a JID. It returns the stored status object itself, which callers
		/// such as JabberClient_ChatStateChanged change in place. For an invalid JID or an unknown
		/// contact it returns a new Unknown status with empty text, and that status is not stored.
		/// The lock is reentrant, so callers already holding it can call this.
		/// </summary>
		private ExtendedOnlineStatus GetUinOnlineStatus(string uin)
		{
			lock (this.onlineStatuses)
			{
				if (!Sharp.Xmpp.Jid.IsValid(uin))
				{
					return new ExtendedOnlineStatus(OnlineStatus.Unknown, string.Empty);
				}
				else if (this.onlineStatuses.ContainsKey(uin))
				{
					return this.onlineStatuses[uin];
				}
				else
				{
					return new ExtendedOnlineStatus(OnlineStatus.Unknown, string.Empty);
				}
			}
		}

		/// <summary>
		/// The resume handler is removed first, so a resume during teardown cannot start a
		/// reconnect. Then the client, any pending connect and telemetry are released, before the
		/// base class disposes.
		/// </summary>
		public override void Dispose()
		{
			this.Controller.ProcessResumed -= Controller_ProcessResumed;
			this.DestroyJabberClient();
			this.connectCancelCTS.CancelSafelyAndDispose();
			this.Telemetry?.Dispose();

			base.Dispose();
		}

		/// <summary>
		/// Handlers are removed before the client is disposed, so events from the old client no
		/// longer reach this account.
		/// </summary>
		private void DestroyJabberClient()
		{
			lock (this.connectionLock)
			{
				if (this.JabberClient != null)
				{
					this.UnregisterHandlers(this.JabberClient);
					this.JabberClient.Dispose();
					this.JabberClient = null;
				}
			}
		}

		/// <summary>
		/// Queues the work and returns at once. If the configured status is Unknown, Online is used
		/// instead. ChangeIMOnlineStatus connects when there is no authenticated client. If the
		/// account is no longer online afterwards, it is taken offline as a broken connection.
		/// Otherwise InitialSyncCompleted fires; this happens once the status is set, while the
		/// roster synchronization may still be running.
		/// </summary>
		protected override void GoOnlineInt()
		{
			_ = Task.Run(() =>
			{
				if (!this.IsOnline)
				{
					return;
				}

				var userStatus = this.JabberConfiguration.UserStatus == OnlineStatus.Unknown ? OnlineStatus.Online : this.JabberConfiguration.UserStatus;
				this.ChangeIMOnlineStatus(new ExtendedOnlineStatus(userStatus, this.Controller.GetDefaultIMStatusText(this)));

				if (!this.IsOnline)
				{
					WriteLogSafe("GoOnlineInt not online after ChangeIMOnlineStatus, going offline");
					this.GoOffline(OfflineReason.BrokenConnection);
				}
				else
				{
					this.InitialSyncCompleted?.Invoke(this, this);
				}
			});
		}

		/// <summary>
		/// Completion callback of roster synchronization. It acts only on success. Contacts now
		/// exist in the folder, so each stored presence can be resolved and raised as
		/// StatusChanged. The flag is set under the same lock that JabberClient_StatusChanged
		/// takes. A presence that arrives at the same time is therefore either stored first and
		/// replayed here, or raised directly after the flag is set; it is never dropped.
		/// </summary>
		private void RosterSynchronized(RenriVel.Commands.CompletionEventArgs completionStatus)
		{
			if (completionStatus.CompletionStatus != CompletionStatus.RanToCompletion)
			{
				return;
			}
			lock (this.onlineStatuses)
			{
				foreach (var onlineStatus in this.onlineStatuses)
				{
					this.OnStatusChanged(onlineStatus.Key, onlineStatus.Value);
				}
				this.rosterSynchronized = true;
			}
		}

		/// <summary>
		/// Does nothing without credentials. If no password is stored, the controller is asked for
		/// one, and a refusal ends the connect.
		/// </summary>
		private void CreateNewClientAndInit()
		{
			if (this.Credentials == null)
			{
				return;
			}
			if (!this.Credentials.PasswordIsSet)
			{
				if (!this.Controller.ReacquireCredentials(this.Credentials, string.Empty, CancellationToken.None))
				{
					return;
				}
			}

			// Reset before connecting, so presence that arrives during the new session is held
			// until its roster synchronization finishes.
			this.rosterSynchronized = false;
			// The lock is held for all rounds. Disconnect cancels connectCancelCTS before it takes
			// this lock, which wakes the wait below so the lock is released.
			lock (this.connectionLock)
			{
				for (int i = 0; i < maxClientInitializationAttempts; i++)
				{
					var initializedEvent = new ManualResetEvent(false);
					var cancelledEvent = new ManualResetEvent(false);
					// If the token is already cancelled, Register runs the callback at once, and
					// the wait returns immediately with Cancelled.
					var cancelRegistration = this.connectCancelCTS.Token.Register(() => cancelledEvent.Set());
					try
					{
						CreateClientResult result = CreateClientResult.Retry;

						// The blocking connect runs on its own thread so that it can be abandoned.
						// On cancellation this method goes on while that thread may still be
						// finishing.
						var thread = new Thread(() =>
						{
							result = this.TryCreateNewClientAndInitInternal(this.Credentials, this.connectCancelCTS.Token);
							initializedEvent.Set();
						});
						thread.Start();

						// Index 1 is cancelledEvent. If both events are already set, WaitAny
						// returns the lowest index, so a finished attempt wins over a
						// cancellation.
						if (WaitHandle.WaitAny([initializedEvent, cancelledEvent]) == 1)
						{
							result = CreateClientResult.Cancelled;
						}

						// After a successful connect, the roster is brought online and
						// synchronized in the background. Telemetry gets the server domain and the
						// comma-joined list of supported extensions.
						if (result == CreateClientResult.Success)
						{
							this.rosterSynchronizer.GoOnline();
							this.rosterSynchronizer.Synchronize(this.ContactsFolder, RenriVel.Storage.Synchronization.SynchronizationPriority.Background, RosterSynchronized);
							this.Telemetry?.Update(this.JabberClient?.Jid.Domain ?? string.Empty, string.Join(",", this.JabberClient?.SupportedExtensions(connectCancelCTS.Token) ?? []));
						}

						// Success, Failure, Cancelled and UserCancelled all end the loop. Only
						// Retry runs another round, so at most five rounds take place.
						if (result != CreateClientResult.Retry)
						{
							break;
						}
					}
					finally
					{
						cancelRegistration.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Outcome of one connect round. Retry means the user entered credentials again after an
		/// authentication failure. UserCancelled means the user declined to do so. Cancelled is set
		/// by the caller when the connect token fires.
		/// </summary>
		private enum CreateClientResult
		{
			Success,
			Failure,
			Retry,
			Cancelled,
			UserCancelled
		}

		/// <summary>
		/// Runs on the worker thread that CreateNewClientAndInit starts. It connects, turns on
		/// carbons, loads the own avatar, then classifies the server. Handlers are registered and
		/// the client is published as JabberClient only at the very end. A failure at any step
		/// therefore leaves no partly set-up client in JabberClient.
		/// </summary>
		private CreateClientResult TryCreateNewClientAndInitInternal(Credentials credentials, CancellationToken cancellationToken)
		{
			XmppClient newClient = null;
			try
			{
				newClient = new XmppClient(this.JabberConfiguration.Host, this.JabberConfiguration.ServerDomain, this.Credentials?.GetClientCredential(), this.JabberConfiguration.Port, !this.JabberConfiguration.UseSSL,
					(sender, certificate, chain, policyErrors) =>
					{
						// Certificate checks are handed to the controller together with the
						// configured host name.
						return this.Controller.ValidateCertificate(this.JabberConfiguration.Host, certificate, chain, policyErrors, cancellationToken);
					}, this.WriteLogSafe, () => this.Controller.CreateHttpClient(null, this.LoggingWriter, this.BindingAccount?.EnableAuthLog ?? false));
				// The id is the application name with spaces removed, a hyphen, and the GUID
				// string from index 5 on. A 36-character GUID leaves 31 characters, so for an
				// application named "My App" the id is "MyApp-" followed by 31 characters, and it
				// differs on every connect.
				var clientId = this.Controller.ApplicationName.Replace(" ", string.Empty) + "-" + Guid.NewGuid().ToString().Substring(5);
				newClient.Connect(cancellationToken, clientId, false);
				// With carbons on, copies of messages sent or received by the account's other
				// sessions also arrive here. JabberClient_Message handles them through
				// e.CarbonCopy.
				if (newClient.ServerSupportsExtension(Extension.MessageCarbons))
				{
					newClient.EnableMessageCarbons();
				}

				// Recorded now and passed to RegisterHandlers, which subscribes to chat state
				// events only when the server supports them.
				var supportsStateNotifications = newClient.ServerSupportsExtension(Extension.ChatStateNotifications);
				if (newClient.ServerSupportsExtension(Extension.VCardTemp))
				{
					try
					{
						// A null JID requests the account's own vCard, the same call SetProfile
						// uses before writing it back.
						var vcard = newClient.GetvCard(null, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
						var photo = vcard?.PHOTO?.FirstOrDefault();
						if (photo != null)
						{
							this.OwnAvatarHash = photo.PhotoHash;
							this.OwnAvatar = photo.PhotoData;
							// AvatarType is set to -1 when the server holds a photo and to null
							// when it does not; SetProfile keeps it the same way.
							this.JabberConfiguration.AvatarType = -1;
							this.OwnAvatarChanged?.Invoke(this, new EventArgs());
						}
						else
						{
							this.JabberConfiguration.AvatarType = null;
						}
					}
					catch (TaskCanceledException)
					{
					}
				}
				// In-band bytestreams are forced only for the host that IsGoogle recognises.
				newClient.FileTransferSettings.ForceInBandBytestreams = this.IsGoogle();

				if (newClient.ServerSupportsExtension(Extension.ServiceDiscovery))
				{
					var version = newClient.GetVersion(newClient.Jid.Domain, cancellationToken);
					// The server is classified by the software name its version query returns. For
					// two of the names, message archive management is switched off, but only while
					// the user has not set that option, which is why the null check comes first.
					if (version.Name.Equals("ejabberd", StringComparison.OrdinalIgnoreCase))
					{
						if (this.JabberConfiguration.DisableMessageArchiveManagement == null)
						{
							this.JabberConfiguration.DisableMessageArchiveManagement = true;
						}
						this.JabberConfiguration.ServerType = ServerType.ejabberd;
					}
					else if (version.Name.Contains("icewarp", StringComparison.OrdinalIgnoreCase))
					{
						// The text from the first space on is cut off, then the rest is compared
						// as a System.Version. For example, "13.1 build 5" becomes "13.1", which
						// is above the threshold because 13.1 is greater than 13.0. A string that
						// Version cannot parse throws and ends the attempt as Failure.
						var versionString = version.Version;
						var spacePos = versionString.IndexOf(' ');
						if (spacePos != -1)
						{
							versionString = versionString.Substring(0, spacePos);
						}

						if (new Version(versionString) >= new Version("13.0.3.1"))
						{
							this.JabberConfiguration.ServerType = ServerType.IceWarpWithArchiveSupport;
						}
						else
						{
							this.JabberConfiguration.ServerType = ServerType.IceWarp;
						}
					}
					else if (version.Name.Contains("smartermail", StringComparison.OrdinalIgnoreCase))
					{
						this.JabberConfiguration.ServerType = ServerType.SmarterMail;
					}
					else if (version.Name.Equals("xmpp.jp", StringComparison.OrdinalIgnoreCase))
					{
						if (this.JabberConfiguration.DisableMessageArchiveManagement == null)
						{
							this.JabberConfiguration.DisableMessageArchiveManagement = true;
						}
						this.JabberConfiguration.ServerType = ServerType.xmppjp;
					}
					else
					{
						this.JabberConfiguration.ServerType = ServerType.Other;
					}
				}

				// Handlers are attached before the client becomes visible as JabberClient.
				this.RegisterHandlers(newClient, supportsStateNotifications);

				this.JabberClient = newClient;
				return CreateClientResult.Success;
			}
			catch (AuthenticationException ex)
			{
				if (!this.Controller.ReacquireCredentials(credentials, ex.Message, cancellationToken))
				{
					return CreateClientResult.UserCancelled;
				}
				else
				{
					try
					{
						newClient?.Dispose();
					}
					catch
					{
					}

					return CreateClientResult.Retry;
				}
			}
			catch (Exception ex)
			{
				this.WriteLogSafe(ex.Message);
				try
				{
					newClient?.Dispose();
				}
				catch
				{
				}
				return CreateClientResult.Failure;
			}
		}

		/// <summary>
		/// The chat state handler is attached only when the server advertised support.
		/// UnregisterHandlers still removes it unconditionally, because removing a delegate that
		/// was never added has no effect.
		/// </summary>
		private void RegisterHandlers(XmppClient client, bool supportsStateNotifications)
		{
			client.Error += this.JabberClient_Error;
			client.StatusChanged += this.JabberClient_StatusChanged;
			client.PresencePhotoHashReceived += this.JabberClient_PresencePhotoHashReceived;
			client.SubscriptionRequest += this.JabberClient_SubscriptionRequest;
			client.SubscriptionApproved += this.JabberClient_SubscriptionApproved;
			client.RosterUpdated += this.JabberClient_RosterUpdated;
			client.Message += this.JabberClient_Message;
			client.FileTransferRequest += this.JabberClient_FileTransferRequest;
			client.FileTransferAborted += this.JabberClient_FileTransferAborted;
			client.FileTransferProgress += this.JabberClient_FileTransferProgress;
			if (supportsStateNotifications)
			{
				client.ChatStateChanged += this.JabberClient_ChatStateChanged;
			}
		}

		private void UnregisterHandlers(XmppClient client)
		{
			client.Error -= this.JabberClient_Error;
			client.StatusChanged -= this.JabberClient_StatusChanged;
			client.PresencePhotoHashReceived -= this.JabberClient_PresencePhotoHashReceived;
			client.SubscriptionRequest -= this.JabberClient_SubscriptionRequest;
			client.SubscriptionApproved -= this.JabberClient_SubscriptionApproved;
			client.RosterUpdated -= this.JabberClient_RosterUpdated;
			client.Message -= this.JabberClient_Message;
			client.FileTransferRequest -= this.JabberClient_FileTransferRequest;
			client.FileTransferAborted -= this.JabberClient_FileTransferAborted;
			client.FileTransferProgress -= this.JabberClient_FileTransferProgress;
			client.ChatStateChanged -= this.JabberClient_ChatStateChanged;
		}

		/// <summary>
		/// Fetches one page of the server archive for a contact, starting from the stored position;
		/// the first fetch starts at the configuration's creation time. A stanza counts as outgoing
		/// when its sender's bare JID is the account's own, and it is filed under the other party.
		/// Stanzas from JIDs with no contact become null and are filtered out by OfType.
		/// ArchiveMessagesLoaded fires even when the page is empty.
		/// </summary>
		public async Task GetArchivedMessages(ContactIM user, string requestId, CancellationToken cancellationToken)
		{
			if (!this.IsConnected() || !this.IsOnline)
			{
				return;
			}

			var archiveStartTime = this.LastArchiveMessageFetched(user);
			var request = new ArchiveFetchRequest(user, archiveStartTime.DateTimeFrom, archiveStartTime.LastMessageId, requestId);
			// The first read of a chat's archive starts its fetch status, which the read then updates.
			if (!this.JabberConfiguration.ArchiveStatus.ContainsKey(request.Im.Uin))
				this.JabberConfiguration.ArchiveStatus[request.Im.Uin] = archiveStartTime;
			var result = await this.JabberClient.RequestArchivedMessages(null, null, request.Im.Uin, request.QueryId, request.EndDate, request.StartDate, request.LastMessageId, cancellationToken).ConfigureAwait(false);
			// A stanza that carries a transfer request becomes a message with an attachment, the
			// same way as for live out-of-band transfers.
			var messages = result.Messages.Select(m =>
			{
				var flags = ((Stanza)m).From.GetBareJid() == this.JabberClient.Jid.GetBareJid() ? IMFlags.Outgoing : IMFlags.Incoming;
				var contactJid = flags == IMFlags.Incoming ? ((Stanza)m).From.GetBareJid() : ((Stanza)m).To.GetBareJid();
				var contact = this.GetContactForJid(contactJid);
				if (contact != null && contact.PrimaryIM != null)
				{
					if (m.TransferRequest != null)
					{
						return CreateMessageFromIceWarpOOBTransfer(m.TransferRequest, flags, MessageType.FileTransfer, contactJid, contact);
					}
					else
					{
						return new IMMessageComposer(contact.DataObject.Oid, contact, contact, IMType.Jabber, contact.PrimaryIM.Uin, flags, m.Timestamp.ToUniversalTime(), m.Thread ?? string.Empty, m.Subject ?? string.Empty, m.Body ?? string.Empty, MessageType.FileTransfer, GenerateMessageUniqueId(m));
					}
				}
				return null;
			}).OfType<IIMMessage>().ToList();

			// The page's First marker is stored as LastMessageId, which the next call reads back
			// through LastArchiveMessageFetched to continue.
			this.JabberConfiguration.ArchiveStatus[request.Im.Uin].LastMessageId = result.First;
			this.JabberConfiguration.ArchiveStatus[request.Im.Uin].TotalMessages = result.Count;
			// ReceivedMessages adds up only the messages that were kept. For example, pages that
			// keep 50 and then 30 messages give 50 and then 80; with a TotalMessages of 120,
			// HasArchivedMessages still reports more.
			if (JabberConfiguration.ArchiveStatus[request.Im.Uin].ReceivedMessages == null)
			{
				JabberConfiguration.ArchiveStatus[request.Im.Uin].ReceivedMessages = messages.Count;
			}
			else
			{
				JabberConfiguration.ArchiveStatus[request.Im.Uin].ReceivedMessages += messages.Count;
			}

			if (messages.Count > 0)
			{
				// The sender's LastSend moves forward to the newest time in the batch and never
				// moves back.
				var latestMessage = messages.OrderByDescending(m => m.Time).First();
				if (latestMessage.Sender is ContactItem sender && sender.LastSend < latestMessage.Time)
				{
					sender.LastSend = latestMessage.Time;
				}
				this.MessageReceived?.Invoke(this, new ItemWithAccountEventArgs<IIMMessage>(this, messages));
			}
			this.ArchiveMessagesLoaded?.Invoke(this, new IMChatArchiveLoadedEventArgs(request.Im, messages, requestId, IMChatArchiveLoadError.None));
		}

		/// <summary>
		/// Also handed to XmppClient as its log sink. Any failure while writing the log is
		/// swallowed, so logging cannot break a connection.
		/// </summary>
		private void WriteLogSafe(string text)
		{
			try
			{
				this.LoggingWriter?.WriteLine(text);
			}
			catch
			{
			}
		}

		public override AccountType AccountType => AccountType.Chat;

		public IAccountConfigurationWithIM IMConfiguration
		{
			get
			{
				return (IAccountConfigurationWithIM)this.Configuration;
			}
		}
		private Storage.Application.PrivacyList.PrivacyListManager privacyListManager;
		/// <summary>
		/// The privacy list manager is created on first use.
		/// </summary>
		public Storage.Application.PrivacyList.PrivacyListManager PrivacyListManager => privacyListManager ??= new Storage.Application.PrivacyList.PrivacyListManager(this);
		public Storage.Application.PrivacyList.PrivacyList PrimaryPrivacyList => PrivacyListManager.GetPrivacyList(IMConfiguration.PrimaryPrivacyListName);
		public Storage.Application.PrivacyList.PrivacyList InvisibilityPrivacyList => PrivacyListManager.GetPrivacyList(IMConfiguration.InvisibilityPrivacyListName);
		public JabberAccountConfiguration JabberConfiguration
		{
			get
			{
				return (JabberAccountConfiguration)this.Configuration;
			}
		}

		/// <summary>
		/// Null while there is no client.
		/// </summary>
		public string Jid => (string)this.JabberClient?.Jid;

		/// <summary>
		/// Computed on every read. Profile and archive capabilities are added only while connected
		/// with the server's extensions loaded. The archive also needs three things: the option not
		/// explicitly disabled (null counts as allowed), a server other than the older of the two
		/// versioned server types, and archive management advertised by the server.
		/// </summary>
		public IMAccountCapabilities Capabilities
		{
			get
			{
				var capabilities = IMAccountCapabilities.OpenChat | IMAccountCapabilities.SupportsPrivateChannels | IMAccountCapabilities.FileTransfer | IMAccountCapabilities.ContactListUpdate | IMAccountCapabilities.ManageChatContacts;
				if (this.JabberConfiguration.ServerType != ServerType.SmarterMail)
				{
					capabilities |= IMAccountCapabilities.SupportsChannels;
				}
				if (this.IsConnected() && this.JabberClient.ExtensionsLoaded)
				{
					if (this.JabberClient.ServerSupportsExtension(Extension.VCardTemp))
					{
						capabilities |= IMAccountCapabilities.ProfileInfo;
					}
					if ((this.JabberConfiguration.DisableMessageArchiveManagement != true) &&
						(this.JabberConfiguration.ServerType != ServerType.IceWarp) &&
						this.JabberClient.ServerSupportsExtension(Extension.MessageArchiveManagement))
					{
						capabilities |= IMAccountCapabilities.MessageArchive;
					}
				}
				return capabilities;
			}
		}
		/// <summary>
		/// Returns false without the archive capability and true before any counts are known. After
		/// that it compares the counts: 120 total against 80 received gives true, while 80 against
		/// 80 gives false.
		/// </summary>
		public bool HasArchivedMessages(ContactIM contactIm)
		{
			if ((Capabilities & IMAccountCapabilities.MessageArchive) != IMAccountCapabilities.MessageArchive)
			{
				return false;
			}

			var archiveResult = this.LastArchiveMessageFetched(contactIm);
			if (archiveResult.TotalMessages.HasValue && archiveResult.ReceivedMessages.HasValue)
			{
				return archiveResult.TotalMessages.Value > archiveResult.ReceivedMessages.Value;
			}
			return true;
		}

		/// <summary>
		/// Wraps the base version so that the online action is queued on the thread pool and
		/// callers, often event handlers, return without waiting. The offline action is passed
		/// through unchanged.
		/// </summary>
		private void RunIfOnline(System.Action actionIfOnline, System.Action actionIfOffline)
		{
			base.RunIfOnline(() =>
			{
				if (actionIfOnline != null)
				{
					_ = Task.Run(actionIfOnline);
				}
			}, actionIfOffline);
		}

		/// <summary>
		/// For a contact that has never been fetched, a new position at the configuration's
		/// creation time with no message id is returned. It is not stored here; GetArchivedMessages
		/// stores it.
		/// </summary>
		private ArchiveFetchResult LastArchiveMessageFetched(ContactIM im)
		{
			if (!this.JabberConfiguration.ArchiveStatus.ContainsKey(im.SpecificUin))
			{
				return new ArchiveFetchResult() { DateTimeFrom = this.JabberConfiguration.CreationTime, LastMessageId = null };
			}
			return this.JabberConfiguration.ArchiveStatus[im.SpecificUin];
		}

		/// <summary>
		/// With both arguments null, all local history is deleted and every archive position is
		/// reset to the current time, so later fetches start after the deletion. With both set,
		/// only that contact's history is deleted. A mix of null and non-null does nothing.
		/// </summary>
		public void DeleteHistory(IMType? type, string uin)
		{
			if (type == null && uin == null)
			{
				new IMHistory(this).DeleteHistory();
				foreach (var key in this.JabberConfiguration.ArchiveStatus.Keys)
				{
					this.JabberConfiguration.ArchiveStatus[key] = new ArchiveFetchResult() { DateTimeFrom = DateTime.UtcNow, LastMessageId = null };
				}
			}
			else if (type != null && uin != null)
			{
				new IMHistory(this).DeleteHistory(type.Value, uin);
				this.JabberConfiguration.ArchiveStatus[uin] = new ArchiveFetchResult() { DateTimeFrom = DateTime.UtcNow, LastMessageId = null };
			}
		}

		/// <summary>
		/// Only thread-less reads count. A contact marked unread by SetUnread, shown by an
		/// UnreadCount of -1, is reset to 0 and its last-read marker cleared. Other counts are left
		/// as they are.
		/// </summary>
		public void SetLastRead(ContactIM user, string lastRead, string thread)
		{
			if (!string.IsNullOrEmpty(thread))
			{
				return;
			}
			var contact = this.ContactsFolder.ContactItems.FindItemByUniqueId(user.Uin);
			if (contact?.PrimaryIM == null)
			{
				return;
			}
			var im = contact.PrimaryIM;
			if (im.UnreadCount == -1)
			{
				contact.UpdatePrimaryIM(im.WithUnreadCount(0).WithLastRead(null));
			}
		}
		public bool CanReplyToMessage(ContactIM channel)
		{
			return false;
		}

		/// <summary>
		/// Only one-person chats exist. The existing contact is returned, which may be null if that
		/// user is not in the folder.
		/// </summary>
		public Task<IContact> OpenMultichat(ContactIM[] users)
		{
			if (users.Length == 0)
			{
				throw new NotSupportedException("Empty chat not supported");
			}
			if (users.Length > 1)
			{
				throw new NotSupportedException("Multichat not supported");
			}

			return Task.FromResult((IContact)this.ContactsFolder.ContactItems.FindItemByUniqueId(users[0].Uin));
		}

		/// <summary>
		/// Channels come only from Capabilities, so servers of the type that lacks them get no
		/// actions at all.
		/// </summary>
		public ChatChannelActionType GetSupportedChannelActions(ChannelInfo e, IContact selectedMember)
		{
			if ((this.Capabilities & IMAccountCapabilities.SupportsChannels) != IMAccountCapabilities.SupportsChannels)
			{
				return ChatChannelActionType.None;
			}
			return ChatChannelActionType.ViewProfile;
		}

		public ChatMessageActionType GetSupportedMessageActions(IIMMessage e)
		{
			return ChatMessageActionType.None;
		}

		/// <summary>
		/// Both contacts and chats live in the account folder. Any other folder type yields an
		/// empty sequence.
		/// </summary>
		public override IEnumerable<Storage.Application.Folder> GetHomeSet(FolderType folderType)
		{
			if (folderType.HasFlag(FolderType.Contact) || folderType.HasFlag(FolderType.Chat))
			{
				if (this.AccountFolder != null)
				{
					yield return this.AccountFolder;
				}
			}
			yield break;
		}

		public override string GetSpecialFolderPath(SpecialFolderType type)
		{
			return null;
		}

		public override Storage.Application.Folder GetSpecialFolder(SpecialFolderType type, bool create)
		{
			return null;
		}

		public override SpecialFolderType GetSpecialFolderType(Storage.Application.Folder folder)
		{
			return SpecialFolderType.Undefined;
		}

		public override string ToString()
		{
			return this.Configuration.AccountName;
		}

		public string UserUin
		{
			get
			{
				return this.Configuration.Credentials.Username;
			}
		}

		public Storage.Application.Folder ContactsFolder => this.GetHomeFolder(FolderType.Contact);

		/// <summary>
		/// Reads as Offline until a status has been applied. A set takes effect asynchronously and
		/// only while online, connecting first if needed.
		/// </summary>
		public ExtendedOnlineStatus Status
		{
			get
			{
				return this.LastUserStatus ?? new ExtendedOnlineStatus(OnlineStatus.Offline, string.Empty);
			}
			set
			{
				RunIfOnline(() =>
					{
						this.ChangeIMOnlineStatus(value);
					},
					null);
			}
		}

		public ReadOnlyDictionary<string, string> CustomEmoji { get; } = new ReadOnlyDictionary<string, string>(new Dictionary<string, string>());

		public ChatSpecialFolderType SupportedSpecialFolderTypes => ChatSpecialFolderType.RecentChats | ChatSpecialFolderType.Directory;
		public ChatAllowedTextFormatting AllowedTextFormatting => ChatAllowedTextFormatting.None;

		public ExtendedOnlineStatus GetUinOnlineStatus(ContactIM user)
		{
			return this.GetUinOnlineStatus(user.Uin);
		}

		/// <summary>
		/// Replaces any stored presence for the bare JID, including its resources, with
		/// NotAuthorized.
		/// </summary>
		internal void StoreUnauthorizedStatus(Jid jid)
		{
			lock (this.onlineStatuses)
			{
				this.onlineStatuses[jid.GetBareJid()] = new ExtendedOnlineStatus(OnlineStatus.NotAuthorized, string.Empty);
			}
		}

		/// <summary>
		/// When not connected, an error is shown and completed is never called. Otherwise the work
		/// runs in the background: the text is reduced to plain text and sent as a chat stanza. For
		/// a channel message it is also stored in local history with the Archive flag and raised as
		/// MessageReceived, so the sent message shows up. Its id falls back to the stanza id. If
		/// the account is offline, completed reports Aborted.
		/// </summary>
		public void SendMessage(IIMMessage msg, System.Action<CompletionEventArgs> completed)
		{
			if (!IsConnected())
			{
				base.Controller.ShowErrorMessage(Jabber_base.YouAreNotConnectedToAJabberAccount);
				return;
			}

			var sendMethod = new System.Action(() =>
			{
				var messageText = FormatMessageText(msg.Message);
				var stanza = new Sharp.Xmpp.Im.Message(msg.UserUIN, messageText, null, null, Sharp.Xmpp.Im.MessageType.Chat);
				this.JabberClient.SendMessage(stanza);
				if (msg.Sender is ContactItem contact)
				{
					contact.LastSend = DateTime.UtcNow;
				}
				if (msg.Channel is not null)
				{
					var newMessage = new IMMessageComposer(msg.Channel.PrimaryIM.ContactOid, msg.Channel, msg.Channel, msg.IMType, msg.UserUIN, msg.Flags, msg.Time, msg.Thread, msg.Subject, messageText, msg.MessageType | MessageType.Archive, msg.UniqueId ?? stanza.Id, msg.ThreadInfo, msg.Attachments, msg.Reactions);
					IIMMessage message = new IMHistory(this).AddIMMessage(newMessage);
					this.MessageReceived?.Invoke(this, new ItemWithAccountEventArgs<IIMMessage>(this, message));
				}
				completed?.Invoke(new CompletionEventArgs(CompletionStatus.RanToCompletion));
			});

			RunIfOnline(sendMethod, () => completed?.Invoke(new CompletionEventArgs(CompletionStatus.Aborted)));
		}

		/// <summary>
		/// Parses the text as HTML and keeps only text and whitespace. A br element becomes a
		/// newline, and an img element is replaced by its src. For example,
		/// "Hi&lt;br&gt;&lt;b&gt;you&lt;/b&gt;&lt;img src=\"a.png\"&gt;" gives "Hi", a newline,
		/// then "youa.png". Null or empty input gives an empty string.
		/// </summary>
		private string FormatMessageText(string message)
		{
			if (string.IsNullOrEmpty(message))
			{
				return string.Empty;
			}

			var builder = StringBuilderCache.Acquire(message.Length);
			using (var parser = new SgmlReader())
			{
				using (var messageReader = new StringReader(message))
				{
					parser.InputStream = messageReader;
					parser.DocType = "HTML";

					while (parser.Read())
					{
						switch (parser.NodeType)
						{
							case XmlNodeType.Element:
								if (parser.Name == "br")
								{
									builder.Append(Environment.NewLine);
								}
								else if (parser.Name == "img")
								{
									var src = parser.GetAttribute("src");

									// Relative sources are kept, and absolute ones unless their
									// scheme is "img". A src that cannot be parsed is dropped.
									if (Uri.TryCreate(src, UriKind.RelativeOrAbsolute, out var uri) && (!uri.IsAbsoluteUri || uri.Scheme != "img"))
									{
										builder.Append(src);
									}
								}
								break;
							case XmlNodeType.Text:
							case XmlNodeType.Whitespace:
								builder.Append(parser.Value);
								break;
						}
					}

					return StringBuilderCache.GetStringAndRelease(builder);
				}
			}
		}

		/// <summary>
		/// Nothing is sent when the server lacks chat state support or the state has no XMPP
		/// equivalent.
		/// </summary>
		public void SendChatStateChangeNotification(ContactIM user, ChatStateType state, string threadId)
		{
			if (!IsConnected())
			{
				base.Controller.ShowErrorMessage(Jabber_base.YouAreNotConnectedToAJabberAccount);
				return;
			}
			if (!this.JabberClient.ServerSupportsExtension(Extension.ChatStateNotifications))
			{
				return;
			}
			RunIfOnline(() =>
				{
					var chatState = Common.ChatStateToChatStateType(state);
					if (chatState.HasValue)
					{
						this.JabberClient.SetChatState(user.Uin, Sharp.Xmpp.Im.MessageType.Chat, chatState.Value);
					}
				}, null);
		}

		/// <summary>
		/// Adds the user to the roster in a single group, then asks for presence subscription.
		/// </summary>
		public void AddContact(ContactIM user)
		{
			if (!IsConnected())
			{
				base.Controller.ShowErrorMessage(Jabber_base.YouAreNotConnectedToAJabberAccount);
				return;
			}
			RunIfOnline(() =>
				{
					var contact = new Sharp.Xmpp.Im.RosterItem(user.Uin, user.DisplayName, [user.Group]);
					this.JabberClient.Im.AddToRoster(contact);
					this.JabberClient.Im.RequestSubscription(user.Uin);
				}, null);
		}

		/// <summary>
		/// The invisibility list while the own status is invisible, the primary list otherwise.
		/// </summary>
		public Storage.Application.PrivacyList.PrivacyList CurrentPrivacyList => Status.Status == OnlineStatus.Invisible ? InvisibilityPrivacyList : PrimaryPrivacyList;

		/// <summary>
		/// Renaming and regrouping re-post the roster item with the new name or group; the server then
		/// pushes the changed roster.
		/// </summary>
		public void RenameContact(ContactIM im, string newName)
		{
			RunIfOnline(() => this.JabberClient.Im.AddToRoster(new Sharp.Xmpp.Im.RosterItem(im.Uin, newName, [im.Group])), null);
		}

		public void SetContactGroup(ContactIM im, string newGroupName)
		{
			// An empty group name posts the item with no groups at all.
			RunIfOnline(() => this.JabberClient.Im.AddToRoster(new Sharp.Xmpp.Im.RosterItem(im.Uin, im.DisplayName, string.IsNullOrEmpty(newGroupName) ? [] : [newGroupName])), null);
		}

		/// <summary>
		/// Approves the contact's request. With subscribe set, it also asks for the contact's
		/// presence; RequestAuthorization checks the connection again and queues its own task.
		/// </summary>
		public void GrantAuthorization(ContactIM im, bool subscribe)
		{
			if (!IsConnected())
			{
				base.Controller.ShowErrorMessage(Jabber_base.YouAreNotConnectedToAJabberAccount);
				return;
			}
			RunIfOnline(() =>
			{
				this.JabberClient.Im.ApproveSubscriptionRequest(im.Uin);
				if (subscribe)
				{
					this.RequestAuthorization(im);
				}
			}, null);
		}

		public void RequestAuthorization(ContactIM im)
		{
			if (!IsConnected())
			{
				base.Controller.ShowErrorMessage(Jabber_base.YouAreNotConnectedToAJabberAccount);
				return;
			}
			RunIfOnline(() =>
			{
				this.JabberClient.Im.RequestSubscription(im.Uin);
			}, null);
		}

		/// <summary>
		/// Refuses the subscription, then removes the contact from the roster. Errors during the
		/// removal are ignored.
		/// </summary>
		public void RemoveAuthorization(ContactIM im)
		{
			if (!IsConnected())
			{
				base.Controller.ShowErrorMessage(Jabber_base.YouAreNotConnectedToAJabberAccount);
				return;
			}
			RunIfOnline(() =>
				{
					this.JabberClient.Im.RefuseSubscriptionRequest(im.Uin);
					try
					{
						this.JabberClient.RemoveContact(im.Uin);
					}
					catch
					{
					}
				}, null);
		}
		/// <summary>
		/// Returns null when not connected or on any error, and an empty contact when the server
		/// has no vCard. Only the first entry of each list field is mapped. ROLE fills Title and
		/// TITLE fills Profession, matching SetProfile. An email is kept only if it parses as an
		/// address, and the birthday is parsed with the current culture.
		/// </summary>
		public async Task<IContact> GetProfile(string uin, CancellationToken cancellationToken)
		{
			if (!this.IsConnected())
			{
				return null;
			}

			try
			{
				var vcard = await this.JabberClient.GetvCard(uin, cancellationToken).ConfigureAwait(false);
				if (vcard == null)
				{
					return new ContactComposer(ContactType.Contact);
				}

				var result = new ContactComposer(ContactType.Contact)
				{
					FileAs = vcard.FN ?? string.Empty,
					Name = new ContactName(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, vcard.NICKNAME?.FirstOrDefault() ?? string.Empty, string.Empty, string.Empty),
					Title = vcard.ROLE?.FirstOrDefault() ?? string.Empty,
					Profession = vcard.TITLE?.FirstOrDefault() ?? string.Empty,
					Description = vcard.DESC?.FirstOrDefault() ?? string.Empty
				};

				var tel = vcard.TEL?.FirstOrDefault();
				if (tel != null)
				{
					result.Telephones.Add(new ContactTelephone(string.Empty, tel.NUMBER, string.Empty, string.Empty, string.Empty));
				}

				var url = vcard.URL?.FirstOrDefault();
				if (url != null)
				{
					result.URIs.Add(new ContactHomepage(url, string.Empty, string.Empty));
				}

				var email = vcard.EMAIL?.FirstOrDefault();
				if (email != null && MailAddress.TryCreate(email.USERID, out MailAddress emailAddress))
				{
					result.Emails.Add(new ContactEmail(emailAddress, string.Empty, string.Empty));
				}

				var org = vcard.ORG?.FirstOrDefault();
				if (org != null)
				{
					result.Organization = org.ORGNAME ?? string.Empty;
					result.Department = org.ORGUNIT?.FirstOrDefault() ?? string.Empty;
				}

				var adr = vcard.ADR?.FirstOrDefault();
				if (adr != null)
				{
					result.Addresses.Add(new ContactAddress(
						string.Empty, adr.STREET ?? string.Empty,
						adr.LOCALITY ?? string.Empty, adr.REGION ?? string.Empty,
						adr.CTRY ?? string.Empty, adr.PCODE ?? string.Empty,
						string.Empty, string.Empty, string.Empty));
				}

				var birthday = vcard.BDAY?.FirstOrDefault() ?? string.Empty;
				if (DateTime.TryParse(birthday, out var bday))
				{
					result.Birthday = bday;
				}

				result.Avatar = vcard.PHOTO?.FirstOrDefault()?.PhotoData;
				return result;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Reads the own vCard first, so fields this method does not map survive the write. List
		/// fields go through bb, which replaces only their first entry.
		/// </summary>
		public async Task<bool> SetProfile(IContact contact)
		{
			if (!this.IsConnected())
			{
				base.Controller.ShowErrorMessage(Jabber_base.YouAreNotConnectedToAJabberAccount);
				return false;
			}

			try
			{
				var vcard = await this.JabberClient.GetvCard(null, default).ConfigureAwait(false);
				if (vcard == null)
				{
					vcard = new VCardObject();
				}

				vcard.FN = contact.FileAs;
				vcard.NICKNAME = bb(vcard.NICKNAME, contact.Name.NickName);
				vcard.ROLE = bb(vcard.ROLE, contact.Title);
				vcard.TITLE = bb(vcard.TITLE, contact.Profession);
				vcard.DESC = bb(vcard.DESC, contact.Description);

				var tel = contact.Telephones.FirstOrDefault();
				vcard.TEL = bb(vcard.TEL, tel != null ? new Tel() { NUMBER = tel.Telephone } : null);
				vcard.URL = bb(vcard.URL, contact.URIs.FirstOrDefault()?.Url);

				var email = contact.Emails.FirstOrDefault();
				vcard.EMAIL = bb(vcard.EMAIL, email != null ? new Sharp.Xmpp.Extensions.Email() { USERID = email.Email.Address } : null);

				// ORG is written when either value is set. ORGUNIT then holds one element, which
				// may be null.
				if (contact.Organization != null || contact.Department != null)
				{
					vcard.ORG = bb(vcard.ORG, new Org()
					{
						ORGNAME = contact.Organization,
						ORGUNIT = [contact.Department]
					});
				}

				var adr = contact.Addresses.FirstOrDefault();
				vcard.ADR = bb(vcard.ADR, adr != null ? new Sharp.Xmpp.Extensions.Address()
				{
					STREET = adr.Street,
					LOCALITY = adr.City,
					REGION = adr.County,
					CTRY = adr.Country,
					PCODE = adr.Zip
				}
				: null);

				// The birthday is written in the current culture's short date form.
				// DateTime.MinValue means no birthday, and the first entry is then removed.
				vcard.BDAY = bb(vcard.BDAY, contact.Birthday != DateTime.MinValue ? contact.Birthday.Date.ToString("d") : null);
				Photo newPhoto = null;

				// A null avatar leaves the photo untouched, an empty array removes it, and any
				// other bytes replace the first photo.
				if (contact.Avatar != null)
				{
					if (contact.Avatar.Length == 0)
					{
						vcard.PHOTO = null;
					}
					else
					{
						newPhoto = new Photo
						{
							BINVAL = Convert.ToBase64String(contact.Avatar)
						};
						vcard.PHOTO = bb(vcard.PHOTO, newPhoto);
					}
				}

				await this.JabberClient.SetvCard(vcard).ConfigureAwait(false);

				// After a new photo, the hash and avatar are updated and the current presence is
				// sent again, so contacts receive the new hash. Without a new photo, the local
				// avatar, hash and AvatarType are cleared.
				if (newPhoto != null)
				{
					this.OwnAvatarHash = newPhoto.PhotoHash;
					this.OwnAvatar = newPhoto.PhotoData;
					this.JabberConfiguration.AvatarType = -1;
					this.OwnAvatarChanged?.Invoke(this, new EventArgs());
					if (this.LastUserStatus != null)
					{
						this.ChangeIMOnlineStatus(this.LastUserStatus);
					}
				}
				else
				{
					this.JabberConfiguration.AvatarType = null;
					this.OwnAvatar = null;
					this.OwnAvatarHash = null;
					this.OwnAvatarChanged?.Invoke(this, new EventArgs());
				}

				return true;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Calls the base RunIfOnline directly instead of the local wrapper, which would queue the
		/// check on the thread pool; the flag is read right after the call.
		/// </summary>
		public bool IsConnected()
		{
			bool isConnected = false;
			base.RunIfOnline(() =>
				{
					isConnected = this.JabberClient?.Authenticated ?? false;
				}, null);
			return isConnected;
		}

		public JsonElement? GetTelemetryStatistics()
		{
			return this.Telemetry?.GetTelemetryStatistics();
		}

		/// <summary>
		/// An existing instance is reused; otherwise one is created on the data store. In both
		/// cases Enabled is set to the negation of submitPending.
		/// </summary>
		public void EnableTelemetry(bool submitPending)
		{
			if (this.Telemetry != null)
			{
				this.Telemetry.Enabled = !submitPending;
				return;
			}

			this.Telemetry = new Telemetry(this, base.dataStore)
			{
				Enabled = !submitPending
			};
		}

		/// <summary>
		/// With submitPending and an existing instance, telemetry is only disabled and its data
		/// kept. In every other case the data is deleted and the instance dropped.
		/// </summary>
		public void DisableTelemetry(bool submitPending)
		{
			if (submitPending)
			{
				if (this.Telemetry != null)
				{
					this.Telemetry.Enabled = false;
					return;
				}
			}

			this.Telemetry?.DeleteAndDispose();
			this.Telemetry = null;
		}

		public Task<ChatPage> GetSpecialFolderMessages(ChatSpecialFolderType specialFolder, string nextPageCursor, CancellationToken cancellationToken)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// A local attachment is returned as it is, and null is returned while offline. A web
		/// reference is downloaded as a stream, with progress reported against Content-Length, or
		/// -1 when the length is unknown. On success, a local attachment wraps the cancellable
		/// stream and replaces the original in the message within one update. A failed status or
		/// any other attachment type yields null.
		/// </summary>
		public async Task<IAttachment> EnsureDownloaded(IIMMessage message, IAttachment attachment, CancellationToken cancellationToken, Action<long, int> onProgressChaged)
		{
			if (attachment.AttachmentType == AttachmentType.Local)
			{
				return attachment;
			}
			if (!this.IsOnline)
			{
				return null;
			}

			if (attachment.AttachmentType == AttachmentType.WebReference)
			{
				using (var httpClient = this.Controller.CreateHttpClient())
				{
					using (var response = await httpClient.GetAsync(attachment.ReferenceUri, System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false))
					{
						using (var inputStream = new ProgressReportReadStream(response.Content.ReadAsStream(), (bytesRead) =>
						{
							onProgressChaged?.Invoke(response.Content.Headers.ContentLength ?? -1, bytesRead);
						}))
						{
							using (var limitedStream = new CancelableStream(inputStream, cancellationToken))
							{
								if (response.IsSuccessStatusCode)
								{
									var newAttachment = new RenriVel.Attachments.AttachmentComposer(
										attachment.Filename,
										attachment.Description,
										attachment.ReferenceUri,
										limitedStream,
										attachment.ContentType,
										AttachmentType.Local);

									if (message is IMMessage imMessage)
									{
										imMessage.BeginUpdate();
										message.Attachments.Remove(attachment);
										message.Attachments.Add(newAttachment);
										imMessage.EndUpdate();
									}

									return newAttachment;
								}
							}
						}
					}
				}
			}

			return null;
		}

		public Task<ChatPage> GetThreadReplies(string channelId, string thread, string cursor, CancellationToken cancellationToken)
		{
			return Task.FromResult(ChatPage.Empty);	// Not supported
		}

		// History comes from the server archive (GetArchivedMessages) and MessageReceived; XMPP has no paging around a message.
		public Task<ChatPage> GetMessages(ContactIM user, ChatMessagesContext context, MessagesDirection direction, int? pageSize, CancellationToken cancellationToken)
		{
			return Task.FromResult(ChatPage.Empty);	// Not supported
		}

		public Task DeleteMessage(string messageId, string channelId)
		{
			throw new NotSupportedException();	// Capabilities never offer DeleteMessages
		}

		public Task AddReaction(ContactIM user, MessageReaction reaction)
		{
			return Task.CompletedTask;
		}

		public Task DeleteReaction(ContactIM user, MessageReaction reaction)
		{
			return Task.CompletedTask;
		}

		public Task AddReminder(ContactIM user, string messageId, string note, DateTime reminderTime)
		{
			return Task.CompletedTask;
		}

		public Task DeleteReminder(ContactIM user, string messageId, string note)
		{
			return Task.CompletedTask;
		}

		/// <summary>
		/// Swaps in the new primary IM, sets three name parts and FileAs to the new display name,
		/// and does all of this in one update. Contacts of other types are left alone.
		/// </summary>
		public Task UpdateChannel(IContact oldChannel, ContactIM newChannel)
		{
			if (oldChannel is ContactItem contact)
			{
				var im = contact.PrimaryIM;
				contact.BeginUpdate();
				contact.UpdatePrimaryIM(newChannel);
				contact.Name = new ContactName(contact.Name.Prefix, contact.Name.FirstName, contact.Name.MiddleName, contact.Name.LastName, contact.Name.Suffix,
					newChannel.DisplayName, newChannel.DisplayName, newChannel.DisplayName, contact.Name.Salutation);
				contact.FileAs = newChannel.DisplayName;
				contact.EndUpdate();
			}
			return Task.CompletedTask;
		}

		public Task<IContact> GetChannel(string channelId, CancellationToken cancellationToken)
		{
			return Task.FromResult<IContact>(null);
		}

		public Task<ChatPage<ChannelInfo>> GetAllChannels(object nextPage, string searchText, CancellationToken cancellationToken)
		{
			return Task.FromResult(ChatPage<ChannelInfo>.Empty);
		}

		public Task<ChatPage<IContact>> GetChannelMembers(ContactIM channel, string searchText, object nextPage, CancellationToken cancellationToken)
		{
			return Task.FromResult(ChatPage<IContact>.Empty);
		}

		private void OnLastReadChanged(ContactIM contact)
		{
			this.LastReadChanged?.Invoke(this, contact);
		}

		private void OnChannelMembersChanged(ContactItem channel)
		{
			// Channel member changes are reported with empty added and removed lists.
			this.ChannelMembersChanged?.Invoke(this, new IMChannelMembersChangedEventArgs(this, channel, [], [], null));
		}

		// Special case - for hangouts
		private bool IsGoogle()
		{
			if (this.isGoogle != null)
			{
				return this.isGoogle.Value;
			}

			if (this.BindingAccount?.Accounts.OfType<GdataSettingsAccount>().Any() == true)
			{
				this.isGoogle = true;
			}
			else if (this.JabberConfiguration.Host == "talk.google.com")
			{
				this.isGoogle = true;
			}
			else
			{
				this.isGoogle = false;
			}

			return this.isGoogle.Value;
		}

		/// <summary>
		/// Uses the stanza id. If the id is blank, the UTC timestamp ticks are used instead, so two
		/// id-less messages with the same timestamp get the same id.
		/// </summary>
		private static string GenerateMessageUniqueId(Sharp.Xmpp.Im.Message message)
		{
			var id = message.Id;

			if (string.IsNullOrWhiteSpace(id))
			{
				id = message.Timestamp.ToUniversalTime().Ticks.ToString();
			}

			return id;
		}
	}
}
