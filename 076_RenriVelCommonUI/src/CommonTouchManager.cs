/*
 * Adapts the application's controls for touch input by enlarging sizes and paddings while a global
 * touch flag is on and restoring them while it is off. Tree views and data grids take their base
 * sizes from the DefaultValueAttribute on their properties. Tool strips and menu strips take
 * theirs from their first items, and these are cached under the strip's dotted name path.
 * TouchScale and TouchScaleSmall do the arithmetic and return values unchanged while touch input
 * is disabled. The class also stores the last touch point and touch start point for other code to
 * read.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Linq;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlTreeView;

namespace RenriVel.Common.UI {
    public static class CommonTouchManager {
        /// <summary>
        /// Cached design defaults shared by every tree view and data grid; -1 means not read yet,
        /// and it stays -1 if the attribute lookup finds nothing, so the lookup is repeated on
        /// later calls.
        /// </summary>
        static int defaultTreeViewPadding = -1, defaultDataGridRowHeight = -1, defaultDataGridColumnHeaderHeight = -1, defaultDataGridGroupHeaderHeight = -1;
        public static void SetTouchForControl(Control control) {
            // The tree view uses the full factor, so a default padding of 3 becomes 6 with touch
            // on, while the grid heights use the smaller 1.3 factor.
            if (control is ControlTreeView) {
                if (defaultTreeViewPadding == -1) {
                    // Get default NodePadding value using reflection
                    defaultTreeViewPadding = GetDefaultValue(control, "NodePadding");
                }
                ((ControlTreeView)control).NodePadding = TouchScale(defaultTreeViewPadding);
            } else if (control is ControlDataGrid) {
                ControlDataGrid dataGrid = (ControlDataGrid)control;
                if (defaultDataGridRowHeight == -1) {
                    defaultDataGridRowHeight = GetDefaultValue(control, "RowHeight");
                    defaultDataGridColumnHeaderHeight = GetDefaultValue(control, "ColumnHeaderHeight");
                    defaultDataGridGroupHeaderHeight = GetDefaultValue(control, "GroupHeaderHeight");
                }
                dataGrid.RowHeight = TouchScaleSmall(defaultDataGridRowHeight);
                dataGrid.ColumnHeaderHeight = TouchScaleSmall(defaultDataGridColumnHeaderHeight);
                dataGrid.GroupHeaderHeight = TouchScaleSmall(defaultDataGridGroupHeaderHeight);
            }
        }
        /// <summary>
        /// Scales caller-supplied base heights instead of the cached attribute defaults, so a grid
        /// whose designer heights differ from its declared defaults keeps its own proportions.
        /// </summary>
        public static void SetTouchForDataGrid(ControlDataGrid control, int originalRowHeight, int originalHeaderHeight, int originalGroupHeight) {
            control.RowHeight = (int)TouchScaleSmall(originalRowHeight);
            control.ColumnHeaderHeight = (int)TouchScaleSmall(originalHeaderHeight);
            control.GroupHeaderHeight = (int)TouchScaleSmall(originalGroupHeight);
        }
        /// <summary>
        /// Returns -1 when the property does not exist, has no DefaultValueAttribute, or that
        /// attribute's value is not an int.
        /// </summary>
        private static int GetDefaultValue(Control control, string propertyName) {
            var defaultValueAttribute = control.GetType().GetProperty(propertyName)?.GetCustomAttributes(typeof(DefaultValueAttribute), false)
                .FirstOrDefault() as DefaultValueAttribute;

            if (defaultValueAttribute != null && defaultValueAttribute.Value is int) {
                return (int)defaultValueAttribute.Value;
            }

            return -1;
        }

        /// <summary>
        /// Both points use Int32.MinValue in each coordinate as the "no touch recorded" marker
        /// after a reset.
        /// </summary>
        static Point lastTouchPosition, lastTouchStartPosition;
        public static Point LastTouchPosition {
            get {
                return lastTouchPosition;
            }
        }
        public static Point LastTouchStartPosition {
            get {
                return lastTouchStartPosition;
            }
        }

        static bool touchInputEnabled = false;
        public static event EventHandler TouchInputEnabledChanged, TouchInputEnabledChanging;
        /// <summary>
        /// The events fire only on a real change, Changing before the field is updated and Changed
        /// after, so handlers see the old and then the new value of TouchInputEnabled; the sender
        /// is null because the class is static.
        /// </summary>
        public static bool TouchInputEnabled {
            get {
                return touchInputEnabled;
            }
            set {
                if (touchInputEnabled != value) {
                    if (TouchInputEnabledChanging != null)
                        TouchInputEnabledChanging(null, EventArgs.Empty);
                    touchInputEnabled = value;
                    if (TouchInputEnabledChanged != null)
                        TouchInputEnabledChanged(null, EventArgs.Empty);
                }
            }
        }

        public static int TouchScale(int value) {
            if (touchInputEnabled) {
                // The cast truncates: 7 becomes 14 here, and in TouchScaleSmall 25 * 1.3 = 32.5
                // becomes 32.
                return (int)(value * TouchInputScaleFactor);
            }
            return value;
        }
        // Used for items that would look oversized with default scale
        public static int TouchScaleSmall(int value) {
            if (touchInputEnabled) {
                return (int)(value * TouchInputScaleFactorSmall);
            }
            return value;
        }
        public static Size TouchScale(Size size) {
            if (touchInputEnabled) {
                return new Size((int)(size.Width * TouchInputScaleFactor), (int)(size.Height * TouchInputScaleFactor));
            }
            return size;
        }
        // General scale
        public static float TouchInputScaleFactor {
            get {
                return 2f;
            }
        }
        // Scale for items that might look oversized with default scale
        public static float TouchInputScaleFactorSmall {
            get {
                return 1.3f;
            }
        }

        public static bool TouchInputSupport {
            get {
                try {
                    // A count above 1 means a multi-touch digitizer; a single-touch device also
                    // reports false, as does any exception from the native call.
                    if (WinApi.Win32.GetSystemMetrics(WinApi.SystemMetric.SM_MAXIMUMTOUCHES) > 1)
                        return true;
                    return false;
                } catch {
                    return false;
                }
            }
        }

        public static int MaximumTouches {
            get {
                try {
                    return WinApi.Win32.GetSystemMetrics(WinApi.SystemMetric.SM_MAXIMUMTOUCHES); }
                catch {
                    // -1 separates a failed query from a real count of 0.
                    return -1;
                }
            }
        }

        public static void ScaleItemsInToolStrip(ToolStrip toolStrip) {
            int defaultHeight = 0, defaultPadding = 0;

            toolStrip.SuspendLayout();

            string path = getControlPath(toolStrip);
            // The first item's height is remembered per strip path on the first call, so later
            // calls scale from the unscaled value and not from an already enlarged one. An empty
            // strip stores nothing, so a later call retries.
            if (!defaultToolStripItemsHeight.TryGetValue(path, out defaultHeight)) {
                foreach (ToolStripItem item in toolStrip.Items) {
                    defaultHeight = item.Height;
                    defaultToolStripItemsHeight.Add(path, defaultHeight);
                    break;
                }
            }
            // Separators are skipped because their padding is not used as the base for the other
            // items.
            if (!defaultToolStripItemsPadding.TryGetValue(path, out defaultPadding)) {
                foreach (ToolStripItem item in toolStrip.Items) {
                    if (item is ToolStripSeparator)
                        continue;
                    defaultPadding = item.Padding.Left;
                    defaultToolStripItemsPadding.Add(path, defaultPadding);
                    break;
                }
            }

            if (defaultHeight > 0) {
                foreach (ToolStripItem item in toolStrip.Items) {
                    if (item is ToolStripSeparator) {
                        // AutoSize is turned off, so the separator keeps the explicit height set
                        // next.
                        item.AutoSize = false;
                        item.Height = TouchScaleSmall(defaultHeight);
                    } else {
                        int padding = TouchScaleSmall(defaultPadding);
                        // Keeps touch items apart even when the base padding is 0, since 0 scaled
                        // is still 0.
                        if (TouchInputEnabled == true && padding == 0) {
                            padding = 2;
                        }
                        // Only the left and right padding change; the top and bottom padding are
                        // kept.
                        item.Padding = new Padding(padding, item.Padding.Top, padding, item.Padding.Bottom);
                    }
                }
            }

            toolStrip.ResumeLayout();
        }

        public static void ScaleItemsInMenuStrip(MenuStrip menuStrip) {
            int defaultHeight = 0;

            menuStrip.SuspendLayout();

            string path = getControlPath(menuStrip);
            if (!defaultMenuStripItemsHeight.TryGetValue(path, out defaultHeight)) {
                foreach (ToolStripItem item in menuStrip.Items) {
                    defaultHeight = item.Height;
                    defaultMenuStripItemsHeight.Add(path, defaultHeight);
                    break;
                }
            }
            if (defaultHeight > 0) {
                foreach (ToolStripItem item in menuStrip.Items) {
                    // The difference between the target height and the item's current height is
                    // split over top and bottom padding and added to the existing values. For
                    // example, a base of 24 with touch on gives a target of 31, and a 24-pixel
                    // item gains 3 on each side, because 7 / 2 = 3 drops the remainder. With touch
                    // off the difference is negative and the padding shrinks.
                    int padding = TouchScaleSmall(defaultHeight) - item.Height;
                    item.Padding = new Padding(item.Padding.Left, item.Padding.Top + (padding / 2), item.Padding.Right, item.Padding.Bottom + (padding / 2));
                }
            }

            menuStrip.ResumeLayout();
        }

        /// <summary>
        /// Keyed by the dotted name path, so two strips with the same path share one cached entry.
        /// </summary>
        static Dictionary<string, int> defaultToolStripItemsHeight = new Dictionary<string,int>(),
                                       defaultToolStripItemsPadding = new Dictionary<string, int>(),
                                       defaultMenuStripItemsHeight = new Dictionary<string, int>();
        /// <summary>
        /// Builds the name chain from the top parent down, such as "form.panel.strip".
        /// </summary>
        private static string getControlPath(Control control) {
            if (control.Parent != null)
                return string.Format("{0}.{1}", getControlPath(control.Parent), control.Name);
            else
                return control.Name;
        }

        public static void SaveLastTouchPosition(Point p) {
            lastTouchPosition = p;
        }

        public static void ResetLastTouchPosition() {
            // Marks the position as unset with Int32.MinValue in both coordinates.
            lastTouchPosition = new Point(Int32.MinValue, Int32.MinValue);
        }

        public static void SaveLastTouchStartPosition(Point p) {
            lastTouchStartPosition = p;
        }

        public static void ResetLastTouchStartPosition() {
            lastTouchStartPosition = new Point(Int32.MinValue, Int32.MinValue);
        }
    }
}
