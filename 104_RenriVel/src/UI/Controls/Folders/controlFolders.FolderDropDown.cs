/*
 * Hosts the folder tree in a drop-down popup. FolderDropDownDpiScaler keeps the popup, its panel
 * (with child controls) and the folder control at the source control's DPI. It scales the folder
 * control once after creation, and later rescales bounds by the ratio between the old and new DPI.
 * FolderDropDownUtils measures the popup height from the last tree node, capped at a scaled
 * maximum, and adds margins to the size. It places the popup below the source control, flipping it
 * above when it would pass the screen's working-area bottom, and can resize a visible popup.
 * SmartFolderNodeEventArgs carries a folder node and its kind.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.UI.Controls.ToolStripControls;
using TreeNode = RenriVel.Common.UI.Controls.ControlTreeView.TreeNode;

namespace RenriVel.UI.Controls.Folders
{
    internal sealed class FolderDropDownDpiScaler
    {
        private readonly System.Windows.Forms.Control sourceControl;
        private readonly PopupWindowHelper popupHelper;
        private readonly DropDownPanel panelDropDown;
        private readonly ControlFoldersBase controlFolders;
        /// <summary>
        /// dropDownScaled and dropDownScaledDpi record the last completed pass.
        /// dropDownControlScaledAfterCreation is set once and never cleared.
        /// </summary>
        private bool dropDownScaled;
        private bool dropDownControlScaledAfterCreation;
        private int dropDownScaledDpi;

        public FolderDropDownDpiScaler(
            System.Windows.Forms.Control sourceControl,
            PopupWindowHelper popupHelper,
            DropDownPanel panelDropDown,
            ControlFoldersBase controlFolders)
        {
            this.sourceControl = sourceControl;
            this.popupHelper = popupHelper;
            this.panelDropDown = panelDropDown;
            this.controlFolders = controlFolders;
        }

        /// <summary>
        /// Forces the next EnsureScaled to run, but does not repeat the first-time scaling of the
        /// folder control.
        /// </summary>
        public void Reset()
        {
            dropDownScaled = false;
            dropDownScaledDpi = 0;
        }

        public void EnsureScaled(
            System.Action syncFont,
            System.Action<int, int> scaleFonts = null)
        {
            int dpi = sourceControl.GetDeviceDpi();
            // Skips work only when a pass has completed at this DPI and both the panel and the
            // folder control still report it.
            if (dropDownScaled &&
                dropDownScaledDpi == dpi &&
                panelDropDown.GetDeviceDpi() == dpi &&
                controlFolders.GetDeviceDpi() == dpi)
                return;

            panelDropDown.SuspendLayout();
            controlFolders.SuspendLayout();
            try
            {
                // Read before SetDropDownDeviceDpi changes the DPI, so the scale ratio uses the
                // previous value.
                int oldDpi = controlFolders.GetDeviceDpi();

                SetDropDownDeviceDpi(dpi);

                // The first pass syncs fonts and scales the newly created control. Later passes
                // scale the panel bounds, then either resync fonts or call scaleFonts with the old
                // and new DPI when it is supplied.
                if (dropDownControlScaledAfterCreation)
                {
                    ScaleDropDownBounds(oldDpi, dpi);
                    if (scaleFonts == null)
                        syncFont();
                    else
                        scaleFonts(oldDpi, dpi);
                }
                else
                {
                    syncFont();
                    CommonUIUtils.ScaleNewlyCreatedControl(controlFolders);
                    dropDownControlScaledAfterCreation = true;
                }

                PerformLayoutRecursive(panelDropDown);
            }
            finally
            {
                controlFolders.ResumeLayout();
                panelDropDown.ResumeLayout();
                // Set in finally, so an exception during scaling still marks this DPI as done, and
                // the pass is not retried at the same DPI until Reset.
                dropDownScaled = true;
                dropDownScaledDpi = dpi;
            }
        }

        private void SetDropDownDeviceDpi(int dpi)
        {
            if (popupHelper.GetDeviceDpi() != dpi)
                CommonUIUtils.ChangeDeviceDpi(popupHelper, dpi);

            SetDeviceDpiRecursive(panelDropDown, dpi);
        }

        private static void SetDeviceDpiRecursive(System.Windows.Forms.Control control, int dpi)
        {
            if (control.GetDeviceDpi() != dpi)
                CommonUIUtils.ChangeDeviceDpi(control, dpi);

            foreach (System.Windows.Forms.Control childControl in control.Controls)
                SetDeviceDpiRecursive(childControl, dpi);
        }

        private void ScaleDropDownBounds(int oldDpi, int newDpi)
        {
            // A non-positive or unchanged DPI leaves the bounds alone. Example: 96 to 144 scales
            // both axes by 1.5.
            if (oldDpi <= 0 || newDpi <= 0 || oldDpi == newDpi)
                return;

            panelDropDown.Scale(new System.Drawing.SizeF((float)newDpi / oldDpi, (float)newDpi / oldDpi));
        }

        /// <summary>
        /// Children lay out before their parent, so the parent sees its children's final sizes.
        /// </summary>
        private static void PerformLayoutRecursive(System.Windows.Forms.Control control)
        {
            foreach (System.Windows.Forms.Control childControl in control.Controls)
                PerformLayoutRecursive(childControl);

            control.PerformLayout();
        }
    }

    internal static class FolderDropDownUtils
    {
        private const int MaximumHeight = 300;
        private const int HorizontalOffset = 0;
        private const int BelowVerticalOffset = -1;
        private const int AboveVerticalOffset = 1;

        public static int? CalculateHeight(
            ControlFoldersBase controlFolders,
            System.Windows.Forms.Control scaleControl)
        {
            ControlTreeView treeView = controlFolders.TreeView;
            treeView.PerformLayout();

            // An empty tree returns null rather than a height.
            TreeNode lastNode = treeView.FindLastNode();
            if (lastNode == null)
                return null;

            int treeHeight = lastNode.Bounds.Bottom +
                treeView.Padding.Bottom +
                CommonPaintUtils.GetBorderWidth(treeView.BorderStyle);

            // Example: a last node ending at 180 px plus padding and border, while the scaled cap
            // is larger, returns that tree height; a taller tree returns the cap.
            return System.Math.Min(ScaleUtils.Scale(scaleControl, MaximumHeight), treeHeight);
        }

        public static System.Drawing.Size CalculateSize(ControlFoldersBase controlFolders)
        {
            return new System.Drawing.Size(
                controlFolders.Width + controlFolders.Margin.Horizontal,
                controlFolders.Height + controlFolders.Margin.Vertical);
        }

        public static System.Drawing.Rectangle CalculateBounds(
            System.Windows.Forms.Control sourceControl,
            System.Drawing.Size popupSize)
        {
            // The popup starts at the source's left edge, one pixel above its bottom so the two
            // overlap.
            System.Drawing.Rectangle sourceBounds = sourceControl.RectangleToScreen(sourceControl.ClientRectangle);
            System.Drawing.Point position = new System.Drawing.Point(
                sourceBounds.Left,
                sourceBounds.Bottom + BelowVerticalOffset);

            System.Drawing.Rectangle screenArea = System.Windows.Forms.Screen.FromControl(sourceControl).WorkingArea;

            // Only the left edge is clamped to the working area.
            if (sourceBounds.Left < screenArea.Left)
                position.X = screenArea.Left;

            // Example: source bottom 900 gives Y 899; a popup 200 high reaches 1099, and with a
            // working-area bottom of 1040 it moves to source top − 200 + 1.
            if (position.Y + popupSize.Height > screenArea.Bottom)
                position.Y = sourceBounds.Top - popupSize.Height + AboveVerticalOffset;

            return new System.Drawing.Rectangle(position, popupSize);
        }

        public static bool IsAboveSource(
            System.Windows.Forms.Control sourceControl,
            System.Drawing.Rectangle popupBounds)
        {
            // True when the popup ends at or above the source's top plus one pixel, which is where
            // CalculateBounds puts a flipped popup.
            return popupBounds.Bottom <= sourceControl.PointToScreen(System.Drawing.Point.Empty).Y + AboveVerticalOffset;
        }
        public static void ResizeVisiblePopup(
            PopupWindowHelper popupHelper,
            DropDownPanel panelDropDown,
            ControlFoldersBase controlFolders,
            System.Drawing.Rectangle popupBounds)
        {
            // The first hosted item is sized to the popup, and the popup bounds and client size
            // follow. Layout then runs from the panel inward to the tree.
            if (popupHelper.Items.Count > 0)
                popupHelper.Items[0].Size = popupBounds.Size;

            popupHelper.Bounds = popupBounds;
            popupHelper.ClientSize = popupBounds.Size;

            panelDropDown.PerformLayout();
            controlFolders.PerformLayout();
            controlFolders.TreeView.PerformLayout();
        }
    }

    /// <summary>
    /// Node and kind are set only in the constructor.
    /// </summary>
    internal class SmartFolderNodeEventArgs : System.EventArgs
    {
        #region Properties


        public FolderTreeNode TreeNode
        {
            get; private set;
        }

        /// <summary>
        /// Kind of tree node
        /// </summary>
        public SmartFolderNodeKind Kind { get; private set; }

        #endregion Properties

        public SmartFolderNodeEventArgs(FolderTreeNode treeNode, SmartFolderNodeKind kind)
        {
            this.TreeNode = treeNode;
            this.Kind = kind;
        }
    }
}
