/*
 * Borderless panel that fills its parent and hosts one control for a drop-down. The constructor
 * places the hosted control one pixel in with a one-pixel margin, and GetPreferredSize reports
 * either that control's preferred size or the panel's own, depending on a flag.
 */
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace RenriVel.UI.Controls.ToolStripControls
{
  public class DropDownPanel : UserControl, RenriVel.Common.UI.Controls.IDropDownParentControl
  {
    protected readonly Control control;

    public DropDownPanel(Control control)
    {
      this.control = control;

      // Redraws on resize with double buffering, and the panel itself cannot take focus.
      this.SetStyle(ControlStyles.ResizeRedraw, true);
      this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      this.SetStyle(ControlStyles.Selectable, false);

      control.Margin = new Padding(1, 1, 1, 1);
      control.Left = 1;
      control.Top = 1;

      this.SuspendLayout();
      this.BorderStyle = BorderStyle.None;
      this.Margin = Padding.Empty;
      this.Dock = DockStyle.Fill;
      this.AutoSize = true;
      this.Controls.Add(control);
      this.ResumeLayout();
    }

    /// <summary>
    /// Whether the panel's preferred size is the hosted control's own preferred size.
    /// </summary>
    public bool GetPreferredSizeFromContainedControl { get; set; }

    public override System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize)
    {
      // The flag defaults to false, so the base size is used until the flag is set.
      return GetPreferredSizeFromContainedControl ? control.GetPreferredSize(proposedSize) : base.GetPreferredSize(proposedSize);
    }

    /// <summary>
    /// The hosted control, which the popup forwards keys and focus to.
    /// </summary>
    public virtual Control GetContainedControl() => control;
  }
}
