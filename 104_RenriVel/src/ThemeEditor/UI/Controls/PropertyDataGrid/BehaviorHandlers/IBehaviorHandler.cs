/*
 * Sets up a property data grid for a list of theme properties, and filters a property list by
 * color group, returning a list.
 */
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.ThemeEditor.Model;
using System.Collections.Generic;

namespace RenriVel.ThemeEditor.UI.Controls.PropertyDataGrid.BehaviorHandlers
{
    public interface IBehaviorHandler
    {
        void DefineDataGrid(ControlDataGrid dataGrid, List<ThemeProperty> properties);
        List<ThemeProperty> FilterItems(ColorGroup group, List<ThemeProperty> properties);
    }
}
