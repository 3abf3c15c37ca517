/*
 * After a message is appended to an IMAP folder, recovers its UID when the append did not supply
 * one, by searching the server for the message's Message-ID and origination date. A found UID is
 * written to the in-memory item and to the repository record. The method returns null when the UID
 * was already known or has been found, and AppendResult.NoUid when it cannot be determined. The
 * search runs on a connection context that is disposed when the method finishes.
 */
using RenriVel.Imap.Base;
using RenriVel.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Utils.Text;
using System;
using System.Linq;
using System.Threading.Tasks;

#nullable enable

namespace RenriVel.Protocols.Imap
{
	partial class ImapMailSynchronizer
	{
		private sealed partial class AppendOperation
		{
			internal async Task<AppendResult?> EnsureAppendedMessageUidAsync()
			{
				// A positive uid is treated as already known, so no search is needed.
				if (this.item.uid > 0)
				{
					return null;
				}

				// The search needs read rights on the folder, and the account can turn off
				// Message-ID searches.
				if (!info.HasAccessRights(RenriVel.Imap.Base.ImapAcl.Read) || ImapAccount.AdvancedParameters.AvoidSearchByMessageId)
				{
					Log(static () => "End: Error - No UID", nameof(EnsureAppendedMessageUidAsync));
					return AppendResult.NoUid;
				}

				string? messageId = this.item.mailItem.Envelope.MessageId.ToEncodedString();
				

				if (messageId == null)
				{
					Log(static () => "End: Error - No UID", nameof(EnsureAppendedMessageUidAsync));
					return AppendResult.NoUid;
				}

				Log(() =>
				{
					return "Searching for uploaded message id: " + messageId;
				}, nameof(EnsureAppendedMessageUidAsync));

				ConnectionContext context = await info.CreateConnectionContextAsync().ConfigureAwait(false);

				await using (context.ConfigureAwait(false))
				{
					uint newUid;
					bool aboveUidNext = false;

					SequenceSet? sequences = (await context.RunMessageIdSearchCommandAsync(
						messageId,
						this.item.mailItem.Envelope.OriginationDate)
						.ConfigureAwait(false)).searchResults;

					if (sequences == null)
					{
						Log(static () => "End: Error - No UID", nameof(EnsureAppendedMessageUidAsync));
						return AppendResult.NoUid;
					}

					// Several matches are narrowed to UIDs at or above the folder's stored
					// UidNext. For example, matches {12, 40} with UidNext 35 leave only 40. If
					// none or several remain, the result is NoUid.
					if (!sequences.HasSingleValue(out newUid))
					{
						if (!new SequenceSet(
							sequences.Where(uid => uid >= info.CommandProperties.UidNext))
							.HasSingleValue(out newUid))
						{
							Log(static () => "End: Error - No UID", nameof(EnsureAppendedMessageUidAsync));
							return AppendResult.NoUid;
						}

						aboveUidNext = true;
					}

					IMailRepositoryItem newItem = this.item.dataObject;
					
					// The UID is set on both the in-memory item and the stored record, and the
					// repository change is flagged with MODIFIED_UNIQUEID.
					this.item.uid = newUid;

					newItem.SetUniqueId(in newUid);
					this.mailRepository.ModifyItem(
						newItem,
						Consts.MODIFIED_UNIQUEID);

					if (aboveUidNext)
					{
						Log(() =>
						{
							return "End: Success - UID " + newUid + " (above UIDNEXT)";
						}, nameof(EnsureAppendedMessageUidAsync));
					}
					else
					{
						Log(() =>
						{
							return "End: Success - UID " + newUid;
						}, nameof(EnsureAppendedMessageUidAsync));
					}

					// Runs after the new UID has been stored, so the item it receives already
					// carries that UID.
					ResetUrls(newItem, newItem.Structure);
					return null;
				}
			}
		}
	}
}
