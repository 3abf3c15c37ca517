using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.ThemeEditor.Model;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.ThemeEditor.UI.Controls.PropertyDataGrid.BehaviorHandlers
{

    /// <summary>
    /// Handles behavior of cards editor
    /// </summary>
    public class CardsBehaviorHandler : CommonBehaviorHandler
    {
        #region Methods
        /// <summary>
        /// Filters the items by group type
        /// </summary>
        /// <param name="group">Group</param>
        /// <param name="properties">Properties</param>
        /// <returns>Properties</returns>
        public override List<ThemeProperty> FilterItems(ColorGroup group, List<ThemeProperty> properties)
        {
            //the horizontal line is not used for account wizard cards
            if (group.FullPath == ColorGroupType.AccountWizardCards)
            {
                // Account wizard cards hide only the horizontal line; every other group keeps all
                // its properties.
                return properties.Where(
                    (p) => (p.Name != "CardsHorizontalLine")).ToList();
            }

            return base.FilterItems(group, properties);
        }
        #endregion
    }
}
