using System.ComponentModel;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.OperationsControls;

public partial class ControlErrorPanel
{
  private IContainer components;

  private void InitializeComponent()
  {
    SuspendLayout();
    AutoSizeMode = AutoSizeMode.GrowAndShrink;
    Name = "ControlErrorPanel";
    Padding = new Padding(3, 16, 3, 16);
    Size = new System.Drawing.Size(130, 51);
    ResumeLayout(false);
  }
}
