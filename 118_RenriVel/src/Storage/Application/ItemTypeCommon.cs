namespace RenriVel.Storage.Application;

/// <summary>
/// The item type of a categorizable item (mail, contact, event, task or note), for matching it against the
/// item types a category or an account serves.
/// </summary>
public static class ItemTypeCommon
{
    public static ItemType GetItemType(object item) => item switch
    {
        Mail.MailItem => ItemType.Mail,
        Contact.ContactItem => ItemType.Contact,
        Event.EventItem => ItemType.Event,
        Task.TaskItem => ItemType.Task,
        Note.NoteItem => ItemType.Note,
        _ => ItemType.None
    };
}
