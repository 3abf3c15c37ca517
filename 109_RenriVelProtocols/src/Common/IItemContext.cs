namespace RenriVel.Protocols.Common;

#nullable disable

/// <summary>
/// Represents a context, associated with the contained item.
/// </summary>
public interface IItemContext
{
    /// <summary>
    /// Content version ID, available when a conflict has been detected during the update.
    /// </summary>
    public object ContentVersionId { get; set; }
}
