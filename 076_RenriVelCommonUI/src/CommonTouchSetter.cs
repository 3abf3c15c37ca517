/*
 * Applies touch-mode sizing to tree views and data grids by scaling their designer defaults
 * through DisplaySettingsManager. The defaults are read once, by reflection, from each property's
 * DefaultValueAttribute and kept in static fields. Every later call therefore scales from the same
 * unscaled base, not from a control's current and possibly already scaled value.
 * DisplaySettingsManager must be initialized before any call, because its Instance does the
 * scaling.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlTreeView;

namespace RenriVel.Common.UI
{
    public static class CommonTouchSetter
    {
        /// <summary>
        /// -1 marks a default that has not been read yet; these fields are shared by every control
        /// of a type.
        /// </summary>
        private static int defaultTreeViewPadding = -1;
        private static int defaultDataGridRowHeight = -1;
        private static int defaultDataGridColumnHeaderHeight = -1;
        private static int defaultDataGridGroupHeaderHeight = -1;

        public static void SetTouchForControl(Control control)
        {
            if (control is ControlTreeView)
            {
                if (defaultTreeViewPadding == -1)
                {
                    defaultTreeViewPadding = GetDefaultValue(control, "NodePadding");
                }
                ((ControlTreeView)control).NodePadding = DisplaySettingsManager.Instance.TouchScale(defaultTreeViewPadding);
            }
            else if (control is ControlDataGrid)
            {
                var dataGrid = (ControlDataGrid)control;
                // Only RowHeight is checked here, since all three grid defaults are read together
                // in one pass.
                if (defaultDataGridRowHeight == -1)
                {
                    defaultDataGridRowHeight = GetDefaultValue(control, "RowHeight");
                    defaultDataGridColumnHeaderHeight = GetDefaultValue(control, "ColumnHeaderHeight");
                    defaultDataGridGroupHeaderHeight = GetDefaultValue(control, "GroupHeaderHeight");
                }
                // With touch on, TouchScaleSmall multiplies by 1.6, so a default of 20 becomes 32;
                // with touch off the default comes back unchanged, restoring the original size.
                dataGrid.RowHeight = DisplaySettingsManager.Instance.TouchScaleSmall(defaultDataGridRowHeight);
                dataGrid.ColumnHeaderHeight = DisplaySettingsManager.Instance.TouchScaleSmall(defaultDataGridColumnHeaderHeight);
                dataGrid.GroupHeaderHeight = DisplaySettingsManager.Instance.TouchScaleSmall(defaultDataGridGroupHeaderHeight);
            }
        }

        /// <summary>
        /// Does the same scaling as the grid branch above, but from heights the caller supplies
        /// instead of the cached attribute defaults.
        /// </summary>
        public static void SetTouchForDataGrid(ControlDataGrid control, int originalRowHeight, int originalHeaderHeight, int originalGroupHeight)
        {
            control.RowHeight = DisplaySettingsManager.Instance.TouchScaleSmall(originalRowHeight);
            control.ColumnHeaderHeight = DisplaySettingsManager.Instance.TouchScaleSmall(originalHeaderHeight);
            control.GroupHeaderHeight = DisplaySettingsManager.Instance.TouchScaleSmall(originalGroupHeight);
        }

        private static int GetDefaultValue(Control control, string propertyName)
        {
            var attribute = control.GetType().GetProperty(propertyName).GetCustomAttributes(typeof(DefaultValueAttribute), false)
                    .FirstOrDefault() as DefaultValueAttribute;

            // Returns -1 when the property has no DefaultValueAttribute or its value is not an
            // int.
            return (attribute != null && attribute.Value is int) ? (int)attribute.Value : -1;
        }
    }
}
