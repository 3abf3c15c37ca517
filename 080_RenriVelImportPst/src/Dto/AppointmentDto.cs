/*
 * Holds the fields of one calendar item read from a PST file through XstReader, on top of the
 * shared PstItem fields. The static Mappers table pairs each MAPI property tag with a setter that
 * casts the raw property value and stores it on the DTO. Two getters derive their values when
 * read: the start and end times fall back to the common start and end, and the sender address can
 * be swapped for an SMTP address.
 */
using System;
using XstReader;
using static XstReader.EpropertyTag;
using static RenriVel.Import.Pst.Dto.PstItem;

namespace RenriVel.Import.Pst.Dto
{
    public class AppointmentDto : PstItem
    {
        private string senderEmailAddress;
        /// <summary>
        /// Null until the StartTime setter runs, and the StartTime getter then returns CommonStart
        /// instead.
        /// </summary>
        private DateTime? startTime;
        private DateTime? endTime;

        public AppointmentDto(MapiItem item, XstFile file) : base(item, file, false)
        {
        }

        public bool IsRecurring { get; set; }
        /// <summary>
        /// Raw bytes of the PidLidAppointmentRecur property, stored as-is without parsing.
        /// </summary>
        public byte[] Recurrence { get; set; }
        public DateTime CommonStart { get; set; }
        public DateTime CommonEnd { get; set; }
        /// <summary>
        /// If PidTagStartDate is absent but PidLidCommonStart is present, this returns CommonStart.
        /// If neither is present, it returns default(DateTime). EndTime resolves the same way.
        /// </summary>
        public DateTime StartTime { get => startTime ?? CommonStart; set => startTime = value; }
        public DateTime EndTime { get => endTime ?? CommonEnd; set => endTime = value; }
        public DateTime CreationTime { get; set; }
        public string Location { get; set; }
        public string SenderName { get; set; }

        public string SenderEmailAddress
        {
            // For an "EX" sender type, the SMTP address is preferred and the raw address is used
            // only if it is null. Because this is resolved on read, the order in which the mappers
            // set the three properties does not matter.
            get => SenderAddressType == "EX" ? SenderSmtpEmailAddress ?? senderEmailAddress : senderEmailAddress;
            set => senderEmailAddress = value;
        }

        public string SenderSmtpEmailAddress { get; set; }
        public string SenderAddressType { get; set; }
        public bool IsPrivate { get; set; }
        public MeetingStatus MeetingStatus { get; set; }
        public BusyStatus? BusyStatus { get; set; }
        public bool IsReminderSet { get; set; }
        /// <summary>
        /// Filled from an unboxed uint and widened to long.
        /// </summary>
        public long ReminderMinutesBeforeStart { get; set; }
        #region Mapper
        /// <summary>
        /// Direct casts throw InvalidCastException when the stored type differs. The body entries
        /// use "as" instead, so a wrong type gives null. For the HTML body, one of BodyHtml or
        /// BodyHtmlString stays null. Busy and state flags are unboxed as uint before being
        /// converted to their enums.
        /// </summary>
        internal static readonly PropertyGetters<AppointmentDto> Mappers = new PropertyGetters<AppointmentDto>
        {
            {PidTagMessageClass, (m, val) => m.MessageClass = (string)val},
            {PidTagInternetCodepage, (m, val) => m.InternetCodePage = (uint)val},
            {PidTagMessageCodepage, (m, val) => m.MessageCodepage = (uint)val},
            {PidTagSubject, (m, val) => m.Subject = NormalizeSubject((string)val)},
            {PidLidRecurring, (m, val) => m.IsRecurring = (bool)val},
            {PidLidLocation, (m, val) => m.Location = (string)val},
            {PidTagCreationTime, (m, val) => m.CreationTime = GetLocalTime((DateTime)val)},
            {PidTagStartDate, (m, val) => m.StartTime = GetLocalTime((DateTime)val)},
            {PidTagEndDate, (m, val) => m.EndTime = GetLocalTime((DateTime)val)},
            {PidLidCommonStart, (m, val) => m.CommonStart = GetLocalTime((DateTime)val)},
            {PidLidCommonEnd, (m, val) => m.CommonEnd = GetLocalTime((DateTime)val)},
            {PidLidReminderSet, (m, val) => m.IsReminderSet = (bool)val},
            {PidLidReminderDelta, (m, val) => m.ReminderMinutesBeforeStart = (uint)val},
            {PidLidPrivate, (m, val) => m.IsPrivate = (bool)val},
            {PidTagSenderName, (m, val) => m.SenderName = (string)val},
            {PidTagSenderEmailAddress, (m, val) => m.SenderEmailAddress = (string)val},
            {PidTagSenderAddressType, (m, val) => m.SenderAddressType = (string)val},
            {PidTagSenderSmtpAddress, (m, val) => m.SenderSmtpEmailAddress = (string)val},
            {PidNameKeywords, (m, val) => m.Categories = (string[])val},
            {PidTagBodyHtml, (m, val) => { m.BodyHtml = val as byte[]; m.BodyHtmlString = val as string; }},
            {PidTagRtfCompressed, (m, val) => m.BodyRtf = val as byte[]},
            {PidTagBody, (m, val) => m.Body = val as string},
            // appointment properties
            {PidLidAppointmentRecur, (m, val) => m.Recurrence = (byte[])val},
            {PidLidBusyStatus, (m, val) => m.BusyStatus = (BusyStatus)(uint)val},
            {PidLidAppointmentStateFlags, (m, val) => m.MeetingStatus = (MeetingStatus)(uint)val},
        };
        #endregion
    }
}
