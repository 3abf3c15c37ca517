using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using System.ComponentModel;
using System.Resources;

namespace RenriVel.Protocols.Gdata;

partial class GDataCalendarOptionsControl
{
    private IContainer components;
    private SeparatorBox group_Events;
    private ControlCheckBox checkBoxDisableHTMLFormat;

    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(GDataCalendarOptionsControl));

        group_Events = new SeparatorBox();
        checkBoxDisableHTMLFormat = new ControlCheckBox();
        group_Events.SuspendLayout();
        SuspendLayout();

        resources.ApplyResources(this.group_Events, "group_Events");
        group_Events.BoxStyle = SeparatorBox.Style.Commands;
        group_Events.Controls.Add(checkBoxDisableHTMLFormat);
        group_Events.Name = "group_Events";
        resources.ApplyResources(this.checkBoxDisableHTMLFormat, "checkBoxDisableHTMLFormat");
        checkBoxDisableHTMLFormat.Name = "checkBoxDisableHTMLFormat";

        Controls.Add(group_Events);
        this.Name = "GDataCalendarOptionsControl";
        resources.ApplyResources(this, "$this");
        group_Events.ResumeLayout(false);
        group_Events.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
