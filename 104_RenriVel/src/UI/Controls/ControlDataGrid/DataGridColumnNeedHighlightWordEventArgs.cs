using System;
using System.Collections.Generic;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// Asks which words to highlight in a column's cells, e.g. the terms of the current search.
    /// </summary>
    public class DataGridColumnNeedHighlightWordEventArgs : EventArgs
    {
        public DataGridColumnNeedHighlightWordEventArgs(DataGridColumn column, object boundObject)
        {
            Column = column;
            BoundObject = boundObject;
        }

        public DataGridColumn Column { get; }

        public object BoundObject { get; }

        public IEnumerable<string> HighlightWords { get; set; }
    }
}
