using System;
using System.Drawing;
using System.Windows.Forms;


namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// JA: Argumenty události vykreslování řádek<br />
    /// EN: Ownerdraw row event arguments
    /// </summary>
    public class DataGridOwnerDrawRowEventArgs : EventArgs
    {
        /// <summary>
        /// The owner grid is used by DrawBackground and by GetCellText and GetCellImage; all other
        /// members are plain snapshots of the row being drawn.
        /// </summary>
        private ControlDataGrid owner;
        private Graphics graphics;
        private Rectangle bounds;
        private Rectangle clientBounds;
        private int rowIndex;
        private bool isSelected;
        private bool isFocused;
        private bool isOddItem;
        private DataGridColumn pressedColumn;
        private DataGridColumn hoveredColumn;
        private Font font;
        private object boundObject;

        /// <summary>
        /// JA: Vrací graphics pro vykreslování<br />
        /// EN: Returns graphics for drawing
        /// </summary>
        public Graphics Graphics
        {
            get { return graphics; }
        }

        /// <summary>
        /// JA: Vrací hranice celé řádky<br />
        /// EN: Returns the row bounds
        /// </summary>
        public Rectangle Bounds
        {
            get { return bounds; }
        }

        /// <summary>
        /// JA: Vrací klientské hranice řádky (mezi prvním a posledním sloupcem)<br />
        /// EN: Returns the client row bounds (from the first to the last column)
        /// </summary>
        public Rectangle ClientBounds
        {
            get { return clientBounds; }
        }

        /// <summary>
        /// JA: Vrací index bunky<br />
        /// EN: Returns the index of the cell
        /// </summary>
        public int RowIndex
        {
            get { return rowIndex; }
        }

        /// <summary>
        /// JA: Je buňka vybrána?<br />
        /// EN: Is the cell selected?
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
        }

        /// <summary>
        /// JA: Má buňka focus?<br />
        /// EN: Does the cell has focus?
        /// </summary>
        public bool IsFocused
        {
            get { return isFocused; }
        }

        /// <summary>
        /// JA: Je buňka lichá?<br />
        /// EN: Is the cell odd?
        /// </summary>
        public bool IsOddItem
        {
            get { return isOddItem; }
        }

        /// <summary>
        /// JA: Sloupec, který je přitisknutý<br />
        /// EN: Column that is pressed
        /// </summary>
        public DataGridColumn PressedColumn
        {
            get { return pressedColumn; }
        }

        /// <summary>
        /// JA: Sloupec, nad kterým je myš<br />
        /// EN: Column that is hovered
        /// </summary>
        public DataGridColumn HoveredColumn
        {
            get { return hoveredColumn; }
        }

        /// <summary>
        /// JA: Aktuální font<br />
        /// EN: Current font
        /// </summary>
        public Font Font
        {
            get { return font; }
        }

        /// <summary>
        /// JA: Vrací objekt z datasourcu, kterej je vázán na bunku<br />
        /// EN: Returns the object from the datasource bound to the cell
        /// </summary>
        public object BoundObject
        {
            get { return boundObject; }
        }

        /// <summary>
        /// JA: Nakreslí pozadí celé buňky<br />
        /// EN: Draws the background of the cell
        /// </summary>
        public void DrawBackground()
        {
            // This draws with the grid's own background routine, passing the stored focus,
            // selection and odd-row flags, so owner-drawn rows can keep the default look.
            owner.drawBackground(
                Graphics, Bounds,
                IsFocused, IsSelected, IsOddItem,
                RowIndex);
        }

        /// <summary>
        /// JA: Získá text buňky pro zadaný sloupec<br />
        /// EN: Gets cell text for the specified column
        /// </summary>
        /// <param name="col">JA: Sloupec<br />EN: Column</param>
        public string GetCellText(DataGridColumn col)
        {
            // The lookup is by DisplayIndex, not Index, so the column's current position on screen
            // chooses the cell.
            return GetCellText(col.DisplayIndex);
        }

        /// <summary>
        /// JA: Získá text buňky pro zadaný sloupec<br />
        /// EN: Gets cell text for the specified column
        /// </summary>
        /// <param name="col">JA: Index sloupce<br />EN: Column index</param>
        public string GetCellText(int col)
        {
            // The text is produced by the owner from the bound object; the row index is not passed
            // here, unlike GetCellImage.
            return owner.GetCellText(col, boundObject);
        }

        /// <summary>
        /// JA: Získá obrázek buňky pro zadaný sloupec<br />
        /// EN: Gets cell image for the specified column
        /// </summary>
        /// <param name="col">JA: Sloupec<br />EN: Column</param>
        public Bitmap GetCellImage(DataGridColumn col)
        {
            return GetCellImage(col.DisplayIndex);
        }

        /// <summary>
        /// JA: Získá obrázek buňky pro zadaný sloupec<br />
        /// EN: Gets cell image for the specified column
        /// </summary>
        /// <param name="col">JA: Index sloupce<br />EN: Column index</param>
        public Bitmap GetCellImage(int col)
        {
            // Unlike the text lookup, the row index is also passed, so images can depend on the
            // row.
            return owner.GetCellImage(col, boundObject, rowIndex);
        }

        /// <summary>
        /// Whether the row is a sub-items row of an expanded item, and whether it is the expanded
        /// item itself.
        /// </summary>
        public bool IsExpandedSubItem { get; }

        public bool IsSubItemsExpandedItemRow { get; }

        /// <summary>
        /// Creates the arguments with the sub-items state of the row too.
        /// </summary>
        public DataGridOwnerDrawRowEventArgs(
            ControlDataGrid owner, Graphics graphics,
            Rectangle bounds, Rectangle clientBounds, int rowIndex,
            bool isSelected, bool isFocused, Font font, object boundObject,
            bool isOddItem,
            DataGridColumn pressedColumn, DataGridColumn hoveredColumn,
            bool isExpandedSubItem, bool isSubItemsExpandedItemRow)
            : this(owner, graphics, bounds, clientBounds, rowIndex, isSelected, isFocused, font, boundObject, isOddItem, pressedColumn, hoveredColumn)
        {
            IsExpandedSubItem = isExpandedSubItem;
            IsSubItemsExpandedItemRow = isSubItemsExpandedItemRow;
        }

        /// <summary>
        /// JA: Konstruktor ownerdraw argumentů<br />
        /// EN: Ownerdraw row event arguments constructor
        /// </summary>
        /// <param name="owner">JA: Majitel<br />EN: Owner</param>
        /// <param name="graphics">JA: Grafika konzumující<br />EN: Graphics for drawing</param>
        /// <param name="bounds">JA: Hranice celé buňky<br />EN: Row bounds</param>
        /// <param name="clientBounds">JA: Hranice celé buňky mezi prvním a posledním sloupcem<br />EN: Client row bounds</param>
        /// <param name="rowIndex">JA: Index buňky v datasourcu<br />EN: Index of the cell in datasource</param>
        /// <param name="isSelected">JA: Je buňka vybraná<br />EN: Is the cell selected</param>
        /// <param name="isFocused">JA: Má buňka focus<br />EN: Does the cell has focus</param>
        /// <param name="font">JA: Font<br />EN: Font</param>
        /// <param name="boundObject">JA: Objekt datasourcu vázaný na bunku<br />EN: Datasource object bound to the cell</param>
        /// <param name="isOddItem">JA: Je buňka lichá<br />EN: Is the cell odd</param>
        /// <param name="pressedColumn">JA: Sloupec, který je přitisknutý<br />EN: Column that is pressed</param>
        /// <param name="hoveredColumn">JA: Sloupec, nad kterým je myš<br />EN: Column that is hovered</param>
        public DataGridOwnerDrawRowEventArgs(
            ControlDataGrid owner, Graphics graphics,
            Rectangle bounds, Rectangle clientBounds, int rowIndex,
            bool isSelected, bool isFocused, Font font, object boundObject,
            bool isOddItem,
            DataGridColumn pressedColumn, DataGridColumn hoveredColumn)
        {
            this.owner = owner;
            this.graphics = graphics;
            this.bounds = bounds;
            this.clientBounds = clientBounds;
            this.isFocused = isFocused;
            this.isSelected = isSelected;
            this.rowIndex = rowIndex;
            this.boundObject = boundObject;
            this.font = font;
            this.isOddItem = isOddItem;
            this.pressedColumn= pressedColumn;
            this.hoveredColumn = hoveredColumn;
        }
    }
}
