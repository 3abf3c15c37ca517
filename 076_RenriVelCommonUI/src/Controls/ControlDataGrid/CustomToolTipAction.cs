namespace RenriVel.Common.UI.Controls.ControlDataGrid;

/// <summary>
/// Describes a custom tooltip action.
/// </summary>
public enum CustomToolTipAction
{
    /// <summary>
    /// Always show the tooltip.
    /// </summary>
    Show,

    /// <summary>
    /// Show the tooltip when the original text is too long to be shown on the
    /// cell. The original text might be altered by the underlying system
    /// displayer. For specific details read <see cref="IDataGridEditableItemView.ToolTip"/>.
    /// </summary>
    ShowWhenLongOriginalText,

    /// <summary>
    /// Show the tooltip when the new text is too long to be shown on the cell.
    /// The new text is checked against <see cref="DataGridItemView.Text"/>, not
    /// against the text that would be shown on the cell.
    /// </summary>
    ShowWhenLongNewText,

    /// <summary>
    /// Do not show the tooltip.
    /// </summary>
    Ignore
}
