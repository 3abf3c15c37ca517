namespace RenriVel.Protocols.Common;

#nullable disable

/// <summary>
/// Represents a context provided when an item has been deleted.
/// </summary>
/// <typeparam name="TItem">Type that represents the item.</typeparam>
public interface IItemDeleteContext<in TItem> : IItemContext
{
    /// <summary>
    /// Invoked when an item has been successfully deleted.
    /// </summary>
    /// <param name="item">Item in question.</param>
    void Commit(TItem item);

    /// <summary>
    /// Invoked when changes to an item cannot be uploaded to the remote folder.
    /// </summary>
    /// <param name="item">Item in question.</param>
    void Revert(TItem item);

    /// <summary>
    /// Invoked when an error has occurred.
    /// </summary>
    /// <param name="item">Item in question.</param>
    /// <param name="message">Error message.</param>
    /// <param name="transient">
    /// Set to true if retrying the change may resolve the error.
    /// </param>
    void Error(TItem item, string message, bool transient);
}
