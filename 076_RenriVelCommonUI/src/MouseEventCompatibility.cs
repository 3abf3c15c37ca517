using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace RenriVel.Common.UI
{
	/// <summary>
	/// Mouse events in the form the controls expect on every platform: on macOS a click with the
	/// Control key held is the secondary (right) click; elsewhere the event stays as it is.
	/// </summary>
	public static class MouseEventCompatibility
	{
		public static MouseEventArgs CompatibleEvent(this MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && (Control.ModifierKeys & Keys.Control) == Keys.Control
				&& RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
			{
				return new MouseEventArgs(MouseButtons.Right, e.Clicks, e.X, e.Y, e.Delta);
			}

			return e;
		}
	}
}
