/*
 * Lists the kinds of item an attachment can belong to; each is stored as its integer value.
 */
namespace RenriVel.Storage.Attachment
{
    public enum AttachmentsItemType
    {
        Contact,
        Event,
        Task,
        Note,
        Chat
    }
}
