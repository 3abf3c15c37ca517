/*
 * Declares sending a batch of items, either blocking or asynchronously. The sentItem handler
 * receives an ItemEventArgs for each item that is sent.
 */
namespace RenriVel.Accounts
{
    using System;
    using System.Collections.Generic;

    using RenriVel.Storage;

    using Attachment = RenriVel.iCalendar.Attachment;

    public interface ISendAccount<TItem> : IAccount
    {
        void Send(IEnumerable<TItem> items, EventHandler<ItemEventArgs<TItem>> sentItem);

        void SendAsync(IEnumerable<TItem> items, EventHandler<ItemEventArgs<TItem>> sentItem);
    }
}
