using RenriVel.VObject.Properties;

namespace RenriVel.VObject.NoteProperties;

/// <summary>
/// Represents the Summary property of a VNOTE object.
/// </summary>
public class Summary : TextProperty
{
    /// <summary>
    /// The property name written and matched for this type; changing it alters how notes are
    /// written and read.
    /// </summary>
    internal const string PropertyName = "SUMMARY";

    /// <summary>
    /// Create a new instance of the Summary class.
    /// </summary>
    /// <param name="summary">the value of the property.</param>
    public Summary(string summary) : base(PropertyName, summary) { }

    /// <summary>
    /// Create a new instance of the Summary class.
    /// </summary>
    /// <param name="parameters">A set of property parameters.</param>
    /// <param name="summary">the value of the property.</param>
    public Summary(ParameterCollection parameters, string summary) : base(PropertyName, parameters, summary) { }

    /// <summary>
    /// Create a new instance of the Summary class.
    /// </summary>
    /// <param name="parameters">A set of property parameters.</param>
    /// <param name="value">the value of the property.</param>
    public Summary(ParameterCollection parameters, Value value) : base(PropertyName, parameters, value) { }

    /// <inheritdoc/>
    public override Property Clone()
    {
        // The clone gets its own parameter collection, so parameter edits on the copy leave this
        // instance untouched, while the value object is passed over as it stands.
        return new Summary(new ParameterCollection(Parameters), Value);
    }
}
