/*
 * Draws a header above a data grid that either hosts a tool strip or paints the current folder
 * name (or a search-results title) and a row count, next to a select-mode toggle, a select-all
 * checkbox button and a filter button whose context menu opens as a drop-down. Assigning DataGrid
 * subscribes to the grid's select-mode, multiline and selection events, so the header mirrors
 * select mode, redraws the select-all glyph and re-lays out. Each layout pass picks image-only or
 * image-and-text for the two action buttons and writes the select-all button's unscaled width back
 * to the grid. Fonts and the minimum height are only computed once a handle exists, and text
 * measurements stay cached until the font, DPI or button text changes.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.ComponentModel;
using RenriVel.Common.UI;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
using RenriVel.Common.UI.Controls;
using RenriVel.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Controls.ControlToolStrip.Colors;
using Render = RenriVel.Common.UI.Controls.Renderer;
using RenriVel.Common.UI.Themes;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Provides a user interface for filtering and switching to Select Mode using buttons.
    /// </summary>
    public partial class ControlFilterAndFolderHeader : AutomationViewUserControl
    {
        /// <summary>
        /// Backing value of ShowToolStrip; its setter also keeps folderNameAndCountVisible as the
        /// inverse.
        /// </summary>
        private bool showToolStrip = true;
        /// <summary>
        /// Size of the filter and select texts measured together, shared by GetPreferredSize and
        /// HeaderActionButton; Size.Empty means it must be measured again.
        /// </summary>
        private Size cachedTextSize = Size.Empty;
        /// <summary>
        /// Width source for setButtonStyles; it is cleared in OnFontChanged.
        /// </summary>
        private Size cachedButtonsTextSize = Size.Empty;
        private ControlDataGrid dataGrid;
        private bool inSelectMode;
        private string folderName;
        private string folderCount;
        /// <summary>
        /// Set only by the ShowToolStrip setter and false at start, so folder text is not painted
        /// until ShowToolStrip is set to false.
        /// </summary>
        private bool folderNameAndCountVisible;
        /// <summary>
        /// Both fonts stay null until setFont runs with a handle; painting then falls back to Font.
        /// </summary>
        private Font folderNameFont;
        private Font folderCountFont;
        private bool isMainFormFiltered;
        /// <summary>
        /// MinimumSize height as it stood at load, kept as a floor so updateMinimumHeight can raise
        /// the height but never go below it.
        /// </summary>
        private int configuredMinimumHeight;

        /// <summary>
        /// Gets the tool strip control that is part of this control.
        /// </summary>
        public ControlToolStrip ToolStrip => controlToolStrip;
        /// <summary>
        /// Gets the <see cref="Common.UI.Controls.ControlToolStrip.ToolStripItemCollection"/> that is stored in the
        /// <see cref="ToolStrip"/> object.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ControlToolStripItemCollection ToolStripItems => controlToolStrip.Items;

        /// <summary>
        /// Gets or sets the name of the current folder.
        /// </summary>
        [Browsable(false), DefaultValue(null)]
        public string FolderName
        {
            get => folderName;
            set
            {
                // The folder text is painted by tableLayout_Paint rather than by a child control,
                // so a change needs an explicit invalidate.
                if (folderName != value)
                {
                    folderName = value;
                    tableLayout.Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the row count of the current folder.
        /// </summary>
        [Browsable(false), DefaultValue(null)]
        public string FolderCount 
        { 
            get => folderCount;
            set
            {
                folderCount = value;
                tableLayout.Invalidate();
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the tool strip is visible
        /// and the filter and folder info is hidden.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowToolStrip
        {
            get => showToolStrip;
            set
            {
                showToolStrip = value;
                ToolStrip.Visible = value;
                folderNameAndCountVisible = !value;
                // Column 1 holds the tool strip and column 3 is empty; whichever one is Percent
                // takes the spare width, so with the tool strip hidden the empty column stretches,
                // keeping the buttons on the right and leaving room for the painted text.
                tableLayout.ColumnStyles[1].SizeType = value ? SizeType.Percent : SizeType.AutoSize;
                tableLayout.ColumnStyles[3].SizeType = value ? SizeType.AutoSize : SizeType.Percent;
                // With only one Percent column, a width of 100 gives it all of the remaining
                // space.
                tableLayout.ColumnStyles[1].Width = tableLayout.ColumnStyles[3].Width = 100;
                setFont();
                tableLayout.Invalidate();
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the filter button is visible.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowFilterButton
        {
            get => button_Filter.Visible;
            set
            {
                button_Filter.Visible = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether <see cref="button_Select"/> is in the 'Select' state.
        /// </summary>
        [DefaultValue(false)]
        public bool InSelectMode
        {
            get => inSelectMode;
            set
            {
                if (inSelectMode != value)
                {
                    inSelectMode = value;
                    // The select-all button is shown only in select mode, and Checked gives the
                    // select button its toggled look.
                    button_SelectAll.Visible = InSelectMode;
                    button_Select.Checked = InSelectMode;
                }
            }
        }
        /// <summary>
        /// Gets or sets a <see cref="ContextMenuStrip"/> that is 
        /// associated with the <see cref="button_Filter"/> control.
        /// </summary>
        [DefaultValue(null)]
        public ContextMenuStrip FilterContextMenu 
        { 
            get => button_Filter.ContextMenuStrip; 
            set => button_Filter.ContextMenuStrip = value; 
        }

        /// <summary>
        /// Gets or sets the current data grid.
        /// </summary>
        [DefaultValue(null)]
        public ControlDataGrid DataGrid
        {
            get => dataGrid;
            set
            {
                if (dataGrid != value)
                {
                    // Unsubscribe from the previous grid so its events no longer change this
                    // header.
                    if (dataGrid != null)
                    {
                        dataGrid.SelectModeChanged -= DataGrid_SelectModeChanged;
                        dataGrid.MultilineChanged -= DataGrid_MultilineChanged;
                        dataGrid.SelectedIndicesChanged -= DataGrid_SelectedIndicesChanged;
                    }
                    dataGrid = value;
                    if (dataGrid != null)
                    {
                        // Sync before subscribing so the header starts in the new grid's state.
                        InSelectMode = dataGrid.InSelectMode;
                        dataGrid.SelectModeChanged += DataGrid_SelectModeChanged;
                        dataGrid.MultilineChanged += DataGrid_MultilineChanged;
                        dataGrid.SelectedIndicesChanged += DataGrid_SelectedIndicesChanged;
                    }
                    // OnLayout recalculates the button styles, which depend on the grid and its
                    // MultiLine value, and pushes SelectColumnWidth to the new grid.
                    PerformLayout();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the main form is filtered.
        /// </summary>
        [Browsable(false), DefaultValue(false)]
        public bool IsMainFormFiltered
        {
            get => isMainFormFiltered;
            set
            {
                if (isMainFormFiltered != value)
                {
                    isMainFormFiltered = value;
                    tableLayout.Invalidate();
                }
            }
        }

        /// <summary>
        /// Occurs when the <see cref="button_Select"/> is clicked.
        /// </summary>
        public event EventHandler SelectClicked;
        /// <summary>
        /// Occurs when the <see cref="button_SelectAll"/> is clicked.
        /// </summary>
        public event EventHandler SelectAllClicked;

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlFilterAndFolderHeader"/> class.
        /// </summary>
        [SuppressMessage("Usage", "CA2214:Do not call overridable methods in constructors", Justification = "false positive")]
        public ControlFilterAndFolderHeader()
        {
            // Must run first, because every following line uses buttons that InitializeComponent
            // creates.
            InitializeComponent();

            button_Select.TextChanged += HeaderButton_TextChanged;
            button_Filter.TextChanged += HeaderButton_TextChanged;

            // Runtime-only resources and styling are skipped in the designer.
            if (!UIUtils.DesignMode)
            {
                ShowInAutomationContentView = ShowInAutomationControlView = false;
                button_Filter.ImageList = ImageResources.Filter;
                button_Select.ImageList = MultiResImageResources.MultiSelect;
                button_Filter.AllowImageInvert = button_Select.AllowImageInvert = true;
                button_SelectAll.ColorStyle = ColorStyle.Light;
                button_SelectAll.Cursor = CommonUIUtils.HandCursor;
                button_SelectAll.CanUseNativeControl = false;
                // Builds the first select-all glyph; with no grid yet, it is unchecked.
                setSelectButtonImage();
                button_Filter.ColorStyle = button_Select.ColorStyle = ColorStyle.Light;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The select-all image is created by setSelectButtonImage, so this control owns it
                // and disposes it here.
                button_SelectAll.Image?.Dispose();
                button_SelectAll.Image = null;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the background and foreground colors, font, etc. for the active theme.
        /// </summary>
        public void UpdateTheme()
        {
            IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);
            BackColor = theme.MainFormGridFolderHeader;
            ForeColor = theme.MainFormGridFolderHeaderForeground;
            setFont();
            setButtonColors();
            setSelectButtonImage();
        }
        private void setButtonColors()
        {
            IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);
            button_SelectAll.BackColor = Color.Transparent;
            // The select-all button uses a fixed gray in every state instead of a theme color.
            button_SelectAll.ForeColor = button_SelectAll.HoverForeColor = button_SelectAll.PressedForeColor = Color.FromArgb(150, 150, 150);
            button_Filter.ApplyColors(theme.MainFormGridFolderHeaderButtonColors);
            button_Select.ApplyColors(theme.MainFormGridFolderHeaderButtonColors);
            setButtonSpacing(theme.MainFormGridFolderHeaderButtonColors.ButtonBackColor);
        }
        private void setButtonSpacing(Color buttonBackColor)
        {
            // A button background with any alpha gets 6 logical pixels of spacing after the select
            // button; a fully transparent one gets 2.
            int spacing = ScaleUtils.Scale(this, buttonBackColor.A > 0 ? 6 : 2);
            // Skips a redundant Margin assignment and the relayout it would cause.
            if (button_Select.Margin.Right == spacing)
            {
                return;
            }
            button_Select.Margin = new Padding(button_Select.Margin.Left, button_Select.Margin.Top, 
                spacing, button_Select.Margin.Bottom);
        }
        private void setFont()
        {
            // Before a handle exists nothing is created; OnLoad calls this again so the fonts
            // exist before the first paint.
            if (IsHandleCreated)
            {
                IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);

                // The factor is a percentage, and a value of zero or below falls back to the
                // default theme's; for example, a 9 pt font with a factor of 120 gives 10.8 pt.
                float factor = theme.ItemHeaderFontSizeFactor > 0 ? 
                    theme.ItemHeaderFontSizeFactor: 
                    DefaultColorTheme.Instance.ItemHeaderFontSizeFactor;
                float size = Font.SizeInPoints * factor / 100;
                // The name is drawn semibold and the count regular, both in the same family and
                // size.
                folderNameFont = FontCache.TryCreateSemiboldFont(Font.FontFamily.Name, size);
                folderCountFont = FontCache.CreateFont(Font.FontFamily.Name, size);
            }
        }
        /// <inheritdoc/>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            setFont();
            // Both measurements depend on the font, so both caches are cleared before the height
            // is recalculated.
            cachedTextSize = cachedButtonsTextSize = Size.Empty;
            updateMinimumHeight();
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Captured before updateMinimumHeight changes MinimumSize, so the designer value stays
            // the floor.
            configuredMinimumHeight = MinimumSize.Height;
            setFont();
            setButtonColors();
            updateMinimumHeight();
        }
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            setButtonColors();
        }
        protected override void OnDpiChangedBeforeParent(EventArgs e)
        {
            base.OnDpiChangedBeforeParent(e);
            cachedTextSize = Size.Empty;
            // The checkbox glyph size depends on DPI, so the image is rebuilt.
            setSelectButtonImage();
            updateMinimumHeight();
        }

        private void HeaderButton_TextChanged(object sender, EventArgs e)
        {
            // Button text feeds the measured text height, so the cache is cleared and the minimum
            // height recalculated.
            cachedTextSize = Size.Empty;
            updateMinimumHeight();
        }

        private void button_Select_Click(object sender, EventArgs e)
        {
            if (DataGrid != null)
            {
                // When a grid exists, leaving select mode is left to the grid, whose
                // SelectModeChanged event then updates InSelectMode; entering sets it here first
                // so the select-all button appears at once.
                if (DataGrid.InSelectMode)
                {
                    DataGrid.CancelSelectMode();
                }
                else
                {
                    InSelectMode = true;
                    DataGrid.EnterSelectMode();
                }
            }
            else
            {
                // Without a grid the header only toggles its own state.
                InSelectMode = !InSelectMode;
            }
            // Raised after the state change, with or without a grid.
            SelectClicked?.Invoke(this, e);
        }
        private void button_SelectAll_Click(object sender, EventArgs e)
        {
            if (DataGrid != null)
            {
                // Acts as a toggle: when every item is selected, the selection is cleared,
                // otherwise everything is selected; an empty grid (0 of 0) takes the clearing
                // branch.
                if (DataGrid.SelectedItemsCount == DataGrid.ItemsCount)
                {
                    DataGrid.SelectedRows.Clear();
                }
                else
                {
                    DataGrid.SelectAll();
                }
            }
            SelectAllClicked?.Invoke(this, e);
        }

        private void tableLayout_Paint(object sender, PaintEventArgs e)
        {
            using (Pen pen = new Pen(ThemeManager.Instance.GetActiveTheme(this).LightLine))
            {
                // Separator along the bottom pixel row across the full width.
                e.Graphics.DrawLine(pen, 0, Height - 1, Width, Height - 1);
            }
            if (folderNameAndCountVisible)
            {
                // Text starts 6 scaled pixels to the right of the select-all button when it is
                // visible, otherwise 6 from the left edge.
                int x = ScaleUtils.Scale(this, 6) + (button_SelectAll.Visible ? button_SelectAll.Right : 0);
                // The right edge is the select button's left, so text is clipped before the
                // buttons.
                Rectangle bounds = new Rectangle(x, 0, button_Select.Left - x, tableLayout.Height);

                string name = IsMainFormFiltered ? RenriVel.Resources.UI.Forms.SearchResults : folderName;
                if (!string.IsNullOrEmpty(name))
                {
                    Font font = folderNameFont ?? Font;
                    // x moves past the name's unbounded width so the count starts right after it;
                    // for example, x = 30 and a name 80 wide puts the count at 110.
                    x += TextRendererEx.MeasureText(name, font,
                        new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPrefix).Width;
                    TextRendererEx.DrawText(e.Graphics, name, font, bounds, ForeColor,
                        TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
                    bounds = new Rectangle(x, 0, button_Select.Left - x, tableLayout.Height);
                }

                if (!string.IsNullOrEmpty(folderCount))
                {
                    Font font = folderCountFont ?? Font;
                    // NoPadding keeps the count flush against the name, inside the bounds set
                    // above.
                    TextRendererEx.DrawText(e.Graphics, folderCount, font, bounds, ForeColor,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding);
                }
            }
        }

        private void DataGrid_SelectModeChanged(object sender, EventArgs e)
        {
            InSelectMode = DataGrid.InSelectMode;
            // The glyph depends on the selection, which changes on entering or leaving select
            // mode.
            setSelectButtonImage();
        }
        private void DataGrid_MultilineChanged(object sender, EventArgs e)
        {
            // MultiLine is one of the inputs of setButtonStyles, which OnLayout calls.
            PerformLayout();
        }
        private void DataGrid_SelectedIndicesChanged(object sender, EventArgs e)
        {
            setSelectButtonImage();
        }

        private void setSelectButtonImage()
        {
            // The image is detached before disposal so the button never holds a disposed image.
            Image oldImage = button_SelectAll.Image;
            button_SelectAll.Image = null;
            oldImage?.Dispose();

            IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);
            Size glyphSize = Render.CheckBoxRenderer.GetGlyphSize(this);
            Bitmap image = new Bitmap(glyphSize.Width, glyphSize.Height);
            using (Graphics g = Graphics.FromImage(image))
            {
                // Checked when every item of a non-empty grid is selected, mixed when some are,
                // and unchecked otherwise, including no grid or zero items; for example, 10 items
                // give checked with 10 selected, mixed with 3 and unchecked with 0.
                if (DataGrid?.ItemsCount > 0 && DataGrid?.SelectedItemsCount == DataGrid.ItemsCount)
                {
                    Render.CheckBoxRenderer.DrawCheckBox(g, new Rectangle(0, 0, glyphSize.Width, glyphSize.Height), 
                        theme.CheckBoxColors, System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);
                }
                else if (DataGrid?.ItemsCount > 0 && DataGrid?.SelectedItemsCount > 0)
                {
                    Render.CheckBoxRenderer.DrawCheckBox(g, new Rectangle(0, 0, glyphSize.Width, glyphSize.Height),
                        theme.CheckBoxColors, System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal);
                }
                else
                {
                    Render.CheckBoxRenderer.DrawCheckBox(g, new Rectangle(0, 0, glyphSize.Width, glyphSize.Height),
                        theme.CheckBoxColors, System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
                }
                // The button now owns the bitmap; the next call here or Dispose frees it.
                button_SelectAll.Image = image;
            }
        }

        /// <inheritdoc/>
        public override Size GetPreferredSize(Size proposedSize)
        {
            if (cachedTextSize == Size.Empty)
            {
                // The two texts are measured as one string; only the height is used here.
                cachedTextSize = TextRenderer.MeasureText(button_Filter.Text + button_Select.Text, Font);
            }
            int buttonsMinimumHeight = ScaleUtils.Scale(this, 16) + button_Filter.Padding.Vertical;
            // Height is the text height plus 6 scaled, plus twice the 7-pixel item padding, plus
            // margins and paddings, but at least the button floor; at scale 1 with text 15 high
            // and zero margins and paddings that is 15 + 6 + 14 = 35. The proposed width passes
            // through unchanged.
            return new Size(proposedSize.Width, Math.Max(buttonsMinimumHeight,
                cachedTextSize.Height + ScaleUtils.Scale(this, 6) + 2 * ScaleUtils.Scale(this, 7) + ToolStrip.ItemsMargin.Vertical +
                Padding.Vertical + ToolStrip.Margin.Vertical + ToolStrip.Padding.Vertical));
        }

        private void updateMinimumHeight()
        {
            // Without a handle this is skipped; OnLoad calls it again once one exists.
            if (!IsHandleCreated)
            {
                return;
            }
            int preferredHeight = GetPreferredSize(Size.Empty).Height;
            int buttonMinimumHeight = Math.Max(
                button_Select.GetPreferredSize(Size.Empty).Height,
                button_Filter.GetPreferredSize(Size.Empty).Height);
            // The largest of the configured height, this control's preferred height and either
            // button's preferred height.
            int newMinimumHeight = Math.Max(configuredMinimumHeight, 
                Math.Max(preferredHeight, buttonMinimumHeight));
            if (MinimumSize.Height != newMinimumHeight)
            {
                MinimumSize = new Size(MinimumSize.Width, newMinimumHeight);
            }
            // The height is only grown here, never shrunk.
            if (Height < newMinimumHeight)
            {
                Height = newMinimumHeight;
            } 
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            // Styles are set before the base layout so the table sizes the buttons in their new
            // style.
            setButtonStyles();
            base.OnLayout(e);
            if (DataGrid != null)
            {
                // Stored in unscaled units; for example, a 48-pixel button at a scale factor of
                // 1.5 gives 32.
                DataGrid.SelectColumnWidth = (int)(button_SelectAll.Width / ScaleUtils.GetScaleFactor(this).Width);
            }
        }

        private void setButtonStyles()
        {
            if (cachedButtonsTextSize == Size.Empty)
            {
                cachedButtonsTextSize = TextRenderer.MeasureText(button_Filter.Text + button_Select.Text, Font);
            }
            // The tool strip's width counts only while it is shown.
            int toolStripMinimumWidth = ShowToolStrip ? 
                ToolStrip.GetPreferredSize(new Size(-1, 0)).Width : 0;
            int buttonsMinimumWidth = 
                cachedButtonsTextSize.Width + 
                ScaleUtils.Scale(this, 16) + button_Filter.Padding.Horizontal;
            // ImageAndText is chosen with no grid, a multiline grid, or when the width left after
            // margins and the tool strip is at most the buttons' minimum width; for example, 400 −
            // 6 − 0 − 300 = 94 ≤ 120 gives ImageAndText, otherwise Image.
            ButtonDisplayStyle style = 
                DataGrid == null || DataGrid.MultiLine || 
                (Width - button_Filter.Margin.Horizontal - ToolStrip.Margin.Horizontal - toolStripMinimumWidth) <= buttonsMinimumWidth ? 
                ButtonDisplayStyle.ImageAndText : ButtonDisplayStyle.Image;
            button_Filter.Style = button_Select.Style = style;
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x7b && ShowFilterButton) // WM_CONTEXTMENU
            {
                // The point comes in screen coordinates, so it is converted to client coordinates
                // before it is compared with the filter button.
                if (PointToClient(CommonUIUtils.GetPointFromLParam(m.LParam)).X > button_Filter.Left)
                {
                    // Ignore, it's dispatched by the filter menu button
                    return;
                }
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Header button that can open its context menu on a normal click and never sizes its image
        /// slot shorter than the header's text.
        /// </summary>
        private sealed class HeaderActionButton : ControlToolStripButton
        {
            /// <summary>A click opens the button's context menu below it, as a drop-down.</summary>
            public bool ShowContextMenuAsDropDown { get; set; }

            protected override void OnClick(EventArgs e)
            {
                // The menu opens at the button's bottom-left corner, and the base OnClick, with
                // any Click handlers, does not run.
                if (ShowContextMenuAsDropDown && ContextMenuStrip != null)
                {
                    ContextMenuStrip.Show(this, new Point(0, Height));
                    return;
                }
                base.OnClick(e);
            }

            protected override Size GetImageSizeForPreferredHeight()
            {
                Size imageSize = base.GetImageSizeForPreferredHeight();
                Control header = Parent;
                // The button sits inside the table layout, so the parents are walked up to the
                // owning header.
                while (header != null && !(header is ControlFilterAndFolderHeader))
                {
                    header = header.Parent;
                }
                if (!(header is ControlFilterAndFolderHeader owner))
                {
                    return imageSize;
                }
                // Uses the owner's shared text cache, so the image slot is at least as tall as the
                // measured text.
                if (owner.cachedTextSize.IsEmpty)
                {
                    owner.cachedTextSize = TextRenderer.MeasureText(owner.button_Filter.Text + owner.button_Select.Text, owner.Font);
                }
                return new Size(imageSize.Width, Math.Max(imageSize.Height, owner.cachedTextSize.Height));
            }
        }

        private class HeaderControlToolStrip : ControlToolStripWithUnderlinedMoreButton
        {
            /// <summary>
            /// The tool strip's more button always shows both image and text.
            /// </summary>
            protected override void CustomizeMoreButton(ControlToolStripButton button)
            {
                base.CustomizeMoreButton(button);
                button.Style = ButtonDisplayStyle.ImageAndText;
            }
        }
    }
}
