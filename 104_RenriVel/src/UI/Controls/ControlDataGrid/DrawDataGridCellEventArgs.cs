using System;
using System.Drawing;


namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// JA: Argumenty události vykreslování buňky<br />
    /// EN: Cell ownerdraw event arguments
    /// </summary>
    public class DrawDataGridCellEventArgs : EventArgs
    {
        private Rectangle bounds;
        private Rectangle clientBounds;
        /// <summary>
        /// Handled starts as false. A handler sets it to signal that it drew the cell itself.
        /// </summary>
        private bool handled;
        private DataGridColumn column;
        private Graphics graphics;
        private int rowIndex;
        private bool isSelected;
        private bool isFocused;
        private bool isPressed;
        private bool isHovered;
        private object boundObject;
        /// <summary>
        /// The brush is handed over by reference; these arguments never dispose it.
        /// </summary>
        private Brush backBrush;
        private Color textColor;
        private Font font;

        /// <summary>
        /// JA: Vrací hranice buňky<br />
        /// EN: Returns the bounds of the cell
        /// </summary>
        public Rectangle Bounds
        {
            get { return bounds; }
        }

        /// <summary>
        /// JA: Vrací klientské hranice<br />
        /// EN: Returns the client bounds
        /// </summary>
        public Rectangle ClientBounds
        {
            get { return clientBounds; }
        }

        /// <summary>
        /// JA: Vrací příznak, zda byla ownerdraw akce obsloužena<br />
        /// EN: Returns information whether the ownerdraw operation has been handled
        /// </summary>
        public bool Handled
        {
            get { return handled; }
            set { handled = value; }
        }

        /// <summary>
        /// JA: Vrací sloupec<br />
        /// EN: Returns the column
        /// </summary>
        public DataGridColumn Column
        {
            get { return column; }
        }

        /// <summary>
        /// JA: Vrací grafiku k vykreslení<br />
        /// EN: Returns graphics for drawing
        /// </summary>
        public Graphics Graphics
        {
            get { return graphics; }
        }

        /// <summary>
        /// JA: Vrací index řádky v datasourcu<br />
        /// EN: Returns the index of the row in the datasource
        /// </summary>
        public int RowIndex
        {
            get { return rowIndex; }
        }

        /// <summary>
        /// JA: Je řádka vybraná?<br />
        /// EN: Is the row selected?
        /// </summary>
        public bool IsSelected
        {
            // Unlike the constructor-only values, these four state flags have public setters, so a
            // handler can change them.
            get { return isSelected; }
            set
            {
                isSelected = value;
            }
        }

        /// <summary>
        /// JA: Má řádka klávesový focus?<br />
        /// EN: Does the row have keyboard focus?
        /// </summary>
        public bool IsFocused
        {
            get { return isFocused; }
            set
            {
                isFocused = value;
            }
        }

        /// <summary>
        /// JA: Je buňka zmáčknutá?<br />
        /// EN: Is the cell currently pressed?
        /// </summary>
        public bool IsPressed
        {
            get { return isPressed; }
            set
            {
                isPressed = value;
            }
        }

        /// <summary>
        /// JA: Je myš nad buňkou?<br />
        /// EN: Is the mouse over the cell?
        /// </summary>
        public bool IsHovered
        {
            get { return isHovered; }
            set
            {
                isHovered = value;
            }
        }

        /// <summary>
        /// JA: Objekt na datasourcu, na který je buňka vázaná<br />
        /// EN: Datasource object bound to the cell
        /// </summary>
        public object BoundObject
        {
            get { return boundObject; }
        }

        /// <summary>
        /// JA: Vrací štětec pozadí buňky<br />
        /// EN: Returns the back brush of the cell
        /// </summary>
        public Brush BackBrush
        {
            get { return backBrush; }
        }

        /// <summary>
        /// JA: Vrací barvu textu<br />
        /// EN: Returns the text color
        /// </summary>
        public Color TextColor
        {
            get { return textColor; }
        }

        /// <summary>
        /// JA: Vrací font<br />
        /// EN: Returns the font
        /// </summary>
        public Font Font
        {
            get { return font; }
        }

        /// <summary>
        /// JA: Zkontruuje argumenty události<br />
        /// EN: Constructs the ownerdraw event arguments
        /// </summary>
        /// <param name="graphics">JA: Grafika konzumující<br />EN: Graphics for drawing</param>
        /// <param name="column">JA: Sloupec<br />EN: Column</param>
        /// <param name="boundObject">JA: Datasource objekt<br />EN: Datasource object</param>
        /// <param name="bounds">JA: Hranice<br />EN: Bounds</param>
        /// <param name="clientBounds">JA: Klientské hranice<br />EN: Client bounds</param>
        /// <param name="rowIndex">JA: Index řádku<br />EN: Row index</param>
        /// <param name="isSelected">JA: Je řádka vybrána<br />EN: Is the row selected</param>
        /// <param name="isFocused">JA: Má řádka focus<br />EN: Does the row have focus</param>
        /// <param name="backBrush">JA: Štětec pozadí<br />EN: Back brush</param>
        /// <param name="textColor">JA: Barva textu<br />EN: Text color</param>
        /// <param name="font">JA: Font<br />EN: Font</param>
        /// <param name="isPressed">JA: Je zmáčknutá?<br />EN: Is it pressed?</param>
        /// <param name="isHovered">JA: Je myš nad řádkou?<br />EN: Is the mouse over the row?</param>
        /// <summary>
        /// Bounds of the whole row of the cell.
        /// </summary>
        public Rectangle RowBounds { get; }

        /// <summary>
        /// Words to highlight in the cell's text, and the colour to highlight them with.
        /// </summary>
        public System.Collections.Generic.IEnumerable<string> HighlightWords { get; }

        public Color HighlightColor { get; }

        /// <summary>
        /// Creates the arguments with the row bounds and the words to highlight too.
        /// </summary>
        public DrawDataGridCellEventArgs(Graphics graphics, DataGridColumn column, object boundObject, Rectangle bounds, Rectangle rowBounds, Rectangle clientBounds, int rowIndex, bool isSelected, bool isFocused, bool isPressed, bool isHovered, Brush backBrush, Color textColor, Font font, System.Collections.Generic.IEnumerable<string> highlightWords, Color highlightColor)
            : this(graphics, column, boundObject, bounds, clientBounds, rowIndex, isSelected, isFocused, isPressed, isHovered, backBrush, textColor, font)
        {
            RowBounds = rowBounds;
            HighlightWords = highlightWords;
            HighlightColor = highlightColor;
        }

        public DrawDataGridCellEventArgs(Graphics graphics, DataGridColumn column, object boundObject, Rectangle bounds, Rectangle clientBounds, int rowIndex, bool isSelected, bool isFocused, bool isPressed, bool isHovered, Brush backBrush, Color textColor, Font font)
        {
            this.graphics = graphics;
            this.bounds = bounds;
            this.clientBounds = clientBounds;
            this.column = column;
            this.boundObject = boundObject;
            this.rowIndex = rowIndex;
            this.isSelected = isSelected;
            this.isFocused = isFocused;
            this.backBrush = backBrush;
            this.textColor = textColor;
            this.font = font;
            this.isPressed = isPressed;
            this.isHovered = isHovered;
            handled = false;
        }
    }
}
