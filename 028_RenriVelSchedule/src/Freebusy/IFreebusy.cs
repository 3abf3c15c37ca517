using System;
using System.Collections.Generic;

namespace RenriVel.Schedule.Freebusy;

/// <summary>
/// The free/busy result for one attendee over a UTC window, with its busy periods and request
/// status.
/// </summary>
public interface IFreebusy
{
    /// <summary>
    /// Gets the request specifier.
    /// </summary>
    Uri Attendee { get; }
    /// <summary>
    /// Gets the start date and time in UTC.
    /// </summary>
    DateTime StartUtc { get; }
    /// <summary>
    /// Gets the end date and time in UTC.
    /// </summary>
    DateTime EndUtc { get; }
    /// <summary>
    /// Gets the periods.
    /// </summary>
    IEnumerable<IFreebusyPeriod> Periods { get; }
    /// <summary>
    /// Gets the request status.
    /// </summary>
    string RequestStatus { get; }
}
