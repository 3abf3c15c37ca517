/*
 * Previews the message composing window as a larger borderless form, 450 by 300 before scaling,
 * holding one top-docked sample-text label.
 */
using System.Windows.Forms;
using RenriVel.Common.UI.Forms;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes the window that composes a message.
    /// </summary>
    public class SendMailFormVisualizer : GenericFormVisualizer<BorderlessForm>
    {
        /// <inheritdoc/>
        protected override BorderlessForm CreateForm()
        {
            var form = new BorderlessForm
            {
                Text = Resources.Visualizers.Caption,
                Size = RenriVel.Common.UI.ScaleUtils.Scale(parentControl, new System.Drawing.Size(450, 300))
            };
            form.Controls.Add(new Label { Text = Resources.Visualizers.SampleText, Dock = DockStyle.Top, AutoSize = true });
            return form;
        }

        /// <inheritdoc/>
        public override void ApplyTheme(RenriVel.Common.UI.Themes.SerializableColorTheme theme)
        {
            base.ApplyTheme(theme);

            // Only the background comes from the theme; unlike the pop-up and notification
            // previews, the label's fore colour is not set here, and this runs after
            // base.ApplyTheme so the value stays.
            form.BackColor = theme.SendMailFormBackground;
        }
    }
}
