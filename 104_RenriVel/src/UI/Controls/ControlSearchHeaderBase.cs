using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using System.Xml.Linq;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Themes;
using RenriVel.Storage.Application;
using RenriVel.UI.Controls.TextBox;

namespace RenriVel.UI.Controls;

/// <summary>
/// Designer friendly search control with history
/// </summary>
public class ControlSearchHeaderBase : PreferredSizeControl, IRoundedCornersControl
{
    private ControlSearchTextBox controlSearchTextBox;

    /// <summary>
    /// Search is cancelled and search control is no longer aware that there is search
    /// </summary>
    public event EventHandler Cancelled;

    /// <summary>
    /// Whether to automatically search (while user is typing) or to wait for Enter key press to submit the search results
    /// </summary>
    [DefaultValue(false)]
    public bool AutoSearch
    {
        get => controlSearchTextBox.AutoSearch;
        set
        {
            if (controlSearchTextBox.AutoSearch != value)
            {
                controlSearchTextBox.AutoSearch = value;
            }
        }
    }

    /// <inheritdoc/>
    [DefaultValue(0)]
    public int RoundedCornerRadius
    {
        // The radius is always derived from the text box geometry through CornerRadius, so it is
        // read from there and assigned values are ignored.
        get => CornerRadius;
        set {}
    }

    /// <inheritdoc/>
    [DefaultValue(true)]
    public bool AllowRoundedCorners { get; set; } = true;

    /// <summary>
    /// Whether to allow suggestions when typing
    /// </summary>
    [DefaultValue(true)]
    public bool AllowSuggestions
    {
        get => controlSearchTextBox.AllowSuggestions;
        set
        {
            if (controlSearchTextBox.AllowSuggestions != value)
            {
                controlSearchTextBox.AllowSuggestions = value;
            }
        }
    }

    /// <inheritdoc/>
    public override string Text
    {
        get
        {
            // Text can be read by base class code during construction, before the inner box
            // exists.
            if (controlSearchTextBox == null)
            {
                return string.Empty;
            }
            return controlSearchTextBox.Text;
        }
        [param: AllowNull]
        set
        {
            controlSearchTextBox.Text = value;
            // Setting the text from code moves the caret to the end, so a long query shows its
            // tail.
            controlSearchTextBox.ScrollToEnd(true);
        }
    }

    /// <summary>
    /// Placeholder text that is displayed when <see cref="Text"/> is empty and <see cref="SearchPlaceholderText"/>
    /// is not empty.
    /// </summary>
    [DefaultValue("")]
    [Localizable(true)]
    public string PlaceholderText
    {
        get => controlSearchTextBox.PlaceholderText;
        set => controlSearchTextBox.PlaceholderText = value;
    }

    /// <summary>
    /// Placeholder text that is displayed when <see cref="Text"/> is empty
    /// </summary>
    [DefaultValue("")]
    [Localizable(true)]
    public string SearchPlaceholderText
    {
        get => controlSearchTextBox.SearchString;
        set => controlSearchTextBox.SearchString = value;
    }

    /// <summary>
    /// Whether the search filter is in progress
    /// </summary>
    [DefaultValue(false)]
    public bool IsFiltered
    {
        get => controlSearchTextBox.IsFiltered;
        set => controlSearchTextBox.IsFiltered = value;
    }

    /// <summary>
    /// Whether search control keep a history of users searches
    /// </summary>
    [DefaultValue(true)]
    public bool StoreHistory
    {
        get => controlSearchTextBox.StoreHistory;
        set => controlSearchTextBox.StoreHistory = value;
    }

    /// <inheritdoc/>
    protected override Padding DefaultPadding => new Padding(0, 3, 0, 3);

    /// <summary>
    /// All history entries
    /// </summary>
    public IEnumerable<string> History => controlSearchTextBox.History;

    /// <summary>
    /// Embedded search textbox
    /// </summary>
    public ControlSearchTextBox SearchTextBox => controlSearchTextBox;

    /// <summary>
    /// Search filter changed
    /// </summary>
    public event EventHandler FilterChanged;

    /// <summary>
    /// Raises the <see cref="FilterChanged"/> event.
    /// </summary>
    /// <remarks>
    /// Use this method to invoke the <see cref="FilterChanged"/> event manually rather than subscribing to it. This ensures proper event handling
    /// and adherence to standard event invocation patterns.
    /// </remarks>
    /// <param name="e">The event data associated with the event.</param>
    protected virtual void OnFilterChanged(EventArgs e)
    {
        FilterChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Search is cleared (either by <see cref="ClearFilter"/> or Backspace key in <see cref="ControlSearchTextBox"/>)
    /// </summary>
    public event EventHandler FilterClear;

    /// <summary>
    /// Raises the <see cref="FilterClear"/> event.
    /// </summary>
    /// <remarks>
    /// Use this method to invoke the <see cref="FilterClear"/> event manually rather than subscribing to it. This ensures proper event handling
    /// and adherence to standard event invocation patterns.
    /// </remarks>
    /// <param name="e">The event data associated with the event.</param>
    protected virtual void OnFilterClear(EventArgs e)
    {
        FilterClear?.Invoke(this, e);
    }

    /// <summary>
    /// Create new instance for <see cref="ControlSearchHeaderBase"/>
    /// </summary>
    public ControlSearchHeaderBase()
    {
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        SetStyle(ControlStyles.ResizeRedraw, true);
        SetStyle(ControlStyles.UserPaint, true);
        SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        SuspendLayout();
        // The box is created through a virtual method so derived classes can substitute their own
        // type. It must exist before Controls.Add and before any property is forwarded to it.
        controlSearchTextBox = CreateSearchTextBox();
        Controls.Add(controlSearchTextBox);
        // This caps the history at 20 entries.
        controlSearchTextBox.MaxEntries = 20;
        ResumeLayout();
        // ThemeManager is not used in the designer. Dispose unsubscribes under the same condition,
        // so the two checks must stay in sync.
        if (!UIUtils.DesignMode) {
            ThemeManager.Instance.ThemeChanged += Instance_ThemeChanged;
            initColors();
        }
    }

    /// <inheritdoc/>
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // Event handlers are wired here rather than in the constructor, so a derived
        // CreateSearchTextBox result can be fully constructed first.
        SetupSearchTextBox(controlSearchTextBox);
    }

    /// <summary>
    /// Create search textbox to embed
    /// </summary>
    /// <returns></returns>
    protected virtual ControlSearchTextBox CreateSearchTextBox()
    {
        return new ControlSearchTextBox();
    }

    /// <summary>
    /// Setup search textbox
    /// </summary>
    /// <param name="box">Textbox instance</param>
    protected virtual void SetupSearchTextBox(ControlSearchTextBox box)
    {
        box.AccessibleName = Resources.UI.Forms.Search;
        box.AutoselectSuggestion = false;
        box.BorderStyle = BorderStyle.None;
        box.DontShowContextMenuIfMouseOutOfPadding = true;
        box.Name = "controlSearchTextBox";
        // A type already chosen by a derived class or the designer is kept. Only NONE falls back
        // to email messages.
        if (box.SearchedItemType == ItemType.None) {
            box.SearchedItemType = ItemType.Mail;
        }
        box.FilterChanged += new EventHandler(controlSearchTextBox_FilterChanged);
        box.FilterClear += new EventHandler<ControlSearchTextBox.FilterClearEventArgs>(controlSearchTextBox_FilterClear);
        box.Enter += new EventHandler(controlSearchTextBox_Enter);
        box.KeyDown += new KeyEventHandler(controlSearchTextBox_KeyDown);
        box.Leave += new EventHandler(controlSearchTextBox_Leave);
    }

    /// <inheritdoc/>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            borderPen?.Dispose();
            borderPenFocused?.Dispose();
            borderPenSearch?.Dispose();
            (borderPen, borderPenFocused, borderPenSearch) = (null, null, null);
            if (!UIUtils.DesignMode) {
                ThemeManager.Instance.ThemeChanged -= Instance_ThemeChanged;
            }
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Clear current search filter
    /// </summary>
    public void ClearFilter()
    {
        controlSearchTextBox.IsFiltered = false;
    }

    /// <summary>
    /// Set current search text
    /// </summary>
    /// <param name="str">New text</param>
    public void SetSearchedText(string str)
    {
        Text = str;
        // The flag is set after the text so the filtered state reflects the new query.
        controlSearchTextBox.IsFiltered = true;
    }

    /// <summary>
    /// Add current text to history if it can be added
    /// </summary>
    public void AddCurrentTextToHistory()
    {
        controlSearchTextBox.AddToHistory();
    }

    /// <inheritdoc/>
    protected override void OnLayout(LayoutEventArgs e)
    {
        base.OnLayout(e);
        LayoutBox();
    }

    /// <summary>
    /// Layout search text box inside the control
    /// </summary>
    protected virtual void LayoutBox()
    {
        controlSearchTextBox.Top = Padding.Top;
        controlSearchTextBox.Left = (controlSearchTextBox.Height / 2) + 1 + Padding.Left;
        // The text box is inset by half its height plus one pixel on each side so the rounded ends
        // of the border have room. For example, with Height 20, Width 200 and the default padding
        // (0,3,0,3), Left is 10 + 1 + 0 = 11 and Width is 200 - 2 * 11 - 0 = 178.
        controlSearchTextBox.Width = Width - (2 * ((controlSearchTextBox.Height / 2) + 1)) - Padding.Horizontal;
    }

    /// <inheritdoc/>
    protected override Size GetPreferredSizeInternal(Size proposedSize)
    {
        // Only the height is preferred. The width stays whatever the host assigns.
        return new Size(Width, controlSearchTextBox.Height + Padding.Vertical);
    }

    /// <inheritdoc/>
    protected override void OnFontChanged(EventArgs e)
    {
        base.OnFontChanged(e);
        Invalidate();
    }

    /// <inheritdoc/>
    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
        var roundrect = GetRoundRect();
        Pen pen;
        // The pens are only created outside design mode, so the designer needs a stock pen here.
        if (UIUtils.DesignMode) {
            pen = Pens.DarkGray;
        } else {
            pen = borderPen;
            // The filtered state takes priority over focus, so an active search keeps its
            // highlight colour even while the box has focus.
            if (controlSearchTextBox.IsFiltered) {
                pen = borderPenSearch;
            } else if (controlSearchTextBox.ContainsFocus) {
                pen = borderPenFocused;
            }
        }
        ExtendedGraphics.DrawRoundRectangle(
            e.Graphics,
            pen,
            roundrect.X,
            roundrect.Y,
            roundrect.Width,
            roundrect.Height,
            CornerRadius,
            RoundTopCorners,
            RoundBottomCorners
        );
    }

    /// <inheritdoc/>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
        base.OnPaintBackground(e);
        var roundrect = GetRoundRect();
        // The fill uses the text box's blended back colour so the rounded area matches the box
        // behind the text.
        using (var brush = new SolidBrush(CommonPaintUtils.BlendedBackColor(controlSearchTextBox)))
        {
            ExtendedGraphics.FillRoundRectangle(
                e.Graphics,
                brush,
                roundrect.X,
                roundrect.Y,
                roundrect.Width,
                roundrect.Height,
                CornerRadius,
                RoundTopCorners,
                RoundBottomCorners
            );
        }
    }

    /// <summary>
    /// Get corner rounding area
    /// </summary>
    /// <returns></returns>
    protected virtual Rectangle GetRoundRect()
    {
        // The rectangle extends half the text box height to the left and is Height wider than the
        // box, so the rounded ends wrap around the text. It is capped at Bounds.Width - 2 so the
        // outline stays inside the control. With the numbers above, this gives X = 1, Y = 2, Width
        // = min(198, 198) = 198 and Height = 21.
        return new Rectangle(
            controlSearchTextBox.Left - (controlSearchTextBox.Height / 2),
            controlSearchTextBox.Top - 1,
            Math.Min(Bounds.Width - 2, controlSearchTextBox.Width + controlSearchTextBox.Height),
            controlSearchTextBox.Height + 1
        );
    }

    /// <summary>
    /// Rounding corner radius
    /// </summary>
    protected int CornerRadius => GetRoundRect().Height / 3;

    /// <summary>
    /// Whether to round top corners
    /// </summary>
    protected virtual bool RoundTopCorners => true;

    /// <summary>
    /// Whether to round bottom corners
    /// </summary>
    protected virtual bool RoundBottomCorners => true;

    protected Pen borderPen;
    protected Pen borderPenFocused;
    protected Pen borderPenSearch;

    /// <summary>
    /// Initialize control colors
    /// </summary>
    private void initColors()
    {
        // Each old pen is disposed before it is replaced, because a theme change calls this again
        // and would otherwise leak GDI handles.
        var theme = ThemeManager.Instance.GetActiveTheme(this);
        borderPen?.Dispose();
        borderPen = new Pen(theme.UnfocusedInputControlBorder);
        borderPenSearch?.Dispose();
        borderPenSearch = new Pen(theme.SearchBoxActiveBorderColor);
        borderPenFocused?.Dispose();
        borderPenFocused = new Pen(theme.FocusedInputControlBorder);
    }

    private void Instance_ThemeChanged(object sender, EventArgs e)
    {
        initColors();
        // A theme change may alter fonts and therefore the text box height, which drives the
        // layout and the round rect.
        PerformLayout();
    }

    private void controlSearchTextBox_FilterClear(object sender, ControlSearchTextBox.FilterClearEventArgs e)
    {
        OnFilterClear(e);
        // The clear event is raised before repainting, so the border reflects whatever state
        // handlers leave.
        Invalidate();
    }

    private void controlSearchTextBox_FilterChanged(object sender, EventArgs e)
    {
        // The filter can change while the control is being torn down, for example when text is
        // cleared during disposal. Raising events or invalidating at that point would reach a
        // disposed control.
        if (Disposing || IsDisposed) {
            return;
        }
        OnFilterChanged(e);
        Invalidate();
    }

    private void controlSearchTextBox_Enter(object sender, EventArgs e)
    {
        // The border colour depends on ContainsFocus, so a repaint is needed whenever focus
        // arrives or leaves.
        Invalidate();
        // A left click in the right padding area of the box, where the clear or search glyph sits,
        // must not select the text. Focus gained any other way, such as by keyboard, selects
        // everything so typing replaces the previous search.
        if (MouseButtons == MouseButtons.Left) {
            if (controlSearchTextBox.PointToClient(MousePosition).X >= controlSearchTextBox.Width - controlSearchTextBox.Padding.Right)
            {
                return;
            }
        }
        controlSearchTextBox.SelectAll();
    }

    private void controlSearchTextBox_Leave(object sender, EventArgs e)
    {
        Invalidate();
    }

    private void controlSearchTextBox_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Escape)
        {
            // Clearing the filter comes before Cancelled, so handlers already see IsFiltered as
            // false. The event sender is the inner text box, not this control.
            controlSearchTextBox.IsFiltered = false;
            Cancelled?.Invoke(controlSearchTextBox, EventArgs.Empty);
        }
    }
}
