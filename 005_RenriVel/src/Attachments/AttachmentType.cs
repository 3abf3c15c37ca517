/*
 * Tells whether an attachment's source is a local file path or a reference URI.
 */
namespace RenriVel.Attachments
{
    public enum AttachmentType
    {
        Local,
        Reference,
    }
}
