using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Common.UI.Themes.TreeViewColors;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// Applies a colour theme to the controls of the common UI kit by their type: check boxes, radio
    /// buttons and toggles take the theme's colour sets, kit tool strips their button colours, and
    /// tree views the tree view colours. Controls of other types are left as they are (tool strip
    /// renderers are the application theme setter's choice); child controls are not visited.
    /// </summary>
    public static partial class CommonThemeSetter
    {
        /// <summary>
        /// Applies the theme active for <paramref name="control"/>.
        /// </summary>
        public static void SetThemeForControl(this Control control)
        {
            SetThemeForControlWithoutOverride(control, ThemeManager.Instance.GetActiveTheme(control));
        }

        /// <summary>
        /// Applies <paramref name="theme"/> with the kit's own rules only; the application's theme
        /// setter calls this first and then adds its own handling.
        /// </summary>
        public static void SetThemeForControlWithoutOverride(Control control, IColorTheme theme)
        {
            switch (control)
            {
                case ControlCheckBox checkBox:
                    checkBox.ApplyColors(theme.CheckBoxColors);
                    break;
                case ControlRadioButton radioButton:
                    radioButton.ApplyColors(theme.RadioButtonColors);
                    break;
                case ControlToggle toggle:
                    toggle.ApplyColors(theme.ToggleColors);
                    break;
                case ControlTreeView treeView:
                    SetThemeForTreeView(treeView, theme.TreeViewColors);
                    break;
                case ControlToolStrip controlToolStrip:
                    foreach (var item in controlToolStrip.Items)
                    {
                        if (item is ControlToolStripButton button)
                            button.ApplyColors(theme.ToolStripColors);
                    }
                    break;
            }
        }

        /// <summary>
        /// Copies the tree view colours onto the tree in one update, so it repaints once.
        /// </summary>
        public static void SetThemeForTreeView(ControlTreeView treeView, ITreeViewColors colors)
        {
            treeView.BeginUpdate();
            try
            {
                treeView.BackColor = colors.Background;
                treeView.ForeColor = colors.Foreground;
                treeView.FirstLevelNodeForeColor = colors.FirstLevelForeground;
                treeView.SelectedNodeForeColor = colors.SelectedItemForeground;
                treeView.SelectedNodeBackColor1 = colors.SelectedItemBackgroundStart;
                treeView.SelectedNodeBackColor2 = colors.SelectedItemBackgroundEnd;
                treeView.SelectedNodeBorderColor = colors.SelectedItemBorder;
                treeView.SelectedInactiveNodeForeColor = colors.SelectedInactiveItemForeground;
                treeView.SelectedInactiveNodeBackColor1 = colors.SelectedInactiveItemBackgroundStart;
                treeView.SelectedInactiveNodeBackColor2 = colors.SelectedInactiveItemBackgroundEnd;
                treeView.SelectedInactiveNodeBorderColor = colors.SelectedInactiveItemBorder;
                treeView.UseRoundCorners = colors.UseRoundedCornersForSelection;
            }
            finally
            {
                treeView.EndUpdate();
            }
        }
    }
}
