namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Contains the information required to support the OwnerDraw event.
    /// </summary>
    public class DataGridMasterDetailComboOwnerDrawEventArgs : EventArgs
    {
        /// <summary>
        /// Everything is fixed at construction and exposed read-only. Graphics and BackBrush are
        /// held by reference only, and nothing in this class disposes them. Bounds is the cell,
        /// ClientBounds the table's client rectangle, and TextBounds the text area.
        /// </summary>
        private readonly DataGridColumn column;
        private readonly Graphics graphics;

        private readonly Rectangle bounds;
        private readonly Rectangle clientBounds;

        private readonly Rectangle textBounds;

        private readonly object dataObject;

        private readonly Color foreColor;
        private readonly Color backColor;

        private readonly Brush backBrush;

        /// <summary>
        /// RowSelected asks for the selected appearance and CellSelected for the focused one. They
        /// are separate flags, so either, both or neither may be set.
        /// </summary>
        private readonly bool rowSelected;
        private readonly bool cellSelected;

        #region Public Constructor
        public DataGridMasterDetailComboOwnerDrawEventArgs(
            DataGridColumn column,
            Graphics graphics,
            Rectangle bounds,
            Rectangle clientBounds,
            Rectangle textBounds,
            object dataObject,
            Color foreColor,
            Color backColor,
            Brush backBrush,
            bool rowSelected,
            bool cellSelected)
        {
            this.column = column;
            this.graphics = graphics;
            this.bounds = bounds;
            this.clientBounds = clientBounds;
            this.textBounds = textBounds;
            this.dataObject = dataObject;
            this.foreColor = foreColor;
            this.backColor = backColor;
            this.backBrush = backBrush;
            this.rowSelected = rowSelected;
            this.cellSelected = cellSelected;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// The column being drawn.
        /// </summary>
        public DataGridColumn Column
        {
            get { return this.column; }
        }

        /// <summary>
        /// The drawing surface where the item will draw itself.
        /// </summary>
        public Graphics Graphics
        {
            get { return this.graphics; }
        }

        /// <summary>
        /// The bounds the cell in the owner-drawn column.
        /// </summary>
        public Rectangle Bounds
        {
            get { return this.bounds; }
        }

        /// <summary>
        /// The ClientRectangle of the table.
        /// </summary>
        public Rectangle ClientBounds
        {
            get { return this.clientBounds; }
        }

        /// <summary>
        /// The bounds of the text.
        /// </summary>
        public Rectangle TextBounds
        {
            get { return this.textBounds; }
        }

        /// <summary>
        /// The data source.
        /// </summary>
        public object DataObject
        {
            get { return this.dataObject; }
        }

        /// <summary>
        /// Passed in together with BackColor and BackBrush, so a handler can draw with colors that
        /// match the grid.
        /// </summary>
        public Color ForeColor
        {
            get { return this.foreColor; }
        }

        /// <summary>
        /// The backcolor.
        /// </summary>
        public Color BackColor
        {
            get { return this.backColor; }
        }

        /// <summary>
        /// The painting brush.
        /// </summary>
        public Brush BackBrush
        {
            get { return this.backBrush; }
        }

        /// <summary>
        /// Indicates whether the item will have the selected appearance.
        /// </summary>
        public bool RowSelected
        {
            get { return this.rowSelected; }
        }

        /// <summary>
        /// Indicates whether the item will have the focused appearance.
        /// </summary>
        public bool CellSelected
        {
            get { return this.cellSelected; }
        }
        #endregion
    }
}
