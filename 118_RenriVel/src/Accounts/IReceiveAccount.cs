/*
 * Account contract for receiving items asynchronously, with one callback per item, one for
 * completion, and a cancellation token.
 */
using System.Threading;
using RenriVel.Commands;
using RenriVel.Storage;

namespace RenriVel.Accounts {
    public interface IReceiveAccount<TItem> : IAccount {
        void ReceiveAsync(Action<ItemEventArgs<TItem>> receivedItem, Action<CompletionEventArgs> completed, CancellationToken cancellationToken);
    }
}
