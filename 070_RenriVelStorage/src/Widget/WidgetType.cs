namespace RenriVel.Storage.Widget;

/// <summary>
/// Represents the type of widget
/// </summary>
public enum WidgetType
{
    /// <summary>
    /// RSS
    /// </summary>
    RSS,
    /// <summary>
    /// Web
    /// </summary>
    Web,
    /// <summary>
    /// Notes
    /// </summary>
    Notes
}
