using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.WizardControls;

/// <summary>
/// Stacks its <see cref="ExpandablePanels"/> from top to bottom, each as wide as the container.
/// At most one panel is expanded: expanding one collapses the others.
/// </summary>
public class ControlExpandablePanelContainer : UserControl
{
    private readonly ExpandablePanelCollection expandablePanels = new ExpandablePanelCollection();

    public ControlExpandablePanelContainer()
    {
        AutoScroll = true;
        expandablePanels.Added += ExpandablePanels_Added;
        expandablePanels.Removed += ExpandablePanels_Removed;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public ExpandablePanelCollection ExpandablePanels => expandablePanels;

    private int panelSpacing;

    /// <summary>
    /// Vertical space left between two stacked panels.
    /// </summary>
    public int PanelSpacing
    {
        get => panelSpacing;
        set { panelSpacing = value; PerformLayout(); }
    }

    private void ExpandablePanels_Added(object sender, CollectionChangedEventArgs<ControlExpandablePanel> e)
    {
        ControlExpandablePanel panel = e.Object;
        panel.ExpandedChanged += Panel_ExpandedChanged;
        panel.SizeChanged += Panel_SizeChanged;
        Controls.Add(panel);
        if (panel.Expanded)
            CollapseOthers(panel);
        PerformLayout();
    }

    private void ExpandablePanels_Removed(object sender, CollectionChangedEventArgs<ControlExpandablePanel> e)
    {
        ControlExpandablePanel panel = e.Object;
        panel.ExpandedChanged -= Panel_ExpandedChanged;
        panel.SizeChanged -= Panel_SizeChanged;
        Controls.Remove(panel);
        PerformLayout();
    }

    private void Panel_ExpandedChanged(object sender, EventArgs e)
    {
        var panel = (ControlExpandablePanel)sender;
        if (panel.Expanded)
            CollapseOthers(panel);
        PerformLayout();
    }

    private void Panel_SizeChanged(object sender, EventArgs e)
    {
        PerformLayout();
    }

    private void CollapseOthers(ControlExpandablePanel expandedPanel)
    {
        foreach (ControlExpandablePanel panel in expandablePanels)
        {
            if (panel != expandedPanel)
                panel.Expanded = false;
        }
    }

    protected override void OnLayout(LayoutEventArgs e)
    {
        base.OnLayout(e);

        int top = AutoScrollPosition.Y + Padding.Top;
        int width = Math.Max(0, ClientSize.Width - Padding.Horizontal);
        foreach (ControlExpandablePanel panel in expandablePanels)
        {
            if (!panel.Visible)
                continue;

            top += panel.Margin.Top;
            panel.SetBounds(Padding.Left + panel.Margin.Left, top, Math.Max(0, width - panel.Margin.Horizontal), panel.Height,
                BoundsSpecified.Location | BoundsSpecified.Width);
            top += panel.Height + panel.Margin.Bottom + panelSpacing;
        }
    }
}
