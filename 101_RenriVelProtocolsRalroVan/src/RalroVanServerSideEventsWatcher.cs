/*
 * Keeps an account's local mail, folders, calendar and contacts in step with server push
 * notifications. GoOnline hooks Current_Idle into the account's command queue and opens a
 * LaunchDarkly event stream through StartSSE; each stream error tears the stream down and
 * RestartSse reopens it after a growing delay. SseMessageReceived runs on the stream's thread: it
 * logs each message, parses it into a ServerSentEvent, queues the item types it handles and sets
 * messageQueued. Current_Idle waits on the queue's idle handles plus that signal, then drains the
 * queue inside a request and applies each event locally. GoOffline undoes these steps.
 */
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.RalroVan.Objects;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Contact.Query;
using RenriVel.Storage.Mail.Data;
using RenriVel.Utils.Threading;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using LaunchDarkly.EventSource;
using LaunchDarkly.Logging;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using ItemType = RenriVel.Protocols.RalroVan.Objects.ItemType;

namespace RenriVel.Protocols.RalroVan
{
    internal class RalroVanServerSideEventsWatcher: RequestIssuer
    {
        /// <summary>
        /// The constructor only accepts a RalroVanAccount, so this cast of the base Account holds.
        /// </summary>
        private RalroVanAccount MasterRalroVanAccount => (RalroVanAccount)Account;
        /// <summary>
        /// Command that builds and starts the current stream; GoOffline aborts it and waits for it.
        /// </summary>
        private Command? initCommand;
        private LaunchDarkly.EventSource.EventSource? eventSource;
        private System.IO.TextWriter? logger;
        /// <summary>
        /// Token source for delayed restarts; GoOnline and GoOffline cancel it so a pending
        /// RestartSse delay never starts a stream for a finished session.
        /// </summary>
        private CancellationTokenSource cts;
        /// <summary>
        /// Counts consecutive stream failures; it sets the restart delay and is reset to 0 by
        /// GoOnline and by any message that parses.
        /// </summary>
        private int retryCount = 0;
        /// <summary>
        /// Case-insensitive names apply only to the parse done for logging, not to event
        /// deserialization.
        /// </summary>
        System.Text.Json.Nodes.JsonNodeOptions jsonNodeOptions = new System.Text.Json.Nodes.JsonNodeOptions { PropertyNameCaseInsensitive = true };

        /// <summary>
        /// Events handed from the stream's thread to the idle handler; the concurrent queue lets
        /// both sides touch it without a lock.
        /// </summary>
        private readonly ConcurrentQueue<ServerSentEvent> queue = new ConcurrentQueue<ServerSentEvent>();
        /// <summary>
        /// A manual-reset event stays set until Current_Idle resets it, so a wait that starts after
        /// an event was queued returns at once.
        /// </summary>
        private readonly ManualResetEvent messageQueued = new ManualResetEvent(false);

        public RalroVanServerSideEventsWatcher(RalroVanAccount account) : base(account)
        {
            this.cts = new CancellationTokenSource();
        }

        /// <summary>
        /// Each request action becomes a GenericRalroVanCommand bound to the master account,
        /// carrying the action, token and error text unchanged.
        /// </summary>
        protected override Command CreateRequestCommand(
            Action<WorkerStatus, CancellationToken> action,
            CancellationToken cancellationToken,
            string errorFormat,
            params object[] errorParams)
        {
            return new GenericRalroVanCommand(
                this.MasterRalroVanAccount,
                action,
                cancellationToken,
                errorFormat,
                errorParams);
        }

        public void GoOnline(System.IO.TextWriter logger)
        {
            this.logger = logger;
            retryCount = 0;
            MasterRalroVanAccount.Queue.Idle += Current_Idle;
            // Cancelling the previous source stops any delayed restart still pending from an
            // earlier session before a new source is made.
            cts.CancelSafelyAndDispose();
            cts = new CancellationTokenSource();
            StartSSE();
        }

        private void StartSSE()
        {
            // The stream is built inside a request command; its token c also guards the background
            // start task.
            initCommand = RunRequest((s, c) =>
            {
                var configBuilder = Configuration.Builder(new Uri(MasterRalroVanAccount.RalroVanAccountConfiguration.ServerSentEventsUrl, UriKind.Absolute));
                configBuilder.HttpClient(MasterRalroVanAccount.ServerSentEventsHttpClient);
                configBuilder.PreferDataAsUtf8Bytes(true);
                if (logger != null)
                    configBuilder.LogAdapter(Logs.ToWriter(logger));
                Configuration config = configBuilder.Build();
                eventSource = new LaunchDarkly.EventSource.EventSource(config);
                eventSource.MessageReceived += SseMessageReceived;
                // Each stream error goes to RestartSse, which discards this source and builds a
                // new one.
                eventSource.Error += RestartSse;
                // StartAsync runs in the background, so the command finishes without waiting for
                // the connection.
                Task.Run(async () => { await eventSource.StartAsync(); }, c);
                // retryCount rises by one per error, so the failure is reported from the fourth
                // attempt on: after errors one, two and three it is 3.
                if (retryCount > 2) {
                    logger?.WriteLine(MasterRalroVanAccount.RalroVanAccountConfiguration.AccountName+" SSE error: Failed to establish connection with SSE server " + MasterRalroVanAccount.RalroVanAccountConfiguration.ServerSentEventsUrl);
                    s.AddCustomLogEntry(MasterRalroVanAccount.RalroVanAccountConfiguration.AccountName + " SSE error", "Failed to establish connection with SSE server");
                }
            }, null, string.Empty);
        }

        /// <summary>
        /// Handles a stream error by detaching and disposing the current source, then scheduling
        /// StartSSE after a delay that grows with each consecutive failure.
        /// </summary>
        private void RestartSse(Object? sender, ExceptionEventArgs e)
        {
            if (eventSource != null)
                eventSource.MessageReceived -= SseMessageReceived;

            eventSource?.Dispose();
            eventSource = null;

            // Backoff: retryCount n waits n*5 seconds, giving 0, 5, 10 and so on, and 60 from n =
            // 12 upward (13*5 = 65 is capped to 60).
            int retrySeconds = retryCount * 5;
            if (retrySeconds > 60)
            {
                retrySeconds = 60;
            }
            retryCount++;

            Task.Run(async () =>
            {
                // When cts is cancelled the delay throws, so StartSSE is not reached and no stream
                // is rebuilt after going offline.
                await Task.Delay(retrySeconds * 1000, cts.Token);
                StartSSE();
            });
        }

		/// <summary>
		/// Finds the folder of a locally stored mail with this unique id; null when the account has
		/// no mail repository, no such mail is stored, or its folder is not in the cache.
		/// </summary>
		Storage.Application.Folder? FindFolderForItemId(RalroVanAccount account, string itemId)
        {
			var mail = account.ItemRepositories.MailRepository?.Find(new UniqueIdQuery(itemId.ToString()))?.FirstOrDefault();
			if (mail != null)
			{
				var folderCache = account.FolderCache;
				return folderCache.GetFolder(mail.FolderId);
			}
			return null;
		}

        /// <summary>
        /// Runs on the stream's thread; it only parses and queues, leaving all storage work to
        /// Current_Idle.
        /// </summary>
        private void SseMessageReceived(Object? sender, MessageReceivedEventArgs e)
        {
            if (logger != null)
            {
                try
                {
                    // Parsed again purely for the log; a null or unparsable body falls into the
                    // catch and the raw data is logged instead.
                    var jsonNode = System.Text.Json.Nodes.JsonNode.Parse(e.Message.Data, jsonNodeOptions) ?? throw new System.NullReferenceException();
                    RalroVanHttpClientLoggingHandler.TraverseJsonNode(jsonNode);
                    logger.WriteLine(jsonNode.ToJsonString());
                }
                catch
                {
                    logger.WriteLine("[EventSource] Message data: " + e.Message.Data + ")");
                }
            }
            try
            {
                // A null result is turned into an exception so it is logged as a parse failure,
                // the same as malformed JSON.
                var serverSentEvent = JsonSerializer.Deserialize<ServerSentEvent>(e.Message.Data, RalroVanJsonSourceGenerationContext.Default.ServerSentEvent) ?? throw new System.ArgumentException();
                // A parsed message shows the link works, so the next error restarts with no delay.
                retryCount = 0;
                // Connection notices carry no item change and are not queued.
                if (serverSentEvent.EventType == EventType.CONNECTION)
                    return;

                // Events of any other item type are dropped here.
                if (serverSentEvent.ItemType == ItemType.MESSAGE || serverSentEvent.ItemType == ItemType.FOLDER || serverSentEvent.ItemType == ItemType.CALENDAR || serverSentEvent.ItemType == ItemType.CONTACT)
                {
                    queue.Enqueue(serverSentEvent);
                    messageQueued.Set();
                }
            }
            catch
            {
				logger?.WriteLine("[EventSource] ERROR Message failed to parse");
			}
        }

		/// <summary>
		/// Idle hook of the account queue: waits on the queue's handles plus messageQueued and,
		/// when the latter fires, runs one request that applies every queued event.
		/// </summary>
		int Current_Idle(WaitHandle[] obj)
		{
			var handles = obj.ToList();
			handles.Add(messageQueued);
			int idx = WaitHandle.WaitAny(handles.ToArray());
			// messageQueued is appended last, so index 2 is it when the queue passes two handles;
			// any other index is returned for the queue to handle.
			if (idx == 2)
			{
				RunRequest((s, c) =>
				{
					while (queue.TryDequeue(out var parsedData))
					{
						if (parsedData.ItemType == ItemType.MESSAGE)
						{
                            RalroVanAccount? account;
							// The primary address, the first in UserAddressSet, means the master
							// account; otherwise a delegate account whose DelegateEmailAccount
							// matches exactly (case-sensitive) is used.
							if (MasterRalroVanAccount.RalroVanAccountConfiguration.UserAddressSet.First() == parsedData.AccountMail)
							{
                                account = MasterRalroVanAccount;
							}
							else
							{
                                account = MasterRalroVanAccount.Accounts.OfType<RalroVanAccount>().FirstOrDefault(t => t.RalroVanAccountConfiguration.DelegateEmailAccount == parsedData.AccountMail);
                            }

                            // return leaves the whole lambda, so events still queued stay there
                            // for a later drain.
                            if (account == null)
                                return;

							var remoteId = parsedData.ItemId.ToString();

							// These event types change an item where it is, so they need the
							// item's current folder.
							if (parsedData.EventType == EventType.ADD || parsedData.EventType == EventType.READ || parsedData.EventType == EventType.UNREAD || parsedData.EventType == EventType.FLAG || parsedData.EventType == EventType.UNFLAG)
							{
								// The event's folder id is tried first; if that folder is not
								// cached, the folder of the stored copy of the mail is used.
								var folder = account.FolderCache.GetFolderByUniqueId(parsedData.FolderId.ToString()) ?? FindFolderForItemId(account, remoteId);

								if (folder != null && parsedData.EventType == EventType.ADD)
								{
									var mail = account.ItemRepositories.MailRepository?.Find(new UniqueIdQuery(remoteId.ToString()))?.FirstOrDefault();
									if (mail != null && mail.FolderId != folder.Oid)
									{
										// Move event probably happened first, skip event
										return;
									}
								}

								if (folder != null)
								{
									// The server event is applied first, then the folder is
									// synchronized.
									account.ProcessMailServerEvent(folder, remoteId, parsedData.EventType, CancellationToken.None);
									folder.Synchronize();
								}
							}
							else if (parsedData.EventType == EventType.MOVE)
							{
								// Moves are applied only to mails already stored locally; unknown
								// ids are ignored.
								var mail = account.ItemRepositories.MailRepository?.Find(new UniqueIdQuery(remoteId.ToString()))?.FirstOrDefault();
								if (mail != null)
								{
									// The target comes from TargetFolderId; the source is read
									// from the stored mail, not from the event.
									var folder = account.FolderCache.GetFolderByUniqueId(parsedData.TargetFolderId.ToString());
                                    if (folder != null)
                                    {
                                        var fromFolder = account.FolderCache.GetFolder(mail.FolderId);
                                        if(fromFolder != null)
                                        {
                                            // The stored mail is wrapped with its source folder so
                                            // that folder's item list can move it.
                                            MailItem itemToMove = new MailItem(fromFolder, mail);
                                            using (new ThreadSynchronizerContext())
                                            {
                                                fromFolder.MailItems.Move(itemToMove, folder);
                                            }

                                            fromFolder.Synchronize();
                                        }

                                        // The target is synchronized even when the source folder
                                        // is not cached.
                                        folder.Synchronize();
									}
								}
							}
							else if (parsedData.EventType == EventType.DELETE)
							{
								var mail = account.ItemRepositories.MailRepository?.Find(new UniqueIdQuery(remoteId.ToString()))?.FirstOrDefault();

								if (mail != null)
								{
									// The local copy is removed directly; its former folder is
									// then synchronized.
									account.ItemRepositories.MailRepository?.Remove(this, new[] { mail });
									var fromFolder = account.FolderCache.GetFolder(mail.FolderId);
									if (fromFolder != null)
									{
										fromFolder.Synchronize();
									}
								}
							}
						}
						else if (parsedData.ItemType == ItemType.FOLDER)
						{
							RalroVanAccount? account;
                            
							if (MasterRalroVanAccount.RalroVanAccountConfiguration.UserAddressSet.First() == parsedData.AccountMail)
							{
								account = MasterRalroVanAccount;
							}
							else
							{
								account = MasterRalroVanAccount.Accounts.OfType<RalroVanAccount>().FirstOrDefault(t => t.RalroVanAccountConfiguration.DelegateEmailAccount == parsedData.AccountMail);
                            }

							if (account == null)
								return;

							// Any folder event triggers a forced foreground resync of the account
							// folder's subfolders rather than a change to one folder.
							var folderSync = account.GetFolderSynchronizer(account.FolderCache.AllItemFolder);
							folderSync.SynchronizeSubfolders(account.FolderCache.AccountFolder, Storage.Synchronization.SynchronizationPriority.ForegroundForced, null);
						}

						else if (parsedData.ItemType == ItemType.CALENDAR)
						{
							RalroVanAccount? account;
                            
							if (MasterRalroVanAccount.RalroVanAccountConfiguration.UserAddressSet.First() == parsedData.AccountMail)
							{
								account = MasterRalroVanAccount;
							}
							else
							{
								// Calendar delegates are matched on DelegateCalendarAccount, not
								// on the email delegate field.
								account = MasterRalroVanAccount.Accounts.OfType<RalroVanAccount>().FirstOrDefault(t => t.RalroVanAccountConfiguration.DelegateCalendarAccount == parsedData.AccountMail);
							}

							if (account == null)
								return;

							// The item key needs the invitation id, so an event without one ends
							// the drain here.
							if (parsedData.InvitationId == null)
								return;

							var remoteId = parsedData.ItemId.ToString();
							var meetingIds = parsedData.InvitationId.ToString();
						

							// Other calendar event types, DELETE included, are not applied.
							if (parsedData.EventType == EventType.ADD || parsedData.EventType == EventType.MODIFY || parsedData.EventType == EventType.MOVE)
							{
								var folder = account.FolderCache.GetFolderByUniqueId(parsedData.FolderId.ToString());
								// The event's folder is used only if it is cached and is an event
								// folder; otherwise the stored item's folder is looked up.
								if (folder == null || !folder.Type.HasFlag(FolderType.Event))
									folder = FindFolderForItemId(account, remoteId);

                                if (folder != null)
								{
									// The key joins item and invitation ids: item 42 with
									// invitation 7 gives "42-7".
									account.ProcessCalendarServerEvent(folder, remoteId+"-"+meetingIds, parsedData.EventType, parsedData.IsRecurrenceDeleted, CancellationToken.None);
									folder.Synchronize();
								}
							}
						}

						else if(parsedData.ItemType == ItemType.CONTACT)
						{
							if ((int)parsedData.FolderId == 13) // not a real address book
								return;

							var remoteId = parsedData.ItemId.ToString();

							if (parsedData.EventType == EventType.ADD || parsedData.EventType == EventType.MODIFY || parsedData.EventType == EventType.DELETE)
							{
								// Contacts always go to the master account; the folder falls back
								// from the event's folder to the stored item's folder, then to the
								// default contacts folder.
								var folder = MasterRalroVanAccount.FolderCache.GetFolderByUniqueId(parsedData.FolderId.ToString()) ?? FindFolderForItemId(MasterRalroVanAccount, remoteId);
								if (folder == null)
								{
									folder = MasterRalroVanAccount.GetSpecialFolder(Storage.Application.SpecialFolderType.DefaultContacts);
								}

								if (folder != null)
								{
									MasterRalroVanAccount.ProcessContactServerEvent(folder, remoteId, parsedData.EventType, CancellationToken.None);
									folder.Synchronize();
								}
							}
						}

					}
				}, null, string.Empty);
				// Cleared once the request is issued so the next wait blocks until another event
				// is queued.
				messageQueued.Reset();
				return 0;
			}
			else
			{
				return idx;
			}
		}

		/// <summary>
		/// Cancels first so a pending restart delay cannot build a new stream, then aborts the
		/// start command and waits before disposing the source.
		/// </summary>
		public void GoOffline()
        {
            cts.CancelSafelyAndDispose();
            initCommand?.AbortAndWait();

            if(eventSource != null)
                eventSource.MessageReceived -= SseMessageReceived;
            eventSource?.Dispose();
            eventSource = null;

            // Unhooks the idle handler so the queue stops waiting on messageQueued.
            if (MasterRalroVanAccount.Queue != null)
            {
                MasterRalroVanAccount.Queue.Idle -= Current_Idle;
            }
        }
    }
}
