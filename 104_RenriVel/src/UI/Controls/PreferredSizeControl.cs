/*
 * A user control sizes itself when AutoSize is on, using a size that subclasses supply through
 * GetPreferredSizeInternal. A zero dimension from that method falls back to the proposed or
 * current size, and the result is then clamped by the grow-only rule or by MinimumSize. Text and
 * font changes raise PreferredSizeChanged and then resize the control, either directly or through
 * its parent's layout.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls
{
    public class PreferredSizeControl : AutomationViewUserControl
    {
        #region Public Override Methods

        public override Size GetPreferredSize(Size proposedSize)
        {
            // The base UserControl implementation does not consider the minimum size
            if (!AutoSize)
                return proposedSize;

            Size preferredSize = GetPreferredSizeInternal(proposedSize);

            // If PreferredSize does not fill in width or height, substitute proposed/current
            if (preferredSize.Width == 0)
                preferredSize.Width = proposedSize.Width < int.MaxValue ? proposedSize.Width : Width;
            if (preferredSize.Height == 0)
                preferredSize.Height = proposedSize.Height < int.MaxValue ? proposedSize.Height : Height;

            // Respect current size if it is greater and the mode is set to grow only
            if (AutoSizeMode == AutoSizeMode.GrowOnly)
                preferredSize = new Size(Math.Max(preferredSize.Width, Width), Math.Max(preferredSize.Height, Height));
            else
                preferredSize = new Size(Math.Max(preferredSize.Width, MinimumSize.Width), Math.Max(preferredSize.Height, MinimumSize.Height));

            return preferredSize;
        }

        #endregion Public Override Methods

        #region PreferredSize

        public void ResetPreferredSize()
        {
            OnPreferredSizeChanged(new EventArgs());
        }

        /// <summary>
        /// A zero dimension means unspecified, so this base version makes both dimensions fall
        /// back.
        /// </summary>
        protected virtual Size GetPreferredSizeInternal(Size proposedSize)
        {
            return Size.Empty;
        }

        #endregion PreferredSize

        protected virtual void OnPreferredSizeChanged(EventArgs e)
        {
            if (PreferredSizeChanged != null)
                PreferredSizeChanged(this, e);

            if (AutoSize)
            {
                // Snap to the new preferred size, directly or through the parent's layout.
                if (Parent == null)
                {
                    // With no parent, no layout pass would run, so the size is assigned here.
                    Size = PreferredSize;
                    return;
                }

                // The "PreferredSize" string names the changed property for the parent's layout
                // event.
                Parent.PerformLayout(this, "PreferredSize");
            }
        }

        public event EventHandler PreferredSizeChanged;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            if (AutoSize)
                ResetPreferredSize();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            if (AutoSize)
                ResetPreferredSize();
        }
    }
}
