using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlTextBox
{
    /// <summary>
    /// Answers mouse actions on the text blocks of a <see cref="ControlTextBox"/>. The text box asks its handler first;
    /// a press, release or double click the handler takes (returns true) is not handled further by the text box.
    /// Text boxes with their own block actions derive from it.
    /// </summary>
    public class TextBlockActionHandler
    {
        private readonly ControlTextBox textBox;

        public TextBlockActionHandler(ControlTextBox textBox)
        {
            this.textBox = textBox;
        }

        /// <summary>
        /// Sets the cursor for the block under the pointer: the arrow over a bubble not being edited (a click selects
        /// it rather than placing a caret), the block's own cursor over a styled block, else the text cursor.
        /// </summary>
        public virtual void MouseMove(TextBlock block, Point mouseLocation)
        {
            if (block is SelectableTextBlock && !isBlockBeingEdited(block))
            {
                textBox.Cursor = Cursors.Default;
            }
            else if (block is StyledTextBlock)
            {
                textBox.Cursor = ((StyledTextBlock)block).Cursor;
            }
            else
            {
                textBox.Cursor = Cursors.IBeam;
            }
        }

        /// <summary>
        /// Called when the pointer leaves the text box; the text box clears its own hover state itself.
        /// </summary>
        public virtual void MouseLeave()
        {
        }

        /// <summary>
        /// Returns true when the press on <paramref name="block"/> is fully handled; the text box then skips its own handling.
        /// </summary>
        public virtual bool MouseDown(TextBlock block, Point mouseLocation)
        {
            return false;
        }

        /// <summary>
        /// Returns true when the release on <paramref name="block"/> is fully handled; the text box then skips its own handling.
        /// </summary>
        public virtual bool MouseUp(TextBlock block, Point mouseLocation)
        {
            return false;
        }

        /// <summary>
        /// Returns true when the double click on <paramref name="block"/> is fully handled; the text box then skips its own handling.
        /// </summary>
        public virtual bool MouseDoubleClick(TextBlock block, Point mouseLocation)
        {
            return false;
        }

        protected bool isBlockBeingEdited(TextBlock block)
        {
            return textBox.isBlockBeingEdited(block);
        }

        protected void removeTextBlocks(List<TextBlock> list)
        {
            textBox.removeTextBlocks(list, true);
        }

        protected void insertTextBlocks(List<TextBlock> list)
        {
            textBox.addOrInsertTextBlocks(list, true);
        }
    }
}
