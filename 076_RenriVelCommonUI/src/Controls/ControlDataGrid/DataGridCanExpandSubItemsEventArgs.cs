namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// Asks the handler whether a row's bound object may be expanded. CanExpand starts as false, so
    /// rows do not expand unless a handler allows it.
    /// </summary>
    public class DataGridCanExpandSubItemsEventArgs
    {
        /// <summary>
        /// Creates instance of model
        /// </summary>
        /// <param name="boundObject"></param>
        public DataGridCanExpandSubItemsEventArgs(object boundObject)
        {
            // Only stored here, null included.
            BoundObject = boundObject;
        }

        /// <summary>
        /// Gets bound object for column
        /// 
        /// (RowModel is also a view)
        /// </summary>
        public object BoundObject { 
            get; private set; 
        }

        /// <summary>
        /// Sets / Gets whether item can be expanded
        /// </summary>
        public bool CanExpand { get; set; }
    }
}
