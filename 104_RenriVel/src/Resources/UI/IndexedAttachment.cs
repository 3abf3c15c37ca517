namespace RenriVel.Resources.UI
{
    // Texts of the indexed attachments list (the kind of item an attachment belongs to), in their
    // plain English form: the first commit has no .resx for them.
    internal static class IndexedAttachment
    {
        internal static string ItemType => "Item type";
        internal static string ItemTypeMail => "Mail";
        internal static string ItemTypeContact => "Contact";
        internal static string ItemTypeEvent => "Event";
        internal static string ItemTypeTask => "Task";
        internal static string ItemTypeNote => "Note";
    }
}
