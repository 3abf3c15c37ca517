using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlToolStrip
{
	/// <summary>
	/// A custom-drawn tool strip: it lays out its <see cref="Items"/> (controls of their own) in a row,
	/// aligned by <see cref="ItemsAlignment"/> and <see cref="VerticalItemsAlignment"/>. Items that do not
	/// fit, or whose <see cref="ToolStripItem.Position"/> says so, go into the drop-down of a "More"
	/// button, shown as <see cref="MoreButtonKind"/> says.
	/// </summary>
	[Designer(typeof(ControlToolStripDesigner))]
	public class ControlToolStrip : Control
	{
		private readonly ControlToolStripItemCollection items;
		private ControlToolStripButton? moreButton;
		private ToolStripAlignment itemsAlignment = ToolStripAlignment.LeftOrTop;
		private ToolStripVerticalAlignment verticalItemsAlignment = ToolStripVerticalAlignment.Center;
		private MoreButtonVisibility moreButtonKind = MoreButtonVisibility.AutoShow;
		private Padding itemsMargin = new Padding(1);
		private Padding itemsPadding = new Padding(4);
		private Padding itemsWithoutTextMargin = new Padding(1);
		private Padding itemsWithoutTextPadding = new Padding(4);
		private bool centerItemsOnWholeToolbar;
		private ToolStripDirection direction = ToolStripDirection.Horizontal;
		private MoreButtonAlignment moreButtonAlignment = MoreButtonAlignment.Far;

		public ControlToolStrip()
		{
			items = new ControlToolStripItemCollection(this);
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
			TabStop = false;
		}

		public event EventHandler<BeforeContextMenuOpenEventArgs>? BeforeContextMenuOpen;

		/// <summary>
		/// Raised when one of the items is clicked; sender is the item, as the args name it.
		/// </summary>
		public event EventHandler<ToolStripItemEventArgs>? ItemClicked;

		/// <summary>
		/// Raised, with the "More" button as sender, when its drop-down opens, after the hidden items are
		/// put in it; handlers may add their own entries.
		/// </summary>
		public event CancelEventHandler? MoreDropDownOpening;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(ToolStripItemCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public ControlToolStripItemCollection Items => items;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public List<ToolStripItemGroup> ItemGroups { get; } = new List<ToolStripItemGroup>();

		[DefaultValue(ToolStripAlignment.LeftOrTop)]
		public ToolStripAlignment ItemsAlignment
		{
			get => itemsAlignment;
			set { itemsAlignment = value; PerformLayout(); }
		}

		[DefaultValue(ToolStripVerticalAlignment.Center)]
		public ToolStripVerticalAlignment VerticalItemsAlignment
		{
			get => verticalItemsAlignment;
			set { verticalItemsAlignment = value; PerformLayout(); }
		}

		[DefaultValue(MoreButtonVisibility.AutoShow)]
		public MoreButtonVisibility MoreButtonKind
		{
			get => moreButtonKind;
			set { moreButtonKind = value; PerformLayout(); }
		}

		public Padding ItemsMargin
		{
			get => itemsMargin;
			set { itemsMargin = value; PerformLayout(); }
		}

		public Padding ItemsPadding
		{
			get => itemsPadding;
			set { itemsPadding = value; ApplyItemPaddings(); }
		}

		public Padding ItemsWithoutTextMargin
		{
			get => itemsWithoutTextMargin;
			set { itemsWithoutTextMargin = value; PerformLayout(); }
		}

		public Padding ItemsWithoutTextPadding
		{
			get => itemsWithoutTextPadding;
			set { itemsWithoutTextPadding = value; ApplyItemPaddings(); }
		}

		/// <summary>
		/// With <see cref="ToolStripAlignment.Center"/>, centres the items on the whole strip rather than
		/// on the room left beside the "More" button.
		/// </summary>
		[DefaultValue(false)]
		public bool CenterItemsOnWholeToolbar
		{
			get => centerItemsOnWholeToolbar;
			set { centerItemsOnWholeToolbar = value; PerformLayout(); }
		}

		/// <summary>
		/// Whether the items run left to right or top to bottom.
		/// </summary>
		[DefaultValue(ToolStripDirection.Horizontal)]
		public ToolStripDirection Direction
		{
			get => direction;
			set { direction = value; PerformLayout(); Invalidate(); }
		}

		/// <summary>
		/// In a vertical strip, where the "More" button stands below the items: at the far or near
		/// side with its own width, or across the whole width.
		/// </summary>
		[DefaultValue(MoreButtonAlignment.Far)]
		public MoreButtonAlignment MoreButtonAlignment
		{
			get => moreButtonAlignment;
			set { moreButtonAlignment = value; PerformLayout(); }
		}

		private bool forcedIconsOnly;

		/// <summary>
		/// Whether the buttons that have an image show the image only, without their text.
		/// </summary>
		public bool ForcedIconsOnly
		{
			get => forcedIconsOnly;
			set
			{
				forcedIconsOnly = value;
				foreach (ToolStripItem item in items)
					item.ResetPreferredSize();
				PerformLayout();
			}
		}

		protected override Size DefaultSize => new Size(200, 30);

		#region More button

		/// <summary>
		/// Creates the "More" button; a derived strip may return a button of its own kind.
		/// </summary>
		protected virtual ControlToolStripButton CreateMoreButton()
		{
			return new ControlToolStripButton { Text = "»", Style = ButtonDisplayStyle.Text };
		}

		/// <summary>
		/// Sets up the "More" button once it has been created.
		/// </summary>
		protected virtual void CustomizeMoreButton(ControlToolStripButton button)
		{
			button.DropDownArrowVisible = false;
		}

		private ControlToolStripButton GetMoreButton()
		{
			if (moreButton == null)
			{
				moreButton = CreateMoreButton();
				CustomizeMoreButton(moreButton);
				moreButton.Owner = this;
				moreButton.DropDownOpening += MoreButton_DropDownOpening;
				moreButton.DropDownItems.Add(new ToolStripSeparator());
				moreButton.Visible = false;
				Controls.Add(moreButton);
			}

			return moreButton;
		}

		private void MoreButton_DropDownOpening(object? sender, CancelEventArgs e)
		{
			var button = (ControlToolStripButton)sender!;
			foreach (System.Windows.Forms.ToolStripItem old in button.DropDownItems.Cast<System.Windows.Forms.ToolStripItem>().ToList())
			{
				old.Dispose();
			}
			button.DropDownItems.Clear();

			foreach (ToolStripItem item in items)
			{
				if (item is ControlToolStripButton itemButton && item.Visibility == ToolStripItemVisibility.Show && !item.Visible
					&& item.Position != ToolStripItemPosition.ShowNowhere)
				{
					button.DropDownItems.Add(itemButton.GetDropDownMenuItem());
				}
				else if (item is ControlToolStripSeparator && !item.Visible && item.Position == ToolStripItemPosition.ShowUnderMore && button.DropDownItems.Count > 0)
				{
					button.DropDownItems.Add(new ToolStripSeparator());
				}
			}

			MoreDropDownOpening?.Invoke(button, e);
			e.Cancel = button.DropDownItems.Count == 0;
		}

		#endregion

		#region Layout

		private void ApplyItemPaddings()
		{
			foreach (ToolStripItem item in items)
			{
				item.Padding = string.IsNullOrEmpty(item.Text) ? itemsWithoutTextPadding : itemsPadding;
			}
			PerformLayout();
		}

		private Padding MarginOf(ToolStripItem item)
		{
			return string.IsNullOrEmpty(item.Text) ? itemsWithoutTextMargin : itemsMargin;
		}

		/// <summary>
		/// The items in their shown order: by group (in <see cref="ItemGroups"/> order; items of no listed
		/// group last), then in the order of <see cref="Items"/>.
		/// </summary>
		/// <summary>
		/// The items in their shown order (see <see cref="OrderedItems"/>).
		/// </summary>
		public List<ToolStripItem> GetGroupedItems() => OrderedItems();

		/// <summary>
		/// Lays the items out again after <see cref="ItemGroups"/> or the items' groups changed.
		/// </summary>
		public void RefreshGroups()
		{
			PerformLayout();
			Invalidate();
		}

		/// <summary>
		/// Whether the button is this strip's own "more" button.
		/// </summary>
		public bool IsMoreButton(ControlToolStripButton? button) => button != null && button == moreButton;

		private List<ToolStripItem> OrderedItems()
		{
			if (ItemGroups.Count == 0)
			{
				return items.ToList();
			}

			return items.Select((item, index) => (item, index))
				.OrderBy(x =>
				{
					int groupIndex = ItemGroups.FindIndex(g => g.GroupName == x.item.GroupKey);
					return groupIndex < 0 ? int.MaxValue : groupIndex;
				})
				.ThenBy(x => x.index)
				.Select(x => x.item)
				.ToList();
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			if (direction == ToolStripDirection.Vertical)
			{
				int verticalWidth = 0, verticalHeight = Padding.Vertical;
				foreach (ToolStripItem item in items.Where(i => i.ShowsInToolStrip))
				{
					Size size = item.GetPreferredSize(Size.Empty);
					Padding margin = MarginOf(item);
					verticalHeight += size.Height + margin.Vertical;
					verticalWidth = Math.Max(verticalWidth, size.Width + margin.Horizontal);
				}

				return new Size(verticalWidth + Padding.Horizontal, verticalHeight);
			}

			int width = Padding.Horizontal, height = 0;
			foreach (ToolStripItem item in items.Where(i => i.ShowsInToolStrip))
			{
				Size size = item.GetPreferredSize(Size.Empty);
				Padding margin = MarginOf(item);
				width += size.Width + margin.Horizontal;
				height = Math.Max(height, size.Height + margin.Vertical);
			}
			// A strip that always shows its "More" button needs room for it beside the items.
			if (moreButtonKind == MoreButtonVisibility.AlwaysShow)
				width += GetMoreButton().GetPreferredSize(Size.Empty).Width + itemsMargin.Horizontal;

			return new Size(width, height + Padding.Vertical);
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);

			if (direction == ToolStripDirection.Vertical)
			{
				LayoutVertically();
				return;
			}

			Rectangle area = DisplayRectangle;
			List<ToolStripItem> ordered = OrderedItems();
			List<(ToolStripItem item, Size size, Padding margin)> shown = new();
			int total = 0;

			foreach (ToolStripItem item in ordered)
			{
				if (!item.ShowsInToolStrip)
				{
					item.Visible = false;
					continue;
				}

				Size size = item.AutoSize ? item.GetPreferredSize(Size.Empty) : item.Size;
				Padding margin = MarginOf(item);
				if (item.VisualGroupKey != null && shown.Count > 0 && shown[shown.Count - 1].item.VisualGroupKey == item.VisualGroupKey)
				{
					var previous = shown[shown.Count - 1];
					total -= previous.margin.Right + margin.Left;
					previous.margin.Right = 0;
					margin.Left = 0;
					shown[shown.Count - 1] = previous;
				}
				shown.Add((item, size, margin));
				total += size.Width + margin.Horizontal;
			}

			bool anyUnderMore = items.Any(i => i.Visibility == ToolStripItemVisibility.Show && i.Position == ToolStripItemPosition.ShowUnderMore);
			bool needMore = moreButtonKind == MoreButtonVisibility.AlwaysShow
				|| (moreButtonKind == MoreButtonVisibility.AutoShow && (anyUnderMore || total > area.Width));

			int moreWidth = 0;
			if (needMore)
			{
				ControlToolStripButton more = GetMoreButton();
				Size moreSize = more.GetPreferredSize(Size.Empty);
				moreWidth = moreSize.Width + itemsMargin.Horizontal;

				// The items that do not fit beside the "More" button move under it, the last first.
				while (shown.Count > 0 && total > area.Width - moreWidth)
				{
					var last = shown[shown.Count - 1];
					shown.RemoveAt(shown.Count - 1);
					last.item.Visible = false;
					total -= last.size.Width + last.margin.Horizontal;
				}

				int moreHeight = verticalItemsAlignment == ToolStripVerticalAlignment.BotttomOrRight ? moreSize.Height : Math.Min(moreSize.Height, area.Height);
				more.SetBounds(area.Right - moreSize.Width - itemsMargin.Right, VerticalPosition(area, moreHeight, itemsMargin), moreSize.Width, moreHeight);
				more.Visible = true;
			}
			else if (moreButton != null)
			{
				moreButton.Visible = false;
			}

			// Items with an AlignmentKey keep their end of the strip; the others share the room between.
			var leftItems = shown.Where(s => s.item.AlignmentKey == "left").ToList();
			var rightItems = shown.Where(s => s.item.AlignmentKey == "right").ToList();
			int leftWidth = leftItems.Sum(s => s.size.Width + s.margin.Horizontal);
			int rightWidth = rightItems.Sum(s => s.size.Width + s.margin.Horizontal);
			shown = shown.Except(leftItems).Except(rightItems).ToList();
			total -= leftWidth + rightWidth;
			int room = area.Width - moreWidth - leftWidth - rightWidth;
			int x = itemsAlignment switch
			{
				ToolStripAlignment.RightOrBottom => area.Left + leftWidth + room - total,
				ToolStripAlignment.Center => centerItemsOnWholeToolbar ? area.Left + (area.Width - total) / 2 : area.Left + leftWidth + (room - total) / 2,
				_ => area.Left + leftWidth,
			};
			int extra = itemsAlignment == ToolStripAlignment.Stretch && shown.Count > 0 ? Math.Max(0, room - total) / shown.Count : 0;
			int leftX = area.Left, rightX = area.Left + leftWidth + room;
			foreach (var (item, size, margin) in leftItems)
			{
				item.SetBounds(leftX + margin.Left, VerticalPosition(area, Math.Min(size.Height, area.Height - margin.Vertical), margin), size.Width, Math.Min(size.Height, area.Height - margin.Vertical));
				item.Visible = true;
				leftX += size.Width + margin.Horizontal;
			}
			foreach (var (item, size, margin) in rightItems)
			{
				item.SetBounds(rightX + margin.Left, VerticalPosition(area, Math.Min(size.Height, area.Height - margin.Vertical), margin), size.Width, Math.Min(size.Height, area.Height - margin.Vertical));
				item.Visible = true;
				rightX += size.Width + margin.Horizontal;
			}

			foreach (var (item, size, margin) in shown)
			{
				int height = verticalItemsAlignment == ToolStripVerticalAlignment.Center || verticalItemsAlignment == ToolStripVerticalAlignment.TopOrLeft || verticalItemsAlignment == ToolStripVerticalAlignment.BotttomOrRight
					? Math.Min(size.Height, area.Height - margin.Vertical)
					: area.Height - margin.Vertical;
				item.SetBounds(x + margin.Left, VerticalPosition(area, height, margin), size.Width + extra, height);
				item.Visible = true;
				x += size.Width + extra + margin.Horizontal;
			}
		}

		/// <summary>
		/// The layout of a vertical strip: the items stand one below the other, aligned across by
		/// <see cref="VerticalItemsAlignment"/>; the ones that do not fit above the "More" button
		/// move under it, the last first.
		/// </summary>
		private void LayoutVertically()
		{
			Rectangle area = DisplayRectangle;
			List<(ToolStripItem item, Size size, Padding margin)> shown = new();
			int total = 0;

			foreach (ToolStripItem item in OrderedItems())
			{
				if (!item.ShowsInToolStrip)
				{
					item.Visible = false;
					continue;
				}

				Size size = item.AutoSize ? item.GetPreferredSize(Size.Empty) : item.Size;
				Padding margin = MarginOf(item);
				shown.Add((item, size, margin));
				total += size.Height + margin.Vertical;
			}

			bool anyUnderMore = items.Any(i => i.Visibility == ToolStripItemVisibility.Show && i.Position == ToolStripItemPosition.ShowUnderMore);
			bool needMore = moreButtonKind == MoreButtonVisibility.AlwaysShow
				|| (moreButtonKind == MoreButtonVisibility.AutoShow && (anyUnderMore || total > area.Height));

			ControlToolStripButton? more = null;
			Size moreSize = Size.Empty;
			int moreHeight = 0;
			if (needMore)
			{
				more = GetMoreButton();
				moreSize = more.GetPreferredSize(Size.Empty);
				moreHeight = moreSize.Height + itemsMargin.Vertical;

				while (shown.Count > 0 && total > area.Height - moreHeight)
				{
					var last = shown[shown.Count - 1];
					shown.RemoveAt(shown.Count - 1);
					last.item.Visible = false;
					total -= last.size.Height + last.margin.Vertical;
				}
			}
			else if (moreButton != null)
			{
				moreButton.Visible = false;
			}

			int y = itemsAlignment switch
			{
				ToolStripAlignment.RightOrBottom => area.Bottom - moreHeight - total,
				ToolStripAlignment.Center => area.Top + (area.Height - moreHeight - total) / 2,
				_ => area.Top,
			};

			foreach (var (item, size, margin) in shown)
			{
				int width = verticalItemsAlignment == ToolStripVerticalAlignment.Stretch
					? area.Width - margin.Horizontal
					: Math.Min(size.Width, area.Width - margin.Horizontal);
				item.SetBounds(HorizontalPosition(area, width, margin), y + margin.Top, width, size.Height);
				item.Visible = true;
				y += size.Height + margin.Vertical;
			}

			if (more != null)
			{
				int width = moreButtonAlignment == MoreButtonAlignment.Stretch
					? area.Width - itemsMargin.Horizontal
					: Math.Min(moreSize.Width, area.Width - itemsMargin.Horizontal);
				int x = moreButtonAlignment == MoreButtonAlignment.Far
					? area.Right - itemsMargin.Right - width
					: area.Left + itemsMargin.Left;
				more.SetBounds(x, y + itemsMargin.Top, width, moreSize.Height);
				more.Visible = true;
			}
		}

		private int HorizontalPosition(Rectangle area, int width, Padding margin)
		{
			return verticalItemsAlignment switch
			{
				ToolStripVerticalAlignment.BotttomOrRight => area.Right - margin.Right - width,
				ToolStripVerticalAlignment.Center => area.Left + (area.Width - width) / 2,
				_ => area.Left + margin.Left,
			};
		}

		private int VerticalPosition(Rectangle area, int height, Padding margin)
		{
			return verticalItemsAlignment switch
			{
				ToolStripVerticalAlignment.TopOrLeft => area.Top + margin.Top,
				ToolStripVerticalAlignment.BotttomOrRight => area.Bottom - margin.Bottom - height,
				_ => area.Top + (area.Height - height) / 2,
			};
		}

		#endregion

		#region Events of the items

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (e.Control is ToolStripItem item && item != moreButton)
			{
				item.Click += Item_Click;
				item.MouseDown += Item_MouseDown;
				item.MouseMove += Item_MouseMove;
				if (!items.Contains(item))
				{
					items.Add(item);
				}
			}
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);
			if (e.Control is ToolStripItem item)
			{
				item.Click -= Item_Click;
				item.MouseDown -= Item_MouseDown;
				item.MouseMove -= Item_MouseMove;
				if (items.Contains(item))
				{
					items.Remove(item);
				}
			}
		}

		private void Item_Click(object? sender, EventArgs e)
		{
			ItemClicked?.Invoke(sender, new ToolStripItemEventArgs((ToolStripItem)sender!));
		}

		/// <summary>
		/// Whether the user may drag an item to another place among the items.
		/// </summary>
		public bool AllowItemsReorder { get; set; }

		private ToolStripItem? draggedItem;

		private void Item_MouseDown(object? sender, MouseEventArgs e)
		{
			draggedItem = AllowItemsReorder && e.Button == MouseButtons.Left ? sender as ToolStripItem : null;
		}

		/// <summary>
		/// While the left button is held on an item, the item takes the place of the item under the mouse.
		/// </summary>
		private void Item_MouseMove(object? sender, MouseEventArgs e)
		{
			if (draggedItem == null || e.Button != MouseButtons.Left || !AllowItemsReorder)
				return;
			if (GetChildAtPoint(PointToClient(draggedItem.PointToScreen(e.Location))) is ToolStripItem target &&
				target != draggedItem && items.Contains(target))
			{
				items.MoveItem(draggedItem, items.IndexOf(target));
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Right && ContextMenuStrip != null)
			{
				// OnMouseUp on the strip itself: the click was not on an item.
				var args = new BeforeContextMenuOpenEventArgs(ContextMenuStrip, null!);
				BeforeContextMenuOpen?.Invoke(this, args);
				if (!args.Cancel)
				{
					ContextMenuStrip.Show(this, e.Location);
				}
			}
		}

		protected override void WndProc(ref Message m)
		{
			const int WM_CONTEXTMENU = 0x007B;

			// The context menu is opened by OnMouseUp, after BeforeContextMenuOpen had its say.
			if (m.Msg == WM_CONTEXTMENU && ContextMenuStrip != null)
			{
				return;
			}

			base.WndProc(ref m);
		}

		#endregion

		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new Accessibility.ControlToolStripAccessibleObject(this);
		}
	}

	/// <summary>
	/// Event arguments naming a tool strip item.
	/// </summary>
	public class ToolStripItemEventArgs : EventArgs
	{
		public ToolStripItemEventArgs(ToolStripItem item)
		{
			Item = item;
		}

		public ToolStripItem Item { get; }
	}
}
