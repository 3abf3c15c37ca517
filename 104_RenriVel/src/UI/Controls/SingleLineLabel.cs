/*
 * Label that draws its text on one line and reports a preferred height of one font line, kept
 * current when the font changes. Painting uses the flags Label itself builds, with word breaking
 * removed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Represents a label with fixed height
    /// </summary>
    public class SingleLineLabel : Label
    {
        private int fontHeight;

        public SingleLineLabel()
        {
            fontHeight = Font.Height;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle r = ClientRectangle;
            r.Inflate(new Size(-Padding.Left, -Padding.Right));
            // Reflection calls Label's non-public CreateTextFormatFlags to get the same alignment
            // and other flags the base Label uses.
            TextFormatFlags flags = (TextFormatFlags)typeof(Label).InvokeMember("CreateTextFormatFlags", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod, null, this, new object[0]);
            flags &= ~(TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl);
            TextRenderer.DrawText(e.Graphics, Text, Font, r, ForeColor, flags);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            fontHeight = Font.Height;
        }

        public override System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize)
        {
            // Only the width comes from the base Label; the height is always one line of the
            // current font.
            return new System.Drawing.Size(base.GetPreferredSize(proposedSize).Width, fontHeight);
        }

    }
}
