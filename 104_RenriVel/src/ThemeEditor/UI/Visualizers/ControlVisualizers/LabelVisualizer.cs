namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes a label.
    /// </summary>
    public class LabelVisualizer : GenericControlVisualizer<RenriVel.Common.UI.Controls.LabelEx>
    {
        private string activePropertyName;

        /// <inheritdoc/>
        protected override RenriVel.Common.UI.Controls.LabelEx CreateControl()
        {
            return new RenriVel.Common.UI.Controls.LabelEx { Text = Resources.Visualizers.SampleText, AutoSize = true };
        }

        /// <inheritdoc/>
        public override void SetActiveThemeProperty(RenriVel.ThemeEditor.Model.ThemeProperty property)
        {
            base.SetActiveThemeProperty(property);
            activePropertyName = property?.Name;
        }

        /// <inheritdoc/>
        public override void ApplyTheme(RenriVel.Common.UI.Themes.SerializableColorTheme theme)
        {
            base.ApplyTheme(theme);

            // The theme setter gives a label no colour of its own, so the preview takes the label
            // group's colour: the disabled one while that property is edited.
            control.ForeColor = activePropertyName == nameof(theme.LabelDisabled) ? theme.LabelDisabled : theme.Label;
        }
    }
}
