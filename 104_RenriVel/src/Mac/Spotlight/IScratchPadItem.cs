/*
 * One stored scratch pad record; ScratchType tells its kind, and it has both numeric and string
 * value slots.
 */
using RenriVel.Storage.Data;

namespace RenriVel.Mac.Spotlight
{
    public interface IScratchPadItem : IRepositoryItem
    {
        string AccountId { get; set; }
        ScratchType ScratchType { get; set; }
        ItemType ItemType { get; set; }
        SubType SubType { get; set; }
        ulong UlongValue { get; set; }
        string StringValue { get; set; }
    }
}
