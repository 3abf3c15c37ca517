namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes the search box of the main window.
    /// </summary>
    public class SearchVisualizer : GenericControlVisualizer<RenriVel.UI.Controls.ControlMainSearchHeader>
    {
        /// <inheritdoc/>
        public override void ApplyTheme(RenriVel.Common.UI.Themes.SerializableColorTheme theme)
        {
            base.ApplyTheme(theme);
            // Shown as on the main window, which has colours of its own.
            RenriVel.UI.Themes.ThemeSetter.SetThemeForControlOnMainForm(control, theme);
        }

        /// <inheritdoc/>
        protected override RenriVel.UI.Controls.ControlMainSearchHeader CreateControl()
        {
            return new RenriVel.UI.Controls.ControlMainSearchHeader { Width = RenriVel.Common.UI.ScaleUtils.Scale(parentControl, 350) };
        }
    }
}
