/*
 * Hides the Background property from the main tree view colour group and leaves every other group
 * to the base filter.
 */
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Themes.DataGridColors;
using RenriVel.ThemeEditor.Model;
using RenriVel.ThemeEditor.Resources;
using System.Linq;
using System.Collections.Generic;

namespace RenriVel.ThemeEditor.UI.Controls.PropertyDataGrid.BehaviorHandlers
{
    public class TreeViewBehaviorHandler : CommonBehaviorHandler
    {
        public override List<ThemeProperty> FilterItems(ColorGroup group, List<ThemeProperty> properties)
        {
            if (group.FullPath == ColorGroupType.FormsMainTreeview)
            {
                return properties.Where(p =>
                {
                    // The match is exact and case-sensitive. The result is a new list, and the
                    // input list is left as it was.
                    return p.Name != "Background";
                }).ToList();
            }
            return base.FilterItems(group, properties);
        }
    }
}
