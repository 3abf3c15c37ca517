using RenriVel.VObject.Properties;

namespace RenriVel.VObject.NoteProperties;

/// <summary>
/// Represents the Class property of a VNOTE object.
/// </summary>
public class Class : TextProperty
{
    /// <summary>
    /// The property name written and matched for this type; the value is the privacy class text,
    /// held as plain text.
    /// </summary>
    internal const string PropertyName = "CLASS";

    /// <summary>
    /// Create a new instance of the Class class.
    /// </summary>
    /// <param name="privacyClass">the value of the property.</param>
    public Class(string privacyClass) : base(PropertyName, privacyClass) { }

    /// <summary>
    /// Create a new instance of the Class class.
    /// </summary>
    /// <param name="parameters">A set of property parameters.</param>
    /// <param name="privacyClass">the value of the property.</param>
    public Class(ParameterCollection parameters, string privacyClass) : base(PropertyName, parameters, privacyClass) { }

    /// <summary>
    /// Create a new instance of the Class class.
    /// </summary>
    /// <param name="parameters">A set of property parameters.</param>
    /// <param name="value">the value of the property.</param>
    public Class(ParameterCollection parameters, Value value) : base(PropertyName, parameters, value) { }

    /// <inheritdoc/>
    public override Property Clone()
    {
        // The clone gets its own parameter collection, so parameter edits on the copy leave this
        // instance untouched, while the value object is passed over as it stands.
        return new Class(new ParameterCollection(Parameters), Value);
    }
}
