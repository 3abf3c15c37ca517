using System;
using RenriVel.Accounts;
using RenriVel.Contact;

namespace RenriVel.IM;

/// <summary>
/// The online status of a contact (or the user's own) as an IM account received it.
/// </summary>
public class IMContactAndStatusEventArgs : EventArgs
{
    public IMContactAndStatusEventArgs(IIMAccount account, IContact contact, ExtendedOnlineStatus status)
    {
        Account = account;
        Contact = contact;
        Status = status;
    }

    public IIMAccount Account { get; }

    public IContact Contact { get; }

    /// <summary>
    /// The contact's IM address.
    /// </summary>
    public ContactIM ContactIM => Contact.PrimaryIM;

    public ExtendedOnlineStatus Status { get; }
}

/// <summary>
/// A change of the chat state (composing, paused, gone...) of a user, in a conversation with the
/// user or in a channel.
/// </summary>
public class IMChatStateChangedEventArgs : IMContactAndStatusEventArgs
{
    public IMChatStateChangedEventArgs(IIMAccount account, IContact contact, ChatStateType oldChatState, ChatStateType chatState, ExtendedOnlineStatus status)
        : this(account, contact, contact, oldChatState, chatState, status)
    {
    }

    public IMChatStateChangedEventArgs(IIMAccount account, IContact user, IContact channel, ChatStateType oldChatState, ChatStateType chatState, ExtendedOnlineStatus status)
        : base(account, user, status)
    {
        Channel = channel;
        OldChatState = oldChatState;
        ChatState = chatState;
    }

    /// <summary>
    /// The conversation the state belongs to: the channel, or the user for a direct chat.
    /// </summary>
    public IContact Channel { get; }

    public ChatStateType OldChatState { get; }

    public ChatStateType ChatState { get; }
}
