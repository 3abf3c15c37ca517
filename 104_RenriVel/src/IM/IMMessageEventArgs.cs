/*
 * Event data carrying a single message together with the account it belongs to; the constructor
 * sets both and they stay fixed afterwards.
 */
#nullable enable

using System;
using RenriVel.Accounts;

namespace RenriVel.IM
{
    public class IMMessageEventArgs : EventArgs
    {
        public IMMessageEventArgs(IIMAccount account, IIMMessage message)
        {
            Account = account;
            Message = message;
        }

        public IIMAccount Account
        {
            get;
            // Only code inside this class can assign these values.
            private set;
        }

        public IIMMessage Message
        {
            get;
            private set;
        }
    }
}
