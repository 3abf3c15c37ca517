/*
 * A search text box that turns typed text into a filter and offers a popup of suggestions: saved
 * queries, condition names and condition values. OnSuggestionNeeded builds SearchSuggestion
 * objects that record which span of the text they replace, and ChooseSuggestion later splices the
 * chosen caption into that span. Filter and setFilter share the isFiltered and currentFilterText
 * state and raise FilterChanged or FilterClear. Two timers defer work: timerType runs the
 * debounced auto search, and timerAfterSuggest asks for fresh suggestions after one is chosen.
 * Search history is read, added and removed through Program.QuerySuggestionProvider, keyed by
 * SearchedItemType.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Storage.Application;
using RenriVel.Storage.Query.TextConversion;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.TextBox;

/// <summary>
/// Extends the generic suggestion text box with query-aware suggestions, a filter state toggled by
/// icon, Enter, Esc or timer, and an optional drop-down menu drawn in the right padding.
/// </summary>
public class ControlSearchTextBox : ControlSuggestionTextBox<ControlSearchTextBox.SearchSuggestion>
{
    /// <summary>
    /// Caps how many saved queries the History property returns.
    /// </summary>
    private const int MAX_HISTORY_COUNT = 30;

    /// <summary>
    /// These names identify the extra columns created in CreateDataGridColumns; cell drawing, cell
    /// clicks and width measurement all find their columns by these names.
    /// </summary>
    protected const string ResetColumnName = "Reset";
    protected const string DetailColumnName = "Detail";
    /// <summary>
    /// MinimumSuggestionCaptionWidth and SuggestionCaptionExtraWidth are DPI-scaled before use,
    /// while SuggestionCellTextPadding is added to measured text widths unscaled.
    /// </summary>
    private const int MinimumSuggestionCaptionWidth = 50;
    private const int SuggestionCaptionExtraWidth = 10;
    private const int SuggestionCellTextPadding = 8;
    private const int SuggestionPopupPadding = 8;

    /// <summary>
    /// Both rectangles are computed in LayoutSearchBoxContent and used for hit testing in
    /// OnMouseDown and OnMouseMove.
    /// </summary>
    private Rectangle searchImgRect;
    private Rectangle downArrowRect;

    /// <summary>
    /// Loaded on the first paint that shows the icon and cached from then on.
    /// </summary>
    private Image? crossImg;
    private Image? searchImg;

    /// <summary>
    /// timerAfterSuggest asks for suggestions again after a choice that does not search at once;
    /// its interval is copied from timer1 in OnLoad. timerType delays the auto search by 500 ms
    /// after the last text change.
    /// </summary>
    private System.Windows.Forms.Timer timerAfterSuggest;
    private System.Windows.Forms.Timer timerType;

    /// <summary>
    /// Toggled by a backslash typed in the suggestion grid, so the next key passes through to the
    /// base handler with no special meaning.
    /// </summary>
    private bool escaped;
    private readonly bool quoted;
    /// <summary>
    /// One-shot separator set when ':' or ',' confirms a grid selection; ChooseSuggestion uses it
    /// instead of the suggestion's DefaultSeparator and then clears it.
    /// </summary>
    private string? overrideSuffix;

    /// <summary>
    /// Snapshot of Text taken whenever the filter state changes; OnLeave compares against it to
    /// detect edits made after filtering.
    /// </summary>
    private string currentFilterText = string.Empty;

    /// <summary>
    /// Gets or sets the search context menu strip.
    /// </summary>
    [DefaultValue(null)]
    public ContextMenuStrip? SearchContextMenu
    {
        get => searchContextMenu;
        set
        {
            // The right padding width depends on whether a menu is present (20 or 32 before
            // scaling), so padding must be recomputed here.
            searchContextMenu = value;
            setPadding();
        }
    }
    protected ContextMenuStrip? searchContextMenu;

    private bool isFiltered = false;
    /// <summary>
    /// Gets or sets whether the search string displayed in the control is already filtering search results.
    /// </summary>
    [DefaultValue(false)]
    public bool IsFiltered
    {
        get => isFiltered;
        set
        {
            // setFilter both changes state and raises FilterChanged or FilterClear; setting it to
            // false also empties Text. The guard keeps repeated assignments from raising duplicate
            // events.
            if (isFiltered != value)
            {
                setFilter(value, FilterReason.Unknown);
            }
        }
    }

    private ToolTip toolTip;

    protected System.ComponentModel.IContainer? components;

    /// <summary>
    /// Main font of the control, unless search string is displayed instead of it.
    /// </summary>
    protected Font italicFont = null!;

    private string searchString = string.Empty;
    /// <summary>
    /// Gets or sets search string displayed in the control when it has no focus and is empty.
    /// </summary>
    [DefaultValue("")]
    public string SearchString
    {
        get => searchString;
        set
        {
            if (searchString != value)
            {
                searchString = value;
                // The search string is painted by DrawSearchBoxContent, so a change needs a
                // repaint.
                Invalidate();
            }
        }
    }

    private bool allowQuestionMark = true;
    /// <summary>
    /// Gets or sets whether pressing the question mark key displays a suggestion of search conditions in the control.
    /// </summary>
    [DefaultValue(true)]
    public bool AllowQuestionMark
    {
        get => allowQuestionMark;
        set => allowQuestionMark = value;
    }

    /// <summary>
    /// Determines whether the question mark key was pressed.
    /// </summary>
    private bool questionMarkPressed = false;

    private bool autoSearch = false;
    /// <summary>
    /// Gets or sets whether typing in the control immediately begins the search.
    /// </summary>
    [DefaultValue(false)]
    public bool AutoSearch
    {
        get => autoSearch;
        set
        {
            if (autoSearch != value)
            {
                autoSearch = value;
            }
        }
    }

    private bool storeHistory = true;
    /// <summary>
    /// Gets or sets whether the control stores search history.
    /// </summary>
    [DefaultValue(true)]
    public bool StoreHistory
    {
        get => storeHistory;
        set => storeHistory = value;
    }

    /// <summary>
    /// Gets or sets whether pressing the Esc key resets a completed search.
    /// </summary>
    [DefaultValue(false)]
    public bool ResetSearchOnEsc
    { get; set; } = false;

    /// <summary>
    /// Gets history enumerable of strings.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IEnumerable<string> History
    {
        get
        {
            // With history disabled the sequence is empty. The empty prefix asks the provider for
            // saved queries without narrowing them by text.
            if (storeHistory)
            {
                foreach (var item in Program.QuerySuggestionProvider.SuggestQueries(SearchedItemType, string.Empty, MAX_HISTORY_COUNT))
                {
                    yield return item.Caption;
                }
            }
        }
    }

    private bool showSearchIcon = true;
    /// <summary>
    /// Gets or sets whether the control displays icon at left, which displays current search state on clicking.
    /// </summary>
    [DefaultValue(true)]
    public bool ShowSearchIcon
    {
        get => showSearchIcon;
        set => showSearchIcon = value;
    }

    /// <summary>
    /// With ItemType.None, Filter applies a filter only if AllowSuggestions is false, and value
    /// suggestions get no fallback "text" condition.
    /// </summary>
    private ItemType searchedItemType = ItemType.None;
    [DefaultValue(ItemType.None)]
    public ItemType SearchedItemType
    {
        get => searchedItemType;
        set => searchedItemType = value;
    }

    /// <summary>
    /// Used for drawing and measuring suggestion captions in dataGrid_DrawCell: no padding,
    /// ellipsis on overflow, and '&amp;' drawn literally.
    /// </summary>
    private readonly TextFormatFlags flags = TextFormatFlags.NoPadding | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;

    #region == Events ==

    public event EventHandler? FilterChanged;

    protected virtual void OnFilterChanged(EventArgs e)
    {
        FilterChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Carries the FilterReason that caused the filter to be cleared; FilterChanged carries no
    /// reason.
    /// </summary>
    public class FilterClearEventArgs : EventArgs
    {
        private readonly FilterReason filterClearReason;
        public FilterReason FilterClearReason
        {
            get => filterClearReason;
        }

        public FilterClearEventArgs(FilterReason filterClearReason)
        {
            this.filterClearReason = filterClearReason;
        }
    }

    /// <summary>
    /// Raised by setFilter after Text has already been emptied.
    /// </summary>
    public event EventHandler<FilterClearEventArgs>? FilterClear;

    protected virtual void OnFilterClear(FilterClearEventArgs e)
    {
        FilterClear?.Invoke(this, e);
    }

    #endregion

    #region == Constructor ==

    public ControlSearchTextBox()
    {
        // Must run first because the timers and tooltip used below are created there.
        InitializeComponent();

        DontShowContextMenuIfMouseOutOfPadding = true;

        // Cancels right-click menus outside the text area; see ContextMenuStrip_Opening. A menu
        // assigned later is not hooked.
        if (this.ContextMenuStrip != null)
        {
            ((ToolStripDropDown)this.ContextMenuStrip).Opening += ContextMenuStrip_Opening;
        }

        escaped = false;
        quoted = false;
        overrideSuffix = null;

        // No suggestion is preselected, so Enter reaches OnKeyDown and filters instead of
        // confirming a suggestion.
        AutoselectSuggestion = false;

        timerType.Interval = 500;
        timerType.Tick += timerType_Tick;
        timerAfterSuggest.Tick += timerAfterSuggest_Tick;
    }

    #endregion

    #region == Default Properties ==

    /// <summary>
    /// Reserves 28 px on the right before load; OnLoad and ScaleControl replace this through
    /// getPadding.
    /// </summary>
    protected override Padding DefaultPadding
        => new Padding(base.DefaultPadding.Left,
                       base.DefaultPadding.Top,
                       28,
                       base.DefaultPadding.Bottom);

    /// <summary>
    /// Inside a ControlSearchHeaderBase the box sits flush with its host, so no corners are
    /// rounded.
    /// </summary>
    protected override bool RoundTopCorners =>
        !(Parent is ControlSearchHeaderBase) && base.RoundTopCorners;

    protected override bool RoundBottomCorners =>
        !(Parent is ControlSearchHeaderBase) && base.RoundBottomCorners;

    #endregion

    #region == Data Grid ==

    /// <summary>
    /// Adds a read-only Detail column and a fixed 24 px Reset column, which shows a cross image
    /// only for removable suggestions, after the base caption column.
    /// </summary>
    protected override void CreateDataGridColumns()
    {
        base.CreateDataGridColumns();
        DataGridColumn dataGridColumn2 = new(DetailColumnName, string.Empty, 100);
        dataGridColumn2.UseCustomBinding = true;
        dataGridColumn2.SetBinding((SearchSuggestion item) => item.Detail, null);
        dataGridColumn2.EditMode = EditModeType.ReadOnly;
        dataGrid.Columns.Add(dataGridColumn2);
        DataGridColumn dataGridColumn3 = new(ResetColumnName, string.Empty, 24)
        {
            DisplayMode = DataGridColumn.DisplayModeType.ImageOnly,
            HorizontalAlign = HorizontalAlignment.Center,
            ContentHorizontalAlign = HorizontalAlignment.Center,
            ContentVerticalAlign = VerticalAlignment.Center,
            EditMode = EditModeType.ReadOnly,
            UseFixedWidth = true
        };
        dataGrid.Columns.Add(dataGridColumn3);
    }

    /// <summary>
    /// SetSuggestions calls this lazily. Hooking the draw and text events and binding the reset
    /// image must happen each time a grid is built.
    /// </summary>
    protected override void CreateDataGrid()
    {
        base.CreateDataGrid();
        dataGrid.DrawCell += dataGrid_DrawCell;
        dataGrid.CellNeedText += DataGrid_CellNeedText;
        setDataGridImages();
    }

    #endregion

    #region == Setup ==

    [System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(components), nameof(toolTip), nameof(timerAfterSuggest), nameof(timerType))]
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        toolTip = new ToolTip(components);
        this.SuspendLayout();
        // ControlSearchTextBox
        this.Name = "ControlSearchTextBox";
        this.ResumeLayout(false);
        timerAfterSuggest = new System.Windows.Forms.Timer(components);
        timerType = new System.Windows.Forms.Timer(components);
    }

    /// <summary>
    /// Sums the measured column widths plus padding. For example, at 100% scale with short captions
    /// and no details: 50 + 0 + 24 + 8 = 82 px.
    /// </summary>
    protected override int ComputePreferredSuggestionWidth(SearchSuggestion[] suggestions)
    {
        var (captionWidth, detailWidth, actionWidth) = MeasureSuggestionColumnWidths(suggestions);
        return captionWidth + detailWidth + actionWidth + SuggestionCellTextPadding;
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        // Copying timer1's interval keeps the post-choice refresh in step with the base class's
        // suggestion delay.
        timerAfterSuggest.Interval = timer1.Interval;

        italicFont = FontCache.CreateFont(this.Font, FontStyle.Italic);

        setPadding();
    }

    #endregion

    #region == Painting ==

    /// <summary>
    /// After a DPI change the grid's reset image and the right padding are rebuilt at the new
    /// scale; the cached search and cross images are not reloaded.
    /// </summary>
    protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
    {
        base.ScaleControl(factor, specified);
        if (dataGrid != null)
        {
            setDataGridImages();
        }
        setPadding();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        DrawSearchBoxContent(e);
    }

    protected virtual void DrawSearchBoxContent(PaintEventArgs e)
    {
        // Icon edge length: 16 px scaled to the control's DPI, used both for loading and for
        // placing images.
        int w = ScaleUtils.Scale(this, 16);

        // The code draws the placeholder whenever Text is empty, using the italic font and the
        // placeholder colour.
        if (this.Text == string.Empty)
        {
            TextRendererEx.DrawText(e.Graphics, searchString, italicFont,
                                    new Rectangle(base.Padding.Left, 0, base.Width - base.Padding.Horizontal, base.Height),
                                    this.PlaceholderColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
        if (showSearchIcon)
        {
            if (crossImg == null)
            {
                crossImg = MultiResImageResources.CrossRed.GetSuitableImageForSize(e.Graphics, new Size(w, w), false);
                searchImg = RenriVel.Common.UI.ImageResources.SearchSmall.GetSuitableImageForSizeRecolored(null, new Size(w, w), Color.Black, Color.FromArgb(179, 179, 179));
            }
            Rectangle rect = searchImgRect;
            rect.Height = w;
            // Centres the icon vertically; for example, height 24 and w 16 give Y = 4.
            rect.Y = (base.Height - w) / 2;
            // The cross shows while a filter is active; clicking it clears the filter through
            // Filter(true, ...).
            var image = isFiltered ? crossImg : searchImg;
            e.Graphics.DrawImage(image, rect);
        }

        var image2 = RenriVel.Common.UI.ImageResources.ArrowDownGray.GetSuitableImageForSize(e.Graphics, new Size(w, w), false);
        if (searchContextMenu != null && image2 != null)
        {
            // The arrow is drawn w pixels to the right of where the right padding begins.
            e.Graphics.DrawImage(image2, new Rectangle(base.Width - base.Padding.Right + w, (base.Height - w) / 2, w, w));
        }
    }

    protected void setPadding()
    {
        Padding = getPadding();
    }

    /// <summary>
    /// Right padding is 20 px without a menu (room for the search icon) or 32 px with one (icon
    /// plus arrow), scaled by DPI; subclasses can override it.
    /// </summary>
    protected virtual Padding getPadding()
    {
        return new Padding(Padding.Left, Padding.Top, ScaleUtils.Scale(this, SearchContextMenu == null ? 20 : 32), Padding.Bottom);
    }

    #endregion

    #region == Suggestion ==

    /// <summary>
    /// Occurs when the subclass needs to supply suggestions.
    /// </summary>
    /// <param name="e">Event arguments containing text that needs suggestion.</param>
    protected override void OnSuggestionNeeded(SuggestionNeededEventArgs e)
    {
        // The base handler gets the first chance; if it marks the event handled, no query
        // suggestions are built.
        if (!AllowSuggestions)
        {
            return;
        }
        base.OnSuggestionNeeded(e);
        if (e.Handled)
        {
            return;
        }
        var suggestions = new List<SearchSuggestion>();
        // Converts the caret's text position into a character offset into e.Text, which
        // StringPositionInfo uses to find the token under the caret.
        int absoluteCharIndexFromTextPosition = base.getAbsoluteCharIndexFromTextPosition(CaretPosition);
        object value;
        // Text ending in '?' after the key was pressed lists all conditions. Each one replaces
        // only the trailing '?' (position Length - 1, length 1) and is followed by ":".
        if (questionMarkPressed && e.Text.Length > 0 && e.Text[e.Text.Length - 1] == '?')
        {
            foreach (var item2 in Program.QuerySuggestionProvider.SuggestConditions(searchedItemType, ConditionValueType.None, null, MaxEntries))
            {
                value = item2.Value;
                suggestions.Add(new SearchSuggestion(item2.Caption, item2.Description, value, 0.0, e.Text.Length - 1, 1, string.Empty, ":", false, item2.RemoveSuggestion));
            }

            SetSuggestions(suggestions.ToArray());
        }
        else
        {
            // Keyed by caption so that the first source offering a caption wins; history entries
            // are added first.
            var usedKeywords = new Dictionary<string, SearchSuggestion>();
            if (storeHistory)
            {
                // Up to five saved queries matching the text. Each replaces the whole text
                // (position 0, full length) and runs the search when chosen.
                foreach (var query in Program.QuerySuggestionProvider.SuggestQueries(searchedItemType, e.Text, 5))
                {
                    var value2 = query.Value;
                    var suggestion = new SearchSuggestion(query.Caption, query.Description, value2, 0.0, 0, e.Text.Length, string.Empty, string.Empty, true, query.RemoveSuggestion);
                    addSuggestionIfNotPresent(suggestion, usedKeywords, suggestions);
                }
            }
            foreach (var item in QuerySuggestionProvider.StringPositionInfo(e.Text, absoluteCharIndexFromTextPosition, searchedItemType, null))
            {
                var token = item.Token;
                int num;
                // Remaining budget; a MaxEntries of 0 means no limit. For example, MaxEntries 10
                // with 5 history hits leaves 5 slots for conditions.
                if (base.MaxEntries != 0)
                {
                    num = base.MaxEntries - suggestions.Count;
                }
                else
                {
                    num = int.MaxValue;
                }
                int maxCount = num;
                // A name token gets condition-name suggestions that replace the token without
                // searching, so the user can go on to type a value.
                if (maxCount > 0 && item.TokenType == TokenType.Name)
                {
                    foreach (var q in Program.QuerySuggestionProvider.SuggestConditions(searchedItemType, item.ConditionValueRestriction, item.Prefix, maxCount))
                    {
                        value = q.Value;
                        var suggestion2 = new SearchSuggestion(q.Caption, q.Description, value, 0.0, token.Position, token.Length, item.PrefixSeparator, item.Separator, false, q.RemoveSuggestion);
                        addSuggestionIfNotPresent(suggestion2, usedKeywords, suggestions);
                    }
                }
                int num2;
                if (base.MaxEntries != 0)
                {
                    num2 = base.MaxEntries - suggestions.Count;
                }
                else
                {
                    num2 = int.MaxValue;
                }
                maxCount = num2;
                // A value token qualifies when it is empty or has visible characters; a token made
                // only of whitespace gets no value suggestions.
                if (maxCount > 0 && item.TokenType == TokenType.Value && (item.Token.Length == 0 || !string.IsNullOrWhiteSpace(item.Token.Value)))
                {
                    var condition = item.Condition;
                    // A value without an explicit condition falls back to the "text" condition of
                    // the searched item type.
                    if (condition == null && searchedItemType != ItemType.None)
                    {
                        condition = QueryTextConverter.GetComposedConditionByKey(["text"], searchedItemType);
                    }

                    if (condition == null)
                    {
                        // Without any condition there is no value type to suggest for, so the code
                        // moves on to the next token.
                        continue;
                    }

                    foreach (var value3 in Program.QuerySuggestionProvider.SuggestValues(searchedItemType, condition.ValueType, condition.Flag, item.Prefix, maxCount))
                    {
                        var obj = value3.Value;
                        // A null value becomes an empty string. Choosing a value runs the search
                        // at once.
                        var suggestion3 = new SearchSuggestion(value3.Caption, value3.Description, obj ?? string.Empty, 0.0, token.Position, token.Length, item.PrefixSeparator, item.Separator, true, value3.RemoveSuggestion);
                        addSuggestionIfNotPresent(suggestion3, usedKeywords, suggestions);
                    }
                }
            }
            SetSuggestions(suggestions.ToArray());
        }
    }

    public override void SetSuggestions(SearchSuggestion[] suggestions)
    {
        // Clearing this flag re-enables ChooseSuggestion for the new list. The grid is created
        // lazily, and only when there is something to show.
        changedTextWhileSuggestionsVisible = false;
        if (suggestions.Length != 0 && dataGrid == null)
        {
            CreateDataGrid();
        }
        if (dataGrid != null)
        {
            UpdateSuggestionColumnPreferredWidths(suggestions);
        }
        base.SetSuggestions(suggestions);
    }

    /// <summary>
    /// Sizes the caption and detail columns to fit the current suggestions, with the caption column
    /// kept at a fixed width.
    /// </summary>
    private void UpdateSuggestionColumnPreferredWidths(SearchSuggestion[] suggestions)
    {
        DataGridColumn? captionColumn = null;
        DataGridColumn? detailColumn = null;

        foreach (DataGridColumn column in dataGrid.Columns)
        {
            if (column.Name == CaptionColumnName)
            {
                captionColumn = column;
                continue;
            }

            if (column.Name == DetailColumnName)
            {
                detailColumn = column;
            }
        }

        var (captionWidth, detailWidth, _) = MeasureSuggestionColumnWidths(suggestions);

        if (captionColumn is not null)
        {
            captionColumn.UseFixedWidth = true;
            captionColumn.PreferredWidth = captionWidth;
        }

        if (detailColumn is not null)
        {
            detailColumn.PreferredWidth = detailWidth;
        }
    }

    /// <summary>
    /// The caption width starts at a scaled 50 px. Each caption adds 8 px plus a scaled 10 px to
    /// its measured width; for example, a 120 px caption at 100% gives 138. Details count only when
    /// non-empty. The action width is the Reset column's preferred width.
    /// </summary>
    private (int captionWidth, int detailWidth, int actionWidth) MeasureSuggestionColumnWidths(
        SearchSuggestion[] suggestions)
    {
        int captionWidth = ScaleUtils.Scale(this, MinimumSuggestionCaptionWidth);
        int detailWidth = 0;
        int actionWidth = 0;

        foreach (DataGridColumn column in dataGrid.Columns)
        {
            if (column.Name == ResetColumnName)
            {
                actionWidth = column.PreferredWidth;
            }
        }

        foreach (var suggestion in suggestions)
        {
            captionWidth = System.Math.Max(captionWidth,
                TextRenderer.MeasureText(suggestion.Caption, Font).Width + SuggestionCellTextPadding + ScaleUtils.Scale(this, SuggestionCaptionExtraWidth));

            if (suggestion.Detail is { Length: > 0 } detail)
            {
                detailWidth = System.Math.Max(detailWidth,
                    TextRenderer.MeasureText(detail, Font).Width + SuggestionCellTextPadding);
            }
        }

        return (captionWidth, detailWidth, actionWidth);
    }

    /// <summary>
    /// On a duplicate caption the first suggestion is kept, and it only borrows the later one's
    /// Detail if it has none of its own.
    /// </summary>
    private void addSuggestionIfNotPresent(SearchSuggestion suggestion, Dictionary<string, SearchSuggestion> usedKeywords, List<SearchSuggestion> suggestions)
    {
        if (!usedKeywords.ContainsKey(suggestion.Caption))
        {
            usedKeywords.Add(suggestion.Caption, suggestion);
            suggestions.Add(suggestion);
        }
        else if (!string.IsNullOrEmpty(suggestion.Detail))
        {
            var storedSuggestion = usedKeywords[suggestion.Caption];
            if (string.IsNullOrEmpty(storedSuggestion.Detail))
            {
                // The stored object is already in the list, so filling in its Detail updates the
                // displayed entry.
                storedSuggestion.Detail = suggestion.Detail;
            }
        }
    }

    #endregion

    #region == Layout ==

    protected override void OnLayout(LayoutEventArgs levent)
    {
        base.OnLayout(levent);
        LayoutSearchBoxContent(levent);
    }

    protected virtual void LayoutSearchBoxContent(LayoutEventArgs levent)
    {
        var iconSize = ScaleUtils.Scale(this, new Size(16, 16));
        // The search icon occupies the start of the right padding, spanning the full height for
        // hit testing; the arrow area starts 18 scaled px further right.
        searchImgRect = new Rectangle(base.Width - base.Padding.Right, 0, iconSize.Width, base.Height);

        downArrowRect = new Rectangle(base.Width - base.Padding.Right + ScaleUtils.Scale(this, 18), 0, iconSize.Width, base.Height);
    }

    #endregion

    #region == Mouse and Keyboard ==

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        // A click on the arrow opens the menu right-aligned below the arrow. Otherwise a click on
        // the icon toggles the filter.
        if (downArrowRect.Contains(e.Location) && searchContextMenu is not null)
        {
            if (CommonUIUtils.GetDeviceDpi(this) != CommonUIUtils.GetDeviceDpi(searchContextMenu))
            {
                searchContextMenu.Show(this, new Point(downArrowRect.Right, Height), ToolStripDropDownDirection.BelowLeft);
            }
            searchContextMenu.Show(this, new Point(downArrowRect.Right, downArrowRect.Bottom), ToolStripDropDownDirection.BelowLeft);
        }
        else if (searchImgRect.Contains(e.Location))
        {
            Filter(true, FilterReason.ByMouse);
        }
    }

    /// <summary>
    /// Raises the System.Windows.Forms.Control.KeyDown event. Calls parent.Focus on ESC keydown.  Starts filtering on Enter.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnKeyDown(KeyEventArgs e)
    {
        // Cleared before base handling so only the KeyPress that follows this key can set it
        // again.
        questionMarkPressed = false;
        base.OnKeyDown(e);
        if (e.Handled)
        {
            return;
        }
        if (e.KeyCode == Keys.Return)
        {
            // change is false, so Enter re-applies the filter even when one is already active.
            Filter(false, FilterReason.ByKeyboard);
            e.Handled = true;
        }
        else if (e.KeyCode == Keys.Escape && ResetSearchOnEsc && IsFiltered)
        {
            setFilter(false, FilterReason.ByKeyboard);
            e.Handled = true;
        }
        else if (e.KeyCode == Keys.Escape && string.IsNullOrEmpty(this.Text))
        {
            Parent?.Focus();
            e.Handled = true;
        }
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        // Returning false for Enter skips base command-key processing, so the key continues to
        // normal key handling and reaches OnKeyDown.
        if (keyData == Keys.Return)
        {
            return false;
        }
        return base.ProcessCmdKey(ref msg, keyData);
    }

    protected override void OnTextChanged(TextChangedEventArgs e)
    {
        base.OnTextChanged(e);
        // Each text change restarts the 500 ms timer, so the search runs only after typing pauses.
        // After '?' the timer is left stopped so the condition list can be used.
        if (AutoSearch)
        {
            timerType.Stop();
            if (!questionMarkPressed)
            {
                timerType.Start();
            }
        }
    }

    protected override void OnKeyPress(KeyPressEventArgs e)
    {
        base.OnKeyPress(e);
        if (e.KeyChar == '?' && allowQuestionMark)
        {
            questionMarkPressed = true;
        }
    }

    protected override void OnLeave(EventArgs e)
    {
        base.OnLeave(e);
        // Without auto search, text edited while a filter is active is re-applied on leaving.
        // Because Filter's change argument is false, an empty text clears the filter.
        if (!autoSearch && isFiltered && this.Text != currentFilterText)
        {
            Filter(false, FilterReason.LostFocus);
        }
    }

    #endregion

    protected override void OnFontChanged(EventArgs e)
    {
        base.OnFontChanged(e);
        italicFont = FontCache.CreateFont(this.Font, FontStyle.Italic);
    }

    #region == Form Events ==

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        // Shows the I-beam over the text area and the default cursor over the padding; over the
        // icon a tooltip says whether a click will search or clear.
        if (e.X > base.Padding.Left && e.X < base.Width - base.Padding.Right)
        {
            if (this.Cursor == Cursors.Default)
            {
                this.Cursor = Cursors.IBeam;
            }
        }
        else
        {
            if (this.Cursor == Cursors.IBeam)
            {
                this.Cursor = Cursors.Default;
            }
            if (searchImgRect.Contains(e.Location))
            {
                if (!toolTip.Active)
                {
                    if (isFiltered)
                        toolTip.Show(RenriVel.Resources.UI.Forms.ClearSearch, this, e.Location);
                    else
                        toolTip.Show(RenriVel.Resources.UI.Forms.Search, this, e.Location);
                }
            }
            else
            {
                toolTip.Hide(this);
            }
        }
    }

    #endregion

    #region == Data Grid ==

    protected override void ChooseSuggestion(SearchSuggestion item, ConfirmationSource confirmationSource)
    {
        bool displaySuggestion = true;
        // Once the text has changed while the popup was visible, the list may no longer match the
        // text, so the choice is ignored.
        if (changedTextWhileSuggestionsVisible)
        {
            displaySuggestion = false;
        }
        if (displaySuggestion)
        {
            // Splices the suggestion into its token span. For example, Text "name:ab x" with
            // position 5, length 2, caption "abc" and empty separators becomes "name:abc x", with
            // the caret at 5 + 0 + 3 + 0 = 8.
            string text = this.Text.Substring(0, item.TokenPosition);
            // Math.Min keeps Substring in range when the token span reaches past the current end
            // of the text.
            string text2 = this.Text.Substring(System.Math.Min(this.Text.Length, item.TokenPosition + item.TokenLength));
            string textFromSuggestion = GetTextFromSuggestion(item);
            this.Text = text + item.PrefixSeparator + textFromSuggestion + (overrideSuffix ?? item.DefaultSeparator) + text2;
            base.CaretPosition = getTextPositionFromAbsoluteCharIndex(text.Length + item.PrefixSeparator.Length + textFromSuggestion.Length + (overrideSuffix ?? item.DefaultSeparator).Length);
            overrideSuffix = null;

            // Queries and values search immediately; condition names instead restart
            // timerAfterSuggest so suggestions for the next token appear.
            if (item.SearchAfterConfirmation)
            {
                Filter();
            }
            else
            {
                timerAfterSuggest.Stop();
                timerAfterSuggest.Start();
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // timerAfterSuggest is disposed directly and again through components, which also
            // holds timerType and the tooltip.
            timerAfterSuggest.Dispose();
            components?.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Subclasses can insert text other than the displayed caption.
    /// </summary>
    protected virtual string GetTextFromSuggestion(SearchSuggestion item)
    {
        return item.Caption;
    }

    /// <summary>
    /// Supplies the Detail column's text from the bound SearchSuggestion.
    /// </summary>
    protected virtual void DataGrid_CellNeedText(object? sender, DataGridCellNeedValueEventArgs e)
    {
        if (e.Column?.Name == DetailColumnName
            && e.BoundObject is SearchSuggestion item)
        {
            e.Value = item.Detail;
        }
    }

    /// <summary>
    /// A backslash toggles escaping and the next key is passed through literally. '?' marks the
    /// question mark mode. ':' or ',' with a selected row confirms that row and uses the typed
    /// character as the separator.
    /// </summary>
    protected override void dataGrid_KeyPress(object? sender, KeyPressEventArgs e)
    {
        if (e.KeyChar == '\\')
        {
            escaped = !escaped;
            base.dataGrid_KeyPress(sender, e);
            return;
        }
        if (escaped)
        {
            base.dataGrid_KeyPress(sender, e);
            escaped = false;
            return;
        }
        if (quoted)
        {
            base.dataGrid_KeyPress(sender, e);
            return;
        }
        if (e.KeyChar == '?' && allowQuestionMark)
        {
            questionMarkPressed = true;
            base.dataGrid_KeyPress(sender, e);
            return;
        }
        switch (e.KeyChar)
        {
            case ':':
            case ',':
                {
                    if (dataGrid.SelectedItemsCount > 0)
                    {
                        overrideSuffix = e.KeyChar.ToString();
                        chooseSuggestion(ConfirmationSource.KeyOther);
                        e.Handled = true;
                        break;
                    }
                    base.dataGrid_KeyPress(sender, e);
                    break;
                }
            default:
                base.dataGrid_KeyPress(sender, e);
                break;
        }
    }

    /// <summary>
    /// A click on the cross of a removable row runs its removal delegate, drops the row, shrinks
    /// the popup by one row height, closes the popup when no rows are left, and removes the caption
    /// from history.
    /// </summary>
    protected override void dataGrid_CellClicked(object? sender, DataGridCellClickedEventArgs e)
    {
        var suggestion = e.BoundObject as SearchSuggestion;
        if (e.Column != null && e.Column.Name == ResetColumnName && suggestion is { CanBeRemoved: true })
        {
            suggestion.RemoveSuggestion?.Invoke();
            dataGrid.DataSource?.Remove(suggestion);
            dataGrid.Height -= dataGrid.CurrentRowHeight;
            if (dataGrid.ItemsCount == 0)
            {
                popupHelper.Close();
            }
            Program.QuerySuggestionProvider.RemoveFromHistory(searchedItemType, suggestion.Caption);
        }
        else
        {
            base.dataGrid_CellClicked(sender, e);
        }
    }

    /// <summary>
    /// Draws the caption column itself and marks the event handled; other columns use default
    /// drawing.
    /// </summary>
    protected virtual void dataGrid_DrawCell(object? sender, DrawDataGridCellEventArgs e)
    {
        if (e.Column.Name == CaptionColumnName)
        {
            var suggestion = (Suggestion)e.BoundObject.EnsureNotNull();
            e.Graphics.FillRectangle(e.BackBrush, e.ClientBounds);
            // Vertical text offset within the cell. For example, height 20, font height 13 and
            // spacing 1/1 give (21 - 13 - 2) / 2 = 3; the integer division happens before Round.
            var num = (int)System.Math.Round((float)((e.Bounds.Height + 1 - e.Font.Height - e.Column.CellSpacing.Top - e.Column.CellSpacing.Bottom) / 2));
            var rect = new Rectangle(e.ClientBounds.X, e.ClientBounds.Y + num, e.ClientBounds.Width - e.ClientBounds.X + e.ClientBounds.X, e.ClientBounds.Height - num);
            // With a detail, the caption is drawn from the top offset and the rectangle advances
            // past it by its width plus 5 px. Without one, the caption is centred in the full row.
            if (!string.IsNullOrWhiteSpace(suggestion.Detail))
            {
                if (!suggestion.Caption.IsNullOrEmpty())
                {
                    int width = TextRenderer.MeasureText(e.Graphics, suggestion.Caption, e.Font, rect.Size, this.flags).Width;
                    TextRendererEx.DrawText(e.Graphics, suggestion.Caption, e.Font, rect, e.TextColor, this.flags);
                    rect.X += width + 5;
                    rect.Width -= width + 5;
                }
            }
            else
            {
                rect.Y = e.RowBounds.Y;
                rect.Height = e.RowBounds.Height;
                TextRendererEx.DrawText(e.Graphics, suggestion.Caption, e.Font, rect, e.TextColor, this.flags | TextFormatFlags.VerticalCenter);
            }
            e.Handled = true;
        }
    }

    #endregion

    #region == Additional Functions ==

    /// <summary>
    /// Saves the current text as a query for SearchedItemType when history is enabled.
    /// </summary>
    public void AddToHistory()
    {
        if (storeHistory)
        {
            Program.QuerySuggestionProvider.AddToHistory(SearchedItemType, this.Text);
        }
    }

    public void Filter()
    {
        Filter(false, FilterReason.Unknown);
    }

    /// <summary>
    /// A filter is applied only for non-empty text, when this is not a toggle or nothing is
    /// filtered yet, and when an item type is set or suggestions are off. Otherwise an active
    /// filter is cleared. With change true, an icon click while filtered therefore clears.
    /// </summary>
    protected void Filter(bool change, FilterReason reason)
    {
        timerType.Stop();
        if (this.Text != string.Empty && (!change || !isFiltered) && (searchedItemType != ItemType.None || !AllowSuggestions))
        {
            AddToHistory();
            setFilter(true, reason);
        }
        else if (isFiltered)
        {
            setFilter(false, reason);
        }
    }

    /// <summary>
    /// Text is captured before it may be emptied. Clearing raises FilterClear with the reason,
    /// setting raises FilterChanged, and the repaint swaps the icon.
    /// </summary>
    private void setFilter(bool state, FilterReason reason)
    {
        isFiltered = state;
        currentFilterText = this.Text;
        if (!isFiltered)
        {
            this.Text = string.Empty;
            OnFilterClear(new FilterClearEventArgs(reason));
        }
        else
        {
            OnFilterChanged(EventArgs.Empty);
        }
        Invalidate();
    }

    #endregion

    /// <summary>
    /// The I-beam region is the client area minus the left and right padding, where the icons sit.
    /// </summary>
    protected override Rectangle getIBeamRect()
    {
        var result = ClientRectangle;
        result.X += Padding.Left;
        result.Width -= Padding.Horizontal;
        return result;
    }


    /// <summary>
    /// Only when the base suggestion timer is idle; this avoids requesting twice.
    /// </summary>
    private void timerAfterSuggest_Tick(object? sender, EventArgs e)
    {
        timerAfterSuggest.Stop();
        if (!timer1.Enabled)
        {
            OnSuggestionNeeded(new SuggestionNeededEventArgs(this.Text));
        }
    }

    /// <summary>
    /// Auto search never adds to history. With text while already filtered, it only raises
    /// FilterChanged again; otherwise it sets or clears the filter depending on whether text is
    /// present.
    /// </summary>
    private void timerType_Tick(object? sender, EventArgs e)
    {
        timerType.Stop();
        bool flag = this.Text.Length > 0;
        if (IsFiltered && flag)
        {
            OnFilterChanged(EventArgs.Empty);
            return;
        }
        setFilter(flag, FilterReason.ByKeyboard);
    }

    /// <summary>
    /// Binds the gray cross to CanBeRemoved, so the image appears only on rows that can be removed.
    /// </summary>
    private void setDataGridImages()
    {
        foreach (DataGridColumn column in dataGrid.Columns)
        {
            if (column.Name == ResetColumnName)
            {
                var crossImg = RenriVel.Common.UI.ImageResources.CrossGray.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16)), false);
                column.SetBindingImage((SearchSuggestion item) => item.CanBeRemoved, crossImg);
            }
        }
    }

    /// <summary>
    /// Cancels the base context menu for right clicks in the left or right padding, leaving that
    /// area to the icons and the search menu.
    /// </summary>
    private void ContextMenuStrip_Opening(object? sender, CancelEventArgs e)
    {
        var position = PointToClient(MousePosition);
        if (MouseButtons == MouseButtons.Right)
        {
            if (position.X < Padding.Left || position.X > Width - Padding.Right)
            {
                e.Cancel = true;
            }
        }
    }

    /// <summary>
    /// A suggestion plus the text span it replaces (TokenPosition, TokenLength), the text placed
    /// before and after it, whether choosing it searches at once, and an optional delegate that
    /// removes it.
    /// </summary>
    public class SearchSuggestion : Suggestion
    {
        private readonly int tokenPosition;
        private readonly int tokenLength;
        private readonly string defaultSeparator;
        private readonly string prefixSeparator;
        private readonly QuerySuggestion.RemoveSuggestionDelegate? removeSuggestion;
        private readonly bool searchAfterConfirmation;

        public int TokenPosition
        {
            get => tokenPosition;
        }

        public int TokenLength
        {
            get => tokenLength;
        }

        public string DefaultSeparator
        {
            get => defaultSeparator;
        }

        public string PrefixSeparator
        {
            get => prefixSeparator;
        }

        public QuerySuggestion.RemoveSuggestionDelegate? RemoveSuggestion
        {
            get => removeSuggestion;
        }

        public bool CanBeRemoved
        {
            // True only when a removal delegate was given; this drives the Reset column image and
            // click handling.
            get => RemoveSuggestion != null;
        }

        public bool SearchAfterConfirmation
        {
            get => searchAfterConfirmation;
        }

        /// <summary>
        /// Builds a suggestion without a removal delegate, so it can't be removed from the list.
        /// </summary>
        public SearchSuggestion(string caption, string details, object value, double score, int tokenPosition, int tokenLength, string prefixSeparator, string defaultSeparator, bool searchAfterConfirmation)
            : this(caption, details, value, score, tokenPosition, tokenLength, prefixSeparator, defaultSeparator, searchAfterConfirmation, null)
        {
        }

        public SearchSuggestion(string caption, string details, object value, double score, int tokenPosition, int tokenLength, string prefixSeparator, string defaultSeparator, bool searchAfterConfirmation, QuerySuggestion.RemoveSuggestionDelegate? removeSuggestion)
            : base(caption, details, value, score)
        {
            this.tokenLength = tokenLength;
            this.tokenPosition = tokenPosition;
            this.prefixSeparator = prefixSeparator;
            this.defaultSeparator = defaultSeparator;
            this.searchAfterConfirmation = searchAfterConfirmation;
            this.removeSuggestion = removeSuggestion;
        }
    }

    /// <summary>
    /// Passed through setFilter into FilterClearEventArgs to report what caused a clear.
    /// </summary>
    public enum FilterReason
    {
        ByMouse = 0,
        ByKeyboard = 1,
        LostFocus = 2,
        Unknown = 3,
    }
}
