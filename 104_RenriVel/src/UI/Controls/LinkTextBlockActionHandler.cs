using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Mail;
using static RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox;

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// Mouse actions on the links of a <see cref="ControlLinkTextBox"/>: the hand cursor over a link,
	/// and Ctrl+click opens it (a mail address in a new message, a web address in the browser); a
	/// plain click places the caret as in any text.
	/// </summary>
	public class LinkTextBlockActionHandler : TextBlockActionHandler
	{
		private readonly ControlLinkTextBox textBox;

		public LinkTextBlockActionHandler(ControlLinkTextBox textBox)
			: base(textBox)
		{
			this.textBox = textBox;
		}

		public override void MouseMove(TextBlock block, Point mouseLocation)
		{
			if (block is LinkTextBlock && (Control.ModifierKeys & Keys.Control) == Keys.Control)
			{
				textBox.Cursor = Cursors.Hand;
			}
			else
			{
				base.MouseMove(block, mouseLocation);
			}
		}

		public override bool MouseUp(TextBlock block, Point mouseLocation)
		{
			if (block is LinkTextBlock link && (Control.ModifierKeys & Keys.Control) == Keys.Control)
			{
				if (link.LinkType == ControlLinkTextBox.LinkType.Mail)
				{
					RenriVel.UI.Forms.formSendMail.CreateNew(MailAddress.Create(link.Link)).Show();
				}
				else
				{
					UIUtils.OpenUrl(link.Link);
				}
				return true;
			}
			return base.MouseUp(block, mouseLocation);
		}
	}
}
