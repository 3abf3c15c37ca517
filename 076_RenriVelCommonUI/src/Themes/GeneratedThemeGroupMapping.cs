using System.Collections.Generic;
using RenriVel.ThemeEditor.Model;

namespace RenriVel.Common.UI.Themes
{
    public static partial class GeneratedThemeGroupMapping
    {
        /// <summary>
        /// Creates the group's list on first use, so properties keep the order in which they were
        /// added within each group.
        /// </summary>
        private static void AddProperty(Dictionary<string, List<ThemeProperty>> propertyToGroups, string group, ThemeProperty property)
        {
            if (!propertyToGroups.TryGetValue(group, out var list))
            {
                list = new List<ThemeProperty>();
                propertyToGroups[group] = list;
            }
            list.Add(property);
        }
    }
}
