using System;
using System.Diagnostics.CodeAnalysis;
using RenriVel.VObject.Values;

namespace RenriVel.VObject.Properties;

/// <summary>
/// Value may be a date, a time, a date with time, or free text; each accessor returns a fallback
/// for the kinds it does not cover.
/// </summary>
public abstract class DateAndOrTimeOrTextProperty : Property
{
    /// <summary>
    /// The base first gets a date-with-time value; dateOnly then swaps it for a Date holding the
    /// same DateTime.
    /// </summary>
    protected DateAndOrTimeOrTextProperty(string name, System.DateTime dateTime, bool dateOnly = false)
        : base(name, new Values.DateTime(dateTime))
    {
        if (dateOnly)
            Value = new Date(dateTime);
    }

    protected DateAndOrTimeOrTextProperty(string name, string dateTime)
        : base(name, new Text(dateTime))
    {
    }

    protected DateAndOrTimeOrTextProperty(string name, ParameterCollection parameters, System.DateTime value, bool dateOnly = false)
        : base(name, parameters, new Values.DateTime(value))
    {
        if (dateOnly)
            Value = new Date(value);
    }

    protected DateAndOrTimeOrTextProperty(string name, ParameterCollection parameters, string value)
        : base(name, parameters, new Text(value))
    {
    }

    protected DateAndOrTimeOrTextProperty(string name, ParameterCollection parameters, Value value)
        : base(name, parameters, value)
    {
    }

    /// <summary>
    /// Returns the specified DateAndOrTimeOrTextProperty, or DateTime.MinValue if the DateAndOrTimeOrTextProperty is null.
    /// </summary>
    /// <param name="property">The DateAndOrTimeOrTextProperty to convert to a DateTime.</param>
    /// <returns>The DateTime value of the supplied DateAndOrTimeOrTextProperty, or DateTime.MinValue if the property is null.</returns>
    public static implicit operator System.DateTime(DateAndOrTimeOrTextProperty property)
    {
        // A null property, and a property holding text, both convert to DateTime.MinValue, so the
        // two cannot be told apart here.
        return property?.DateTime ?? System.DateTime.MinValue;
    }

    /// <summary>
    /// Returns the specified DateAndOrTimeOrTextProperty, or null if the DateAndOrTimeOrTextProperty is null.
    /// </summary>
    /// <param name="property">The DateAndOrTimeOrTextProperty to convert to a DateTime.</param>
    /// <returns>The value of the supplied DateAndOrTimeOrTextProperty, or null if the supplied property is null.</returns>
    [return: NotNullIfNotNull("property")]
    public static implicit operator System.DateTime?(DateAndOrTimeOrTextProperty? property)
    {
        // A text property converts to MinValue, not null; null is returned only for a null
        // property.
        return property?.DateTime;
    }

    /// <summary>
    /// Returns the text of the specified DateAndOrTimeOrTextProperty, or null if the DateAndOrTimeOrTextProperty is null.
    /// </summary>
    /// <param name="property">The DateAndOrTimeOrTextProperty to convert to a string.</param>
    /// <returns>The text of the supplied DateAndOrTimeOrTextProperty, or null if the property is null or is not a text.</returns>
    [return: NotNullIfNotNull("property")]
    public static implicit operator string?(DateAndOrTimeOrTextProperty? property)
    {
        // Returns null both for a null property and for a property holding a date or time.
        return property?.Text;
    }

    protected override bool IsAllowedValue(Value value)
    {
        return value is Date ||
               value is Time ||
               value is Values.DateTime ||
               value is Text;
    }

    /// <summary>
    /// Shows whether the current <see cref="DateAndOrTimeOrTextProperty"/>
    /// is a text field.
    /// </summary>
    public bool IsText => Value is Text;
    /// <summary>
    /// Gets or sets the date value for the property.
    /// </summary>
    /// <remarks>
    /// If this property is not a date, time or date/time, <see cref="System.DateTime.MinValue"/> is returned.
    /// </remarks>
    public System.DateTime DateTime
    {
        get
        {
            if (Value is Date date)
                return date.Value;
            if (Value is Time time)
                return time.Value;
            if (Value is Values.DateTime dateTime)
                return dateTime.Value;
            return System.DateTime.MinValue;
        }
        // Picks the value kind from the content: midnight gives a Date, a time on the MinValue day
        // gives a Time, anything else a DateTime.
        set {
            // Midnight always wins, so a time of exactly 00:00 is stored as a date and its time
            // kind is lost. For example 2024-03-05 00:00 becomes a Date.
            if (value.TimeOfDay.Ticks == 0)
                Value = new Date(value);
            else
            {
                // Reached only with a nonzero time of day; 0001-01-01 14:30 becomes a Time.
                if (value.Date == System.DateTime.MinValue)
                    Value = new Time(value);
                else
                    Value = new Values.DateTime(value);
            }
        }
    }
    /// <summary>
    /// Gets or sets the text value for the property.
    /// </summary>
    /// <remarks>
    /// If this property is not a text, null is returned.
    /// </remarks>
    public string? Text
    {
        get
        {
            if (Value is Text text)
            {
                return text.Value;
            }
            return null;
        }
       // Null is refused at compile time; at run time Text's constructor throws on it.
       [param: DisallowNull] 
        set => Value = new Text(value);
    }
}
