/*
 * Adjusts the property grid for data grid colour groups. For one group, it hides the two add-item
 * line properties before they are shown. It then tags each property as Header, Groups or General
 * and makes the grid group rows by that tag.
 */
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Themes.DataGridColors;
using RenriVel.ThemeEditor.Model;
using RenriVel.ThemeEditor.Resources;
using System.Linq;
using System.Collections.Generic;
using System;

namespace RenriVel.ThemeEditor.UI.Controls.PropertyDataGrid.BehaviorHandlers
{
    public class DataGridBehaviorHandler : CommonBehaviorHandler
    {
        public override List<ThemeProperty> FilterItems(ColorGroup group, List<ThemeProperty> properties)
        {
            // The path must match exactly. Any other group falls through to the base filter
            // unchanged.
            if (group.FullPath == ColorGroupType.ElementaryDatagrid)
            {
                return properties.Where(p =>
                {
                    // Names are compared exactly and case-sensitively. The result is a new list,
                    // and the input list is left as it was.
                    return p.Name != "AddItemLineColor" && p.Name != "AddItemLineForeColor";
                }).ToList();
            }
            return base.FilterItems(group, properties);
        }

        public override void DefineDataGrid(ControlDataGrid dataGrid, List<ThemeProperty> properties)
        {
            foreach (ThemeProperty property in properties)
            {
                // The parent type is tested first, so a header property whose name contains
                // "Groups" still lands in Header.
                if (property.ParentObject is IDataGridHeaderColors)
                {
                    property.Tag = DataGroups.Header;
                }
                else if (property.Name.Contains("Groups"))
                {
                    property.Tag = DataGroups.Groups;
                }
                else
                {
                    property.Tag = DataGroups.General;
                }
            }

            dataGrid.UseGroups = true;
            dataGrid.SortGroups = false;
            // Grouping reads the Tag values set in the loop above.
            dataGrid.SetGroupBinding((ThemeProperty property) =>
            {
                return property.Tag;
            });
        }
    }
}
