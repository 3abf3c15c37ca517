using System;
using System.Threading.Tasks;
using RenriVel.Imap.Base;
using RenriVel.Protocols.Common;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Synchronization;

namespace RenriVel.Protocols.Imap;

internal partial class ImapMailSynchronizer : ItemSynchronizer<MailItem, IMailRepositoryItem>,
	IMailItemSynchronizer,
	IItemSynchronizer<IMailRepositoryItem>,
	ISyncPriorityItemSynchronizer,
	IMailSearchSynchronizer,
	IOnlineSearchSynchronizer<MailItem>,
	IItemRepairSynchronizer
{
	private sealed partial class AppendOperation
	{
		private const MailFlags DefaultAppendFlags = (MailFlags)0x210016;
		private const MailFlags ServerAssignedFlags = (MailFlags)0x8302102BE;

		public async Task<bool> RunAppendLoopAsync(ConnectionContext context)
		{
			int failureCount = 0;
			bool failedTryCreate = false;

			while (true)
			{
				cancellationToken.ThrowIfCancellationRequested();

				MailFlags flagsToSend = DefaultAppendFlags;

				if (!noFlags && !failedTryCreate)
				{
					var supportedFlags = info.CommandProperties.PermanentFlags;

					// Once the server reports permanent flags on a selected folder, or the item
					// has no flags beyond the defaults, failedTryCreate is set. From the next pass
					// on, only DefaultAppendFlags are sent.
					if (supportedFlags != MailFlags.None && context.IsFolderSelected
						|| (item.flags & ~flagsToSend) == MailFlags.None)
					{
						failedTryCreate = true;
					}

					if (supportedFlags != MailFlags.None)
					{
						flagsToSend = supportedFlags;
					}

					if (context.SupportsCustomFlagsAsTags)
					{
						flagsToSend |= MailFlags.HasTags;
					}
					else
					{
						// Tags are carried as custom keywords. When the connection cannot send
						// them that way, the tag flag must not reach the server.
						flagsToSend &= ~MailFlags.HasTags;
					}
				}

				// Computed once and reused across retries, including after the folder is created.
				selectPath ??= ImapAccount.GetSelectPath(folder);

				AppendResult result = await DoAppendAsync(
					context, selectPath, flagsToSend, noFlags).ConfigureAwait(false);

				if (result is AppendResultOK)
				{
					// A NoSelect folder cannot be read back, so the uploaded message has no local
					// counterpart worth keeping.
					if (folder.Flags.HasFlag(FolderFlags.NoSelect))
					{
						// Nothing to do but delete it from local store.
						Log(() => "Folder is NoSelect and message will be deleted locally",
							nameof(RunAppendLoopAsync));

						return DeleteLocalMessageAndFinish(nameof(RunAppendLoopAsync));
					}

					if (!info.HasAccessRights(ImapAcl.Read))
					{
						// Maybe we don't have the same privileges as user sending the message.
						// Delete it from local store.

						Log(() => "Folder is not readable and message will be deleted locally",
							nameof(RunAppendLoopAsync));

						return DeleteLocalMessageAndFinish(nameof(RunAppendLoopAsync));
					}

					// Signal new message without waiting for server response.
					info.SynchronizationProperties.MessageAdded(item.mailItem);

					// Cleanup runs only when both the replaced copy and the new copy have real
					// UIDs. Otherwise there is nothing on the server that can be matched.
					if (uidToDelete > 0 && item.uid > 0)
					{
						if (item.uid != uidToDelete)
						{
							// Server has probably sent the same message sent by us and we saved
							// it locally with its own UID, now it cannot be removed.
							Log(() => "Deleting server sent message", nameof(RunAppendLoopAsync));

							// The local record is dropped only when it belongs to the UID being
							// expunged, so a record synced under another UID stays.
							if (syncedItem != null && syncedUid == uidToDelete)
							{
								mailRepository.Remove(new[] { syncedItem });
							}

							// Deletion is best effort. A failure here must not undo an append that
							// already succeeded.
							try
							{
								await synchronizer.DeleteAsync(
									folder,
									new[]
									{
										new MailItem(
											item.mailItem,
											item.mailItem.ReceivedDate,
											uidToDelete,
											0,
											Array.Empty<string>(),
											item.mailItem.Classification)
									}).ConfigureAwait(false);
							}
							catch
							{
							}
						}
						else
						{
							// Server has overwritten it's own message.
							// The mesasage sent by us is still on IMAP server.

							Log(() => $"Server has overwritten it's own message, " +
								$"do not expunge original UID {uidToDelete}", nameof(RunAppendLoopAsync));
						}
					}

					// Keeps every flag that was sent plus every flag outside ServerAssignedFlags.
					// The AND below therefore clears only server-assigned flags that were not part
					// of this append.
					MailFlags flagsToPersist = flagsToSend | ~ServerAssignedFlags;

					if (ImapServerTypeExtensions.IsGmail(context.ServerType))
					{
						// Gmail does not set the flag and we need it.
						flagsToPersist |= MailFlags.HasTags;
					}

					// Tags were sent as keywords but will not be kept locally, so removeTags asks
					// for the keywords to be removed afterwards.
					if ((flagsToPersist & MailFlags.HasTags) == MailFlags.None
						&& context.SupportsCustomFlagsAsTags)
					{
						// If server did not support sending custom flags as is
						// but we did send them after appending message then
						// we will need to schedule removal of keywords.
						removeTags = true;
					}

					item.dataObject.Flags &= flagsToPersist;
					ImapAccount.Telemetry?.ReportAppendNoFlags();
					return true;
				}

				Log(() => "APPEND FAILED", nameof(RunAppendLoopAsync));

				if (result is AppendResultNoUid)
				{
					// No UID received. Without it, we cannot know for sure whether
					// server supports flags until synchronization with server happens.

					if (folder.Flags.HasFlag(FolderFlags.NoSelect))
					{
						Log(() => "Failed to receive UID for appended message, but folder " +
							"is NoSelect and message will be deleted locally anyway",
							nameof(RunAppendLoopAsync));

						return DeleteLocalMessageAndFinish(nameof(RunAppendLoopAsync));
					}

					// On Yahoo the old UID may already hold the overwritten message, so it is left
					// alone instead of expunged.
					if (uidToDelete > 0 && !ImapServerTypeExtensions.IsYahoo(context.ServerType))
					{
						// Let's cleanup what we can and re-synchronize afterwards
						// to fix local message UIDs and properties.

						Log(() => "Deleting server sent message", nameof(RunAppendLoopAsync));

						if (syncedItem != null && syncedUid == uidToDelete)
						{
							mailRepository.Remove(new[] { syncedItem });
						}

						try
						{
							await synchronizer.DeleteAsync(
								folder,
								new[]
								{
									new MailItem(
										item.mailItem,
										item.mailItem.ReceivedDate,
										uidToDelete,
										0,
										Array.Empty<string>(),
										item.mailItem.Classification)
								}).ConfigureAwait(false);
						}
						catch
						{
						}
					}
					else if (uidToDelete > 0)
					{
						Log(() => "Failed to receive UID for APPENDEDed message, " +
							"but on this server we cannot be sure the original message has not " +
							$"been overwritten, do not expunge original UID {uidToDelete}",
							nameof(RunAppendLoopAsync));
					}

					// Store without UID, later it will be resolved as conflict,
					// sent and replaced with appended resolved conflict message only after
					// synchronization completes.

					return true;
				}

				// Creating the folder restarts the loop with a fresh retry budget. A NoSelect
				// folder is never created, and such a result falls through to the handlers below.
				if (result is AppendResultTryCreate && !folder.Flags.HasFlag(FolderFlags.NoSelect))
				{
					failureCount = 0;
					await TryCreateFolderAsync(context).ConfigureAwait(false);
					continue;
				}

				if (result is AppendResultFailedToSynchronize)
				{
					Log(() => "End with failure: Failed to synchronize " +
						"appended message", nameof(RunAppendLoopAsync));

					return DeleteLocalMessageAndFinish(nameof(RunAppendLoopAsync));
				}

				if (result is AppendResultTemporarilyUnavailable unavail)
				{
					// Allows up to 15 one-second waits. The 16th consecutive temporary failure
					// ends the upload as a transient error.
					if (++failureCount < 16)
					{
						// The delay observes the token, so cancelling during a wait throws instead
						// of retrying.
						await Task.Delay(1000, cancellationToken).ConfigureAwait(false);
					}
					else
					{
						// Reverts the unsaved conversation change before the error is recorded, so
						// the local item matches what was persisted.
						item.dataObject.ConversationId = item.dataObject.PersistedConversationId;
						uploadContext.Error(item.mailItem, unavail.Message, transient: true);
						// Clears the remembered last appended item so a later attempt does not
						// treat this one as uploaded.
						ImapAccount.SetLastAppendItem(null, out _);
						Log(() => "End with unknown failure", nameof(RunAppendLoopAsync));
						return false;
					}
				}
				else if (!noFlags && result is AppendResultUnknownFailure
					&& !context.Connection.Closing)
				{
					noFlags = true;
				}
				else if (result is AppendResultQQMail_MailHasSavedBySMTP)
				{
					synchronizer.Account.Controller.DisplayWarning(
						Resources.Imap.QQMailMessageAlreadyUPloadedBySmtpTitle,
						string.Format(
							Resources.Imap.QQMailMessageAlreadyUPloadedBySmtpMessage,
							synchronizer.Account.Configuration.AccountName
						)
					);

					return DeleteLocalMessageAndFinish(nameof(RunAppendLoopAsync));
				}
				else
				{
					(string reason, bool transient) = result switch
					{
						AppendResultTooBig => (Resources.Imap.AppendTooBig, false),
						AppendResultUnknownFailure unknownFailure =>
							(unknownFailure.Message, unknownFailure.Transient),
						_ => ("Unknown failure", true)
					};

					item.dataObject.ConversationId = item.dataObject.PersistedConversationId;
					uploadContext.Error(item.mailItem, reason, transient);
					ImapAccount.SetLastAppendItem(null, out _);
					Log(() => "End", nameof(RunAppendLoopAsync));
					return false;
				}
			}
		}
	}
}
