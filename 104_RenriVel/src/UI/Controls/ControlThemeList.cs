/*
 * Shows the built-in themes as image cards, each using the theme's screenshot with its name and
 * type, and asks for a height that fits RowCount rows.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.UI.Themes;

namespace RenriVel.UI.Controls
{
	public class ControlThemeList : ControlItemCardsWithImage
	{
		[DefaultValue(typeof(Size), "160, 160")]
		public override Size CardSize
		{
			get => base.CardSize;
			set => base.CardSize = value;
		}

		[DefaultValue(typeof(Size), "108, 108")]
		public override Size ImageSize { get; set; }

		[DefaultValue(2)]
		public int RowCount { get; set; } = 2;

		public ControlThemeList()
		{
			CardSize = new Size(160, 160);
			ImageSize = new Size(108, 108);

			// The theme list is loaded only outside design mode.
			if (!UIUtils.DesignMode)
			{
				BindableList<ImageWithTag> list = new(
					ThemeUtils.GetBuiltInThemes()
					.Select(t => new ImageWithTag(t.Screenshot, t.Name, t.Type))
					.ToList());
				SetItemList(list);
			}
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			Size size = base.GetPreferredSize(proposedSize);
			// Keeps the current width and changes only the height.
			size.Width = Width;
			size.Height = getPreferredHeight();
			return size;
		}

		private int getPreferredHeight()
		{
			// RowCount is treated as at least 1. At 100% scale with 2 rows, 160-pixel cards and a
			// vertical space of 8, the height is 160*2 + 8*1 + Padding.Vertical.
			int rowCount = Math.Max(1, RowCount);
			return ScaleUtils.Scale(this, CardSize.Height) * rowCount + ScaleUtils.Scale(this, CardsVerticalSpace) * (rowCount - 1) + Padding.Vertical;
		}
	}
}
