using System;
using System.Diagnostics.CodeAnalysis;
using RenriVel.VObject.Values;

namespace RenriVel.VObject.Properties;

/// <summary>
/// Holds one signed offset from UTC as a TimeSpan.
/// </summary>
public abstract class UtcOffsetProperty : Property
{
    protected UtcOffsetProperty(string name, TimeSpan utcOffset)
        : base(name, new Values.UtcOffset(utcOffset))
    { }

    protected UtcOffsetProperty(string name, ParameterCollection parameters, TimeSpan utcOffset)
        : base(name, parameters, new Values.UtcOffset(utcOffset))
    { }

    protected UtcOffsetProperty(string name, ParameterCollection parameters, Value value) :
        base(name, parameters, value) { }

    /// <summary>
    /// Returns the specified UtcOffsetProperty, or TimeSpan.Zero if the UtcOffsetProperty is null.
    /// </summary>
    /// <param name="property">The UtcOffsetProperty to convert to a TimeSpan.</param>
    /// <returns>The TimeSpan value of the supplied UtcOffsetProperty, or TimeSpan.Zero if the property is null.</returns>
    public static implicit operator TimeSpan(UtcOffsetProperty? property)
    {
        // A null property converts to TimeSpan.Zero, the same as a real +00:00 offset; use the
        // nullable conversion to tell them apart.
        return property?.UtcOffset ?? TimeSpan.Zero;
    }

    /// <summary>
    /// Returns the specified UtcOffsetProperty, or null if the UtcOffsetProperty is null.
    /// </summary>
    /// <param name="property">The UtcOffsetProperty to convert to a TimeSpan.</param>
    /// <returns>The value of the supplied UtcOffsetProperty, or null if the supplied property is null.</returns>
    [return: NotNullIfNotNull("property")]
    public static implicit operator TimeSpan?(UtcOffsetProperty? property)
    {
        // Null only for a null property; otherwise the stored offset.
        return property?.UtcOffset;
    }

    protected override bool IsAllowedValue(Value value)
    {
        return value is Values.UtcOffset;
    }

    /// <summary>
    /// Gets or sets the UTC offset 
    /// </summary>
    /// <remarks>
    /// If this property is not a UTC offset and is non-null, a <see cref="System.InvalidCastException"/>
    /// exception will be thrown.
    /// </remarks>
    public TimeSpan UtcOffset
    {
        // Throws InvalidCastException when the value is not a UtcOffset.
        get => ((Values.UtcOffset) Value).Value;
        set => Value = new Values.UtcOffset(value);
    }
}
