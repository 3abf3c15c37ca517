using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls
{
	/// <summary>
	/// A data grid shown in a popup joined to the control it opens from: it draws the popup border
	/// and the line towards the source control (see <see cref="ConnectedPopupControlUtils.ConfigureConnectedDataGrid"/>).
	/// </summary>
	public class ConnectedPopupDataGrid : ControlDataGrid.ControlDataGrid
	{
		private bool connectedPopup;
		private bool popupAbove;
		private Rectangle sourceBounds;
		private Color separatorColor = Color.Transparent;

		public Color BorderColor { get; set; } = Color.Transparent;

		public void ConfigureConnectedPopup(Color borderColor, Color separatorColor, bool popupAbove, Rectangle sourceBounds)
		{
			connectedPopup = true;
			BorderColor = borderColor;
			this.separatorColor = separatorColor;
			this.popupAbove = popupAbove;
			this.sourceBounds = sourceBounds;
			Invalidate();
		}

		public void ConfigureDefaultPopup()
		{
			connectedPopup = false;
			BorderColor = Color.Transparent;
			separatorColor = Color.Transparent;
			sourceBounds = Rectangle.Empty;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (!connectedPopup || BorderColor.A == 0)
			{
				return;
			}

			Rectangle client = ClientRectangle;
			using (Pen pen = new Pen(BorderColor))
			{
				e.Graphics.DrawRectangle(pen, client.Left, client.Top, client.Width - 1, client.Height - 1);
			}

			if (separatorColor.A == 0)
			{
				return;
			}

			// The line on the edge facing the source spans the source's width (the whole width
			// when its bounds are unknown), inset one pixel from each end.
			Rectangle line = sourceBounds.IsEmpty ? client : sourceBounds;
			int y = popupAbove ? client.Bottom - 1 : client.Top;
			using (Pen pen = new Pen(separatorColor))
			{
				e.Graphics.DrawLine(pen, line.Left + 1, y, line.Right - 2, y);
			}
		}
	}
}
