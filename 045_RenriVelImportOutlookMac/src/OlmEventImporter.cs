/*
 * Reads calendar appointments out of the XML records of one cached archive folder and hands them
 * to an import queue. GetItemsCount only reads the elementCount attribute of each record's
 * appointments element, so counting never parses events. Import streams every appointment element
 * through ReadEvent, which fills an EventComposer field by field and calls ReadAttendees for the
 * attendee list. Both passes enumerate the same records through GetItemEntries. Attachments are
 * read from the archive held by the cached entry, so that archive has to stay open while Import
 * runs.
 */
using RenriVel.Attachments;
using RenriVel.Logging;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Import.OutlookMac.Resources;
using RenriVel.VObject;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Xml;

namespace RenriVel.Import.OutlookMac
{
    /// <summary>
    /// Each instance works on one folder node of the archive tree; OlmImportFolder creates one both
    /// to count and to import an event folder.
    /// </summary>
    public class OlmEventImporter : Importer
    {
        /// <summary>
        /// Folder node whose Records supply the XML entries and whose Archive supplies attachment
        /// data.
        /// </summary>
        private OlmCachedEntry cachedEntry;

        public OlmEventImporter(OlmCachedEntry cachedEntry)
			=> this.cachedEntry = cachedEntry;

        public long GetItemsCount()
        {
            // Sums the declared counts across records; for example, records declaring 3 and 5 give
            // 8.
            long itemsCount = 0;
            foreach (var entry in GetItemEntries())
            {
                try
                {
                    using (var xmlStream = entry.Open())
                    {
                        var reader = XmlReader.Create(xmlStream);
                        while (reader.Read())
                        {
                            if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("appointments", StringComparison.InvariantCultureIgnoreCase))
                            {
                                // A missing or non-numeric elementCount leaves count at 0, so that
                                // record adds nothing instead of failing. The break stops at the
                                // first appointments element, so only that one attribute is read
                                // per record.
                                long.TryParse(reader.GetAttribute("elementCount"), out long count);
                                itemsCount += count;
                                break;
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Errors are logged per record and the loop moves on, so one unreadable record
                    // loses only its own count.
                    Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, $"Error occurred when reading items count {entry.FullName}{Environment.NewLine}{exc}", "OUTLOOK_MAC");
                }
            }

            return itemsCount;
        }

        public override void Import(CancellationToken cancellationToken, IImportTarget importTarget, IImportProgress progress)
        {
            long done = 0;
            // The queue is disposed when Import returns, on every path including the early return
            // below.
            using var importQueue = importTarget.GetImportQueue(FolderType.Event, Array.Empty<string>());
            // Without a queue nothing can be stored, so a warning is logged and no record is read.
            if (importQueue == null)
            {
                progress.LogWarning(string.Empty, Olm.ErrorFailedToGetEventImportQueue);
                return;
            }

            foreach (var entry in GetItemEntries())
            {
                try
                {
                    using (var xmlStream = entry.Open())
                    {
                        var reader = XmlReader.Create(xmlStream);
                        // ReadEvent consumes the reader up to the closing appointment tag, so this
                        // loop resumes after it and finds the next appointment element.
                        while (reader.Read())
                        {
                            if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("appointment", StringComparison.InvariantCultureIgnoreCase))
                            {
                                // The event is queued even if ReadEvent hit an error; it then
                                // carries only what was read before the failure.
                                var eventItem = new EventItem(ReadEvent(reader), false);
                                importQueue.Add(eventItem, 100);
                                done++;
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    // An exception here abandons only the rest of this record. Appointments
                    // already queued stay queued, and the next record is still processed.
                    Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, $"Error occurred when reading events {entry.FullName}{Environment.NewLine}{exc}", "OUTLOOK_MAC");
                }
            }
        }

        /// <summary>
        /// Builds one event from the child elements of the current appointment element. Every field
        /// starts from the constructor defaults: floating time zones, confirmed status, public
        /// class, opaque transparency and empty text. A field is overwritten only by an element
        /// that is present and parses. Element names are matched ignoring case.
        /// </summary>
        private EventComposer ReadEvent(XmlReader reader)
        {
            var evt = new EventComposer(null, null, DateTime.MinValue, DateTime.MinValue, DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc), TimeZoneConvert.Floating, DateTime.MaxValue, DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Utc), TimeZoneConvert.Floating, ScheduleStatus.Confirmed, string.Empty, string.Empty, string.Empty, null, null, null, string.Empty, null, new ScheduleClass(StandardScheduleClass.Public), ScheduleTransparency.Opaque, new TimeSpan(-1), default, DateTime.MinValue, DateTime.MinValue, TimeZoneConvert.Floating, null);
            // Start and end instants and their zones are gathered in locals and applied only after
            // the whole element is read, so the order of the child elements does not matter for
            // them.
            DateTime start = DateTime.MinValue;
            DateTime end = DateTime.MinValue;
            TimeZoneInfo startTzInfo = TimeZoneConvert.Floating;
            TimeZoneInfo endTzInfo = TimeZoneConvert.Floating;

            try
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (string.Equals(reader.Name, "OPFCalendarEventCopyStartTime", StringComparison.OrdinalIgnoreCase))
                        {
                            start = OlmUtils.ReadDateTime(reader);
                        }
                        else if (string.Equals(reader.Name, "OPFCalendarEventCopyStartTimeZone", StringComparison.OrdinalIgnoreCase))
                        {
                            string tz = OlmUtils.ReadString(reader);
                            // An unknown or missing zone name keeps the floating zone.
                            if (tz != null && TimeZoneConvert.TryGetTimeZoneInfo(tz, out TimeZoneInfo tzInfo))
                            {
                                startTzInfo = tzInfo;
                            }
                        }
                        else if (string.Equals(reader.Name, "OPFCalendarEventCopyEndTime", StringComparison.OrdinalIgnoreCase))
                        {
                            end = OlmUtils.ReadDateTime(reader);
                        }
                        else if (string.Equals(reader.Name, "OPFCalendarEventCopyEndTimeZone", StringComparison.OrdinalIgnoreCase))
                        {
                            string tz = OlmUtils.ReadString(reader);
                            if (tz != null && TimeZoneConvert.TryGetTimeZoneInfo(tz, out TimeZoneInfo tzInfo))
                            {
                                endTzInfo = tzInfo;
                            }
                        }
                        else if (string.Equals(reader.Name, "OPFCalendarEventCopyFreeBusyStatus", StringComparison.OrdinalIgnoreCase))
                        {
                            // Free/busy codes: "1" maps to Transparent, "2" to Tentative and "3" to
                            // OutOfOffice. Any other value, including null, maps to Opaque.
                            switch (OlmUtils.ReadString(reader))
                            {
                                case "1":
                                    evt.Transparency = ScheduleTransparency.Transparent;
                                    break;
                                case "2":
                                    evt.Transparency = ScheduleTransparency.Tentative;
                                    break;
                                case "3":
                                    evt.Transparency = ScheduleTransparency.OutOfOffice;
                                    break;
                                default:
                                    evt.Transparency = ScheduleTransparency.Opaque;
                                    break;
                            }
                        }
                        else if (string.Equals(reader.Name, "OPFCalendarEventCopyLocation", StringComparison.OrdinalIgnoreCase))
                        {
                            evt.Location = OlmUtils.ReadString(reader) ?? string.Empty;
                        }
                        else if (string.Equals(reader.Name, "OPFCalendarEventCopyReminderDelta", StringComparison.OrdinalIgnoreCase))
                        {
                            // The delta is in seconds, so "900" becomes 15 minutes. A missing or
                            // non-numeric value keeps the constructor's reminder of one negative
                            // tick.
                            if (int.TryParse(OlmUtils.ReadString(reader), out int seconds))
                            {
                                evt.ReminderAdvance = TimeSpan.FromSeconds(seconds);
                            }
                        }
                        else if (string.Equals(reader.Name, "OPFCalendarEventCopySummary", StringComparison.OrdinalIgnoreCase))
                        {
                            evt.Summary = OlmUtils.ReadString(reader) ?? string.Empty;
                        }
                        else if (string.Equals(reader.Name, "OPFCalendarEventCopyTimeZone", StringComparison.OrdinalIgnoreCase))
                        { }
                        else if (string.Equals(reader.Name, "OPFCalendarEventGetIsAllDayEvent", StringComparison.OrdinalIgnoreCase))
                        {
                            OlmUtils.ReadBool(reader);
                        }
                        else if (string.Equals(reader.Name, "OPFCalendarEventGetIsPrivate", StringComparison.OrdinalIgnoreCase))
                        {
                            evt.Class = OlmUtils.ReadBool(reader)
                                ? new ScheduleClass(StandardScheduleClass.Private)
                                : new ScheduleClass(StandardScheduleClass.Public);
                        }
                        else if (string.Equals(reader.Name, "OPFCalendarEventCopyDescription", StringComparison.OrdinalIgnoreCase))
                        {
                            evt.Description = OlmUtils.ReadString(reader) ?? string.Empty;
                        }
                        else if (string.Equals(reader.Name, "OPFCalendarEventCopyDescriptionPlain", StringComparison.OrdinalIgnoreCase))
                        {
                            // The plain description is only a fallback when no description has
                            // been read yet. If the other description element comes later in the
                            // appointment, it overwrites the plain text.
                            if (string.IsNullOrEmpty(evt.Description))
                            {
                                evt.Description = OlmUtils.ReadString(reader) ?? string.Empty;
                            }
                        }
                        else if (string.Equals(reader.Name, "OPFCalendarEventCopyRecurrence", StringComparison.OrdinalIgnoreCase))
                        {
                            // Recurrence data is written into the composer's existing recurrence
                            // object rather than assigned.
                            OlmUtils.ReadRecurrence(evt.Recurrence, reader);
                        }
                        else if (string.Equals(reader.Name, "OPFCalendarEventCopyAttachmentList", StringComparison.OrdinalIgnoreCase))
                        {
                            // Attachments are resolved against the same archive that holds the
                            // records, so it must still be open here.
                            var attachments = OlmUtils.ReadAttachments(cachedEntry.Archive, reader, "appointmentAttachment");
                            foreach (var att in attachments)
                            {
                                evt.Attachments.Add(att);
                            }
                        }
                        else if (string.Equals(reader.Name, "OPFCalendarEventCopyAttendeeList", StringComparison.OrdinalIgnoreCase))
                        {
                            var attendees = ReadAttendees(reader);
                            foreach (var att in attendees)
                            {
                                evt.Attendees.Add(att);
                            }
                        }
                        else if (string.Equals(reader.Name, "OPFCalendarEventCopyOrganizer", StringComparison.OrdinalIgnoreCase))
                        { }
                        else if (string.Equals(reader.Name, "OPFCalendarEventCopyCategoryList", StringComparison.OrdinalIgnoreCase))
                        {
                            // Categories are merged into the existing collection with UnionWith
                            // rather than replacing it.
                            evt.CategoryNames.UnionWith(OlmUtils.ReadCategories(reader));
                        }
                    }
                    // Reaching the appointment's end tag stops the loop and leaves the reader
                    // where the caller continues with the next appointment.
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals("appointment", StringComparison.OrdinalIgnoreCase))
                    {
                        break;
                    }
                }
                // SpecifyKind only relabels the parsed values as UTC without shifting them. An
                // event with no start or end element keeps DateTime.MinValue there.
                evt.EndTimeZone = endTzInfo;
                evt.StartTimeZone = startTzInfo;
                evt.EndUtc = DateTime.SpecifyKind(end, DateTimeKind.Utc);
                evt.StartUtc = DateTime.SpecifyKind(start, DateTimeKind.Utc);
            }
            catch (Exception exc)
            {
                // The error is swallowed so the caller still gets a composer. The time and zone
                // assignments above are skipped in that case, so those fields keep their
                // constructor defaults while fields read earlier stay set.
                Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, $"Error occurred when reading event item {exc}", "OUTLOOK_MAC");
            }
            return evt;
        }

        /// <summary>
        /// Collects attendees from the list element the reader is positioned on. Its name is
        /// remembered so the loop stops at that element's own end tag.
        /// </summary>
        private IList<Attendee> ReadAttendees(XmlReader reader)
        {
            string name = reader.Name;

            List<Attendee> attendees = new();

            while (reader.Read())
            {
                // Each attendee's address and display name come from attributes of an
                // appointmentAttendee element.
                if (reader.NodeType == XmlNodeType.Element && string.Equals(reader.Name, "appointmentAttendee", StringComparison.OrdinalIgnoreCase))
                {
                    string address = reader.GetAttribute("OPFCalendarAttendeeAddress");
                    string commonName = reader.GetAttribute("OPFCalendarAttendeeName");
                    // The address becomes a mailto URI. An attendee whose URI cannot be built is
                    // dropped instead of failing the whole list. Every kept attendee gets the same
                    // fixed type, role and participation status.
                    if (Uri.TryCreate("mailto:" + (address ?? string.Empty), UriKind.Absolute, out Uri calendarAddress))
                    {
                        Attendee attendee = new Attendee(commonName, calendarAddress, new AttendeeType(StandardAttendeeType.Individual), new AttendeeRole(StandardAttendeeRole.RequiredParticipant), new AttendeePartStatus(StandardAttendeePartStatus.None), false, new Uri[0],
                                new Uri[0], null, 0, default);
                        attendees.Add(attendee);
                    }
                }

                if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    break;
                }
            }

            return attendees;
        }

        /// <summary>
        /// Yields the zip entry of each record that has one. The query is lazy, so it is evaluated
        /// again on each enumeration by GetItemsCount and Import.
        /// </summary>
        private IEnumerable<ZipArchiveEntry> GetItemEntries()
        {
            var entries = cachedEntry.Records
                .Where(r => r.Entry != null)
                .Select(r => r.Entry);

            return entries;
        }
    }
}
