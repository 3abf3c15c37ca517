using RenriVel.Storage.Data;

namespace RenriVel.Storage.Widget.Data;

/// <summary>
/// Represents an repository item for a widget
/// </summary>
public class WidgetRepositoryItem : RepositoryItem, IWidgetRepositoryItem
{
    /// <summary>
    /// Initializes a new instance
    /// </summary>
    /// <param name="oid">The unique identifier</param>
    /// <param name="name">The name of the widget</param>
    /// <param name="type">The widget type</param>
    /// <param name="title">The title of the widget</param>
    /// <param name="properties">The property data of the widget</param>
    /// <param name="column">The column of the position of the widget</param>
    /// <param name="order">The order of the position of the widget</param>
    /// <param name="height">The height of the widget</param>
    public WidgetRepositoryItem(ulong oid, string name, WidgetType type, string title, string properties, int column, int order, int height) : base(oid)
    {
        // The two shorter constructors both pass through here, so every field assignment happens
        // in this one place.
        Name = name;
        Type = type;
        Title = title;
        Properties = properties;
        Column = column;
        Order = order;
        Height = height;
    }

    /// <summary>
    /// Initializes a new instance
    /// </summary>
    /// <param name="name">The name of the widget</param>
    /// <param name="type">The widget type</param>
    /// <param name="title">The title of the widget</param>
    /// <param name="properties">The property data of the widget</param>
    /// <param name="column">The column of the position of the widget</param>
    /// <param name="order">The order of the position of the widget</param>
    /// <param name="height">The height of the widget</param>
    public WidgetRepositoryItem(string name, WidgetType type, string title, string properties, int column, int order, int height) : this(0, name, type, title, properties, column, order, height)
    {
    }

    /// <summary>
    /// Initializes a new instance
    /// </summary>
    /// <param name="oid">The unique identifier</param>
    /// <param name="item">A copy item</param>
    public WidgetRepositoryItem(ulong oid, IWidgetRepositoryItem item) : this(oid, item.Name, item.Type, item.Title, item.Properties, item.Column, item.Order, item.Height)
    {
    }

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

    /// <inheritdoc/>
    public override IRepositoryItem Copy()
    {
        // The copy gets oid 0, like an item built with the constructor that takes no oid. When the
        // copy is stored, Store assigns it a fresh key.
        return new WidgetRepositoryItem(0, this);
    }
}
