/*
 * Maps TimeZoneInfo objects to long ids and back, backed by the time zone repository and cached in
 * two in-memory dictionaries. Ids 0, -1 and -2 stand for no zone, UTC and the floating zone, and
 * are resolved without the repository. Zones are stored as iCalendar component text and rebuilt on
 * read through TimeZoneConvert. Storing first searches for an existing row by hash, so a zone
 * already present is reused rather than added again. Both public methods lock on the repository
 * instance, which serializes cache access and repository calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using RenriVel.VObject;
using RenriVel.VObject.CalendarComponents;
using RenriVel.Schedule.TimeZone;

namespace RenriVel.Storage.Schedule.TimeZone.Data
{
    public class TimeZoneRegistry
    {
        private ITimeZoneRepository timeZoneRepository;
        /// <summary>
        /// These are the id-to-zone and zone-to-id caches. Wherever they are written, both are
        /// updated together inside the lock.
        /// </summary>
        private Dictionary<long, System.TimeZoneInfo> timeZones = new Dictionary<long, System.TimeZoneInfo>();
        private Dictionary<System.TimeZoneInfo, long> timeZoneIds = new Dictionary<System.TimeZoneInfo, long>();

        public TimeZoneRegistry(ITimeZoneRepository timeZoneRepository)
        {
            this.timeZoneRepository = timeZoneRepository;
        }

        /// <summary>
        /// An id is resolved by checking the reserved ids, then the cache, then the repository. The
        /// result is null for 0 and for an id with no stored row, and nothing is cached in that
        /// case.
        /// </summary>
        public System.TimeZoneInfo RetrieveTimeZone(long timeZoneId)
        {
            if (timeZoneId == 0)
                return null;

            if (timeZoneId == -1)
                return System.TimeZoneInfo.Utc;

            if (timeZoneId == -2)
                return TimeZoneConvert.Floating;

            lock (this.timeZoneRepository)
            {
                System.TimeZoneInfo timeZone;
                if (!this.timeZones.TryGetValue(timeZoneId, out timeZone))
                {
                    ITimeZoneRepositoryItem item = this.timeZoneRepository.FindByOid((ulong)timeZoneId);
                    if (item != null)
                    {
                        // The stored text is a bare component, so it is wrapped in
                        // BEGIN/END:VCALENDAR lines to form a parseable calendar. The first time
                        // zone component found in it is converted.
                        Component temp = new Calendar(new StringReader("BEGIN:VCALENDAR\r\n" + Encoding.UTF8.GetString(item.TimeZone) + "END:VCALENDAR\r\n"));
                        VObject.CalendarComponents.TimeZone vTimeZone = temp.Components.Find<VObject.CalendarComponents.TimeZone>();
                        timeZone = TimeZoneConvert.FromiCalendar(vTimeZone);
                        this.timeZones[timeZoneId] = timeZone;
                        this.timeZoneIds[timeZone] = timeZoneId;
                    }
                }
                return timeZone;
            }
        }

        /// <summary>
        /// Returns the id for a zone, adding a row when no stored match is found. UTC gives -1, the
        /// floating zone -2, and 0 means Add returned no item.
        /// </summary>
        public long StoreTimeZone(System.TimeZoneInfo timeZone)
        {
            if (timeZone == System.TimeZoneInfo.Utc)
                return -1;

            if (timeZone == TimeZoneConvert.Floating)
                return -2;

            lock (this.timeZoneRepository)
            {
                long timeZoneId;
                if (!this.timeZoneIds.TryGetValue(timeZone, out timeZoneId))
                {
                    string timeZoneString = String.Empty;
                    bool timeZoneFound = false;

                    ITimeZoneRepositoryItem foundTimeZone;
                    // The first lookup uses the 4-byte BitConverter form of the zone's own hash
                    // code, which is also the hash written for new rows below.
                    timeZoneFound = this.timeZoneRepository.TryFindTimeZoneByHash(BitConverter.GetBytes(timeZone.GetHashCode()), out foundTimeZone);

                    if (!timeZoneFound)
                    {
                        // On a miss, the zone is serialized to iCalendar text and the text's hash
                        // code is tried as a second key. The text is kept for the insert.
                        using (StringWriter writer = new StringWriter())
                        {
                            new CalendarWriter(writer).WriteComponent(TimeZoneConvert.ToiCalendar(timeZone));
                            timeZoneString = writer.ToString();
                        }

                        timeZoneFound = this.timeZoneRepository.TryFindTimeZoneByHash(BitConverter.GetBytes(timeZoneString.GetHashCode()), out foundTimeZone);
                    }

                    if (timeZoneFound)
                    {
                        timeZoneId = (long)foundTimeZone.Oid;

                        // If the id is already cached, it is returned without adding this instance
                        // to the reverse map. A later call with the same instance therefore
                        // repeats the repository lookup.
                        if (this.timeZones.ContainsKey(timeZoneId))
                            return timeZoneId;

                        this.timeZones[timeZoneId] = timeZone;
                        this.timeZoneIds[timeZone] = timeZoneId;

                        return timeZoneId;
                    }

                    // The new row pairs the zone's hash code bytes with the UTF-8 serialized text,
                    // which RetrieveTimeZone can parse back.
                    TimeZoneRepositoryItem newTimeZone = new TimeZoneRepositoryItem(timeZoneHash: BitConverter.GetBytes(timeZone.GetHashCode()),
                                                                                    timeZone: Encoding.UTF8.GetBytes(timeZoneString));

                    // Add takes and yields a sequence, and the oid of the first returned item
                    // becomes the new id.
                    foreach (ITimeZoneRepositoryItem item in this.timeZoneRepository.Add(new ITimeZoneRepositoryItem[] { newTimeZone }))
                    {
                        timeZoneId = (long)item.Oid;
                        this.timeZones[timeZoneId] = timeZone;
                        this.timeZoneIds[timeZone] = timeZoneId;
                        return timeZoneId;
                    }
                    return 0;
                }
                else
                {
                    return timeZoneId;
                }
            }
        }
    }
}
