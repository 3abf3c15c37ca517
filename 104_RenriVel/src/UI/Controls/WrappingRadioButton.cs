using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Provides a radio button that automatically wraps text like a label instead of extending beyond the right super of radio button
    /// while maintaining its recommended height
    /// </summary>
    public class WrappingRadioButton : RadioButtonEx
    {
        /// <summary>
        /// Static, so the chrome size measured by the first instance is shared by every radio
        /// button.
        /// </summary>
        private static Size bordersAndPadding = Size.Empty;
        private Size cachedSizeOfOneLineOfText = Size.Empty;
        private Size cachedSizeEmptyOfOneLineOfText = Size.Empty;
        /// <summary>
        /// Maps available text area to the resulting preferred size; cleared whenever text or font
        /// changes.
        /// </summary>
        Dictionary<Size, Size> preferredSizeHash = new Dictionary<Size, Size>(3);

        private bool isDirty = false;

        public WrappingRadioButton()
            : base()
        {
            AutoSize = true;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            isDirty = true;
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            isDirty = true;
        }

        private void CacheTextSize()
        {
            isDirty = false;
            preferredSizeHash.Clear();
            cachedSizeEmptyOfOneLineOfText = Size.Empty;
            if (string.IsNullOrEmpty(Text))
            {
                cachedSizeOfOneLineOfText = Size.Empty;
            }
            else
            {
                cachedSizeOfOneLineOfText = TextRenderer.MeasureText(Text, Font, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.WordBreak);
            }
        }

        /// <summary>
        /// Retrieves the size of a rectangular area into which a radio button
        /// that wraps text like a label instead of
        /// extending beyond the right super of radio button can be fitted.
        /// </summary>
        /// <param name="proposedSize">The custom-sized area for the control.</param>
        /// <returns>An ordered pair of type <see cref="T:System.Drawing.Size"/> representing the width and height of a rectangle.</returns>
        public override Size GetPreferredSize(Size proposedSize)
        {
            // Unlike the check box, this size is computed even when AutoSize is off.
            if (isDirty)
                CacheTextSize();

            if (bordersAndPadding.IsEmpty)
                bordersAndPadding = base.GetPreferredSize(proposedSize) - cachedSizeOfOneLineOfText;

            if (proposedSize == Size.Empty)
            {
                if (cachedSizeEmptyOfOneLineOfText.IsEmpty)
                    cachedSizeEmptyOfOneLineOfText = TextRenderer.MeasureText(Text, Font, Size.Empty, TextFormatFlags.WordBreak);
                return bordersAndPadding + cachedSizeEmptyOfOneLineOfText;
            }

            // A size this control already returned is accepted as is, so feeding the result back
            // does not shrink the text area again.
            if (preferredSizeHash.ContainsValue(proposedSize))
                return proposedSize;

            // With chrome 16x2, a proposal of 100x50 leaves 84x48 for wrapped text.
            Size trueProposed = proposedSize - bordersAndPadding;
            Size result;
            if (!preferredSizeHash.ContainsKey(trueProposed))
            {
                result = bordersAndPadding + TextRenderer.MeasureText(Text, Font, trueProposed, TextFormatFlags.WordBreak);
                preferredSizeHash[trueProposed] = result;
            }
            else
            {
                result = preferredSizeHash[trueProposed];
            }
            return result;
        }
    }
}
