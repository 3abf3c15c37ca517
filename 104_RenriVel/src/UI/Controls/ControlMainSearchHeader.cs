/*
 * Hosts the main search box in a header that switches into a search-scope mode. In that mode a
 * scaled strip on the left shows the current scope label and a drop-down arrow. Enter, Leave,
 * advanced-search and filter events all pass through UpdateSearchFocus, which raises
 * SearchFocusChanged and then sets DisplaySearchScope. That setter lays the header out again and
 * repaints it. LayoutBox, GetRoundRect and the paint methods all read the same flag and strip
 * width, so the box, outline and label stay aligned. When a suggestion popup is attached to the
 * box, the corner rounding and a separator line follow whether it opens above or below.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Forms;
using RenriVel.Common.UI.Themes;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.UI.Controls.TextBox;
using RenriVel.Utils;
using System;
using System.Drawing;
using System.Windows.Forms;

using GddiImage = System.Drawing.Image;
using BorderlessForm = RenriVel.Common.UI.Forms.BorderlessForm;
using Brush = System.Drawing.Brush;
using ItemType = RenriVel.Storage.Application.ItemType;
using Rectangle = System.Drawing.Rectangle;

namespace RenriVel.UI.Controls
{
    public class ControlMainSearchHeader : ControlSearchHeader
    {
        /// <summary>
        /// Unscaled strip width, always passed through ScaleUtils.Scale before use so that layout,
        /// outline and painting agree.
        /// </summary>
        public const int LeftFolderSelectorWidth = 100;

        /// <summary>
        /// Backing flag read directly by LayoutBox, GetRoundRect, OnPaint and OnMouseDown; setting
        /// it through DisplaySearchScope is what triggers layout and repaint.
        /// </summary>
        private bool displaySearchScope;

        /// <summary>
        /// Default padding.
        /// </summary>
        protected override Padding DefaultPadding
        {
            // LayoutBox places the box at Padding.Top in scope mode, so this one pixel is its top
            // offset.
            get { return new Padding(0, 1, 0, 1); }
        }

        public ControlMainSearchTextBox MainSearchTextBox
        {
            get
            {
                // The cast relies on CreateSearchTextBox below creating a
                // ControlMainSearchTextBox.
                return (ControlMainSearchTextBox)SearchTextBox;
            }
        }

        /// <summary>
        /// Raised by UpdateSearchFocus before DisplaySearchScope is changed, so handlers still see
        /// the old value.
        /// </summary>
        public event EventHandler SearchFocusChanged;

        [System.ComponentModel.DefaultValue(false)]
        public bool DisplaySearchScope
        {
            get
            {
                return displaySearchScope;
            }
            set
            {
                // Skipping equal values avoids a redundant layout and repaint.
                if (displaySearchScope != value)
                {
                    displaySearchScope = value;
                    // Layout runs before the repaint so that the text box has already moved when
                    // the strip is drawn.
                    this.PerformLayout();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// True if any of four conditions holds, so scope mode stays on while a filter is applied
        /// even after focus has left the box.
        /// </summary>
        internal bool SearchFocusedOrActive
        {
            get
            {
                return SearchTextBox.ContainsFocus ||
                       MainSearchTextBox.AdvancedSearchShown ||
                       SearchTextBox.IsFiltered ||
                       ActiveControl == SearchTextBox;
            }
        }

        internal Rectangle GetSearchSuggestionAnchorRectangle()
        {
            // In scope mode GetRoundRect already includes the left strip, so the suggestion list
            // anchors to the full outline, widened by one pixel.
            var rect = GetRoundRect();
            rect.Width += 1;
            return rect;
        }

        internal void InvalidateSearchSuggestionConnection()
        {
            Invalidate();
        }

        protected override ControlSearchTextBox CreateSearchTextBox()
        {
            var box = new ControlMainSearchTextBox();
            box.CreateFilteredFolderNeeded += Box_CreateFilteredFolderNeeded;
            box.AdvancedSearchShownChanged += Box_AdvancedSearchShownChanged;

            // Enter, Leave and advanced-search changes cover the focus inputs of
            // SearchFocusedOrActive; filter inputs arrive through OnFilterChanged and
            // OnFilterClear.
            box.Enter += Box_Enter;
            box.Leave += Box_Leave;
            return box;
        }

        private void Box_Leave(object sender, EventArgs e)
        {
            // Only updates when a window handle exists, so a Leave raised without one changes no
            // layout.
            if (IsHandleCreated)
            {
                UpdateSearchFocus(e);
            }
        }

        private void Box_Enter(object sender, EventArgs e)
        {
            UpdateSearchFocus(e);
        }

        private void Box_AdvancedSearchShownChanged(object sender, EventArgs e)
        {
            UpdateSearchFocus(e);
        }

        private void UpdateSearchFocus(EventArgs e)
        {
            var newValue = SearchFocusedOrActive;
            // Returns early when nothing changes, so the event fires only on a real transition.
            if (DisplaySearchScope == newValue)
            {
                return;
            }

            SearchFocusChanged?.Invoke(this, e);
            DisplaySearchScope = newValue;
        }

        protected override void LayoutBox()
        {
            if (displaySearchScope)
            {
                SearchTextBox.Top = Padding.Top;

                var folderSelWidth = ScaleUtils.Scale(this, LeftFolderSelectorWidth);
                // Example: box height 20, zero padding, scale 1 gives Left = 10 + 1 + 0 + 100 =
                // 111, leaving half the height plus one for the rounded end beyond the strip.
                SearchTextBox.Left = SearchTextBox.Height / 2 + 1 + Padding.Left + folderSelWidth;
                // Subtracts both rounded-end margins, the horizontal padding and the strip; a
                // 400-wide header gives 400 - 22 - 0 - 100 = 278.
                SearchTextBox.Width = this.Width - 2 * (SearchTextBox.Height / 2 + 1) - Padding.Horizontal - folderSelWidth;

                // An open suggestion list is moved so it follows the repositioned box.
                if (SearchTextBox.SuggestionListShown)
                {
                    SearchTextBox.RefreshSuggestionPosition();
                }
            }
            else
            {
                base.LayoutBox();
            }
        }

        private void Box_CreateFilteredFolderNeeded(object sender, ControlSearchHeader.CreateFilteredFolderArgs e)
        {
            // Re-raises the box's request through this header's own handler.
            OnCreateFilteredFolderNeeded(this, e);
        }

        protected override Rectangle GetRoundRect()
        {
            var rect = base.GetRoundRect();
            if (displaySearchScope)
            {
                var folderSelWidth = ScaleUtils.Scale(this, LeftFolderSelectorWidth);
                // Extends the outline leftward so the rounded border encloses the scope label.
                rect.X -= folderSelWidth;
                rect.Width += folderSelWidth;
            }
            return rect;
        }

        protected override bool RoundTopCorners
        {
            // Top corners are square only while a connected list is shown above, so box and popup
            // join; RoundBottomCorners mirrors this for a list below.
            get { return !MainSearchTextBox.ConnectPopupToControl || !MainSearchTextBox.SuggestionListShown || !MainSearchTextBox.SuggestionPopupAbove; }
        }

        protected override bool RoundBottomCorners
        {
            get { return !MainSearchTextBox.ConnectPopupToControl || !MainSearchTextBox.SuggestionListShown || MainSearchTextBox.SuggestionPopupAbove; }
        }

        protected override void OnFilterChanged(EventArgs e)
        {
            base.OnFilterChanged(e);
            // An applied filter counts toward SearchFocusedOrActive, so filter changes can switch
            // scope mode without any focus change.
            UpdateSearchFocus(e);
            Invalidate();
        }

        protected override void OnFilterClear(EventArgs e)
        {
            base.OnFilterClear(e);
            UpdateSearchFocus(e);
        }
        protected override void OnSearchScopeChanged()
        {
            base.OnSearchScopeChanged();
            // Repaints so the scope label matches the new scope.
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (displaySearchScope)
            {
                // Vertical divider one pixel left of the text box, between the scope label and the
                // box.
                e.Graphics.DrawLine(borderPen,
                    SearchTextBox.Left - 1, SearchTextBox.Top,
                    SearchTextBox.Left - 1, SearchTextBox.Bottom - 1);
            }

            base.OnPaint(e);

            // Drawn after the base paint so the separator lies over the border.
            DrawSuggestionConnectionSeparator(e.Graphics);

            if (displaySearchScope)
            {
                var arrowWidth = ScaleUtils.Scale(this, 16);
                // The arrow square sits just left of the divider, centred vertically and shifted
                // down one pixel.
                Rectangle imageRect = new Rectangle(SearchTextBox.Left - 1 - arrowWidth, (Height - arrowWidth) / 2 + 1, arrowWidth, arrowWidth);

                // The label spans from inside the left rounded end up to the arrow; EndEllipsis
                // trims text that is too wide.
                Rectangle textRect = new Rectangle(Height / 2 - 2, 0,
                    imageRect.Left - Height / 2, Height);

                var itemType = SearchedItemType;
                string text;
                // Chat items get channel wording for every scope except Account; unlisted
                // restriction types draw empty text.
                switch (GetFolderRestrictionType())
                {
                    case FolderRestrictionType.Folder:
                        text = itemType == ItemType.Chat ? Resources.UI.Chat.SearchCurrentChannel : menuItem_Search_CurrentFolder.Text;
                        break;
                    case FolderRestrictionType.Account:
                        text = Controls_base.Account;
                        break;
                    case FolderRestrictionType.MainFolders:
                        text = itemType == ItemType.Chat ? Resources.UI.Chat.SearchAllChannels : menuItem_Search_AllFolder.Text;
                        break;
                    case FolderRestrictionType.Subfolders:
                        text = itemType == ItemType.Chat ? Resources.UI.Chat.SearchAllChannels : Controls_base.Subfolders;
                        break;
                    case FolderRestrictionType.SelectedFolders:
                        text = itemType == ItemType.Chat ? Resources.UI.Chat.SearchAllChannels : Resources.UI.Forms.Custom;
                        break;
                    default:
                        text = string.Empty;
                        break;
                }

                TextRendererEx.DrawText(e.Graphics, text, Font, textRect,
                    ForeColor,
                    TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);

                // Chooses the arrow image variant for the target size and for whether the active
                // theme is dark.
                var arrow = ImageResources.ArrowDown.GetSuitableImageForSize(e.Graphics, new Size(arrowWidth, arrowWidth), ThemeManager.Instance.GetActiveTheme(this).IsDarkTheme);
                e.Graphics.DrawImage(arrow, imageRect);
            }
        }

        private void DrawSuggestionConnectionSeparator(Graphics graphics)
        {
            // A separator is needed only when the list is attached and visible; it is drawn on the
            // square edge that faces the popup.
            if (!MainSearchTextBox.ConnectPopupToControl || !MainSearchTextBox.SuggestionListShown)
            {
                return;
            }

            var rect = GetRoundRect();
            using (var borderPen = new Pen(ThemeManager.Instance.GetActiveTheme(this).DarkLine))
            {
                if (MainSearchTextBox.SuggestionPopupAbove)
                {
                    graphics.DrawLine(borderPen,
                        rect.Left + 1, rect.Top,
                        rect.Right - 1, rect.Top);
                }
                else
                {
                    graphics.DrawLine(borderPen,
                        rect.Left + 1, rect.Bottom,
                        rect.Right - 1, rect.Bottom);
                }
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            var form = ParentForm as BorderlessForm;
            var headerColor = Color.Transparent;
            if (form != null)
            {
                // The active colour is used only while the form has focus and that colour is not
                // fully transparent; otherwise the inactive colour is used.
                headerColor = form.ContainsFocus && form.ActiveHeaderColor.A > 0
                    ? form.ActiveHeaderColor
                    : form.InactiveHeaderColor;
            }

            if (!headerColor.IsTransparent())
            {
                using (var path = ExtendedGraphics.GetRoundedRect(GetRoundRect(), CornerRadius))
                using (Region region = new Region(path))
                {
                    // Complementing the rounded outline against the client area clips out the
                    // search box, so only the header around it is filled.
                    region.Complement(this.ClientRectangle);
                    e.Graphics.Clip = region;

                    int headerHeight = form?.HeaderHeight ?? 0;
                    // The height is the form's header height minus this control's Top, so the fill
                    // stops where the form's header ends.
                    Rectangle fillRect = new Rectangle(0, 0,
                        this.Width, headerHeight - Top);
                    using (Brush br = new System.Drawing.SolidBrush(headerColor))
                        e.Graphics.FillRectangle(br, fillRect);

                    // Clearing the clip keeps later painting unrestricted.
                    e.Graphics.ResetClip();
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // In scope mode, a click left of the text box lands on the strip; the menu opens below
            // the header at its left edge.
            if (e.Location.X < SearchTextBox.Left && DisplaySearchScope)
            {
                // This is placed on the left search - show search scope menu

                contextMenu_SearchScope.Show(this, new Point(0, Height));
            }
        }
    }
}
