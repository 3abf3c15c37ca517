/*
 * Builds a count label such as "3 " plus the plural resource, using the singular resource only
 * when count is 1.
 */
namespace RenriVel.Utils
{
    public static class AttachmentsUtils
    {
        public static string AttachmentsCountText(int count)
        {
            return "" + count.ToString() + " " + (count == 1 ? RenriVel.Resources.UI.Forms.Attachment : RenriVel.Resources.UI.Forms.Attachments);
        }
    }
}
