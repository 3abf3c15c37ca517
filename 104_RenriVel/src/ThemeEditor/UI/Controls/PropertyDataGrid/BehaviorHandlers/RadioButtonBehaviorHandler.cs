using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.ThemeEditor.UI.Controls.PropertyDataGrid.BehaviorHandlers;
using System.Collections.Generic;
using RenriVel.ThemeEditor.Model;

namespace RenriVel.ThemeEditor.UI.Controls.PropertyDataGrid.BehaviorHandlers
{
    /// <summary>
    /// Handles behavior of radio button editor
    /// </summary>
    public class RadioButtonBehaviorHandler : CommonBehaviorHandler
    {
        #region Methods

        /// <summary>
        /// Automatically groups the properties by their names
        /// </summary>
        /// <param name="dataGrid">Data grid</param>
        /// <param name="properties">Properties</param>
        public override void DefineDataGrid(ControlDataGrid dataGrid, List<ThemeProperty> properties)
        {
            dataGrid.UseGroups = true;
            dataGrid.SortGroups = false;
            // As with checkboxes, Tag must already hold the group name, and groups keep their
            // order of appearance.
            dataGrid.SetGroupBinding((ThemeProperty property) => property.Tag);
        }
        #endregion

    }
}
