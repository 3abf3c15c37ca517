/*
 * Maps between TimeZoneInfo objects and the numeric ids under which their iCalendar form is kept
 * in the time zone repository. A single shared instance keeps two dictionaries, id to zone and
 * zone to id, and fills them as zones are loaded or stored. The same instanceLock guards both the
 * creation of the instance and the dictionaries. RetrieveTimeZone answers ids 0, -1 and -2 without
 * the repository: 0 gives null, -1 UTC and -2 the floating zone.
 */
using System;
using System.Collections.Generic;
using System.Text;

using RenriVel.iCalendar;
using RenriVel.Mail.Streams;
using RenriVel.TimeZone;

namespace RenriVel.Storage.Data
{
    public class TimeZoneRegistry
    {
        private static TimeZoneRegistry instance;
        private static object instanceLock = new object();

        public static TimeZoneRegistry Instance
        {
            get
            {
                lock (instanceLock)
                {
                    if (instance == null)
                    {
                        instance = new TimeZoneRegistry();
                    }
                    return instance;
                }
            }
        }

        private ITimeZoneRepository timeZoneRepository;
        private Dictionary<long, System.TimeZoneInfo> timeZones =
            new Dictionary<long, System.TimeZoneInfo>();
        private Dictionary<System.TimeZoneInfo, long> timeZoneIds =
            new Dictionary<System.TimeZoneInfo, long>();
        
        private TimeZoneRegistry()
        {
            timeZoneRepository = RepositoryFactory.TimeZoneRepository;
        }
        
        public System.TimeZoneInfo RetrieveTimeZone(long timeZoneId)
        {
            if (timeZoneId == 0)
            {
                return null;
            }
            if (timeZoneId == -1)
            {
                return System.TimeZoneInfo.Utc;
            }
            if (timeZoneId == -2)
            {
                return TimeZoneConvert.Floating;
            }
            
            System.TimeZoneInfo timeZone;
            lock (instanceLock)
            {
                if (!timeZones.TryGetValue(timeZoneId, out timeZone))
                {
                    ITimeZoneRepositoryItem timeZoneData = timeZoneRepository.FindByOid((ulong)timeZoneId);
                    
                    if (timeZoneData != null)
                    {
                        // The stored bytes are parsed as an iCalendar time zone and converted. The
                        // result is cached in both directions, so a later StoreTimeZone call with
                        // this object finds its id without hashing.
                        timeZone = TimeZoneConvert.FromiCalendar(new RenriVel.iCalendar.TimeZone(new CalendarStreamReader(new ScatteredMemoryStream(timeZoneData.TimeZone)), true));
                        timeZones[timeZoneId] = timeZone;
                        timeZoneIds[timeZone] = timeZoneId;
                    }
                }
            }

            // An id with no stored record yields UTC rather than null; only id 0 returns null.
            return timeZone ?? System.TimeZoneInfo.Utc;
        }

        public long StoreTimeZone(System.TimeZoneInfo timeZone)
        {
            // TimeZoneInfo has no == overload, so these checks match only the exact Utc and
            // Floating instances.
            if (timeZone == System.TimeZoneInfo.Utc)
            {
                return -1;
            }
            if (timeZone == TimeZoneConvert.Floating)
            {
                return -2;
            }
            
            long timeZoneId = 0;
            lock (instanceLock)
            {
                if (!timeZoneIds.TryGetValue(timeZone, out timeZoneId))
                {
                    // A zone not yet cached is serialized to iCalendar text and looked up by the
                    // 4-byte form of that text's hash code.
                    string tzData = TimeZoneConvert.ToiCalendar(timeZone).Compose();

                    ITimeZoneRepositoryItem existingTimeZoneId;
                    if (timeZoneRepository.TryFindTimeZoneByHash(BitConverter.GetBytes(tzData.GetHashCode()), out existingTimeZoneId))
                    {
                        timeZoneId = (long)existingTimeZoneId.Oid;

                        // When the id is already cached, the method returns without adding this
                        // object to the reverse map, so the next call with the same object hashes
                        // again.
                        if (timeZones.ContainsKey(timeZoneId))
                        {
                            return timeZoneId;
                        }

                        timeZones[timeZoneId] = timeZone;
                        timeZoneIds[timeZone] = timeZoneId;
                        
                        return timeZoneId;
                    }
                    
                    TimeZoneRepositoryItem newItem = new Storage.Data.TimeZoneRepositoryItem(BitConverter.GetBytes(tzData.GetHashCode()), Encoding.UTF8.GetBytes(tzData));
                    // Adds the new record and takes the oid of the first item returned. If Add
                    // returns no items, the method returns 0, the default left by the failed
                    // TryGetValue.
                    foreach (ITimeZoneRepositoryItem timeZoneItem in timeZoneRepository.Add<ITimeZoneRepositoryItem, ITimeZoneRepositoryItem>(newItem))
                    {
                        timeZoneId = (long)timeZoneItem.Oid;
                        
                        timeZones[timeZoneId] = timeZone;
                        timeZoneIds[timeZone] = timeZoneId;

                        return timeZoneId;
                    }
                }
            }
            return timeZoneId;
        }
    }
}
