/*
 * Paints the blocks of a ControlContactTextBox. In Normal style, each selectable block becomes a
 * rounded pill with a close cross at the end of its last line. The first line also carries either
 * an expand glyph for a non-empty distribution list or an IM status icon. In Link style,
 * selectable blocks are underlined instead. GetTextBlockPadding reserves room for these extras so
 * text does not overlap them. The same rectangle methods serve ContactTextBlockActionHandler for
 * hit testing, and hover state is read back from that handler when choosing colors.
 */
using System;
using System.Linq;
using RenriVel.Common.UI.Controls.ControlTextBox;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.VisualStyles;
using RenriVel.IM;
using RenriVel.Storage.Application.Contact;
using RenriVel.Contact;
using System.Drawing.Drawing2D;
using RenriVel.Accounts;
using RenriVel.UI.IM;
using RenriVel.Common.UI;

namespace RenriVel.UI.Controls
{
	class ContactTextBlockRenderer : TextBlockRenderer
	{
		/// <summary>
		/// Inner text padding of a pill in unscaled pixels; the right value also positions the
		/// close cross.
		/// </summary>
		private const int			SELECTABLETEXTBLOCK_PADDING		 = 3;
		private const int			SELECTABLETEXTBLOCK_PADDING_RIGHT = 5;
		private ControlContactTextBox textBox;

		/// <summary>
		/// Hides the base member; the 8x8 default applies only without a visual style renderer, and
		/// otherwise it holds the measured theme size.
		/// </summary>
		new private Size			glyphSize			= new Size(8, 8);
		/// <summary>
		/// Stays null when visual styles are unavailable, and the hand-drawn plus box is used
		/// instead.
		/// </summary>
		private VisualStyleRenderer	glyphRenderer		= null;
		private const int			GLYPH_PADDING		= 3;

		/// <summary>
		/// Status icon size; GetTextBlockPadding scales it with ScaleUtils before reserving space.
		/// </summary>
		internal Size				onlineStatusSize	= new Size(12, 12);
		private const int			ONLINE_STATUS_PADDING = 3;

		/// <summary>
		/// Cache keys for getGlyphSize, so the theme part is measured again only when the scale
		/// factor changes.
		/// </summary>
		private bool				glyphSizeObtained = false;
		private SizeF				glyphLastScaleFactor;

		/// <summary>
		/// Pill colors: the first pair is for idle blocks and the second pair is for blocks that
		/// are selected or being edited.
		/// </summary>
		private Pen					selectableBlockBorderPen				= new Pen(Color.FromArgb(142, 182, 231));
		private Brush				selectableBlockBackgroundBrush			= new SolidBrush(Color.FromArgb(235, 245, 255));
		private Pen					selectableBlockSelectedBorderPen		= new Pen(Color.FromArgb(108, 160, 210));
		private Brush				selectableBlockSelectedBackgroundBrush	= new SolidBrush(Color.FromArgb(210, 225, 240));

		/// <summary>
		/// Close cross edge in unscaled pixels, scaled wherever it is used.
		/// </summary>
		private int					selectableTextBlockCloseSize = 10;

		// mouse over text block color
		private Color				mouseOverTextBlockColor;

		public ContactTextBlockRenderer(ControlContactTextBox textBox)
			: base(textBox)
		{
			this.textBox = textBox;

			// The system highlight color with its lightness changed by -0.3 through ColorMixer.
			mouseOverTextBlockColor = ColorMixer.ChangeLightness(SystemColors.Highlight, -0.3f);

			// The theme renderer is created only when visual styles are active, supported and
			// define the tree-view closed glyph.
			if (Application.RenderWithVisualStyles && VisualStyleRenderer.IsElementDefined(VisualStyleElement.TreeView.Glyph.Closed)
				&& VisualStyleRenderer.IsSupported)
			{
				glyphRenderer = new VisualStyleRenderer(VisualStyleElement.TreeView.Glyph.Closed);
			}
		}

		public override void DrawTextBlock(Graphics gr, TextBlock block)
		{
			// The base text is drawn first, and the glyph, status icon and close cross are drawn
			// over it.
			base.DrawTextBlock(gr, block);

			if (block is ContactTextBlock)
			{
				ContactTextBlock cblock = (ContactTextBlock)block;

				if (cblock.Contact.Type == ContactType.DistributionList)
				{
					if (textBox.ShowExpandableDistributionLists && cblock.Contact.Members.Any())
					{
						drawDistributionListGlyph(gr, block);
					}
				}
				else
				{
					// No icon is drawn for Offline, and GetTextBlockPadding uses the same tests,
					// so no gap is left for a missing icon.
					if (textBox.ShowOnlineStatuses &&
						cblock.Contact.InstantMessengers.Count > 0 &&
					    cblock.status != OnlineStatus.Offline)
					{
						drawOnlineStatus(gr, block, cblock.status);
					}
				}
			}

			if (block is SelectableTextBlock &&
			    textBox.SelectableTextBlockStyle == TextBlockStyle.Normal)
			{
				drawTextBlockCloseButton(gr, block);
			}
		}

		public override void DrawTextBlockBackground(Graphics gr, TextBlock block, Rectangle lineBounds)
		{
			base.DrawTextBlockBackground(gr, block, lineBounds);

			if (block is SelectableTextBlock &&
			    textBox.SelectableTextBlockStyle == TextBlockStyle.Normal)
			{
				drawBackgroundForTextBlock(gr, block, lineBounds);
			}
		}

		public override bool ShouldDrawDefaultSelection(TextBlock block)
		{
			// if the block is being edited then draw the text selection as usual
			if (block is SelectableTextBlock &&
				textBox.SelectableTextBlockStyle == TextBlockStyle.Normal && !isBlockBeingEdited(block))
				return false;

			return base.ShouldDrawDefaultSelection(block);
		}

		/// <summary>
		/// Extras go on the line where they are drawn. The glyph or status icon widens the left
		/// padding of a Head or single (Mono) line, and the close cross widens the right padding of
		/// a Tail or Mono line. Middle lines keep the plain 3/5. For example, a one-line contact
		/// with a status icon at a scale that leaves sizes unchanged gets left 3+12+3 = 18 and
		/// right 5+3+10 = 18.
		/// </summary>
		public override TextBlockPadding GetTextBlockPadding(TextBlock block, LineType lineType)
		{
			if (block is SelectableTextBlock &&
			    textBox.SelectableTextBlockStyle == TextBlockStyle.Normal)
			{
				int paddingLeft = SELECTABLETEXTBLOCK_PADDING;
				int paddingRight = SELECTABLETEXTBLOCK_PADDING_RIGHT;

				if (block is ContactTextBlock &&
				    (lineType == LineType.Head || lineType == LineType.Mono))
				{
					// increment the block's left padding if the glyph is
					// visible
					ContactTextBlock cblock = (ContactTextBlock)block;

					if (cblock.Contact.Type == ContactType.DistributionList)
					{
						if (textBox.ShowExpandableDistributionLists && cblock.Contact.Members.Any())
						{
							paddingLeft += getGlyphSize(block).Width + GLYPH_PADDING;
						}
					}
					else
					{
						Size onlineStatusSizeScaled = ScaleUtils.Scale(textBox, onlineStatusSize);

						if (textBox.ShowOnlineStatuses &&
							cblock.Contact.InstantMessengers.Count > 0 &&
						    cblock.status != OnlineStatus.Offline)
						{
							paddingLeft += onlineStatusSizeScaled.Width + ONLINE_STATUS_PADDING;
						}
					}
				}

				if (lineType == LineType.Tail || lineType == LineType.Mono)
				{
					// increase the right internal padding to match the close
					// button
					paddingRight += ONLINE_STATUS_PADDING + ScaleUtils.Scale(textBox, selectableTextBlockCloseSize);
				}

				return new TextBlockPadding(paddingLeft, paddingRight);
			}

			return base.GetTextBlockPadding(block, lineType);
		}

		public override TextBlockPadding GetTextBlockMargin(TextBlock block)
		{
			if (block is SelectableTextBlock &&
			    textBox.SelectableTextBlockStyle == TextBlockStyle.Normal)
			{
				// A right margin of 3 pixels separates adjacent pills.
				return new TextBlockPadding(0, ONLINE_STATUS_PADDING);
			}

			return base.GetTextBlockMargin(block);
		}

		public override Color GetBlockForeColor(TextBlock block)
		{
			// The hover color applies only outside edit mode, so text being edited keeps its
			// normal color.
			if (block is SelectableTextBlock &&
			    textBox.SelectableTextBlockStyle == TextBlockStyle.Normal &&
			    !isBlockBeingEdited(block))
			{
				ContactTextBlockActionHandler handler = textBox.TextBlockActionHandler as ContactTextBlockActionHandler;
				if (handler != null && handler.MouseOverTextBlock == block)
				{
					// set the block's foreground color to mouse over color
					return mouseOverTextBlockColor;
				}
			}

			return base.GetBlockForeColor(block);
		}

		public override FontStyle GetBlockFontStyle(TextBlock block)
		{
			if (block is SelectableTextBlock &&
				textBox.SelectableTextBlockStyle == TextBlockStyle.Link)
			{
				return FontStyle.Underline;
			}

			return base.GetBlockFontStyle(block);
		}

		private void drawDistributionListGlyph(Graphics gr, TextBlock block)
		{
			Rectangle glyphRect = getGlyphRect(block);

			if (glyphRenderer != null && VisualStyleRenderer.IsSupported)
			{
				glyphRenderer.DrawBackground(gr, glyphRect);
			}
			else
			{
				// Fallback glyph
				gr.FillRectangle(SystemBrushes.Window, glyphRect);
				gr.DrawRectangle(Pens.Black, glyphRect);
				gr.DrawLine(Pens.Black, glyphRect.Left + glyphRect.Width / 2,
						   glyphRect.Top + 2,
						   glyphRect.Left + glyphRect.Width / 2,
						   glyphRect.Bottom - 2);
				gr.DrawLine(Pens.Black, glyphRect.Left + 2,
						   glyphRect.Top + glyphRect.Height / 2,
						   glyphRect.Right - 2,
						   glyphRect.Top + glyphRect.Height / 2);
			}
		}
		
		private void drawOnlineStatus(Graphics gr, TextBlock block, OnlineStatus status)
		{
			// Smoothing is switched on only for the icon and set back to None afterwards.
			gr.SmoothingMode = SmoothingMode.HighQuality;

			Rectangle onlineStatusRect = getOnlineStatusRect(block);
			Bitmap bmp = OnlineStatusManager.GetOnlineStatusBitmap(status, onlineStatusRect.Size);
			gr.DrawImage(bmp, onlineStatusRect);

			gr.SmoothingMode = SmoothingMode.None;
		}

		/// <summary>
		/// Builds a rounded rectangle from four quarter arcs with a diameter of 4 at the corners.
		/// The height and right edge are reduced by 1 so the border pen stays inside lineBounds.
		/// Editing counts as selected for the color choice.
		/// </summary>
		private void drawBackgroundForTextBlock(Graphics gr, TextBlock block, Rectangle blockRect)
		{
			int radius = 4;
			int blockTop = blockRect.Top;
			int blockHeight = blockRect.Height - 1;
			int blockRight = blockRect.Right - 1;

			bool selected = isBlockSelected(block) || isBlockBeingEdited(block);

			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddArc(blockRect.Left, blockTop, radius, radius, 180, 90);
				path.AddArc(blockRight - radius, blockTop, radius, radius, 270, 90);
				path.AddArc(blockRight - radius, blockTop + blockHeight - radius, radius, radius, 0, 90);
				path.AddArc(blockRect.Left, blockTop + blockHeight - radius, radius, radius, 90, 90);
				path.CloseAllFigures();

				if (selected)
				{
					gr.FillPath(selectableBlockSelectedBackgroundBrush, path);
					gr.DrawPath(selectableBlockSelectedBorderPen, path);
				}
				else
				{
					gr.FillPath(selectableBlockBackgroundBrush, path);
					gr.DrawPath(selectableBlockBorderPen, path);
				}
			}
		}

		private void drawTextBlockCloseButton(Graphics gr, TextBlock block)
		{
			Rectangle closeButtonRect = getTextBlockCloseButtonRect(block);

			Color closeColor;
			ContactTextBlockActionHandler handler = textBox.TextBlockActionHandler as ContactTextBlockActionHandler;
			// The cross darkens only when the handler reports the pointer on this same block's
			// close area.
			if (handler != null && handler.MouseOverTextBlock == block && handler.MouseOverClose)
			{
				closeColor = Color.FromArgb(132, 172, 221);
			}
			else
			{
				closeColor = Color.FromArgb(172, 192, 241);
			}

			// The pen width is scaled, so the cross keeps its weight at higher DPI.
			using (Pen closeButtonPen = new Pen(closeColor, ScaleUtils.Scale(textBox, 2)))
			{
				gr.DrawLine(closeButtonPen,
							closeButtonRect.Left,
							closeButtonRect.Top,
							closeButtonRect.Right - 1,
							closeButtonRect.Bottom - 1);
				gr.DrawLine(closeButtonPen,
							closeButtonRect.Right - 1,
							closeButtonRect.Top,
							closeButtonRect.Left,
							closeButtonRect.Bottom - 1);
			}
		}

		/// <summary>
		/// On a single line, the cross sits at the block's right edge minus its size and the right
		/// padding, centered on the block's height. For example, with a right edge of 200 and a
		/// size of 10, x = 185. In a multiline box it is centered on the block's last line. With no
		/// lines, Rectangle.Empty is returned, so hit tests on it fail.
		/// </summary>
		internal Rectangle getTextBlockCloseButtonRect(TextBlock block)
		{
			int closeButtonSize = ScaleUtils.Scale(textBox, selectableTextBlockCloseSize);
			Rectangle blockBounds = getRelativeBlockBounds(block);

			if (!textBox.Multiline || block.MultilineLines.Count == 1)
			{
				return new Rectangle(blockBounds.Right - closeButtonSize - SELECTABLETEXTBLOCK_PADDING_RIGHT,
									blockBounds.Top + (block.Bounds.Height - closeButtonSize) / 2,
									closeButtonSize,
									closeButtonSize);
			}
			else if (block.MultilineLines.Count > 0)
			{
				Rectangle lineBounds = textBox.getLineRectangle(block, block.MultilineLines.Count - 1);

				return new Rectangle(lineBounds.Right - closeButtonSize - SELECTABLETEXTBLOCK_PADDING_RIGHT,
									lineBounds.Top + (lineBounds.Height - closeButtonSize) / 2,
									closeButtonSize,
									closeButtonSize);
			}

			return Rectangle.Empty;
		}

		internal Rectangle getGlyphRect(TextBlock block)
		{
			Size glyphSize = getGlyphSize(block);
			Rectangle lineRect = textBox.getLineRectangle(block, 0);

			// The glyph starts 3 pixels into the first line and is centered vertically on it.
			lineRect.X += GLYPH_PADDING;

			int y = lineRect.Top + (lineRect.Height - glyphSize.Height) / 2;

			return new Rectangle(lineRect.Left, y, glyphSize.Width, glyphSize.Height);
		}

		internal Size getGlyphSize(TextBlock block)
		{
			SizeF scaleFactor = ScaleUtils.GetScaleFactor(textBox);
			if (glyphRenderer != null)
			{
				if (!glyphSizeObtained || scaleFactor != glyphLastScaleFactor)
				{
					// Theme part size is measured in device pixels and then scaled by the current
					// factor.
					using (Graphics gr = textBox.CreateGraphics())
					{
						glyphSize = ScaleUtils.Scale(scaleFactor, gr, glyphRenderer.GetPartSize(gr, ThemeSizeType.Draw));
					}
					glyphSizeObtained = true;
					glyphLastScaleFactor = scaleFactor;
				}
			}

			return glyphSize;
		}

		internal Rectangle getOnlineStatusRect(TextBlock block)
		{
			// Positioned like the glyph: 3 pixels into the first line, vertically centered, using
			// the unscaled icon size.
			Size statusSize = onlineStatusSize;
			Rectangle lineRect = textBox.getLineRectangle(block, 0);

			lineRect.X += ONLINE_STATUS_PADDING;

			int y = lineRect.Top + (lineRect.Height - statusSize.Height) / 2;

			return new Rectangle(lineRect.Left, y, statusSize.Width, statusSize.Height);
		}
	}
}
