/*
 * Item with a synchronized set of category names, plus the item type and account those categories
 * belong to.
 */
using RenriVel.Accounts;
using RenriVel.Collections;

namespace RenriVel.Storage.Application;

public interface ICategorizableItem
{
    ISynchronizedSet<string> CategoryNames { get; }
    ItemType CategoryParentType { get; }
    IAccount CategoryAccount { get; }
}
