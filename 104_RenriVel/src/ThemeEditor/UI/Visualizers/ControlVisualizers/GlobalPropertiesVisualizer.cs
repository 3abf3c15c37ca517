using System.Windows.Forms;
using RenriVel.Common.UI.Forms;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes the global preferences of a theme on a window holding the common controls (a
    /// label, a text box, a check box and a button), which all follow them.
    /// </summary>
    public class GlobalPropertiesVisualizer : GenericFormVisualizer<BorderlessForm>
    {
        /// <inheritdoc/>
        protected override BorderlessForm CreateForm()
        {
            var form = new BorderlessForm
            {
                Text = Resources.Visualizers.Caption,
                Size = RenriVel.Common.UI.ScaleUtils.Scale(parentControl, new System.Drawing.Size(350, 250))
            };
            form.Controls.Add(new Common.UI.Controls.ControlButton { Text = Resources.DataProviders.Item1, Dock = DockStyle.Top });
            form.Controls.Add(new Common.UI.Controls.ControlButtons.ControlCheckBox { Text = Resources.Visualizers.SampleText, Dock = DockStyle.Top });
            form.Controls.Add(new Common.UI.Controls.ControlTextBox.ControlTextBox { Text = Resources.Visualizers.SampleText, Dock = DockStyle.Top });
            form.Controls.Add(new Label { Text = Resources.Visualizers.SampleText, Dock = DockStyle.Top, AutoSize = true });
            return form;
        }
    }
}
