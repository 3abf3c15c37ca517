using System;
using static RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox;

namespace RenriVel.Common.UI.Controls.ControlTextBox
{
    /// <summary>
    /// A TextPosition instance represents a position within a <see cref="ControlTextBox"/>'s text.
    /// </summary>
    public struct TextPosition
    {
        private TextBlock textBlock;

        /// <summary>
        /// Gets the running text block this position belongs to.
        /// </summary>
        public TextBlock TextBlock { get { return this.textBlock; } }

        private int charIndex;
        /// <summary>
        /// Gets or sets the index of the character this position belongs to.
        /// </summary>
        public int CharIndex { get { return this.charIndex; } set { this.charIndex = value; } }

        /// <summary>
        /// Creates a new TextPosition object.
        /// </summary>
        /// <param name="textBlock">The running text block this position belongs to</param>
        /// <param name="charIndex">Index of the character this position belongs to.</param>
        public TextPosition(TextBlock textBlock, int charIndex)
        {
            this.textBlock = textBlock;
            this.charIndex = charIndex;
        }


        public static bool operator ==(TextPosition tp1, TextPosition tp2)
        {
            return tp1.Equals(tp2);
        }

        public static bool operator !=(TextPosition tp1, TextPosition tp2)
        {
            return !tp1.Equals(tp2);
        }

        public override int GetHashCode()
        {
            // Hashes on the index only; positions with equal indexes in different blocks share a
            // hash, which is consistent with Equals.
            return this.CharIndex;
        }

        public override bool Equals(object obj)
        {
            if (obj is TextPosition)
            {
                TextPosition tp = (TextPosition)obj;
                // Blocks are compared by reference, so equal-looking blocks that are different
                // instances give unequal positions.
                return tp.CharIndex == this.CharIndex && (object)tp.TextBlock == (object)this.TextBlock;
            }
            else
                return base.Equals(obj);
        }
    }
}
