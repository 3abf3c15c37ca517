namespace RenriVel.Storage.Application;

/// <summary>
/// Contract for mail and calendar items whose category names others read and filter.
/// </summary>
public interface ICategorizableItem
{
    /// <summary>
    /// Gets the category names.
    /// </summary>
    Collections.ISynchronizedSet<string> CategoryNames { get; }
}
