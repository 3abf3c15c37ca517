using System;

namespace RenriVel.Schedule.Freebusy;

/// <summary>
/// One period of a free/busy result, giving both UTC and local times.
/// </summary>
public interface IFreebusyPeriod
{
    /// <summary>
    /// Gets the start date and time in UTC.
    /// </summary>
    DateTime StartUtc { get; }
    /// <summary>
    /// Gets the end date and time in UTC.
    /// </summary>
    DateTime EndUtc { get; }

    /// <summary>
    /// Gets the start date and time in Local.
    /// </summary>
    DateTime StartLocal { get; }
    /// <summary>
    /// Gets the end date and time in Local.
    /// </summary>
    DateTime EndLocal { get; }
    /// <summary>
    /// Gets the free/busy type.
    /// </summary>
    FreebusyType Type { get; }
}
