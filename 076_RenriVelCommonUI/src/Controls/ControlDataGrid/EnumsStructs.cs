namespace RenriVel.Common.UI.Controls.ControlDataGrid;

/// <summary>
/// Describes the way a data grid scroller should draw itself. The data grid scroller
/// is the small area next to the header row and header column, used for selecting
/// every item in the grid at once.
/// </summary>
public enum DataGridScrollerStyle
{
    /// <summary>
    /// Always shower scroller using <see cref="SystemColors.Control"/> as a back color.
    /// </summary>
    AlwaysShown,

    /// <summary>
    /// The scroller is hidden when there is no scrollbar on the grid, and has
    /// a different back color when it's hovered. Also, if the grid is empty
    /// (i.e. there is no header rows and columns) then the cell at 0,0 will
    /// be hidden and the normal cell color will be used.
    /// </summary>
    Overlay
}

/// <summary>
/// Kind of source of <see cref="ControlDataGrid.EditModeEntered"/> event.
/// </summary>
public enum EditModeEnterSource
{
    /// <summary>
    /// Double mouse click on editable item.
    /// </summary>
    MouseClick,

    /// <summary>
    /// F2 key on editable item.
    /// </summary>
    Keyboard,

    /// <summary>
    /// Space key on editable item.
    /// </summary>
    KeyboardSpace,

    /// <summary>
    /// Edit mode entered by force by programmer.
    /// </summary>
    Forced
}

/// <summary>
/// Type of data grid edit mode.
/// </summary>
public enum EditModeType
{
    /// <summary>
    /// The edit mode is read only. There is no way to enter edit mode by the user.
    /// </summary>
    ReadOnly = 0,

    /// <summary>
    /// The edit mode if read only. There is no way to enter edit mode by user.
    /// The value can be selected.
    /// </summary>
    ReadOnlyWithSelection = 1,

    /// <summary>
    /// The edit mode is fully editable. Can be entered using F2 button or double click of the mouse on the item.
    /// </summary>
    Editable = 2,

    /// <summary>
    /// User defined edit mode.
    /// </summary>
    UserDefined = 3,

    /// <summary>
    /// Editable in a text box whose edits are stored into the item as they are made.
    /// </summary>
    TextBoxSync = 4,
}

/// <summary>
/// Type of value chaned for <see cref="DataGridValueChangedEventArgs"/>
/// </summary>
public enum ValueChangeType
{
    /// <summary>
    /// The value has been added in the collection.
    /// </summary>
    Add,

    /// <summary>
    /// The index is the index of the value that was removed from the collection.
    /// </summary>
    Remove,

    /// <summary>
    /// The index is the index of the changed value.
    /// </summary>
    Modify
}
