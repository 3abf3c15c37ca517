/*
 * Event data pairing an account with a batch of messages; the sequence is stored as passed, and is
 * not enumerated or copied here.
 */
#nullable enable

using System;
using System.Collections.Generic;
using RenriVel.Accounts;

namespace RenriVel.IM
{
    public class IMMessagesEventArgs : EventArgs
    {
        public IMMessagesEventArgs(IIMAccount account, IEnumerable<IIMMessage> messages)
        {
            Account = account;
            Messages = messages;
        }

        public IIMAccount Account { get; }
        public IEnumerable<IIMMessage> Messages { get; }
    }
}
