/*
 * Before text is inserted, every selectable chip is turned into plain text with the same
 * characters, so the box holds only plain text.
 */
using RenriVel.Common.UI.Controls.ControlTextBox;
using System.Windows.Forms;
using RenriVel.UI.Controls.TextBox;

namespace RenriVel.UI.Controls
{
	public class ControlUriTextBox : ControlContactTextBox
	{
		protected override void beforeInsertString(string str)
		{
			for (int x = 0; x < textBlocks.Count; x++) {
				if (textBlocks[x] is SelectableTextBlock) {
					TextBlock block = new PlainTextBlock(textBlocks[x].Text);
					// A selection start inside a replaced chip moves to the same character index
					// in the new plain block, and any edit of that chip ends.
					if (selectionManager.SelStart.TextBlock == textBlocks[x]) {
						selectionManager.SetSelection(new TextPosition(block, selectionManager.SelStart.CharIndex));
					}
					if (isBlockBeingEdited(textBlocks[x])) {
						setEditedTextBlock(null);
					}
					textBlocks[x] = block;
				}
			}
		}
	}
}
