/*
 * Draws a strip of tabs along one edge of a panel switcher and turns mouse input on that strip
 * into panel activation, closing, reordering, menus and tooltips. OnLayout computes one rectangle
 * per SwitchPanel into tabRectangles and decides whether the drop-down switch is shown; OnPaint,
 * GetTab and the mouse handlers only read that map. Any change that moves tabs must therefore be
 * followed by PerformLayout before painting or hit testing. The strip occupies the control's
 * Padding, which setPadding sizes from TabSize and TabsAlignment. With OwnerDraw set, PaintTab and
 * PaintDropDownSwitch handlers draw the tabs instead.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Themes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlPanelSwitcher;
using RenriVel.UI;
using RenriVel.UI.Controls;

namespace RenriVel.Common.UI.Controls.ControlPanelSwitcher
{
	public class ControlPanelTabSwitcher : ControlPanelSwitcher
	{
		/// <summary>
		/// Where the drop-down switch lies in client coordinates; OnLayout sets it and it is read
		/// only while showDropDownSwitch is true.
		/// </summary>
		private Rectangle dropDownSwitchRectangle;

		/// <summary>
		/// Reset at the start of each layout and set when a tab passes the end of the strip or the
		/// style is DropDown; while true, tabs that reach the switch or start before 0 are treated
		/// as hidden.
		/// </summary>
		private bool showDropDownSwitch;

		/// <summary>
		/// The pen and the brush below use the theme's group border colour and are replaced by
		/// ThemeManager_ThemeChanged.
		/// </summary>
		private Pen borderPen;

		private Brush borderBrush;

		private bool ownerDraw;

		private IContainer components;

		/// <summary>
		/// Rebuilt on every press of the drop-down switch, with one item per panel whose Tag holds
		/// that panel.
		/// </summary>
		private ContextMenuStripEx contextMenuTabSelect;

		private ToolTip toolTip;
		/// <summary>
		/// Pointer position at the last tooltip show; OnMouseMove shows no tooltip again at this
		/// same position.
		/// </summary>
		private Point toolTipLocation;

		/// <summary>
		/// One entry per tabbed panel from the last layout. Overflow scrolling can leave entries at
		/// negative offsets, which every reader treats as hidden. Entries are dropped in
		/// OnPanelRemoved, for non-current panels in DropDown style, and all at once for style
		/// None.
		/// </summary>
		private Dictionary<SwitchPanel, Rectangle> tabRectangles = new Dictionary<SwitchPanel, Rectangle>();

		/// <summary>
		/// Where the tab of <paramref name="panel"/> was last drawn, relative to this control;
		/// empty for a panel without a tab.
		/// </summary>
		public Rectangle GetTabRectangleForPanel(SwitchPanel panel)
		{
			return this.tabRectangles.TryGetValue(panel, out Rectangle rect) ? rect : Rectangle.Empty;
		}

		/// <summary>
		/// The edge the strip lies on; setPadding reserves the strip on that edge.
		/// </summary>
		private TabAlignment tabsAlignment = TabAlignment.Bottom;

		/// <summary>
		/// Unscaled tab size. OnLayout and OnPaint scale it with DisplaySettingsManager and use it
		/// as the minimum tab length (Width, or Height for side tabs); setPadding uses it unscaled.
		/// </summary>
		private Size tabSize = new Size(28, 25);

		/// <summary>
		/// Upper bound both for choosing an ImageList image and for the drawn image size.
		/// </summary>
		private Size maxImageSize = new Size(16, 16);

		private TabDisplayStyle tabDisplayStyle = TabDisplayStyle.ImageAndText;

		/// <summary>
		/// Copy of tabDisplayStyle taken at the start of each layout; painting and getTabText read
		/// this copy, so they match the rectangles last computed.
		/// </summary>
		private TabDisplayStyle realTabDisplayStyle = TabDisplayStyle.ImageAndText;

		private Color tabBackColor = Color.Empty;

		private int firstTabOffset = 5;

		private int underlinedStyleFirstTabOffset = 5;

		private Padding imageTextPadding = new Padding(4, 0, 4, 0);

		private bool showTabClose;

		/// <summary>
		/// Panels marked by FlashTab; OnPaint lays a translucent overlay on their tabs.
		/// </summary>
		private HashSet<SwitchPanel> flashingTabs = new HashSet<SwitchPanel>();

		/// <summary>
		/// The tab pressed with the left button; OnMouseMove drags it while AllowTabReorder is set,
		/// and OnMouseUp clears it.
		/// </summary>
		private SwitchPanel draggedPanel;

		/// <summary>
		/// Gap before the first tab, for every style but text-only tabs.
		/// </summary>
		[DefaultValue(5)]
		public int FirstTabOffset
		{
			get { return this.firstTabOffset; }
			set { this.firstTabOffset = value; base.PerformLayout(); base.Invalidate(); }
		}

		/// <summary>
		/// Gap before the first tab when the tabs show only their text over the underline.
		/// </summary>
		[DefaultValue(5)]
		public int UnderlinedStyleFirstTabOffset
		{
			get { return this.underlinedStyleFirstTabOffset; }
			set { this.underlinedStyleFirstTabOffset = value; base.PerformLayout(); base.Invalidate(); }
		}

		/// <summary>
		/// Space inside a tab around its image and text: Left before the image, Horizontal added to
		/// each tab's width.
		/// </summary>
		public Padding ImageTextPadding
		{
			get { return this.imageTextPadding; }
			set { this.imageTextPadding = value; base.PerformLayout(); base.Invalidate(); }
		}

		/// <summary>
		/// Whether tabs can be dragged with the left button to another place in the strip.
		/// </summary>
		[DefaultValue(false)]
		public bool AllowTabReorder { get; set; }

		/// <summary>
		/// Whether each tab shows a close mark at its far end; clicking it removes the panel.
		/// </summary>
		[DefaultValue(false)]
		public bool ShowTabClose
		{
			get { return this.showTabClose; }
			set { this.showTabClose = value; base.PerformLayout(); base.Invalidate(); }
		}

		/// <summary>
		/// Menu shown on a right click over a tab.
		/// </summary>
		[DefaultValue(null)]
		public ContextMenuStrip TabContextMenu { get; set; }

		/// <summary>
		/// Raised on a click on a tab (after the switcher has handled it).
		/// </summary>
		public event EventHandler<PanelMouseEventArgs> TabMouseClick;

		/// <summary>
		/// Raised on a double click on a tab.
		/// </summary>
		public event EventHandler<PanelMouseEventArgs> TabMouseDoubleClick;

		/// <summary>
		/// The panel whose visible tab lies under <paramref name="point"/> (client coordinates);
		/// null when there is none.
		/// </summary>
		public SwitchPanel GetTab(Point point)
		{
			bool flag = this.tabsAlignment == TabAlignment.Bottom || this.tabsAlignment == TabAlignment.Top;
			foreach (KeyValuePair<SwitchPanel, Rectangle> keyValuePair in this.tabRectangles)
			{
				Rectangle value = keyValuePair.Value;
				// A tab counts only if its panel is still a child, since the map can hold a panel
				// until the next layout. While the switch is shown it must also end before the
				// switch along the strip and start at 0 or later. For example, a tab shifted to X
				// = -66 by overflow never matches.
				if (base.Controls.Contains(keyValuePair.Key) && (!this.showDropDownSwitch || ((!flag || value.Right < this.dropDownSwitchRectangle.Left) && value.Left >= 0 && (flag || value.Bottom < this.dropDownSwitchRectangle.Top) && value.Top >= 0)) && value.Contains(point))
				{
					return keyValuePair.Key;
				}
			}
			return null;
		}

		/// <summary>
		/// Marks the tab of <paramref name="panel"/> to draw attention to it until UnflashTab.
		/// </summary>
		public void FlashTab(SwitchPanel panel)
		{
			// HashSet.Add returns false for a panel that is already flashing, so a repaint happens
			// only on a real change; null is ignored.
			if (panel != null && this.flashingTabs.Add(panel))
			{
				base.Invalidate();
			}
		}

		/// <summary>
		/// Ends a FlashTab mark, repainting only if the panel was marked.
		/// </summary>
		public void UnflashTab(SwitchPanel panel)
		{
			if (panel != null && this.flashingTabs.Remove(panel))
			{
				base.Invalidate();
			}
		}

		/// <summary>
		/// An 8x8 square whose right edge is 6 pixels inside the tab, centred across it. For a tab
		/// (100, 0, 60, 25) this gives X = 100 + 60 - 14 = 146 and Y = (25 - 8) / 2 = 8. OnLayout
		/// widens each tab by 14 to make room for it.
		/// </summary>
		private Rectangle getTabCloseRectangle(Rectangle tabRect)
		{
			return new Rectangle(tabRect.Right - 14, tabRect.Top + (tabRect.Height - 8) / 2, 8, 8);
		}

		/// <summary>
		/// Takes the ImageList image that suits maxImageSize and falls back to panel.Image when
		/// there is no ImageList or it yields null.
		/// </summary>
		private Image getTabImage(SwitchPanel panel)
		{
			return panel.ImageList?.GetSuitableImageForSize(this.maxImageSize) ?? panel.Image;
		}

		private string getTabText(SwitchPanel panel)
		{
			// Numbered tabs show the panel's position, counting from 1.
			return this.realTabDisplayStyle == TabDisplayStyle.Numbered ? (base.Controls.OfType<SwitchPanel>().ToList().IndexOf(panel) + 1).ToString() : panel.Text;
		}

		/// <summary>
		/// OnMouseDown has already activated the tab by the time this runs. The indexer on
		/// tabRectangles cannot miss, because GetTab returns only keys of that map.
		/// </summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			SwitchPanel panel = this.GetTab(e.Location);
			if (panel == null)
			{
				return;
			}
			// A left click on the close mark removes the panel and returns, so TabMouseClick is
			// not raised for it.
			if (this.showTabClose && e.Button == MouseButtons.Left && this.getTabCloseRectangle(this.tabRectangles[panel]).Contains(e.Location))
			{
				base.RemovePanel(panel);
				return;
			}
			if (e.Button == MouseButtons.Right && this.TabContextMenu != null)
			{
				// The menu opens at the click point first; TabMouseClick follows it for every
				// button.
				this.TabContextMenu.Show(this, e.Location);
			}
			this.TabMouseClick?.Invoke(this, new PanelMouseEventArgs(panel, e.Button, e.Clicks, e.X, e.Y, e.Delta));
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			SwitchPanel panel = this.GetTab(e.Location);
			if (panel != null)
			{
				this.TabMouseDoubleClick?.Invoke(this, new PanelMouseEventArgs(panel, e.Button, e.Clicks, e.X, e.Y, e.Delta));
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// Any button release ends a tab drag.
			this.draggedPanel = null;
		}

		protected override void OnPanelRemoved(PanelEventArgs e)
		{
			// The stale rectangle and flash mark are dropped so the removed panel is neither hit
			// nor painted; the relayout then closes the gap it left.
			this.tabRectangles.Remove(e.Panel);
			this.flashingTabs.Remove(e.Panel);
			base.OnPanelRemoved(e);
			base.PerformLayout();
			base.Invalidate();
		}

		/// <summary>
		/// Setting this does not repaint; it takes effect at the next paint.
		/// </summary>
		public bool OwnerDraw
		{
			get
			{
				return this.ownerDraw;
			}
			set
			{
				this.ownerDraw = value;
			}
		}

		public Size TabSize
		{
			get
			{
				return this.tabSize;
			}
			set
			{
				this.tabSize = value;
				// setPadding resizes the reserved strip before the relayout places tabs in it.
				this.setPadding();
				base.PerformLayout();
				base.Invalidate();
			}
		}

		public Size MaxImageSize
		{
			get
			{
				return this.maxImageSize;
			}
			set
			{
				this.maxImageSize = value;
				base.PerformLayout();
				base.Invalidate();
			}
		}

		[DefaultValue(TabAlignment.Bottom)]
		public TabAlignment TabsAlignment
		{
			get
			{
				return this.tabsAlignment;
			}
			// Only moves the reserved padding to the new edge; the tabs follow at the next layout.
			set
			{
				if (this.tabsAlignment != value)
				{
					this.tabsAlignment = value;
					this.setPadding();
				}
			}
		}

		[DefaultValue(TabDisplayStyle.ImageAndText)]
		public TabDisplayStyle TabDisplayStyle
		{
			get
			{
				return this.tabDisplayStyle;
			}
			// Relayouts but does not repaint by itself.
			set
			{
				if (this.tabDisplayStyle != value)
				{
					this.tabDisplayStyle = value;
					base.PerformLayout();
				}
			}
		}

		/// <summary>
		/// Hidden from the designer and from serialization, because setPadding derives it from
		/// TabSize and TabsAlignment.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new Padding Padding
		{
			get
			{
				return base.Padding;
			}
			set
			{
				base.Padding = value;
			}
		}

		/// <summary>
		/// Fill of the active tab in the rounded-top border drawn by paintTabBorder.
		/// </summary>
		[DefaultValue(typeof(Color), "Empty")]
		public Color TabBackColor
		{
			get
			{
				return this.tabBackColor;
			}
			set
			{
				if (this.tabBackColor != value)
				{
					this.tabBackColor = value;
					base.Invalidate();
				}
			}
		}

		/// <summary>
		/// Back colour of the tab pages (the panels).
		/// </summary>
		public Color TabPageBackColor
		{
			get { return this.tabPageBackColor; }
			// Only panels present at the time of setting get the colour; the fore colour setter
			// below works the same way.
			set { this.tabPageBackColor = value; foreach (SwitchPanel panel in Panels) panel.BackColor = value; }
		}
		private Color tabPageBackColor = Color.Empty;

		/// <summary>
		/// Fore colour of the tab pages (the panels).
		/// </summary>
		public Color TabPageForeColor
		{
			get { return this.tabPageForeColor; }
			set { this.tabPageForeColor = value; foreach (SwitchPanel panel in Panels) panel.ForeColor = value; }
		}
		private Color tabPageForeColor = Color.Empty;

		public event EventHandler<PaintTabEventArgs> PaintTab;

		public event EventHandler<PaintTabEventArgs> PaintDropDownSwitch;

		/// <summary>
		/// The control paints itself, double-buffered, and repaints whole on resize because tab
		/// positions depend on size. setPadding runs before any layout so the strip is reserved
		/// from the start, and the ThemeChanged subscription is undone in Dispose.
		/// </summary>
		public ControlPanelTabSwitcher()
		{
			this.InitializeComponent();
			base.SetStyle(ControlStyles.ResizeRedraw, true);
			base.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			base.SetStyle(ControlStyles.UserPaint, true);
			this.setPadding();
			this.borderPen = new Pen(ThemeManager.Instance.ActiveTheme.DataGridColors.GroupsBorder);
			this.borderBrush = new SolidBrush(ThemeManager.Instance.ActiveTheme.DataGridColors.GroupsBorder);
			ThemeManager.Instance.ThemeChanged += new EventHandler(this.ThemeManager_ThemeChanged);
		}

		protected override void Dispose(bool disposing)
		{
			// Outside design mode the theme subscription is removed; components owns the menu and
			// the tooltip, so disposing it frees them.
			if (!UIUtils.DesignMode && disposing)
			{
				ThemeManager.Instance.ThemeChanged -= new EventHandler(this.ThemeManager_ThemeChanged);
			}
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void ThemeManager_ThemeChanged(object sender, EventArgs e)
		{
			// Rebuilds the border pen and brush from the new theme and then repaints with them.
			this.borderPen = new Pen(ThemeManager.Instance.ActiveTheme.DataGridColors.GroupsBorder);
			this.borderBrush = new SolidBrush(ThemeManager.Instance.ActiveTheme.DataGridColors.GroupsBorder);
			base.Invalidate();
		}

		protected override void OnAfterPanelActivated(PanelEventArgs e)
		{
			base.OnAfterPanelActivated(e);
			// Repaints so the active tab's highlight moves to the new panel.
			base.Invalidate();
		}

		/// <summary>
		/// A press on the drop-down switch opens the panel menu under the pointer. Otherwise a
		/// press on a visible tab activates its panel with any button and arms a drag only for the
		/// left one.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (this.showDropDownSwitch && this.dropDownSwitchRectangle.Contains(e.Location))
			{
				// Clearing first makes the menu list exactly the current children, with the
				// current panel checked.
				this.contextMenuTabSelect.Items.Clear();
				foreach (Control control in base.Controls)
				{
					SwitchPanel switchPanel = control as SwitchPanel;
					if (switchPanel != null)
					{
						ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(switchPanel.Text);
						toolStripMenuItem.Checked = (switchPanel == base.CurrentPanel);
						toolStripMenuItem.Tag = switchPanel;
						this.contextMenuTabSelect.Items.Add(toolStripMenuItem);
						this.contextMenuTabSelect.Show(base.PointToScreen(e.Location));
					}
				}
				return;
			}
			// Same visibility test as GetTab, without the child check.
			bool flag = this.tabsAlignment == TabAlignment.Bottom || this.tabsAlignment == TabAlignment.Top;
			foreach (KeyValuePair<SwitchPanel, Rectangle> keyValuePair in this.tabRectangles)
			{
				Rectangle value = keyValuePair.Value;
				if ((!this.showDropDownSwitch || ((!flag || value.Right < this.dropDownSwitchRectangle.Left) && value.Left >= 0 && (flag || value.Bottom < this.dropDownSwitchRectangle.Top) && value.Top >= 0)) && value.Contains(e.Location))
				{
					base.ActivatePanel(keyValuePair.Key);
					this.draggedPanel = e.Button == MouseButtons.Left ? keyValuePair.Key : null;
					break;
				}
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (this.showDropDownSwitch && this.dropDownSwitchRectangle.Contains(e.Location))
			{
				return;
			}
			if (this.AllowTabReorder && this.draggedPanel != null && e.Button == MouseButtons.Left)
			{
				// Dragging a tab over another moves it to that tab's place.
				SwitchPanel target = this.GetTab(e.Location);
				if (target != null && target != this.draggedPanel)
				{
					// The dragged panel takes the target's index in Controls, which is the order
					// OnLayout lays tabs out in. For children A, B, C, dragging A over C gives B,
					// C, A.
					base.Controls.SetChildIndex(this.draggedPanel, base.Controls.GetChildIndex(target));
					base.PerformLayout();
					base.Invalidate();
				}
			}
			// Records whether the pointer is over a visible tab; otherwise the tooltip is hidden.
			bool flag = false;
			bool flag2 = this.tabsAlignment == TabAlignment.Bottom || this.tabsAlignment == TabAlignment.Top;
			using (Dictionary<SwitchPanel, Rectangle>.Enumerator enumerator = this.tabRectangles.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<SwitchPanel, Rectangle> current = enumerator.Current;
					Rectangle value = current.Value;
					if ((!this.showDropDownSwitch || ((!flag2 || value.Right < this.dropDownSwitchRectangle.Left) && value.Left >= 0 && (flag2 || value.Bottom < this.dropDownSwitchRectangle.Top) && value.Top >= 0)) && value.Contains(e.Location))
					{
						flag = true;
						string toolTip = this.toolTip.GetToolTip(this);
						// Under Mono a shown tooltip is followed by a leave and an enter that clear its
						// text, and the move after them at the same place showed it again, over and over
						// (the window never painted): a move at the place of the last show shows none.
						if ((string.IsNullOrEmpty(toolTip) || toolTip != ((Control)current.Key).Text) && e.Location != this.toolTipLocation)
						{
							this.toolTipLocation = e.Location;
							this.toolTip.Show(((Control)current.Key).Text, this);
						}
						break;
					}
				}
			}
			if (!flag)
			{
				this.toolTip.Hide(this);
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			// The empty text makes OnMouseMove treat the tooltip as not shown; OnMouseEnter below
			// does the same.
			this.toolTip.SetToolTip(this, "");
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			this.toolTip.SetToolTip(this, "");
		}

		/// <summary>
		/// Lays out tabs in Controls order at a running offset, 5 pixels apart. A tab's length is
		/// its content plus ImageTextPadding.Horizontal, but at least the scaled TabSize. For
		/// Bottom tabs at scale 1 with a text 40 wide and padding 4+4, ImageAndText gives 40 + 16 +
		/// 6 = 62, so the length is 70 and the rectangle is (5, Height - 25, 70, 25). The next tab
		/// starts at 80.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			bool flag = this.tabsAlignment == TabAlignment.Bottom || this.tabsAlignment == TabAlignment.Top;
			this.realTabDisplayStyle = this.tabDisplayStyle;
			// Room along the strip, the control's width or height; it shrinks by 16 when the
			// drop-down switch appears.
			int num = 0;
			switch (this.tabsAlignment)
			{
			case TabAlignment.Top:
			case TabAlignment.Bottom:
				num = base.Width;
				break;
			case TabAlignment.Left:
			case TabAlignment.Right:
				num = base.Height;
				break;
			}
			Size size = new Size(DisplaySettingsManager.Instance.Scale(this.tabSize.Width), DisplaySettingsManager.Instance.Scale(this.tabSize.Height));
			this.showDropDownSwitch = false;
			// Running offset of the next tab. It starts FirstTabOffset pixels in (for text-only tabs
			// UnderlinedStyleFirstTabOffset), with a 5-pixel gap between tabs.
			int num2 = this.realTabDisplayStyle == TabDisplayStyle.Text ? this.underlinedStyleFirstTabOffset : this.firstTabOffset;
			if (this.realTabDisplayStyle == TabDisplayStyle.None)
			{
				// No tab strip: the panels are switched from outside (a bound tool strip).
				this.tabRectangles.Clear();
				return;
			}
			// Becomes true once the current panel's tab is placed. Later tabs that overflow are
			// then not scrolled in; they stay past the switch and hidden.
			bool flag2 = false;
			foreach (Control control in base.Controls)
			{
				SwitchPanel switchPanel = control as SwitchPanel;
				if (switchPanel != null && this.realTabDisplayStyle == TabDisplayStyle.DropDown && switchPanel != base.CurrentPanel)
				{
					// Drop-down style shows only the current panel's tab; the others are reached
					// through the drop-down switch.
					this.tabRectangles.Remove(switchPanel);
					continue;
				}
				if (switchPanel != null)
				{
					int num3 = 0;
					TabDisplayStyle tabDisplayStyle = this.realTabDisplayStyle;
					// Content length by style: 16 for Image, text plus 16 for the image and 6 more
					// for ImageAndText, and measured tab text plus 4 for the text styles.
					// ImageAndText measures panel.Text, not getTabText.
					if (tabDisplayStyle != TabDisplayStyle.Image)
					{
						if (tabDisplayStyle != TabDisplayStyle.ImageAndText)
						{
							if (tabDisplayStyle == TabDisplayStyle.Text || tabDisplayStyle == TabDisplayStyle.Numbered || tabDisplayStyle == TabDisplayStyle.DropDown || tabDisplayStyle == TabDisplayStyle.RoundedCorners)
							{
								num3 = TextRenderer.MeasureText(this.getTabText(switchPanel), this.Font).Width + 4;
							}
						}
						else
						{
							Size size2 = TextRenderer.MeasureText(switchPanel.Text, this.Font);
							num3 = size2.Width + 16 + 6;
						}
					}
					else
					{
						num3 = 16;
					}
					if (this.showTabClose)
					{
						// Room for the close mark, the same 14 pixels that getTabCloseRectangle
						// and OnPaint use.
						num3 += 14;
					}
					Rectangle empty = Rectangle.Empty;
					// Bottom tabs sit just below the panel area and Top tabs end at Padding.Top.
					// Side tabs take size.Width across the strip and their length along Y.
					switch (this.tabsAlignment)
					{
					case TabAlignment.Bottom:
						empty = new Rectangle(num2, base.Height - this.Padding.Bottom, Math.Max(num3 + this.imageTextPadding.Horizontal, size.Width), size.Height);
						break;
					case TabAlignment.Top:
						empty = new Rectangle(num2, this.Padding.Top - size.Height, Math.Max(num3 + this.imageTextPadding.Horizontal, size.Width), size.Height);
						break;
					case TabAlignment.Left:
						empty = new Rectangle(this.Padding.Left - size.Height, num2, size.Width, Math.Max(num3 + this.imageTextPadding.Horizontal, size.Height));
						break;
					case TabAlignment.Right:
						empty = new Rectangle(base.Width - this.Padding.Right, num2, size.Width, Math.Max(num3 + this.imageTextPadding.Horizontal, size.Height));
						break;
					}
					if (this.tabRectangles.ContainsKey(switchPanel))
					{
						this.tabRectangles[switchPanel] = empty;
					}
					else
					{
						this.tabRectangles.Add(switchPanel, empty);
					}
					// A tab whose right edge passes num starts the overflow loop.
					bool flag3 = empty.Right > num;
					while (flag3)
					{
						flag3 = false;
						// The first overflow of a layout turns on the switch and takes its 16
						// pixels from the room.
						if (!this.showDropDownSwitch)
						{
							this.showDropDownSwitch = true;
							num -= 16;
						}
						switch (this.tabsAlignment)
						{
						case TabAlignment.Top:
						case TabAlignment.Bottom:
							// The switch sits at the far end of the strip, 16 pixels long and as
							// thick as this tab.
							this.dropDownSwitchRectangle = new Rectangle(base.Width - 16, empty.Top, 16, empty.Height);
							break;
						case TabAlignment.Left:
						case TabAlignment.Right:
							this.dropDownSwitchRectangle = new Rectangle(empty.Left, base.Height - 16, empty.Width, 16);
							break;
						}
						if (!flag2)
						{
							// Finds the length of the first tab still visible, one that starts at
							// 0 or later and ends before the switch. For side tabs the search
							// stops at the first tab that reaches the switch.
							int num4 = -1;
							foreach (KeyValuePair<SwitchPanel, Rectangle> keyValuePair in this.tabRectangles)
							{
								if (flag)
								{
									if (keyValuePair.Value.Right >= this.dropDownSwitchRectangle.Left || keyValuePair.Value.Left < 0)
									{
										continue;
									}
									num4 = keyValuePair.Value.Width;
									break;
								}
								else
								{
									if (keyValuePair.Value.Bottom >= this.dropDownSwitchRectangle.Top)
									{
										break;
									}
									if (keyValuePair.Value.Top < 0)
									{
										continue;
									}
									num4 = keyValuePair.Value.Height;
									break;
								}
							}
							if (num4 > 0)
							{
								// Every tab moves back by that length plus 1, and the loop repeats
								// while the current panel's tab still passes num. The loop walks a
								// copy of the keys because it assigns entries as it goes. For
								// example, with width 150, tabs of 70 and 60 at 5 and 80, and a
								// current third tab of 50 at 145: num becomes 134 and all tabs
								// shift by 71, so the third tab spans 74 to 124 and fits.
								using (List<SwitchPanel>.Enumerator enumerator2 = new List<SwitchPanel>(this.tabRectangles.Keys).GetEnumerator())
								{
									while (enumerator2.MoveNext())
									{
										SwitchPanel switchPanel2 = enumerator2.Current;
										Rectangle rectangle = this.tabRectangles[switchPanel2];
										if (flag)
										{
											rectangle.X -= num4 + 1;
										}
										else
										{
											rectangle.Y -= num4 + 1;
										}
										this.tabRectangles[switchPanel2] = rectangle;
										if (switchPanel2 == base.CurrentPanel && rectangle.Right > num)
										{
											flag3 = true;
										}
									}
								}
								// The running offset moves back too, so the next tab follows the
								// shifted ones.
								num2 -= num4 + 1;
							}
						}
					}
					if (switchPanel == base.CurrentPanel)
					{
						flag2 = true;
					}
					// DropDown style has a single tab, so the switch goes 1 pixel after it (below
					// it for side tabs) instead of at the far end.
					if (this.realTabDisplayStyle == TabDisplayStyle.DropDown && !this.showDropDownSwitch)
					{
						this.showDropDownSwitch = true;
						this.dropDownSwitchRectangle = flag ? new Rectangle(empty.Right + 1, empty.Top, 16, empty.Height) : new Rectangle(empty.Left, empty.Bottom + 1, empty.Width, 16);
					}
					num2 += ((!flag) ? empty.Height : empty.Width) + 5;
				}
			}
		}

		/// <summary>
		/// With OwnerDraw set, handlers get each visible tab and then the switch. Otherwise the
		/// code draws the divider, the switch, each visible tab's border, flash overlay, close
		/// mark, image and text, and a grey baseline last.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			if (this.ownerDraw)
			{
				if (this.PaintTab != null)
				{
					foreach (KeyValuePair<SwitchPanel, Rectangle> keyValuePair in this.tabRectangles)
					{
						Rectangle value = keyValuePair.Value;
						if (!this.showDropDownSwitch || (((this.tabsAlignment != TabAlignment.Bottom && this.tabsAlignment != TabAlignment.Top) || value.Right < this.dropDownSwitchRectangle.Left) && value.Left >= 0 && ((this.tabsAlignment != TabAlignment.Left && this.tabsAlignment != TabAlignment.Right) || value.Bottom < this.dropDownSwitchRectangle.Top) && value.Top >= 0))
						{
							this.PaintTab(this, new PaintTabEventArgs(e.Graphics, keyValuePair.Key, keyValuePair.Value));
						}
					}
				}
				if (this.showDropDownSwitch && this.PaintDropDownSwitch != null)
				{
					this.PaintDropDownSwitch(this, new PaintTabEventArgs(e.Graphics, null, this.dropDownSwitchRectangle));
				}
			}
			else
			{
				// The divider lies at the top of a bottom strip; it is drawn at this height for
				// every alignment.
				e.Graphics.DrawLine(this.borderPen, 0, base.Height - this.Padding.Bottom, base.Width, base.Height - this.Padding.Bottom);
				if (this.showDropDownSwitch)
				{
					this.paintTabBorder(e.Graphics, this.dropDownSwitchRectangle, false);
					if (this.tabsAlignment == TabAlignment.Bottom || this.tabsAlignment == TabAlignment.Top)
					{
						// A small triangle centred in the switch, pointing down for top and bottom
						// tabs and right for side tabs.
						e.Graphics.FillPolygon(this.borderBrush, new Point[]
						{
							new Point(this.dropDownSwitchRectangle.Left + this.dropDownSwitchRectangle.Width / 2 - 3, this.dropDownSwitchRectangle.Top + this.dropDownSwitchRectangle.Height / 2 - 2),
							new Point(this.dropDownSwitchRectangle.Left + this.dropDownSwitchRectangle.Width / 2 + 3, this.dropDownSwitchRectangle.Top + this.dropDownSwitchRectangle.Height / 2 - 2),
							new Point(this.dropDownSwitchRectangle.Left + this.dropDownSwitchRectangle.Width / 2, this.dropDownSwitchRectangle.Top + this.dropDownSwitchRectangle.Height / 2 + 2)
						});
					}
					else
					{
						e.Graphics.FillPolygon(this.borderBrush, new Point[]
						{
							new Point(this.dropDownSwitchRectangle.Left + this.dropDownSwitchRectangle.Width / 2 + 2, this.dropDownSwitchRectangle.Top + this.dropDownSwitchRectangle.Height / 2),
							new Point(this.dropDownSwitchRectangle.Left + this.dropDownSwitchRectangle.Width / 2 - 2, this.dropDownSwitchRectangle.Top + this.dropDownSwitchRectangle.Height / 2 - 3),
							new Point(this.dropDownSwitchRectangle.Left + this.dropDownSwitchRectangle.Width / 2 - 2, this.dropDownSwitchRectangle.Top + this.dropDownSwitchRectangle.Height / 2 + 3)
						});
					}
				}
				// The farthest right edge over all tabs, hidden ones included, where the
				// baseline's last segment starts.
				int num = 0;
				using (Dictionary<SwitchPanel, Rectangle>.Enumerator enumerator = this.tabRectangles.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						KeyValuePair<SwitchPanel, Rectangle> current = enumerator.Current;
						Rectangle value2 = current.Value;
						if (value2.Right > num)
						{
							num = value2.Right;
						}
						if ((!this.showDropDownSwitch || value2.Right < this.dropDownSwitchRectangle.Left) && value2.Left >= 0)
						{
							this.paintTabBorder(e.Graphics, value2, current.Key == base.CurrentPanel);
							if (this.flashingTabs.Contains(current.Key))
							{
								// Alpha 96 of the theme's menu border colour, laid over the whole
								// tab.
								using (Brush flashBrush = new SolidBrush(Color.FromArgb(96, ThemeManager.Instance.ActiveTheme.MenuColors.MenuBorder)))
								{
									e.Graphics.FillRectangle(flashBrush, value2);
								}
							}
							if (this.showTabClose)
							{
								Rectangle closeRect = this.getTabCloseRectangle(value2);
								e.Graphics.DrawLine(this.borderPen, closeRect.Left, closeRect.Top, closeRect.Right, closeRect.Bottom);
								e.Graphics.DrawLine(this.borderPen, closeRect.Left, closeRect.Bottom, closeRect.Right, closeRect.Top);
								// The tab is narrowed after the close mark is drawn, so the image
								// and text stay clear of it.
								value2.Width -= 14;
							}
							Rectangle rect = Rectangle.Empty;
							Rectangle rect2 = Rectangle.Empty;
							// The Image style centres the image; ImageAndText puts it after the
							// left padding, centred across the tab. For side tabs the width and
							// height are swapped for drawing after a 90-degree rotation.
							if (this.realTabDisplayStyle == TabDisplayStyle.Image || this.realTabDisplayStyle == TabDisplayStyle.ImageAndText)
							{
								if (this.getTabImage(current.Key) != null)
								{
									if (this.tabsAlignment == TabAlignment.Bottom || this.tabsAlignment == TabAlignment.Top)
									{
										Size scaledImageSize = PaintUtils.GetScaledImageSize(this.getTabImage(current.Key).Size, this.maxImageSize);
										if (this.realTabDisplayStyle == TabDisplayStyle.Image)
										{
											rect = new Rectangle(value2.Left + (value2.Width - scaledImageSize.Width) / 2, value2.Top + (value2.Height - scaledImageSize.Height) / 2, scaledImageSize.Width, scaledImageSize.Height);
										}
										else
										{
											rect = new Rectangle(value2.Left + this.imageTextPadding.Left, value2.Top + (value2.Height - scaledImageSize.Height) / 2, scaledImageSize.Width, scaledImageSize.Height);
										}
									}
									else
									{
										Size scaledImageSize2 = PaintUtils.GetScaledImageSize(this.getTabImage(current.Key).Size, this.maxImageSize);
										if (this.realTabDisplayStyle == TabDisplayStyle.Image)
										{
											rect = new Rectangle(value2.Left + (value2.Width - scaledImageSize2.Height) / 2, value2.Top + (value2.Height - scaledImageSize2.Height) / 2, scaledImageSize2.Height, scaledImageSize2.Width);
										}
										else
										{
											rect = new Rectangle(value2.Left + (value2.Width - scaledImageSize2.Height) / 2, value2.Top + 4, scaledImageSize2.Height, scaledImageSize2.Width);
										}
									}
								}
							}
							// Text styles use the whole tab. ImageAndText text starts 2 pixels
							// after the image, or 2 pixels in when there is none; for side tabs it
							// starts 2 below the image.
							if (this.realTabDisplayStyle == TabDisplayStyle.Text || this.realTabDisplayStyle == TabDisplayStyle.Numbered || this.realTabDisplayStyle == TabDisplayStyle.DropDown || this.realTabDisplayStyle == TabDisplayStyle.RoundedCorners)
							{
								rect2 = value2;
							}
							else if (this.realTabDisplayStyle == TabDisplayStyle.ImageAndText)
							{
								if (this.tabsAlignment == TabAlignment.Bottom || this.tabsAlignment == TabAlignment.Top)
								{
									rect2 = value2;
									rect2.X = (rect.IsEmpty ? value2.Left : rect.Right) + 2;
									rect2.Width = value2.Right - rect2.X;
								}
								else
								{
									rect2 = new Rectangle(value2.Left, rect.Bottom + 2, value2.Width, value2.Bottom - rect.Bottom - 2);
								}
							}
							if (!rect.IsEmpty && this.getTabImage(current.Key) != null)
							{
								if (this.tabsAlignment == TabAlignment.Bottom || this.tabsAlignment == TabAlignment.Top)
								{
									e.Graphics.DrawImage(this.getTabImage(current.Key), rect);
								}
								else
								{
									// The rotation is about the origin; resetting right after the
									// draw keeps later tabs and lines unrotated.
									e.Graphics.RotateTransform(90f);
									e.Graphics.DrawImage(this.getTabImage(current.Key), rect);
									e.Graphics.ResetTransform();
								}
							}
							if (!rect2.IsEmpty)
							{
								if (this.tabsAlignment == TabAlignment.Bottom || this.tabsAlignment == TabAlignment.Top)
								{
									// Horizontal text is centred vertically and cut with an
									// ellipsis; side tabs use vertical GDI+ text.
									TextRendererEx.DrawText(e.Graphics, this.getTabText(current.Key), this.Font, rect2, this.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
								}
								else
								{
									using (Brush brush = new SolidBrush(this.ForeColor))
									{
										using (StringFormat format = new StringFormat(StringFormatFlags.DirectionVertical))
										{
											e.Graphics.DrawString(this.getTabText(current.Key), this.Font, brush, rect2, format);
										}
									}
								}
							}
						}
					}
				}
				// Scaled tab size; the baseline lies at its height minus 1.
				Size size = new Size(DisplaySettingsManager.Instance.Scale(this.tabSize.Width), DisplaySettingsManager.Instance.Scale(this.tabSize.Height));
				e.Graphics.SmoothingMode = SmoothingMode.HighSpeed;
				using (Pen pen = new Pen(Color.FromArgb(215, 215, 215), 1f))
				{
					foreach (Rectangle rectangle2 in this.tabRectangles.Values)
					{
						// Segments bridge the 5-pixel gap after each tab; the two lines below
						// cover 0 to 5 and the farthest tab end to the right edge.
						e.Graphics.DrawLine(pen, rectangle2.Right, size.Height - 1, rectangle2.Right + 5, size.Height - 1);
					}
					e.Graphics.DrawLine(pen, 0, size.Height - 1, 5, size.Height - 1);
					e.Graphics.DrawLine(pen, num, size.Height - 1, base.Width, size.Height - 1);
				}
			}
		}

		/// <summary>
		/// Bottom tabs get an outline with small lower corners that is filled in the menu border
		/// colour only when active. Top tabs, and any RoundedCorners tabs, get rounded upper
		/// corners, filled with TabBackColor when active or light grey otherwise, and outlined
		/// grey. Side tabs in other styles get no border.
		/// </summary>
		protected void paintTabBorder(Graphics gr, Rectangle tabRect, bool isActiveTab)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			if (this.tabsAlignment == TabAlignment.Bottom)
			{
				graphicsPath.AddLine(tabRect.Left, tabRect.Top + 1, tabRect.Left, tabRect.Bottom - 3);
				graphicsPath.AddArc(tabRect.Left, tabRect.Bottom - 3, 2, 2, 180f, -90f);
				graphicsPath.AddLine(tabRect.Left + 2, tabRect.Bottom - 1, tabRect.Right - 3, tabRect.Bottom - 1);
				graphicsPath.AddArc(tabRect.Right - 3, tabRect.Bottom - 1, 2, 2, 270f, -90f);
				graphicsPath.AddLine(tabRect.Right - 1, tabRect.Bottom - 3, tabRect.Right - 1, tabRect.Top + 1);
				if (isActiveTab)
				{
					graphicsPath.AddLine(tabRect.Right, tabRect.Top - 1, tabRect.Left + 1, tabRect.Top - 1);
					using (Brush brush = new SolidBrush(ThemeManager.Instance.ActiveTheme.MenuColors.MenuBorder))
					{
						gr.FillPath(brush, graphicsPath);
					}
				}
			}
			else if (this.tabsAlignment == TabAlignment.Top || this.tabDisplayStyle == TabDisplayStyle.RoundedCorners)
			{
				graphicsPath.StartFigure();
				graphicsPath.AddLine(tabRect.Left, tabRect.Bottom, tabRect.Left, tabRect.Top + 8);
				graphicsPath.AddArc(tabRect.Left, tabRect.Top + 1, 7, 7, 180f, 90f);
				graphicsPath.AddLine(tabRect.Left + 4, tabRect.Top + 1, tabRect.Right - 6, tabRect.Top + 1);
				graphicsPath.AddArc(tabRect.Right - 8, tabRect.Top + 1, 7, 7, 270f, 90f);
				graphicsPath.AddLine(tabRect.Right - 1, tabRect.Top + 8, tabRect.Right - 1, tabRect.Bottom);
				graphicsPath.CloseFigure();
				if (isActiveTab)
				{
					graphicsPath.AddLine(tabRect.Right, tabRect.Bottom, tabRect.Left, tabRect.Bottom);
					using (Brush brush2 = new SolidBrush(this.TabBackColor))
					{
						gr.FillPath(brush2, graphicsPath);
					}
					using (Pen pen = new Pen(Color.FromArgb(215, 215, 215)))
					{
						gr.DrawPath(pen, graphicsPath);
					}
				}
				else
				{
					using (Brush brush3 = new SolidBrush(Color.FromArgb(225, 225, 225)))
					{
						gr.FillPath(brush3, graphicsPath);
					}
					using (Pen pen2 = new Pen(Color.FromArgb(215, 215, 215)))
					{
						gr.DrawPath(pen2, graphicsPath);
					}
				}
			}
			graphicsPath.Dispose();
		}

		/// <summary>
		/// Reserves the tab strip on the chosen edge from the unscaled TabSize; any other alignment
		/// value leaves Padding as it is.
		/// </summary>
		private void setPadding()
		{
			switch (this.tabsAlignment)
			{
			case TabAlignment.Bottom:
				this.Padding = new Padding(0, 0, 0, this.tabSize.Height);
				break;
			case TabAlignment.Top:
				this.Padding = new Padding(0, this.tabSize.Height, 0, 0);
				break;
			case TabAlignment.Left:
				this.Padding = new Padding(this.tabSize.Width, 0, 0, 0);
				break;
			case TabAlignment.Right:
				this.Padding = new Padding(0, 0, this.tabSize.Width, 0);
				break;
			default:
				return;
			}
		}

		/// <summary>
		/// Activates the panel held in the item's Tag, then relayouts, since DropDown style and
		/// overflow scrolling depend on the current panel.
		/// </summary>
		private void contextMenuTabSelect_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem.Tag is SwitchPanel)
			{
				base.ActivatePanel(e.ClickedItem.Tag as SwitchPanel);
			}
			base.PerformLayout();
		}

		/// <summary>
		/// Creates the menu and the tooltip under components, so Dispose frees them, and wires the
		/// menu's ItemClicked to panel activation.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ControlPanelTabSwitcher));
			this.contextMenuTabSelect = new ContextMenuStripEx(this.components);
			this.toolTip = new ToolTip(this.components);
			base.SuspendLayout();
			this.contextMenuTabSelect.Name = "contextMenuTabSelect";
			componentResourceManager.ApplyResources(this.contextMenuTabSelect, "contextMenuTabSelect");
			this.contextMenuTabSelect.ItemClicked += new ToolStripItemClickedEventHandler(this.contextMenuTabSelect_ItemClicked);
			componentResourceManager.ApplyResources(this, "$this");
			base.AutoScaleMode = AutoScaleMode.Dpi;
			base.Name = "ControlPanelTabSwitcher";
			base.ResumeLayout(false);
		}
	}
}
