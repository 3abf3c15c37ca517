// Stand-in for the Quick Look preview panel: the system preview host (macOS Quick Look) does not
// run here, so previewing is reported as unsupported and nothing is shown.
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Preview
{
	/// <summary>
	/// The system preview panel that shows attachments without opening them.
	/// </summary>
	public static class PreviewPanel
	{
		/// <summary>
		/// Whether the system has a preview panel; callers hide their Quick Look commands without one.
		/// </summary>
		public static bool IsSupported => false;

		/// <summary>
		/// Shows the contents in the preview panel; false when no panel could show them.
		/// </summary>
		public static bool Preview(IEnumerable<IContent> contents, IWin32Window owner)
		{
			return false;
		}
	}
}
