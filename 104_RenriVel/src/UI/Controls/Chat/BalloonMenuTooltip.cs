/*
 * Tooltip balloon that shows its value as centered label text and sizes itself around it.
 */
using RenriVel.UI.Controls.DetailControls;
using System.Drawing;
using System.Windows.Forms;
using static RenriVel.Common.UI.ScaleUtils;

namespace RenriVel.UI.Controls.Chat;

public partial class BalloonMenuTooltip : ControlBalloonDetail
{

	public BalloonMenuTooltip()
	{
		InitializeComponent();
	}

	public override Size GetPreferredSize(Size proposedSize)
	{
		// Adds padding plus 16 px each way, e.g. a 100x20 label with 4 px padding on each side
		// gives 124x44.
		return new Size(this.labelEx1.PreferredWidth + Padding.Horizontal + 16, this.labelEx1.PreferredHeight + Padding.Vertical + 16);
	}

	public override void SetValue(object? value)
	{
		this.labelEx1.Text = value?.ToString() ?? string.Empty;
	}
}
