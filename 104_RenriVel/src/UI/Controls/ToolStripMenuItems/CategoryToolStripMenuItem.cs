using RenriVel.Common.UI.Controls;
using System.ComponentModel;

namespace RenriVel.UI.Controls.ToolStripMenuItems;

/// <summary>
/// Represents a tool strip menu item that can display categories.
/// </summary>
public class CategoryToolStripMenuItem : ToolStripMenuItemEx
{
    /// <inheritdoc/>
    public override bool ShowBackgroundForCheckedItem => false;

    /// <summary>
    /// Gets or sets a value indicating whether a search operation at the tool strip menu item is active.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool TempSearchResult { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the tool strip menu item contains non-specific categories.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool Other { get; set; }

    /// <summary>
    /// Initializes a new instance of the RenriVel.UI.Controls.ToolStripMenuItems.CategoryToolStripMenuItem class.
    /// </summary>
    /// <param name="text">the item text.</param>
    public CategoryToolStripMenuItem(string text) : base(text)
    {
    }

    /// <summary>
    /// Left empty; callers may invoke it, but it changes nothing.
    /// </summary>
    internal void RefreshNativeImage()
    {
    }
}
