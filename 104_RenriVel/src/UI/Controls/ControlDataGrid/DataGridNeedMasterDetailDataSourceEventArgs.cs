/*
 * Event arguments for a master-detail drop-down that needs a data source. A handler gets the
 * column and the nested grid, both read-only, and can write back only CancelDropDown.
 */
using System;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    public class DataGridNeedMasterDetailDataSourceEventArgs : EventArgs
    {
        private DataGridColumn column;
        public DataGridColumn Column { get { return column; } }

        private ControlDataGrid masterDetailDataGrid;
        public ControlDataGrid MasterDetailDataGrid { get { return masterDetailDataGrid; } }

        /// <summary>
        /// Starts false and stays so unless a handler sets it.
        /// </summary>
        private bool cancelDropDown;
        public bool CancelDropDown { get { return cancelDropDown; } set { cancelDropDown = value; } }

        public DataGridNeedMasterDetailDataSourceEventArgs(DataGridColumn column, ControlDataGrid masterDetailDataGrid)
        {
            this.column = column;
            this.masterDetailDataGrid = masterDetailDataGrid;
        }
    }
}
