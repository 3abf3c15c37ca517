using System;
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.NoteProperties;

/// <summary>
/// Represents the Created property of a VNOTE object.
/// </summary>
public class Created : UtcDateTimeProperty
{
    /// <summary>
    /// The property name written and matched for this type; the value is kept as a UTC date-time by
    /// the base class.
    /// </summary>
    internal const string PropertyName = "CREATED";

    /// <summary>
    /// Create a new instance of the Created class.
    /// </summary>
    /// <param name="dateTime">the value of the property.</param>
    public Created(DateTime dateTime) : base(PropertyName, dateTime) { }

    /// <summary>
    /// Create a new instance of the Created class.
    /// </summary>
    /// <param name="parameters">A set of property parameters.</param>
    /// <param name="dateTime">the value of the property.</param>
    public Created(ParameterCollection parameters, DateTime dateTime) : base(PropertyName, parameters, dateTime) { }

    /// <summary>
    /// Create a new instance of the Created class.
    /// </summary>
    /// <param name="parameters">A set of property parameters.</param>
    /// <param name="value">the value of the property.</param>
    public Created(ParameterCollection parameters, Value value) : base(PropertyName, parameters, value) { }

    /// <inheritdoc/>
    public override Property Clone()
    {
        // The clone gets its own parameter collection, so parameter edits on the copy leave this
        // instance untouched, while the value object is passed over as it stands.
        return new Created(new ParameterCollection(Parameters), Value);
    }
}
