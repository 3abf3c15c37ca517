/*
 * Previews the wizard option list control in a bordered panel at 350×350 scaled for the parent,
 * with its item context menu removed. Theming is overridden to go through
 * ThemeSetter.SetThemeForControlOnMainForm.
 */
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Themes;
using RenriVel.ThemeEditor.UI.Controls;
using RenriVel.UI.Controls.WizardControls;
using RenriVel.UI.Themes;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers;

public class WizardCardsVisualizer : GenericControlVisualizer<ControlOptionList>
{
    public override void Visualize(ControlPreviewPanel parent)
    {
        parent.DrawBorder = true;
        base.Visualize(parent);

        control.Size = ScaleUtils.Scale(parent, new System.Drawing.Size(350, 350));
        // Setting this to null leaves the preview items with no context menu.
        control.ItemsContextMenu = null;
    }

    public override void ApplyTheme(SerializableColorTheme theme)
    {
        ThemeSetter.SetThemeForControlOnMainForm(control, theme);
    }

    protected override ControlOptionList CreateControl()
    {
        return new();
    }
}
