namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes the folder header (name and filter buttons) of the main window.
    /// </summary>
    public class FolderHeaderVisualizer : GenericControlVisualizer<RenriVel.UI.Controls.ControlFilterAndFolderHeader>
    {
        /// <inheritdoc/>
        public override void ApplyTheme(RenriVel.Common.UI.Themes.SerializableColorTheme theme)
        {
            base.ApplyTheme(theme);
            // Shown as on the main window, which has colours of its own.
            RenriVel.UI.Themes.ThemeSetter.SetThemeForControlOnMainForm(control, theme);
        }

        /// <inheritdoc/>
        protected override RenriVel.UI.Controls.ControlFilterAndFolderHeader CreateControl()
        {
            return new RenriVel.UI.Controls.ControlFilterAndFolderHeader { Width = RenriVel.Common.UI.ScaleUtils.Scale(parentControl, 450) };
        }
    }
}
