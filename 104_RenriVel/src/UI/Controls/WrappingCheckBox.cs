using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Provides a check box that automatically wraps text like a label instead of extending beyond the right super of check box
    /// while maintaining its recommended height
    /// </summary>
    public class WrappingCheckBox : CheckBoxEx
    {
        /// <summary>
        /// Static, so the chrome size measured by the first instance is shared by every check box,
        /// whatever its font or check alignment.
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

        [DefaultValue(true)]
        public override bool AutoSize
        {
            get { return base.AutoSize; }
            set { base.AutoSize = value; }
        }

        [DefaultValue(ContentAlignment.TopLeft)]
        public new ContentAlignment CheckAlign
        {
            get { return base.CheckAlign; }
            set { base.CheckAlign = value; }
        }

        public WrappingCheckBox()
            : base()
        {
            AutoSize = true;
            CheckAlign = ContentAlignment.TopLeft;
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
            // Empty text gives a zero text size, so the first measurement takes the whole base
            // size as chrome.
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
        /// Retrieves the size of a rectangular area into which a check box
        /// that wraps text like a label instead of
        /// extending beyond the right super of check box can be fitted.
        /// </summary>
        /// <param name="proposedSize">The custom-sized area for the control.</param>
        /// <returns>An ordered pair of type <see cref="T:System.Drawing.Size"/> representing the width and height of a rectangle.</returns>
        public override Size GetPreferredSize(Size proposedSize)
        {
            if (!AutoSize)
                return base.GetPreferredSize(proposedSize);

            if (isDirty)
                CacheTextSize();

            if (bordersAndPadding.IsEmpty)
                bordersAndPadding = base.GetPreferredSize(proposedSize) - cachedSizeOfOneLineOfText;

            // An empty proposal means no constraint, so the text is measured on one line.
            if (proposedSize == Size.Empty)
            {
                if (cachedSizeEmptyOfOneLineOfText.IsEmpty)
                    cachedSizeEmptyOfOneLineOfText = TextRenderer.MeasureText(Text, Font, Size.Empty, TextFormatFlags.Default);
                return bordersAndPadding + cachedSizeEmptyOfOneLineOfText;
            }

            // A size this control already returned is accepted as is, so layout passes that feed
            // back the result do not shrink the text area again.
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
