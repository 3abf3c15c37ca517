using System;
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties;

/// <summary>
/// Provides synchronized ex date information for a calendar component.
/// </summary>
public class XRalroVanSynchronizedExDate : MultiDateTimeProperty
{
    /// <summary>
    /// Defines the property name for synchronized ex dates.
    /// </summary>
    public const string PropertyName = "X-RALROVAN-SYNC-EXDATE";

    /// <summary>
    /// Initializes a new instance of the <see cref="XRalroVanSynchronizedExDate"/> class.
    /// </summary>
    /// <param name="dateTimes">
    /// An array of <see cref="DateTime"/> objects which indicate the ex dates
    ///  contained within this <see cref="MultiDateTimeProperty"/>.
    /// </param>
    public XRalroVanSynchronizedExDate(params DateTime[] dateTimes)
        : base(PropertyName, dateTimes)
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="XRalroVanSynchronizedExDate"/> class.
    /// </summary>
    /// <param name="parameters">
    /// The parameters that were read with the property.
    /// </param>
    /// <param name="values">
    /// The values that define the times.
    /// </param>
    public XRalroVanSynchronizedExDate(ParameterCollection parameters, Value[] values)
        : base(PropertyName, parameters, values)
    { }

    /// <inheritdoc />
    public override Property Clone()
    {
        // The clone is built through the parsed-values constructor, so the fixed property name is
        // applied again rather than copied. The parameters go into a new ParameterCollection
        // instead of sharing this instance's collection object. The Values array reference itself
        // is passed on as it stands, so both properties hold the same array.
        return new XRalroVanSynchronizedExDate(new ParameterCollection(Parameters), Values);
    }
}
