/*
 * Chooses how a theme property is broken down for editing, based only on its declared type. Plain
 * value types get no mapping, toolstrip colour sets get a ToolStripMapping, and the listed
 * colour-group types get a ComposedMapping; null means no mapping applies.
 */
using System.Reflection;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip.Colors;
using RenriVel.Common.UI.Themes;
using RenriVel.Common.UI.Themes.DataGridColors;
using RenriVel.Common.UI.Themes.TreeViewColors;
using RenriVel.Common.UI.Themes.ItemCardsColors;
using RenriVel.Common.UI.Themes.ContextMenuStripColors;
using System.Linq;
using RenriVel.Common.UI.Themes.CalendarColors;

namespace RenriVel.ThemeEditor.Model.Mapping
{
    public static class TypeMappingFactory
    {
        /// <summary>
        /// Matched by exact type equality, so a subclass or nullable form such as int? is not found
        /// here. These are checked first and return null before any interface test runs.
        /// </summary>
        internal static Type[] simpleTypes = 
        {
                typeof (int),
                typeof (Color),
                typeof (bool),
                typeof (RoundedCorners)
        };

        public static IMapping GetMapping(PropertyInfo property)
        {

            if(simpleTypes.Contains(property.PropertyType))
            {
                return null;
            }
            else if (typeof(IToolStripColors).IsAssignableFrom(property.PropertyType))
            {
                return new ToolStripMapping();
            }
            else if (typeof(IButtonBaseColors).IsAssignableFrom(property.PropertyType)
                || typeof(IDataGridColors).IsAssignableFrom(property.PropertyType)
                || typeof(IDataGridHeaderColors).IsAssignableFrom(property.PropertyType)
                || typeof(ITreeViewColors).IsAssignableFrom(property.PropertyType)
                || typeof(IItemCardsColors).IsAssignableFrom(property.PropertyType)
                || typeof(MenuColors).IsAssignableFrom(property.PropertyType)
                || typeof(ICalendarColors).IsAssignableFrom(property.PropertyType)
                )
            {
                return new ComposedMapping();
            }

            // Any other type, such as string or an enum, falls through to null.
            return null;
        }
    }
}
