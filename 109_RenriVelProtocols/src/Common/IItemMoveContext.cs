using System.Collections.Generic;

namespace RenriVel.Protocols.Common;

#nullable disable

/// <summary>
/// Represents a context provided when an item has been moved.
/// </summary>
/// <typeparam name="TItem">Type that represents the item.</typeparam>
public interface IItemMoveContext<in TItem> : IItemContext
{
    /// <summary>
    /// Invoked when an item has been successfully uploaded to the remote folder.
    /// </summary>
    /// <param name="item">Item in question.</param>
    /// <param name="additionalProperties">
    /// Optional additional properties that the provider could not upload to the remote folder.
    /// </param>
    void Commit(TItem item, IEnumerable<string> additionalProperties = null);

    /// <summary>
    /// Invoked when an item cannot be uploaded to the remote folder.
    /// </summary>
    /// <param name="item">Item in question.</param>
    void Revert(TItem item);

    /// <summary>
    /// Invoked when it is intended to upload an object to the remote folder.
    /// </summary>
    /// <param name="item">Item in question.</param>
    void Upload(TItem item);

    /// <summary>
    /// Invoked when it is intended to delete an object in the remote folder.
    /// </summary>
    /// <param name="item">Item in question.</param>
    void Delete(TItem item);
}
