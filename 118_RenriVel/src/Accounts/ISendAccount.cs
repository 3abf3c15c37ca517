/*
 * Account that sends items asynchronously. CanSend reports whether sending is possible, and
 * SendAsync reports each sent item through one callback and completion through another.
 */
using System.Collections.Generic;
using System.Threading;
using RenriVel.Commands;
using RenriVel.Storage;

namespace RenriVel.Accounts {
    public interface ISendAccount<TItem> : IAccount {
        bool CanSend { get; }

        void SendAsync(IEnumerable<TItem> items, Action<ItemEventArgs<TItem>> sentItem, Action<CompletionEventArgs> completed, CancellationToken cancellationToken);
    }
}
