/*
 * Describes one selectable theme by display name, type key, preview screenshot and category.
 */
using System.Drawing;

namespace RenriVel.UI.Themes;

public class UITheme
{
    /// <summary>
    /// Themes built without a category are treated as UIThemeCategory.Custom.
    /// </summary>
    public UITheme(string name, string type, Image screenshot) : this(name, type, screenshot, UIThemeCategory.Custom)
    {
    }

    public UITheme(string name, string type, Image screenshot, UIThemeCategory category)
    {
        Name = name;
        Type = type;
        Screenshot = screenshot;
        Category = category;
    }

    public string Name { get; private set; }
    public string Type { get; private set; }
    public Image Screenshot { get; private set; }
    /// <summary>
    /// Unlike the other properties, Category has no setter at all, so only a constructor can assign
    /// it.
    /// </summary>
    public UIThemeCategory Category { get; }
}
