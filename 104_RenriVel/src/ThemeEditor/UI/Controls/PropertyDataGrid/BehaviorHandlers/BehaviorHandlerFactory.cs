/*
 * Chooses which behavior handler the property grid uses for a color group. The group's FullPath is
 * checked against fixed group types in order, and the first match wins. If none matches, the
 * properties are grouped by the object that owns them. One button-color or data-grid-color owner,
 * or two data-grid body or header owners, pick a matching handler; anything else gets the common
 * handler.
 */
using System.Collections.Generic;
using System.Linq;
using RenriVel.Common.UI.Controls.ControlToolStrip.Colors;
using RenriVel.Common.UI.Themes.DataGridColors;
using RenriVel.ThemeEditor.Model;

namespace RenriVel.ThemeEditor.UI.Controls.PropertyDataGrid.BehaviorHandlers
{
    public static class BehaviorHandlerFactory
    {
        /// <summary>
        /// Builds a new handler on every call. The properties list is read only when no path check
        /// matches, so it must be non-null from then on.
        /// </summary>
        public static IBehaviorHandler GetBehaviorHandler(ColorGroup group, List<ThemeProperty> properties)
        {
            if (group.FullPath == ColorGroupType.FormsGeneral)
            {
                return new GeneralFormBehaviorHandler();
            }

            if (group.FullPath == ColorGroupType.ElementaryTextbox)
            {
                return new TextBoxBehaviorHandler();
            }

            // The calendar view and the sidebar calendar share one handler.
            if (group.FullPath == ColorGroupType.SpecialCalendarCalendar ||
                group.FullPath == ColorGroupType.SpecialSidebarCalendar)
            {
                return new CalendarBehaviorHandler();
            }

            if (group.FullPath == ColorGroupType.SpecialMessages)
            {
                return new MessageBehaviorHandler();
            }

            if (group.FullPath == ColorGroupType.FormsMailContextualReplies)
            {
                return new ContextualRepliesBehaviorHandler();
            }

            if (group.FullPath == ColorGroupType.AccountWizardCards ||
                group.FullPath == ColorGroupType.SpecialAttachmentCards ||
                group.FullPath == ColorGroupType.SpecialCards ||
                group.FullPath == ColorGroupType.SpecialContactsBusinessCards)
            {
                return new CardsBehaviorHandler();
            }

            if (group.FullPath == ColorGroupType.ElementaryTreeview || group.FullPath == ColorGroupType.FormsMainTreeview)
            {
                return new TreeViewBehaviorHandler();
            }

            if (group.FullPath == ColorGroupType.SpecialSidebarDatagrid)
            {
                return new DataGridBehaviorHandler();
            }

            if (group.FullPath == ColorGroupType.ElementaryRadiobutton)
            {
                return new RadioButtonBehaviorHandler();
            }

            if (group.FullPath == ColorGroupType.ElementaryCheckbox)
            {
                return new CheckBoxBehaviorHandler();
            }

            // The toggle group reuses the checkbox handler.
            if (group.FullPath == ColorGroupType.ElementaryToggle)
            {
                return new CheckBoxBehaviorHandler();
            }

            // GroupBy is lazy, so each Count, First and Last below enumerates the properties
            // again. Groups come in the order their ParentObject first appears. An empty list
            // gives zero groups and falls through to the common handler.
            var groups = properties.GroupBy(p => p.ParentObject);
            if (groups.Count() == 1)
            {
                var key = groups.First().Key;
                // Handle the case where we only have 1 group
                if (key is IButtonColors)
                {
                    return new ButtonBehaviorHandler();
                }

                if (key is IDataGridColors)
                {
                    return new DataGridBehaviorHandler();
                }
            }
            else if (groups.Count() == 2)
            {
                var key1 = groups.First().Key;
                var key2 = groups.Last().Key;

                // This matches a data grid's body colors plus its header colors, in either order.
                if ((key1 is IDataGridColors || key1 is IDataGridHeaderColors) &&
                    (key2 is IDataGridColors || key2 is IDataGridHeaderColors))
                {
                    return new DataGridBehaviorHandler();
                }
            }

            // This is also the result for three or more owning objects.
            return new CommonBehaviorHandler();
        }
    }
}
