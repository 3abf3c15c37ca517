/*
 * Turns a tool-strip colors property into theme editor entries keyed by color group. Map reads the
 * property's value once, then walks the public instance properties of the declared type, or of the
 * type named by a SerializeAsType attribute. Each property name that matches one of four known
 * names gets a color group. It is then handed to the mapping that TypeMappingFactory returns for
 * it, with the results merged in, or recorded directly under that group.
 */
using RenriVel.Common.UI.Themes;
using RenriVel.Common.UI.Controls.ControlToolStrip.Colors;
using SerializeAsType = RenriVel.UI.Themes.SerializeAsType;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace RenriVel.ThemeEditor.Model.Mapping
{
    public class ToolStripMapping : IMapping
    {
        public Dictionary<string, List<ThemeProperty>> Map(PropertyInfo property, object parentObject, string parentGroup)
        {
            Dictionary<string, List<ThemeProperty>> result = new Dictionary<string, List<ThemeProperty>>();

            object value = property.GetValue(parentObject);
            Type type = property.PropertyType;

            // When present, the attribute swaps in another type whose property list is walked
            // instead of the declared type's.
            var attr = property.GetCustomAttribute<SerializeAsType>(true);
            if (attr != null)
            {
                type = attr.TargetType;
            }

            foreach (var pp in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Properties matching none of the cases keep a null group and are skipped.
                string group = null;

                switch (pp.Name)
                {
                    case nameof(IToolStripColors.ButtonColors):
                        group = ColorGroupType.ElementaryButtonsToolStripButtons;
                        break;
                    case nameof(IToolStripColors.HighlightedButtonColors):
                        group = ColorGroupType.ElementaryButtonsToolStripButtonsHighlight;
                        break;
                    case nameof(IToolStripColors.SeparatorColor):
                        group = ColorGroupType.ElementaryButtonsToolStripSeparator;
                        break;
                    case nameof(IToolStripColors.UnderlinedButtonColors):
                        group = ColorGroupType.ElementaryButtonsToolStripButtonsUnderline;
                        break;
                }

                if (group != null)
                {
                    var mapping = TypeMappingFactory.GetMapping(pp);

                    if (mapping != null)
                    {
                        // The nested mapping receives the tool-strip object itself as parent, not
                        // this property's value.
                        var x = mapping.Map(pp, value, group);

                        if (x != null)
                        {
                            foreach (var kvp in x)
                            {
                                // Lists are appended rather than replaced, so two groups of 2 and
                                // 3 entries under one key give 5.
                                if (!result.ContainsKey(kvp.Key))
                                {
                                    result[kvp.Key] = new List<ThemeProperty>();
                                }

                                result[kvp.Key].AddRange(kvp.Value);
                            }
                        }
                    }
                    else
                    {
                        if (!result.ContainsKey(group))
                        {
                            result[group] = new List<ThemeProperty>();
                        }

                        // The entry pairs the property with its owning tool-strip object.
                        result[group].Add(new ThemeProperty(pp, value));
                    }
                }
            }

            // Returns an empty dictionary, not null, when no property matched.
            return result;
        }
    }
}
