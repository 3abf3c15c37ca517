/*
 * A single shared registry maps numeric time zone ids to time zone objects and caches the zones it
 * loads from the time zone repository. RetrieveTimeZone handles the built-in UTC, floating and
 * local zones directly. Any other id is loaded by oid when it is not already cached. StoreTimeZone
 * removes duplicates among persisted zones by the zone's hash: it reuses a matching stored row, or
 * adds a new row holding the composed calendar text. The cache and the repository calls use the
 * same lock that guards creation of the instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RenriVel.Storage.Data;
using RenriVel.Storage.TimeZone.Data;

namespace RenriVel.Storage.Application.TimeZone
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
                        instance = new TimeZoneRegistry();

                    return instance;
                }
            }
        }

        /// <summary>
        /// Keyed by repository oid; only zones built from storage items are ever added, never the
        /// UTC, floating or local zones.
        /// </summary>
        Dictionary<Int64, RenriVel.TimeZone.TimeZoneInfo> timeZones = new Dictionary<long, RenriVel.TimeZone.TimeZoneInfo>();
        ITimeZoneRepository timeZoneRepository;

        private TimeZoneRegistry()
        {
            timeZoneRepository = RepositoryFactory.TimeZoneRepository;
        }

        public RenriVel.TimeZone.TimeZoneInfo RetrieveTimeZone(Int64 timeZoneId)
        {
            // Reserved ids that never reach storage: -1 gives UTC, -2 gives the floating zone.
            if (timeZoneId == -1 || timeZoneId == -2)
            {
                if (timeZoneId == -1)
                    return RenriVel.TimeZone.TimeZoneInfo.Utc;
                return RenriVel.TimeZone.TimeZoneInfo.Floating;
            }

            if (timeZoneId == RenriVel.TimeZone.TimeZoneInfo.Local.TimeZoneId)
                return RenriVel.TimeZone.TimeZoneInfo.Local;

            lock (instanceLock)
            {
                RenriVel.TimeZone.TimeZoneInfo cachedTz;
                if (!timeZones.TryGetValue(timeZoneId, out cachedTz))
                {
                    // If the repository has no row, cachedTz keeps the null set by TryGetValue and
                    // null is returned uncached, so each later call queries the repository again.
                    ITimeZoneRepositoryItem timeZoneStorageItem = timeZoneRepository.FindByOid((UInt64)timeZoneId);
                    if (timeZoneStorageItem != null)
                    {
                        cachedTz = new TimeZoneItem(timeZoneStorageItem);
                        timeZones[timeZoneId] = cachedTz;
                    }
                }
                return cachedTz;
            }
        }

        public RenriVel.TimeZone.TimeZoneInfo StoreTimeZone(RenriVel.TimeZone.TimeZoneInfo timeZone)
        {
            // Zones not marked for persistence are returned as they are, and they are not cached.
            if (!timeZone.PersistTimeZone)
                return timeZone;

            lock (instanceLock)
            {
                RenriVel.TimeZone.TimeZoneInfo cachedTz;
                // A zone previously returned by this registry carries its oid as TimeZoneId, so it
                // is found in the cache right away.
                if (!timeZones.TryGetValue(timeZone.TimeZoneId, out cachedTz))
                {
                    ITimeZoneRepositoryItem timeZoneStorageItem;
                    // The key is the 4 bytes of GetHashCode in machine byte order; on a match the
                    // stored row is cached under its own oid, not under the caller's id.
                    if (timeZoneRepository.TryFindTimeZoneByHash(BitConverter.GetBytes(timeZone.GetHashCode()), out timeZoneStorageItem))
                    {
                        Int64 oid = (Int64)timeZoneStorageItem.Oid;
                        if (!timeZones.TryGetValue(oid, out cachedTz))
                        {
                            cachedTz = new TimeZoneItem(timeZoneStorageItem);
                            timeZones[oid] = cachedTz;
                        }
                        return cachedTz;
                    }
                    else
                    {
                        TimeZoneRepositoryItem item = new TimeZoneRepositoryItem(BitConverter.GetBytes(timeZone.GetHashCode()), Encoding.UTF8.GetBytes(timeZone.TimeZone.Compose()));
                        // Only the first item yielded by Add is cached and returned; if Add yields
                        // none, null is returned.
                        foreach (ITimeZoneRepositoryItem storageItem in timeZoneRepository.Add(item))
                        {
                            TimeZoneItem cachedTimeZone = new TimeZoneItem(storageItem);
                            timeZones[(Int64)storageItem.Oid] = cachedTimeZone;
                            return cachedTimeZone;
                        }
                        return null;
                    }
                }
                else
                    return cachedTz;
            }
        }
    }
}
