/*
 * Builds an empty, captioned demo window and themes it, with any controls it holds, in the main
 * window's colours instead of the general ones.
 */
using RenriVel.Common.UI.Forms;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes a window in the colours of the main window.
    /// </summary>
    public class MainFormVisualizer : GenericFormVisualizer<BorderlessForm>
    {
        /// <inheritdoc/>
        protected override BorderlessForm CreateForm()
        {
            return new BorderlessForm
            {
                Text = Resources.Visualizers.Caption,
                Size = RenriVel.Common.UI.ScaleUtils.Scale(parentControl, new System.Drawing.Size(450, 300))
            };
        }

        /// <inheritdoc/>
        protected override void ApplyThemeForControl(System.Windows.Forms.Control control, RenriVel.Common.UI.Themes.IColorTheme theme)
        {
            // Replaces the base theming of each control, since there is no base call, then
            // recurses so every descendant is themed the same way, parent before children.
            RenriVel.UI.Themes.ThemeSetter.SetThemeForControlOnMainForm(control, theme);

            foreach (System.Windows.Forms.Control child in control.Controls)
            {
                ApplyThemeForControl(child, theme);
            }
        }
    }
}
