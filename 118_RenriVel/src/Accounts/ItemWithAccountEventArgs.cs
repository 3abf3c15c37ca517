/*
 * Event data that ties one item or a batch of items to their account; a single item becomes a
 * one-element array.
 */
using System.Collections.Generic;
using RenriVel.Storage;

namespace RenriVel.Accounts;

public class ItemWithAccountEventArgs<T> : ItemEventArgs<T>
{
    private readonly IAccount account;

    public IAccount Account => account;

    public ItemWithAccountEventArgs(IAccount account, T item) : this(account, new[] { item })
    {
    }

    public ItemWithAccountEventArgs(IAccount account, IEnumerable<T> items) : base(items)
    {
        this.account = account;
    }
}
