using System.Reflection;

namespace RenriVel.ThemeEditor.Model.Mapping
{
    /// <summary>
    /// Expands one theme property into the theme editor's colour groups: the result maps each group
    /// name to the properties listed under it (null when there is nothing to list).
    /// </summary>
    public interface IMapping
    {
        Dictionary<string, List<ThemeProperty>> Map(PropertyInfo property, object parentObject, string parentGroup);
    }
}
