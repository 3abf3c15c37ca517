namespace RenriVel.Common.UI.Controls.ControlDataGrid;

/// <summary>
/// Contains the group text type property of <see cref="DataGridGroup"/>
/// </summary>
public enum DataGridGroupTextType
{
    /// <summary>
    /// The text that should be shown at the base group is written by callback
    /// provider.
    /// </summary>
    FromToString = 0,

    /// <summary>
    /// The provided value is source binding
    /// for data grid '<see cref="DataGridGroup.TextBinding"/>'
    /// </summary>
    Binding = 1,

    /// <summary>
    /// Describes that each value of a group will be drawn at the 
    /// <see cref="ControlDataGrid"/>, one value for one group.
    /// In case of more values than one, semicolon will be placed
    /// between them.
    /// <seealso cref="DataGridValueGroupText"/>
    /// </summary>
    ExactValues = 2,

    /// <summary>
    /// Describes that a group value will be represented as
    /// interval. Looking through all values of the group, the smallest
    /// and the biggest number will be placed after it (divided using
    /// the '-' char).
    /// <seealso cref="DataGridValueGroupText"/>
    /// </summary>
    Intervals = 3,

    /// <summary>
    /// Describes, the text will be drawn by the callback provider, using
    /// <see cref="DataGridGroupPainter.GetTextCallbackProvider"/> method.
    /// </summary>
    Callback = 4,
}
