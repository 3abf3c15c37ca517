/*
 * Implements IIMMessage as a plain immutable holder: the constructor copies each argument to a
 * get-only property, and missing attachments or reactions become new empty lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Attachments;
using RenriVel.Contact;

namespace RenriVel.IM;

public class IMMessageComposer : IIMMessage
{
    public IMMessageComposer(ulong contactId, IContact? contact, IContact channel, IMType iMType, string? userUin, IMFlags flags, DateTime time, string? thread, string? subject, string message, MessageType messageType, string? uniqueId = null, ThreadInfo? threadInfo = null, ICollection<IAttachment>? attachments = null, ICollection<ItemReaction>? reactions = null)
    {
        ContactId = contactId;
        // The contact parameter becomes Sender.
        Sender = contact;
        Channel = channel;
        IMType = iMType;
        UserUIN = userUin;
        Flags = flags;
        Time = time;
        Thread = thread;
        Subject = subject;
        Message = message;
        MessageType = messageType;
        UniqueId = uniqueId;
        ThreadInfo = threadInfo;
        // Empty lists keep Attachments and Reactions non-null, so HasAttachments can enumerate
        // without a check; a passed collection is kept by reference, so later changes to it show
        // through.
        Attachments = attachments ?? new List<IAttachment>();
        Reactions = reactions ?? new List<ItemReaction>();
    }

    public ulong ContactId { get; }

    public IContact? Sender { get; }

    public IContact Channel { get; }

    public IMType IMType { get; }

    public string? UserUIN { get; }

    public IMFlags Flags { get; }

    public DateTime Time { get; }

    public string? Thread { get; }

    public string? Subject { get; }

    public string Message { get; }

    public MessageType MessageType { get; }

    public string? UniqueId { get; }

    public ICollection<IAttachment> Attachments { get; }

    /// <summary>
    /// Derived from the Attachments collection, not from the attachment bits in Flags, so the two
    /// can disagree.
    /// </summary>
    public bool HasAttachments => Attachments.Any();

    public ICollection<ItemReaction> Reactions { get; }

    public ThreadInfo? ThreadInfo { get; }
}
