using RenriVel.ThemeEditor.UI.Controls;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes the contextual replies of the mail window, light and dark.
    /// </summary>
    public class ContextualRepliesVisualizer : GenericControlVisualizer<ControlContextualRepliesPreview>
    {
        /// <inheritdoc/>
        public override void ApplyTheme(RenriVel.Common.UI.Themes.SerializableColorTheme theme)
        {
            base.ApplyTheme(theme);

            control.SetTheme(theme);
        }

        /// <inheritdoc/>
        protected override ControlContextualRepliesPreview CreateControl()
        {
            return new ControlContextualRepliesPreview();
        }
    }
}
