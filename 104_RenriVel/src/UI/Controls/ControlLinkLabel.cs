/*
 * Paints Text as a flow of plain runs and link ranges taken from Links, where each link covers
 * From to From+Length of Text, and turns mouse and keyboard input on those ranges into events.
 * OnPaint lays the runs out through drawTextBlock and records the rectangle of every drawn link
 * fragment in linksRectangles. OnMouseMove and OnMouseDown hit-test only those rectangles, so
 * hover, click, selection and drag all follow the last paint. In multi-line mode words wrap, and
 * OnLayout and GetPreferredSizeInternal use getLastLinkLocation to find where the text ends, then
 * choose scrollbar visibility and a height capped at MaxLines.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI;
using WinApi;
using System.Runtime.InteropServices;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlScrollbar;
using RenriVel.Storage.Application.Contact;

namespace RenriVel.UI.Controls
{
	public partial class ControlLinkLabel : PreferredSizeControl
	{
		/// <summary>
		/// Both events carry activeLink, so a press or double click counts only after OnMouseMove
		/// has marked a link as hovered.
		/// </summary>
		public event EventHandler<ControlLinkClickedEventArgs> LinkClicked;
		public event EventHandler<ControlLinkClickedEventArgs> LinkDoubleClicked;
		public event EventHandler<ControlLinkHoveredEventArgs> LinkHovered;
		/// <summary>
		/// Raised only from checkPlusButton, when the result of isPlusButtonNecessary changes;
		/// StoppedNeedingPlusButton covers the reverse transition.
		/// </summary>
		public event EventHandler StartedToNeedPlusButton;
        public event EventHandler StoppedNeedingPlusButton;
        /// <summary>
        /// BeginLinkDrag fires once the pointer has moved a system drag distance with the left
        /// button held over a link; LinkCopy receives the copy arguments before their TextToCopy is
        /// put on the clipboard on Ctrl+C.
        /// </summary>
        public event EventHandler<ControlLinkBeginDrag> BeginLinkDrag;
        public event EventHandler<ControlLinkCopyEventArgs> LinkCopy;
        
        /// <summary>
        /// Read only by layout and preferred-size code; setting MaxLines, UseLinkColorForText or
        /// LinkColor does not invalidate, so the change shows on the next layout or paint.
        /// </summary>
        private int maxLines = 5;
        private bool useLinkColorForText = true;
        private Color linkColor = System.Drawing.Color.Blue;

        const int WM_MOUSEWHEEL = 0x020A;

		/// <summary>
		/// Underlined copy of Font used for the hovered link and rebuilt in OnFontChanged;
		/// measuring uses it too, so the hovered link's measured width matches the painted one.
		/// </summary>
		private Font fontUnderlined;
		/// <summary>
		/// Location of the last left press that selected rather than clicked; OnMouseMove measures
		/// the drag distance from it.
		/// </summary>
		private Point lastClickLocation;
		/// <summary>
		/// Backing store for Text; it stays null until assigned, and painting and multi-line layout
		/// skip null text.
		/// </summary>
		private string text = null;
		// Mono's X11 window creation refuses a null caption, which Windows takes: an unset Text goes as an empty one.
		protected override CreateParams CreateParams
		{
			get { CreateParams cp = base.CreateParams; cp.Caption ??= ""; return cp; }
		}
		/// <summary>
		/// Text colour for the selected link drawn on the Highlight background, recomputed from
		/// LinkColor at each paint.
		/// </summary>
		private Color invertedColor;
		private LinkSelectionBehavior linkSelectionBehavior = LinkSelectionBehavior.SelectLinkWithLeftLink;
		/// <summary>
		/// Rectangles of the link fragments drawn in the last paint, each mapped to its Link; a
		/// link wrapped over several lines owns several keys.
		/// </summary>
		private Dictionary<Rectangle, Link> linksRectangles = new Dictionary<Rectangle, Link>();
		/// <summary>
		/// activeLink is the link under the pointer, drawn underlined; selectedLink is the one
		/// chosen by a left press, drawn highlighted; activeLinkRectangle is the hovered fragment.
		/// </summary>
		private Link activeLink = null;
		private Link selectedLink = null;
		private Rectangle activeLinkRectangle = new Rectangle();

		/// <summary>
		/// Last state reported through the plus-button events, so those events fire only when it
		/// changes.
		/// </summary>
		private bool plusButtonToBeShown = false;
		
		private bool multiLine = false;
		private ToolTipHelper toolTipHelper;

        /// <summary>
        /// Last pointer position handled by OnMouseMove, used to drop moves that do not change the
        /// position.
        /// </summary>
        private Point lastMousePosition = new Point();

        /// <summary>
        /// Height from the last multi-line measurement at a real width; it is returned when a
        /// proposed width of 1 or less is requested.
        /// </summary>
        private int cachedPreferredHeight = 0;

		/// <summary>
		/// Link ranges are laid out in collection order; adding or removing through the collection
		/// repaints the control.
		/// </summary>
		public LinkCollection Links;

		/// <summary>
		/// Nesting depth of BeginUpdate calls; painting happens only at zero, so each BeginUpdate
		/// needs a matching EndUpdate.
		/// </summary>
		private int beginUpdateCounter = 0;

		/// <summary>
		/// Determines whether PreferredSize should automatically resize according to the Text of the control. 
		/// </summary>
		[DefaultValue(false)]
		public override bool AutoSize
		{
			get
			{
				return base.AutoSize;
			}
			set
			{
				base.AutoSize = value;
				// The preferred size is reset so that it is worked out again under the new
				// AutoSize setting.
				ResetPreferredSize();
			}
		}

		/// <summary>
		/// Text of the ControlLinkLabel. It can contain any text with or without HTML-style tags. 
		/// </summary>
		[Browsable(true)]
		[Localizable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text 
		{
			get
			{
				return text;
			}
			set 
			{
				// Without a window handle only the value is stored.
				text = value;

				if (IsHandleCreated)
				{
					checkPlusButton();

					// The old selection is dropped because its range referred to the previous
					// text.
					selectedLink = null;

					this.ResetPreferredSize();
                    if (this.DrawingEnabled)
                        Invalidate();
				}
			}
		}

		public bool DrawingEnabled
		{
			get
			{
				if (beginUpdateCounter == 0)
					return true;
				return false;
			}
		}

		[Browsable(true)]
		[DefaultValue(false)]
		public bool MultiLine
		{
			get
			{
				return multiLine;
			}
			set
			{
				multiLine = value;
				if (IsHandleCreated)
				{
                    // Single-line text never scrolls, so the scrollbar is hidden at once;
                    // switching multi-line on leaves its visibility to OnLayout.
                    if (multiLine == false)
                        vScrollBar.Visible = false;

					checkPlusButton();

					if (AutoSize)
						ResetPreferredSize();

                    if (DrawingEnabled)
                        Invalidate();
				}
			}
		}


        [DefaultValue(5)]
        public int MaxLines
        {
            get { return maxLines; }
            set { maxLines = value; }
        }

        [Browsable(true)]
        [DefaultValue(LinkSelectionBehavior.SelectLinkWithLeftLink)]
        public LinkSelectionBehavior LinkSelectionBehavior
        {
            get
            {
                return linkSelectionBehavior;
            }
            set 
            {
                linkSelectionBehavior = value;
            }
        }

        [DefaultValue(true)]
        public bool UseLinkColorForText
        {
            get
            {
                return useLinkColorForText;
            }
            set
            {
                useLinkColorForText = value;
            }
        }

        [DefaultValue(typeof(Color), "Blue")]
        public System.Drawing.Color LinkColor
        {
            get
            {
                return linkColor;
            }
            set
            {
                linkColor = value;
            }
        }

		public ControlLinkLabel()
		{
			// Creates vScrollBar and toolTip first; the ToolTipHelper below wraps that toolTip.
			InitializeComponent();

			// intialize control
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			// UserPaint with AllPaintingInWmPaint makes OnPaint draw everything. ResizeRedraw
			// repaints on any size change because wrapping depends on width. Selectable lets the
			// control take focus, which Ctrl+C copying and OnLeave rely on.
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.Selectable, true);

			fontUnderlined = FontCache.CreateFont(this.Font, FontStyle.Underline);

			linkSelectionBehavior = LinkSelectionBehavior.SelectLinkWithLeftLink;

			Links = new LinkCollection(this);
			linksRectangles = new Dictionary<Rectangle, Link>();

			toolTipHelper = new ToolTipHelper(toolTip, this);
		}

		protected override void WndProc(ref Message m)
		{
            // this fixes bug where scrollbars ignore mouse wheel
			if (m.Msg == WM_MOUSEWHEEL)
			{
                // Wheel messages go to the scrollbar only while it is visible, and the base still
                // handles them afterwards.
                if(vScrollBar.Visible)
                    Win32.SendMessage(vScrollBar.Handle, m.Msg, m.WParam, m.LParam);
			}
			base.WndProc(ref m);
		}

		public void BeginUpdate()
		{
			beginUpdateCounter++;
		}

		public void EndUpdate()
		{
			// Repaints once the outermost EndUpdate brings the counter back to zero; inner calls
			// only decrement it.
			beginUpdateCounter--;

            if (DrawingEnabled)
                Invalidate();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			// The underlined font and the plus-button state both depend on the font size, so both
			// are rebuilt before the repaint.
			fontUnderlined = FontCache.CreateFont(this.Font, FontStyle.Underline);

			checkPlusButton();

			Invalidate();

			base.OnFontChanged(e);
		}

		/// <summary>
		/// Compares the current need for the plus button with the last reported state. It raises
		/// StartedToNeedPlusButton on a change from false to true and StoppedNeedingPlusButton on a
		/// change from true to false; a repeated call with no change raises nothing.
		/// </summary>
		private void checkPlusButton()
		{
			bool plusbtnnec = isPlusButtonNecessary();
			if ((plusButtonToBeShown == false) && (plusbtnnec == true))
			{
				if (StartedToNeedPlusButton != null)
					StartedToNeedPlusButton(this, EventArgs.Empty);
			}
			else if ((plusButtonToBeShown == true) && (plusbtnnec == false))
			{
				if (StoppedNeedingPlusButton != null)
					StoppedNeedingPlusButton(this, EventArgs.Empty);
			}
			plusButtonToBeShown = plusbtnnec;
		}

		private bool isPlusButtonNecessary()
		{
            // Multi-line mode always reports the plus button as needed, whatever the text.
            if (multiLine == true)
                return true;

			// Empty or whitespace-only text, or a link reaching past the end of Text, never needs
			// the button; the range check also keeps getLastLinkLocation from taking out-of-range
			// substrings.
			if (Text == null || Text.Trim() == String.Empty || areAllLinkRangesValid() == false)
				return false;

            // This point is reached only in single-line mode, where drawTextBlock only advances X,
            // so the width test decides. For example, text ending at X 260 in a 251-pixel client
            // area with no scrollbar needs the button.
            Point lastLinkLocation = getLastLinkLocation(this.ClientSize, vScrollBar.Visible);
  
			if ((lastLinkLocation.Y > 0) || (lastLinkLocation.X > this.ClientSize.Width - (vScrollBar.Visible ? vScrollBar.Width : 0)))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Lays out the whole Text in measure-only mode and returns where it ends. It uses the same
		/// run order and fonts as OnPaint, inside a box of the given width (less the scrollbar if
		/// that is assumed visible) and 10000 pixels tall. Callers treat the returned Y as the top
		/// of the last line.
		/// </summary>
		private Point getLastLinkLocation(Size clientSize, bool scrollbarVisibility)
		{
			int lastlinkend = 0;
			// The 10000-pixel height keeps measurement from stopping at the visible bottom, so the
			// end of the full text is reached.
			Size cnt = new Size(clientSize.Width - (scrollbarVisibility ? vScrollBar.Width : 0), 10000);
    
			string txt = Text;
			Font f = null;
			Point p = new Point(0, 0);

			List<Rectangle> filledrects;
			// Starts at (-1,-1), so with no links and no trailing text X is not 0 and the result
			// stays (0,0) without a line being subtracted.
			Point cur = new Point(-1, -1);
            Graphics gfx = CreateGraphics();

            try
            {
                foreach (Link link in Links)
                {
                    // Plain text between the previous link's end and this link's From is measured
                    // first; when links touch or overlap, the gap is skipped.
                    if (lastlinkend < link.From)
                    {
                        drawTextBlock(gfx, cnt, this.Font, txt.Substring(lastlinkend, link.From - lastlinkend), this.ForeColor, false, true, ref p, out cur, out filledrects);
                        p = cur;
                    }

                    // The hovered link is measured in the underlined font, as OnPaint draws it.
                    if (link == activeLink)
                        f = fontUnderlined;
                    else
                        f = this.Font;

                    drawTextBlock(gfx, cnt, f, txt.Substring(link.From, link.Length), this.ForeColor, false, true, ref p, out cur, out filledrects);
                    p = cur;

                    lastlinkend = link.From + link.Length;
                }

                if (lastlinkend < this.Text.Length)
                {
                    drawTextBlock(gfx, cnt, this.Font, txt.Substring(lastlinkend), this.ForeColor, false, true, ref p, out cur, out filledrects);
                    p = cur;
                }
            }
            finally
            {
                if(gfx != null)
                    gfx.Dispose();

                gfx = null;
            }
            

			// When the text ends exactly at a line break, X is 0 and Y already points at an empty
			// next line, so one line is taken back to report the top of the last occupied line.
			if (cur.X == 0)
				p.Y -= this.Font.Height;

			return p;
		}

		private Color invertColor(Color clr)
		{
			// A light colour, with every channel above 127, gets WindowText and any other colour
			// gets HighlightText. For example, Blue (0,0,255) fails the test and gives
			// HighlightText.
			if (clr.R > 127 && 
				clr.G > 127 &&
				clr.B > 127)
				return SystemColors.WindowText;
			else
                return SystemColors.HighlightText;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			// The right button always raises LinkClicked for the hovered link, and in
			// ClickWithLeftLink mode the left button does too; in the other modes, Custom
			// included, a left press selects instead.
			if (e.Button == MouseButtons.Right || (linkSelectionBehavior == LinkSelectionBehavior.ClickWithLeftLink && e.Button == MouseButtons.Left))
			{
				if (LinkClicked != null && activeLink != null)
				{
					LinkClicked(this, new ControlLinkClickedEventArgs(e, activeLink));
				}
			}
			else
			{
				if (e.Button == MouseButtons.Left)
				{
					// Saved as the origin for the drag threshold in OnMouseMove.
					lastClickLocation = e.Location;

					// The selection is cleared and set again only if the press lands in a painted
					// link rectangle, so a press on plain text deselects.
					selectedLink = null;
					foreach (Rectangle rect in linksRectangles.Keys)
					{
						if (rect.Contains(e.Location))
						{
							selectedLink = linksRectangles[rect];
							break;
						}
					}

					Invalidate();
				}
			}
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);

			// Raised only while a link is hovered, whatever the button or LinkSelectionBehavior.
			if (LinkDoubleClicked != null && activeLink != null)
				LinkDoubleClicked(this, new ControlLinkClickedEventArgs(e, activeLink));
		}

		/// <summary>
		/// Lays out one run of text in a single font and colour from startlocation, adds rectangles
		/// of the drawn pieces to filledrects and returns the end point in endlocation. In
		/// single-line mode the run stays on one line, clipped with an ellipsis at the right edge.
		/// In multi-line mode it grows a prefix word by word while it fits the remaining width;
		/// when the next word would overflow, it draws the fitting prefix, removes it from str and
		/// moves to the start of the next line. With onlymeasure nothing is drawn and no rectangles
		/// are collected.
		/// </summary>
		private bool drawTextBlock(Graphics g, Size blocksize, Font drawfont, string str, Color color,
			bool selected, bool onlymeasure, ref Point startlocation, out Point endlocation, out List<Rectangle> filledrects)
		{
			List<Rectangle> rects = new List<Rectangle>();
			int wordStart = 0;
			Point location = startlocation;
			Size strSize;

			if (multiLine == false)
			{
				// Single-line width is measured without a limit, so X advances by the full text
				// width even where the drawn text is cut with an ellipsis; this lets
				// isPlusButtonNecessary detect overflow.
				strSize = TextRenderer.MeasureText(g, str, drawfont, new Size(int.MaxValue, int.MaxValue), System.Windows.Forms.TextFormatFlags.NoPadding | System.Windows.Forms.TextFormatFlags.NoPrefix);
				if (!onlymeasure)
				{
					if (selected)
						g.FillRectangle(SystemBrushes.Highlight, new Rectangle(location, strSize));

					TextRendererEx.DrawText(g, str, drawfont, new Rectangle(location.X, location.Y, blocksize.Width - location.X, blocksize.Height - location.Y),
						color, System.Windows.Forms.TextFormatFlags.NoPadding | System.Windows.Forms.TextFormatFlags.NoPrefix | System.Windows.Forms.TextFormatFlags.EndEllipsis | System.Windows.Forms.TextFormatFlags.SingleLine | System.Windows.Forms.TextFormatFlags.VerticalCenter);
					rects.Add(new Rectangle(location.X, location.Y, strSize.Width, drawfont.Height));
				}

				location.X += strSize.Width;

				endlocation = location;
				filledrects = rects;
				return true;

			}
			// One line advance, in pixels, equals the font height.
			int spacesize = drawfont.Height;
			endlocation = location;
			bool breakloop = false;

			// At the start of a line leading whitespace is trimmed; with an empty char array,
			// TrimStart removes white-space characters.
			if (location.X == 0)
				str = str.TrimStart(new char[] { });

			while (true)
			{
				// index is the next space at or after wordStart, or the end of the string;
				// str.Substring(0, index) is the candidate line, made of every word that fitted so
				// far plus the next one.
				int index = str.IndexOf(' ', wordStart);
				if (index < 0)
					index = str.Length;

				strSize = TextRenderer.MeasureText(g, str.Substring(0, index), drawfont,
					new Size(blocksize.Width - location.X, blocksize.Height - location.Y), System.Windows.Forms.TextFormatFlags.NoPadding | System.Windows.Forms.TextFormatFlags.NoPrefix);

				// The candidate does not fit: it is either wider than the space left on this line,
				// or measuring returned an empty size for a non-empty prefix.
				if ((strSize.IsEmpty && index != 0) || (strSize.Width > blocksize.Width - location.X))
				{
					// end of string measure

					if (index == str.Length && location.Y > blocksize.Height)
						breakloop = true;
					else
					{
						// A first word too wide even for an empty line is taken whole, since
						// moving to another line would never make it fit.
						if (location.X == 0 && wordStart == 0)
						{
							wordStart = index + 1;
							if (wordStart > str.Length) // IndexOf may return one charachter further the string
								wordStart--;
						}

						// draw the part until the last fitting space
						if (!onlymeasure && wordStart > 0)
						{
							if (selected && wordStart > 0)
								g.FillRectangle(SystemBrushes.Highlight, new Rectangle(location, strSize));

							TextRendererEx.DrawText(g, str.Substring(0, wordStart), drawfont, location,
								color, System.Windows.Forms.TextFormatFlags.NoPadding | System.Windows.Forms.TextFormatFlags.NoPrefix);
							rects.Add(new Rectangle(location.X, location.Y, strSize.Width, spacesize));
						}
						// Example: with 50 pixels left, take "ab cd", where "ab" measures 30 and
						// "ab cd" measures 70. The first pass sets wordStart to 3, the second pass
						// overflows, so "ab " stays on this line and "cd" starts the next.
						str = str.Substring(wordStart);

						location.X = 0;
						location.Y += spacesize;

						// If nothing fitted on a partly used line, the whole run starts on the
						// next line, and startlocation is moved there so the caller sees where the
						// run really began.
						if (wordStart == 0)
							startlocation = location;

						wordStart = 0;

						endlocation = location;
					}
				}
				else if (index == str.Length)
				{
					// measure the complete string to the end and do it.
					if (!onlymeasure)
					{
						if (selected && str.Length > 0)
							g.FillRectangle(SystemBrushes.Highlight, new Rectangle(location, strSize));

						TextRendererEx.DrawText(g, str.Substring(0, str.Length), drawfont, location,
							color, System.Windows.Forms.TextFormatFlags.NoPadding | System.Windows.Forms.TextFormatFlags.NoPrefix);
						rects.Add(new Rectangle(location.X, location.Y, strSize.Width, spacesize));
					}
					// The whole remaining text fits, so the loop ends with X advanced past it on
					// the current line.
					breakloop = true;

					location.X += strSize.Width;

				}
				else
				{
					// The prefix up to this space fits, so the space is included and the next word
					// is tried as well.
					wordStart = index + 1;
				}

				if (breakloop)
					break;
			}
			endlocation = location;
			filledrects = rects;
			return breakloop;
		}

		/// <summary>
		/// True when every link ends inside text; a single link with From + Length beyond the end
		/// makes painting and measuring skip the text entirely.
		/// </summary>
		private bool areAllLinkRangesValid()
		{
			foreach (Link Link in Links)
			{
				if (Link.From + Link.Length > text.Length)
					return false;
			}
			return true;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Recomputed on every paint because a LinkColor change does not invalidate.
			invertedColor = invertColor(this.linkColor);
			Graphics gfx = e.Graphics;

			base.OnPaint(e);

			// Nothing is drawn while updates are suspended or while any link range runs past the
			// end of the text.
			if (Text == null || DrawingEnabled == false || areAllLinkRangesValid() == false)
				return;

			int firstindex = 0;
			// Link rectangles are rebuilt from scratch on each full paint, so hit-testing follows
			// the latest layout.
			linksRectangles.Clear();

			Font f;
			// Content starts above the top by the scroll value, so scrolling shifts every line up.
			Point loc = new Point(0, vScrollBar.Visible ? -vScrollBar.Value : 0);

			// This local list receives the rectangles from each drawTextBlock call and hides the
			// Links field, so the collection is reached through this.Links.
			List<Rectangle> Links;
			Point end;

			foreach (Link link in this.Links)
			{
				if (firstindex < link.From)
				{
					// Plain text between links uses LinkColor when UseLinkColorForText is set, and
					// ForeColor otherwise.
					drawTextBlock(gfx, this.ClientSize, this.Font, Text.Substring(firstindex, link.From - firstindex), useLinkColorForText ? this.linkColor : this.ForeColor, false, false, ref loc, out end, out Links);
					loc = end;
				}

				bool isSelectedLink = (link == selectedLink);

				// A selected link is drawn on the Highlight background in the inverted colour; a
				// hovered link is underlined.
				System.Drawing.Color foreColor = isSelectedLink ? invertedColor : linkColor;
				f = (link == activeLink) ? fontUnderlined : this.Font;

				string linkstr = Text.Substring(link.From, link.Length);

			    // Link text wraps inside the client width less the scrollbar and 2 extra pixels
			    // when the scrollbar is shown.
			    Size bounds = new Size(this.ClientSize.Width - (vScrollBar.Visible ? vScrollBar.Width + 2 : 0), this.ClientSize.Height);

				drawTextBlock(gfx, bounds, f, linkstr, foreColor, isSelectedLink, false, ref loc, out end, out Links);

				loc = end;

				// create links rectangles hashtable
				foreach (Rectangle r in Links)
					linksRectangles.Add(r, link);

				firstindex = link.From + link.Length;
			}

			if (firstindex < this.Text.Length)
			{
				drawTextBlock(gfx, this.ClientSize, this.Font, Text.Substring(firstindex), useLinkColorForText ? this.linkColor : this.ForeColor, false, false, ref loc, out end, out Links);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

            // Moves that report the previous position are ignored, so hover events, the tooltip
            // and repaints run only on real movement.
            if (lastMousePosition == e.Location)
                return;

            lastMousePosition = e.Location;

			bool linkhit = false;
			Link oldActiveLink = activeLink;

			// The hovered rectangle is reset before hit-testing, so it stays empty when the
			// pointer is over no link.
			activeLinkRectangle = Rectangle.Empty;

			foreach (Rectangle rect in linksRectangles.Keys)
			{
				if (rect.Contains(e.Location))
				{
                    activeLinkRectangle = rect;
					// activeLink is replaced here, while oldActiveLink keeps the previous value
					// for the change test below.
					activeLink = linksRectangles[rect];
					linkhit = true;
					break;
				}
			}

			if (linkhit)
			{
				if (e.Button == MouseButtons.Left && BeginLinkDrag != null)
				{
					// A drag starts when the pointer is at least the system drag size away from
					// the last left press on either axis. Hover is then reported with a null link,
					// the tooltip is hidden and activeLink is kept for the drag.
					if (Math.Abs(lastClickLocation.X - e.X) >= SystemInformation.DragSize.Width ||
						Math.Abs(lastClickLocation.Y - e.Y) >= SystemInformation.DragSize.Height)
					{
						if (LinkHovered != null)
							LinkHovered(this, new ControlLinkHoveredEventArgs(e, null, activeLinkRectangle));

						toolTipHelper.Hide();

						BeginLinkDrag(this, new ControlLinkBeginDrag(activeLink));

						return;
					}
				}

				// Hover events, the tooltip and the cursor change run only when the pointer enters
				// a different link, not on every move inside the same one.
				if (oldActiveLink != activeLink)
				{
					if (LinkHovered != null)
						LinkHovered(this, new ControlLinkHoveredEventArgs(e, activeLink, activeLinkRectangle));

					// The tooltip appears at the top-left of the hovered fragment, or is hidden
					// for a link without tooltip text.
					if (!string.IsNullOrEmpty(activeLink.ToolTipText))
						toolTipHelper.Show(activeLink.ToolTipText, activeLinkRectangle.Left, activeLinkRectangle.Top);
					else
						toolTipHelper.Hide();

					Cursor = CommonUIUtils.HandCursor;
					Invalidate();
				}
			}
			else if (oldActiveLink != null)
			{
				// Moving off every link after hovering one reports a null link with an empty
				// rectangle and clears the hover state.
				if (LinkHovered != null)
					LinkHovered(this, new ControlLinkHoveredEventArgs(e, null, Rectangle.Empty));

				toolTipHelper.Hide();

				Cursor = System.Windows.Forms.Cursors.Arrow;

				activeLink = null;
				Invalidate();
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			// The tooltip is kept while the pointer is still inside the hovered rectangle shrunk
			// by one pixel on every side.
			Rectangle r = activeLinkRectangle;
			r.Inflate(-1, -1);
			if (!r.Contains(PointToClient(MousePosition)))
			{
				toolTipHelper.Hide();
			}

			if (activeLink != null)
			{
				activeLink = null;
				Cursor = System.Windows.Forms.Cursors.Arrow;
				Invalidate();

				if (LinkHovered != null)
				{
					// A mouse event is built from the current buttons and pointer position,
					// because the leave event carries no coordinates.
					Point mpos = PointToClient(MousePosition);
					LinkHovered(this, new ControlLinkHoveredEventArgs(new MouseEventArgs(
						MouseButtons, 0, mpos.X, mpos.Y, 0), null, Rectangle.Empty));
				}
			}
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);

			// Losing focus drops the selection highlight.
			if (selectedLink != null)
			{
				selectedLink = null;
				Invalidate();
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			if(e.KeyCode == Keys.C && e.Modifiers == Keys.Control)
			{
				// The selection is copied only if its link is still in Links. The copy arguments
				// go to LinkCopy handlers first, and nothing reaches the clipboard when their
				// TextToCopy is null or empty. A clipboard failure raised as ExternalException is
				// ignored.
				if (selectedLink != null && Links.Contains(selectedLink))
				{
					try
					{
                        ControlLinkCopyEventArgs args = new ControlLinkCopyEventArgs(selectedLink, Text.Substring(selectedLink.From, selectedLink.Length));
                        if (LinkCopy != null)
                            LinkCopy(this, args);

                        if (!string.IsNullOrEmpty(args.TextToCopy))
                            Clipboard.SetText(args.TextToCopy);
					}
					catch (ExternalException)
					{
						// Clipboard problem    
					}
				}
			}
		}

		protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
		{
			base.OnPreviewKeyDown(e);

			if(e.KeyCode == Keys.C && e.Modifiers == Keys.Control)
			{
				// Marking Ctrl+C as an input key lets it reach OnKeyDown as a normal key press.
				e.IsInputKey = true;
			}
		}
        
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);

			int fontHeight = this.Font.Height;

            // The scrollbar runs along the full right edge; a small step scrolls one line and a
            // large step scrolls one control height.
            vScrollBar.Height = Height;
            vScrollBar.Location = new System.Drawing.Point(Width - vScrollBar.Width, 0);
            vScrollBar.SmallChange = fontHeight;
            vScrollBar.LargeChange = Height;

			// Single-line mode stops here and leaves the scrollbar alone, since the MultiLine
			// setter has already hidden it.
			if (multiLine == false)
				return;

			if (Text == null || Text.Trim() == String.Empty || areAllLinkRangesValid() == false)
			{
                vScrollBar.Visible = false;
				return;
			}
			
			Point End;

            bool scrollbarvisible = vScrollBar.Visible;
            bool finished = true;

            Graphics gfx = CreateGraphics();

            // Scrollbar visibility and text width depend on each other, because showing the
            // scrollbar narrows the text and can add lines. Measuring therefore repeats under the
            // new assumption until visibility stops changing.
            do
            {
                finished = true;
                End = getLastLinkLocation(this.ClientSize, scrollbarvisible);

                // End.Y is the top of the last line. For example, with MaxLines 5 and a 15-pixel
                // font the scrollbar shows once the last line starts below 60, which is from the
                // sixth line on.
                bool newvisvalue = (End.Y > (((maxLines - 1) * fontHeight))); 
                if (newvisvalue != scrollbarvisible)
                {
                    finished = false;
                    scrollbarvisible = newvisvalue;
                }
            } while (!finished);

            vScrollBar.Visible = scrollbarvisible;

            if (scrollbarvisible)
            {
                // The scroll range is the top of the last line plus one line and 3 pixels of
                // margin.
                vScrollBar.Maximum = End.Y + fontHeight + 3;

                //we need to call this because when large change is larger than maximum (which often happens when we get
                //resized to larged size and the control is not using autoresizing) we get disassipated large change that 
                //makes value jump to lower value, make the value valid.
                if (vScrollBar.Value > (vScrollBar.Maximum - vScrollBar.LargeChange - 0))
                    vScrollBar.Value = vScrollBar.Maximum - vScrollBar.LargeChange - 0;
            }

            gfx.Dispose();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// A new size can change wrapping, so the preferred size is recomputed.
			ResetPreferredSize();
		}

		protected override System.Drawing.Size GetPreferredSizeInternal(Size proposedSize)
		{
            // A disposed control can no longer create a Graphics, so it reports an empty size.
            if (this.IsDisposed)
                return Size.Empty;

			int width = 0, height = 0;

			if(multiLine == false)
			{
				// Single-line size is the unwrapped text plus padding, with a width of at least 1.
				width = base.Padding.Horizontal;

				using (Graphics gfx = CreateGraphics())
				{
					System.Drawing.Size sz = TextRenderer.MeasureText(gfx, this.Text, this.Font, Size.Empty, System.Windows.Forms.TextFormatFlags.NoPadding | System.Windows.Forms.TextFormatFlags.NoPrefix);
					height = sz.Height + base.Padding.Vertical;
					width += sz.Width;
				}

				if (width == 0)
					width = 1;
			}
			else
			{
                // A proposed width of 1 or less leaves no usable wrap width, so the last height
                // measured at a real width is reused.
                if (proposedSize.Width <= 1 && this.cachedPreferredHeight != 0)
                {
                    return new Size(0, this.cachedPreferredHeight);
                }


                int fontHeight;
                using (Graphics gfx = CreateGraphics())
                {
                    // The line height comes from measuring a sample string; it is used when the
                    // text is empty or the text ends on the first line.
                    fontHeight = TextRenderer.MeasureText(gfx, "Xy", this.Font, Size.Empty, System.Windows.Forms.TextFormatFlags.NoPadding | System.Windows.Forms.TextFormatFlags.NoPrefix).Height;
                }

				if (Text ==null || Text.Trim()== String.Empty || areAllLinkRangesValid() == false)
				{
					height = fontHeight;
				}
				else
				{
					Point End;

                    // Runs the same visibility loop as OnLayout on local values against the
                    // proposed size instead of the client size; the real scrollbar is left
                    // unchanged.
                    bool scrollbarvisible = vScrollBar.Visible;
                    
                    int fsetValue = this.Font.Height;
                    bool finished = true;
                    do
                    {
                        finished = true;
                        End = getLastLinkLocation(proposedSize, scrollbarvisible);

                        bool newvisvalue = (End.Y > (((maxLines - 1) * fsetValue))); 
                        if (newvisvalue != scrollbarvisible)
                        {
                            finished = false;
                            scrollbarvisible = newvisvalue;
                        }
                    } while (!finished);

					// The height is the top of the last line, capped at MaxLines, plus one line
					// and 3 pixels, and it is cached for narrow-width calls. For example, with
					// MaxLines 5 and font height 15, End.Y 30 gives 30+15+3=48, while End.Y 120 is
					// capped to 60 and gives 78.
					height= this.cachedPreferredHeight = (End.Y == 0) ? fontHeight : (Math.Min(((maxLines - 1) * fsetValue), End.Y) + fsetValue + 3);
				}
			}

			return new System.Drawing.Size(width, height);
		}

		private void vScrollBar_ValueChanged(object sender, System.EventArgs e)
		{
			// Scrolling moves the painted content, so every value change triggers a repaint.
			this.Invalidate();
		}

		private void vScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			// Rounds the new scroll position down to a whole line; for example, font height 15 and
			// NewValue 37 give 30.
			e.NewValue -= e.NewValue % this.Font.Height;
		}
	}
}
