/*
 * Dialog that lists the Name of every child control of a switcher. SelectedPanel gives the first
 * selected item's text, or an empty string when nothing is selected.
 */
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlPanelSwitcher.ControlPanelSwitcherDesigner;

public partial class selectPanelForm : System.Windows.Forms.Form
{
    public string SelectedPanel
    {
        get
        {
            return listView1.SelectedItems.Count > 0 ?
                listView1.SelectedItems[0].Text :
                "";
        }
    }

    public selectPanelForm(ControlPanelSwitcher switcher)
    {
        InitializeComponent();
        foreach (Control ctrl in switcher.Controls)
        {
            listView1.Items.Add(ctrl.Name);
        }
    }
}
