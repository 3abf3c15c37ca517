/*
 * Sorts calendar theme properties into named groups worked out from their names, and hides some of
 * those groups for the sidebar calendar. DefineDataGrid writes each property's group label into
 * its Tag and has the grid group by that Tag, with group sorting on. FilterItems works the label
 * out again from the name instead of reading Tag, so filtering does not depend on DefineDataGrid
 * having run. GetGroupByPropertyName supplies the labels for both.
 */
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.ThemeEditor.UI.Controls.PropertyDataGrid.BehaviorHandlers;
using System.Collections.Generic;
using System.Linq;
using RenriVel.ThemeEditor.Model;
using RenriVel.ThemeEditor.Resources;

namespace RenriVel.ThemeEditor.UI.Controls.PropertyDataGrid.BehaviorHandlers
{

    /// <summary>
    /// Handles behavior of calendar editor
    /// </summary>
    public class CalendarBehaviorHandler : IBehaviorHandler
    {
        #region Methods

        /// <summary>
        /// Automatically groups the properties by their names
        /// </summary>
        /// <param name="dataGrid">Data grid</param>
        /// <param name="properties">Properties</param>
        public void DefineDataGrid(ControlDataGrid dataGrid, List<ThemeProperty> properties)
        {
            // Overwrites any Tag already set on each property.
            foreach (var prop in properties)
            {
                prop.Tag = GetGroupByPropertyName(prop.Name);
            }

            dataGrid.UseGroups = true;
            // Unlike the button and checkbox handlers, this handler turns group sorting on.
            dataGrid.SortGroups = true;

            dataGrid.SetGroupBinding((ThemeProperty property) => property.Tag);
        }

        /// <summary>
        /// Filter property groups by property
        /// </summary>
        /// <param name="group">Group</param>
        /// <param name="properties">Properties</param>
        /// <returns>Filtered properties</returns>
        public List<ThemeProperty> FilterItems(ColorGroup group, List<ThemeProperty> properties)
        {
            // Only the sidebar calendar is narrowed; for every other group the same list instance
            // is returned unchanged.
            if (group.FullPath == ColorGroupType.SpecialSidebarCalendar)
            {
                // Drops every name containing "Header" whatever its group, so
                // "TodayHeaderFontColor" is removed even though it maps to WeekView. All MonthView
                // and Navigation members are dropped too, while General and the rest of WeekView
                // remain.
                return properties.Where(
                    (p) => (
                    !p.Name.Contains("Header")
                    && GetGroupByPropertyName(p.Name) != DataGroups.MonthView
                    && GetGroupByPropertyName(p.Name) != DataGroups.Navigation
                    )).ToList();
            }

            return properties;
        }

        /// <summary>
        /// Gets the group by property name
        /// </summary>
        /// <param name="property">Property</param>
        /// <returns>Translated group</returns>
        public static string GetGroupByPropertyName(string property)
        {
            // The checks run in order and the first match wins, so a name containing both "Month"
            // and "Hours" lands in MonthView. Contains is ordinal and case-sensitive, so "month"
            // does not match.
            if (property.Contains("Month")
                || property == "MoreEventsLinkColor")
            {
                return DataGroups.MonthView;
            }
            else if (
                property.Contains("Hours")
                || property == "AllDayBackground"
                || property == "AllDayFontColor"
                || property == "CurrentTimeLine"
                || property == "SubheaderBackground"
                || property == "TodayHeaderBackgroundEnd"
                || property == "TodayHeaderBackgroundStart"
                || property == "TodayHeaderFontColor"
                )
            {
                return DataGroups.WeekView;
            }
            else if (
                property == "MainNavigationBackground"
                || property == "MainNavigationForeground"
                || property == "TodayLinkColor"
                )
            {
                return DataGroups.Navigation;
            }

            // Any name that matches none of the rules above falls into General.
            return DataGroups.General;

        }
        #endregion
    }
}
