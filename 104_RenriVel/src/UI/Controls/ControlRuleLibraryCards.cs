/*
 * Shows rule templates as a read-only, single-select grid of fixed-size cards, each drawn with a
 * rounded background, a bold title, a dot when the template is in use, and a wrapped description.
 * Arrow keys pressed at an edge of the grid are not handled here; they raise NavigateToNextGroup
 * or NavigateToPreviousGroup with a callback that the listener runs on the neighbouring grid to
 * place focus there. Changes of the focused card after a focus change, mouse-up or key-up go
 * through one check, so SelectedTemplateChanged fires once per new template. GetPreferredHeight
 * lets a parent size the grid for a given width before laying it out.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Themes;

namespace RenriVel.UI.Controls
{
    public sealed class ControlRuleLibraryCards : ControlItemCards<RuleLibraryTemplateItem>
    {
        /// <summary>
        /// The argument is a callback that the handler runs on the target cards control to put
        /// focus at the matching position there.
        /// </summary>
        public event EventHandler<Action<ControlRuleLibraryCards>> NavigateToNextGroup;
        public event EventHandler<Action<ControlRuleLibraryCards>> NavigateToPreviousGroup;
        /// <summary>
        /// Template for which SelectedTemplateChanged was last raised; compared by reference so
        /// repeated checks fire the event once per change.
        /// </summary>
        private RuleLibraryTemplateItem lastNotifiedTemplate;

        public ControlRuleLibraryCards()
        {
            AllowDeselect = false;
            AllowRoundedCorners = true;
            CardsHorizontalSpace = 14;
            CardsVerticalSpace = 14;
            CardSize = new Size(290, 110);
            HandleShortcuts = false;
            MultiSelect = false;
            ReadOnly = true;
            RestoreLastSelectedItem = false;
            ShowNoItemsText = false;
            StretchItems = false;

            FocusedItemChanged += (_, _) => NotifySelectionChanged();
        }

        [Browsable(false)]
        public RuleLibraryTemplateItem SelectedTemplate => FocusedItem;

        public event EventHandler SelectedTemplateChanged;

        /// <summary>
        /// Cards are shown in list order, which is also the order the index-based keyboard
        /// navigation below relies on.
        /// </summary>
        public void SetTemplates(IList<RuleLibraryTemplateItem> templates)
        {
            SetItemList(new BindableList<RuleLibraryTemplateItem>(templates));
        }

        /// <summary>
        /// Resetting lastNotifiedTemplate means that focusing the same template again later still
        /// raises SelectedTemplateChanged; this method itself raises no event.
        /// </summary>
        public void ClearCurrentSelection()
        {
            selectedItems.Clear();
            setFocusedItem(null, false);
            lastNotifiedTemplate = null;
            Invalidate();
        }

        protected override string GetItemText(RuleLibraryTemplateItem item)
        {
            return item.Name;
        }

        /// <summary>
        /// A selected card uses a different background depending on whether the control has focus,
        /// so a selection in an unfocused grid looks inactive.
        /// </summary>
        protected override void DrawItem(Graphics gr, RuleLibraryTemplateItem item, Rectangle itemRectangle)
        {
            SolidBrush backgroundBrush = SelectedItems.Contains(item)
                ? (Focused ? brushSelectedCardBackground : brushSelectedInactiveCardBackground)
                : brushCardBackground;

            Pen borderPen = SelectedItems.Contains(item) ? penSelectedCardBorder : penCardBorder;

            var smoothingMode = gr.SmoothingMode;
            gr.SmoothingMode = SmoothingMode.AntiAlias;
            int radius = AllowRoundedCorners ? RoundedCornerRadius : 0;
            // Width and height shrink by one pixel so the right and bottom border strokes stay
            // inside the item rectangle.
            var cardRect = new RectangleF(itemRectangle.X, itemRectangle.Y, itemRectangle.Width - 1, itemRectangle.Height - 1);
            ExtendedGraphics.FillRoundRectangle(gr, backgroundBrush, cardRect, radius);
            ExtendedGraphics.DrawRoundRectangle(gr, borderPen, Rectangle.Truncate(cardRect), radius);
            // The Graphics object is shared by every card, so the caller's smoothing mode is put
            // back before text is drawn.
            gr.SmoothingMode = smoothingMode;

            int margin = ScaleUtils.Scale(this, 16);
            var contentRect = Rectangle.Inflate(itemRectangle, -margin, -margin);

            Font titleFont = boldFont ?? Font;
            int titleHeight = titleFont.Height;
            int indicatorSize = ScaleUtils.Scale(this, 10);
            int indicatorSpacing = ScaleUtils.Scale(this, 4);
            // Room for the in-use dot is taken from the title; with a scale factor of 1 and a
            // 290-pixel item, 290 - 2*16 = 258, and a used template leaves 258 - 14 = 244 for the
            // title.
            int titleWidth = contentRect.Width - (item.IsUsed ? indicatorSize + indicatorSpacing : 0);

            TextRenderer.DrawText(
                gr,
                item.Name,
                titleFont,
                new Rectangle(contentRect.X, contentRect.Y, titleWidth, titleHeight),
                ForeColor,
                TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding);

            if (item.IsUsed)
            {
                // Dot colour comes from the active theme's Link colour; the brush is created and
                // disposed on each draw.
                using (var indicatorBrush = new SolidBrush(ThemeManager.Instance.GetActiveTheme(this).Link))
                {
                    // The dot sits at the right edge of the content area, moved down by the
                    // spacing value so it lines up with the title text.
                    var indicatorRect = new Rectangle(contentRect.Right - indicatorSize, contentRect.Y + indicatorSpacing, indicatorSize, indicatorSize);
                    gr.SmoothingMode = SmoothingMode.AntiAlias;
                    gr.FillEllipse(indicatorBrush, indicatorRect);
                    gr.SmoothingMode = smoothingMode;
                }
            }

            // The description begins 8 scaled pixels below the title and takes the remaining
            // height; WordBreak with EndEllipsis cuts overflowing text with an ellipsis.
            var descriptionRect = new Rectangle(
                contentRect.X,
                contentRect.Y + titleHeight + ScaleUtils.Scale(this, 8),
                contentRect.Width,
                contentRect.Height - titleHeight - ScaleUtils.Scale(this, 8));

            Color descriptionColor = ForeColor;

            TextRenderer.DrawText(
                gr,
                item.Description,
                Font,
                descriptionRect,
                descriptionColor,
                TextFormatFlags.Left | TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);

            // A double-click on empty space, with no focused card, is not forwarded as an item
            // double-click.
            if (FocusedItem != null)
            {
                OnItemDoubleClicked(e);
            }
        }

        /// <summary>
        /// Edge keys are turned into group navigation. With 3 columns and 7 items, index 5 is
        /// column 2: Down gives 5+3=8 &gt;= 7, so the next group gets focus in its first row at
        /// column 2; index 1 with Up gives 1-3 &lt; 0, so the previous group gets its last row at
        /// column 1. These cases return true even with no subscriber, so the key is consumed.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (itemList is { Count: > 0 } && FocusedItem != null)
            {
                int columnsCount = GetCurrentColumnsCount();
                int focusedIndex = itemList.IndexOf(FocusedItem);
                int column = focusedIndex % columnsCount;

                switch (keyData & Keys.KeyCode)
                {
                    case Keys.Down when (focusedIndex + columnsCount) >= itemList.Count:
                        NavigateToNextGroup?.Invoke(this, cards => cards.FocusItemInFirstRow(column));
                        return true;

                    case Keys.Right when focusedIndex == itemList.Count - 1:
                        NavigateToNextGroup?.Invoke(this, cards => cards.FocusFirstItem());
                        return true;

                    case Keys.Up when (focusedIndex - columnsCount) < 0:
                        NavigateToPreviousGroup?.Invoke(this, cards => cards.FocusItemInLastRow(column));
                        return true;

                    case Keys.Left when focusedIndex == 0:
                        NavigateToPreviousGroup?.Invoke(this, cards => cards.FocusLastItem());
                        return true;
                }
            }

            // Keys not taken above go to the base handling; when it handles one and this control
            // has focus, the focused card is scrolled into view in the outer panel.
            if (!base.ProcessDialogKey(keyData))
            {
                return false;
            }

            if (Focused)
            {
                EnsureFocusedItemVisible();
            }

            return true;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            // Focus gained through a mouse click does not scroll the outer panel; focus from the
            // keyboard does.
            if (Control.MouseButtons == MouseButtons.None)
            {
                EnsureFocusedItemVisible();
            }
        }

        protected override void Select(bool directed, bool forward)
        {
            base.Select(directed, forward);

            // Only when reached by Tab or a directed move, with nothing focused yet, does the
            // first card receive focus.
            if (!directed || FocusedItem != null)
            {
                return;
            }

            FocusFirstItem();
        }

        public void FocusFirstItem()
        {
            FocusItem(0);
        }

        public void FocusLastItem()
        {
            FocusItem(ItemsCount - 1);
        }

        /// <summary>
        /// In the first row an index equals its column; a shorter group clamps to its last item, so
        /// column 2 in a two-item group gives index 1.
        /// </summary>
        public void FocusItemInFirstRow(int column)
        {
            if (itemList == null || itemList.Count == 0)
            {
                return;
            }

            FocusItem(Math.Min(column, itemList.Count - 1));
        }

        /// <summary>
        /// The last row starts at floor((count-1)/columns)*columns. With 7 items and 3 columns that
        /// is 6; column 2 gives 8, which is past the end, so one row up gives 5. With 2 items and 3
        /// columns, column 2 gives 2, then -1, so the last item is used instead.
        /// </summary>
        public void FocusItemInLastRow(int column)
        {
            if (itemList == null || itemList.Count == 0)
            {
                return;
            }

            int columnsCount = GetCurrentColumnsCount();
            int index = ((itemList.Count - 1) / columnsCount) * columnsCount + Math.Min(column, columnsCount - 1);

            if (index >= itemList.Count)
            {
                index -= columnsCount;
            }

            FocusItem(index < 0 ? itemList.Count - 1 : index);
        }

        /// <summary>
        /// Out-of-range indexes, including -1 from FocusLastItem on an empty list, are ignored. The
        /// item is scrolled to inside the grid and the control focused before the outer panel is
        /// asked to show its bounds.
        /// </summary>
        private void FocusItem(int index)
        {
            if (itemList == null || index < 0 || index >= itemList.Count)
            {
                return;
            }

            setFocusedItem(itemList[index], true);
            selectionMark = index;
            ScrollToItem(itemList[index]);
            Focus();
            EnsureFocusedItemVisible();
            Invalidate();
        }

        /// <summary>
        /// Only the nearest ScrollPanel ancestor is asked to scroll; an item with empty bounds, or
        /// no such ancestor, leaves scrolling unchanged.
        /// </summary>
        private void EnsureFocusedItemVisible()
        {
            if (FocusedItem == null)
            {
                return;
            }

            var itemRect = getItemBounds(FocusedItem);

            if (itemRect.IsEmpty)
            {
                return;
            }

            for (Control parent = Parent; parent != null; parent = parent.Parent)
            {
                if (parent is RenriVel.Common.UI.Controls.ScrollPanel scrollPanel)
                {
                    scrollPanel.EnsureVisible(this, itemRect);
                    return;
                }
            }
        }

        private int GetCurrentColumnsCount()
        {
            // At least one column is returned, so the modulo and division in the navigation code
            // never divide by zero.
            return Math.Max(GetColumnsCount(Width - Padding.Horizontal - 1), 1);
        }

        /// <summary>
        /// Height is computed from the given width rather than the current Width. With a scale
        /// factor of 1, zero padding and width 920: columns = 1 + (920-1-290)/304 = 3; 7 items give
        /// 3 rows, so 3*110 + 2*14 = 358.
        /// </summary>
        public int GetPreferredHeight(int width)
        {
            int itemsCount = ItemsCount;

            if (itemsCount == 0)
            {
                return Padding.Vertical;
            }

            int cardWidth = ScaleUtils.Scale(this, CardSize.Width);
            int cardHeight = ScaleUtils.Scale(this, CardSize.Height);
            int horizontalSpace = ScaleUtils.Scale(this, CardsHorizontalSpace);
            int verticalSpace = ScaleUtils.Scale(this, CardsVerticalSpace);
            int contentWidth = width - Padding.Horizontal;

            // A width with no room left still reports space for one card row.
            if (contentWidth <= 0)
            {
                return cardHeight + Padding.Vertical;
            }

            int columns = Math.Max(1, 1 + (contentWidth - 1 - cardWidth) / (cardWidth + horizontalSpace));
            int rows = (int)Math.Ceiling((float)itemsCount / columns);

            return (rows * cardHeight) + (Math.Max(0, rows - 1) * verticalSpace) + Padding.Vertical;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            NotifySelectionChanged();
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            NotifySelectionChanged();
        }

        private void NotifySelectionChanged()
        {
            // Mouse-up, key-up and focus changes all end here, so an unchanged focused card raises
            // nothing.
            if (ReferenceEquals(lastNotifiedTemplate, FocusedItem))
            {
                return;
            }

            lastNotifiedTemplate = FocusedItem;
            SelectedTemplateChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
