/*
 * Declares a read-only instant message: owning account, contact and network, direction flags,
 * message kind, time, thread, subject and text.
 */
namespace RenriVel.IM
{
    using System;

    using RenriVel.Accounts;
    using RenriVel.Contact;

    public interface IIMMessage
    {
        IIMAccount Account { get; }
        IContactIM UserIM { get; }
        IMType IMType { get; }
        string UserUIN { get; }
        IMFlags Flags { get; }
        MessageType Type { get; }
        DateTime Time { get; }
        string Thread { get; }
        string Subject { get; }
        string Message { get; }
    }
}
