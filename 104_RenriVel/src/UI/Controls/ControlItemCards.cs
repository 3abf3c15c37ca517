/*
 * Shows a bound list as a scrollable grid of fixed-size cards. Only the rows that the vertical
 * scroll position makes visible are drawn, and each card's content is left to DrawItem in a
 * derived class. OnLayout works out the column count, the scroll bar ranges and the visible index
 * range from the control width, the card size and the item count. Painting, hit testing and
 * getItemBounds all read those fields, so they must be recomputed through PerformLayout or the
 * scroll handlers whenever the list, the size or the scroll value changes. Mouse and keyboard
 * handlers share focusedItem, selectedItems and the selectionMark anchor to give single, toggle
 * and range selection, plus drag start, context menus and opening items. Changes to the bound list
 * arrive through CollectionChanged, which prunes or remaps the selection before relayout, and
 * FocusedItemChanged is raised from a timer tick that each focus change restarts.
 */
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlScrollbar;
using RenriVel.Common.UI.Controls.Renderer;
using static RenriVel.Common.UI.Gestures;
using RenriVel.Common.UI.Themes;
using RenriVel.Filters;
using RenriVel.Storage.Application;
using RenriVel.Storage.Views;
using RenriVel.UI.DataObjects;
using RenriVel.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using static RenriVel.Common.UI.Marshalling;

namespace RenriVel.UI.Controls
{
    public class ControlItemCards<T> : ControlItemCardsNonGeneric, IItemsCountObserver, IUIDispatcher, IRoundedCornersControl where T : class
    {
        protected const int CARD_INNER_PADDING = 15;

        /// <summary>
        /// Index of the first item in the topmost drawn row. setFirstLastItemIndexByScrollbars sets
        /// it to a multiple of columnsCount, or to -1 when the list is empty.
        /// </summary>
        protected int firstVisibleItemIndex;
        /// <summary>
        /// Inclusive index of the last item in the drawn rows, counting a partly visible bottom
        /// row; OnPaint loops from the first index to this one.
        /// </summary>
        protected int lastVisibleItemIndex;
        /// <summary>
        /// Pixels by which the topmost drawn row is scrolled above the display area: the vertical
        /// scroll value modulo one row pitch (card height plus vertical gap).
        /// </summary>
        private int scrollOffset;

        /// <summary>
        /// Cards per row as computed in OnLayout. It stays zero until a layout with a bound list
        /// has run, and several methods divide by it.
        /// </summary>
        private int columnsCount;
        /// <summary>
        /// Row count used as the PageUp/PageDown step; OnLayout rounds it up, so a partly shown row
        /// also counts.
        /// </summary>
        private int fullyVisibleRowsCount;

        /// <summary>
        /// For multiselection by pressing shift and up/down navigation keys you need to store anchor point selection
        /// </summary>
        protected int selectionMark;

        /// <summary>
        /// Hover state for check box drawing: the card under the pointer (-1 for none) and whether
        /// the pointer is inside that card's check box.
        /// </summary>
        private bool mouseOverCheckBox;
        private int mouseOverItemIndex = -1;

        /// <summary>
        /// Location of the last mouse press. (-1,-1) means there is no press to start a drag from,
        /// and OnMouseLeave resets it to that value.
        /// </summary>
        protected Point lastClickLocation = new Point(-1, -1);
        /// <summary>
        /// Set once a drag starts after a press. Together with clickedOnSelected, which marks a
        /// press on an already selected card, it tells OnMouseUp whether to apply the selection
        /// change it deferred.
        /// </summary>
        private bool dragged;
        private bool clickedOnSelected;
        /// <summary>
        /// CardSize scaled to the control's DPI, refreshed on each layout.
        /// </summary>
        protected Size currentCardSize;

        private T focusedItem;
        /// <summary>
        /// Selected items in the order they were added. DrawCheckBox shows an item as checked
        /// exactly when it is in this list.
        /// </summary>
        protected List<T> selectedItems = [];

        /// <summary>
        /// Theme-derived drawing objects. initGraphicObjects rebuilds them on a theme change or
        /// when graphicObjectsDirty is set, and Dispose releases them.
        /// </summary>
        protected SolidBrush brushCardBackground;
        protected SolidBrush brushSelectedCardBackground;
        protected SolidBrush brushSelectedInactiveCardBackground;
        protected Pen penCardBorder;
        protected Pen penSelectedCardBorder;
        protected Pen penHorizontalLine;
        protected Font boldFont;

        protected int fontHeight;
        protected int boldFontHeight;

        /// <summary>
        /// Inset of the check box from the card's top and right edges, rescaled on handle creation
        /// and on DPI change.
        /// </summary>
        private int scaled16 = 16;

        /// <summary>
        /// Title font cached by CommonPaintUtils.DrawNoItems through a ref parameter. OnFontChanged
        /// clears it so it is built again.
        /// </summary>
        private Font fontNoItemsTitle;
        private readonly ScrollDirectionLock scrollDirectionLock = new ScrollDirectionLock();

        private bool showCheckBoxes;
        /// <summary>
        /// Check box glyph size, measured lazily in OnLayout and cleared on DPI change so that it
        /// is measured again.
        /// </summary>
        private Size cachedCheckBoxSize;
        private CachedCheckBoxRenderer checkBoxRenderer;

        /// <summary>
        /// Effective gaps between cards in pixels. They hold CardsHorizontalSpace and
        /// CardsVerticalSpace scaled in OnHandleCreated and OnDpiChangedBeforeParent, so later
        /// edits to those properties only take effect at one of those two points.
        /// </summary>
        protected int cardSpaceHorizontal = 10;
        protected int cardSpaceVertical = 10;

        [DefaultValue(true)]
        public virtual bool AllowRoundedCorners { get; set; } = true;

        [DefaultValue(0)]
        public virtual int RoundedCornerRadius { get; set; }

        [DefaultValue(true)]
        public bool HandleShortcuts { get; set; } = true;

        [DefaultValue(10)]
        public int CardsHorizontalSpace { get; set; } = 10;

        [DefaultValue(10)]
        public int CardsVerticalSpace { get; set; } = 10;

        [DefaultValue(true)]
        public virtual bool MultiSelect { get; set; } = true;

        [DefaultValue(true)]
        public virtual bool AllowDeselect { get; set; } = true;

        [DefaultValue(true)]
        public bool ShowNoItemsText { get; set; } = true;

        protected override Padding DefaultPadding => new Padding(10);

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public T FocusedItem
        {
            get => focusedItem;
            // Goes through setFocusedItem with resetSelected set, so a new non-null item also
            // becomes the only selected item. Setting null clears the focus but keeps the
            // selection.
            set => setFocusedItem(value, true);
        }

        public IList<T> SelectedItems => selectedItems;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IEnumerable<T> ActiveItems
        {
            // Returns the whole selection when the focused item is part of it, otherwise just the
            // focused item, otherwise nothing. Items are compared with Equals, so the selection
            // must not contain null.
            get
            {
                bool found = false;
                foreach (var item in SelectedItems)
                {
                    if (item.Equals(FocusedItem))
                    {
                        found = true;
                        break;
                    }
                }

                if (found)
                {
                    return SelectedItems;
                }

                if (FocusedItem != null)
                {
                    return [FocusedItem];
                }

                return [];
            }
        }

        public IList<T> AllItems => itemList;

        public event EventHandler FocusedItemChanged;
        public virtual void OnFocusedItemChanged(EventArgs e)
        {
            // Stores the focused item through SetLastSelectedItem so that SelectDefaultItem can
            // restore it after a list is set again. This method runs from FocusedTimerTick rather
            // than directly when focus changes.
            if (RestoreLastSelectedItem)
            {
                SetLastSelectedItem(FocusedItem);
            }

            FocusedItemChanged?.Invoke(this, e);
        }

        public event EventHandler<ItemsCountChangedEventArgs> ItemsCountChanged;
        protected virtual void OnItemsCountChanged(ItemsCountChangedEventArgs e)
        {
            ItemsCountChanged?.Invoke(this, e);
        }

        protected virtual string GetNoItemsToShowText()
        {
            return string.Empty;
        }

        protected virtual string GetNoItemsToShowSubtitle()
        {
            return string.Empty;
        }

        protected virtual Image GetNoItemsToShowImage()
        {
            return null;
        }

        [Browsable(false)]
        public int ItemsCount
        {
            get
            {
                // Reports 0 while no list is bound.
                if (itemList != null)
                {
                    return itemList.Count;
                }

                return 0;
            }
        }

        [Browsable(true)]
        [DefaultValue(false)]
        public bool RestoreLastSelectedItem
        {
            get;
            set;
        }

        [DefaultValue(false)]
        public bool ShowCheckBoxes
        {
            get => showCheckBoxes;
            set
            {
                // Only an actual change triggers relayout and repaint.
                if (showCheckBoxes != value)
                {
                    showCheckBoxes = value;

                    PerformLayout();
                    Invalidate();
                }
            }
        }

        [DefaultValue(null)]
        public ContextMenuStrip NoItemsContextMenu
        {
            get;
            set;
        }

        [DefaultValue(null)]
        public ContextMenuStrip ItemsContextMenu
        {
            get;
            set;
        }

        [DefaultValue(false)]
        public bool StretchItems
        {
            get;
            set;
        }

        [DefaultValue(false)]
        public bool ReadOnly
        {
            get;
            set;
        }

        public event EventHandler ItemDoubleClicked;
        public virtual void OnItemDoubleClicked(EventArgs e)
        {
            ItemDoubleClicked?.Invoke(this, e);
        }

        #region Construktor, Destruktor

        public ControlItemCards() : base()
        {
            // User painting with double buffering and repaint on resize; the whole grid is drawn
            // in OnPaint.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserMouse, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // Places the vertical bar at the right edge before the first layout.
            VScrollBar.Left = Width - VScrollBar.Width;

            // The handler is kept in a field so that SetItemList can detach exactly the instance
            // it attached.
            itemListChanged = itemList_CollectionChanged;

            // Theme and scroll bar events are wired only at run time, so in the designer the
            // scroll bars don't drive the visible range.
            if (!UIUtils.DesignMode)
            {
                ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;
                VScrollBar.Scroll += VScrollBar_Scroll;
                VScrollBar.ValueChanged += VScrollBar_ValueChanged;
                HScrollBar.ValueChanged += HScrollBar_ValueChanged;
            }

            // The check box renderer takes its colours from the active theme and is rebuilt when
            // the theme changes.
            checkBoxRenderer = new CachedCheckBoxRenderer(ThemeManager.Instance.GetActiveTheme(this).CheckBoxColors);

            initGraphicObjects();
        }

        #endregion

        void IUIDispatcher.Dispatch(System.Delegate methodDelegate, params object[] parameters)
        {
            // Runs the delegate asynchronously on the UI thread, bracketed by BeginUpdate and
            // EndUpdate, which have empty bodies in this class.
            this.SafeBeginInvoke(() => {
                BeginUpdate();
                methodDelegate.DynamicInvoke(parameters);
                EndUpdate();
            });
        }

        bool IUIDispatcher.CheckAccess()
        {
            // True when the caller is already on the thread that owns the control.
            return !this.SafeInvokeRequired();
        }

        public void BeginUpdate()
        {
        }

        public void EndUpdate()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (!UIUtils.DesignMode && disposing)
            {
                // The shared ThemeManager.Instance keeps a reference to this control through its
                // event until the handler is removed here.
                ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;

                brushCardBackground?.Dispose();
                brushSelectedCardBackground?.Dispose();
                brushSelectedInactiveCardBackground?.Dispose();

                penCardBorder?.Dispose();
                penHorizontalLine?.Dispose();
                penSelectedCardBorder?.Dispose();

                checkBoxRenderer.Dispose();
            }

            base.Dispose(disposing);
        }

        protected override void OnLoad(EventArgs e)
        {
            // The font height and the bold font are set up on load and again whenever the font
            // changes.
            fontHeight = Font.Height;
            createBoldFont();

            base.OnLoad(e);
        }

        protected virtual void DrawItem(Graphics gr, T item, Rectangle itemRectangle)
        {
        }

        protected virtual void DrawCheckBox(Graphics gr, int itemIndex, Rectangle checkBoxRect)
        {
            T item = itemList[itemIndex];

            // The check box mirrors selection: it is checked when the item is in selectedItems,
            // and hot only when the pointer is over this card's check box.
            bool hover = itemIndex == mouseOverItemIndex && mouseOverCheckBox;
            var state = hover ? CheckBoxState.UncheckedHot : CheckBoxState.UncheckedNormal;
            if (selectedItems.Contains(item))
            {
                state = hover ? CheckBoxState.CheckedHot : CheckBoxState.CheckedNormal;
            }

            checkBoxRenderer.DrawCheckBox(gr, checkBoxRect, state);
        }

        #region Abstract methods, Widget

        protected virtual void DestroyView()
        {
        }

        protected virtual IBindableList<T> CreateView(IViewProvider folder, CancellationToken token)
        {
            return null;
        }

        protected virtual T GetLastSelectedItem()
        {
            return default(T);
        }

        protected virtual void SetLastSelectedItem(T item)
        {
        }

        protected virtual string GetItemText(T item)
        {
            return string.Empty;
        }

        #endregion

        #region Selection

        public void SelectAll()
        {
            // Does nothing without a list or when multi-selection is off.
            if (itemList == null || !MultiSelect)
            {
                return;
            }

            // Replaces the selection with every item, in list order.
            selectedItems.Clear();
            foreach (var item in itemList)
            {
                selectedItems.Add(item);
            }

            // Focus is assigned only when nothing is focused. resetSelected is false, so the full
            // selection just built is kept.
            if (FocusedItem == null)
            {
                setFocusedItem(selectedItems.Count > 0 ? selectedItems[0] : default(T), false);
                if (FocusedItem != null)
                {
                    ScrollToItem(FocusedItem);
                }
            }

            Invalidate();
        }

        public void ClearSelection()
        {
            if (itemList == null || !MultiSelect)
            {
                return;
            }

            selectedItems.Clear();
            // Setting FocusedItem to null leaves the selection alone; it was emptied just before.
            FocusedItem = default(T);

            Invalidate();
        }

        /// <summary>
        /// Handles Remove notifications. It drops the removed items from focus and selection, then
        /// either picks a default item when a selection is required or pulls selectionMark back
        /// inside the list. Example: with 5 items left and the anchor at 7, the mark becomes 4;
        /// with an empty list it becomes -1.
        /// </summary>
        protected void handleRemovedItems(IList<T> removedItems)
        {
            if (removedItems != null)
            {
                foreach (var item in removedItems)
                {
                    if (FocusedItem != null && item.Equals(FocusedItem))
                    {
                        // Clears the focus without resetting the selection.
                        setFocusedItem(default(T));
                    }

                    selectedItems.Remove(item);
                }
            }

            if (selectedItems.Count == 0 && !AllowDeselect)
            {
                SelectDefaultItem();
            }
            else
            {
                selectionMark = Math.Min(selectionMark, itemList.Count - 1);
            }
        }

        /// <summary>
        /// Pairs old and new items by position. The focused item is swapped by writing the field
        /// directly, so there is no timer restart, repaint or selection reset. A replaced selected
        /// item is removed and its replacement appended, which moves it to the end of
        /// selectedItems.
        /// </summary>
        protected void handleReplacedItems(IList<T> oldItems, IList<T> newItems)
        {
            if (oldItems != null)
            {
                for (int i = 0; i < oldItems.Count; i++)
                {
                    if (FocusedItem != null && oldItems[i].Equals(FocusedItem))
                    {
                        focusedItem = newItems[i];
                    }

                    if (selectedItems.Remove(oldItems[i]))
                    {
                        selectedItems.Add(newItems[i]);
                    }
                }
            }
        }

        protected void handleNewItems(IList<T> newItems)
        {
            // Additions matter only when a selection is required and none exists yet.
            if (selectedItems.Count == 0 && !AllowDeselect)
            {
                SelectDefaultItem();
            }
        }

        protected virtual bool ShouldShowNoItemsContextMenu()
        {
            return false;
        }

        public void RefreshItemCount()
        {
            updateItemCount();
        }

        /// <summary>
        /// Detaches the handler from the previous list, clears focus, selection and anchor, then
        /// binds the new list. PerformLayout runs before SelectDefaultItem because scrolling to the
        /// default item needs columnsCount. The focus timer is restarted because focusedItem was
        /// reset by writing the field directly.
        /// </summary>
        public void SetItemList(IBindableList<T> list)
        {
            if (itemList != null)
            {
                itemList.CollectionChanged -= itemListChanged;
            }

            selectedItems.Clear();
            selectionMark = -1;
            focusedItem = default(T);

            itemList = list;

            PerformLayout();

            if (itemList != null)
            {
                itemList.CollectionChanged += itemListChanged;
                SelectDefaultItem();
            }

            restartFocusedTimer();
            Invalidate();
        }

        #endregion

        private readonly EventHandler<NotifyCollectionChangedEventArgs<T>> itemListChanged;
        protected IBindableList<T> itemList;

        #region Methods

        public T GetItemByPosition(Point pos)
        {
            int itemIndex = GetItemIndexByPosition(pos);
            if (itemIndex == -1)
            {
                return default(T);
            }

            return itemList[itemIndex];
        }

        /// <summary>
        /// Maps a client point to an item index. It returns -1 for gaps, for points beyond the last
        /// column, and for positions past the last item. Here row is taken from the x coordinate
        /// and col from the y coordinate. Example: cards 200x100, gaps 10, padding 10, no
        /// scrolling, 3 columns and firstVisibleItemIndex 0. The point (325,125) gives localX 315
        /// and localY 115, so row 1 and col 1 with offsets 105 and 5 inside the card, and the index
        /// is 1*3+1 = 4.
        /// </summary>
        public int GetItemIndexByPosition(Point pos)
        {
            if (itemList == null)
            {
                return -1;
            }

            int row = -1;
            int col = -1;

            int cardSpaceHorizontalLocal = cardSpaceHorizontal;
            int localPaddingLeft = Padding.Left;
            // With StretchItems the leftover width is split into columnsCount+1 equal gaps, used
            // both as left margin and as spacing, matching getItemBounds. Example: 680 pixels
            // after padding and 3 cards of 200 give (680-600)/4 = 20.
            if (StretchItems)
            {
                int width = Width - Padding.Horizontal;
                int totalCardsWidth = columnsCount * currentCardSize.Width;
                localPaddingLeft = cardSpaceHorizontalLocal = (width - totalCardsWidth) / (columnsCount + 1);
            }

            int localX = pos.X + HScrollBar.Value - localPaddingLeft;
            // scrollOffset shifts y because the first drawn row starts above the top padding when
            // scrolled mid-row. firstVisibleItemIndex is then added to turn the on-screen slot
            // into a list index.
            int localY = pos.Y + scrollOffset - Padding.Top;

            row = localX / (currentCardSize.Width + cardSpaceHorizontalLocal);
            col = localY / (currentCardSize.Height + cardSpaceVertical);
            int x = localX % (currentCardSize.Width + cardSpaceHorizontalLocal);
            int y = localY % (currentCardSize.Height + cardSpaceVertical);

            if (col == -1 || row == -1 || row >= columnsCount || firstVisibleItemIndex == -1 || x > currentCardSize.Width || y > currentCardSize.Height)
            {
                return -1;
            }

            int index = col * columnsCount + row + firstVisibleItemIndex;
            if (index >= itemList.Count)
            {
                return -1;
            }

            return index;
        }

        public T GetItem(int index)
        {
            return itemList[index];
        }

        #endregion

        /// <summary>
        /// Assumes itemList is not null. It focuses and solely selects the first item, or the last
        /// selected item when RestoreLastSelectedItem is on; if that item is no longer in the list,
        /// IndexOf returns -1 and the index falls back to 0. The chosen item becomes the anchor,
        /// and its row is scrolled into view once a layout has set columnsCount.
        /// </summary>
        private void SelectDefaultItem()
        {
            if (itemList.Count > 0)
            {
                int index = 0;
                if (RestoreLastSelectedItem)
                {
                    T lastItem = GetLastSelectedItem();
                    if (lastItem != null)
                    {
                        index = Math.Max(0, itemList.IndexOf(lastItem));
                    }
                }

                setFocusedItem(itemList[index], true);
                selectionMark = index;

                if (columnsCount > 0)
                {
                    ScrollToRow(index / columnsCount);
                }
            }
        }

        private void ThemeManager_ThemeChanged(object sender, EventArgs e)
        {
            // Brushes, pens and the check box renderer carry theme colours, so all of them are
            // rebuilt before repainting.
            initGraphicObjects();

            checkBoxRenderer.Dispose();
            checkBoxRenderer = new CachedCheckBoxRenderer(ThemeManager.Instance.GetActiveTheme(this).CheckBoxColors);

            Invalidate();
        }

        private void itemList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<T> e)
        {
            // Only Remove, Replace and Add adjust focus and selection. Any other action just
            // relayouts, repaints and reports the count.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Remove: handleRemovedItems(e.OldItems); break;
                case NotifyCollectionChangedAction.Replace: handleReplacedItems(e.OldItems, e.NewItems); break;
                case NotifyCollectionChangedAction.Add: handleNewItems(e.NewItems); break;
            }

            PerformLayout();
            Invalidate();

            updateItemCount();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // graphicObjectsDirty is set outside this class; the drawing objects are rebuilt
            // lazily on the next paint.
            if (graphicObjectsDirty)
            {
                initGraphicObjects();
                graphicObjectsDirty = false;
            }

            base.OnPaint(e);

            // The no-items placeholder branch is taken when no list is bound or the list is empty,
            // since both indices are then negative.
            if (itemList != null && firstVisibleItemIndex >= 0 && lastVisibleItemIndex >= 0)
            {
                for (int i = firstVisibleItemIndex; i <= lastVisibleItemIndex; i++)
                {
                    // row is the slot within its row and col is the row number, both counted from
                    // the first drawn item.
                    int row = (i - firstVisibleItemIndex) % columnsCount;
                    int col = (i - firstVisibleItemIndex) / columnsCount;

                    Rectangle itemRect = getItemBounds(i);
                    Point loc = itemRect.Location;

                    // A separator is drawn above every drawn row except the first, halfway through
                    // the vertical gap and spanning all columns. It is drawn whether or not it
                    // falls inside the clip rectangle.
                    if (row == 0 && col > 0)
                    {
                        //line at bottom
                        if (!HorizontalLine.IsTransparent())
                        {
                            e.Graphics.DrawLine(penHorizontalLine, loc.X, loc.Y - cardSpaceVertical / 2, loc.X + columnsCount * currentCardSize.Width + (columnsCount - 1) * cardSpaceHorizontal, loc.Y - cardSpaceVertical / 2);
                        }
                    }

                    // Cards outside the invalidated region are skipped, which keeps the per-card
                    // Invalidate calls elsewhere cheap.
                    if (e.ClipRectangle.IntersectsWith(itemRect))
                    {
                        DrawItem(e.Graphics, itemList[i], itemRect);

                        if (showCheckBoxes)
                        {
                            DrawCheckBox(e.Graphics, i, getCheckBoxRect(itemRect));
                        }
                    }
                }
            }
            else if (ShowNoItemsText)
            {
                DrawNoItems(e.Graphics);
            }
        }

        protected virtual void DrawNoItems(Graphics g)
        {
            // Values set on the NoItems properties win over the virtual defaults. If text,
            // subtitle and image are all empty, nothing is drawn.
            string text = string.IsNullOrEmpty(NoItemsText) ? GetNoItemsToShowText() : NoItemsText;
            string subtitle = string.IsNullOrEmpty(NoItemsSubtitle) ? GetNoItemsToShowSubtitle() : NoItemsSubtitle;
            Image img = NoItemsImage ?? GetNoItemsToShowImage();

            if (string.IsNullOrEmpty(text) && string.IsNullOrEmpty(subtitle) && img == null)
            {
                return;
            }

            CommonPaintUtils.DrawNoItems(g, this, ClientRectangle, text, subtitle, img, NoItemsImageSize, Font, ref fontNoItemsTitle, ForeColor, BackColor, GetNoItemsImageToDraw);
        }

        private void positionScrollbars()
        {
            // Pins the vertical bar to the right edge and the horizontal bar to the bottom. Each
            // bar is shortened by the other's thickness when that one is visible, so they don't
            // overlap.
            VScrollBar.Left = Width - VScrollBar.Width;
            HScrollBar.Top = Height - HScrollBar.Height;

            VScrollBar.Height = Height - (HScrollBar.Visible ? HScrollBar.Height : 0);
            HScrollBar.Width = Width - (VScrollBar.Visible ? VScrollBar.Width : 0);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            positionScrollbars();

            if (cachedCheckBoxSize.IsEmpty)
            {
                cachedCheckBoxSize = RenriVel.Common.UI.Controls.Renderer.CheckBoxRenderer.GetGlyphSize(this);
            }

            // Card size is rescaled on every layout, so DPI changes and CardSize edits take effect
            // here.
            currentCardSize = ScaleUtils.Scale(this, CardSize);

            // Without a list no bars are shown and there are no columns. Hit testing then returns
            // -1 and getItemBounds returns empty bounds.
            if (itemList == null)
            {
                HScrollBar.Visible = VScrollBar.Visible = false;
                firstVisibleItemIndex = lastVisibleItemIndex = selectionMark - 1;
                columnsCount = 0;
                fullyVisibleRowsCount = 0;

                return;
            }

            bool displayH = false;
            bool displayV = false;

            int usedWidth = Width - Padding.Horizontal;

            // A control narrower than its padding keeps its previous layout state.
            if (usedWidth <= 0)
            {
                return;
            }

            // Columns are first computed for the full width. If the rows then overflow the height,
            // the vertical bar is shown and the columns are recomputed for the narrower width,
            // which can add rows. Example: width 650, cards 200 and gap 10 give 1 + (649-200)/210
            // = 3 columns. At least one column is always kept.
            columnsCount = Math.Max(GetColumnsCount(usedWidth - 1), 1);
            int rowsCount = (int)Math.Ceiling((float)itemList.Count / columnsCount);
            int cardHeight = currentCardSize.Height + cardSpaceVertical;

            if (rowsCount * cardHeight - cardSpaceVertical > Height - Padding.Vertical)
            {
                displayV = true;

                usedWidth -= VScrollBar.Width;
                columnsCount = Math.Max(GetColumnsCount(usedWidth - 1), 1);
                rowsCount = (int)Math.Ceiling((float)itemList.Count / columnsCount);
            }


            int totalItemWidth = columnsCount * (currentCardSize.Width + cardSpaceHorizontal) - cardSpaceHorizontal;
            // The horizontal bar appears only when the columns don't fit. With the default
            // GetColumnsCount, that means a single card wider than the area.
            if (totalItemWidth > usedWidth)
            {
                displayH = true;
            }

            // A bar's value is reset to 0 when the bar will be hidden, or when it is about to
            // appear after being hidden, so no stale offset carries over.
            if (!displayV || (VScrollBar.Visible != displayV && !VScrollBar.Visible))
            {
                VScrollBar.Value = 0;
            }

            if (!displayH || (HScrollBar.Visible != displayH && !HScrollBar.Visible))
            {
                HScrollBar.Value = 0;
            }

            VScrollBar.Visible = displayV;
            HScrollBar.Visible = displayH;

            if (HScrollBar.Visible)
            {
                HScrollBar.Maximum = totalItemWidth;
                HScrollBar.LargeChange = usedWidth;
                HScrollBar.SmallChange = 1;
            }

            if (VScrollBar.Visible)
            {
                // The vertical range covers all rows minus the trailing gap, and LargeChange is
                // the height of the rows that fit completely. Example: display height 350, card
                // height 100 and gap 10 (pitch 110) give remaining = 250 % 110 = 30, so
                // LargeChange is 320, which is three cards and two gaps. The value is then clamped
                // to Maximum - LargeChange + 1.
                VScrollBar.Maximum = Math.Max(0, (rowsCount - 1) * cardHeight + currentCardSize.Height);

                int remaining = (DisplayRectangle.Height - currentCardSize.Height) % cardHeight;
                VScrollBar.LargeChange = Math.Max(cardHeight, DisplayRectangle.Height - remaining);
                VScrollBar.SmallChange = cardHeight;
                int maxValue = Math.Max(VScrollBar.Minimum, VScrollBar.Maximum - VScrollBar.LargeChange + 1);
                if (VScrollBar.Value > maxValue)
                {
                    VScrollBar.Value = maxValue;
                }
            }

            if (HScrollBar.Visible || VScrollBar.Visible)
            {
                positionScrollbars();
            }

            // The placeholder covers the corner square only when both bars are shown.
            panelCornerPlaceholder.Visible = VScrollBar.Visible && HScrollBar.Visible;
            panelCornerPlaceholder.Size = new Size(VScrollBar.Width, HScrollBar.Height);
            panelCornerPlaceholder.Location = new Point(Width - VScrollBar.Width, Height - HScrollBar.Height);

            // The visible indices depend on the final bar values set above, so they are recomputed
            // last.
            setFirstLastItemIndexByScrollbars();

            // Rounded up: 350 pixels with a 110 pitch give 4, the PageUp/PageDown step in rows.
            fullyVisibleRowsCount = (int)Math.Ceiling((float)DisplayRectangle.Height / (currentCardSize.Height + cardSpaceVertical));
        }

        protected virtual int GetColumnsCount(int width)
        {
            // Fits one card plus as many card-and-gap pitches as the width allows; OnLayout passes
            // one pixel less than the usable width.
            return 1 + (width - currentCardSize.Width) / (currentCardSize.Width + cardSpaceHorizontal);
        }

        #region Mouse

        /// <summary>
        /// Completes a press that landed on an already selected card, provided no drag followed.
        /// IsDisjointModifier toggles the card, Shift selects a range from the anchor, and a plain
        /// click narrows the selection to the focused card. Deferring this to mouse up lets a
        /// multi-selection be dragged without first collapsing it.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (!dragged && clickedOnSelected && selectedItems.Count > 0)
            {
                if (MultiSelect && ModifierKeys.IsDisjointModifier())
                {
                    T item = GetItemByPosition(e.Location);
                    int itemIndex = item != null ? itemList.IndexOf(item) : -1;
                    addOrRemoveSelected(itemIndex);
                }
                else if (MultiSelect && ModifierKeys == Keys.Shift)
                {
                    T item = GetItemByPosition(e.Location);
                    int itemIndex = item != null ? itemList.IndexOf(item) : -1;
                    setSelectedRange(itemIndex);
                }
                else
                {
                    List<T> temporaryList = new List<T>(selectedItems);
                    selectedItems.Clear();

                    if (FocusedItem != null)
                    {
                        selectedItems.Add(FocusedItem);
                        selectionMark = itemList.IndexOf(FocusedItem);
                    }
                    else if (!AllowDeselect && temporaryList.Count > 0)
                    {
                        selectedItems.Add(temporaryList.First());
                    }
                }

                Invalidate();
            }

            // Every mouse release scrolls the focused card into view.
            if (focusedItem != null)
            {
                ScrollToItem(focusedItem);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            dragged = clickedOnSelected = false;

            lastClickLocation = e.Location;

            int itemIndex = GetItemIndexByPosition(e.Location);
            T item = itemIndex == -1 ? default(T) : itemList[itemIndex];
            // Focus always follows the press and becomes null on empty space.
            setFocusedItem(item);

            MouseEventArgs ev = e.CompatibleEvent();

            if (ev.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // A right click without modifiers selects the clicked card unless several items
                // are already selected, so the menu acts on an existing multi-selection.
                if (ModifierKeys == Keys.None && selectedItems.Count <= 1 && item != null)
                {
                    selectedItems.Clear();
                    selectedItems.Add(item);
                }

                if (FocusedItem != null)
                {
                    ItemsContextMenu?.Show(this, ev.Location);
                }
                else if (ShouldShowNoItemsContextMenu())
                {
                    NoItemsContextMenu?.Show(this, ev.Location);
                }
            }

            if (ev.Button == System.Windows.Forms.MouseButtons.Left)
            {
                int prevSelectionMark = selectionMark;
                // With no anchor yet, the pressed card becomes the anchor.
                if (selectionMark == -1)
                {
                    selectionMark = itemIndex;
                }

                // A click inside a card's check box toggles that card's selection regardless of
                // modifiers and ends the handler.
                if (MultiSelect && item != null && getCheckBoxRect(getItemBounds(itemIndex)).Contains(ev.Location))
                {
                    addOrRemoveSelected(itemIndex);
                    Invalidate();
                    return;
                }

                // Pressing an already selected card defers the selection change to OnMouseUp.
                if (selectedItems.Count > 0 && item != null && selectedItems.Contains(item))
                {
                    clickedOnSelected = true;
                    return;
                }

                if (MultiSelect && ModifierKeys.IsDisjointModifier())
                {
                    addOrRemoveSelected(itemIndex);
                }
                else if (MultiSelect && ModifierKeys == Keys.Shift)
                {
                    // Shift with no previous anchor ranges from the first item; for example,
                    // Shift-clicking item 5 selects items 0 to 5.
                    if (prevSelectionMark == -1)
                    {
                        selectionMark = 0;
                    }

                    setSelectedRange(itemIndex);
                }
                else
                {
                    // Otherwise only the pressed card is selected and anchored. On empty space the
                    // selection is cleared and the anchor set to -1, unless deselecting is
                    // disallowed, in which case the first previously selected item stays selected.
                    List<T> temporaryList = new List<T>(selectedItems);
                    selectedItems.Clear();
                    selectionMark = item != null ? itemIndex : -1;

                    if (item != null)
                    {
                        selectedItems.Add(item);
                    }
                    else
                    {
                        if (!AllowDeselect && temporaryList.Count > 0)
                        {
                            selectedItems.Add(temporaryList.First());
                        }
                    }
                }
            }

            Invalidate();
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);

            // Fires only when the second press of the double click landed on a selected card and
            // the control is editable. OnMouseDoubleClick separately opens the focused item.
            if (clickedOnSelected && !ReadOnly)
            {
                OnItemDoubleClicked(e);
            }
        }

        /// <summary>
        /// Returning null, as here, means a drag gesture starts no drag-and-drop.
        /// </summary>
        protected virtual BaseDataObject GetDataObject(IEnumerable<T> items)
        {
            return null;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // A drag starts once the left button is down, something is selected, and the pointer
            // has moved at least the system drag size both horizontally and vertically from the
            // press. The selection is copied into a new list before being handed over.
            if (e.Button == System.Windows.Forms.MouseButtons.Left && selectedItems.Count > 0 && lastClickLocation.X >= 0 && lastClickLocation.Y >= 0)
            {
                if (Math.Abs(lastClickLocation.X - e.X) >= SystemInformation.DragSize.Width && Math.Abs(lastClickLocation.Y - e.Y) >= SystemInformation.DragSize.Height)
                {
                    dragged = true;

                    List<T> temp = [];
                    temp.AddRange(selectedItems);

                    BaseDataObject dataObj = GetDataObject(temp);
                    if (dataObj != null)
                    {
                        BaseDataObject.DoDragDrop(this, dataObj, System.Windows.Forms.DragDropEffects.Move | System.Windows.Forms.DragDropEffects.Copy | System.Windows.Forms.DragDropEffects.Link | System.Windows.Forms.DragDropEffects.Scroll);
                    }
                }
            }

            // Tracks hover over cards and their check boxes. It repaints the card under the
            // pointer, and the card it left, only when either of them changes.
            if (showCheckBoxes)
            {
                int lastMouseOverIndex = mouseOverItemIndex;
                bool lastMouseOverCheckBox = mouseOverCheckBox;

                mouseOverItemIndex = GetItemIndexByPosition(e.Location);

                Rectangle itemBounds = getItemBounds(mouseOverItemIndex);
                mouseOverCheckBox = getCheckBoxRect(itemBounds).Contains(e.Location);

                if (lastMouseOverIndex != mouseOverItemIndex || mouseOverCheckBox != lastMouseOverCheckBox)
                {
                    Invalidate(itemBounds);

                    if (lastMouseOverIndex != mouseOverItemIndex)
                    {
                        Invalidate(getItemBounds(lastMouseOverIndex));
                    }
                }
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            // Forgets the press, so returning with the button held doesn't start a drag from the
            // old point.
            lastClickLocation = new Point(-1, -1);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // Scaled values need a handle to know the DPI; they are refreshed again when the DPI
            // changes.
            scaled16 = ScaleUtils.Scale(this, 16);
            cardSpaceHorizontal = ScaleUtils.Scale(this, CardsHorizontalSpace);
            cardSpaceVertical = ScaleUtils.Scale(this, CardsVerticalSpace);
        }

        protected override void OnDpiChangedBeforeParent(EventArgs e)
        {
            base.OnDpiChangedBeforeParent(e);

            // Clearing the glyph size makes the next layout measure it at the new DPI.
            cachedCheckBoxSize = Size.Empty;
            scaled16 = ScaleUtils.Scale(this, 16);
            cardSpaceHorizontal = ScaleUtils.Scale(this, CardsHorizontalSpace);
            cardSpaceVertical = ScaleUtils.Scale(this, CardsVerticalSpace);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // When the vertical bar is shown, the wheel scrolls one card pitch (height plus gap)
            // per step. If the direction lock forbids vertical scrolling, the event is marked
            // handled and swallowed. The base handler runs only for events not yet handled.
            var canScrollVertically = CanScrollInDirection(Gestures.PanDirection.Vertical);
            if (VScrollBar.Visible)
            {
                if (canScrollVertically)
                {
                    VScrollBar.OnForwardedMouseWheel(e, currentCardSize.Height + cardSpaceVertical, 1);
                }
                else if (e is HandledMouseEventArgs handledEventArgs)
                {
                    handledEventArgs.Handled = true;
                }
            }

            if (e is not HandledMouseEventArgs handledEventArgs2 || !handledEventArgs2.Handled)
            {
                base.OnMouseWheel(e);
            }
        }

        #endregion

        protected override void WndProc(ref Message m)
        {
            // Horizontal wheel (tilt) messages. The high word of wParam is the signed wheel delta;
            // its sign is flipped before it is forwarded to the horizontal bar, which steps one
            // card pitch. While that bar is visible, the message is consumed even when the lock
            // blocks it.
            const uint WM_MOUSEHWHEEL = 0x020E;
            if (m.Msg == WM_MOUSEHWHEEL)
            {
                var canScrollHorizontally = CanScrollInDirection(Gestures.PanDirection.Horizontal);
                if (HScrollBar.Visible)
                {
                    if (canScrollHorizontally)
                    {
                        var lParam = (int)m.WParam >> 16;
                        var horizontalDelta = -lParam;

                        HScrollBar.OnForwardedMouseWheel(new HandledMouseEventArgs(MouseButtons.None, 0, 0, 0, horizontalDelta),
                            currentCardSize.Width + cardSpaceHorizontal, 1);
                    }

                    m.Result = IntPtr.Zero;
                    return;
                }
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// The state of the horizontal scroll bar; a value set is applied to the bar.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ScrollInfo HScrollInfo
        {
            get => ScrollInfo.FromScrollBar(HScrollBar);
            set => value.ApplyToScrollBar(HScrollBar);
        }

        /// <summary>
        /// The state of the vertical scroll bar; a value set is applied to the bar.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ScrollInfo VScrollInfo
        {
            get => ScrollInfo.FromScrollBar(VScrollBar);
            set => value.ApplyToScrollBar(VScrollBar);
        }

        private bool CanScrollInDirection(Gestures.PanDirection direction)
        {
            // The direction lock matters only when both bars are shown; with one or none visible,
            // scrolling is allowed in either direction.
            return scrollDirectionLock.Allows(direction) || (!VScrollBar.Visible || !HScrollBar.Visible);
        }

        #region Keys

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Shortcuts apply only when the control is editable. Delete needs HandleShortcuts and
            // is consumed, with Shift asking for permanent deletion. The Apps key or Shift+F10
            // opens the items menu at the focused card's bottom-left corner, and Enter calls Open;
            // both of those still pass on to the base.
            if (!ReadOnly)
            {
                KeyEventArgs e = new KeyEventArgs(keyData);
                if (HandleShortcuts && e.KeyCode.Compat() == Keys.Delete)
                {
                    Delete(e.Shift, false);
                    return true;
                }

                if (e.KeyCode == Keys.Apps || (e.Shift && e.KeyCode == Keys.F10))
                {
                    if (FocusedItem != null)
                    {
                        int itemIndex = itemList.IndexOf(FocusedItem);
                        Rectangle itemBounds = getItemBounds(itemIndex);

                        ItemsContextMenu?.Show(this, new Point(itemBounds.Left, itemBounds.Bottom));
                    }
                }
                else if (e.KeyCode == Keys.Enter)
                {
                    Open(false);
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // With no items the key is reported as unhandled, and the base is not consulted.
            if (itemList == null || itemList.Count == 0)
            {
                return false;
            }

            int itemIndex = -1;

            bool indexPrepared = false;
            // Each navigation key yields a target index from the focused item's position, or a
            // start position when nothing is focused. Example with 3 columns and focus on item 4:
            // Left gives 3, Right 5, Up 1 and Down 7, while PageDown with 4 rows moves by 12 to
            // 16.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Home:
                    itemIndex = 0;
                    indexPrepared = true;
                    break;
                case Keys.End:
                    itemIndex = itemList.Count - 1;
                    indexPrepared = true;
                    break;
                case Keys.Left:
                    itemIndex = FocusedItem != null ? (itemList.IndexOf(FocusedItem) - 1) : 0;
                    indexPrepared = true;
                    break;
                case Keys.Right:
                    itemIndex = FocusedItem != null ? (itemList.IndexOf(FocusedItem) + 1) : 0;
                    indexPrepared = true;
                    break;
                case Keys.Up:
                    itemIndex = FocusedItem != null ? (itemList.IndexOf(FocusedItem) - columnsCount) : 0;
                    indexPrepared = true;
                    break;
                case Keys.Down:
                    itemIndex = FocusedItem != null ? (itemList.IndexOf(FocusedItem) + columnsCount) : 0;
                    indexPrepared = true;
                    break;
                case Keys.PageDown:
                    itemIndex = FocusedItem != null ? (itemList.IndexOf(FocusedItem) + columnsCount * fullyVisibleRowsCount) : columnsCount * fullyVisibleRowsCount;
                    indexPrepared = true;
                    break;
                case Keys.PageUp:
                    itemIndex = FocusedItem != null ? (itemList.IndexOf(FocusedItem) - columnsCount * fullyVisibleRowsCount) : 0;
                    indexPrepared = true;
                    break;
            }

            if (indexPrepared)
            {
                // Targets past either end are clamped, so Up from the first row lands on item 0
                // and Down from the last row lands on the last item.
                itemIndex = Math.Max(Math.Min(itemIndex, itemList.Count - 1), 0);

                setFocusedItem(itemList[itemIndex]);

                // Shift extends the range from the anchor; otherwise the target becomes the only
                // selection and the new anchor.
                if (MultiSelect && ModifierKeys == Keys.Shift)
                {
                    setSelectedRange(itemIndex);
                }
                else
                {
                    selectedItems.Clear();
                    selectedItems.Add(itemList[itemIndex]);
                    selectionMark = itemIndex;
                }

                // Holding Alt or Ctrl suppresses scrolling to the new focus.
                if ((ModifierKeys & Keys.Alt) == 0 &&
                    (ModifierKeys & Keys.Control) == 0 &&
                    FocusedItem != null)
                {
                    ScrollToItem(FocusedItem);
                }
            }

            // Repaints even for keys that were not handled here.
            Invalidate();

            return indexPrepared ? true : base.ProcessDialogKey(keyData);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            // Opening needs a left double click, a focused item and an editable control.
            if (e.Button == System.Windows.Forms.MouseButtons.Left && FocusedItem != null && !ReadOnly)
            {
                OpenItem(FocusedItem);
            }
        }

        #endregion

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            fontHeight = Font.Height;
            // Dropping the cached title font makes DrawNoItems rebuild it from the new font.
            fontNoItemsTitle = null;

            createBoldFont();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            // Selected cards are repainted on focus changes, since their look may depend on
            // whether the control has focus.
            Invalidate(SelectedItems);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);

            Invalidate(SelectedItems);
        }

        /// <summary>
        /// Each getItemBounds(item) call looks the item up with IndexOf, so the cost grows with
        /// selected count times item count. Below 1000 the cards are invalidated one by one, for
        /// example 20 selected of 40 items (800). Above that, for example 20 of 60 (1200), the
        /// whole control is repainted. Nothing happens when either count is zero.
        /// </summary>
        protected virtual void Invalidate(IList<T> items)
        {
            int total = items.Count * ItemsCount;

            if (total > 0)
            {
                if (total < 1000)
                {
                    foreach (T item in items)
                    {
                        Invalidate(getItemBounds(item));
                    }
                }
                else
                {
                    Invalidate();
                }
            }
        }

        private void createBoldFont()
        {
            // Semibold variant at 1.1 times the current point size; its height is kept in
            // boldFontHeight.
            boldFont = FontCache.TryCreateSemiboldFont(Font.FontFamily.Name, Font.SizeInPoints * 1.1f);
            boldFontHeight = boldFont.Height;
        }

        #region Get item bounds

        /// <summary>
        /// Gets full bounding rectangle for Item
        /// </summary>
        /// <param name="itemIndex">Index of item in the list</param>
        /// <returns>Item bounding rectangle</returns>
        internal Rectangle getItemBounds(int itemIndex)
        {
            // Returns Rectangle.Empty before a layout, for a negative or out-of-range index, and
            // when no list is bound.
            if (columnsCount == 0 || itemIndex < 0 || itemList == null || itemIndex >= itemList.Count)
            {
                return Rectangle.Empty;
            }

            // x is the column and y the row relative to the first drawn row. Example: 3 columns,
            // firstVisibleItemIndex 6, scrollOffset 30, padding 10, cards 200x100, gaps 10 and no
            // touch offset. Item 7 is in column 1, relative row 0, at (10 + 210, 10 - 30) = (220,
            // -20), so the top of its row is cut off.
            int x = itemIndex % columnsCount;
            int firstRow = firstVisibleItemIndex >= 0 ? (firstVisibleItemIndex / columnsCount) : 0;
            int y = itemIndex / columnsCount - firstRow;

            int cardSpaceHorizontalLocal = cardSpaceHorizontal;
            int localPaddingLeft = Padding.Left;
            if (StretchItems)
            {
                int width = Width - Padding.Horizontal;
                int totalCardsWidth = columnsCount * currentCardSize.Width;
                localPaddingLeft = cardSpaceHorizontalLocal = (width - totalCardsWidth) / (columnsCount + 1);
            }

            return new Rectangle(new Point(
                localPaddingLeft - HScrollBar.Value + x * (currentCardSize.Width + cardSpaceHorizontalLocal),
                Padding.Top + y * (currentCardSize.Height + cardSpaceVertical) - TouchScrollPixelOffset - scrollOffset),
                currentCardSize);
        }

        /// <summary>
        /// Gets full bounding rectangle for Item
        /// </summary>
        /// <param name="item">Item</param>
        /// <returns>Item bounding rectangle</returns>
        internal Rectangle getItemBounds(T item)
        {
            // Without a list, IndexOf on an empty list gives -1 and so empty bounds.
            return getItemBounds(((IList<T>)itemList ?? new BindableList<T>()).IndexOf(item));
        }

        protected Rectangle getCheckBoxRect(Rectangle itemRectangle)
        {
            // Check boxes sit in the card's top-right corner, inset by scaled16 from the top and
            // right. Example: a card at (220,-20) that is 200 wide, with a 13x13 glyph and inset
            // 16, puts the box at (391,-4).
            if (!showCheckBoxes)
            {
                return Rectangle.Empty;
            }

            return new Rectangle(
                itemRectangle.Right - scaled16 - cachedCheckBoxSize.Width,
                itemRectangle.Top + scaled16,
                cachedCheckBoxSize.Width,
                cachedCheckBoxSize.Height);
        }
        #endregion

        internal bool isItemVisible(T item)
        {
            // An item not in the list gets empty bounds, which intersect nothing.
            Rectangle itemRect = getItemBounds(item);
            return ClientRectangle.IntersectsWith(itemRect);
        }

        #region Methods

        protected virtual void OpenItem(T item)
        {
        }

        public virtual void Open(bool fromContextMenu)
        {
        }

        public virtual void Delete(bool permanently, bool fromContextMenu, bool noConfirmation = false)
        {
        }

        #endregion

        /// <summary>
        /// Acts only when the item really changes, using a null-aware Equals test. With
        /// resetSelected, a non-null item also becomes the only selection. Stopping and starting
        /// timer_FocusedItem restarts it, and its tick raises FocusedItemChanged.
        /// </summary>
        protected void setFocusedItem(T item, bool resetSelected = false)
        {
            if (focusedItem != null && !focusedItem.Equals(item) || (focusedItem == null && item != null))
            {
                focusedItem = item;
                if (resetSelected && focusedItem != null)
                {
                    selectedItems.Clear();
                    selectedItems.Add(focusedItem);
                }

                restartFocusedTimer();
                Invalidate();
            }
        }

        /// <summary>
        /// Toggles one item. Removal is refused when it would empty the selection and deselecting
        /// is disallowed. Removing the anchor moves it to the most recently added remaining item,
        /// or to -1 if none are left.
        /// </summary>
        private void addOrRemoveSelected(int itemIndex)
        {
            if (itemIndex < 0)
            {
                return;
            }

            T item = itemList[itemIndex];
            if (item != null)
            {
                if (!selectedItems.Contains(item))
                {
                    selectedItems.Add(item);
                }
                else
                {
                    if (selectedItems.Count > 1 || AllowDeselect)
                    {
                        selectedItems.Remove(item);

                        if (selectionMark == itemIndex)
                        {
                            selectionMark = selectedItems.Count > 0 ? itemList.IndexOf(selectedItems[^1]) : -1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the selection with the inclusive span between the anchor, clamped into the
        /// list, and the target, then focuses the target without resetting the selection. Example:
        /// anchor 2 with target 6, or anchor 6 with target 2, both select items 2 to 6, and the
        /// anchor stays where it was.
        /// </summary>
        private void setSelectedRange(int itemIndex)
        {
            if (itemIndex < 0)
            {
                return;
            }

            T item = itemList[itemIndex];

            selectionMark = Math.Max(0, Math.Min(selectionMark, itemList.Count - 1));
            selectedItems.Clear();
            for (int i = Math.Min(itemIndex, selectionMark); i <= Math.Max(itemIndex, selectionMark); i++)
            {
                selectedItems.Add(itemList[i]);
            }

            setFocusedItem(item);
        }

        /// <summary>
        /// Derives the visible range from the vertical bar. Example: pitch 110, value 250, 3
        /// columns and display height 350 give scrollOffset 30 and first row 2, so
        /// firstVisibleItemIndex is 6. That makes ceil((350+30+10)/110) = 4 drawn rows, so
        /// lastVisibleItemIndex is 17, or count-1 if there are fewer items.
        /// </summary>
        private void setFirstLastItemIndexByScrollbars()
        {
            if (itemList == null || itemList.Count == 0)
            {
                firstVisibleItemIndex = lastVisibleItemIndex = -1;
                return;
            }

            // OnLayout sets a hidden bar's value to 0, so scrollOffset is then 0 as well.
            scrollOffset = VScrollBar.Value % (currentCardSize.Height + cardSpaceVertical);
            int fromValue = VScrollBar.Visible ? VScrollBar.Value : 0;

            firstVisibleItemIndex = (fromValue / (currentCardSize.Height + cardSpaceVertical)) * columnsCount;
            lastVisibleItemIndex = Math.Min(firstVisibleItemIndex + getPartiallyVisibleRowCount() * columnsCount, itemList.Count) - 1;
        }

        /// <summary>
        /// Needs columnsCount above zero. A row strictly between the first and last drawn rows
        /// leaves the scroll position alone, and a row at or above the first drawn row is scrolled
        /// to the top. A row below the last is scrolled down by the formula below, a row equal to
        /// the last only refreshes the range, and a negative row clears the visible range.
        /// </summary>
        public void ScrollToRow(int rowIndex)
        {
            int firstFullyVisibleRowIndex = (firstVisibleItemIndex / columnsCount);
            int firstPartiallyVisibleRowIndex = (scrollOffset != 0) ? firstFullyVisibleRowIndex + 1 : firstFullyVisibleRowIndex;
            int lastVisibleRowIndex = firstFullyVisibleRowIndex + getPartiallyVisibleRowCount() - 1;

            if (rowIndex > firstFullyVisibleRowIndex && rowIndex < lastVisibleRowIndex)
            {
                return;
            }

            if (rowIndex < 0)
            {
                firstVisibleItemIndex = lastVisibleItemIndex = -1;
            }
            else if (rowIndex <= firstFullyVisibleRowIndex)
            {
                VScrollBar.Value = rowIndex * (currentCardSize.Height + cardSpaceVertical);
            }
            else if (rowIndex > lastVisibleRowIndex)
            {
                // Example: first drawn row 2 with scrollOffset 30 makes
                // firstPartiallyVisibleRowIndex 3, and 4 drawn rows make the last row 5. Row 7
                // then gives (7 - 5 + 3 + 1) * 110 = 660.
                VScrollBar.Value = (rowIndex - lastVisibleRowIndex + firstPartiallyVisibleRowIndex + 1) * (currentCardSize.Height + cardSpaceVertical);
            }

            setFirstLastItemIndexByScrollbars();
            Invalidate();
        }

        public void ScrollToItem(T contact)
        {
            // Items not in the list are ignored. The division needs columnsCount above zero, which
            // a layout with a bound list provides.
            int itemIndex = itemList.IndexOf(contact);
            if (itemIndex >= 0 && itemIndex <= itemList.Count - 1)
            {
                int rowIndex = itemIndex / columnsCount;
                ScrollToRow(rowIndex);
            }
        }

        private int getPartiallyVisibleRowCount()
        {
            // Number of rows drawn: the display height plus scrollOffset plus one gap, divided by
            // the pitch and rounded up.
            return (int)Math.Ceiling((float)(DisplayRectangle.Height + scrollOffset + cardSpaceVertical) / (currentCardSize.Height + cardSpaceVertical));
        }

        private void VScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // Snaps the proposed value down to a whole row, so a row sits at the top; for example,
            // 250 becomes 220 with a 110 pitch.
            e.NewValue = e.NewValue - (e.NewValue % (currentCardSize.Height + cardSpaceVertical));
        }

        private void VScrollBar_ValueChanged(object sender, EventArgs e)
        {
            // Every value change, including values set in code, recomputes the visible range
            // before repainting.
            setFirstLastItemIndexByScrollbars();
            Invalidate();
        }

        private void HScrollBar_ValueChanged(object sender, EventArgs e)
        {
            // Horizontal scrolling only shifts x positions, which are computed during painting, so
            // a repaint is enough.
            Invalidate();
        }

        private void restartFocusedTimer()
        {
            timer_FocusedItem.Stop();
            timer_FocusedItem.Start();
        }

        /// <summary>
        /// MemberNotNull tells nullable analysis that these fields are set after the call, which
        /// the constructor relies on. Each previous object is disposed before it is replaced, and
        /// the Inset alignment keeps the selected border inside the card rectangle.
        /// </summary>
        [MemberNotNull(
            nameof(brushCardBackground), nameof(brushSelectedCardBackground), nameof(brushSelectedInactiveCardBackground),
            nameof(penCardBorder), nameof(penHorizontalLine), nameof(penSelectedCardBorder))]
        private void initGraphicObjects()
        {
            brushCardBackground?.Dispose();
            brushCardBackground = new SolidBrush(CardBackground);

            brushSelectedCardBackground?.Dispose();
            brushSelectedCardBackground = new SolidBrush(CardSelectedBackground);

            brushSelectedInactiveCardBackground?.Dispose();
            brushSelectedInactiveCardBackground = new SolidBrush(CardSelectedInactiveBackground);

            penCardBorder?.Dispose();
            penCardBorder = new Pen(CardBorder);

            penHorizontalLine?.Dispose();
            penHorizontalLine = new Pen(HorizontalLine);

            penSelectedCardBorder?.Dispose();
            penSelectedCardBorder = new Pen(CardSelectedBorder);
            penSelectedCardBorder.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset;
        }

        /// <summary>
        /// Runs when the timer restarted by setFocusedItem ticks and raises FocusedItemChanged.
        /// </summary>
        protected override void FocusedTimerTick()
        {
            base.FocusedTimerTick();
            OnFocusedItemChanged(EventArgs.Empty);
        }

        protected virtual void updateItemCount()
        {
            // Reports -1 as the first value, as GetItemsCount does for unread, together with the
            // list count, or 0 without a list.
            OnItemsCountChanged(new ItemsCountChangedEventArgs(-1, itemList == null ? 0 : itemList.Count));
        }

        public void GetItemsCount(out int unread, out int total)
        {
            unread = -1;
            total = itemList == null ? 0 : itemList.Count;
        }
    }
}
