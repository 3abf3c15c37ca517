using System;
using System.Drawing;
using System.Windows.Forms;


namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// JA: Argumenty události ownerdraw hlavičky sloupce<br />
    /// EN: Column header ownerdraw event arguments
    /// </summary>
    public class DrawDataGridColumnHeaderEventArgs : EventArgs
    {
        private Rectangle bounds;
        private Rectangle clientBounds;
        /// <summary>
        /// Handled starts as false in the constructor. A handler sets it to signal that it drew the
        /// header itself.
        /// </summary>
        private bool handled;
        private DataGridColumn column;
        private Graphics graphics;
        private ControlDataGrid owner;

        /// <summary>
        /// JA: Vrací hranice celé hlavičky sloupce<br />
        /// EN: Returns the bounds of the column header
        /// </summary>
        public Rectangle Bounds
        {
            get { return bounds; }
        }

        /// <summary>
        /// JA: Vrací klientské hranice hlavičky sloupce (mazi šipkou a tlačítkem)<br />
        /// EN: Returns the client bounds of the column header (between sorting arrow and resizing handle)
        /// </summary>
        public Rectangle ClientBounds
        {
            get { return clientBounds; }
        }

        /// <summary>
        /// JA: Vrací příznak, zda byla událost obsloužena<br />
        /// EN: Returns informatio whether the event has been handled
        /// </summary>
        public bool Handled
        {
            get { return handled; }
            set { handled = value; }
        }

        /// <summary>
        /// JA: Vrací vykreslovanou hlavičku<br />
        /// EN: Returns the column header being drawn
        /// </summary>
        public DataGridColumn Column
        {
            get { return column; }
        }

        /// <summary>
        /// JA: Vrací grafický kontext<br />
        /// EN: Returns graphics for drawing
        /// </summary>
        public Graphics Graphics
        {
            get { return graphics; }
        }

        /// <summary>
        /// JA: Konstruktor<br />
        /// EN: Constructor
        /// </summary>
        /// <param name="owner">JA: Majitel<br />EN: Owner</param>
        /// <param name="graphics">JA: Grafické pěro konzumující<br />EN: Graphics for drawing</param>
        /// <param name="column">JA: Hlavička sloupce<br />EN: Column header</param>
        /// <param name="bounds">JA: Hranice<br />EN: Bounds</param>
        /// <param name="clientBounds">JA: Klientské hranice<br />EN: Client bounds</param>
        public DrawDataGridColumnHeaderEventArgs(ControlDataGrid owner, Graphics graphics,
            DataGridColumn column, Rectangle bounds, Rectangle clientBounds)
        {
            this.owner = owner;
            this.graphics = graphics;
            this.bounds = bounds;
            this.clientBounds = clientBounds;
            this.column = column;
            handled = false;
        }

        /// <summary>
        /// JA: Nakreslí pozadí hlavičky sloupce, včetně trojúhelníčka zatřídění<br />
        /// EN: Draws the background of column header including sorting triangle
        /// </summary>
        public void DrawBackground()
        {
            // With no owner, the three draw helpers silently do nothing.
            if (owner != null)
            {
                // The two flags choose background and text. Here background only: sort triangle
                // but no caption.
                owner.drawDefaultColumnHeader(this, true, false);
            }
        }

        /// <summary>
        /// JA: Nakreslí popisek hlavičky sloupce<br />
        /// EN: Draws the text of column header
        /// </summary>
        public void DrawForeground()
        {
            if (owner != null)
            {
                // Text only; the background is not painted.
                owner.drawDefaultColumnHeader(this, false, true);
            }
        }

        /// <summary>
        /// JA: Nakreslí defaultním způsobem<br />
        /// EN: Draws as by default
        /// </summary>
        public void DrawDefault()
        {
            if (owner != null)
            {
                owner.drawDefaultColumnHeader(this, true, true);
            }
        }
    }
}
