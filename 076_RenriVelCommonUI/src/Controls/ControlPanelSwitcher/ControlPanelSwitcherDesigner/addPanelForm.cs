/*
 * Dialog that asks for a new panel's name; Name returns the text box contents as entered.
 */
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlPanelSwitcher.ControlPanelSwitcherDesigner;

public partial class addPanelForm :Form
{
    public string Name
    {
        get
        {
            return textBox1.Text;
        }
    }

    public addPanelForm()
    {
        InitializeComponent();
    }
}
