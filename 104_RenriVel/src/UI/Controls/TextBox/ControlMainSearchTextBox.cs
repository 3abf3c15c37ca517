/*
 * A search text box built on the base search box, with three icons on its right edge (advanced
 * search, search or clear, and a menu arrow), a slide animation on focus changes, an avatar column
 * in the suggestion grid, and an advanced-search balloon. LayoutSearchBoxContent places the icon
 * rectangles; DrawSearchBoxContent paints them, scaled by the animation progress; OnMouseDown and
 * OnEnter hit-test against those same rectangles. ShowSearchDropDown builds the balloon and its
 * ControlAdvancedSearchContainer on first use. When that container asks for a search, its query
 * text is copied back into this box and filtered. The closing and ignoreSuggestionsOnFocus flags
 * are set around programmatic focus changes so that OnLeave and OnEnter skip their usual
 * reactions. SetPadding records oldPadding so that GetTextRectangle can interpolate the text width
 * while the animation runs.
 */
using RenriVel.IM;
using RenriVel.UI.AI;
using RenriVel.UI.Controls.AdvancedSearch;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Mail;
using RenriVel.Storage.Query;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Themes;
using static RenriVel.MultiResImageResources;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application;
using RenriVel.Storage.Filter;
using RenriVel.UI.BalloonDetail;
using RenriVel.Utils;
using static RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using Timer = System.Windows.Forms.Timer;
using RenriVel.UI.Contacts;

namespace RenriVel.UI.Controls.TextBox
{
    public class ControlMainSearchTextBox : ControlSearchTextBox
    {
        #region Members
        /// <summary>
        /// Unscaled gap in pixels between the right-hand icons. It is always passed through
        /// ScaleUtils.Scale before use, and it also feeds the expanded right padding.
        /// </summary>
        private const int ICONS_SPACE = 5;

        /// <summary>
        /// Client-coordinate rectangles of the three right-hand icons. LayoutSearchBoxContent
        /// recomputes them; painting, OnMouseDown, OnEnter and the balloon anchor all read them.
        /// </summary>
        private Rectangle filterRect;
        private Rectangle searchImgRect;
        private Rectangle downArrowRect;
        /// <summary>
        /// Created together with balloonManager on the first ShowSearchDropDown call and reused
        /// afterwards, because the balloon is not disposed when it is hidden.
        /// </summary>
        private ControlAdvancedSearchContainer? searchControl;
        protected BalloonManager? balloonManager;
        /// <summary>
        /// Set to true when the balloon is shown and cleared by both the hiding and hidden events.
        /// It switches the painting to the focused look and tints the advanced-search icon.
        /// </summary>
        private bool advancedSearchShown;
        /// <summary>
        /// Created on the first StartAnimation call. Its interval is ANIM_DURATION / ANIM_STEPS =
        /// 150 / 8 = 18 ms after integer division, so a full animation takes about 8 × 18 = 144 ms.
        /// </summary>
        private Timer? animationTimer;
        private const int ANIM_DURATION = 150;
        private const int ANIM_STEPS = 8;

        private enum AnimationState
        {
            None = default,
            Focusing,
            Unfocusing
        }
        /// <summary>
        /// Counts timer ticks from 0 up to ANIM_STEPS. The tick handler resets it to 0 when the
        /// animation ends.
        /// </summary>
        private int animationStep;
        private AnimationState animationState;

        /// <summary>
        /// Unscaled avatar size in pixels. It serves as the fixed width of the avatar column, as
        /// the cap on the drawn image size, and as part of the detail text's left offset.
        /// </summary>
        private const int AVATAR_SIZE = 35;

        /// <summary>
        /// True while SearchControl_DoSearch or SearchControl_CloseNeeded move focus
        /// programmatically. OnLeave then skips hiding the balloon and starting the unfocus
        /// animation.
        /// </summary>
        private bool closing;
        /// <summary>
        /// Set only around the Focus call in SearchControl_DoSearch, so that OnEnter does not open
        /// the recent-search history at that moment.
        /// </summary>
        private bool ignoreSuggestionsOnFocus;

        /// <summary>
        /// The padding that was in effect before the last SetPadding call. GetTextRectangle
        /// animates the right edge from its Right value to the current one.
        /// </summary>
        private Padding oldPadding;
        #endregion

        #region Properties
        /// <summary>
        /// Inserted into the "start search" prompt text only when AI features are enabled.
        /// </summary>
        [DefaultValue("")]
        public string PromptShorcutKeys { get; set; } = string.Empty;

        /// <summary>
        /// When true, OnEnter fills the suggestion list with up to 10 recent queries, provided the
        /// box is empty and unfiltered.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool ShowHistoryOnFocus { get; set; }

        public bool AdvancedSearchShown => advancedSearchShown;

        internal bool SuggestionPopupAbove => SuggestionsAbove;

        /// <summary>
        /// A radius of 0 gives the suggestion popup square corners whenever rounded corners are
        /// disallowed.
        /// </summary>
        protected override int? SuggestionPopupRoundedCornerRadius => AllowRoundedCorners ? RoundedCornerRadius : 0;

        protected override Padding DefaultPadding => CommonUIConstants.DefaultInputControlPadding;

        #endregion

        #region Eventhandlers
        public event EventHandler<ControlSearchHeader.CreateFilteredFolderArgs>? CreateFilteredFolderNeeded;
        public event EventHandler<ViewProviderEventArgs>? ViewProviderNeeded;
        public event EventHandler? AdvancedSearchShownChanged;
        #endregion

        #region Helpers
        /// <summary>
        /// Switches the suggestion grid to multi-line rows and hooks the layout and Tab-key
        /// handlers that the rows need.
        /// </summary>
        protected override void CreateDataGrid()
        {
            base.CreateDataGrid();
            dataGrid.MultiLine = true;
            dataGrid.RefreshMultilineContentPosition += DataGrid_RefreshMultilineContentPosition;
            dataGrid.PreviewKeyDown += DataGrid_PreviewKeyDown;
        }
        /// <summary>
        /// Tab inside the suggestion grid moves focus to the next control after Parent, not after
        /// this box. It goes backward only when Shift is the sole modifier; for example,
        /// Ctrl+Shift+Tab still moves forward.
        /// </summary>
        private void DataGrid_PreviewKeyDown(object? sender, PreviewKeyDownEventArgs e)
        {
            if ((e.KeyData & Keys.KeyCode) == Keys.Tab)
            {
                FindForm()?.SelectNextControl(Parent, (e.KeyData & Keys.Modifiers) != Keys.Shift, true, true, true);
            }
        }

        /// <summary>
        /// A suggestion whose Value is a DateTime is a past search. Its detail cell shows how long
        /// ago that search ran; every other cell falls back to the base text.
        /// </summary>
        protected override void DataGrid_CellNeedText(object sender, DataGridCellNeedValueEventArgs e)
        {
            if (e.Column?.Name == DetailColumnName && e.BoundObject is SearchSuggestion item && item.Value is DateTime searchedTime)
            {
                e.Value = string.Format(Controls_base.SearchedTimeInRecentSearchesSuggestions, RenriVel.Utils.DateTimeUtils.ConvertPastIntervalToString(searchedTime));
            }
            else
            {
                base.DataGrid_CellNeedText(sender, e);
            }
        }

        /// <summary>
        /// Gives each suggestion-grid column its place in a two-line row. The columns are found by
        /// name, so a column that does not exist is simply left without a position.
        /// </summary>
        private void DataGrid_RefreshMultilineContentPosition(object sender, Common.UI.Controls.ControlDataGrid.DataGridRefreshMultilineContentPositionsEventArgs e)
        {
            Common.UI.Controls.ControlDataGrid.DataGridColumn? captionColumn = null;
            Common.UI.Controls.ControlDataGrid.DataGridColumn? avatarColumn = null;
            Common.UI.Controls.ControlDataGrid.DataGridColumn? detailColumn = null;
            Common.UI.Controls.ControlDataGrid.DataGridColumn? clearColumn = null;
            foreach (Common.UI.Controls.ControlDataGrid.DataGridColumn c in dataGrid.Columns)
            {
                if (c.Name == CaptionColumnName)
                {
                    captionColumn = c;
                }
                else if (c.Name == "Avatar")
                {
                    avatarColumn = c;
                }
                else if (c.Name == DetailColumnName)
                {
                    detailColumn = c;
                }
                else if (c.Name == ResetColumnName)
                {
                    clearColumn = c;
                }
            }
            // A blend of the text colour and ControlDark, used for the secondary detail text and
            // the clear column.
            Color lowContrastColor = ColorMixer.Mix(SystemColors.ControlText, SystemColors.ControlDark, 0.3f);

            if (avatarColumn != null)
            {
                avatarColumn.MultiLineContentPosition = new Common.UI.Controls.ControlDataGrid.DataGridMultiLineContentPosition(
                    0, 1, AVATAR_SIZE, new Padding(6 + e.HorizontalMargin, 6, 6, 0), false,
                    dataGrid.ForeColor, TextFormatFlags.NoPadding);
            }

            if (captionColumn != null)
            {
                captionColumn.MultiLineContentPosition = new Common.UI.Controls.ControlDataGrid.DataGridMultiLineContentPosition(0, 2, 0,
                    new Padding(6 + e.HorizontalMargin, 4, 12, 0), false, dataGrid.ForeColor, TextFormatFlags.NoPadding);
            }

            if (detailColumn != null)
            {
                // The detail text's left padding adds AVATAR_SIZE + 6 so that it starts after the
                // avatar. For example, with a horizontal margin of 0 the left padding is 6 + 0 +
                // 35 + 6 = 47.
                detailColumn.MultiLineContentPosition = new Common.UI.Controls.ControlDataGrid.DataGridMultiLineContentPosition(
                    1, 1, 0, new Padding(6 + e.HorizontalMargin + AVATAR_SIZE + 6, 2, 30, 0), false,
                    lowContrastColor, TextFormatFlags.NoPadding);
            }

            if (clearColumn != null)
            {
                // The top padding centres a 16-pixel glyph in a row of three margins plus two
                // lines. For example, a margin of 4 and a line height of 16 give (12 + 32 − 16) /
                // 2 = 14.
                clearColumn.MultiLineContentPosition = new Common.UI.Controls.ControlDataGrid.DataGridMultiLineContentPosition(
                    0, 0, 0, new Padding(3, (dataGrid.MultilineVerticalMargin * 3 + dataGrid.MultilineLineHeight * 2 - 16) / 2, 10, 0), true,
                    lowContrastColor, TextFormatFlags.Right);
            }
        }

        /// <summary>
        /// The avatar column is added before the base columns, so it comes first in the Columns
        /// collection.
        /// </summary>
        protected override void CreateDataGridColumns()
        {
            Common.UI.Controls.ControlDataGrid.DataGridColumn avatarColumn = new Common.UI.Controls.ControlDataGrid.DataGridColumn("Avatar", string.Empty, AVATAR_SIZE)
            {
                DisplayMode = DataGridColumn.DisplayModeType.ImageAndText,
                UseFixedWidth = true,
                AllowSelection = false
            };

            dataGrid.Columns.Add(avatarColumn);

            base.CreateDataGridColumns();
        }

        /// <summary>
        /// The base draws the cell first; for the avatar column, a picture that depends on the
        /// suggestion's value type is then painted over it.
        /// </summary>
        protected override void dataGrid_DrawCell(object sender, DrawDataGridCellEventArgs e)
        {
            base.dataGrid_DrawCell(sender, e);

            if (e.Column.Name == "Avatar" && e.BoundObject is SearchSuggestion item)
            {
                SizeF scaleFactor = this.GetScaleFactor();
                // The drawn size is the scaled avatar size, but never more than twice the cell
                // height. For example, with a 20-pixel cell and a scaled size of 52, the result is
                // min(40, 52) = 40.
                int scaled32 = Math.Min(e.Bounds.Height * 2, ScaleUtils.Scale(scaleFactor, AVATAR_SIZE));
                // The square is centred horizontally within the cell's client bounds and
                // vertically within the whole row, since a multi-line row is taller than a single
                // cell.
                Rectangle rect = new Rectangle(e.ClientBounds.X + (e.ClientBounds.Width - scaled32) / 2,
                    e.RowBounds.Y + (e.RowBounds.Height - scaled32) / 2, scaled32, scaled32);

                // Email suggestions get a contact avatar, or a fallback built from the address.
                // The online-status overlay is drawn only when a contact is known. The avatar and
                // the image are both disposed after drawing.
                if (item.Value is EmailSuggestion emailSuggestion)
                {
                    var mailAddress = emailSuggestion.MailAddress;
                    var contact = emailSuggestion.Contact;
                    using (var avatar = AvatarHelper.GetAvatarWithFallback(contact, mailAddress?.Address, Program.AvatarManager))
                    {
                        using (Image image = avatar.GetImage(new Size(scaled32, scaled32)))
                        {
                            if (contact != null)
                            {
                                AvatarPaintUtils.DrawOnlineStatusWithAvatar(e.Graphics, image, contact.GetHighestIMOnlineStatus(), rect, dataGrid.BackColor, scaleFactor);
                            }
                            else
                            {
                                AvatarPaintUtils.DrawAvatar(e.Graphics, image, rect);
                            }
                        }
                    }
                }
                else if (item.Value is ConditionItem)
                {
                    // search
                    int scaledImg = (int)(scaled32 * 1.1);
                    var image = ImageResources.Unknown.GetSuitableImageForSize(new Size(scaledImg, scaledImg), false);

                    rect.X += (rect.Width - scaledImg) / 2;
                    // The rectangle is square, so its Width also serves for the vertical centring.
                    rect.Y += (rect.Width - scaledImg) / 2;
                    rect.Size = new Size(scaledImg, scaledImg);

                    e.Graphics.DrawImage(image, rect);
                }
                else if (item.Value is CategoryItem category)
                {
                    int scaledImg = (int)(scaled32 * 0.85);
                    var imgSize = new Size(scaledImg, scaledImg);

                    rect.X += (rect.Width - scaledImg) / 2;
                    rect.Y += (rect.Width - scaledImg) / 2;
                    rect.Size = imgSize;

                    Image image;
                    // A category with a drawing colour gets a filled tag recoloured to that
                    // colour; otherwise an outlined tag is drawn in black.
                    if (category.TryGetDrawingColor(out var drawingColor))
                    {
                        image = MultiResImageResources.Tag.GetSuitableImageForSizeRecolored(null, imgSize, Color.Black, drawingColor)
                                   .EnsureNotNull();
                    }
                    else
                    {
                        image = TagOutline.GetSuitableImageForSizeRecolored(null, imgSize, Color.Black, Color.Black)
                                   .EnsureNotNull();
                    }

                    // The caller's smoothing mode is saved and restored, so the anti-aliasing
                    // applies only to the tag image.
                    var smoothingMode = e.Graphics.SmoothingMode;
                    e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    e.Graphics.DrawImage(image, rect);
                    e.Graphics.SmoothingMode = smoothingMode;
                }
                else
                {
                    // search
                    int scaledImg = (int)(scaled32 * 0.9);
                    var searchIcon = ImageResources.SearchSmall.GetSuitableImageForSizeRecolored(null, new Size(scaledImg, scaledImg),
                        Color.Black, Color.FromArgb(179, 179, 179));

                    rect.X += (rect.Width - scaledImg) / 2;
                    rect.Y += (rect.Width - scaledImg) / 2;
                    rect.Size = new Size(scaledImg, scaledImg);

                    e.Graphics.DrawImage(searchIcon, rect);
                }
            }
        }
        #endregion

        protected override void DrawSearchBoxContent(PaintEventArgs e)
        {
            // Draws the search glyph at the left edge, with the italic SearchString beside it,
            // both raised by offset pixels. An offset equal to Height lifts them out of view.
            void DrawSearchIcon(PaintEventArgs e, int scaled16, int offset)
            {
                Image searchIcon = ImageResources.SearchSmall.GetSuitableImageForSizeRecolored(null,
                    new Size(scaled16, scaled16), Color.Black, Color.FromArgb(179, 179, 179));

                var iconRectangle = new Rectangle(ScaleUtils.Scale(this, 2), (Height - scaled16) / 2, scaled16, scaled16);
                iconRectangle.Y -= offset;
                try
                {
                    e.Graphics.DrawImage(searchIcon, iconRectangle);
                }
                catch (OverflowException ex)
                {
                    ex.Data["offset"] = offset;
                    ex.Data["scaled16"] = scaled16;
                    ex.Data["rect"] = iconRectangle.ToString();
                }

                Rectangle descriptionLocation = new Rectangle(iconRectangle.Right, 0, Width - iconRectangle.Right, Height);
                descriptionLocation.Y -= offset;
                TextRendererEx.DrawText(e.Graphics, SearchString, italicFont, descriptionLocation, PlaceholderColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);

            }
            // Nothing here is drawn while a placeholder text is set; StartAnimation also does
            // nothing in that case.
            if (!PlaceholderText.IsNullOrEmpty())
                return;

            int scaled16 = ScaleUtils.Scale(this, 16);
            bool focusedLookAndFeel = Focused || advancedSearchShown || IsFiltered;
            int height = Font.Height + 2;
            // Animation progress from 0 to 1: it is 1 with no animation, step / 8 while focusing,
            // and 1 − step / 8 while unfocusing. For example, at step 2 it is 0.25 while focusing
            // and 0.75 while unfocusing.
            float perc = animationState == AnimationState.None ? 1 : (animationState == AnimationState.Focusing ? ((float)animationStep / ANIM_STEPS) : (1 - ((float)animationStep / ANIM_STEPS)));
            // Search icon with text
            if (Text.IsNullOrEmpty())
            {
                // An idle box without focus, balloon or filter shows the search glyph at rest.
                if (animationState == AnimationState.None && !focusedLookAndFeel)
                {
                    DrawSearchIcon(e, scaled16, 0);
                }
                else
                {
                    // In the focused look, the search glyph slides up by perc × Height while the
                    // prompt text rises from below to take its place.
                    DrawSearchIcon(e, scaled16, (int)(perc * Height));

                    Rectangle textRectangle = GetTextRectangle();
                    // At perc 0 the prompt starts at Y = Height, just below the box. At perc 1 it
                    // ends centred: with Height 30 and height 17, Y = 30 − (17 + 13 / 2) = 30 − 23
                    // = 7.
                    textRectangle.Y = (int)(Height - perc * (height + (Height - height) / 2));
                    textRectangle.Height = height;
                    var text = AISettingsUtils.AIEnabled ? string.Format(Controls_base.StartSearchWithPrompt, PromptShorcutKeys) : Controls_base.StartSearch;
                    TextRendererEx.DrawText(e.Graphics, text, Font, textRectangle, PlaceholderColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
                }
            }
            // The right-hand icons appear only in the focused look or during an animation. They
            // are revealed through a clip rectangle that scales with perc.
            if (animationState != AnimationState.None || focusedLookAndFeel)
            {
                // The advanced-search icon takes the theme's focused border colour while the
                // balloon is open, and grey otherwise.
                Image advSearch = (advancedSearchShown ? MultiResImageResources.AdvancedSearch.GetSuitableImageForSizeRecolored(e.Graphics, new Size(scaled16, scaled16), Color.Black,
                    ThemeManager.Instance.GetActiveTheme(this).FocusedInputControlBorder) :
                    MultiResImageResources.AdvancedSearch.GetSuitableImageForSizeRecolored(e.Graphics, new Size(scaled16, scaled16), Color.Black, Color.FromArgb(153, 153, 153))).EnsureNotNull();
                // The separator sits one scaled gap to the right of the menu arrow, between it and
                // the advanced-search icon.
                int filterSeparatorX = this.downArrowRect.Right + ScaleUtils.Scale(this, ICONS_SPACE);
                // The clip rectangle grows leftwards from the separator. At perc 0 it has zero
                // width at filterSeparatorX; at perc 1 it starts at searchImgRect.X and reaches
                // filterRect.Right, so all three icons show.
                RectangleF activeRect = new RectangleF((filterSeparatorX - perc * (filterSeparatorX - this.searchImgRect.X)), 0,
                                perc * (this.filterRect.Right - this.searchImgRect.X), this.Height);
                Image clear = CrossRed.GetSuitableImageForSize(e.Graphics, new Size(scaled16, scaled16), false);
                Image search = ImageResources.SearchSmall.GetSuitableImageForSizeRecolored(null, new Size(scaled16, scaled16), Color.Black, Color.FromArgb(179, 179, 179));
                Image arrow = ImageResources.ArrowDownGray.GetSuitableImageForSize(e.Graphics, new Size(scaled16, scaled16), false);

                e.Graphics.SetClip(activeRect);
                e.Graphics.DrawImage(advSearch, this.filterRect);

                // While a filter is active, the search glyph is replaced by the clear cross in the
                // same rectangle.
                Image imageToDraw = IsFiltered ? clear : search;
                e.Graphics.DrawImage(imageToDraw, this.searchImgRect);
                e.Graphics.DrawImage(arrow, this.downArrowRect);
                e.Graphics.ResetClip();

                // The separator line is vertically centred and is height pixels long, matching one
                // line of text.
                using (Pen pen = new Pen(ThemeManager.Instance.GetActiveTheme(this).UnfocusedInputControlBorder))
                {
                    int top = (Height - height) / 2;
                    e.Graphics.DrawLine(pen, new Point(filterSeparatorX, top), new Point(filterSeparatorX, top + height));
                }
            }
        }
        /// <summary>
        /// Lays the icons out from right to left, each 16 scaled pixels square and vertically
        /// centred. For example, with Width 300, Height 30 and scale 1: filter at X 284, arrow at
        /// 284 − 16 − 10 = 258, and search at 242, directly against the arrow.
        /// </summary>
        protected override void LayoutSearchBoxContent(LayoutEventArgs levent)
        {
            int scaled16 = ScaleUtils.Scale(this, 16);
            int itemsSpace = ScaleUtils.Scale(this, ICONS_SPACE);

            int boxVerticalMargin = (Height - scaled16) / 2;

            this.filterRect = new Rectangle(this.Width - scaled16,
                boxVerticalMargin, scaled16, scaled16);
            this.downArrowRect = new Rectangle(this.filterRect.Left - scaled16 - 2 * itemsSpace, boxVerticalMargin,
                scaled16, scaled16);
            this.searchImgRect = new Rectangle(this.downArrowRect.Left - scaled16, boxVerticalMargin, scaled16, scaled16);
        }

        /// <summary>
        /// When the popup is connected and the parent is the header, the popup takes the header
        /// anchor's horizontal extent and overlaps it by one pixel above or below. It is then cut
        /// back to the screen's working area on either side.
        /// </summary>
        protected override Rectangle GetSuggestionRectangle(Size preferredSize)
        {
            var result = base.GetSuggestionRectangle(preferredSize);
            if (ConnectPopupToControl)
            {
                ControlMainSearchHeader header = Parent as ControlMainSearchHeader;
                if (header != null)
                {
                    Rectangle anchor = header.GetSearchSuggestionAnchorRectangle();

                    // Align the suggestion popup with the header's anchor rectangle instead of this control.

                    Rectangle headerScreenRect = header.RectangleToScreen(anchor);
                    Rectangle rectScreen = RectangleToScreen(result);
                    rectScreen.X = headerScreenRect.X;
                    rectScreen.Width = headerScreenRect.Width;
                    rectScreen.Y = SuggestionsAbove ? headerScreenRect.Top - rectScreen.Height + 1 : headerScreenRect.Bottom - 1;

                    Rectangle screen = Screen.FromControl(header).WorkingArea;
                    if (rectScreen.Right > screen.Right)
                        rectScreen.Width = screen.Right - rectScreen.X;
                    if (rectScreen.Left < screen.Left)
                    {
                        rectScreen.Width -= screen.Left - rectScreen.Left;
                        rectScreen.X = screen.Left;
                    }

                    return RectangleToClient(rectScreen);
                }
            }

            // Without a header, the popup is narrowed by 21 scaled pixels so that it does not
            // extend under the right-hand icons.
            result.Width -= ScaleUtils.Scale(this, 21); // icons on the right side
            return result;
        }

        /// <summary>
        /// When connected under a header, the header and its anchor rectangle are reported as the
        /// popup's source instead of this control.
        /// </summary>
        protected override Control? GetConnectedSuggestionPopupSourceControl(out Rectangle sourceClientBounds)
        {
            if (ConnectPopupToControl)
            {
                ControlMainSearchHeader header = Parent as ControlMainSearchHeader;
                if (header != null)
                {
                    sourceClientBounds = header.GetSearchSuggestionAnchorRectangle();
                    return header;
                }
            }
            return base.GetConnectedSuggestionPopupSourceControl(out sourceClientBounds);
        }

        /// <summary>
        /// A fully transparent focused border colour is treated as unset, and the base colour is
        /// used instead.
        /// </summary>
        protected override Color GetConnectedSuggestionPopupBorderColor()
        {
            if (FocusedBorderColor.A <= 0)
                return base.GetConnectedSuggestionPopupBorderColor();
            return FocusedBorderColor;
        }

        /// <summary>
        /// The header draws the join between itself and the popup, so it is invalidated whenever
        /// the popup appears, disappears or moves.
        /// </summary>
        protected override void OnSuggestionListVisibilityChanged(SuggestionListVisibilityChangedEventArgs e)
        {
            base.OnSuggestionListVisibilityChanged(e);
            (Parent as ControlMainSearchHeader)?.InvalidateSearchSuggestionConnection();
        }

        protected override void OnSuggestionPopupPlacementChanged()
        {
            base.OnSuggestionPopupPlacementChanged();
            (Parent as ControlMainSearchHeader)?.InvalidateSearchSuggestionConnection();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && balloonManager != null)
            {
                balloonManager.Dispose();
                balloonManager = null;
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// While the balloon is open, the first click only hides it. Otherwise the click is
        /// hit-tested against the arrow, search and advanced-search icons, in that order.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (balloonManager?.IsBalloonShown == true)
            {
                balloonManager.HideBalloon();
            }
            else if (downArrowRect.Contains(e.Location))
            {
                if (searchContextMenu != null)
                {
                    if (this.GetDeviceDpi() != searchContextMenu.GetDeviceDpi())
                    {
                        searchContextMenu.Show(this, new Point(downArrowRect.Right, Height), ToolStripDropDownDirection.BelowLeft);
                    }
                    // The menu opens below the control and extends leftwards from the arrow's
                    // right edge.
                    searchContextMenu.Show(this, new Point(downArrowRect.Right, Height), ToolStripDropDownDirection.BelowLeft);
                }
            }
            else if (searchImgRect.Contains(e.Location))
            {
                // This icon calls Filter with the mouse reason, whether it currently shows the
                // search glyph or the clear cross.
                Filter(true, FilterReason.ByMouse);
            }
            else if (filterRect.Contains(e.Location))
            {
                ShowSearchDropDown();
            }
        }

        /// <summary>
        /// Converts the typed text into canonical query form for the balloon. If the text cannot be
        /// converted, the balloon opens with an empty query rather than failing.
        /// </summary>
        public void ShowSearchDropDown(bool focus = false)
        {
            try
            {
                string searchText = QueryTextConverter.CanonicalSearch(Text, SearchedItemType, Program.CategoryManager, null);
                ShowSearchDropDown(SearchedItemType, searchText, focus);
            }
            catch (QueryTextConverter.TextConversionException)
            {
                ShowSearchDropDown(SearchedItemType, string.Empty, focus);
            }
        }

        /// <summary>
        /// The first call creates the balloon manager and the search container and wires their
        /// events; later calls only refresh the container's item type, accounts and query. The
        /// balloon is kept when hidden so that the same container can be shown again.
        /// </summary>
        public void ShowSearchDropDown(ItemType itemType, string searchText, bool focus = false)
        {
            if (balloonManager == null)
            {
                balloonManager = new BalloonManager(this);
                balloonManager.DisposeBalloonOnHide = false;
                balloonManager.HideBalloonOnMouseLeave = false;
                // On show, the balloon is activated and drawn without the theme background. If its
                // focused control is a link label or cannot be selected, focus moves on to the
                // next selectable control.
                balloonManager.BalloonShown += (sender, e) =>
                {
                    advancedSearchShown = true;
                    Invalidate();
                    Form? balloon = balloonManager.CurrentBalloon;

                    balloon?.Activate();

                    if (balloonManager.CurrentBalloon != null)
                        balloonManager.CurrentBalloon.IgnoreThemeBackground = true;

                    var focusedControl = (searchControl?.ActiveControl as ContainerControl)?.ActiveControl;

                    // Skip labels or unselectable controls
                    if (focusedControl is LinkLabel || focusedControl?.CanSelect == false)
                        focusedControl?.Parent?.SelectNextControl(focusedControl, true, true, true, true);
                };
                // Only the hidden event raises AdvancedSearchShownChanged; the hiding event clears
                // the flag earlier, so any repaint during the hide already uses the unfocused
                // look.
                balloonManager.BalloonHidden += (sender, e) =>
                {
                    advancedSearchShown = false;
                    Invalidate();
                    this.AdvancedSearchShownChanged?.Invoke(this, EventArgs.Empty);
                };
                balloonManager.BalloonHiding += (sender, e) =>
                {
                    advancedSearchShown = false;
                };
                balloonManager.BalloonAnchorPointNeeded += BalloonManager_BalloonAnchorPointNeeded;

                searchControl = new ControlAdvancedSearchContainer
                {
                    ShowFolderSelection = false,
                    AutoSize = true,
                };
                CommonUIUtils.ScaleNewlyCreatedControl(searchControl);
                searchControl.DoSearch += SearchControl_DoSearch;
                searchControl.CloseNeeded += SearchControl_CloseNeeded;
                searchControl.CreateFilteredFolderNeeded += SearchControl_CreateFilteredFolderNeeded;
            }
            if (searchControl != null)
            {
                searchControl.SearchItemType = itemType;
                // HasFlag is true when every flag of itemType is also in Mail. For mail, the
                // accounts are narrowed to the first account of the current view, and the list is
                // left empty when that view has none.
                if (ItemType.Mail.HasFlag(itemType))
                {
                    ViewProviderEventArgs args = new ViewProviderEventArgs(null);
                    ViewProviderNeeded?.Invoke(this, args);
                    if (args.ViewProvider is IViewProviderWithAccounts iviewProvider)
                    {
                        searchControl.TagAccounts.Clear();
                        if (iviewProvider.Accounts.Any())
                            searchControl.TagAccounts.Add(iviewProvider.Accounts.First());
                        searchControl.UpdateAccounts();
                    }
                }
                else if (Program.Settings.SearchRange == "AllFolders")
                {
                    searchControl.TagAccounts = Program.AccountManager.AllAccounts.ToHashSet();
                }
                else
                {
                    ViewProviderEventArgs args = new ViewProviderEventArgs(null);
                    ViewProviderNeeded?.Invoke(this, args);
                    if (args.ViewProvider is IViewProviderWithAccounts iviewProvider)
                    {
                        searchControl.TagAccounts = iviewProvider.Accounts;
                    }
                }

                searchControl.QueryText = searchText;

                // The balloon is shown below this control's bounds.
                // BalloonManager_BalloonAnchorPointNeeded then moves its pointer and right-aligns
                // it.
                balloonManager?.ShowBalloon(searchControl,
                                            null,
                                            this,
                                            Bounds,
                                            BalloonAlignment.Bottom,
                                            null);

                if (focus)
                    searchControl.Focus();
            }
            // The flag, the event and the repaint happen even if the BalloonShown handler has
            // already set the flag.
            advancedSearchShown = true;
            AdvancedSearchShownChanged?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }

        /// <summary>
        /// The right padding always reserves room for the expanded icons, whatever the base
        /// returns.
        /// </summary>
        protected override Padding getPadding()
        {
            Padding padding = base.getPadding();
            var pad = GetExpandedRightPadding();

            return new Padding(padding.Left, padding.Top, pad, padding.Bottom);
        }

        /// <summary>
        /// Three icons, each with a trailing gap. At 100% scaling this is 3 × (16 + 5) = 63 pixels.
        /// </summary>
        private int GetExpandedRightPadding()
        {
            return 3 * (ScaleUtils.Scale(this, 16) + ScaleUtils.Scale(this, ICONS_SPACE));
        }

        /// <summary>
        /// Choosing an email suggestion puts its Detail into the box instead of the base text.
        /// </summary>
        protected override string GetTextFromSuggestion(SearchSuggestion item)
        {
            if (item.Value is EmailSuggestion s)
            {
                return s.Detail;
            }
            else
            {
                return base.GetTextFromSuggestion(item);
            }
        }

        private void BalloonManager_BalloonAnchorPointNeeded(object? sender, BalloonAnchorPointNeededEventArgs e)
        {
            // The balloon's pointer aims at the bottom centre of the advanced-search icon, in
            // screen coordinates. The balloon's right edge is aligned with the right edge of the
            // supplied bounds.
            e.AnchorPoint = PointToScreen(new Point(filterRect.X + filterRect.Width / 2, filterRect.Bottom));

            var balloonBounds = e.BalloonBounds;
            balloonBounds.X = e.Bounds.Right - balloonBounds.Width;
            e.BalloonBounds = balloonBounds;
        }
        /// <summary>
        /// Focus returns here before the balloon is force-hidden, so focus does not fall elsewhere.
        /// closing stays set for the whole sequence so that any OnLeave meanwhile skips its hide
        /// and animation. The query is then copied in, scrolled to its end and filtered.
        /// </summary>
        private void SearchControl_DoSearch(object? sender, EventArgs e)
        {
            closing = true;
            ignoreSuggestionsOnFocus = true;
            Focus();
            ignoreSuggestionsOnFocus = false;
            balloonManager?.ForceHideBalloon();
            Text = searchControl?.QueryText ?? string.Empty;
            ScrollToEnd(true);
            Filter();
            closing = false;
        }
        /// <summary>
        /// Closes the balloon without searching, using the same focus-first order and closing guard
        /// as SearchControl_DoSearch.
        /// </summary>
        private void SearchControl_CloseNeeded(object? sender, EventArgs e)
        {
            closing = true;
            Focus();
            balloonManager?.ForceHideBalloon();
            closing = false;
        }
        private void SearchControl_CreateFilteredFolderNeeded(object? sender, ControlSearchHeader.CreateFilteredFolderArgs e)
        {
            CreateFilteredFolderNeeded?.Invoke(this, e);
        }
        /// <summary>
        /// The expanded padding depends on IsFiltered, so it is recomputed whenever the filter is
        /// cleared or changed.
        /// </summary>
        protected override void OnFilterClear(FilterClearEventArgs e)
        {
            base.OnFilterClear(e);
            SetPadding();
        }
        protected override void OnFilterChanged(EventArgs e)
        {
            base.OnFilterChanged(e);
            SetPadding();
        }

        protected override void OnLeave(EventArgs e)
        {
            // The suggestion popup is closed on leave unless it has taken focus itself.
            if (popupHelper.Visible && popupHelper.Focused == false)
            {
                popupHelper.Close();
            }
            base.OnLeave(e);
            SetPadding();
            if (!closing)
            {
                // If focus moved into the advanced-search container, the balloon and the focused
                // look are left as they are.
                if (searchControl == null || !searchControl.ContainsFocus)
                {
                    // on macOS the balloon doesn't steal focus, so it is left open here
                    bool isMac = OperatingSystem.IsMacOS();
                    // For example, an unfiltered box on Windows hides the balloon and plays the
                    // unfocus animation. On macOS with the balloon open, the box does neither, and
                    // the balloon stays.
                    bool playAnim = !IsFiltered && (!isMac || balloonManager?.IsBalloonShown != true);
                    if (!isMac)
                        balloonManager?.HideBalloon();

                    if (playAnim)
                        this.StartAnimation(AnimationState.Unfocusing);
                }
            }
        }
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            // The focus animation is skipped when the balloon is open or a filter is active,
            // because the icons are already expanded then.
            if (balloonManager?.IsBalloonShown != true && !IsFiltered)
            {
                this.StartAnimation(AnimationState.Focusing);
            }
            SetPadding();
            if (ShowHistoryOnFocus && Text.IsNullOrEmpty() && AllowSuggestions && SuggestionListShown == false && !IsFiltered && ignoreSuggestionsOnFocus == false)
            {
                Point loc = PointToClient(Form.MousePosition);
                // don't show history when one of the icons was clicked
                if (((Control.MouseButtons == MouseButtons.Left
                    && downArrowRect.Contains(loc))
                    || searchImgRect.Contains(loc)
                    || filterRect.Contains(loc)) == false)
                {

                    // Asks for up to 10 queries for an empty string, which yields the
                    // recent-search list. The list is shown only when it is non-empty.
                    var items = Program.QuerySuggestionProvider.SuggestQueries(SearchedItemType, string.Empty, 10)
                                                               .Select(s => new SearchSuggestion(s.Caption, s.Description, s.Value, 0.0, 0, Text.Length, string.Empty, string.Empty, true, s.RemoveSuggestion))
                                                               .ToArray();
                    if (items.Length > 0)
                    {
                        SetSuggestions(items);
                    }
                }
            }
        }

        /// <summary>
        /// The right padding becomes the expanded icon width while the box is focused or filtered,
        /// and the left padding's value otherwise. For example, with a left padding of 4, the right
        /// padding switches between 4 and 63 at 100% scaling.
        /// </summary>
        private void SetPadding()
        {
            oldPadding = Padding;
            int pad = Padding.Left;

            if (Focused || IsFiltered)
            {
                pad = GetExpandedRightPadding();
            }

            Padding = new Padding(Padding.Left, Padding.Top, pad, Padding.Bottom);
        }

        protected override Rectangle GetTextRectangle()
        {
            var text = base.GetTextRectangle();
            // During an animation, the text width uses a right padding interpolated from
            // oldPadding to the current padding. For example, from 4 to 63 at step 4: 4 + 59 × 4 /
            // 8 = 4 + 29 = 33.
            if (animationState != AnimationState.None)
            {
                int thickness = CommonPaintUtils.GetBorderWidth(BorderStyle);
                text = new Rectangle(text.Left, text.Top, ClientRectangle.Width - Padding.Left - (oldPadding.Right + (Padding.Right - oldPadding.Right) * animationStep / ANIM_STEPS) - 2 * thickness, text.Height);
            }
            return text;
        }

        /// <summary>
        /// Restarts the animation from step 0 in the given state, even if another animation is
        /// still running. The timer belongs to the components container, and the tick handler stops
        /// it and returns to None after ANIM_STEPS ticks.
        /// </summary>
        private void StartAnimation(AnimationState state)
        {
            if (!PlaceholderText.IsNullOrEmpty())
                return;

            if (this.animationTimer == null)
            {
                this.animationTimer = new Timer(this.components)
                {
                    Interval = ANIM_DURATION / ANIM_STEPS,
                };
                this.animationTimer.Tick += (sender, e) =>
                {
                    // Each tick repaints, and the last tick does so after the state has returned
                    // to None, so the final frame is drawn at rest.
                    animationStep++;
                    if (animationStep == ANIM_STEPS)
                    {
                        animationTimer.Enabled = false;
                        animationState = AnimationState.None;
                        animationStep = 0;
                    }
                    Invalidate();
                };
            }
            animationStep = 0;
            animationTimer.Enabled = true;
            animationState = state;
            Invalidate();
        }
    }
}
