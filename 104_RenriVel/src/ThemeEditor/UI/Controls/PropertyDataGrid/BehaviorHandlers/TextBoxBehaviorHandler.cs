/*
 * Tags text box theme properties whose names contain "Contact" as Contact and the rest as General.
 * The grid then groups rows by that tag, with group sorting turned off.
 */
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.ThemeEditor.Model;
using RenriVel.ThemeEditor.Resources;
using System;
using System.Collections.Generic;

namespace RenriVel.ThemeEditor.UI.Controls.PropertyDataGrid.BehaviorHandlers
{
    public class TextBoxBehaviorHandler : CommonBehaviorHandler
    {
        public override void DefineDataGrid(ControlDataGrid dataGrid, List<ThemeProperty> properties)
        {
            foreach (ThemeProperty property in properties)
            {
                // Each property's Tag is overwritten here, whatever value it held before.
                if (property.Name.Contains("Contact"))
                {
                    property.Tag = DataGroups.Contact;
                }
                else
                {
                    property.Tag = DataGroups.General;
                }
            }

            dataGrid.UseGroups = true;
            dataGrid.SortGroups = false;
            // Grouping uses the Tag values set in the loop above.
            dataGrid.SetGroupBinding((ThemeProperty property) =>
            {
                return property.Tag;
            });
        }
    }
}
