namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes the information bar of the main window, which has colours of its own.
    /// </summary>
    public class MainFormInformationBarVisualizer : InformationBarVisualizer
    {
        /// <inheritdoc/>
        public override void ApplyTheme(RenriVel.Common.UI.Themes.SerializableColorTheme theme)
        {
            base.ApplyTheme(theme);
            RenriVel.UI.Themes.ThemeSetter.SetThemeForControlOnMainForm(control, theme);
        }
    }
}
