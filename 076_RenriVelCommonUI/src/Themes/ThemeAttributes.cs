using System;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// The group a theme colour is listed under in the theme editor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class GroupAttribute : Attribute
    {
        public GroupAttribute(ThemeGroup group)
        {
            Group = group;
        }

        public ThemeGroup Group { get; }
    }

    /// <summary>
    /// The concrete type a theme property declared as an interface is written and read as.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class SerializeAsTypeAttribute : Attribute
    {
        public SerializeAsTypeAttribute(Type type)
        {
            Type = type;
        }

        public Type Type { get; }
    }

    /// <summary>
    /// Marks a theme property that is not written to or read from a theme file.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class NonSerializableAttribute : Attribute
    {
    }
}
