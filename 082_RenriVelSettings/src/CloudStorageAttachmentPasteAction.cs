/*
 * Enumerates three paste actions, with AlwaysAsk as the zero default value.
 */
namespace RenriVel.Settings;

public enum CloudStorageAttachmentPasteAction
{
    AlwaysAsk = 0,
    AddAsShareableLink = 1,
    AddAsRegularAttachment = 2,
}
