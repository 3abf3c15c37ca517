/*
 * Holds three style settings on top of TextBlock: an underline flag, a cursor that starts as the
 * hand cursor, and a color. The properties only store and return these values.
 */
using System.Drawing;
using System.Windows.Forms;
using static RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox;

namespace RenriVel.Common.UI.Controls.ControlTextBox
{
    public class StyledTextBlock : TextBlock
    {
        private bool underlined;
        private Cursor cursor = Cursors.Hand;
        /// <summary>
        /// Starts as Color.Empty until a caller assigns a color.
        /// </summary>
        private Color color = Color.Empty;

        public bool Underlined
        {
            get { return underlined; }
            set { underlined = value; }
        }

        public Cursor Cursor
        {
            get { return cursor; }
            set { cursor = value; }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }
    }
}
