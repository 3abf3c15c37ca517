using System;
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.NoteProperties;

/// <summary>
/// Represents the VERSION property of a VNOTE object.
/// </summary>
public class Version : TextProperty
{
    /// <summary>
    /// Represents the version value: 1.1
    /// </summary>
    public static readonly Version OnePointOne = new ImmutableVersion("1.1");

    /// <summary>
    /// The property name written and matched for this type; the shared OnePointOne instance above
    /// carries the value 1.1.
    /// </summary>
    internal const string PropertyName = "VERSION";

    /// <summary>
    /// Create a new instance of the Version class.
    /// </summary>
    /// <param name="value">the value of the property.</param>
    public Version(string value) : base(PropertyName, value) { }

    /// <summary>
    /// Create a new instance of the Version class.
    /// </summary>
    /// <param name="parameters">A set of property parameters.</param>
    /// <param name="value">the value of the property.</param>
    public Version(ParameterCollection parameters, string value) : base(PropertyName, parameters, value) { }

    /// <summary>
    /// Create a new instance of the Version class.
    /// </summary>
    /// <param name="parameters">A set of property parameters.</param>
    /// <param name="value">the value of the property.</param>
    public Version(ParameterCollection parameters, Value value) : base(PropertyName, parameters, value) { }

    /// <inheritdoc/>
    public override Property Clone()
    {
        // The clone is built as a plain Version, so copying OnePointOne yields an instance that is
        // not immutable and can be changed freely.
        return new Version(new ParameterCollection(Parameters), Value);
    }

    /// <summary>
    /// Converts this vNote version to a System.Version instance.
    /// </summary>
    /// <returns>A System.Version instance.</returns>
    public System.Version ToVersion()
    {
        // Throws if the text is not a dotted numeric form System.Version can parse, such as 1.1
        // giving major 1 and minor 1.
        return new System.Version(Text);
    }

    /// <summary>
    /// Backs the shared OnePointOne instance so that callers cannot alter a value every note
    /// shares.
    /// </summary>
    private class ImmutableVersion : Version
    {
        public ImmutableVersion(string value) : base(value) { }

        /// <summary>
        /// Reports the instance as immutable; the base class uses this flag to refuse changes.
        /// </summary>
        protected override bool IsImmutable
        {
            get { return true; }
        }
    }
}
