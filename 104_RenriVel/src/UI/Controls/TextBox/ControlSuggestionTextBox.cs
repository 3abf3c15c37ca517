/*
 * Adds a drop-down list of suggestions to a text box. Typing restarts a 550 ms timer; when it
 * fires with non-empty text and focus, SuggestionNeeded is raised with the current text, and the
 * list appears only when SetSuggestions is later called with items. The grid is lazily created and
 * shown either in a popup placed below or above the box, or inside SuggestionHost when one is set.
 * Keys and clicks pick an entry through TryChooseSuggestion, which raises SuggestionChosen and
 * closes the list. The suggestionsOpen and suggestionsAbove flags, kept by SetSuggestionsOpen and
 * the placement code, drive which corners are rounded and where separators are painted.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using WinApi;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Themes;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Themes;
using RenriVel.UI.Controls.ToolStripControls;
using Timer = System.Windows.Forms.Timer;

namespace RenriVel.UI.Controls.TextBox;

public class ControlSuggestionTextBox<T> : ControlTextBoxWithControl, IControlWithConnectedPopup, IRoundedCornersControl where T : Suggestion {
    protected ControlDataGrid dataGrid;
    /// <summary>
    /// Set by OnTextChanged to whether a list was shown at the moment the text changed.
    /// </summary>
    protected bool changedTextWhileSuggestionsVisible;
    /// <summary>
    /// True only while TryChooseSuggestion runs, so text written by ChooseSuggestion does not
    /// restart the lookup timer in OnTextChanged.
    /// </summary>
    protected bool choosingSuggestion;
    /// <summary>
    /// A width limit is applied in GetSuggestionRectangle only when it is greater than zero; zero
    /// means no limit.
    /// </summary>
    protected int maxSuggestionWidth = 0;
    protected int minSuggestionWidth = 0;
    protected bool allowSuggestionWidthExceed = false;

    private int datagridPadding = 0;
    /// <summary>
    /// Scaled copy of defaultIconSize, recomputed in ScaleControl and used to reserve room for
    /// per-contact icons when measuring widths.
    /// </summary>
    private int iconSize = defaultIconSize;
    private const int defaultIconSize = 12;

    protected const int MARGIN = 2;

    /// <summary>
    /// Native subclass of the grid's window, attached in CreateDataGrid and released in Dispose.
    /// </summary>
    private SubclassedDataGrid subclassedDataGrid;

    /// <summary>
    /// Mirrors whether a list is open, updated only through SetSuggestionsOpen.
    /// </summary>
    private bool suggestionsOpen;

    /// <summary>
    /// True when the popup sits above the box; recomputed by GetSuggestionRectangle and corrected
    /// from the real bounds after showing.
    /// </summary>
    private bool suggestionsAbove;

    private Control suggestionHost;

    private DropDownPanel suggestionDropDownPanel;

    protected PopupWindowHelper popupHelper;

    /// <summary>
    /// Size last passed to SetSuggestionsOpen, reused when the popup raises Opened so the
    /// visibility event carries the same size.
    /// </summary>
    private Size lastSuggestionSize = Size.Empty;

    public const string CaptionColumnName = "Caption";
    private IContainer components;
    protected bool stopSuggestionOnSelection = true;
    protected Timer timer1;

    public bool ConnectPopupToControl => true;

    public bool ConnectedPopupOpen => suggestionsOpen;

    public bool ConnectedPopupAbove => suggestionsAbove;

    [DefaultValue(false)]
    public bool DrawConnectedPopupSourceBorder { get; set; }

    /// <summary>
    /// Returning null hands no corner radius to the popup helper; subclasses can override to supply
    /// one.
    /// </summary>
    protected virtual int? SuggestionPopupRoundedCornerRadius => null;

    protected virtual void OnSuggestionNeeded(SuggestionNeededEventArgs e) {
        SuggestionNeeded?.Invoke(this, e);
    }

    protected virtual void OnSuggestionChosen(SuggestionChosenEventArgs e) {
        SuggestionChosen?.Invoke(this, e);
    }

    protected virtual void OnSuggestionListVisibilityChanged(SuggestionListVisibilityChangedEventArgs e) {
        SuggestionListVisibilityChanged?.Invoke(this, e);
    }

    protected virtual void OnSuggestionPopupPlacementChanged() { }

    [Category("Suggesting")]
    public event EventHandler<SuggestionNeededEventArgs> SuggestionNeeded;

    [Category("Suggesting")]
    public event EventHandler<SuggestionChosenEventArgs> SuggestionChosen;

    [Category("Suggesting")]
    public event EventHandler<SuggestionListVisibilityChangedEventArgs> SuggestionListVisibilityChanged;

    [Category("Suggesting")]
    [DefaultValue(0)]
    public int DatagridPadding {
        get => datagridPadding;
        set => datagridPadding = value;
    }

    [Category("Suggesting")]
    [DefaultValue(0)]
    public int MaxVisibleSuggestions { get; set; }

    [Category("Suggesting")]
    [DefaultValue(0)]
    public int MaxSuggestionWidth {
        get => maxSuggestionWidth;
        set => maxSuggestionWidth = value;
    }

    [Category("Suggesting")]
    [DefaultValue(0)]
    public int MinSuggestionWidth {
        get => minSuggestionWidth;
        set => minSuggestionWidth = value;
    }

    [Category("Suggesting")]
    [DefaultValue(false)]
    public bool AllowSuggestionWidthExceed {
        get => allowSuggestionWidthExceed;
        set => allowSuggestionWidthExceed = value;
    }

    /// <summary>
    /// In popup mode the answer comes from the popup's actual visibility, in inline mode from the
    /// suggestionsOpen flag; before the handle exists it is always false.
    /// </summary>
    [Browsable(false)]
    public bool SuggestionListShown {
        get {
            if (IsHandleCreated) {
                if (SuggestionHost == null) {
                    return popupHelper.Visible;
                }
                return suggestionsOpen;
            }
            return false;
        }
    }

    protected bool SuggestionsAbove => suggestionsAbove;

    [DefaultValue(true)]
    public bool AllowSuggestions { get; set; } = true;

    [DefaultValue(true)]
    public bool UseFocusedPopupBorderColor { get; set; } = true;

    /// <summary>
    /// Setting a host switches to inline mode: the grid, if already created, is moved into the host
    /// at once, otherwise this happens when it is created.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Control SuggestionHost {
        get => suggestionHost;
        set {
            if (suggestionHost == value) {
                return;
            }
            suggestionHost = value;
            AttachDataGridToSuggestionHost();
        }
    }

    [Category("SuggestingData")]
    [DefaultValue(10)]
    public int MaxEntries { get; set; } = 10;

    [Category("SuggestingData")]
    [DefaultValue(true)]
    public bool AutoselectSuggestion { get; set; } = true;

    public int IconSize => iconSize;

    /// <summary>
    /// The timer interval is the typing pause before a lookup; the popup events keep
    /// suggestionsOpen in step when the popup opens or closes on its own.
    /// </summary>
    public ControlSuggestionTextBox() {
        InitializeComponent();
        timer1.Interval = 550;
        popupHelper.Opened += popupHelper_Opened;
        popupHelper.Closed += popupHelper_Closed;
    }
    
    /// <summary>
    /// Adds the single caption column bound to Suggestion.Caption; subclasses override to add more
    /// columns.
    /// </summary>
    protected virtual void CreateDataGridColumns() {
        var column = new DataGridColumn(CaptionColumnName, string.Empty, 100);
        column.SetBinding<T>(item => item.Caption, null);
        column.EditMode = EditModeType.ReadOnly;
        dataGrid.Columns.Add(column);
    }
    
    /// <summary>
    /// The native subclass is detached before the base dispose, in both the disposing and
    /// finalizing paths, so the grid's window no longer routes messages into this object; the theme
    /// handler subscribed in OnLoad is removed here.
    /// </summary>
    protected override void Dispose(bool disposing) {
        if (subclassedDataGrid != null) {
            subclassedDataGrid.ReleaseHandle();
            subclassedDataGrid = null;
        }
        if (disposing) {
            ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;
            if (components != null) {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    protected override void OnLoad(EventArgs e) {
        base.OnLoad(e);
        ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;
    }

    /// <summary>
    /// Keeps the icon size in step with DPI scaling, for example 12 becomes 18 at a 1.5 factor, if
    /// ScaleUtils scales linearly.
    /// </summary>
    protected override void ScaleControl(SizeF factor, BoundsSpecified specified) {
        base.ScaleControl(factor, specified);
        iconSize = ScaleUtils.Scale(this, defaultIconSize);
    }
    
    /// <summary>
    /// An empty array closes any open list and never creates the grid; a non-empty one binds a new
    /// list, optionally focuses the first row, then shows it.
    /// </summary>
    public virtual void SetSuggestions(T[] suggestions) {
        if (suggestions.Length != 0 && dataGrid == null) {
            CreateDataGrid();
        }
        if (suggestions.Length != 0) {
            var list = new BindableList<T>(suggestions.ToList());
            dataGrid.SetDataSource(list);
            if (list.Count > 0) {
                if (AutoselectSuggestion) {
                    dataGrid.SelectFirst();
                }
                ShowSuggestions(suggestions);
                return;
            }
            CloseSuggestions();
            return;
        }
        CloseSuggestions();
    }

    /// <summary>
    /// Only applies to a visible popup; inline lists are laid out by their host. The grid's current
    /// size is reused as the preferred size, and decoration is refreshed afterwards because the
    /// popup may land on the other side of the box.
    /// </summary>
    public void RefreshSuggestionPosition() {
        if (!SuggestionListShown || dataGrid == null || SuggestionHost != null) {
            return;
        }
        var suggestionRectangle = GetSuggestionRectangle(dataGrid.Size);
        SetSuggestionPopupSize(suggestionRectangle.Size);
        popupHelper.Show(this, suggestionRectangle.Location);
        ConfigurePopupDecorationFromActualBounds();
    }
    
    [MemberNotNull(nameof(dataGrid))]
    protected virtual void CreateDataGrid() {
        dataGrid = new ConnectedPopupDataGrid();
        dataGrid.AutoScaleMode = AutoScaleMode.None;
        dataGrid.AllowRoundedCorners = false;
        dataGrid.HoverSelection = true;
        dataGrid.FakeFocused = true;
        dataGrid.BorderStyle = BorderStyle.None;
        dataGrid.ShowColumnHeader = false;
        dataGrid.CellClicked += dataGrid_CellClicked;
        dataGrid.KeyDown += dataGrid_KeyDown;
        dataGrid.KeyPress += dataGrid_KeyPress;
        dataGrid.PreviewKeyDown += dataGrid_PreviewKeyDown;
        dataGrid.ProcessCommandKeys += dataGrid_ProcessCommandKeys;
        dataGrid.Margin = new Padding(0);
        dataGrid.EditableMode = ControlDataGrid.EditableModeType.Nothing;
        dataGrid.FullRowSelect = true;
        dataGrid.ShowFocusRectangle = false;
        dataGrid.UseOddItemBackColor = false;
        dataGrid.GridStyle = ControlDataGrid.GridStyleFormat.None;
        dataGrid.AutomaticallyResizeColumnsToFit = true;
        var dropDownPanel = new DropDownPanel(dataGrid) {
            AutoScaleMode = AutoScaleMode.None
        };
        suggestionDropDownPanel = dropDownPanel;
        ConfigurePopupDecoration();
        popupHelper.AssignControl(dropDownPanel);
        CreateDataGridColumns();
        ThemeSetter.SetThemeForControl(dataGrid);
        var handle = dataGrid.Handle;
        if (OperatingSystem.IsWindows()) {
            subclassedDataGrid = new SubclassedDataGrid(this);
            subclassedDataGrid.AssignHandle(handle);
        }
        AttachDataGridToSuggestionHost();
    }
    
    /// <summary>
    /// Height is one row per visible entry plus one pixel; with 20-pixel rows, 12 suggestions and
    /// MaxVisibleSuggestions 8 it gives 8 * 20 + 1 = 161. A MaxVisibleSuggestions of zero shows
    /// every entry.
    /// </summary>
    private Size getPreferredDropDownSize(T[] suggestions) {
        var num = MaxVisibleSuggestions > 0 ? Math.Min(MaxVisibleSuggestions, suggestions.Length) : suggestions.Length;
        return new Size(ComputePreferredSuggestionWidth(suggestions), dataGrid.CurrentRowHeight * num + 1);
    }

    /// <summary>
    /// Width starts at the box width minus padding, may grow to the preferred width, then is
    /// clamped by the min and max settings and the screen's right edge. If the list does not fit
    /// below, it goes above when there is more room there, clipped to that room; otherwise it is
    /// clipped to the room below. Example: width 200, preferred 350 with exceeding allowed, max 300
    /// gives 300; with 100 pixels below, 877 above and height 240, the list goes above at 877 - 240
    /// + 1 = 638 with height 240.
    /// </summary>
    protected virtual Rectangle GetSuggestionRectangle(Size preferredSize) {
        var width = Width - 2 * datagridPadding - (ConnectPopupToControl ? 0 : MARGIN);
        var height = preferredSize.Height;
        if (AllowSuggestionWidthExceed && preferredSize.Width > width) {
            width = preferredSize.Width;
        }
        if (MinSuggestionWidth > 0 && width < MinSuggestionWidth) {
            width = MinSuggestionWidth;
        }
        if (MaxSuggestionWidth > 0 && width > MaxSuggestionWidth) {
            width = MaxSuggestionWidth;
        }
        var workingArea = Screen.FromControl(this).WorkingArea;
        var preferredGap = ConnectPopupToControl ? 1 : 0;
        // In connected mode the popup starts one pixel inside the box's bottom edge so the two
        // borders overlap.
        var point = PointToScreen(new Point(datagridPadding, Height + (ConnectPopupToControl ? -1 : 1)));
        suggestionsAbove = false;
        width = Math.Min(width, workingArea.Right - point.X);
        var availableHeight = workingArea.Bottom - point.Y;
        if (height > availableHeight) {
            var availableTop = ConnectPopupToControl ? PointToScreen(Point.Empty).Y - workingArea.Top : point.Y - MARGIN - Height - workingArea.Top;
            if (availableTop > availableHeight) {
                if (height > availableTop) {
                    height = availableTop;
                }
                point.Y = ConnectPopupToControl ? PointToScreen(Point.Empty).Y - height + preferredGap : point.Y - MARGIN - Height - height;
                suggestionsAbove = true;
            } else {
                height = availableHeight;
            }
        }
        // The rectangle is returned in client coordinates because popupHelper.Show takes a
        // location relative to this control.
        return new Rectangle(PointToClient(point), new Size(width, height));
    }

    private void ShowSuggestions(T[] suggestions) {
        var preferredSize = getPreferredDropDownSize(suggestions);
        if (SuggestionHost == null) {
            ShowPopupSuggestions(preferredSize, suggestions);
            return;
        }
        ShowInlineSuggestions(preferredSize);
    }

    /// <summary>
    /// Sizes and decorates the popup before showing it, then a one-shot Opening handler measures
    /// again just before opening and removes itself, so it runs for this show only. After Show,
    /// placement is re-read from the real bounds, because the popup may be placed somewhere other
    /// than the computed spot.
    /// </summary>
    private void ShowPopupSuggestions(Size preferredSize, T[] suggestions) {
        var suggestionRectangle = GetSuggestionRectangle(preferredSize);
        ConfigurePopupDecoration();
        SetSuggestionPopupSize(suggestionRectangle.Size);
        popupHelper.UpdateShadowWindow();
        CancelEventHandler popupOpening = null;
        popupOpening = delegate {
            var suggestionRectangle2 = GetSuggestionRectangle(getPreferredDropDownSize(suggestions));
            ConfigurePopupDecoration();
            SetSuggestionPopupSize(suggestionRectangle2.Size);
            popupHelper.UpdateShadowWindow();
            popupHelper.Opening -= popupOpening;
        };
        popupHelper.Opening += popupOpening;
        SetSuggestionsOpen(true, suggestionRectangle.Size);
        popupHelper.Show(this, suggestionRectangle.Location);
        ConfigurePopupDecorationFromActualBounds();
        popupHelper.UpdateShadowWindow();
    }

    /// <summary>
    /// The drop-down panel is resized too in connected mode, and the popup's client size is updated
    /// only while it is visible.
    /// </summary>
    protected void SetSuggestionPopupSize(Size size) {
        dataGrid.Size = size;
        if (ConnectPopupToControl && suggestionDropDownPanel != null) {
            suggestionDropDownPanel.Size = size;
        }
        if (popupHelper.Visible) {
            popupHelper.ClientSize = size;
        }
    }

    /// <summary>
    /// The popup counts as above when its bottom is at or above the box's screen top plus one
    /// pixel, matching the one-pixel overlap used when it is placed above. A change of side
    /// repaints the box and calls OnSuggestionPopupPlacementChanged.
    /// </summary>
    protected void ConfigurePopupDecorationFromActualBounds() {
        if (!ConnectPopupToControl || !popupHelper.Visible) {
            return;
        }
        var screenTop = PointToScreen(Point.Empty).Y;
        var suggestionsAboveFromBounds = popupHelper.Bounds.Bottom <= screenTop + 1;
        var suggestionPlacementChanged = suggestionsAbove != suggestionsAboveFromBounds;
        suggestionsAbove = suggestionsAboveFromBounds;
        ConfigurePopupDecoration();
        popupHelper.UpdateWindowDecoration();
        Invalidate();
        if (suggestionPlacementChanged) {
            OnSuggestionPopupPlacementChanged();
        }
    }

    /// <summary>
    /// The inline grid is at least as wide as the host's client area, and the host's height follows
    /// the list height.
    /// </summary>
    private void ShowInlineSuggestions(Size preferredSize) {
        AttachDataGridToSuggestionHost();
        var suggestionSize = new Size(Math.Max(preferredSize.Width, SuggestionHost.ClientSize.Width), preferredSize.Height);
        dataGrid.Size = suggestionSize;
        dataGrid.Visible = true;
        SuggestionHost.Visible = true;
        SuggestionHost.Height = suggestionSize.Height;
        SetSuggestionsOpen(true, suggestionSize);
    }

    /// <summary>
    /// Does nothing until both the grid and a host exist; the grid is moved out of its current
    /// parent (the drop-down panel) only when it is not already in the host.
    /// </summary>
    private void AttachDataGridToSuggestionHost() {
        if (dataGrid == null || SuggestionHost == null) {
            return;
        }
        ConfigureInlineDataGrid();
        if (dataGrid.Parent != SuggestionHost) {
            dataGrid.Parent?.Controls.Remove(dataGrid);
            SuggestionHost.Controls.Add(dataGrid);
        }
        dataGrid.BringToFront();
    }

    /// <summary>
    /// The grid fills the host, with rounding handled by the host rather than the grid.
    /// </summary>
    protected virtual void ConfigureInlineDataGrid() {
        dataGrid.AllowRoundedCorners = true;
        dataGrid.BorderStyle = BorderStyle.None;
        dataGrid.UseRoundCorners = false;
        dataGrid.Margin = Padding.Empty;
        dataGrid.Left = 0;
        dataGrid.Top = 0;
        dataGrid.Dock = DockStyle.Fill;
    }

    /// <summary>
    /// The caption and detail parts each start at 100 pixels and grow to the widest measured entry;
    /// contact suggestions reserve iconSize + 2 per instant messenger beside the caption. Example:
    /// caption 120 wide with 2 messengers and iconSize 12 gives 120 + 28 + 8 = 156, detail 60 gives
    /// 73 so stays 100, total 156 + 100 + 30 = 286.
    /// </summary>
    protected virtual int ComputePreferredSuggestionWidth(T[] suggestions) {
        var num = 100;
        var num2 = 100;
        foreach (var val in suggestions) {
            var num3 = 0;
            if (!IsPlainTextBox && val.Value is ContactItem) {
                num3 = ((ContactItem)val.Value).InstantMessengers.Count;
            }
            num = Math.Max(num, TextRenderer.MeasureText(val.Caption, dataGrid.Font).Width + num3 * (iconSize + 2) + 8);
            num2 = Math.Max(num2, TextRenderer.MeasureText(val.Detail, dataGrid.Font).Width + 5 + 8);
        }
        return num + num2 + 8 + 22;
    }

    /// <summary>
    /// Same as TryChooseSuggestion but discards whether a suggestion was taken.
    /// </summary>
    protected void chooseSuggestion(ConfirmationSource confirmationSource) {
        TryChooseSuggestion(confirmationSource);
    }

    /// <summary>
    /// Hook for subclasses to apply the chosen entry, such as writing it into the text; it runs
    /// before SuggestionChosen is raised.
    /// </summary>
    protected virtual void ChooseSuggestion(T suggestion, ConfirmationSource confirmationSource) { }

    /// <summary>
    /// Returns false with the list left as it is when there is no grid or no current entry of type
    /// T. On success the hook, the event and the close all run while choosingSuggestion is set, and
    /// the flag is cleared even if one of them throws.
    /// </summary>
    protected bool TryChooseSuggestion(ConfirmationSource confirmationSource) {
        if (dataGrid == null) {
            return false;
        }
        var val = GetSuggestionItem(confirmationSource) as T;
        if (val == null) {
            return false;
        }
        choosingSuggestion = true;
        try {
            ChooseSuggestion(val, confirmationSource);
            OnSuggestionChosen(new SuggestionChosenEventArgs(val, confirmationSource));
            CloseSuggestions();
            return true;
        } finally {
            choosingSuggestion = false;
        }
    }

    /// <summary>
    /// Moves the focused row by one step in the sign of offset, wrapping at either end. With
    /// nothing focused, a hovered row is adopted first; failing that, moving down picks the first
    /// row and moving up the last. Returns false without changing anything when no list is shown,
    /// the grid is empty or offset is zero.
    /// </summary>
    public bool MoveSuggestionSelection(int offset) {
        if (!SuggestionListShown || dataGrid == null || dataGrid.ItemsCount == 0 || offset == 0) {
            return false;
        }
        var currentItem = dataGrid.FocusedItem ?? dataGrid.HoveredItem;
        if (dataGrid.FocusedItem == null && currentItem != null) {
            dataGrid.FocusedItem = currentItem;
        }
        if (dataGrid.FocusedItem == null) {
            if (offset > 0) {
                dataGrid.SelectFirst();
            } else {
                dataGrid.SelectLast();
            }
        } else if (offset > 0) {
            if (!dataGrid.SelectNext()) {
                dataGrid.SelectFirst();
            }
        } else if (!dataGrid.SelectPrevious()) {
            dataGrid.SelectLast();
        }
        if (dataGrid.HoverSelection) {
            dataGrid.HoveredItem = dataGrid.FocusedItem;
        }
        return true;
    }

    /// <summary>
    /// Keyboard and click confirmations prefer the focused row and fall back to the hovered one;
    /// other sources prefer the hovered row when hover selection is on.
    /// </summary>
    private object GetSuggestionItem(ConfirmationSource confirmationSource) {
        if (confirmationSource == ConfirmationSource.KeyEnter || confirmationSource == ConfirmationSource.KeyTab || confirmationSource == ConfirmationSource.MouseClick) {
            return dataGrid.FocusedItem ?? dataGrid.HoveredItem;
        }
        if (dataGrid.HoverSelection) {
            return dataGrid.HoveredItem ?? dataGrid.FocusedItem;
        }
        return dataGrid.FocusedItem;
    }

    /// <summary>
    /// Changes inside a selectable text block or an open IME composition cancel a pending lookup.
    /// Otherwise, while the box or the grid has focus, each edit restarts the timer, so the lookup
    /// runs only after typing pauses; Reset changes and text written while choosing never start it.
    /// </summary>
    protected override void OnTextChanged(TextChangedEventArgs e) {
        base.OnTextChanged(e);
        if (EditingSelectableTextBlock || (IsComposing && ImeCompositionWindowShown)) {
            timer1.Stop();
            return;
        }
        changedTextWhileSuggestionsVisible = SuggestionListShown;
        if (Focused || (dataGrid != null && dataGrid.Focused)) {
            if (!choosingSuggestion && e.Type != TextChangeType.Reset) {
                timer1.Stop();
                timer1.Start();
            }
        }
    }

    /// <summary>
    /// Moving the selection outside a text operation cancels a pending lookup, so a caret move
    /// between keystrokes does not trigger one.
    /// </summary>
    protected override void OnSelectionChanged(EventArgs e) {
        base.OnSelectionChanged(e);
        if (stopSuggestionOnSelection && IsHandleCreated && timer1.Enabled && !base.InsideTextOperation) {
            timer1.Stop();
        }
    }

    /// <summary>
    /// With no list open, Enter or Tab cancels a pending lookup so it does not fire after the user
    /// has moved on.
    /// </summary>
    protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e) {
        if (!SuggestionListShown) {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab) {
                timer1.Stop();
            }
        }
        base.OnPreviewKeyDown(e);
    }

    /// <summary>
    /// Ctrl+Space asks for suggestions at once, skipping the timer, and the key press is swallowed.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e) {
        if (e.KeyCode == Keys.Space && e.Modifiers == Keys.Control) {
            tryShowSuggestions();
            e.Handled = true;
            e.SuppressKeyPress = true;
        }
        base.OnKeyDown(e);
    }

    /// <summary>
    /// The base's caret hiding is answered with true only while no list is shown.
    /// </summary>
    protected override bool shouldHideCaret() => !SuggestionListShown;

    /// <summary>
    /// While a connected popup is open above, the top corners stay square so the box joins the
    /// popup; the bottom corners follow the same rule for a popup below. Drawing the source border
    /// disables rounding entirely.
    /// </summary>
    protected override bool RoundTopCorners {
        get {
            return !DrawConnectedPopupSourceBorder && base.RoundTopCorners && (!ConnectPopupToControl || !suggestionsOpen || !suggestionsAbove);
        }
    }

    protected override bool RoundBottomCorners {
        get {
            return !DrawConnectedPopupSourceBorder && base.RoundBottomCorners && (!ConnectPopupToControl || !suggestionsOpen || suggestionsAbove);
        }
    }

    /// <summary>
    /// Two layouts: a detached popup gets a one-pixel single border around the grid, while a
    /// connected popup has no panel border and takes its outline, colour and rounding from the
    /// source control's bounds and the current side.
    /// </summary>
    private void ConfigurePopupDecoration() {
        if (suggestionDropDownPanel == null) {
            return;
        }
        if (!ConnectPopupToControl) {
            suggestionDropDownPanel.BorderStyle = BorderStyle.FixedSingle;
            if (dataGrid != null) {
                dataGrid.Margin = new Padding(1);
                dataGrid.Left = 1;
                dataGrid.Top = 1;
                ConnectedPopupControlUtils.ConfigureDefaultDataGrid(dataGrid);
            }
            popupHelper.ConfigureDefaultPopup();
            suggestionDropDownPanel.Invalidate();
            return;
        }
        var sourceControl = GetConnectedSuggestionPopupSourceControl(out var sourceClientBounds);
        var connectedSourceBounds = GetConnectedSuggestionPopupSourceBounds(sourceControl, sourceClientBounds);
        suggestionDropDownPanel.BorderStyle = BorderStyle.None;
        if (dataGrid != null) {
            dataGrid.Margin = Padding.Empty;
            dataGrid.Left = 0;
            dataGrid.Top = 0;
            if (dataGrid is ConnectedPopupDataGrid connectedPopupDataGrid) {
                ConnectedPopupControlUtils.ConfigureConnectedDataGrid(connectedPopupDataGrid, this, suggestionsAbove, connectedSourceBounds);
                connectedPopupDataGrid.BorderColor = GetConnectedSuggestionPopupBorderColor();
                connectedPopupDataGrid.Invalidate();
            }
        }
        popupHelper.RoundedCornerRadius = SuggestionPopupRoundedCornerRadius;
        // The current bounds are passed only while the popup is visible; before showing, an empty
        // rectangle is passed.
        popupHelper.ConfigureConnectedPopup(sourceControl, sourceClientBounds, suggestionsAbove, popupHelper.Visible ? popupHelper.Bounds : Rectangle.Empty);
        suggestionDropDownPanel.Invalidate();
    }

    protected virtual Color GetConnectedSuggestionPopupBorderColor() => ConnectedPopupControlUtils.GetConnectedPopupBorderColor(this);

    /// <summary>
    /// Subclasses can return another control, and region, that the popup joins to; by default it is
    /// this whole box.
    /// </summary>
    protected virtual Control GetConnectedSuggestionPopupSourceControl(out Rectangle sourceClientBounds) {
        sourceClientBounds = ClientRectangle;
        return this;
    }

    /// <summary>
    /// Converts the source rectangle from screen coordinates into popup-relative coordinates.
    /// Example: source at screen (100, 500) sized 200 x 24 with the popup at (100, 523) gives (0,
    /// -23, 200, 24), which is then normalized against the grid's client size.
    /// </summary>
    private Rectangle GetConnectedSuggestionPopupSourceBounds(Control sourceControl, Rectangle sourceClientBounds) {
        if (dataGrid == null || !popupHelper.Visible) {
            return Rectangle.Empty;
        }
        var sourceScreenBounds = sourceControl.RectangleToScreen(sourceClientBounds);
        return ConnectedPopupControlUtils.NormalizeConnectedSourceBounds(new Rectangle(sourceScreenBounds.Left - popupHelper.Bounds.Left, sourceScreenBounds.Top - popupHelper.Bounds.Top, sourceScreenBounds.Width, sourceScreenBounds.Height), dataGrid.ClientSize);
    }

    /// <summary>
    /// The separator line between box and popup is drawn only for an open connected popup whose
    /// source is this box; the source border call runs on every paint.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e) {
        base.OnPaint(e);
        if (SuggestionHost == null && ConnectPopupToControl && suggestionsOpen && GetConnectedSuggestionPopupSourceControl(out _) == this) {
            ConnectedPopupControlUtils.DrawConnectedPopupSeparator(e.Graphics, this, suggestionsAbove);
        }
        ConnectedPopupControlUtils.DrawConnectedPopupSourceBorder(e.Graphics, this);
    }

    /// <summary>
    /// Escape closes any shown list. With an inline host visible, Up, Down and Enter are taken only
    /// when they actually moved or chose something; otherwise normal processing runs.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
        if (keyData == Keys.Escape && SuggestionListShown) {
            CloseSuggestions();
            return true;
        }
        if (SuggestionHost != null && SuggestionHost.Visible) {
            if (keyData == Keys.Down && MoveSuggestionSelection(1)) {
                return true;
            }
            if (keyData == Keys.Up && MoveSuggestionSelection(-1)) {
                return true;
            }
            if (keyData == Keys.Enter && SuggestionListShown && TryChooseSuggestion(ConfirmationSource.KeyEnter)) {
                return true;
            }
        }
        return base.ProcessCmdKey(ref msg, keyData);
    }

    protected virtual void OnPopupHelperClosed() { }

    /// <summary>
    /// Lets command keys pressed while the grid has focus run through this box's ProcessCmdKey by
    /// wrapping them in a message on this box's handle.
    /// </summary>
    private void dataGrid_ProcessCommandKeys(object sender, KeyEventArgs e) {
        var msg = Message.Create(Handle, 256, new IntPtr((int)e.KeyData), IntPtr.Zero);
        var flag = ProcessCmdKey(ref msg, e.KeyData);
        e.Handled = flag;
    }

    /// <summary>
    /// Runs this box's key-press handling for characters typed while the grid has focus.
    /// </summary>
    protected virtual void dataGrid_KeyPress(object sender, KeyPressEventArgs e) {
        base.OnKeyPress(e);
    }

    /// <summary>
    /// Enter chooses, or closes the list when nothing could be chosen; Tab always tries to choose;
    /// Escape closes. The event then goes through this box's OnKeyDown, so shortcuts such as
    /// Ctrl+Space also work from the grid.
    /// </summary>
    protected virtual void dataGrid_KeyDown(object sender, KeyEventArgs e) {
        switch (e.KeyCode) {
            case Keys.Return:
                if (TryChooseSuggestion(ConfirmationSource.KeyEnter)) {
                    e.Handled = true;
                } else {
                    CloseSuggestions();
                }
                break;
            case Keys.Tab:
                chooseSuggestion(ConfirmationSource.KeyTab);
                e.Handled = true;
                break;
            case Keys.Escape:
                CloseSuggestions();
                e.Handled = true;
                break;
        }
        OnKeyDown(e);
    }

    /// <summary>
    /// Marking Tab as an input key makes it reach the grid's KeyDown instead of moving focus; caret
    /// keys are passed to this box's dialog key handling first.
    /// </summary>
    private void dataGrid_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
        if (e.KeyData == Keys.Tab) {
            e.IsInputKey = true;
        } else if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right || e.KeyCode == Keys.Home || e.KeyCode == Keys.End) {
            ProcessDialogKey(e.KeyData);
            e.IsInputKey = true;
        }
    }

    /// <summary>
    /// The clicked row is focused first because GetSuggestionItem prefers the focused row for mouse
    /// clicks.
    /// </summary>
    protected virtual void dataGrid_CellClicked(object sender, DataGridCellClickedEventArgs e) {
        dataGrid.FocusedItem = e.BoundObject;
        chooseSuggestion(ConfirmationSource.MouseClick);
    }

    /// <summary>
    /// Fires however the popup closes, cancelling any pending lookup so the list does not reopen by
    /// itself.
    /// </summary>
    private void popupHelper_Closed(object sender, ToolStripDropDownClosedEventArgs e) {
        timer1.Stop();
        SetSuggestionsOpen(value: false, Size.Empty);
        OnPopupHelperClosed();
    }

    private void popupHelper_Opened(object sender, EventArgs e) {
        SetSuggestionsOpen(value: true, lastSuggestionSize);
    }

    /// <summary>
    /// Inline mode hides the grid and host and clears the flag directly. In popup mode the flag is
    /// cleared here only if the popup is already hidden; otherwise the Closed handler clears it.
    /// </summary>
    private void CloseSuggestions() {
        if (SuggestionHost != null) {
            if (dataGrid != null) {
                dataGrid.Visible = false;
            }
            SuggestionHost.Visible = false;
            SetSuggestionsOpen(value: false, Size.Empty);
            return;
        }
        popupHelper.Close();
        if (!popupHelper.Visible) {
            SetSuggestionsOpen(value: false, Size.Empty);
        }
    }

    /// <summary>
    /// Repeated calls with the same state and size do nothing. Otherwise the box repaints at once,
    /// so its corners and separator match the new state, before the visibility event is raised.
    /// </summary>
    protected virtual void SetSuggestionsOpen(bool value, Size preferredSize) {
        if (suggestionsOpen == value && lastSuggestionSize == preferredSize) {
            return;
        }
        suggestionsOpen = value;
        lastSuggestionSize = preferredSize;
        if (IsHandleCreated && !IsDisposed) {
            Invalidate();
            Update();
        }
        OnSuggestionListVisibilityChanged(new SuggestionListVisibilityChangedEventArgs(value, preferredSize));
    }

    /// <summary>
    /// When suggestions are turned off the tick only stops the timer.
    /// </summary>
    public void timer1_Tick(object sender, EventArgs e) {
        if (AllowSuggestions) {
            tryShowSuggestions();
        } else {
            timer1.Stop();
        }
    }

    /// <summary>
    /// Stops the timer first so the lookup runs once per pause. It skips IME composition and
    /// unfocused boxes with no open list, and empty text closes the list instead of asking for
    /// suggestions.
    /// </summary>
    private void tryShowSuggestions() {
        timer1.Stop();
        if (EditingSelectableTextBlock || (IsComposing && ImeCompositionWindowShown)) {
            return;
        }
        if (!Focused && !SuggestionListShown) {
            return;
        }
        if (Text.Length == 0) {
            CloseSuggestions();
            return;
        }
        OnSuggestionNeeded(new SuggestionNeededEventArgs(Text));
    }
    
    /// <summary>
    /// Re-applies the current theme to the grid when the global theme changes.
    /// </summary>
    private void ThemeManager_ThemeChanged(object sender, EventArgs e) {
        if (dataGrid != null) {
            ThemeSetter.SetThemeForControl(dataGrid);
        }
    }

    /// <summary>
    /// The container owns the popup helper and timer, so disposing components in Dispose releases
    /// both.
    /// </summary>
    private void InitializeComponent() {
        components = new System.ComponentModel.Container();
        popupHelper = new PopupWindowHelper(components);
        timer1 = new System.Windows.Forms.Timer(components);
        SuspendLayout();
        // popupHelper
        popupHelper.DropShadowEnabled = false;
        popupHelper.LayoutStyle = ToolStripLayoutStyle.Flow;
        popupHelper.Name = "popupHelper";
        // timer1
        timer1.Tick += timer1_Tick;

        // ControlSuggestionTextBox
        Name = "ControlSuggestionTextBox";
        ResumeLayout(false);
    }

    /// <summary>
    /// Native subclass of the grid window that keeps its input-method context and hands
    /// input-method traffic to the text box.
    /// </summary>
    private class SubclassedDataGrid : NativeWindow {
        private nint hImc;
        private ControlTextBox textBox;

        public SubclassedDataGrid(ControlTextBox textBox) {
            this.textBox = textBox;
        }

        /// <summary>
        /// Stores the input context of the grid's window each time the handle changes.
        /// </summary>
        protected override void OnHandleChange() {
            base.OnHandleChange();
            if (OperatingSystem.IsWindows()) {
                hImc = Win32.ImmGetContext(base.Handle);
            }
        }

        /// <summary>
        /// When message 641 arrives with a wParam of 1, the stored context is associated back with
        /// the grid's window before default handling. The four listed messages are sent to the text
        /// box's handle instead and get no default handling in the grid, so input-method text typed
        /// while the grid has focus reaches the box.
        /// </summary>
        protected override void WndProc(ref Message m) {
            if (m.Msg == 641) {
                if (m.WParam.ToInt32() == 1) {
                    Win32.ImmAssociateContext(base.Handle, hImc);
                }
            } else if (m.Msg == 271 || m.Msg == 269 || m.Msg == 270 || m.Msg == 646) {
                Win32.SendMessage(textBox.Handle, m.Msg, m.WParam, m.LParam);
                return;
            }
            base.WndProc(ref m);
        }
    }
}
