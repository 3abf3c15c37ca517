using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.ThemeEditor.UI.Controls.PropertyDataGrid.BehaviorHandlers;
using System.Collections.Generic;
using RenriVel.ThemeEditor.Model;

namespace RenriVel.ThemeEditor.UI.Controls.PropertyDataGrid.BehaviorHandlers
{

    /// <summary>
    /// Define common behavior of datagrid
    /// </summary>
    public class CommonBehaviorHandler : IBehaviorHandler
    {
        #region Methods
        /// <summary>
        /// Define data grid by using this behavior
        /// </summary>
        /// <param name="dataGrid">Data grid</param>
        /// <param name="properties">Properties</param>
        public virtual void DefineDataGrid(ControlDataGrid dataGrid, List<ThemeProperty> properties)
        {
            // Grouping is turned off, so the grid shows one flat list and Tag is not used for
            // grouping.
            dataGrid.UseGroups = false;
        }

        /// <summary>
        /// Filter items
        /// </summary>
        /// <param name="group">Group</param>
        /// <param name="properties">Properties</param>
        /// <returns>Filtered properties</returns>
        public virtual List<ThemeProperty> FilterItems(ColorGroup group, List<ThemeProperty> properties)
        {
            // The same list instance comes back, so changes to it reach the caller's list.
            return properties;
        }
        #endregion

    }
}
