using System.Windows.Forms;

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// User control that paints everything itself, double-buffered, to avoid flicker.
	/// </summary>
	public class NonFlickeringUserControl : UserControl
	{
		public NonFlickeringUserControl()
		{
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.UserPaint, true);
		}
	}
}
