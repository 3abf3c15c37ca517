using RenriVel.Schedule;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.Reminders;

/// <summary>
/// What a reminder notification shows: the item it is about (an event or task, a group of them, or a
/// mail), its title and its detail lines. For a received reply, Item is the reply and AdditionalItem the
/// watched mail.
/// </summary>
public class ReminderItem
{
    public ReminderType ReminderType { get; private init; }

    /// <summary>
    /// The event or task, a List&lt;IScheduleObject&gt; for a group, or the MailItem.
    /// </summary>
    public object Item { get; private init; } = null!;

    public object? AdditionalItem { get; private init; }

    public string Title { get; private init; } = string.Empty;

    public string ReminderDetail { get; private init; } = string.Empty;

    public string? ReminderAdditionalDetail { get; private init; }

    /// <summary>
    /// Title is the summary; the detail is the start, as a date for an all-day item, else as a date and
    /// time; the additional detail is the location.
    /// </summary>
    public static ReminderItem CreateFromScheduleObject(IScheduleObject item, Func<DateTime, string> formatAllDayDateTime, Func<DateTime, string> formatScheduleDateTime)
    {
        return new ReminderItem
        {
            ReminderType = ReminderType.ScheduleItem,
            Item = item,
            Title = item.Summary ?? string.Empty,
            ReminderDetail = ScheduleUtils.IsAllDay(item) ? formatAllDayDateTime(item.StartLocal) : formatScheduleDateTime(item.StartLocal),
            ReminderAdditionalDetail = item.Location
        };
    }

    /// <summary>
    /// One notification for several items: the title counts them, the detail names the first ones.
    /// </summary>
    public static ReminderItem CreateGroupFromScheduleObjects(List<IScheduleObject> items)
    {
        return new ReminderItem
        {
            ReminderType = ReminderType.ScheduleItem,
            Item = items,
            Title = $"{items.Count} reminders",
            ReminderDetail = string.Join(", ", items.Take(2).Select(i => i.Summary)),
            ReminderAdditionalDetail = items.Count > 2 ? string.Join(", ", items.Skip(2).Select(i => i.Summary)) : null
        };
    }

    /// <summary>
    /// A reply arrived to a watched mail.
    /// </summary>
    public static ReminderItem CreateFromRepliedMail(MailItem replyMail, MailItem mailItem)
    {
        return new ReminderItem
        {
            ReminderType = ReminderType.MailReplied,
            Item = replyMail,
            AdditionalItem = mailItem,
            Title = $"Reply received: {mailItem.Subject}",
            ReminderDetail = $"From {(string.IsNullOrEmpty(replyMail.From?.Name) ? replyMail.From?.Address : replyMail.From!.Name)}",
            ReminderAdditionalDetail = replyMail.Subject
        };
    }

    /// <summary>
    /// A watched mail got no reply in time.
    /// </summary>
    public static ReminderItem CreateFromUnrepliedMail(MailItem mailItem)
    {
        return new ReminderItem
        {
            ReminderType = ReminderType.MailNotReplied,
            Item = mailItem,
            Title = $"No reply yet: {mailItem.Subject}",
            ReminderDetail = $"Sent {mailItem.Date.ToLocalTime():g}"
        };
    }
}
