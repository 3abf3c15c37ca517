using RenriVel.VObject.Properties;

namespace RenriVel.VObject.NoteProperties;

/// <summary>
/// Represents the Body property of a VNOTE object.
/// </summary>
public class Body : TextProperty
{
    /// <summary>
    /// The property name written and matched for this type; changing it alters how notes are
    /// written and read.
    /// </summary>
    internal const string PropertyName = "BODY";

    /// <summary>
    /// Create a new instance of the Body class.
    /// </summary>
    /// <param name="description">the value of the property.</param>
    public Body(string description) : base(PropertyName, description) { }

    /// <summary>
    /// Create a new instance of the Body class.
    /// </summary>
    /// <param name="parameters">A set of property parameters.</param>
    /// <param name="description">the value of the property.</param>
    public Body(ParameterCollection parameters, string description) : base(PropertyName, parameters, description) { }

    /// <summary>
    /// Create a new instance of the Body class.
    /// </summary>
    /// <param name="parameters">A set of property parameters.</param>
    /// <param name="value">the value of the property.</param>
    public Body(ParameterCollection parameters, Value value) : base(PropertyName, parameters, value) { }

    /// <inheritdoc/>
    public override Property Clone()
    {
        // The clone gets its own parameter collection, so parameter edits on the copy leave this
        // instance untouched, while the value object is passed over as it stands.
        return new Body(new ParameterCollection(Parameters), Value);
    }
}
