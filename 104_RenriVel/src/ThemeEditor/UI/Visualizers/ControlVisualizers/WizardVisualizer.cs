/*
 * Builds a sample three-page wizard in a bordered preview panel without calling base.Visualize.
 * Each page has a docked header and label. The third page is the finish page, and a close from it
 * is cancelled so the preview stays in place.
 */
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.ThemeEditor.UI.Controls;
using RenriVel.UI.Wizard;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers;

public class WizardVisualizer : GenericControlVisualizer<Wizard>
{
    public override void Visualize(ControlPreviewPanel parent)
    {
        parent.DrawBorder = true;
        // Set by hand because this override skips base.Visualize.
        parentControl = parent;

        // The wizard is created directly here, not through CreateControl.
        control = new();

        control.CloseFromFinish += Control_CloseFromFinish;

        control.Size = ScaleUtils.Scale(parent, new System.Drawing.Size(350, 450));
        control.CancelEnabled = false;
        control.NextEnabled = true;

        // One padding value is shared by the label on every page.
        Padding labelPadding = new(5, 15, 5, 5);

        WizardPage page = new();
        page.Controls.Add(new Label { Text = Resources.Visualizers.Page1, Dock = DockStyle.Top, Padding = labelPadding, AutoSize = true });
        // Both controls dock Top, and WinForms docks the later-added control first, so the header
        // sits above the label.
        page.Controls.Add(new Header { Title = Resources.Visualizers.Caption, Description = Resources.Visualizers.SampleText, Dock = DockStyle.Top });
        control.Controls.Add(page);
        // Each page goes into Controls so it can be displayed, and into Pages so the wizard can
        // step through it.
        control.Pages.Add(page);

        page = new();
        page.Controls.Add(new Label { Text = Resources.Visualizers.Page2, Dock = DockStyle.Top, Padding = labelPadding, AutoSize = true });
        page.Controls.Add(new Header { Title = Resources.Visualizers.Caption, Description = Resources.Visualizers.SampleText, Dock = DockStyle.Top });
        control.Controls.Add(page);
        control.Pages.Add(page);

        page = new();
        page.Controls.Add(new Label { Text = Resources.Visualizers.FinishPage, Dock = DockStyle.Top, Padding = labelPadding, AutoSize = true });
        // Only this third page is flagged as the finish page.
        page.IsFinishPage = true;
        page.Controls.Add(new Header { Title = Resources.Visualizers.Caption, Description = Resources.Visualizers.SampleText, Dock = DockStyle.Top });
        control.Controls.Add(page);
        control.Pages.Add(page);

        // The wizard is attached to the panel only after all pages are built.
        parent.Controls.Add(control);
    }

    private void Control_CloseFromFinish(object sender, CancelEventArgs e)
    {
        e.Cancel = true; //prevent closing of wizard, because it isnt wanted in designer
    }

    protected override Wizard CreateControl()
    {
        return new();
    }
}
