/*
 * Shows the widget manager control in a bordered preview panel. After the base setup it sizes the
 * control to 350×450 scaled for the parent. It then adds one pattern per entry in
 * Program.WidgetList and forces a layout.
 */
using RenriVel.ThemeEditor.UI.Controls;
using RenriVel.Widget;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers;

public class WidgetsVisualizer : GenericControlVisualizer<RenriVel.UI.Controls.ControlWidgetManager.ControlWidgetManager>
{
    public override void Visualize(ControlPreviewPanel parent)
    {
        parent.DrawBorder = true;
        base.Visualize(parent);

        control.Visible = false;
        control.Visible = true;

        control.Size = Common.UI.ScaleUtils.Scale(parent, new System.Drawing.Size(350, 450));

        foreach (var widget in Program.WidgetList)
        {
            control.AddWidgetPattern(widget);
        }

        // Layout runs once, after every widget pattern has been added.
        control.PerformLayout();
    }

    protected override RenriVel.UI.Controls.ControlWidgetManager.ControlWidgetManager CreateControl()
    {
        return new();
    }
}
