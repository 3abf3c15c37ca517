/*
 * Builds a demo borderless window, captioned and sized for the preview, that holds a text box and
 * a label with the sample text.
 */
using System.Windows.Forms;
using RenriVel.Common.UI.Forms;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes a window with its caption, a label and a text box.
    /// </summary>
    public class FormGeneralVisualizer : GenericFormVisualizer<BorderlessForm>
    {
        /// <inheritdoc/>
        protected override BorderlessForm CreateForm()
        {
            var form = new BorderlessForm
            {
                Text = Resources.Visualizers.Caption,
                Size = RenriVel.Common.UI.ScaleUtils.Scale(parentControl, new System.Drawing.Size(350, 250))
            };
            form.Controls.Add(new Common.UI.Controls.ControlTextBox.ControlTextBox { Text = Resources.Visualizers.SampleText, Dock = DockStyle.Top });
            // Docked controls are laid out from the last one added, so this label sits above the
            // text box added before it.
            form.Controls.Add(new Label { Text = Resources.Visualizers.SampleText, Dock = DockStyle.Top, AutoSize = true });
            return form;
        }
    }
}
