/*
 * A panel with optimized double buffering and all painting done by the control in WM_PAINT.
 */
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Controls
{
	public class DoubleBufferPanel: AutomationViewPanel
	{
		public DoubleBufferPanel()
		{
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.UserPaint, true);
		}
	}
}
