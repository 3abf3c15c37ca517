using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.ThemeEditor.Model;
using RenriVel.ThemeEditor.Resources;
using RenriVel.ThemeEditor.UI.Controls.PropertyDataGrid.BehaviorHandlers;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.ThemeEditor.UI.Controls.PropertyDataGrid.BehaviorHandlers
{

    /// <summary>
    /// Handles behavior of button editor
    /// </summary>
    public class ButtonBehaviorHandler : CommonBehaviorHandler
    {
        #region Methods

        /// <summary>
        /// Automatically groups the properties by their names
        /// </summary>
        /// <param name="dataGrid">Data grid</param>
        /// <param name="properties">Properties</param>
        public override void DefineDataGrid(ControlDataGrid dataGrid, List<ThemeProperty> properties)
        {
            // Each property's Tag is overwritten with its group name, so any earlier Tag value is
            // lost and the grid groups by this name.
            foreach (var prop in properties)
            {
                prop.Tag = GetGroupByPropertyName(prop.Name);
            }

            dataGrid.UseGroups = true;
            // Groups stay in the order they are first met rather than being sorted by name.
            dataGrid.SortGroups = false;

            dataGrid.SetGroupBinding((ThemeProperty property) => property.Tag);
        }

        /// <summary>
        /// Filters the items by group type
        /// </summary>
        /// <param name="group">Group</param>
        /// <param name="properties">Properties</param>
        /// <returns>Properties</returns>
        public override List<ThemeProperty> FilterItems(ColorGroup group, List<ThemeProperty> properties)
        {
            //for menu button the pressed group and image inversion are not needed
            if (group.FullPath == ColorGroupType.FormsMenuButton)
            {
                // Menu buttons get a new filtered list; the two image inversion flags and every
                // property the name rules place in Pressed are dropped.
                return properties.Where(
                    (p) => (
                    p.Name != "ButtonInvertDropDownArrow"
                    && p.Name != "ButtonInvertImage"
                    && GetGroupByPropertyName(p.Name) != DataGroups.Pressed))
                    .ToList();
            }

            return base.FilterItems(group, properties);
        }

        /// <summary>
        /// Gets the group by property name
        /// </summary>
        /// <param name="property">Property</param>
        /// <returns>Translated group</returns>
        public static string GetGroupByPropertyName(string property)
        {
            // Checks run in order and the first match wins, so "HoverPressed" falls in Hovered and
            // "PressChecked" in Pressed. The test is case-sensitive and a null name throws.
            if (property.Contains("Hover"))
            {
                return DataGroups.Hovered;
            }
            else if (property.Contains("Press"))
            {
                return DataGroups.Pressed;
            }
            else if (property.Contains("Check"))
            {
                return DataGroups.Checked;
            }
            else if (property.Contains("Disable"))
            {
                return DataGroups.Disabled;
            }
            // Any name matching none of the fragments lands in Normal.
            return DataGroups.Normal;

        }
        #endregion
    }
}
