/*
 * Builds a time zone from a stored repository item: the item's oid becomes the zone id, and its
 * stored bytes are parsed as iCalendar data.
 */
using System;
using RenriVel.Storage.Data;
using RenriVel.Storage.TimeZone.Data;

namespace RenriVel.Storage.Application.TimeZone
{
    public class TimeZoneItem : RenriVel.TimeZone.TimeZoneInfo
    {
        internal TimeZoneItem(ITimeZoneRepositoryItem storageItem) :
            base((Int64)storageItem.Oid, new iCalendar.TimeZone(new iCalendar.CalendarStreamReader(new Mail.Streams.ScatteredMemoryStream(storageItem.TimeZone)), true))
        {
        }
    }
}
