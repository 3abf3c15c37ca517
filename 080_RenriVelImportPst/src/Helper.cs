using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using RenriVel.Attachments;
using RenriVel.HtmlConversion;
using IMimePart = RenriVel.Mail.IMimePart;
using RenriVel.Import.Pst.Dto;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application;
using XstReader;
using Folder = XstReader.Folder;

namespace RenriVel.Import.Pst
{
    /// <summary>
    /// What the PST item importers share: the folder type of a data-file folder, the categories,
    /// attachment content, free/busy transparency and the recurrence rule of an item.
    /// </summary>
    internal static class Helper
    {
        /// <summary>
        /// The kind of items a folder holds, from its container class (a mail folder may have
        /// none); any other class throws, and the caller leaves that folder out.
        /// </summary>
        public static FolderType DetermineFolderType(Folder folder)
        {
            string containerClass = folder.ContainerClass;
            if (string.IsNullOrEmpty(containerClass) || containerClass.StartsWith("IPF.Note", StringComparison.OrdinalIgnoreCase))
                return FolderType.Mail;
            if (containerClass.StartsWith("IPF.Appointment", StringComparison.OrdinalIgnoreCase))
                return FolderType.Event;
            if (containerClass.StartsWith("IPF.Contact", StringComparison.OrdinalIgnoreCase))
                return FolderType.Contact;
            if (containerClass.StartsWith("IPF.Task", StringComparison.OrdinalIgnoreCase))
                return FolderType.Task;
            if (containerClass.StartsWith("IPF.StickyNote", StringComparison.OrdinalIgnoreCase))
                return FolderType.Note;

            throw new NotSupportedException($"Unsupported folder class \"{containerClass}\" of folder \"{folder.Name}\".");
        }

        /// <summary>Adds the item's category names (keywords) to categories.</summary>
        public static void FetchCategories(PstItem item, ICollection<string> categories)
        {
            if (item.Categories == null)
                return;

            foreach (string category in item.Categories)
            {
                if (!string.IsNullOrEmpty(category))
                    categories.Add(category);
            }
        }

        /// <summary>
        /// Adds the item's recipients with an address as attendees waiting for an answer: To as
        /// required, Cc as optional and Bcc (resources) as non-participants; the originator is
        /// the organizer, not an attendee.
        /// </summary>
        public static void FetchAttendee(PstItem item, ICollection<Attendee> attendees)
        {
            foreach (Recipient recipient in item.Recipients)
            {
                if (recipient.RecipientType == RecipientType.Originator || string.IsNullOrEmpty(recipient.EmailAddress)
                    || !Uri.TryCreate("mailto:" + recipient.EmailAddress, UriKind.Absolute, out Uri address))
                    continue;

                StandardAttendeeRole role = recipient.RecipientType switch
                {
                    RecipientType.Cc => StandardAttendeeRole.OptionalParticipant,
                    RecipientType.Bcc => StandardAttendeeRole.NonParticipant,
                    _ => StandardAttendeeRole.RequiredParticipant
                };
                attendees.Add(new Attendee(recipient.DisplayName, address, new AttendeeType(StandardAttendeeType.Individual), new AttendeeRole(role),
                    new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction), true, Array.Empty<Uri>(), Array.Empty<Uri>(), null, 0, DateTime.MinValue));
            }
        }

        /// <summary>The content of an attachment of the data file.</summary>
        public static MemoryStream OpenStream(Attachment attachment, XstFile file)
        {
            var stream = new MemoryStream();
            file.SaveAttachment(stream, attachment);
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// The item's file attachments (embedded mails, the contact photo and hidden ones are left
        /// out), each with its content read from the data file; skip leaves out more. bodyContent
        /// is the HTML body part given by the caller, if any.
        /// </summary>
        public static List<IAttachment> FetchAttachments(PstItem item, IMimePart? bodyPart, Func<Attachment, bool>? skip, out IMimePart? bodyContent)
        {
            bodyContent = bodyPart;
            var attachments = new List<IAttachment>();
            foreach (Attachment attachment in item.Attachments.Where(a => !a.IsEmail && !a.IsContactPhoto && !a.Hidden))
            {
                if (skip != null && skip(attachment))
                    continue;

                string name = !string.IsNullOrEmpty(attachment.LongFileName) ? attachment.LongFileName : attachment.FileName;
                attachments.Add(new AttachmentComposer(AttachmentType.Local, name, string.Empty, OpenStream(attachment, item.File), null, attachment.MimeTag));
            }

            return attachments;
        }

        /// <summary>
        /// The item's body as HTML: the HTML body (decoded with its internet code page), else the
        /// plain text body, escaped with its line breaks kept when escapePlainText is set.
        /// </summary>
        public static string ComposeBodyHtml(PstItem item, bool escapePlainText)
        {
            if (!string.IsNullOrEmpty(item.BodyHtmlString))
                return item.BodyHtmlString;
            if (item.BodyHtml != null && item.BodyHtml.Length > 0)
                return (item.InternetCodePage != 0 ? Encoding.GetEncoding((int)item.InternetCodePage) : Encoding.UTF8).GetString(item.BodyHtml);
            if (string.IsNullOrEmpty(item.Body))
                return string.Empty;

            return escapePlainText ? item.Body.HtmlEscape().Replace("\r\n", "<br>").Replace("\n", "<br>") : item.Body;
        }

        /// <summary>
        /// The free/busy transparency of a busy status; without one the item shows as busy.
        /// </summary>
        public static ScheduleTransparency GetScheduleTransparency(BusyStatus? busyStatus)
        {
            return busyStatus switch
            {
                BusyStatus.Free => ScheduleTransparency.Transparent,
                BusyStatus.Tentative => ScheduleTransparency.Tentative,
                BusyStatus.OutOfOffice => ScheduleTransparency.OutOfOffice,
                _ => ScheduleTransparency.Opaque
            };
        }

        /// <summary>
        /// Sets the item's recurrence rule from the data file's recurrence pattern: frequency,
        /// interval, days and the end (a count or a date). The start, the duration and the
        /// exceptions are set by the callers. Hijri calendar patterns keep the rule's defaults.
        /// </summary>
        public static void SetRecurrence(this IRecurringItem item, RecurrencePattern pattern)
        {
            IRecurrenceRule rule = item.Recurrence;
            bool yearly = pattern.RecurFrequency == RecurFrequency.Yearly;

            switch (pattern.PatternType)
            {
                case PatternType.Day:
                    rule.Frequency = RecurrenceFrequency.Daily;
                    break;
                case PatternType.Week:
                    // Also "every weekday", stored as a daily frequency with a week pattern.
                    rule.Frequency = RecurrenceFrequency.Weekly;
                    if (pattern.SpecificDayOfWeek != 0)
                        rule.ByDay = GetDaysFromMask(pattern.SpecificDayOfWeek, 0);
                    break;
                case PatternType.Month:
                case PatternType.MonthEnd:
                    rule.Frequency = yearly ? RecurrenceFrequency.Yearly : RecurrenceFrequency.Monthly;
                    rule.ByMonthDay = new[] { pattern.PatternType == PatternType.MonthEnd ? -1 : pattern.SpecificDayOfMonth };
                    if (yearly)
                        rule.ByMonth = new[] { pattern.StartDate.Month };
                    break;
                case PatternType.MonthNth:
                    rule.Frequency = yearly ? RecurrenceFrequency.Yearly : RecurrenceFrequency.Monthly;
                    if (pattern.SpecificDayOfWeek != 0)
                        rule.ByDay = GetDaysFromMask(pattern.SpecificDayOfWeek,
                            pattern.SpecificOccurrenceType == OccurrenceType.Last ? -1 : (int)pattern.SpecificOccurrenceType);
                    if (yearly)
                        rule.ByMonth = new[] { pattern.StartDate.Month };
                    break;
                default:
                    return;
            }

            // Daily periods are already in days and yearly ones in years.
            rule.Interval = Math.Max(pattern.Period, 1);
            rule.WeekStart = pattern.FirstDayOfWeek;

            switch (pattern.EndType)
            {
                case EndType.EndAfterNOccurrence:
                    rule.Count = pattern.OccurrenceCount;
                    break;
                case EndType.EndAfterDate:
                    if (pattern.EndDate != null)
                        rule.Until = pattern.EndDate.Value;
                    break;
            }
        }

        /// <summary>The days of a day-of-week mask (bit 0 Sunday to bit 6 Saturday).</summary>
        private static WeekDayNum[] GetDaysFromMask(byte daysMask, int orderWeek)
        {
            var days = new List<WeekDayNum>();
            for (int day = 0; day < 7; day++)
            {
                if ((daysMask & (1 << day)) != 0)
                    days.Add(new WeekDayNum(orderWeek, (DayOfWeek)day));
            }

            return days.ToArray();
        }
    }
}
