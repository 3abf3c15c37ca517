using System;
using RenriVel.Contact;

namespace RenriVel.IM;

/// <summary>
/// Metadata information about a thread
/// </summary>
/// <param name="Oid">Thread metadata ID</param>
/// <param name="ParentId">Thread parent message ID</param>
/// <param name="Subscription">Thread subscription notifications</param>
/// <param name="ReplyCount">Number of messages in the thread</param>
/// <param name="ReplyUsersCount">Number of users in the thread</param>
public record ThreadInfo(
        ulong Oid,
        ulong ParentId,
        ChatNotificationsType Subscription,
        int ReplyCount,
        int ReplyUsersCount,
        string[] ReplyUsers,
        DateTime LastReply,
        DateTime LastRead,
        string LastMessage
    );
