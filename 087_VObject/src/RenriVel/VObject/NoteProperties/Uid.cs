using RenriVel.VObject.Values;
using Uri = RenriVel.VObject.Values.Uri;

namespace RenriVel.VObject.NoteProperties;

/// <summary>
/// Represents the UID property of a VNOTE object.
/// </summary>
public class Uid : Property
{
    /// <summary>
    /// The property name written and matched for this type; unlike the text properties this one
    /// accepts either a text or a URI value.
    /// </summary>
    internal const string PropertyName = "UID";

    /// <summary>
    /// Create a new instance of the UID class.
    /// </summary>
    /// <param name="value">the value of the property.</param>
    public Uid(System.Uri value) : base(PropertyName, new Uri(value)) { }

    /// <summary>
    /// Create a new instance of the UID class.
    /// </summary>
    /// <param name="value">the value of the property.</param>
    public Uid(string value) : base(PropertyName, new Text(value)) { }

    /// <summary>
    /// Create a new instance of the UID class.
    /// </summary>
    /// <param name="parameters">A set of property parameters.</param>
    /// <param name="value">the value of the property.</param>
    public Uid(ParameterCollection parameters, System.Uri value) : base(PropertyName, parameters, new Uri(value)) { }

    /// <summary>
    /// Create a new instance of the UID class.
    /// </summary>
    /// <param name="parameters">A set of property parameters.</param>
    /// <param name="value">the value of the property.</param>
    public Uid(ParameterCollection parameters, string value) : base(PropertyName, parameters, new Text(value)) { }

    /// <summary>
    /// Create a new instance of the UID class.
    /// </summary>
    /// <param name="parameters">A set of property parameters.</param>
    /// <param name="value">the value of the property.</param>
    public Uid(ParameterCollection parameters, Value value) : base(PropertyName, parameters, value) { }

    /// <inheritdoc/>
    public override Property Clone()
    {
        // The clone gets its own parameter collection, so parameter edits on the copy leave this
        // instance untouched; the value keeps its type, text or URI.
        return new Uid(new ParameterCollection(Parameters), Value);
    }

    /// <inheritdoc/>
    protected override bool IsAllowedValue(Value value)
    {
        // Only text and URI values are accepted, matching the constructors, which wrap a string as
        // Text and a System.Uri as the library's Uri value.
        return value is Text || value is Uri;
    }
}
