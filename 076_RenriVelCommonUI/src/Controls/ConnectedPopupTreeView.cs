using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls
{
	/// <summary>
	/// A tree view shown in a popup joined to the control it opens from: it draws the popup border
	/// and the line towards the source control (see <see cref="ConnectedPopupControlUtils.ConfigureConnectedTreeView"/>).
	/// </summary>
	public class ConnectedPopupTreeView : ControlTreeView.ControlTreeView
	{
		private bool connectedPopup;
		private bool popupAbove;
		private Rectangle sourceBounds;
		private Color borderColor = Color.Transparent;
		private Color separatorColor = Color.Transparent;

		public void ConfigureConnectedPopup(Color borderColor, Color separatorColor, bool popupAbove, Rectangle sourceBounds)
		{
			connectedPopup = true;
			this.borderColor = borderColor;
			this.separatorColor = separatorColor;
			this.popupAbove = popupAbove;
			this.sourceBounds = sourceBounds;
			Invalidate();
		}

		public void ConfigureDefaultPopup()
		{
			connectedPopup = false;
			borderColor = Color.Transparent;
			separatorColor = Color.Transparent;
			sourceBounds = Rectangle.Empty;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (connectedPopup)
			{
				ConnectedPopupControlUtils.DrawConnectedPopupFrame(e.Graphics, ClientRectangle, borderColor, separatorColor, popupAbove, sourceBounds);
			}
		}
	}
}
