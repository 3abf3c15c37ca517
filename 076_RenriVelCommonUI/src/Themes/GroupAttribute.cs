using System;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// Places a theme colour in a <see cref="ThemeGroup"/> (the group the theme editor lists it under).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class GroupAttribute : Attribute
    {
        public GroupAttribute(ThemeGroup themeGroup)
        {
            ThemeGroup = themeGroup;
        }

        public ThemeGroup ThemeGroup { get; }
    }
}
