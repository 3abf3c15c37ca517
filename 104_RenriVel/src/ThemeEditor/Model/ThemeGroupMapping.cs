/*
 * Finds the theme properties filed under a colour group's full path, using a path-to-properties
 * table built once from the theme at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Common.UI.Themes;

namespace RenriVel.ThemeEditor.Model
{
    public class ThemeGroupMapping
    {
        private readonly Dictionary<string, List<ThemeProperty>> propertyToGroups;
        private readonly SerializableColorTheme theme;

        public IColorTheme Theme
        {
            get
            {
                return theme;
            }
        }

        public ThemeGroupMapping(SerializableColorTheme theme)
        {
            this.theme = theme;
            propertyToGroups = GeneratedThemeGroupMapping.Create(theme);
        }

        public List<ThemeProperty> GetProperties(ColorGroup group, bool includeInvisible = false)
        {
            List<ThemeProperty> properties;

            if (propertyToGroups.TryGetValue(group.FullPath, out properties))
            {
                // Hidden properties are left out unless includeInvisible is true; the result is a
                // fresh list, so sorting or changing it does not touch the stored table.
                var matches = properties.Where(p => p.Visible || includeInvisible).ToList();
                // Sorted by Name with string.CompareTo, which compares by the current culture
                // rather than ordinally.
                matches.Sort((a, b) => a.Name.CompareTo(b.Name));

                return matches;
            }

            // A path with no entry gives an empty list rather than null.
            return new List<ThemeProperty>();
        }
    }
}
