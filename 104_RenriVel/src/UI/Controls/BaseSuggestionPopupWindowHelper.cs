/*
 * Shows a popup list of suggestions under or over the caret of an HTML editor browser, handling
 * only the browser suggestion events whose type matches the one given to the constructor. Start
 * events load default suggestions. Update events trim the typed text to the caret, sometimes add
 * the next text element, and look it up on the thread pool. Results are passed back through
 * SafeBeginInvoke, merged into the bound list, and the popup is sized and placed, dropping
 * trailing entries until it fits on screen. A shared cancellation source is replaced on every
 * update, on cancel and on hide, so results from older lookups are dropped. While open, the popup
 * forwards typing, caret moves, deletion, paste, undo and redo to the browser, and Enter,
 * Ctrl+Space, Tab or a click picks an item through ChooseSuggestion(TSuggestion).
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using HtmlEditorControl;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.UI.Themes;
using RenriVel.Utils.Threading;
using static RenriVel.Common.UI.Marshalling;
using RenriVel.UI.Controls.ToolStripControls;

namespace RenriVel.UI.Controls;

/// <summary>
/// Helper class to display suggestions on HTML editor control
/// </summary>
internal abstract class BaseSuggestionPopupWindowHelper<TSuggestion> : PopupWindowHelper
{
    /// <summary>
    /// Each background lookup captures the token current when it starts; replacing this source
    /// after cancelling it makes every earlier lookup skip applying its results.
    /// </summary>
    private CancellationTokenSource suggestionCTS = new();
    /// <summary>
    /// Browser events carrying any other suggestion type are ignored, so helpers for different
    /// types can listen to the same browser.
    /// </summary>
    protected readonly HtmlEditorBrowser.SuggestionType suggestionType;

    /// <summary>
    /// Null until CreateSuggestionsDataGrid runs, which happens lazily on the first start or update
    /// event, on a non-empty result, or before the popup is made visible.
    /// </summary>
    protected ControlDataGrid dataGrid;
    protected bool choosingSuggestion;
    /// <summary>
    /// Bound to the grid; when items implement IComparable&lt;TSuggestion&gt; it is kept sorted
    /// without duplicates, otherwise items keep arrival order; AppendSuggestions caps it at
    /// MaxEntries.
    /// </summary>
    protected BindableList<TSuggestion> currentSuggestions = [];
    /// <summary>
    /// Texts sent for lookup since the last result was applied; each result callback writes the
    /// newest entry that found suggestions to the browser and then empties the list.
    /// </summary>
    private List<TextWithSuggestions> textsWithSuggestions = [];
    /// <summary>
    /// Reset to false whenever AppendSuggestions applies a result; nothing else in this class sets
    /// it.
    /// </summary>
    protected bool changedTextWhileSuggestionsVisible;
    /// <summary>
    /// Caret anchor points in browser client coordinates, refreshed by every start and update
    /// event; the popup opens at the bottom point when going down and at the top point when going
    /// up.
    /// </summary>
    private Point lastBottomPoint;
    private Point lastTopPoint;
    /// <summary>
    /// Side chosen by the last placement; when a visible popup grows, this side is checked first
    /// and only abandoned if the popup no longer fits there.
    /// </summary>
    private PopupDirection lastDirection;
    /// <summary>
    /// Assigning this field directly skips the event wiring that the Browser property setter
    /// performs.
    /// </summary>
    public HtmlEditorBrowser browser;

    /// <summary>
    /// Creates the data grid used to display the suggestions
    /// </summary>
    protected abstract ControlDataGrid GetSuggestionsDataGrid();

    /// <summary>
    /// Called when the given suggestion has been chosen
    /// </summary>
    protected abstract void ChooseSuggestion(TSuggestion item);

    /// <summary>
    /// Calculates the size of the data grid for the given suggestions
    /// </summary>
    protected abstract Size UpdateDataGridSize(IList<TSuggestion> suggestions);

    /// <summary>
    /// Gets or sets the padding of data grid
    /// </summary>
    [Category("Suggesting")]
    [DefaultValue(0)]
    public int DatagridPadding { get; set; }

    /// <summary>
    /// Gets or sets the maximum number of suggestions to show
    /// </summary>
    [Category("SuggestingData")]
    [DefaultValue(10)]
    public int MaxEntries { get; set; } = 10;

    /// <summary>
    /// Gets or sets the maximum width of the popup window
    /// </summary>
    [Category("Suggesting")]
    [DefaultValue(250)]
    public int MaxSuggestionWidth { get; set; } = 250;

    /// <summary>
    /// Gets or sets the minimum width of the popup window
    /// </summary>
    [Category("Suggesting")]
    [DefaultValue(100)]
    public int MinSuggestionWidth { get; set; } = 100;

    /// <summary>
    /// Assigning a different browser moves the four event subscriptions from the old instance to
    /// the new one through BrowserChanged; assigning the same instance does nothing.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public HtmlEditorBrowser Browser
    {
        // Tells nullable analysis that callers may treat the returned browser as non-null.
        [return: NotNull]
        get => browser;
        set
        {
            if (browser != value)
            {
                var oldBrowser = browser;
                browser = value;
                this.BrowserChanged(browser, oldBrowser);
            }
        }
    }

    public BaseSuggestionPopupWindowHelper(HtmlEditorBrowser.SuggestionType suggestionType, IContainer container) : base(container)
    {
        // The suggestion type is fixed for the life of the helper and compared against every
        // incoming event.
        this.suggestionType = suggestionType;
    }

    /// <summary>
    /// Called when a new HTML editor browser is assigned
    /// </summary>
    protected virtual void BrowserChanged(HtmlEditorBrowser newBrowser, HtmlEditorBrowser oldBrowser)
    {
        // On the first assignment the old browser is null, so there is nothing to unsubscribe.
        if (oldBrowser != null)
        {
            oldBrowser.StartSuggestion -= ControlMessageEditor_StartSuggestion;
            oldBrowser.UpdateSuggestion -= ControlMessageEditor_UpdateSuggestion;
            oldBrowser.CancelSuggestion -= ControlMessageEditor_CancelSuggestion;
            oldBrowser.ZoomChanged -= ControlMessageEditor_ZoomChanged;
        }

        // Start, update, cancel and zoom events from the editor are what drive this popup.
        newBrowser.StartSuggestion += ControlMessageEditor_StartSuggestion;
        newBrowser.UpdateSuggestion += ControlMessageEditor_UpdateSuggestion;
        newBrowser.CancelSuggestion += ControlMessageEditor_CancelSuggestion;
        newBrowser.ZoomChanged += ControlMessageEditor_ZoomChanged;
    }

    protected override void Dispose(bool disposing)
    {
        // The base class is disposed first; unsubscribing afterwards stops the browser from
        // keeping references to this helper and calling into it.
        base.Dispose(disposing);

        if (browser != null)
        {
            // unsubscribe events
            browser.StartSuggestion -= ControlMessageEditor_StartSuggestion;
            browser.UpdateSuggestion -= ControlMessageEditor_UpdateSuggestion;
            browser.CancelSuggestion -= ControlMessageEditor_CancelSuggestion;
            browser.ZoomChanged -= ControlMessageEditor_ZoomChanged;
            browser = null;
        }
    }

    private void ControlMessageEditor_ZoomChanged(object sender, EventArgs e)
    {
        // The anchor points and grid size come from earlier events and are not recomputed here, so
        // any zoom change simply closes the popup.
        Close();
    }

    private void ControlMessageEditor_StartSuggestion(object sender, HtmlEditorBrowser.StartSuggestionEventArgs e)
    {
        // Events for other suggestion types belong to other helpers.
        if(e.Type != suggestionType)
        {
            return;
        }

        if(dataGrid == null)
        {
            CreateSuggestionsDataGrid();
        }

        // Anchors are saved before loading defaults so placement uses the caret reported by this
        // event.
        lastBottomPoint = e.Bottom;
        lastTopPoint = e.Top;
        this.SetDefaultSuggestions();
        // Focus goes back to the editor so typing continues there while the popup is shown.
        Browser.Focus();
    }

    private void ControlMessageEditor_UpdateSuggestion(object sender, HtmlEditorBrowser.UpdateSuggestionEventArgs e)
    {
        if(e.Type != suggestionType)
        {
            return;
        }

        // Cancels any lookup still running before a new one starts, so only the latest text can
        // produce results.
        suggestionCTS.CancelSafely();
        suggestionCTS = new();

        if (dataGrid == null)
        {
            CreateSuggestionsDataGrid();
        }

        lastBottomPoint = e.Bottom;
        lastTopPoint = e.Top;
        var suggestion = e.Value;
        // Only the text before the caret is looked up; Value "hello" with Position 3 gives "hel",
        // while Position 0 keeps the whole value.
        if (e.Position > 0)
        {
            suggestion = suggestion[..e.Position];
        }

        string fallbackText = null;
        // Applies when there is text after the caret, the old value starts with the prefix, and
        // the value did not get shorter. Example: OldValue "hel", Value "help", Position 3 gives
        // prefix "hel"; 4 > 3, "hel" starts with "hel", 4 >= 3, so the lookup text becomes "help"
        // with fallback "hel".
        if (e.Value.Length > suggestion.Length && e.OldValue.StartsWith(suggestion) && e.Value.Length >= e.OldValue.Length)
        {
            // StringInfo counts text elements, so a surrogate pair or a base character with
            // combining marks is appended whole instead of being split.
            var si = new StringInfo(e.Value[e.Position..]);
            if (si.LengthInTextElements > 0)
            {
                fallbackText = suggestion;
                suggestion += si.SubstringByTextElements(0, 1);
            }
        }

        // An empty lookup text, such as an empty value, shows the default suggestions instead.
        if (!string.IsNullOrEmpty(suggestion))
        {
            SetSuggestions(suggestion, fallbackText);
        }
        else
        {
            SetDefaultSuggestions();
        }

        Browser.Focus();
    }

    private void ControlMessageEditor_CancelSuggestion(object sender, EventArgs e)
    {
        // Cancels pending lookups and installs a fresh source before closing, so later lookups are
        // not born cancelled.
        suggestionCTS.CancelSafely();
        suggestionCTS = new();
        Close();
    }

    /// <summary>
    /// The base version returns nothing, which makes SetSuggestions(TSuggestion[]) stop the
    /// browser's suggestion mode and close the popup; derived classes override it to provide
    /// defaults.
    /// </summary>
    protected virtual Task<IEnumerable<TSuggestion>> GetDefaultSuggestionsAsync(CancellationToken cancellationToken)
    {
        return Task.FromResult(Enumerable.Empty<TSuggestion>());
    }

    /// <summary>
    /// Receives both the lookup text and the prefix before the added text element; fallbackText is
    /// null when no element was added.
    /// </summary>
    protected virtual Task<IEnumerable<TSuggestion>> GetSuggestionsAsync(string text, string fallbackText, CancellationToken cancellationToken)
    {
        return Task.FromResult(Enumerable.Empty<TSuggestion>());
    }

    private void SetDefaultSuggestions()
    {
        // Defaults are not tied to typed text, so pending texts and the browser's text for this
        // type are cleared.
        textsWithSuggestions.Clear();
        Browser.SetTextWithSuggestions(suggestionType, string.Empty);
        // The token is read before Task.Run, so a cancel that replaces the field later is still
        // seen by this task.
        var token = suggestionCTS.Token;

        _ = Task.Run(async () =>
        {
            if (token.IsCancellationRequested)
            {
                return;
            }

            // Take(MaxEntries) caps how many items are kept no matter how many the override
            // yields.
            var suggestionsList = new List<TSuggestion>(MaxEntries);
            try
            {
                var suggestions = await this.GetDefaultSuggestionsAsync(token).ConfigureAwait(false);
                suggestionsList.AddRange(suggestions.Take(MaxEntries));
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested)
            {
                return;
            }

            if (token.IsCancellationRequested)
            {
                return;
            }

            // The token is checked again inside the callback because a cancel can arrive between
            // the background check and the callback running.
            Marshalling.SafeBeginInvoke(this, () =>
                                  {
                                      if (token.IsCancellationRequested)
                                      {
                                          return;
                                      }

                                      SetSuggestions(suggestionsList.ToArray());
                                  });
        });
    }

    private void SetSuggestions(string text, string fallbackText)
    {
        // Whitespace-only text ends suggesting: pending texts and the browser's text are cleared,
        // the browser leaves suggestion mode and the popup closes.
        if (string.IsNullOrWhiteSpace(text))
        {
            textsWithSuggestions.Clear();
            Browser.SetTextWithSuggestions(suggestionType, string.Empty);
            this.Browser.StopSuggestion();
            Close();
            return;
        }

        // The entry stores the fallback prefix when there is one, otherwise the lookup text;
        // TextWithSuggestions trims trailing whitespace.
        var textWithSuggestions = new TextWithSuggestions(fallbackText ?? text);
        // One entry is added per lookup, so overlapping lookups queue several texts until the next
        // result callback empties the list.
        textsWithSuggestions.Add(textWithSuggestions);
        var token = suggestionCTS.Token;
        _ = Task.Run(async () =>
        {
            if (token.IsCancellationRequested)
            {
                return;
            }

            var suggestionsList = new List<TSuggestion>(MaxEntries);
            try
            {
                var suggestions = await this.GetSuggestionsAsync(text, fallbackText, token).ConfigureAwait(false);
                suggestionsList.AddRange(suggestions.Take(MaxEntries));
            }
            catch (OperationCanceledException) when(token.IsCancellationRequested)
            {
                return;
            }

            // The flag is set on the background thread before the callback is posted, so the
            // callback can see it when it scans the queue.
            if (suggestionsList.Count > 0)
            {
                // when we have suggestions
                textWithSuggestions.HasSuggestions = true;
            }

            Marshalling.SafeBeginInvoke(this, () =>
                                  {
                                      // This runs even for a cancelled lookup: the newest text
                                      // that found suggestions is still written to the browser and
                                      // the queue emptied before the token check. Example: entries
                                      // "he" (found), "hel" (found), "helx" (none) set the browser
                                      // text to "hel".
                                      var lastTextWithSuggestions = textsWithSuggestions.LastOrDefault(tws => tws.HasSuggestions);
                                      if (lastTextWithSuggestions != null)
                                      {
                                          // set the latest text with suggestions as browsers text
                                          var browserText = lastTextWithSuggestions.Text;
                                          this.Browser.SetTextWithSuggestions(suggestionType, browserText);
                                      }

                                      // clear the suggestions list
                                      textsWithSuggestions.Clear();

                                      if (token.IsCancellationRequested)
                                      {
                                          return;
                                      }

                                      SetSuggestions(suggestionsList.ToArray());
                                  });
        });
    }

    private void SetSuggestions(TSuggestion[] suggestions)
    {
        // An empty result closes the popup and ends the browser's suggestion mode instead of
        // showing an empty grid.
        if(suggestions.Length != 0)
        {
            if(dataGrid == null)
            {
                CreateSuggestionsDataGrid();
            }

            // The clear, the rebinding and the append all happen between BeginUpdate and
            // EndUpdate.
            dataGrid.BeginUpdate();
            currentSuggestions.Clear();

            // The cleared list is rebound before AppendSuggestions fills it; the return value is
            // not used.
            _ = dataGrid.SetDataSource(currentSuggestions);
            AppendSuggestions(suggestions);

            dataGrid.EndUpdate();
        }
        else
        {
            this.Browser.StopSuggestion();
            this.Close();
        }
    }

    private void AppendSuggestions(TSuggestion[] suggestions)
    {
        // A grid that is disposed or being disposed is left untouched.
        if (dataGrid.IsDisposed || dataGrid.Disposing)
        {
            return;
        }

        // FYI: the user started typing something new when waiting to get the sug results
        changedTextWhileSuggestionsVisible = false;

        if (suggestions.Length != 0)
        {
            // Counting starts from the items already present, so MaxEntries limits the whole list;
            // an item skipped as a duplicate does not count.
            var entriesCount = currentSuggestions.Count;
            foreach (var suggestion in suggestions)
            {
                if(entriesCount >= MaxEntries)
                {
                    break;
                }

                // Checked per item at runtime; a negative search result is the bitwise complement
                // of the insertion index, for example -3 means insert at index 2.
                if(suggestion is IComparable<TSuggestion>)
                {
                    // the item implements IComparable so use BinarySearch to efficiently check if the item is already present and if not then add it in the right position
                    var index = currentSuggestions.BinarySearch(suggestion, null);
                    if (index >= 0)
                    {
                        continue; // the item was found so no need to add it
                    }

                    currentSuggestions.Insert(~index, suggestion);
                }
                else
                {
                    // the item does not implement IComparable so just add it at the end without checking if the item does not exist
                    currentSuggestions.Add(suggestion);
                }

                entriesCount++;
            }

            // The size before layout is kept so a visible popup is only resized and moved when its
            // size actually changes.
            var prevSize = dataGrid.Size;

            // Layout is resumed on both exits: the early return after the first show and the call
            // after the loop.
            this.SuspendLayout();
            // Each pass measures the current list and tries to place it; if it fits nowhere, the
            // last entry is removed and the loop measures again, ending when the popup is placed
            // or the list is empty.
            while(currentSuggestions.Count > 0)
            {
                // Hovering row 0 when nothing is selected means Enter or Tab picks the first item.
                if(dataGrid.SelectedItemsCount == 0)
                {
                    // when no item is selected select the first item by default
                    dataGrid.HoveredRow = 0;
                }

                var dgSize = this.UpdateDataGridSize(currentSuggestions);
                if (!this.Visible)
                {
                    // the datagrid is not visible yet so set its size and try to display it
                    dataGrid.Size = dgSize;
                    // Tries below the caret first with a 4 pixel margin, then above it. Example:
                    // bottom Y 900, grid height 200, working area bottom 1040 gives 1104 > 1040,
                    // so it tries above; top Y 880 gives 676, which is not above the area top 0,
                    // so the popup opens Up. Returns false without showing if neither side fits.
                    bool showSuggestion()
                    {
                        this.lastDirection = PopupDirection.Down;

                        var browserBottom = this.Browser.PointToScreen(lastBottomPoint);
                        var screen = Screen.FromControl(browser);
                        if (browserBottom.Y + dgSize.Height + 4 > screen.WorkingArea.Bottom)
                        {
                            // no space at the bottom so check if we can put it at the top
                            var browserTop = this.Browser.PointToScreen(lastTopPoint);
                            if (browserTop.Y - dgSize.Height - 4 < screen.WorkingArea.Top)
                            {
                                // no space at the top so we cannot display the popup here
                                return false;
                            }

                            this.lastDirection = PopupDirection.Up;
                        }

                        this.Show();
                        return true;
                    }

                    // Runs once when the popup opens, since it removes itself at the end. If the
                    // derived sizing now reports a different size that no longer fits, the list is
                    // rebuilt without its last item through a recursive AppendSuggestions, or the
                    // popup closes if no item would remain.
                    void handleOpening(object sender, CancelEventArgs e)
                    {
                        var newSize = this.UpdateDataGridSize(currentSuggestions);
                        if (newSize != dgSize)
                        {
                            // just in case the UpdateDataGridSize changed the size of the datagrid
                            // we need to update the popup size here, if it fails we remove the last element
                            dataGrid.Size = newSize;
                            if(!showSuggestion())
                            {
                                var suggestions = this.currentSuggestions.Take(this.currentSuggestions.Count - 1).ToArray();
                                if (suggestions.Length == 0)
                                {
                                    // no more suggestion to show, close the popup
                                    this.Close();
                                }
                                else
                                {
                                    // redraw the datagrid with new items
                                    this.dataGrid.BeginUpdate();
                                    this.currentSuggestions.Clear();

                                    // Resetting the size means the rebuilt list is measured from
                                    // scratch.
                                    this.dataGrid.Size = default;

                                    this.AppendSuggestions(suggestions);

                                    this.dataGrid.EndUpdate();
                                }
                            }
                        }

                        this.Opening -= handleOpening;
                    }

                    // On a successful placement the opening check is hooked up before the popup is
                    // shown at the chosen side.
                    if (showSuggestion())
                    {
                        this.Opening += handleOpening;

                        this.ResumeLayout();
                        this.Show();
                        return;
                    }

                    // remove the one we cannot display and retry
                    currentSuggestions.RemoveAt(currentSuggestions.Count - 1);
                }
                else
                {
                    // the datagrid is already visible so we need to update the popup size if needed
                    dataGrid.Height = dgSize.Height;
                    // While visible the height follows the measurement but the width never
                    // shrinks, which keeps the popup from narrowing as the list changes.
                    var width = Math.Max(dgSize.Width, dataGrid.Width);
                    dataGrid.Width = width;
                    if (prevSize.Height == dgSize.Height && prevSize.Width == width)
                    {
                        // nothing has changed, all fine display the popup
                        break;
                    }

                    // need to resize
                    base.Size = this.AssignedControl.Size = dataGrid.Size;

                    var screen = Screen.FromControl(this.Browser);
                    var browserBottom = this.Browser.PointToScreen(lastBottomPoint);
                    // A shrinking popup still fits on its current side, so no placement checks are
                    // needed.
                    if (prevSize.Height > dgSize.Height)
                    {
                        // popup is shrinked so we don't need to bother
                    }
                    else
                    {
                        // popup is getting bigger
                        var browserTop = this.Browser.PointToScreen(lastTopPoint);
                        // A growing popup stays on its current side if it still fits, otherwise
                        // moves to the other side; if neither fits, the last entry is removed and
                        // the loop measures again.
                        if (lastDirection == PopupDirection.Up)
                        {
                            // when the direction is up
                            if (browserTop.Y - dgSize.Height - 4 < screen.WorkingArea.Top)
                            {
                                // no space to go up, go down
                                if (browserBottom.Y + dgSize.Height + 4 > screen.WorkingArea.Bottom)
                                {
                                    // no space at the bottom as well, remove another entry
                                    this.currentSuggestions.RemoveAt(this.currentSuggestions.Count - 1);
                                    continue;
                                }

                                lastDirection = PopupDirection.Down;
                            }
                        }
                        else
                        {
                            // when the direction is down
                            if (browserBottom.Y + dgSize.Height + 4 > screen.WorkingArea.Bottom)
                            {
                                // no space at the bottom, go up
                                if (browserTop.Y - dgSize.Height - 4 < screen.WorkingArea.Top)
                                {
                                    // no space at the top as well, remove another entry
                                    this.currentSuggestions.RemoveAt(this.currentSuggestions.Count - 1);
                                    continue;
                                }

                                lastDirection = PopupDirection.Up;
                            }
                        }
                    }

                    // Shows the popup again so it is placed for the new size and direction.
                    this.Show();
                    break;
                }
            }

            this.ResumeLayout();

            // Every entry was removed without finding room, so nothing can be shown.
            if (currentSuggestions.Count == 0)
            {
                // all suggestions did not fit so close the panel
                this.Close();
            }
        }
    }

    /// <summary>
    /// MemberNotNull tells nullable analysis that dataGrid is set after this returns. The grid
    /// comes from the derived class, gets its click and key handlers, is wrapped in a bordered
    /// DropDownPanel without autoscaling, set as the popup's content, and themed.
    /// </summary>
    [MemberNotNull(nameof(dataGrid))]
    protected virtual void CreateSuggestionsDataGrid()
    {
        dataGrid = this.GetSuggestionsDataGrid();
        dataGrid.CellClicked += dataGrid_CellClicked;
        dataGrid.KeyDown += dataGrid_KeyDown;
        dataGrid.KeyPress += dataGrid_KeyPress;
        dataGrid.PreviewKeyDown += dataGrid_PreviewKeyDown;
        dataGrid.ProcessCommandKeys += dataGrid_ProcessCommandKeys;

        DropDownPanel dp = new (dataGrid)
        {
            BorderStyle = BorderStyle.FixedSingle,
            AutoScaleMode = AutoScaleMode.None
        };

        AssignControl(dp);
        ThemeSetter.SetThemeForControl(dataGrid);
    }

    private void dataGrid_ProcessCommandKeys(object sender, KeyEventArgs e)
    {
        // Grid command keys are rebuilt as a WM_KEYDOWN message for this popup's handle and run
        // through ProcessCmdKey, so paste, undo, redo and select-all work while the grid has
        // focus.
        var msg = Message.Create(Handle, (int)WinApi.WindowMessages.WM_KEYDOWN, (IntPtr)e.KeyData, IntPtr.Zero);
        var handled = this.ProcessCmdKey(ref msg, e.KeyData);

        e.Handled = handled;
    }

    protected virtual void dataGrid_KeyPress(object sender, KeyPressEventArgs e)
    {
        // Calls the base class key-press handling directly rather than the OnKeyPress override in
        // this class.
        base.OnKeyPress(e);
    }

    protected virtual void dataGrid_KeyDown(object sender, KeyEventArgs e)
    {
        switch(e.KeyCode)
        {
            case Keys.Escape:
                {
                    this.Close();
                    e.Handled = true;
                    break;
                }
            // This guarded case must stay before the plain Space label: Space without Ctrl only
            // does nothing here, while Ctrl+Space falls through to the choosing case.
            case Keys.Space when e.Modifiers != Keys.Control:
                break;
            case Keys.Space:
            case Keys.Enter:
                {
                    // Matches how ChooseSuggestion picks its item, so the check and the choice
                    // agree.
                    var item = dataGrid.HoverSelection ? dataGrid.HoveredItem : dataGrid.FocusedItem;
                    if (item != null)
                    {
                        this.ChooseSuggestion();
                        if (e.KeyCode == Keys.Space)
                        {
                            // ChooseSuggestion is not given the key, so Ctrl+Space adds the space
                            // through a script call after the item is inserted.
                            this.Browser.ExecuteJavaScript("document.execCommand('InsertText', false, ' ')");
                        }
                    }

                    // Marked handled even when no item is available, so Enter or Ctrl+Space is
                    // consumed either way.
                    e.Handled = true;
                    break;
                }
            case Keys.Tab:
                {
                    this.ChooseSuggestion();
                    e.Handled = true;
                    break;
                }
        }
    }

    protected virtual void dataGrid_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
        // Treating Tab as an input key lets it reach dataGrid_KeyDown and choose an item.
        if (e.KeyData == Keys.Tab)
        {
            e.IsInputKey = true;
            return;
        }

        // Caret keys go to ProcessDialogKey and are also marked as input keys so the grid still
        // receives them.
        if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right || e.KeyCode == Keys.Home ||
            e.KeyCode == Keys.End)
        {
            this.ProcessDialogKey(e.KeyData);
            e.IsInputKey = true;
        }
    }

    protected virtual void dataGrid_CellClicked(object sender, DataGridCellClickedEventArgs e)
    {
        // Focusing the clicked row makes it the item chosen, unless hover selection is on, in
        // which case the hovered item is used.
        dataGrid.FocusedItem = e.BoundObject;
        this.ChooseSuggestion();
    }

    /// <summary>
    /// Use this method to choose selected suggestion
    /// </summary>
    protected void ChooseSuggestion()
    {
        // The flag is raised only while a choice is in progress, so derived code called from
        // ChooseSuggestion(TSuggestion) can see it.
        choosingSuggestion = true;

        var item = dataGrid.HoverSelection ? dataGrid.HoveredItem : dataGrid.FocusedItem;
        if (item != null)
        {
            // After the derived class inserts the choice, pending texts are cleared and the popup
            // closes; with no item selected nothing happens and the popup stays open.
            var suggestion = (TSuggestion)item;
            this.ChooseSuggestion(suggestion);

            textsWithSuggestions.Clear();
            this.Close();
        }

        choosingSuggestion = false;
    }

    /// <summary>
    /// Called when the browser has to notify the suggester if the key is input key
    /// </summary>
    protected override bool IsInputKey(Keys keyData)
    {
        // Masking with KeyCode means Left, Right, Backspace and Delete count as input keys with
        // any modifiers, so OnKeyDown receives them.
        var key = keyData & Keys.KeyCode;
        if (key == Keys.Left || key == Keys.Right)
        {
            return true;
        }

        if (key == Keys.Back || key == Keys.Delete)
        {
            return true;
        }

        return base.IsInputKey(keyData);
    }

    protected override void OnKeyPress(KeyPressEventArgs e)
    {
        var textEditor = Browser;
        // Space is inserted as a no-break space character; other characters above 32 are inserted
        // as typed, and control characters are left unhandled.
        if (e.KeyChar == ' ')
        {
            textEditor.SetSelectedText("\u00A0");
            e.Handled = true;
        }
        else if (e.KeyChar > 32 /* ignore CTRL chars */)
        {
            textEditor.SetSelectedText(e.KeyChar.ToString());
            e.Handled = true;
        }
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        // Left and Right close the popup and move the editor caret by script: Shift extends the
        // selection, Ctrl moves by word. Ctrl+Shift+Left becomes modify("extend", "backward",
        // "word").
        if (e.KeyCode == Keys.Left)
        {
            e.Handled = true;
            this.Close();

            // pick the text before position
            var textEditor = this.Browser;
            textEditor.ExecuteJavaScript($@"selection.modify(""{(e.Shift ? "extend" : "move")}"", ""backward"", ""{(e.Control ? "word" : "character")}"")");
            return;
        }

        if (e.KeyCode == Keys.Right)
        {
            e.Handled = true;
            this.Close();

            // pick the text after position
            var textEditor = this.Browser;
            textEditor.ExecuteJavaScript($@"selection.modify(""{(e.Shift ? "extend" : "move")}"", ""forward"", ""{(e.Control ? "word" : "character")}"")");
            return;
        }

        // Home and End do the same at line boundaries, or at document boundaries when Ctrl is
        // held.
        if (e.KeyCode == Keys.Home)
        {
            e.Handled = true;
            this.Close();

            // pick the text before position
            var textEditor = this.Browser;
            textEditor.ExecuteJavaScript($@"selection.modify(""{(e.Shift ? "extend" : "move")}"", ""backward"", ""{(e.Control ? "documentboundary" : "lineboundary")}"")");
            return;
        }

        if (e.KeyCode == Keys.End)
        {
            e.Handled = true;
            this.Close();

            // pick the text after position
            var textEditor = this.Browser;
            textEditor.ExecuteJavaScript($@"selection.modify(""{(e.Shift ? "extend" : "move")}"", ""forward"", ""{(e.Control ? "documentboundary" : "lineboundary")}"")");
            return;
        }

        // Backspace and Delete keep the popup open and call page script functions, removing a
        // whole word only when Ctrl is the sole modifier.
        if (e.KeyCode == Keys.Back)
        {
            e.Handled = true;

            var textEditor = this.Browser;
            if (e.Modifiers == Keys.Control)
            {
                textEditor.ExecuteJavaScript($@"removeLastWord()");
            }
            else
            {
                textEditor.ExecuteJavaScript($@"removeLastCharacter()");
            }

            return;
        }

        if (e.KeyCode == Keys.Delete)
        {
            e.Handled = true;

            var textEditor = this.Browser;
            if (e.Modifiers == Keys.Control)
            {
                textEditor.ExecuteJavaScript($@"removeNextWord()");
            }
            else
            {
                textEditor.ExecuteJavaScript($@"removeNextCharacter()");
            }

            return;
        }

        if (e.KeyCode == Keys.Space && e.Modifiers == Keys.Control)
        {
            // Suppressing the key press stops OnKeyPress from inserting a space for Ctrl+Space.
            e.SuppressKeyPress = true;
            base.OnKeyDown(e);
            return;
        }

        base.OnKeyDown(e);
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        // While hidden the popup does no special key handling.
        if (!Visible)
        {
            return base.ProcessCmdKey(ref msg, keyData);
        }

        var e = new KeyEventArgs(keyData);
        if(e.KeyData.IsPaste())
        {
            // If nothing was pasted, the key falls through to the base handling.
            if (Paste())
            {
                return true;
            }
        }
        else if(e.KeyData.IsUndo())
        {
            this.Browser.Undo();
            return true;
        }
        else if(e.KeyData.IsRedo())
        {
            this.Browser.Redo();
            return true;
        }
        else if(e.KeyData.IsSelectAll())
        {
            // Selecting all closes the popup as well, since the selection no longer follows the
            // caret.
            this.Browser.SelectAll();
            this.Close();
            return true;
        }

        return base.ProcessCmdKey(ref msg, keyData);
    }

    /// <summary>
    /// Performs browser paste action
    /// </summary>
    /// <returns>Returns true if the data was pasted, false otherwise</returns>
    public virtual bool Paste()
    {
        try
        {
            // Only clipboard text is pasted, replacing the editor selection; other formats return
            // false.
            if(Clipboard.ContainsText())
            {
                // paste the text
                var text = Clipboard.GetText();
                Browser.SetSelectedText(text);
                return true;
            }
        }
        catch(System.Runtime.InteropServices.ExternalException)
        {
        }

        return false;
    }

    protected override void SetVisibleCore(bool visible)
    {
        // The grid must exist before the popup becomes visible, since it is the popup's content.
        if (visible && dataGrid == null)
        {
            this.CreateSuggestionsDataGrid();
        }

        base.SetVisibleCore(visible);
    }

    /// <summary>
    /// Called when the popup is to be displayed and the size is required
    /// </summary>
    protected virtual Size GetSuggestionSize(Size preferredSize)
    {
        // Width is clamped to the scaled minimum and then the scaled maximum, and a limit of zero
        // or less is skipped. Unscaled example: 80 becomes 100 and 300 becomes 250; because the
        // maximum is applied last, it wins when the minimum exceeds it.
        var width = preferredSize.Width;
        var height = preferredSize.Height;

        var minWidth = RenriVel.Common.UI.ScaleUtils.Scale(this.Browser, this.MinSuggestionWidth);
        if (minWidth > 0 && width < minWidth)
        {
            width = minWidth;
        }

        var maxWidth = RenriVel.Common.UI.ScaleUtils.Scale(this.Browser, this.MaxSuggestionWidth);
        if (maxWidth > 0 && width > maxWidth)
        {
            width = maxWidth;
        }

        return new Size(width, height);
    }

    /// <summary>
    /// Called when the popup is to be displayed and the displayable rectangle is required
    /// </summary>
    protected virtual Rectangle GetSuggestionRectangle(Size preferredSize)
    {
        // Uses the same width clamp as GetSuggestionSize, then also limits the width to the space
        // left before the right edge of the working area.
        var width = preferredSize.Width;
        var height = preferredSize.Height;

        var minWidth = RenriVel.Common.UI.ScaleUtils.Scale(this.Browser, this.MinSuggestionWidth);
        if (minWidth > 0 && width < minWidth)
        {
            width = minWidth;
        }

        var maxWidth = RenriVel.Common.UI.ScaleUtils.Scale(this.Browser, this.MaxSuggestionWidth);
        if (maxWidth > 0 && width > maxWidth)
        {
            width = maxWidth;
        }

        var workingArea = Screen.FromControl(this.Browser).WorkingArea;
        // The grid starts just below the popup, indented by DatagridPadding, in screen
        // coordinates.
        var dgLocation = this.PointToScreen(new Point(this.DatagridPadding, this.Height + 1));
       
        width = Math.Min(width, workingArea.Right - dgLocation.X);

        // position the datagrid
        var bottom = workingArea.Bottom - dgLocation.Y;
        // If the grid does not fit below, the larger free side is used. Example: bottom limit 1000
        // and Y 850 leave 150; height 300 > 150; popup height 20 gives 827 above, so the height
        // stays 300 and Y becomes 850 - 3 - 20 - 300 = 527.
        if(height > bottom)
        {
            var upperHeight = dgLocation.Y - 3 - this.Height - workingArea.Top;
            if(upperHeight > bottom)
            {
                if(height > upperHeight)
                {
                    height = upperHeight;
                }

                dgLocation.Y = dgLocation.Y - 3 - this.Height - height;
            }
            else
            {
                height = bottom;
            }
        }

        // The location is converted back to popup client coordinates.
        return new(this.PointToClient(dgLocation), new(width, height));
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
        base.OnVisibleChanged(e);
        if (!Visible)
        {
            // Hiding cancels running lookups and installs a fresh source, so results that arrive
            // after closing add no entries.
            this.suggestionCTS.CancelSafely();
            this.suggestionCTS = new();
        }
    }

    private void Show()
    {
        // FYI: just in case the call came from a browser window in the cef handler
        Browser.SafeInvoke(() =>
        {
            if (lastDirection == PopupDirection.Down)
            {
                base.Show(Browser, lastBottomPoint, ToolStripDropDownDirection.BelowRight);
            }
            else
            {
                base.Show(Browser, lastTopPoint, ToolStripDropDownDirection.AboveRight);
            }
        });
    }

    private enum PopupDirection
    {
        Up,
        Down
    }

    /// <summary>
    /// Helper class to save text with suggestions.
    /// </summary>
    private class TextWithSuggestions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextWithSuggestions"/> class.
        /// </summary>
        /// <param name="text">The text that this object represents.</param>
        public TextWithSuggestions(string text)
        {
            // Trailing whitespace is dropped, so "hel " is stored as "hel" before it is written
            // back to the browser.
            this.Text = text.TrimEnd();
        }

        /// <summary>
        /// Gets the text that this object represents.
        /// </summary>
        /// <value>The text that this object represents.</value>
        public string Text { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the text has suggestions.
        /// </summary>
        /// <value>A value indicating whether the text has suggestions.</value>
        public bool HasSuggestions { get; set; }
    }
}
