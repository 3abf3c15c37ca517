/*
 * Handles the XMPP client's events and the file transfer flow. An incoming file is handled in one
 * of three ways: an out-of-band URL becomes a chat message with an attachment; otherwise the file
 * is accepted into the auto-accept folder; otherwise it is offered to the user. Accepted files
 * stay in executingTransfers until progress reaches their size or they abort. Outgoing files are
 * offered to the contact's known resources and parked in outgoingTransfers under their IQ ids.
 * They move to executingTransfers once accepted. Presence, chat state, message and roster events
 * update onlineStatuses and the contacts and are re-raised as account events.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.IM;
using RenriVel.Attachments;
using RenriVel.IM;
using RenriVel.Mail;
using Sharp.Xmpp;
using Sharp.Xmpp.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Sharp.Xmpp.Im;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Synchronization;
using Sharp.Xmpp.Client;
using RenriVel.Utils;
using RenriVel.Utils.Threading;
using System.Collections.Concurrent;
using RenriVel.Contact;
using RenriVel.Protocols.Jabber.Resources;
using MessageType = RenriVel.IM.MessageType;

namespace RenriVel.Protocols.Jabber
{
	public partial class JabberAccount
	{
		/// <summary>
		/// Reaching the full size counts as finished: the UI transfer completes and the entry is
		/// dropped. A completion source is resolved with true once no other executing transfer
		/// shares it. Incoming entries carry no source.
		/// </summary>
		private void JabberClient_FileTransferProgress(object sender, Sharp.Xmpp.Extensions.FileTransferProgressEventArgs e)
		{
			if (this.executingTransfers.TryGetValue(e.Transfer.SessionId, out var transfer))
			{
				if (e.Transfer.Transferred == e.Transfer.Size)
				{
					transfer.transferCTS?.Dispose();
					transfer.transfer.IMFileTransfer.Complete();
					var tcs = transfer.transfer.TaskCompletionSource;
					this.executingTransfers.Remove(e.Transfer.SessionId, out _);
					if (tcs != null && !this.executingTransfers.Any(t => t.Value.transfer.TaskCompletionSource == tcs))
					{
						tcs.TrySetResult(true);
					}
				}
				else
				{
					transfer.transfer.IMFileTransfer.ReportProgress(e.Transfer.Size, e.Transfer.Transferred);
				}
			}
		}

		/// <summary>
		/// An abort stops the UI transfer and forgets the session.
		/// </summary>
		private void JabberClient_FileTransferAborted(object sender, Sharp.Xmpp.Extensions.FileTransferAbortedEventArgs e)
		{
			if (this.executingTransfers.TryGetValue(e.Transfer.SessionId, out var transfer))
			{
				transfer.transfer.IMFileTransfer.Stop();
				this.executingTransfers.Remove(e.Transfer.SessionId, out _);
			}
		}

		/// <summary>
		/// Files from senders without a contact are declined. For the auto-accept folder, only the
		/// file-name part of the sender's name is used, so the file lands directly in that folder.
		/// Otherwise the request object goes out as event data, and later comes back to
		/// AcceptIncomingFile or DeclineIncomingFile.
		/// </summary>
		private void JabberClient_FileTransferRequest(Sharp.Xmpp.Extensions.SITransferRequest transfer)
		{
			var bareJid = transfer.TransferDetails.From.GetBareJid();
			var contact = this.GetContactForJid(bareJid);
			if (contact != null && contact.PrimaryIM != null)
			{
				if (transfer.OOBUri != null)
				{
					this.HandleIceWarpOOBTransfer(transfer, bareJid, contact);
				}
				else
				{
					var defaultFolder = this.Controller.AutoAcceptIncomingFilesPath;

					if (defaultFolder is not null)
					{
						this.AcceptIncomingFile(Path.Combine(defaultFolder, Path.GetFileName(transfer.TransferDetails.Name)), transfer);
					}
					else
					{
						var args = new FileTransferRequestEventArgs(new FileTransferInfo(this, contact.PrimaryIM, DateTime.Now, RenriVel.IM.FileTransferType.SocksProxy, transfer.TransferDetails.Name, transfer.TransferDetails.Description, transfer));
						this.Controller.OnIncomingTransferRequested(args);
					}
				}
			}
			else
			{
				this.JabberClient.DeclineFileTransfer(transfer);
			}
		}

		/// <summary>
		/// The transfer is raised as a new incoming message, and the chat is marked unread.
		/// </summary>
		private void HandleIceWarpOOBTransfer(SITransferRequest transfer, Jid bareJid, ContactItem contact)
		{
			var message = this.CreateMessageFromIceWarpOOBTransfer(transfer, IMFlags.Incoming, MessageType.Standard, bareJid, contact);
			this.MessageReceived?.Invoke(this, new ItemWithAccountEventArgs<IIMMessage>(this, message));

			SetUnread(contact, contact.PrimaryIM, IMFlags.Incoming, message.Time);
		}

		/// <summary>
		/// The message id is the UTC ticks of the transfer time followed by the file name. Image
		/// types are downloaded at once and stored locally. If that download returns a failure
		/// status, or for any other type, the attachment stays a web reference that
		/// EnsureDownloaded can fetch later.
		/// </summary>
		private IIMMessage CreateMessageFromIceWarpOOBTransfer(SITransferRequest transfer, IMFlags direction, MessageType messageType, Jid bareJid, ContactItem contact)
		{
			string originalFilename = transfer.TransferDetails.Name;

			var message = new IMMessageComposer(contact.DataObject.Oid, contact, contact, IMType.Jabber, bareJid, direction,
				transfer.TransferTime.ToUniversalTime(), string.Empty, string.Empty, string.Empty, messageType, transfer.TransferTime.ToUniversalTime().Ticks.ToString() + originalFilename);

			var contentType = FileExtensionContentTypeMap.MapFileNameToContentType(originalFilename);
			if (string.Equals(new ContentType(contentType).Type, "image", StringComparison.OrdinalIgnoreCase))
			{
				using (var httpClient = this.Controller.CreateHttpClient())
				{
					using (var response = httpClient.GetAsync(transfer.OOBUri).ConfigureAwait(false).GetAwaiter().GetResult())
					{
						if (!response.IsSuccessStatusCode)
						{
							message.Attachments.Add(new AttachmentComposer(
													AttachmentType.WebReference,
													originalFilename,
													transfer.TransferDetails.Description,
													transfer.OOBUri.ToString(),
													message,
													contentType));
						}
						else
						{
							message.Attachments.Add(new AttachmentComposer(
													AttachmentType.Local,
													originalFilename,
													transfer.TransferDetails.Description,
													response.Content.ReadAsStream(),
													message,
													contentType));
						}
					}
				}
			}
			else
			{
				message.Attachments.Add(new AttachmentComposer(
										AttachmentType.WebReference,
										originalFilename,
										transfer.TransferDetails.Description,
										transfer.OOBUri.ToString(),
										message,
										contentType));
			}
			return message;
		}

		/// <summary>
		/// Does nothing if the data is not a transfer request or the client is not connected.
		/// </summary>
		public void DeclineIncomingFile(object data)
		{
			if (!(data is SITransferRequest transfer))
				return;
			if (!this.IsConnected())
				return;

			this.JabberClient.DeclineFileTransfer(transfer);
		}

		/// <summary>
		/// The tracking entry is added before AcceptFileTransfer starts, so the first progress
		/// events can already find it. Cancelling the UI transfer cancels the token passed to the
		/// client.
		/// </summary>
		public void AcceptIncomingFile(string filename, object data)
		{
			if (!(data is SITransferRequest transfer))
				return;
			if (!this.IsConnected())
				return;

			var imTransfer = this.Controller.AddIMFileTransfer(this, Path.GetFileName(filename), filename, transfer.TransferDetails.Size, FileTransferDirection.Incoming, transfer.TransferDetails.SessionId, transfer.TransferDetails.Description, transfer.TransferDetails.From.GetBareJid(), null);
			var cts = new CancellationTokenSource();
			imTransfer.Canceled += (sender, e) =>
			{
				if (this.executingTransfers.TryGetValue(transfer.TransferDetails.SessionId, out var executingTransfer))
				{
					executingTransfer.transferCTS?.Cancel();
				}
			};
			this.executingTransfers[transfer.TransferDetails.SessionId] = (cts, new XmppImFileTransfer(imTransfer, null));
			this.JabberClient.AcceptFileTransfer(filename, transfer, cts.Token);
		}

		/// <summary>
		/// For each file, a UI transfer with a new GUID id is registered under the file's own IQ-id
		/// set. The file goes to the bare JID when the presence is unknown, lists no resources, has
		/// an empty first resource, or the client would send this size by HTTP. Otherwise one offer
		/// goes to each known resource, and all of their ids are collected in that set. If the
		/// account is offline, the task completes with false.
		/// </summary>
		public Task<bool> SendFiles(ContactIM user, string channelId, List<(Stream stream, string fileName)> files, string description)
		{
			if (!this.IsConnected())
			{
				base.Controller.ShowErrorMessage(Jabber_base.YouAreNotConnectedToAJabberAccount);
				return Task.FromResult(false);
			}

			var source = new TaskCompletionSource<bool>();
			RunIfOnline(() =>
			{
				var formattedDescription = this.FormatMessageText(description);
				foreach (var file in files)
				{
					var filename = Path.GetFileName(file.fileName);
					var onlineStatus = this.GetUinOnlineStatus(user.Uin);
					var iqIds = new HashSet<string>();
					var transferDescription = string.IsNullOrEmpty(formattedDescription) ? Jabber_base.UserSentYouAFile : Jabber_base.UserSentYouAFileWithDescription;
					var imTransfer = this.Controller.AddIMFileTransfer(this, filename, file.stream is FileStream fStream ? fStream.Name : file.fileName, (int)file.stream.Length, FileTransferDirection.Outgoing, Guid.NewGuid().ToString(), description, user.Uin, null);
					this.outgoingTransfers[iqIds] = new XmppImFileTransfer(imTransfer, source);

					var fileInfo = new FileInfo(file.fileName);

					if (onlineStatus.Status == OnlineStatus.Unknown ||
						onlineStatus.Resources.Count == 0 ||
						string.IsNullOrEmpty(onlineStatus.Resources[0]) ||
						this.JabberClient.IsHttpFileTransfer(file.stream.Length))
					{
						iqIds.Add(this.JabberClient.InitiateFileTransfer(user.Uin, file.stream, file.fileName, formattedDescription, transferDescription, FileTransferInitiationResult));
					}
					else
					{
						foreach (var resource in onlineStatus.Resources)
						{
							var jid = new Jid(user.Uin + "/" + resource);
							iqIds.Add(this.JabberClient.InitiateFileTransfer(jid, file.stream, file.fileName, formattedDescription, transferDescription, FileTransferInitiationResult));
						}
					}
				}
			}, () => source.TrySetResult(false));
			return source.Task;
		}

		/// <summary>
		/// Finds the pending file whose IQ-id set contains iqId. A decline marks the UI transfer
		/// declined, drops the entry, and resolves the shared source with false once no other
		/// pending file uses it. The first acceptance removes the entry, hooks cancellation to the
		/// client, and moves the transfer to executingTransfers by session id. Answers from other
		/// resources then find no entry and are ignored.
		/// </summary>
		private void FileTransferInitiationResult(bool result, string iqId, Sharp.Xmpp.Extensions.FileTransfer fileTransfer)
		{
			var key = this.outgoingTransfers.FirstOrDefault(k => k.Key.Contains(iqId)).Key;
			if (key != null)
			{
				if (!result)
				{
					var transfer = outgoingTransfers[key];
					transfer.IMFileTransfer.Decline();
					var tcs = transfer.TaskCompletionSource;
					this.outgoingTransfers.Remove(key, out _);
					if (tcs != null && !this.outgoingTransfers.Any(t => t.Value.TaskCompletionSource == tcs))
					{
						tcs.TrySetResult(false);
					}
				}
				else
				{
					if (this.outgoingTransfers.Remove(key, out var transfer))
					{
						transfer.IMFileTransfer.Canceled += (sender, e) =>
						{
							this.JabberClient.CancelFileTransfer(fileTransfer);

						};
						this.executingTransfers[fileTransfer.SessionId] = (null, transfer);
					}
				}
			}
		}

		/// <summary>
		/// Changes the stored presence object in place under the lock and raises ChatStateChanged
		/// only when the state actually changes. For a JID with no stored entry, the change lands
		/// on a temporary object.
		/// </summary>
		private void JabberClient_ChatStateChanged(object sender, ChatStateChangedEventArgs e)
		{
			var contact = this.GetContactForJid(e.Jid.GetBareJid());
			if (contact != null)
			{
				lock (this.onlineStatuses)
				{
					var status = this.GetUinOnlineStatus(e.Jid.GetBareJid());
					var state = Common.ChatStateTypeToChatState(e.ChatState);
					if (status.ChatState != state)
					{
						var old = status.ChatState;
						status.ChatState = state;
						this.ChatStateChanged?.Invoke(this, new IMChatStateChangedEventArgs(this, contact, contact, old, state, status));
					}
				}
			}
		}

		/// <summary>
		/// For a carbon copy, the direction comes from whether the sender is the account itself,
		/// the chat is the other party, and only incoming copies mark the chat unread. A normal
		/// message needs a body; an error-type message is shown with the CantSend prefix.
		/// </summary>
		private void JabberClient_Message(object sender, MessageEventArgs e)
		{
			if (e.CarbonCopy)
			{
				var direction = e.Message.From.GetBareJid() == this.JabberClient.Jid.GetBareJid() ? IMFlags.Outgoing : IMFlags.Incoming;
				var contact = this.GetContactForJid(direction == IMFlags.Incoming ? e.Message.From.GetBareJid() : e.Message.To.GetBareJid());
				if (contact != null && contact.PrimaryIM != null)
				{
					var im = contact.PrimaryIM;
					var message = new IMMessageComposer(contact.DataObject.Oid, contact, contact, IMType.Jabber, im.Uin, direction,
						e.Message.Timestamp.ToUniversalTime(), e.Message.Thread ?? string.Empty, e.Message.Subject ?? string.Empty, e.Message.Body ?? string.Empty, MessageType.CarbonCopy, GenerateMessageUniqueId(e.Message));
					this.MessageReceived?.Invoke(this, new ItemWithAccountEventArgs<IIMMessage>(this, message));
					SetUnread(contact, im, direction, message.Time);
				}
			}
			else
			{
				var contact = this.GetContactForJid(e.Jid.GetBareJid());
				if (contact?.PrimaryIM != null && e.Message.Body != null)
				{
					var body = (e.Message.Type == Sharp.Xmpp.Im.MessageType.Error) ? $"{Jabber_base.CantSend}: {e.Message.Body}" : e.Message.Body;
					var message = new IMMessageComposer(contact.DataObject.Oid, contact, contact, IMType.Jabber, e.Jid.GetBareJid(), IMFlags.Incoming,
						e.Message.Timestamp.ToUniversalTime(), e.Message.Thread ?? string.Empty, e.Message.Subject ?? string.Empty, body, MessageType.Standard, GenerateMessageUniqueId(e.Message));
					this.MessageReceived?.Invoke(this, new ItemWithAccountEventArgs<IIMMessage>(this, message));
					SetUnread(contact, contact.PrimaryIM, IMFlags.Incoming, message.Time);
				}
			}
		}

		/// <summary>
		/// Marks a chat unread by replacing its IM entry with one that has UnreadCount -1 and a new
		/// random last-read marker; SetLastRead undoes this. Outgoing messages and chats already
		/// unread are skipped. LastSend only moves forward.
		/// </summary>
		private static void SetUnread(ContactItem contact, ContactIM im, IMFlags direction, DateTime latestMessageTime)
		{
			if (im.UnreadCount != -1 && direction == IMFlags.Incoming)
			{
				contact.BeginUpdate();
				contact.InstantMessengers.Remove(im);
				im = im.WithUnreadCount(-1).WithLastRead(Guid.NewGuid().ToString());
				contact.InstantMessengers.Add(im);

				if (contact.LastSend < latestMessageTime)
				{
					contact.LastSend = latestMessageTime;
				}
				contact.EndUpdate();
			}
		}

		private void JabberClient_Error(object sender, Sharp.Xmpp.Im.ErrorEventArgs e)
		{
			// Any client error is reported and takes the account offline.
			this.WorkerStatus.ReportException(e.Exception);
			this.GoOffline(OfflineReason.NetworkAvailability);
		}

		private void JabberClient_PresencePhotoHashReceived(object sender, PresencePhotoHashEventArgs e)
		{
			// An empty hash clears the stored hash without fetching anything. A different hash
			// fetches the contact's vCard in the background and stores its photo and hash. An
			// unchanged hash does nothing.
			var contact = this.GetContactForJid(e.Jid.GetBareJid());
			if (contact != null && contact.AvatarHash != e.PhotoHash)
			{
				if (e.PhotoHash == string.Empty)
				{
					contact.AvatarHash = null;
					return;
				}
				this.RunIfOnline(() =>
				{
					var vcard = this.JabberClient.GetvCard(e.Jid.GetBareJid()).ConfigureAwait(false).GetAwaiter().GetResult();
					var photo = vcard?.PHOTO?.FirstOrDefault();
					if (photo != null)
					{
						contact.BeginUpdate();
						contact.Avatar = photo.PhotoData;
						contact.AvatarHash = photo.PhotoHash;
						contact.EndUpdate();
					}
				}, null);
			}
		}

		private void JabberClient_StatusChanged(object sender, Sharp.Xmpp.Im.StatusEventArgs e)
		{
			// The new status collects resources: the one this presence came from, plus those
			// already stored. An offline presence from a full JID then removes just that resource.
			// For example, stored {home} plus "work" coming online gives {work, home}. A contact's
			// first presence finds an Unknown status, not Offline, and so raises no chat state
			// event.
			ExtendedOnlineStatus realStatus = new ExtendedOnlineStatus(Common.JabberStatusToOnlineStatus(e.Status.Availability), e.Status.Message);
			if (!e.Jid.IsBareJid)
			{
				realStatus.AddResource(e.Jid.Resource);
			}
			realStatus.Emoji = string.IsNullOrEmpty(e.Status.Message) ? null : ":speech_balloon:";

			lock (this.onlineStatuses)
			{
				var jid = e.Jid.GetBareJid();
				// Keep existing resources coupled with this status
				var existingStatus = this.GetUinOnlineStatus(jid);
				foreach (var existingResource in existingStatus.Resources)
				{
					realStatus.AddResource(existingResource);
				}

				if (e.Status.Availability == Sharp.Xmpp.Im.Availability.Offline && !e.Jid.IsBareJid)
				{
					realStatus.RemoveResource(e.Jid.Resource);
				}
				this.onlineStatuses[jid] = realStatus;
				if (this.rosterSynchronized)
				{
					this.OnStatusChanged(jid, realStatus);
				}

				var contact = this.GetContactForJid(jid);
				if (contact != null)
				{
					IMChatStateChangedEventArgs? args = null;
					if (existingStatus.Status == OnlineStatus.Offline)
					{
						args = new IMChatStateChangedEventArgs(this, contact, contact, existingStatus.ChatState, ChatStateType.Active, realStatus);
					}
					else if (realStatus.Status == OnlineStatus.Offline)
					{
						args = new IMChatStateChangedEventArgs(this, contact, contact, existingStatus.ChatState, ChatStateType.Gone, realStatus);
					}
					if (args != null)
					{
						this.ChatStateChanged?.Invoke(this, args);
					}
				}
			}
		}

		private void JabberClient_SubscriptionRequest(Jid from)
		{
			// Builds an IM entry from the requesting JID alone and asks the user to decide.
			var args = new ContactIM((string)from, RenriVel.IM.Utils.GuessIMType((string)from), from, string.Empty, (string)from, string.Empty, string.Empty, string.Empty, null, null, 0, IMContactType.Contact);
			this.Controller.ShowIMContactAuthorization(this, args);
		}

		private void JabberClient_SubscriptionApproved(object sender, Sharp.Xmpp.Im.SubscriptionApprovedEventArgs e)
		{
			// An approval re-reads the roster so the contact's new subscription state is stored.
			this.rosterSynchronizer.Synchronize(this.ContactsFolder, SynchronizationPriority.Background, RosterSynchronized);
		}

		private void JabberClient_RosterUpdated(object sender, RosterUpdatedEventArgs e)
		{
			// A removed item's presence is dropped before the roster is synchronized again.
			if (e.Removed)
			{
				lock (this.onlineStatuses)
				{
					var contactJid = e.Item.Jid.GetBareJid();
					this.onlineStatuses.Remove(contactJid);
				}
			}

			this.rosterSynchronizer.Synchronize(this.ContactsFolder, SynchronizationPriority.Background, RosterSynchronized);
		}

		public event EventHandler<ItemWithAccountEventArgs<IIMMessage>> MessageSent;

		/// <summary>The password is asked for whenever none is stored.</summary>
		public bool AskForCredentials => true;

		internal void OnMessageSent(ItemWithAccountEventArgs<IIMMessage> e) => this.MessageSent?.Invoke(this, e);

		internal void OnMessageReceived(ItemWithAccountEventArgs<IIMMessage> e) => this.MessageReceived?.Invoke(this, e);

		internal void OnChatStateChanged(IMChatStateChangedEventArgs e) => this.ChatStateChanged?.Invoke(this, e);

		private void OnStatusChanged(Jid jid, ExtendedOnlineStatus onlineStatus)
		{
			var contact = GetContactForJid(jid);
			if (contact != null)
			{
				this.StatusChanged?.Invoke(this, new IMContactAndStatusEventArgs(this, contact, onlineStatus));
			}
		}

		/// <summary>
		/// Returns the first contact whose IM matches the JID's string form; callers pass bare
		/// JIDs.
		/// </summary>
		private ContactItem GetContactForJid(Jid jid)
		{
			return this.ContactsFolder.ContactItems.FindItemsByUin(jid.ToString()).FirstOrDefault();
		}

		/// <summary>
		/// A missing or unauthenticated client is rebuilt first. Offline disconnects, and
		/// Disconnect records the status. Any other status gets the speech-balloon emoji when it
		/// has text, is remembered, and is sent with the avatar hash. A disconnection or null
		/// client during the send takes the account offline.
		/// </summary>
		private void ChangeIMOnlineStatus(ExtendedOnlineStatus newStatus)
		{
			if (this.JabberClient == null || !this.JabberClient.Authenticated)
			{
				this.DestroyJabberClient();
				this.CreateNewClientAndInit();
			}

			if (!this.IsConnected())
			{
				return;
			}

			if (newStatus.Status == OnlineStatus.Offline)
			{
				this.Disconnect();
			}
			else
			{
				newStatus.Emoji = string.IsNullOrEmpty(newStatus.Text) ? null : ":speech_balloon:";
				this.LastUserStatus = newStatus;
				try
				{
					if (newStatus.Status != OnlineStatus.Offline)
					{
						this.JabberClient?.SetStatus(Common.OnlineStatusToJabberStatus(newStatus.Status), newStatus.Text, 0, this.OwnAvatarHash);
					}
					this.PresenceChanged?.Invoke(this, new PresenceStatusEventArgs(newStatus));
				}
				catch (Exception e) when (e is XmppDisconnectionException || e is NullReferenceException)
				{
					this.WorkerStatus.ReportException(e);
					this.GoOffline(OfflineReason.NetworkAvailability);
				}
			}
		}

		/// <summary>
		/// Queues the disconnect and returns at once.
		/// </summary>
		protected override void GoOfflineInt(OfflineReason reason)
		{
			_ = Task.Run(this.Disconnect);
		}

		private void Disconnect()
		{
			// Cancelled before the lock is taken, so a CreateNewClientAndInit waiting while it
			// holds the lock wakes up and lets go of it.
			this.connectCancelCTS.CancelSafely();
			lock (this.connectionLock)
			{
				this.LastUserStatus = new ExtendedOnlineStatus(OnlineStatus.Offline, string.Empty);
				PresenceChanged?.Invoke(this, new PresenceStatusEventArgs(new ExtendedOnlineStatus(OnlineStatus.Offline, string.Empty)));
				this.rosterSynchronizer.GoOffline();
				try
				{
					this.DestroyJabberClient();
				}
				catch
				{

				}
				finally
				{
					JabberClient = null;
					// The source is replaced only once it has been cancelled, so the next connect
					// gets a working token.
					if (this.connectCancelCTS.IsCancellationRequested)
					{
						this.connectCancelCTS.Dispose();
						this.connectCancelCTS = new();
					}
				}
			}

			// Each contact in the table is reported offline after the client is gone, and then the
			// table is cleared.
			lock (this.onlineStatuses)
			{
				foreach (var contactJid in this.onlineStatuses.Keys)
				{
					this.OnStatusChanged(contactJid, new ExtendedOnlineStatus(OnlineStatus.Offline, string.Empty));
				}
				this.onlineStatuses.Clear();
			}
		}

		/// <summary>
		/// Replaces the first entry of a vCard list and keeps the rest. A null list or one with
		/// fewer than two entries becomes [value], or null when value is null. ["a","b","c"] with
		/// "x" gives ["x","b","c"], and with null gives ["b","c"].
		/// </summary>
		internal static List<T> bb<T>(List<T> list, T value)
		{
			if (list == null || list.Count < 2)
			{
				return value == null ? null : new List<T> { value };
			}

			var result = new List<T>(list);
			result.RemoveAt(0);
			if (value != null)
			{
				result.Insert(0, value);
			}
			return result;
		}
	}
}
