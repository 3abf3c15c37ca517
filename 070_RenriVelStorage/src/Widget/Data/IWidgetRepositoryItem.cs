// ============================================================
// This code is auto-generated.
// Changes to this file may cause incorrect behavior and will be lost if
// the code is regenerated.
// ============================================================

#nullable enable

using RenriVel.Storage.Data;
using System;
using RenriVel.Storage.Widget;

namespace RenriVel.Storage.Widget.Data;

/// <summary>
/// Represents a row within the Widgets table
/// </summary>
public interface IWidgetRepositoryItem : IRepositoryItem
{
    /// <summary>
    /// Gets or sets the name of the widget
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// Gets or sets the widget type
    /// </summary>
    public WidgetType Type { get; set; }
    /// <summary>
    /// Gets or sets the title of the widget
    /// </summary>
    public string Title { get; set; }
    /// <summary>
    /// Gets or sets the property data of the widget
    /// </summary>
    public string Properties { get; set; }
    /// <summary>
    /// Gets or sets the column of the position of the widget
    /// </summary>
    public int Column { get; set; }
    /// <summary>
    /// Gets or sets the order of the position of the widget
    /// </summary>
    public int Order { get; set; }
    /// <summary>
    /// Gets or sets the height of the widget
    /// </summary>
    public int Height { get; set; }
}
