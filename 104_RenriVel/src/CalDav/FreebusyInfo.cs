using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using RenriVel.Schedule.Freebusy;
using RenriVel.iCalendar;
using RenriVel.CalDav.ProtocolCommands;

namespace RenriVel.CalDav
{
    /// <summary>
    /// Represents a provider of freebusy information using CalDAV scheduling-outbox.
    /// </summary>
    public class FreebusyInfo : IFreebusyInfo
    {
        /// <summary>
        /// The account used to request freebusy information.
        /// </summary>
        CalDavAccount account;
        /// <summary>
        /// The scheduling-outbox for freebusy requests.
        /// </summary>
        Uri outboxUri;
        /// <summary>
        /// The organizer of the event.
        /// </summary>
        Uri organizer;
        /// <summary>
        /// An array of attendees for the event.
        /// </summary>
        Uri[] attendees;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:FreebusyInfo"/> class.
        /// </summary>
        /// <param name="account">The account whose scheduling-outbox is used to request freebusy information.</param>
        /// <param name="organizer">The organizer of the event.</param>
        /// <param name="attendees">An array of attendees for the event.</param>
        public FreebusyInfo(CalDavAccount account, Uri organizer, Uri[] attendees)
        {
            this.account = account;
            // An invalid outbox URI leaves outboxUri null instead of failing construction. The
            // failure surfaces later, in GetFreebusyInformation.
            try
            {
                this.outboxUri = new Uri(account.CalDavConfiguration.ScheduleOutboxUri);
            }
            catch (UriFormatException)
            {}
            
            this.organizer = organizer;
            this.attendees = attendees;
        }

        /// <summary>
        /// Wraps a single calendar address in the property shape used for both ORGANIZER and
        /// ATTENDEE.
        /// </summary>
        private Property CreateProperty(string propertyName, Uri address)
        {
            return new Property(propertyName, new IValue[] { new CalAddressValue(address) });
        }

        #region IFreeBusyInformation Members

        /// <summary>
        /// Get freebusy information for user.
        /// </summary>
        /// <param name="startLocal">Start date and time in local time zone of the time period.</param>
        /// <param name="endLocal">End date and time in local time zone of the time period.</param>
        /// <param name="maskUid">Optional UID to use as a mask when calculating the freebusy report. By
        /// specifying a UID, all parts of the freebusy-set that could be affected by an event with that
        /// UID will be treated as FREE. Instances occupied by such an event will be replace by a FREE entry.
        /// Unmasked events will still be included as BUSY report.</param>
        /// <returns>A collection containing freebusy information.</returns>
        /// <exception cref="RenriVel.MailExceptions.OperationException">Unable to get freebusy information.</exception>
        public IEnumerable<IFreebusy> GetFreebusyInformation(DateTime startLocal, DateTime endLocal, string maskUid)
        {
            // This is an iterator method, so this check, the request and every exception run only
            // when the result is first enumerated, not when the method is called.
            if (outboxUri == null || this.attendees == null)
            {
                throw new MailExceptions.OperationException("No data source to obtain freebusy information from");
            }

            iCalendar.Calendar calendarSend = new iCalendar.Calendar();
            iCalendar.Freebusy freebusy = new iCalendar.Freebusy();
            // Each request gets a fresh random UID, so two requests never share one.
            freebusy.Properties.Add(new Property("UID",
                                            new TextValue(Guid.NewGuid().ToString(), false)));
            freebusy.Stamp = DateTime.UtcNow;
            // Local times are sent as UTC. For example, 09:00 local at UTC+2 becomes 07:00 UTC.
            freebusy.Start = startLocal.ToUniversalTime();
            freebusy.End = endLocal.ToUniversalTime();
            freebusy.Properties.Add(CreateProperty("ORGANIZER", this.organizer));

            foreach (Uri attendee in attendees)
            {
                freebusy.Properties.Add(CreateProperty("ATTENDEE", attendee));
            }
            // A null mask omits the property, but an empty string is still sent.
            if (maskUid != null)
            {
                freebusy.Properties.Add(new Property("X-CALENDARSERVER-MASK-UID", new TextValue(maskUid, false)));
            }

            calendarSend.Method = "REQUEST";
            calendarSend.Components.Add(freebusy);

            List<string> strings = new List<string>();
            // The recipient list follows the same order as the ATTENDEE properties above.
            foreach (Uri attendee in attendees)
            {
                strings.Add(attendee.OriginalString);
            }

            ICommand command = new FreebusyCommand(this.outboxUri, calendarSend, this.organizer.OriginalString,
                                                   strings.ToArray());
            iCalendar.Calendar calendar;
            try
            {
                // The cast assumes the connector returns a GetResponse for this command. An
                // InvalidCastException is caught below along with other SystemExceptions.
                GetResponse getResponse = (GetResponse)account.Connector.RunCommand(account, command);

                using (Stream responseStream = getResponse.GetResponseStream())
                {
                    calendar = GetCalendarData(responseStream);
                }
            }
            catch (SystemException ex)
            {
                // This catch covers network, cast and FormatException failures from
                // GetCalendarData, but only the message text is carried into the new exception.
                throw new MailExceptions.OperationException(
                            string.Format("Error when retrieving freebusy information: {0}", ex.Message));
            }

            // Only the first VFREEBUSY component is used, so the sequence has at most one element.
            iCalendar.Freebusy resultBusy = calendar.Components.Find("VFREEBUSY") as iCalendar.Freebusy;

            if (resultBusy != null)
            {
                yield return new Schedule.Freebusy.Freebusy(resultBusy);
                yield break;
            }

            throw new MailExceptions.OperationException(
                        string.Format("Error when retrieving freebusy information: {0}", "The server didn't return any free busy information"));
        }

        /// <summary>
        /// Parses the freebusy-response and extracts the calendar-data from it.
        /// </summary>
        /// <param name="stream">A stream containing the freebusy-response.</param>
        /// <returns>An <see cref="Calendar"/> containing the freebusy-response for the different attendees.</returns>
        public RenriVel.iCalendar.Calendar GetCalendarData(Stream stream)
        {
            XmlReader reader = XmlReader.Create(stream);

            // Only the first calendar-data element in the CalDAV namespace is read, and any later
            // ones are ignored.
            if (reader.ReadToFollowing("calendar-data", "urn:ietf:params:xml:ns:caldav"))
            {
                // The element text is re-encoded as UTF-8 bytes because the calendar parser reads
                // from a stream.
                return new iCalendar.Calendar(new MemoryStream(Encoding.UTF8.GetBytes(reader.ReadElementContentAsString())));
            }

            // A response with no calendar-data element is treated as malformed.
            throw new FormatException();
        }

        #endregion
    }
}
