/*
 * Builds a compact slash-separated identifier for a message from a MessagePath, taking the first
 * addressing scheme that is present: IMAP UID, then Graph ID, then EWS item ID, or an empty string
 * if none is. Within a scheme the available ids are joined by '/', and the message ID is appended
 * last when it is not blank.
 */
using RenriVel.Push.Api.Contracts;
using System.Text;

namespace RenriVel.Accounts.Push;

public static class MessagePathExtensions
{
    public static string ToShorterString(this MessagePath messagePath)
    {
        // When set, includes folder name (if provided), mailbox UID validity (if applicable), UID,
        // if a Google msg ID is set, and message ID
        if (messagePath.ImapUid is not null)
        {
            StringBuilder builder = new();
            (string folderName, long? uidValidity, long? uid) = messagePath.Imap;
            // started records whether a leading segment has been written, so a slash goes only
            // between segments and never at the start.
            bool started = !string.IsNullOrWhiteSpace(folderName);
            if (started)
                builder.Append(folderName);
            if (uidValidity is not null)
            {
                if (started)
                    builder.Append('/');
                builder.Append(uidValidity);
            }
            // One slash separates whatever came before from the UID: folder "INBOX", validity 7
            // and UID 42 give "INBOX/7/42", validity alone gives "7/42", and neither gives "42".
            if (started || uidValidity is not null)
                builder.Append('/');
            builder.Append(uid);
            if (!string.IsNullOrWhiteSpace(messagePath.GoogleMessageId))
            {
                builder.Append('/');
                builder.Append(messagePath.GoogleMessageId);
            }
            if (!string.IsNullOrWhiteSpace(messagePath.MessageId))
            {
                builder.Append('/');
                builder.Append(messagePath.MessageId);
            }
            return builder.ToString();
        }

        // The Graph branch needs a non-empty id, while blank folder and conversation ids are
        // skipped: folder "F", no conversation and id "G" give "F/G".
        if (messagePath.GraphId is { Length: > 0 })
        {
            StringBuilder builder = new();
            if (messagePath.GraphFolderId is { Length: > 0 })
            {
                builder.Append(messagePath.GraphFolderId);
                builder.Append('/');
            }
            if (messagePath.GraphConversationId is { Length: > 0 })
            {
                builder.Append(messagePath.GraphConversationId);
                builder.Append('/');
            }
            builder.Append(messagePath.GraphId);
            if (!string.IsNullOrWhiteSpace(messagePath.MessageId))
            {
                builder.Append('/');
                builder.Append(messagePath.MessageId);
            }
            return builder.ToString();
        }

        // The EWS branch treats a whitespace-only item id as absent.
        if (!string.IsNullOrWhiteSpace(messagePath.EwsItemId))
        {
            StringBuilder builder = new();
            builder.Append(messagePath.EwsItemId);
            if (!string.IsNullOrWhiteSpace(messagePath.MessageId))
            {
                builder.Append('/');
                builder.Append(messagePath.MessageId);
            }
            return builder.ToString();
        }

        // No scheme present yields an empty string rather than null.
        return string.Empty;
    }
}
