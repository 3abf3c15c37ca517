using RenriVel.Logging;
using RenriVel.VObject;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net.NetworkInformation;
using System.Reflection.PortableExecutable;

namespace RenriVel.Import.Pst;

#nullable disable
#pragma warning disable SA1615 // Element return value should be documented
#pragma warning disable SA1629
#pragma warning disable S4136
#pragma warning disable SA1629
#pragma warning disable SA1008 // Opening parenthesis should not be preceded by a space


/// <summary>
/// Basic summary of recurrencePattern pamameters.
/// </summary>
public class RecurrencePatternModified
{

    /// <summary>Gets or sets the start of this modified instance.</summary>
    public DateTime StartDateTime { get; set; }

    /// <summary>Gets or sets the end of this modified instance.</summary>
    public DateTime EndDateTime { get; set; }

    /// <summary>
    /// Gets or sets the original startDateTime of the recurrence instance before modifications.
    /// </summary>
    public DateTime OriginalStartDate { get; set; }

    /// <summary>Gets or sets the flags that tell which values of this instance are overridden.</summary>
    public short OverrideFlags { get; set; }

    /// <summary>Gets the overridden values of this instance.</summary>
    public Dictionary<ModifiedItemType, object> ModifiedValues { get; } = new Dictionary<ModifiedItemType, object>();
}
#pragma warning restore SA1615 // Element return value should be documented
#pragma warning restore SA1629
#pragma warning restore S4136
#pragma warning restore SA1629
#pragma warning restore SA1008 // Opening parenthesis should not be preceded by a space
