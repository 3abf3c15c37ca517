// Free/busy of the CalDAV Synchronizer: the IFreebusyInfo that CalDavAccount hands out, which asks the
// schedule outbox of the server (a VFREEBUSY REQUEST POSTed there) for the busy time of the attendees.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using RenriVel.Commands;
using RenriVel.Protocols.CalDav.ProtocolCommands;
using RenriVel.Schedule.Freebusy;
using RenriVel.Storage.Application;
using RenriVel.VObject;
using RenriVel.VObject.CalendarComponents;
using RenriVel.VObject.CalendarProperties;
using RenriVel.VObject.Properties;
using FreeBusy = RenriVel.VObject.CalendarComponents.FreeBusy;

namespace RenriVel.Protocols.CalDav
{
    public partial class Synchronizer
    {
        private class GetFreebusyCommand : Command
        {
            private readonly Synchronizer synchronizer;
            private readonly Uri organizer;
            private readonly Uri[] attendees;
            private readonly DateTime startLocal;
            private readonly DateTime endLocal;
            private readonly string maskUid;
            private IFreebusy[] freebusy;

            public GetFreebusyCommand(Synchronizer synchronizer, Uri organizer, Uri[] attendees, DateTime startLocal, DateTime endLocal, string maskUid)
            {
                this.synchronizer = synchronizer;
                this.organizer = organizer;
                this.attendees = attendees;
                this.startLocal = startLocal;
                this.endLocal = endLocal;
                this.maskUid = maskUid;
            }

            /// <summary>
            /// Each calendar-data element in the CalDAV namespace is parsed as an iCalendar object,
            /// and the FreeBusy component that Find returns becomes one result. Calendars without
            /// such a component are skipped, so a response with no usable data gives an empty
            /// array, not null.
            /// </summary>
            private static IFreebusy[] GetFreebusyData(Stream stream)
            {
                XmlReader reader = XmlReader.Create(stream);
                List<IFreebusy> results = new List<IFreebusy>();
                while (reader.ReadToFollowing("calendar-data", "urn:ietf:params:xml:ns:caldav"))
                {
                    Calendar cal = new Calendar(new StringReader(reader.ReadElementContentAsString()));
                    var freebusy = cal.Components.Find<FreeBusy>();
                    if (freebusy != null)
                        results.Add(new Schedule.Freebusy.Freebusy(freebusy));
                }
                return results.ToArray();
            }

            public override void Execute(WorkerStatus status)
            {
                // The schedule outbox URI from the account's CalDAV configuration is made absolute
                // against the account, and the request is POSTed there.
                var url = GetAbsolutePath(synchronizer.Account, synchronizer.Account.CalDavConfiguration.ScheduleOutboxUri);
                Calendar calendar = new Calendar();
                FreeBusy freebusy = new FreeBusy();
                // A fresh UID per request, so repeated queries are not seen as the same scheduling
                // message. The request times are sent in UTC; the arguments are local times.
                freebusy.Uid = new Uid(Guid.NewGuid().ToString());
                freebusy.Stamp = new DtStamp(DateTime.UtcNow);
                freebusy.Start = new DtStart(startLocal.ToUniversalTime());
                freebusy.End = new DtEnd(endLocal.ToUniversalTime());
                freebusy.Properties.Add(new Organizer(this.organizer));
                foreach (var attendee in this.attendees)
                    freebusy.Properties.Add(new Attendee(attendee));
                // The mask UID is optional: with null the X-CALENDARSERVER-MASK-UID property is
                // not sent at all.
                if (this.maskUid != null)
                    freebusy.Properties.Add(new XProperty("X-CALENDARSERVER-MASK-UID", new VObject.Values.Text(this.maskUid)));
                // METHOD:REQUEST marks the calendar as a scheduling request, and the request
                // carries exactly one VFREEBUSY component.
                calendar.Method = Method.Request;
                calendar.Components.Add(freebusy);
                // The recipients are the attendee URIs as originally written, in attendee order.
                // They go to FreebusyCommand alongside the organizer's URI string.
                var recipients = new List<string>();
                foreach (var attendee in this.attendees)
                    recipients.Add(attendee.OriginalString);
                ICommand command = new FreebusyCommand(url, calendar, this.organizer.OriginalString, recipients.ToArray());

                // Account and system errors are swallowed here; the caller sees them only as a null Freebusy.
                try
                {
                    // The cast to GetResponse can fail with an InvalidCastException, which is a
                    // SystemException and so is swallowed below like a network error. The response
                    // stream is disposed once it has been parsed.
                    GetResponse response = (GetResponse)synchronizer.Account.Connector.RunCommand(synchronizer.Account, command, CancellationToken);
                    using (var stream = response.GetResponseStream())
                        this.freebusy = GetFreebusyData(stream);
                }
                catch (Accounts.AccountException)
                { }
                catch (SystemException)
                { }
            }

            public IFreebusy[] Freebusy { get { return freebusy; } }
        }

        /// <summary>
        /// The organizer and attendees are fixed when the object is built. Each call to
        /// GetFreebusyInformation queues a fresh GetFreebusyCommand for the given time range.
        /// </summary>
        public class FreebusyInfo : IFreebusyInfo
        {
            private readonly Synchronizer synchronizer;
            private readonly Uri organizer;
            private readonly Uri[] attendees;

            public FreebusyInfo(Synchronizer synchronizer, Uri organizer, Uri[] attendees)
            {
                this.synchronizer = synchronizer;
                this.organizer = organizer;
                this.attendees = attendees;
            }

            /// <summary>
            /// A null attendee array fails at once. The online check and the enqueue happen
            /// together while the OnlineLock is held, and the wait for the command runs only after
            /// that lock is disposed. The local start and end times are converted to UTC inside the
            /// command.
            /// </summary>
            public IEnumerable<IFreebusy> GetFreebusyInformation(DateTime startLocal, DateTime endLocal, string maskUid)
            {
                if (attendees == null)
                    throw new OperationException("No data source to obtain freebusy information from");
                GetFreebusyCommand command;
                using (OnlineLock onlineLock = new OnlineLock(synchronizer))
                {
                    if (!onlineLock.IsOnline)
                        throw new OperationException("Unable to get free/busy information when offline");
                    command = new GetFreebusyCommand(synchronizer, this.organizer, this.attendees, startLocal, endLocal, maskUid);
                    synchronizer.queue.AddCommand(command);
                }
                command.Wait();
                // Freebusy is only set on success; every failure inside the command ends up here.
                if (command.Freebusy == null)
                    throw new OperationException(string.Format("Error when retrieving freebusy information: {0}", "The server didn't return any free busy information"));
                // When the server answered but no calendar-data held a VFREEBUSY, the result is an
                // empty array rather than null, so the call returns an empty sequence instead of
                // throwing.
                return command.Freebusy;
            }
        }
    }
}
