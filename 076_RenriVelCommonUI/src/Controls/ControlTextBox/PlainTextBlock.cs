/*
 * A TextBlock with no behaviour of its own; its constructors set Text to the given string or to an
 * empty string.
 */
using static RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox;
namespace RenriVel.Common.UI.Controls.ControlTextBox
{
    public class PlainTextBlock : TextBlock
    {
        public PlainTextBlock(string text)
        {
            Text = text;
        }

        public PlainTextBlock()
        {
            Text = string.Empty;
        }
    }
}
