/*
 * Keys by which the attachment history list can be sorted.
 */
namespace RenriVel.UI.History;

public enum AttachmentHistorySortType
{
    Date,
    FileName,
    FileType,
    Icon,
    Direction,
    Size
}
