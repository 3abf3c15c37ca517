using RenriVel.VObject.Properties;

namespace RenriVel.VObject.NoteProperties;

/// <summary>
/// Represents the CATEGORIES property of a VNote object.
/// </summary>
public class Categories : MultiTextProperty
{
    /// <summary>
    /// The property name written and matched for this type; changing it alters how notes are
    /// written and read.
    /// </summary>
    internal const string PropertyName = "CATEGORIES";

    /// <summary>
    /// Create a new instance of the Categories class.
    /// </summary>
    /// <param name="categories">the value of the property.</param>
    public Categories(string[] categories) : base(PropertyName, categories) { }

    /// <summary>
    /// Create a new instance of the Categories class.
    /// </summary>
    /// <param name="parameters">A set of property parameters.</param>
    /// <param name="categories">the value of the property.</param>
    public Categories(ParameterCollection parameters, string[] categories) : base(PropertyName, parameters, categories) { }

    /// <summary>
    /// Create a new instance of the Categories class.
    /// </summary>
    /// <param name="parameters">A set of property parameters.</param>
    /// <param name="values">the value of the property.</param>
    public Categories(ParameterCollection parameters, Value[] values) : base(PropertyName, parameters, values) { }

    /// <inheritdoc/>
    public override Property Clone()
    {
        // The clone gets its own parameter collection, so parameter edits on the copy leave this
        // instance untouched; the value array is passed over as it stands rather than rebuilt.
        return new Categories(new ParameterCollection(Parameters), Values);
    }
}
