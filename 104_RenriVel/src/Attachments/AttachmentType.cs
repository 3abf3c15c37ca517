/*
 * Separates attachments held locally from attachments that are only referenced.
 */
namespace RenriVel.Attachments
{
    public enum AttachmentType
    {
        Local, 
        Reference
    }
}
