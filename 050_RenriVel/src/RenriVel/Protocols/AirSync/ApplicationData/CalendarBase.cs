/*
 * Plain data holder for the fields that calendar items share, with no serialization logic of its
 * own. Its nullable byte fields can tell an unset value apart from zero, but its DateTime fields
 * cannot.
 */
using System;

namespace RenriVel.Protocols.AirSync.ApplicationData
{
    public class CalendarBase
    {
        public DateTime StartTime;
        public DateTime EndTime;
        public string Subject;
        public string Location;
        public Location LocationBase;
        public string Reminder;
        public byte? AllDayEvent;
        public byte? BusyStatus;
        public byte? Sensitivity;
        public DateTime DtStamp;
        public CalendarAttendees Attendees;
        public CalendarCategories Categories;
        public byte? MeetingStatus;
        public string BodyOld;
        public Body Body;
        public DateTime AppointmentReplyTime;
        public byte? ResponseRequested;
        public byte? ResponseType;
    }
}
