/*
 * Maps a PST task item onto TaskDto through the Mappers table, casting each property value into
 * task dates, reminder settings, sender fields, body fields, recurrence bytes, progress and
 * status. Dates are treated differently: start and due dates become floating values with
 * Unspecified Kind and no shift. The completion date is converted to local time, and creation,
 * reminder and last-modification times are stored as read. SenderEmailAddress is resolved on read
 * from the address type and the SMTP address.
 */
using System;
using XstReader;
using TaskStatus = XstReader.TaskStatus;

namespace RenriVel.Import.Pst.Dto
{
    public class TaskDto : PstItem
    {
        internal static readonly PropertyGetters<TaskDto> Mappers = new PropertyGetters<TaskDto>
        {
            { EpropertyTag.MessageClass, (m, val) => m.MessageClass = (string)val },
            { EpropertyTag.InternetCodePage, (m, val) => m.InternetCodePage = (uint)val },
            { EpropertyTag.Subject, (m, val) => m.Subject = NormalizeSubject((string)val) },
            { EpropertyTag.CreationTime, (m, val) => m.CreationTime = (DateTime)val },
            // Task properties
            { EpropertyTag.TaskStartDate, (m, val) => m.StartDate = GetFloatingTime((DateTime)val) },
            { EpropertyTag.TaskDueDate, (m, val) => m.DueDate = GetFloatingTime((DateTime)val) },
            { EpropertyTag.TaskDateCompleted, (m, val) => m.DateCompleted = GetLocalTime((DateTime)val) },
            { EpropertyTag.ReminderTime, (m, val) => m.ReminderTime = (DateTime)val },
            { EpropertyTag.LastModificationTime, (m, val) => m.LastModificationTime = (DateTime)val },
            { EpropertyTag.ReminderSet, (m, val) => m.IsReminderSet = (bool)val },
            { EpropertyTag.ReminderDelta, (m, val) => m.ReminderMinutesBeforeStart = (uint)val },
            { EpropertyTag.SenderName, (m, val) => m.SenderName = (string)val },
            { EpropertyTag.SenderEmailAddress, (m, val) => m.SenderEmailAddress = (string)val },
            { EpropertyTag.SenderAddressType, (m, val) => m.SenderAddressType = (string)val },
            { EpropertyTag.SenderSmtpAddress, (m, val) => m.SenderSmtpEmailAddress = (string)val },
            { EpropertyTag.Categories, (m, val) => m.Categories = (string[])val },
            { EpropertyTag.HtmlBody, (m, val) =>
                {
                    m.BodyHtml = val as byte[];
                    m.BodyHtmlString = val as string;
                }
            },
            { EpropertyTag.RtfCompressed, (m, val) => m.BodyRtf = val as byte[] },
            { EpropertyTag.Body, (m,val) => m.Body = val as string },
            // Task Only Properties
            { EpropertyTag.RecurrenceData, (m, val) => m.Recurrence = (byte[])val },
            { EpropertyTag.PercentComplete, (m, val) => m.PercentComplete = (double)val },
            { EpropertyTag.TaskStatus, (m, val) => m.Status = (TaskStatus)(uint)val }
        };

        /// <summary>
        /// Raw value set through SenderEmailAddress; the getter may return the SMTP address
        /// instead.
        /// </summary>
        private string senderEmailAddress;


        public TaskDto(MapiItem item, XstFile file) : base(item, file) { }

        public DateTime CreationTime { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime DueDate { get; set; }

        public DateTime DateCompleted { get; set; }

        public DateTime ReminderTime { get; set; }

        public DateTime LastModificationTime { get; set; }

        public string SenderName { get; set; }

        public string SenderEmailAddress
        {
            // For address type "EX", returns SenderSmtpEmailAddress when it is not null, otherwise
            // the stored value. For any other type, including null, it returns the stored value.
            // Example: type "EX", stored "X" and SMTP "S" gives "S"; type "SMTP" gives "X".
            get => SenderAddressType == "EX"
                ? SenderSmtpEmailAddress ?? senderEmailAddress
                : senderEmailAddress;
            set => senderEmailAddress = value;
        }

        public string SenderSmtpEmailAddress { get; set; }

        public string SenderAddressType { get; set; }

        public byte[] Recurrence { get; set; }

        public bool IsReminderSet { get; set; }

        public long ReminderMinutesBeforeStart { get; set; }

        public TaskStatus Status { get; set; }

        public double PercentComplete { get; set; }
    }
}
