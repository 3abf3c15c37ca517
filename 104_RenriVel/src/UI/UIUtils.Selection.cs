using System.Windows.Forms;

namespace RenriVel.UI
{
    public static partial class UIUtils
    {
        /// <summary>
        /// Called after selected group headers widened the selection to all the items of their
        /// groups: tells the user the action applies to all of them; false when the user cancels.
        /// </summary>
        public static bool AllowSelectionChangesBySelectedGroupHeaders(IWin32Window owner)
        {
            return RenriVel.Common.UI.MessageBox.Show(owner, Resources.UI.Forms.ActionWillApplyToAllItemsInSelectedGroups,
                BrandingUtils.BrandName, MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK;
        }
    }
}
