/*
 * Draws link text box blocks, giving a StyledTextBlock its own color when that color is not empty
 * and underlining it when flagged; every other case uses the base renderer's color and style.
 */
using RenriVel.Common.UI.Controls.ControlTextBox;
using System.Drawing;

namespace RenriVel.UI.Controls
{
	class LinkTextBlockRenderer : TextBlockRenderer
	{
		public LinkTextBlockRenderer(ControlLinkTextBox textBox)
			: base(textBox)
		{
		}

		public override Color GetBlockForeColor(TextBlock block)
		{
			if (block is StyledTextBlock)
			{
				if (!((StyledTextBlock)block).Color.IsEmpty)
				{
					return ((StyledTextBlock)block).Color;
				}
			}

			return base.GetBlockForeColor(block);
		}

		public override FontStyle GetBlockFontStyle(TextBlock block)
		{
			if (block is StyledTextBlock && ((StyledTextBlock)block).Underlined)
			{
				return FontStyle.Underline;
			}

			return base.GetBlockFontStyle(block);
		}
	}
}
