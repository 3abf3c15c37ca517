/*
 * Arranges up to three child controls in one row: OtherControl on the left, an optional
 * ButtonControl just after it, and CategoryControl placed toward the right. The three are plain
 * properties assigned by the owner, and layout does nothing until both CategoryControl and
 * OtherControl are set. OnLayout first reserves room for the left control and the button, lets the
 * category control take its preferred width within what is left, then hides the button when it no
 * longer fits. When the left control is a controlHeader, its width is trimmed to the measured
 * subject text and the header is shifted so its text box lines up vertically with the button.
 */
using System.Linq;
using System.Windows.Forms;
using System;
using System.Drawing;
using System.ComponentModel;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Themes;
using System.ComponentModel.Design;
using RenriVel.Storage;
using RenriVel.Contact;
using RenriVel.Storage.Application.Contact;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.IM;

namespace RenriVel.UI.Controls
{
    public class ControlCategoryContainer : RenriVel.Common.UI.Controls.PreferredSizeControl
    {
        [DefaultValue(null)]
        public ControlCategoryClouds CategoryControl
        {
            get;
            set;
        }

        /// <summary>
        /// Minimum width, in unscaled pixels, kept for OtherControl; OnLayout scales it for the
        /// control's DPI before use.
        /// </summary>
        [DefaultValue(100)]
        public int OtherControlMinSize { get; set; } = 100;

        [DefaultValue(null)]
        public Control OtherControl
        {
            get;
            set;
        }

        [DefaultValue(null)]
        public Control ButtonControl
        {
            get;
            set;
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            if (CategoryControl is not null && OtherControl is not null)
            {
                var minOtherWidth = ScaleUtils.Scale(this, OtherControlMinSize);

                // A zero-by-zero proposal asks each child for its unconstrained size.
                var otherSize = OtherControl.GetPreferredSize(new Size(0, 0));
                var buttonSize = ButtonControl is not null ? ButtonControl.GetPreferredSize(new Size(0, 0)) : Size.Empty;

                // Some controls report zero preferred width. For a text box the width is estimated
                // from its measured text plus padding and margin, and for a TableLayoutPanelEx
                // from its children laid side by side. Other control types keep the zero width.
                if (otherSize.Width == 0)
                {
                    if (OtherControl is ControlTextBox txt)
                    {
                        otherSize = new Size(
                            TextRenderer.MeasureText(txt.Text, txt.Font).Width + txt.Padding.Horizontal + txt.Margin.Horizontal,
                            Math.Max(otherSize.Height, txt.Height)
                        );
                    }
                    else if (OtherControl is TableLayoutPanelEx table)
                    {
                        // Starts from the panel's own padding, then adds each child's width and
                        // horizontal margin and keeps the tallest child plus its vertical margin.
                        var groupSize = new Size(table.Padding.Horizontal, table.Padding.Vertical);

                        foreach (Control c in table.Controls)
                        {
                            var subSize = c.GetPreferredSize(Size.Empty);
                            if (subSize.Width == 0)
                            {
                                if (c is ControlTextBox txt2)
                                {
                                    subSize = new Size(TextRenderer.MeasureText(txt2.Text, txt2.Font).Width + txt2.Padding.Horizontal + txt2.Margin.Horizontal, Math.Max(subSize.Height, txt2.Height));
                                }
                            }
                            groupSize.Width += subSize.Width + c.Margin.Horizontal;
                            groupSize.Height = Math.Max(groupSize.Height, subSize.Height + c.Margin.Vertical);
                        }

                        otherSize = new Size(groupSize.Width, Math.Max(otherSize.Height, groupSize.Height));
                    }
                }

                // Total width the children may share once this control's padding and each child's
                // horizontal margin are taken out.
                var minimumWidthForOthers = Width - Padding.Horizontal - CategoryControl.Margin.Horizontal - OtherControl.Margin.Horizontal - (ButtonControl is not null ? ButtonControl.Margin.Horizontal : 0);
                // Room reserved for the left side: the larger of the scaled minimum and the left
                // control's preferred width, plus the button's width.
                var minTotalWidthAvailableForOther = Math.Max(minOtherWidth, otherSize.Width) + buttonSize.Width;

                // Whatever is left caps the category control's preferred width. Example: shared
                // width 500, scaled minimum 100, left preferred 80 and button 30 give 130 reserved
                // and a cap of 370.
                var maximumWidthForCategories = minimumWidthForOthers - minTotalWidthAvailableForOther;

                // A hidden category control takes no width.
                var size = CategoryControl.Visible ? CategoryControl.GetPreferredSize(new Size(maximumWidthForCategories,0)) : Size.Empty;
                var subjectTailWidth = 0;
                var subjectTailPadding = 0;

                // For a controlHeader, the tail width marks where its subject text ends: the
                // measured Subject width plus the first text box's right padding, right margin and
                // left offset, so the button can sit right after the text.
                if (OtherControl is controlHeader header && header.Controls.OfType<ControlTextBox>().FirstOrDefault() is ControlTextBox headerSubjectControl) {
                    var headerSubjectWidth = TextRenderer.MeasureText(header.Subject, headerSubjectControl.Font);
                    subjectTailPadding = header.HeaderRightPadding;
                    subjectTailWidth = headerSubjectWidth.Width + headerSubjectControl.Padding.Right + headerSubjectControl.Margin.Right + headerSubjectControl.Left;
                }

                if (ButtonControl is not null)
                {
                    // The button stays visible only when, after the categories and the button, at
                    // least the scaled minimum is still left for the left control. Continuing the
                    // example with categories at 250: 500 - 250 - 30 = 220, which is at least 100,
                    // so the button shows.
                    bool collide = minimumWidthForOthers - size.Width - buttonSize.Width >= minOtherWidth;
                    ButtonControl.Visible = collide;
                    // The header's right padding is applied to this control only while the button
                    // is hidden; with the button shown it is zero. Padding is assigned only when
                    // the value changes.
                    subjectTailPadding = collide ? 0 : subjectTailPadding;

                    if (Padding.Right != subjectTailPadding)
                    {
                        var oldPadding = Padding;
                        oldPadding.Right = subjectTailPadding;
                        Padding = oldPadding;
                    }

                    // With the button hidden, neither the subject-tail width nor the button's
                    // width is held back, so the left control takes all the remaining width.
                    if (!collide) {
                        subjectTailWidth = 0;
                        buttonSize = Size.Empty;
                    }
                }


                // Clamped at zero so a wide category control cannot give the left control a
                // negative width.
                var maxSubjectWidth = Math.Max(0, minimumWidthForOthers - size.Width - buttonSize.Width);
                // A known subject tail narrows the left control to its text, but never past the
                // width left over. In the example a 150-pixel tail gives 150, while with no tail
                // the control gets all 220.
                var subjectWidth = subjectTailWidth > 0 ? Math.Min(subjectTailWidth, maxSubjectWidth) : maxSubjectWidth; 
                
                var otherLocation = new Rectangle(Padding.Left + OtherControl.Margin.Left,
                   Padding.Top + (Height - OtherControl.Margin.Vertical - otherSize.Height) / 2 + OtherControl.Margin.Top,
                   subjectWidth, otherSize.Height);

                if (ButtonControl?.Visible ?? false)
                {
                    // The button follows the left control's right edge and is centred vertically
                    // inside the padded height.
                    ButtonControl.Bounds = new Rectangle(otherLocation.Right + ButtonControl.Margin.Left,
                        Padding.Top +
                        ((Height - Padding.Vertical) - ButtonControl.Margin.Vertical - buttonSize.Height) / 2 +
                        ButtonControl.Margin.Top,
                        buttonSize.Width, buttonSize.Height);
                }
                
                // The category control's x is computed from Right minus its width and horizontal
                // margin, and it is centred vertically like the left control.
                var categoryLocation = new Rectangle(Right - size.Width - CategoryControl.Margin.Horizontal, Padding.Top + (Height - CategoryControl.Margin.Vertical - size.Height) / 2 + CategoryControl.Margin.Top, size.Width, size.Height);
                
                // Bounds are assigned only after every size has been worked out.
                OtherControl.Bounds = otherLocation;
                CategoryControl.Bounds = categoryLocation;

                if (OtherControl is controlHeader header2 && header2.Controls.OfType<ControlTextBox>().FirstOrDefault() is ControlTextBox headerSubjectControl2
                    && headerSubjectControl2.Parent is Control headerSubjectParent
                    && ButtonControl?.Parent is Control buttonParent)
                {
                    // Moves the header up or down by the screen-space difference between the
                    // centre of its subject text box and the centre of the button. This puts both
                    // on one horizontal line even though they have different parents.
                    header2.Top -= (headerSubjectParent.PointToScreen(headerSubjectControl2.Bounds.Mid()).Y - buttonParent.PointToScreen(ButtonControl.Bounds.Mid()).Y);
                }
            }
        }

        /// <summary>
        /// Places all present children in one row: widths plus horizontal margins are summed, and
        /// the height is the tallest child plus its vertical margins, with this control's padding
        /// added around both. Each child receives the same proposed size.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            var width = 0;
            var height = 0;

            if (CategoryControl is not null)
            {
                var s = CategoryControl.GetPreferredSize(proposedSize);
                width += s.Width + CategoryControl.Margin.Horizontal;
                height += s.Height + CategoryControl.Margin.Vertical;
            }
            if (OtherControl is not null)
            {
                var s = OtherControl.GetPreferredSize(proposedSize);
                width += s.Width + OtherControl.Margin.Horizontal;
                height = Math.Max(height, s.Height + OtherControl.Margin.Vertical);
            }
            if (ButtonControl is not null)
            {
                var s = ButtonControl.GetPreferredSize(proposedSize);
                width += s.Width + ButtonControl.Margin.Horizontal;
                height = Math.Max(height, s.Height + ButtonControl.Margin.Vertical);
            }

            return new Size(Padding.Horizontal + width, Padding.Vertical + height);
        }
    }

}
