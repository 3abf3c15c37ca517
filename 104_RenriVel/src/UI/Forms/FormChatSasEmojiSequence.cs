/*
 * Builds a modal dialog that lays out each (emoji, description) pair of a SAS verification as a
 * large emoji above its caption, wrapping within a fixed width, and reports which of the two
 * answer buttons the user pressed. The static ShowEmojiSequence creates, shows and disposes the
 * form in one call.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Forms;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Shows the emoji sequence of an interactive (SAS) device verification and asks whether it
	/// matches the one on the other device: Yes confirms, No rejects.
	/// </summary>
	public class FormChatSasEmojiSequence : BaseForm
	{
		public FormChatSasEmojiSequence(IEnumerable<(string, string)> sasEmojiSequence)
		{
			this.Text = RenriVel.Resources.UI.Chat.MatrixVerificationRequestMessageTitle;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.AutoSize = true;
			// The form grows and shrinks to fit its content, so no fixed size is set.
			this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.Padding = new Padding(10);

			var layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 1, Dock = DockStyle.Fill };
			// Width is capped at 420 pixels while height 0 leaves it unlimited, so the text wraps
			// instead of widening the dialog.
			layout.Controls.Add(new Label { AutoSize = true, MaximumSize = new Size(420, 0), Text = RenriVel.Resources.UI.Chat.SasEmojiSequenceText });

			// Each emoji above its name, side by side.
			var emojiPanel = new FlowLayoutPanel { AutoSize = true, WrapContents = true, MaximumSize = new Size(420, 0) };
			foreach ((string emoji, string description) in sasEmojiSequence)
			{
				var cell = new TableLayoutPanel { AutoSize = true, ColumnCount = 1, Margin = new Padding(6) };
				// The emoji is drawn at 2.5 times the form's font size, e.g. 9 pt becomes 22.5 pt.
				cell.Controls.Add(new Label { AutoSize = true, Anchor = AnchorStyles.Top, Font = new Font(this.Font.FontFamily, this.Font.Size * 2.5f), Text = emoji });
				cell.Controls.Add(new Label { AutoSize = true, Anchor = AnchorStyles.Top, Text = description });
				emojiPanel.Controls.Add(cell);
			}
			layout.Controls.Add(emojiPanel);

			var buttons = new FlowLayoutPanel { AutoSize = true, Anchor = AnchorStyles.Right, FlowDirection = FlowDirection.RightToLeft };
			var buttonNo = new Button { AutoSize = true, Text = RenriVel.Resources.UI.Chat.SasEmojiNoMatch, DialogResult = DialogResult.No };
			var buttonYes = new Button { AutoSize = true, Text = RenriVel.Resources.UI.Chat.SasEmojiMatch, DialogResult = DialogResult.Yes };
			buttons.Controls.Add(buttonNo);
			buttons.Controls.Add(buttonYes);
			layout.Controls.Add(buttons);

			this.Controls.Add(layout);
			// Enter confirms the match and Escape rejects it.
			this.AcceptButton = buttonYes;
			this.CancelButton = buttonNo;
		}

		/// <summary>
		/// Shows the sequence modally over <paramref name="owner"/> and returns the user's answer.
		/// </summary>
		public static DialogResult ShowEmojiSequence(IWin32Window owner, IEnumerable<(string, string)> sasEmojiSequence)
		{
			using (var form = new FormChatSasEmojiSequence(sasEmojiSequence))
			{
				// Returns Yes or No from the buttons, or Cancel if the window is closed from its
				// title bar; the form is disposed either way.
				return form.ShowDialog(owner);
			}
		}
	}
}
