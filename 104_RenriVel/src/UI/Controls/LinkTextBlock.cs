/*
 * An underlined, fixed-blue styled text block that carries a link target and its link type.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using RenriVel.Common.UI.Controls.ControlTextBox;

namespace RenriVel.UI.Controls
{
	public class LinkTextBlock : StyledTextBlock
	{
		ControlLinkTextBox.LinkType linkType;
		string link;
		static Color linkBlue = Color.FromArgb(17, 82, 156);

		public ControlLinkTextBox.LinkType LinkType
		{
			get { return linkType; }
		}

		public string Link
		{
			get { return link; }
		}

		public LinkTextBlock(string linkText, string link, ControlLinkTextBox.LinkType type)
		{
			this.Text = linkText;
			this.linkType = type;
			this.link = link;
			Color = linkBlue;
			Underlined = true;
		}

		public override bool TextEquals(TextBlock block)
		{
			// Two link blocks match only when Equals holds for them and their Link strings are
			// equal; any other block uses the base comparison.
			if (block is LinkTextBlock) {
				return (this.Equals(block) && link.Equals(((LinkTextBlock)block).Link));
			} else {
				return base.TextEquals(block);
			}
		}
	}
}
