/*
 * Pairs a schedule attendee with an optional contact and holds the freebusy periods a caller
 * loaded for it, together with the interval those periods cover. Setting Role or PartStatus swaps
 * the held attendee for the value WithRole or WithPartStatus returns, so Attendee reflects the
 * change afterwards.
 */
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Freebusy;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application.Contact;
using System;
using System.Collections.Generic;

namespace RenriVel.UI.Controls.Freebusy;

public class FreebusyAttendees
{
    public Uri Address => attendee.AttendeeAddress;
    readonly ContactItem contact;

    RenriVel.Schedule.Attendee.Attendee attendee;
    public RenriVel.Schedule.Attendee.Attendee Attendee => attendee;

    public ContactItem Contact => contact;

    public AttendeeRole Role
    {
        get => attendee.Role;
        set => attendee = Attendee.WithRole(value);
    }

    public AttendeePartStatus PartStatus
    {
        get => attendee.PartStatus;
        set => attendee = Attendee.WithPartStatus(value);
    }

    /// <summary>
    /// Starts as a zero-length interval at DateTime.MinValue until a caller assigns one.
    /// </summary>
    TimeInterval loadedInterval = new(DateTime.MinValue, DateTime.MinValue);

    public TimeInterval LoadedInterval
    {
        get => loadedInterval;
        set => loadedInterval = value;
    }

    IList<FreebusyPeriod> freebusyPeriods;
    public IList<FreebusyPeriod> FreebusyPeriods
    {
        get => freebusyPeriods;
        set => freebusyPeriods = value;
    }

    public string DisplayText
    {
        get
        {
            if (!string.IsNullOrEmpty(attendee.DisplayName)) return attendee.DisplayName;

            if (Address.IsAbsoluteUri && Address.Scheme.Equals("mailto", StringComparison.InvariantCultureIgnoreCase))
                return Address.OriginalString[7..];

            return Address.OriginalString;
        }
    }

    /// <summary>
    /// Leaves Contact null when no contact is known.
    /// </summary>
    public FreebusyAttendees(RenriVel.Schedule.Attendee.Attendee attendee) : this(attendee, null) { }
    public FreebusyAttendees(RenriVel.Schedule.Attendee.Attendee attendee, ContactItem contact)
    {
        this.attendee = attendee;
        this.contact = contact;
    }
}
