/*
 * Read-only flag telling whether an item is pinned.
 */
namespace RenriVel.Storage {
    public interface IPinnableItem {
        bool IsPinned { get; }
    }
}
