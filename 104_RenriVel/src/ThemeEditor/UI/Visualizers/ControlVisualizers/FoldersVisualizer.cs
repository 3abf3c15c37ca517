using RenriVel.Common.UI.Controls.ControlTreeView;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes the folder tree of the main window.
    /// </summary>
    public class FoldersVisualizer : GenericControlVisualizer<ControlTreeView>
    {
        /// <inheritdoc/>
        public override void ApplyTheme(RenriVel.Common.UI.Themes.SerializableColorTheme theme)
        {
            base.ApplyTheme(theme);
            // The folder tree stands on the main window, which has colours of its own.
            RenriVel.UI.Themes.ThemeSetter.SetThemeForControlOnMainForm(control, theme);
        }

        /// <inheritdoc/>
        protected override ControlTreeView CreateControl()
        {
            var treeView = new ControlTreeView { Size = RenriVel.Common.UI.ScaleUtils.Scale(parentControl, new System.Drawing.Size(250, 200)) };
            var parent = treeView.Nodes.Add(Resources.DataProviders.Item1);
            parent.Nodes.Add(Resources.DataProviders.Item2);
            parent.Nodes.Add(Resources.DataProviders.Item3);
            parent.Expand();
            return treeView;
        }
    }
}
