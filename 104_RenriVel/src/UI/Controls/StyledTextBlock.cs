/*
 * A text block with three display settings, each with a default: no underline, the hand cursor,
 * and Color.Empty, meaning no custom color.
 */
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Mail;

namespace RenriVel.UI.Controls
{
	public class StyledTextBlock : TextBlock
	{
		bool underlined = false;
		Cursor cursor = CommonUIUtils.HandCursor;
		Color color = Color.Empty;

		public bool Underlined {
			get { return underlined; }
			set { underlined = value; }
		}

		public Cursor Cursor {
			get { return cursor; }
			set { cursor = value; }
		}

		public Color Color {
			get { return color; }
			set { color = value; }
		}
	}
}
