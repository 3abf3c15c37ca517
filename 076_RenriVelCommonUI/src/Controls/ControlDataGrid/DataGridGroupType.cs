namespace RenriVel.Common.UI.Controls.ControlDataGrid;

/// <summary>
/// Describes a group value type.
/// </summary>
public enum DataGridGroupType
{
    /// <summary>
    /// The group values are populated by adding
    /// values to the <see cref="DataGridGroup.Values"/>
    /// collection.
    /// </summary>
    Normal = 0,

    /// <summary>
    /// The values are not populated in the <see cref="DataGridGroup.Values"/>
    /// collection. Instead, virtual provider is used, returning group values
    /// using its own algorithm. For non-infinite data sources.
    /// </summary>
    Virtual
}
