/*
 * Converts TimeZoneInfo values to long ids and back. Time zones are stored as UTF-8 bytes of
 * ToSerializedString, keyed by their SHA-1 hash, so equal serializations share one repository id.
 * Two dictionaries cache both directions, and all access to them is guarded by locking the
 * repository object. Reserved ids bypass the repository: -1 is UTC and -2 is the floating zone. 0
 * is what a failed store returns, and RetrieveTimeZone maps it to null.
 */
using RenriVel.Collections;
using RenriVel.Schedule.TimeZone;

using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace RenriVel.Storage.TimeZone.Data
{
    public class TimeZoneRegistry
    {
        private readonly ITimeZoneRepository timeZoneRepository;
        /// <summary>
        /// timeZones and timeZoneIds are filled together in both methods, so an entry in one
        /// normally has its counterpart in the other.
        /// </summary>
        private readonly Dictionary<long, System.TimeZoneInfo> timeZones = new Dictionary<long, System.TimeZoneInfo>();
        private readonly Dictionary<System.TimeZoneInfo, long> timeZoneIds = new Dictionary<System.TimeZoneInfo, long>();

        public TimeZoneRegistry(ITimeZoneRepository timeZoneRepository)
        {
            this.timeZoneRepository = timeZoneRepository;
        }

        /// <summary>
        /// An id missing from the cache is loaded through FindByOid and its bytes are decoded as
        /// UTF-8 before deserializing. If the repository has no item, or deserialization yields
        /// null, the method returns null and caches nothing, so the next call tries again.
        /// </summary>
        public System.TimeZoneInfo? RetrieveTimeZone(long timeZoneId)
        {
            // Handle special cases:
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
            lock (timeZoneRepository)
            {
                if (!timeZones.TryGetValue(timeZoneId, out System.TimeZoneInfo? result))
                {
                    var item = timeZoneRepository.FindByOid((ulong)timeZoneId);
                    if (item != null)
                    {
                        result = DeserializeTimeZoneInfo(Encoding.UTF8.GetString(item.TimeZone!));
                        if (result != null)
                        {
                            timeZones[timeZoneId] = result;
                            timeZoneIds[result] = timeZoneId;
                        }
                    }
                }
                return result;
            }
        }

        public long StoreTimeZone(System.TimeZoneInfo timeZone)
        {
            // Handle special cases:
            if (timeZone == System.TimeZoneInfo.Utc)
            {
                return -1;
            }
            if (timeZone == TimeZoneConvert.Floating)
            {
                return -2;
            }
            lock (timeZoneRepository)
            {
                if (!timeZoneIds.TryGetValue(timeZone, out long timeZoneId))
                {
                    // Calculate TimeZone hash and store it in repository, or retrieve if already exists:
                    string tzSerialized = timeZone.ToSerializedString();
                    byte[] tzBytes = Encoding.UTF8.GetBytes(tzSerialized);
                    byte[] tzHash = GetHash(tzBytes);
                    // When the hash already exists, its oid is reused. If that id is already
                    // cached, the method returns right away without mapping this TimeZoneInfo
                    // instance in timeZoneIds.
                    if (timeZoneRepository.TryFindTimeZoneByHash(tzHash, out var item) && item != null)
                    {
                        timeZoneId = (long)item.Oid;
                        if (timeZones.ContainsKey(timeZoneId))
                        {
                            return timeZoneId;
                        }
                    }
                    else
                    {
                        // We have to store this in the repository:
                        var timeZoneItem = new TimeZoneRepositoryItem(tzHash, tzBytes);
                        // Add to the repository:
                        bool added = false;
                        // Only the first item Add yields supplies the id. If Add yields nothing, 0
                        // is returned and nothing is cached.
                        foreach (var timeZoneAdded in timeZoneRepository.Add(timeZoneRepository, new[] { timeZoneItem }))
                        {
                            timeZoneId = (long)timeZoneAdded.Oid;
                            added = true;
                            break;
                        }
                        if (!added)
                        {
                            return 0;
                        }
                    }
                    timeZones[timeZoneId] = timeZone;
                    timeZoneIds[timeZone] = timeZoneId;
                }
                return timeZoneId;
            }
        }

        /// <summary>
        /// Creates a new SHA1 instance on each call and returns its 20-byte digest of the buffer.
        /// </summary>
        public static byte[] GetHash(byte[] buffer)
        {
            using var hash = SHA1.Create();
            return hash.ComputeHash(buffer);
        }

        public static System.TimeZoneInfo? DeserializeTimeZoneInfo(string source)
        {
            try
            {
                return System.TimeZoneInfo.FromSerializedString(source);
            }
            catch (Exception)
            {
                // try to make it better: some software has serialized TimeZoneInfos with
                // their windows tz text ids. .net on unix platforms is able to convert
                // windows ids into IANA ids, so this can be used as a fallback:
                return FindSystemTimeZoneInfo(source);
            }
        }

        /// <summary>
        /// Returns null for null or empty input and for input without ';'. Otherwise only the text
        /// before the first semicolon goes to TimeZoneConvert.TryGetTimeZoneInfo, and its out value
        /// is returned whatever the boolean result.
        /// </summary>
        private static System.TimeZoneInfo? FindSystemTimeZoneInfo(string? source)
        {
            if (string.IsNullOrEmpty(source))
            {
                return null;
            }
            // ex. "W. Europe Standard Time;60;(UTC+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna;2:0:0:10:0;:3:0:0:10:0;:"
            int posOfFirstSemicolon = source.IndexOf(';');
            if (posOfFirstSemicolon == -1)
            {
                return null;
            }
            TimeZoneConvert.TryGetTimeZoneInfo(source[..posOfFirstSemicolon], out var timeZoneInfo);
            return timeZoneInfo;
        }
    }
}
