/*
 * Extends the ToolStripMenuItemEx menu item with two settable boolean flags, and passes the
 * display text to the base constructor.
 */
namespace RenriVel.UI.Categories;
public class CategoryToolStripMenuItem : Common.UI.Controls.ToolStripMenuItemEx
{
    public bool TempSearchResult
    {
        get; set;
    }

    public bool Other
    {
        get; set;
    }

    public CategoryToolStripMenuItem(string text) : base(text)
    {
    }
}
