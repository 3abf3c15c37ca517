using System.Collections.Generic;
using RenriVel.Attachments;
using RenriVel.Contact;

namespace RenriVel.IM;

public interface IIMMessage : IAttachmentsItem
{
    ulong ContactId { get; }

    /// <summary>
    /// Contact of a sender
    /// </summary>
    IContact? Sender { get; }

    /// <summary>
    /// Conversation partner, contact or a group
    /// </summary>
    IContact Channel { get; }

    /// <summary>
    /// The IM type in which this message has been sent or received
    /// </summary>
    IMType IMType { get; }

    /// <summary>
    /// UIN of how the message has been sent or received.
    /// Using this UIN, both sender and receiver UINs can be retrieved,
    /// since this is a private message between two contacts.
    /// </summary>
    string? UserUIN { get; }

    /// <summary>
    /// Combines bits such as Incoming or Outgoing with Edited, Deleted or System.
    /// </summary>
    IMFlags Flags { get; }

    /// <summary>
    /// ChatMessagesContext reads this to report its oldest and latest message dates.
    /// </summary>
    System.DateTime Time { get; }

    /// <summary>
    /// (X)MPP thread id
    /// </summary>
    string? Thread { get; }

    string? Subject { get; }

    string Message { get; }

    MessageType MessageType { get; }

    string? UniqueId { get; }

    /// <summary>
    /// Implementers decide this themselves. IMMessageComposer counts its attachment list and
    /// ignores the attachment bits in Flags.
    /// </summary>
    bool HasAttachments { get; }

    /// <summary>
    /// Emojii message reactions
    /// </summary>
    ICollection<ItemReaction> Reactions { get; }

    /// <summary>
    /// If thread is not null, more info about the thread like number of replies.
    /// </summary>
    ThreadInfo? ThreadInfo { get; }
}
