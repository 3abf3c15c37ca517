using System;
using System.Windows.Forms;


namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// JA: Argumenty události kliknutí na hlavičku sloupce<br />
    /// EN: Column header clicked event arguments
    /// </summary>
    public class DataGridColumnHeaderClickedEventArgs : EventArgs
    {
        /// <summary>
        /// Column and MouseButtons are fixed at construction, and handlers can only read them.
        /// </summary>
        private DataGridColumn column;
        private MouseButtons mouseButtons;

        /// <summary>
        /// JA: Vrací sloupec, jehož hlavička byla kliknuta<br />
        /// EN: Returns the column, whose header was clicked
        /// </summary>
        public DataGridColumn Column
        {
            get { return column; }
        }

        /// <summary>
        /// JA: Vrací akci, která navodila kliknutí<br />
        /// EN: Returns the action, that initiated the click
        /// </summary>
        public MouseButtons MouseButtons
        {
            get { return mouseButtons; }
        }

        /// <summary>
        /// JA: Konstruktor<br />
        /// EN: Constructor
        /// </summary>
        /// <param name="column">JA: Hlavička sloupce<br />EN: Column header</param>
        /// <param name="buttons">JA: Tlačítko myši<br />EN: Mouse button</param>
        public DataGridColumnHeaderClickedEventArgs(DataGridColumn column, MouseButtons buttons)
        {
            this.column = column;
            this.mouseButtons = buttons;
        }

    }
}
