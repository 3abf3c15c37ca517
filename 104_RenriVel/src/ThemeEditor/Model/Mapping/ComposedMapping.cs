/*
 * Turns one theme property whose value is a composite colour object into a single group of
 * editable ThemeProperty entries. It makes one entry per public instance property, and keys the
 * group by the caller's parent group name.
 */
using System.Linq;
using System.Reflection;
using RenriVel.Common.UI.Themes;
using SerializeAsType = RenriVel.UI.Themes.SerializeAsType;

namespace RenriVel.ThemeEditor.Model.Mapping
{
    public class ComposedMapping : IMapping
    {
        public Dictionary<string, List<ThemeProperty>> Map(PropertyInfo property, object parentObject, string parentGroup)
        {
            var dataType = property.PropertyType;

            // A SerializeAsType attribute, searched with inheritance, replaces the type whose
            // properties are listed. The entries still read from the original value, so that value
            // must be an instance of the target type.
            var serializeAs = property.GetCustomAttribute(typeof(SerializeAsType), true);
            if (serializeAs != null)
            {
                dataType = ((SerializeAsType)serializeAs).TargetType;
            }

            var value = property.GetValue(parentObject, null);
            if (value != null)
            {
                var schPropList = dataType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Select(p => new ThemeProperty(p, value))
                    .ToList();

                return new Dictionary<string, List<ThemeProperty>>
                {
                    { parentGroup, schPropList },
                };
            }

            // A null property value gives null rather than an empty dictionary.
            return null;
        }
    }
}
