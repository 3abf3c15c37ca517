/*
 * Splits a form's theme properties into two grid groups: names containing "Active" go to Active
 * and all others go to General. The grid then groups rows by that tag without sorting the groups.
 */
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.ThemeEditor.Model;
using RenriVel.ThemeEditor.Resources;
using System;
using System.Collections.Generic;

namespace RenriVel.ThemeEditor.UI.Controls.PropertyDataGrid.BehaviorHandlers
{
    public class GeneralFormBehaviorHandler : CommonBehaviorHandler
    {
        public override void DefineDataGrid(ControlDataGrid dataGrid, List<ThemeProperty> properties)
        {
            foreach (ThemeProperty property in properties)
            {
                // Contains is case-sensitive, so a name with "active" in lower case ends up in
                // General.
                if (property.Name.Contains("Active"))
                {
                    property.Tag = DataGroups.Active;
                }
                else
                {
                    property.Tag = DataGroups.General;
                }
            }

            dataGrid.UseGroups = true;
            dataGrid.SortGroups = false;
            dataGrid.SetGroupBinding((ThemeProperty property) =>
            {
                return property.Tag;
            });
        }
    }
}
