namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Contains the arguments of the <see
    /// cref="ControlDataGrid.DataGridNeedSortOrder"/> event.
    /// </summary>
    public class DataGridNeedSortOrderEventArgs : EventArgs
    {
        /// <summary>
        /// The Old values are fixed when the event is raised. Only NewSortColumn and NewSortOrder
        /// have setters, so a handler changes the outcome by overwriting those on this same
        /// instance.
        /// </summary>
        private DataGridColumn oldSortColumn;
        private SortOrder oldSortOrder;

        private DataGridColumn newSortColumn;
        private SortOrder newSortOrder;

        /// <summary>
        /// The column on which was clicked.
        /// It is the last sorted column.
        /// </summary>
        public DataGridColumn OldSortColumn
        {
            get
            {
                return oldSortColumn;
            }
        }

        /// <summary>
        /// Description for OldSortOrder.
        /// </summary>
        public SortOrder OldSortOrder
        {
            get
            {
                return oldSortOrder;
            }
        }

        /// <summary>
        /// Description for NewSortColumn.
        /// </summary>
        public DataGridColumn NewSortColumn
        {
            get
            {
                return newSortColumn;
            }
            // Settable so a handler can replace the column proposed by the caller; whoever raised
            // the event sees the change through this instance.
            set
            {
                newSortColumn = value;
            }
        }

        /// <summary>
        /// Description for NewSortOrder.
        /// </summary>
        public SortOrder NewSortOrder
        {
            get
            {
                return newSortOrder;
            }
            set
            {
                newSortOrder = value;
            }
        }

        /// <summary>
        /// Creates a new instance of <see
        /// cref="DataGridNeedSortOrderEventArgs"/>.
        /// </summary>
        /// <param name="oldSortColumn">The last sorted column.</param>
        /// <param name="oldSortOrder">The last sort order.</param>
        /// <param name="newSortColumn">The sorted column.</param>
        /// <param name="newSortOrder">The sort order.</param>
        public DataGridNeedSortOrderEventArgs(
            DataGridColumn oldSortColumn, SortOrder oldSortOrder,
            DataGridColumn newSortColumn, SortOrder newSortOrder)
        {
            this.oldSortColumn = oldSortColumn;
            this.oldSortOrder = oldSortOrder;

            this.newSortColumn = newSortColumn;
            this.newSortOrder = newSortOrder;
        }
    }

    /// <summary>
    /// Contains the arguments of the <see
    /// cref="ControlDataGrid.DataGridValueChanged"/> event.
    /// </summary>
    public class DataGridValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// All values are fixed at construction and handlers can only read them. Type is passed
        /// through unchanged from the caller.
        /// </summary>
        private int rowIndex;
        private DataGridColumn column;
        private object boundObject;
        private object value;
        private ValueChangeType type;

        /// <summary>
        /// The index of the row.
        /// </summary>
        public int RowIndex
        {
            get
            {
                return rowIndex;
            }
        }

        /// <summary>
        /// The column that contains the value.
        /// </summary>
        public DataGridColumn Column
        {
            get
            {
                return column;
            }
        }

        /// <summary>
        /// The object that is bound.
        /// </summary>
        public object BoundObject
        {
            get
            {
                return boundObject;
            }
        }

        /// <summary>
        /// The new value.
        /// </summary>
        public object Value
        {
            get
            {
                return value;
            }
        }

        /// <summary>
        /// The way the value was changed.
        /// </summary>
        public ValueChangeType Type
        {
            get
            {
                return type;
            }
        }

        /// <summary>
        /// Creates a new instance of <see
        /// cref="DataGridValueChangedEventArgs"/>.
        /// </summary>
        /// <param name="rowIndex">The index of the row.</param>
        /// <param name="column">The column that contains the value.</param>
        /// <param name="boundObject">The bound object.</param>
        /// <param name="value">The value.</param>
        public DataGridValueChangedEventArgs(
            int rowIndex, DataGridColumn column, object boundObject, object value, ValueChangeType type)
        {
            this.rowIndex = rowIndex;
            this.column = column;
            this.boundObject = boundObject;
            this.value = value;
            this.type = type;
        }
    }

    /// <summary>
    /// Contains the arguments of the <see
    /// cref="ControlDataGrid.DataGridCellNeedBackColor"/> event.
    /// </summary>
    public class DataGridCellNeedColorEventArgs : EventArgs
    {
        /// <summary>
        /// RowIndex, Column and BoundObject identify the cell and are read-only. Color is the only
        /// output, so a handler that does nothing leaves the starting color in place.
        /// </summary>
        private int rowIndex;
        private DataGridColumn column;
        private object boundObject;
        private Color color = SystemColors.Window;

        /// <summary>
        /// Description for RowIndex.
        /// </summary>
        public int RowIndex
        {
            get
            {
                return rowIndex;
            }
        }

        /// <summary>
        /// Description for Column.
        /// </summary>
        public DataGridColumn Column
        {
            get
            {
                return column;
            }
        }

        /// <summary>
        /// Description for BoundObject.
        /// </summary>
        public object BoundObject
        {
            get
            {
                return boundObject;
            }
        }

        /// <summary>
        /// The color of the cell.
        /// </summary>
        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
            }
        }

        /// <summary>
        /// The background colour of the cell when the event was raised.
        /// </summary>
        public Color BackgroundColor { get; }

        /// <summary>
        /// Creates a new instance with the cell's background colour too.
        /// </summary>
        public DataGridCellNeedColorEventArgs(
            int rowIndex, DataGridColumn column, object boundObject, Color color, Color backgroundColor)
            : this(rowIndex, column, boundObject, color)
        {
            BackgroundColor = backgroundColor;
        }

        /// <summary>
        /// Creates a new instance of <see
        /// cref="DataGridCellNeedColorEventArgs"/>.
        /// </summary>
        /// <param name="rowIndex">The index of the row.</param>
        /// <param name="column">The column that contains the cell.</param>
        /// <param name="boundObject">The bound object.</param>
        /// <param name="color">The default color of the cell.</param>
        public DataGridCellNeedColorEventArgs(
            int rowIndex, DataGridColumn column, object boundObject, Color color)
        {
            this.rowIndex = rowIndex;
            this.column = column;
            this.boundObject = boundObject;
            // Replaces the SystemColors.Window initializer, so the caller's color is always the
            // starting value.
            this.color = color;
        }
    }

    /// <summary>
    /// Contains the arguments of the <see
    /// cref="ControlDataGrid.DataGridCellNeedEditMode"/> event.
    /// </summary>
    public class DataGridCellNeedEditModeEventArgs : EventArgs
    {
        /// <summary>
        /// Column and BoundObject identify the cell and are read-only. EditMode and EditSource can
        /// be both read and overwritten by a handler.
        /// </summary>
        private DataGridColumn column;
        private object boundObject;
        private EditModeType editMode;
        private EditModeEnterSource editSource;

        // Notas:
        // ya no se pasa el indice del row
        //  se puede obtener de las colecciones SelectedCells, SelectedRows o SelectedColumns
        //  dependiendo del source

        /// <summary>
        /// The column of the cell.
        /// </summary>
        public DataGridColumn Column
        {
            get
            {
                return column;
            }
        }

        /// <summary>
        /// The object is bound to the row of the cell.
        /// </summary>
        public object BoundObject
        {
            get
            {
                return boundObject;
            }
        }

        /// <summary>
        /// The edit mode that the event needs.
        /// </summary>
        public EditModeType EditMode
        {
            get
            {
                return editMode;
            }
            set
            {
                editMode = value;
            }
        }

        /// <summary>
        /// The action that caused the event.
        /// </summary>
        public EditModeEnterSource EditSource
        {
            get
            {
                return editSource;
            }
            set
            {
                editSource = value;
            }
        }

        /// <summary>
        /// Creates an instance of <see
        /// cref="DataGridCellNeedEditModeEventArgs"/>.
        /// </summary>
        /// <param name="column">The column of the cell.</param>
        /// <param name="boundObject">The bound object of the row.</param>
        /// <param name="editSource">The action that caused the event.</param>
        public DataGridCellNeedEditModeEventArgs(
            DataGridColumn column, object boundObject, EditModeEnterSource editSource)
        {
            this.column = column;
            this.boundObject = boundObject;

            // column is dereferenced here, so it must not be null. A UserDefined column does not
            // pass its mode through: the answer starts as ReadOnly, so a handler that leaves
            // EditMode alone reports ReadOnly.
            if (this.column.EditMode == EditModeType.UserDefined)
            {
                editMode = EditModeType.ReadOnly;
            }
            else
            {
                // Any other mode is copied from the column as the default answer.
                editMode = this.column.EditMode;
            }

            this.editSource = editSource;
        }
    }

    /// <summary>
    /// Contains the arguments of the <see
    /// cref="ControlDataGrid.DataGridCellNeedFont"/> event.
    /// </summary>
    public class DataGridCellNeedFontEventArgs : EventArgs
    {
        /// <summary>
        /// Font starts as the default passed in, and a handler may replace it with any value, null
        /// included.
        /// </summary>
        private int rowIndex;
        private DataGridColumn column;
        private object boundObject;
        private Font font;

        /// <summary>
        /// The index of the row.
        /// </summary>
        public int RowIndex
        {
            get
            {
                return rowIndex;
            }
        }

        /// <summary>
        /// The column of the cell.
        /// </summary>
        public DataGridColumn Column
        {
            get
            {
                return column;
            }
        }

        /// <summary>
        /// The object bound to the row of the cell.
        /// </summary>
        public object BoundObject
        {
            get
            {
                return boundObject;
            }
        }

        /// <summary>
        /// The font that is applied to the cell.
        /// </summary>
        public Font Font
        {
            get
            {
                return font;
            }
            set
            {
                font = value;
            }
        }

        /// <summary>
        /// Creates a new instance of <see
        /// cref="DataGridCellNeedFontEventArgs"/>.
        /// </summary>
        /// <param name="rowIndex">The index of the row.</param>
        /// <param name="column">The column of the cell.</param>
        /// <param name="boundObject">The object bound to the row of the cell.</param>
        /// <param name="defaultFont">The default font for the cell.</param>
        public DataGridCellNeedFontEventArgs(
            int rowIndex, DataGridColumn column, object boundObject, Font defaultFont)
        {
            this.rowIndex = rowIndex;
            this.column = column;
            this.boundObject = boundObject;
            font = defaultFont;
        }
    }

    /// <summary>
    /// Contains the arguments of the <see
    /// cref="ControlDataGrid.DataGridCellCustomEditControlNeedValue"/> event.
    /// </summary>
    public class DataGridCellCustomEditControlNeedValueEventArgs : EventArgs
    {
        /// <summary>
        /// Every member is read-only, so a handler returns nothing through these args and works on
        /// EditControl directly.
        /// </summary>
        private DataGridColumn column;
        private object boundObject;
        private Control editControl;
        private EditModeEnterSource source;
        private char character;

        /// <summary>
        /// Description for Column.
        /// </summary>
        public DataGridColumn Column
        {
            get
            {
                return column;
            }
        }

        /// <summary>
        /// Description for BoundObject.
        /// </summary>
        public object BoundObject
        {
            get
            {
                return boundObject;
            }
        }

        /// <summary>
        /// Description for EditControl.
        /// </summary>
        public Control EditControl
        {
            get
            {
                return editControl;
            }
        }

        /// <summary>
        /// Description for Source.
        /// </summary>
        public EditModeEnterSource Source
        {
            get
            {
                return source;
            }
        }

        /// <summary>
        /// Description for Character.
        /// </summary>
        public char Character
        {
            get
            {
                return character;
            }
        }

        /// <summary>
        /// Creates a new instance of <see
        /// cref="DataGridCellCustomEditControlNeedValueEventArgs"/>.
        /// </summary>
        /// <param name="column">Description for param.</param>
        /// <param name="boundObject">Description for param.</param>
        /// <param name="editControl">Description for param.</param>
        /// <param name="source">Description for param.</param>
        /// <param name="character">Description for param.</param>
        public DataGridCellCustomEditControlNeedValueEventArgs(
            DataGridColumn column, object boundObject, Control editControl, EditModeEnterSource source,
            char character)
        {
            this.column = column;
            this.boundObject = boundObject;
            this.editControl = editControl;
            this.source = source;
            this.character = character;
        }
    }

    /// <summary>
    /// Contains the arguments of the <see
    /// cref="ControlDataGrid.DataGridCellSavingCustomEditControlValue"/> event.
    /// </summary>
    public class DataGridCellSavingCustomEditControlValueEventArgs : EventArgs
    {
        /// <summary>
        /// The outputs are EditControl and Dispose. Dispose starts false, and EditControl starts as
        /// the control passed to the constructor.
        /// </summary>
        private DataGridColumn column;
        private int rowIndex;
        private object boundObject;
        private Control editControl;
        private bool dispose;

        /// <summary>
        /// Description for Column.
        /// </summary>
        public DataGridColumn Column
        {
            get
            {
                return column;
            }
        }

        /// <summary>
        /// Description for RowIndex.
        /// </summary>
        public int RowIndex
        {
            get
            {
                return rowIndex;
            }
        }

        /// <summary>
        /// Description for BoundObject.
        /// </summary>
        public object BoundObject
        {
            get
            {
                return boundObject;
            }
        }

        /// <summary>
        /// Description for EditControl.
        /// </summary>
        public Control EditControl
        {
            get
            {
                return editControl;
            }
            set
            {
                editControl = value;
            }
        }

        /// <summary>
        /// Set by a handler that has stored the value itself.
        /// </summary>
        public bool Handled { get; set; }

        /// <summary>
        /// Description for Dispose.
        /// </summary>
        public bool Dispose
        {
            get
            {
                return dispose;
            }
            set
            {
                dispose = value;
            }
        }

        /// <summary>
        /// Creates a new instance of <see
        /// cref="DataGridCellSavingCustomEditControlValueEventArgs"/>.
        /// </summary>
        /// <param name="column">Description for param.</param>
        /// <param name="rowIndex">Description for param.</param>
        /// <param name="boundObject">Description for param.</param>
        /// <param name="editControl">Description for param.</param>
        public DataGridCellSavingCustomEditControlValueEventArgs(
            int rowIndex, DataGridColumn column, object boundObject, Control editControl)
        {
            // Takes rowIndex before column, the reverse of
            // DataGridCellCreatingCustomEditControlEventArgs.
            this.rowIndex = rowIndex;
            this.column = column;
            this.boundObject = boundObject;
            this.editControl = editControl;
        }
    }

    /// <summary>
    /// Contains the arguments of the <see
    /// cref="ControlDataGrid.DataGridCellRemovingCustomEditControl"/> event.
    /// </summary>
    public class DataGridCellRemovingCustomEditControlEventArgs : EventArgs
    {
        /// <summary>
        /// EditControl is settable, so a handler can replace the control reference passed on.
        /// </summary>
        private DataGridColumn column;
        private Control editControl;

        /// <summary>
        /// Description for Column.
        /// </summary>
        public DataGridColumn Column
        {
            get
            {
                return column;
            }
        }

        /// <summary>
        /// Description for EditControl.
        /// </summary>
        public Control EditControl
        {
            get
            {
                return editControl;
            }
            set
            {
                editControl = value;
            }
        }

        /// <summary>
        /// Creates a new instance of <see
        /// cref="DataGridCellRemovingCustomEditControlEventArgs"/>.
        /// </summary>
        /// <param name="column">Description for param.</param>
        /// <param name="editControl">Description for param.</param>
        public DataGridCellRemovingCustomEditControlEventArgs(DataGridColumn column, Control editControl)
        {
            this.column = column;
            this.editControl = editControl;
        }
    }

    /// <summary>
    /// Contains the arguments of the <see
    /// cref="ControlDataGrid.DataGridCellCreatingCustomEditControl"/> event.
    /// </summary>
    public class DataGridCellCreatingCustomEditControlEventArgs : EventArgs
    {
        /// <summary>
        /// EditControl starts null and Cancel starts false. A handler either supplies a control or
        /// sets Cancel.
        /// </summary>
        private DataGridColumn column;
        private int rowIndex;
        private object boundObject;
        private Control editControl;
        private bool cancel;

        /// <summary>
        /// Description for Column.
        /// </summary>
        public DataGridColumn Column
        {
            get
            {
                return column;
            }
        }

        /// <summary>
        /// Description for RowIndex.
        /// </summary>
        public int RowIndex
        {
            get
            {
                return rowIndex;
            }
        }

        /// <summary>
        /// Description for BoundObject.
        /// </summary>
        public object BoundObject
        {
            get
            {
                return boundObject;
            }
        }

        /// <summary>
        /// Description for EditControl.
        /// </summary>
        public Control EditControl
        {
            get
            {
                return editControl;
            }
            set
            {
                editControl = value;
            }
        }

        /// <summary>
        /// Description for Cancel.
        /// </summary>
        public bool Cancel
        {
            get
            {
                return cancel;
            }
            set
            {
                cancel = value;
            }
        }

        /// <summary>
        /// Creates a new instance of <see
        /// cref="DataGridCellCreatingCustomEditControlEventArgs"/>.
        /// </summary>
        /// <param name="column">Description for param.</param>
        /// <param name="rowIndex">Description for param.</param>
        /// <param name="boundObject">Description for param.</param>
        public DataGridCellCreatingCustomEditControlEventArgs(
            DataGridColumn column, int rowIndex, object boundObject)
        {
            this.column = column;
            this.rowIndex = rowIndex;
            this.boundObject = boundObject;
        }
    }


    /// <summary>
    /// Contains the arguments of the <see cref="T:ControlDataGrid.DataGridGroupTitleNeedText"/> event.
    /// </summary>
    public class DataGridNeedGroupTitleEventArgs : EventArgs
    {
        /// <summary>
        /// Column and Group are readonly fields rather than properties. Text is the only output.
        /// </summary>
        private string text;

        /// <summary>
        /// The column of the cell.
        /// </summary>
        public readonly DataGridColumn Column;

        /// <summary>
        /// The group that needs the label.
        /// </summary>
        public readonly DataGridGroup Group;

        /// <summary>
        /// The text of the group.
        /// </summary>
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        //
        // constructor
        //
        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridNeedGroupTitleEventArgs"/> class.
        /// </summary>
        /// <param name="column">The column whose cell's group need the label.</param>
        /// <param name="group">The group that needs the label.</param>
        public DataGridNeedGroupTitleEventArgs(DataGridColumn column, DataGridGroup group)
        {
            this.Column = column;
            this.Group = group;
            // Starts empty rather than null, so Text is never null unless a handler assigns null.
            this.Text = string.Empty;
        }
    }
}
