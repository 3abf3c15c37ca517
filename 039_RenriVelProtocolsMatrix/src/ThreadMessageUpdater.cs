/*
 * Keeps the thread metadata of a stored root message in step as replies arrive or go away.
 * UpdateThreadMessage runs for a reply whose Thread names the root: it creates ThreadInfo on the
 * first reply and bumps ReplyCount on later ones. DecrementReplyCount lowers the count again. Each
 * change is wrapped in BeginUpdate and EndUpdate on the root item.
 */
using RenriVel.Storage.Application.IM;
using System;
using System.Linq;
using RenriVel.IM;
using RenriVel.Contact;
using MessageType = RenriVel.IM.MessageType;

namespace RenriVel.Protocols.Matrix;

/// <summary>
/// Handles thread message updates and tracking.
/// Manages thread info in the database and updates reply counts.
/// </summary>
internal sealed class ThreadMessageUpdater
{
    private readonly MatrixAccount account;

    public ThreadMessageUpdater(MatrixAccount account)
    {
        this.account = account;
    }

    public void UpdateThreadMessage(IIMMessage message)
    {
        // If the root is not stored locally, the reply is not counted at all.
        var threadMsg = account.ChatMessagesFolder.ChatMessageItems.FindItemByUniqueId(message.Thread);
        if (threadMsg != null)
        {
            var threadType = threadMsg.ThreadInfo?.Subscription ?? ChatNotificationsType.All;

            // When either the root or the reply was sent by this account, the subscription becomes
            // Mentions and overrides any earlier setting.
            if (threadMsg.Sender?.PrimaryIM?.Uin == account.UserUin ||
                message.Sender?.PrimaryIM?.Uin == account.UserUin)
            {
                threadType = ChatNotificationsType.Mentions;
            }

            if (threadMsg.ThreadInfo == null)
            {
                threadMsg.BeginUpdate();
                threadMsg.ThreadInfo = new RenriVel.IM.ThreadInfo(0, 0, threadType, 1, 0, [], message.Time, default, null);
                threadMsg.Thread = message.Thread;
                // The first reply also marks the root itself as a thread and records its thread
                // id.
                threadMsg.MessageType |= MessageType.Thread;
                threadMsg.EndUpdate();
            }
            else
            {
                threadMsg.BeginUpdate();
                threadMsg.ThreadInfo = threadMsg.ThreadInfo with
                {
                    ReplyCount = threadMsg.ThreadInfo.ReplyCount + 1,
                    Subscription = threadType
                };
                threadMsg.EndUpdate();
            }
        }
    }

    public void DecrementReplyCount(string threadId)
    {
        var existingThread = account.ChatMessagesFolder.ChatMessageItems.FindItemByUniqueId(threadId);

        var oldTread = existingThread?.ThreadInfo;
        if (oldTread != null)
        {
            existingThread.BeginUpdate();
            // Math.Max keeps the count from going negative, so a count of 0 stays 0 rather than
            // becoming -1.
            existingThread.ThreadInfo = oldTread with
            {
                ReplyCount = Math.Max(0, oldTread.ReplyCount - 1)
            };
            existingThread.EndUpdate();
        }
    }
}
