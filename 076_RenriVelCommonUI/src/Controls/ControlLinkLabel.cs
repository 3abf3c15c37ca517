/*
 * Draws a text string in which character ranges from Links act as clickable links, and tracks the
 * link under the pointer (activeLink) and the one last left-clicked (selectedLink). OnPaint walks
 * the text in Links order, drawing the plain gaps and the link ranges through drawTextBlock, and
 * records each drawn link rectangle in linksRectangles. The mouse handlers hit-test against those
 * rectangles, so hover, click and drag only see what the last paint drew. In MultiLine mode
 * drawTextBlock word-wraps, and OnLayout and GetPreferredSizeInternal repeat the same walk through
 * getLastLinkLocation to decide whether the vertical scroll bar is needed within MaxLines.
 * BeginUpdate and EndUpdate bracket bulk changes to hold off painting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Automation.Provider;
using RenriVel.Common.UI.Controls.Automation;
using RenriVel.Common.UI.Controls.ControlLinkLabel.Automation;

namespace RenriVel.Common.UI.Controls.ControlLinkLabel
{
	public class ControlLinkLabel : PreferredSizeControl
	{
		/// <summary>
		/// Docked at the right edge; shown only in MultiLine mode when the text needs more than
		/// MaxLines lines, and its Value is the pixel offset OnPaint scrolls the text by.
		/// </summary>
		private ControlScrollbar.ControlVScrollBar vScrollBar;
		private ToolTip toolTip;

		public event EventHandler<ControlLinkClickedEventArgs> LinkClicked;
		public event EventHandler<ControlLinkClickedEventArgs> LinkDoubleClicked;
		public  event EventHandler<ControlLinkHoveredEventArgs> LinkHovered;
		/// <summary>
		/// Raised by checkPlusButton only when isPlusButtonNecessary turns from false to true;
		/// StoppedNeedingPlusButton covers the opposite transition.
		/// </summary>
		public event EventHandler StartedToNeedPlusButton;
		public event EventHandler StoppedNeedingPlusButton;
		/// <summary>
		/// Raised from OnMouseMove once the left button is held over a link and the pointer has
		/// moved a system drag distance from lastClickLocation.
		/// </summary>
		public event EventHandler<ControlLinkBeginDrag> BeginLinkDrag;
		/// <summary>
		/// Raised on Ctrl+C before the clipboard is written; whatever TextToCopy holds after the
		/// handlers run is what gets copied.
		/// </summary>
		public event EventHandler<ControlLinkCopyEventArgs> LinkCopy; 
		
		const int WM_MOUSEWHEEL=0x020A;

		System.Drawing.Font fontUnderlined;
		/// <summary>
		/// Where the last left button press happened; OnMouseMove measures the drag threshold from
		/// here.
		/// </summary>
		System.Drawing.Point lastClickLocation;

		[DefaultValue(false)]
		public override bool AutoSize
		{
			get { return base.AutoSize; }
			set 
			{
				base.AutoSize = value;
				ResetPreferredSize();
			}
		}
		string text;
		[BrowsableAttribute(true)]
		[LocalizableAttribute(true)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			get { return text; }
			set
			{
				// Before the handle exists only the field is stored; plus-button, selection and
				// size updates wait until the handle is created.
				text=value;

				if (this.IsHandleCreated)
				{
					checkPlusButton();

					// The old selection is dropped because its range may no longer match the new
					// text.
					selectedLink = null;
					ResetPreferredSize();
					if (DrawingEnabled)
						Invalidate();
				}
			}
		}
		// Mono's X11 window creation refuses a null caption, which Windows takes: an unset Text goes as an empty one.
		protected override CreateParams CreateParams
		{
			get { CreateParams cp = base.CreateParams; cp.Caption ??= ""; return cp; }
		}
		/// <summary>
		/// Colour for a selected link's text, drawn over the Highlight fill; recomputed from
		/// linkColor on each paint.
		/// </summary>
		Color invertedColor;
	    LinkSelectionBehavior linkSelectionBehavior;


		/// <summary>
		/// Rebuilt on every paint: maps each rectangle a link occupied to that link, so one wrapped
		/// link can own several rectangles.
		/// </summary>
		System.Collections.Generic.Dictionary<Rectangle, Link> linksRectangles;
		
		/// <summary>
		/// The link under the pointer, set by OnMouseMove; it is drawn underlined and is the target
		/// of right clicks and double clicks.
		/// </summary>
		Link activeLink;
		/// <summary>
		/// The link chosen by a left click; drawn inverted on a Highlight background and copied by
		/// Ctrl+C.
		/// </summary>
		Link selectedLink;
		Rectangle activeLinkRectangle;
		
		bool plusButtonToBeShown;

		bool multiLine;

	    /// <summary>
	    /// Line limit before the scroll bar appears: it is shown once the last text position lies
	    /// below (MaxLines - 1) font heights, e.g. 5 lines at 13 px means below 52 px.
	    /// </summary>
	    [DefaultValue(5)]
		public int MaxLines
		{
			get { return this.maxLines; }
			set { this.maxLines = value; }
		}
	    int maxLines = 5;


		[BrowsableAttribute(true)]
		[DefaultValue(false)]
		public bool MultiLine
		{
			get { return multiLine; }
			set
			{
				multiLine = value;

				if (this.IsHandleCreated)
				{
					// Single-line mode never scrolls, so the bar is hidden at once; turning
					// MultiLine on leaves its visibility to the next OnLayout.
					if (!this.multiLine)
						this.vScrollBar.Visible = false;

					checkPlusButton();

					if (this.AutoSize)
						ResetPreferredSize();
					if (DrawingEnabled)
						Invalidate();
				}
			}
		}


        [BrowsableAttribute(true)]
        [DefaultValue(LinkSelectionBehavior.SelectLinkWithLeftLink )]
        public LinkSelectionBehavior LinkSelectionBehavior
        {
            set { this.linkSelectionBehavior = value; }
            get { return this.linkSelectionBehavior; }
        }

       
		/// <summary>
		/// Used to ignore repeated mouse-move notifications at an unchanged position.
		/// </summary>
		Point lastMousePosition;
		/// <summary>
		/// Last multi-line height from GetPreferredSizeInternal, returned when the proposed width
		/// is 1 or less.
		/// </summary>
		int cachedPreferredHeight;

		#region Links Property


		

		/// <summary>
		/// Ranges into Text, drawn in collection order; this collection invalidates the control
		/// when links are added, inserted or removed.
		/// </summary>
		public LinkCollection Links;

	    [DefaultValue(true)]
		public bool UseLinkColorForText
		{
			get { return this.useLinkColorForText; }
			set { this.useLinkColorForText = value; }
		}
	    /// <summary>
	    /// Set on font changes so the next multi-line preferred-size call remeasures fontHeight.
	    /// </summary>
	    bool fontHeightDirty = true;
		int fontHeight;
	    bool useLinkColorForText = true;

	    [DefaultValue(typeof(Color), "Blue")]
		public Color LinkColor
		{
			get { return this.linkColor; }
			set { this.linkColor = value; }
		}
	    Color linkColor = Color.Blue;

		#endregion

		

		/// <summary>
		/// Nesting depth of BeginUpdate; painting is skipped while it is above zero.
		/// </summary>
		private int beginUpdateCounter;

		public ControlLinkLabel()
			: base()
		{
			InitializeComponent();
			
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			// Selectable lets the control take focus, which the Ctrl+C copy in OnKeyDown depends
			// on.
			this.SetStyle(ControlStyles.Selectable, true);
			
			// Underlined copy of the current Font for the hovered link; OnFontChanged replaces it.
			fontUnderlined = FontCache.CreateFont(this.Font, FontStyle.Underline);
            this.linkSelectionBehavior = LinkSelectionBehavior.SelectLinkWithLeftLink;

			this.Links = new LinkCollection(this);

			this.linksRectangles = new Dictionary<Rectangle, Link>();

			this.toolTipHelper = new ToolTipHelper(this.toolTip, this);
		}

	    /// <summary>
	    /// Clicks <paramref name="link"/> as a left click on it would (for UI Automation's Invoke).
	    /// </summary>
	    public void PerformClick(Link link)
	    {
	        LinkClicked?.Invoke(this, new ControlLinkClickedEventArgs(new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0), link));
	    }

	    protected override IRawElementProviderSimple GetUIAutomationProvider()
	    {
	        return new ControlLinkLabelAutomationProvider(this);
	    }

	    protected override void WndProc(ref Message m)
		{
			// The wheel message is passed to the visible scroll bar so it scrolls the text, and it
			// still goes on to base processing afterwards.
			if (m.Msg == WM_MOUSEWHEEL)
			{
				if (this.vScrollBar.Visible)
				{
					WinApi.Win32.SendMessage(this.vScrollBar.Handle, m.Msg, m.WParam, m.LParam);
				}
			}

			base.WndProc(ref m);
		}

		/// <summary>
		/// Calls nest, and each one must be matched by an EndUpdate before painting resumes.
		/// </summary>
		public void BeginUpdate()
		{
			this.beginUpdateCounter++;
		}

		public bool DrawingEnabled
		{
			get
			{
				return (this.beginUpdateCounter == 0);
			}
		}

		public void EndUpdate()
		{
			this.beginUpdateCounter--;
			// Only the outermost EndUpdate repaints, bringing in every change made while painting
			// was held off.
			if (DrawingEnabled)
				Invalidate();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			fontUnderlined = FontCache.CreateFont(this.Font, FontStyle.Underline);
			checkPlusButton();
			fontHeightDirty = true;
			Invalidate();
			base.OnFontChanged(e);
		}

		private void checkPlusButton()
		{
			// The two events fire only on a change of state, so repeated checks with the same
			// result stay silent.
			bool newPlusButtonToBeShown=isPlusButtonNecessary();

			if (!plusButtonToBeShown && newPlusButtonToBeShown)
			{
				if (StartedToNeedPlusButton != null)
					StartedToNeedPlusButton(this, EventArgs.Empty);
			}
			else if (plusButtonToBeShown && !newPlusButtonToBeShown)
			{
				if (StoppedNeedingPlusButton != null)
					StoppedNeedingPlusButton(this, EventArgs.Empty);
			}
			plusButtonToBeShown = newPlusButtonToBeShown;
			
		}

		/// <summary>
		/// Multi-line mode always asks for the button. In single-line mode Y stays at or below 0,
		/// so the button is asked for when the text runs past the width left beside the scroll bar,
		/// e.g. 230 px of text in a 200 px client area.
		/// </summary>
		private bool isPlusButtonNecessary()
		{
			if (this.multiLine)
				return true;

			if (this.Text == null || this.Text.Trim() == String.Empty || !areAllLinkRangesValid())
				return false;
		
			Point pt = getLastLinkLocation(this.ClientSize, this.vScrollBar.Visible);

			if (pt.Y > 0 || pt.X > this.ClientSize.Width-(this.vScrollBar.Visible?this.vScrollBar.Width:0))
				return true;
			
			return false;
		}

		/// <summary>
		/// Runs the same gap/link walk as OnPaint with measuring only and a 10000 px high block, so
		/// nothing is cut off at the bottom, and returns where the text ends. The active link is
		/// measured in the underlined font, as OnPaint draws it.
		/// </summary>
		private Point getLastLinkLocation(Size clientSize, bool scrollbarVisibility)
		{
			int lastindex=0;

			Size sizetodraw=new Size(clientSize.Width-(scrollbarVisibility?this.vScrollBar.Width:0), 10000);

			Font font;
			Point startlocation=new Point(0, 0);
			List<Rectangle> filledrects;
			Point endlocation=new Point(-1,-1);

			Graphics g = CreateGraphics();
			try
			{
				foreach (Link link in this.Links)
				{
                    if (lastindex < link.From)
                    {
                        drawTextBlock(g, sizetodraw, this.Font, this.text.Substring(lastindex,
                                                                                    link.From - lastindex),
                                      this.ForeColor, false, true, ref startlocation, out endlocation, out filledrects);
                        startlocation = endlocation;
                    }

				    if (link == activeLink)
				        font = this.fontUnderlined;
				    else
				        font = this.Font;

				    drawTextBlock(g, sizetodraw, font, this.text.Substring(link.From, link.Length), this.ForeColor,
				                  false, true, ref startlocation, out endlocation, out filledrects);
					startlocation = endlocation;
					lastindex=link.From+link.Length;
				}

				if (lastindex < this.Text.Length)
				{
					drawTextBlock(g, sizetodraw, this.Font, this.text.Substring(lastindex), this.ForeColor, false, true, ref startlocation, out endlocation, out filledrects);
					startlocation=endlocation;
				}
			}
			finally
			{
				if ( g!=null )
				{
					g.Dispose();
				}
			}
			
			// A block that ended at X 0 has just wrapped onto an empty line, so Y is moved back to
			// the last line that holds text.
			if (endlocation.X == 0 )
				startlocation.Y -= this.Font.Height;

			return startlocation;
		}

		private Color invertColor(Color clr)
		{
			// Light link colours (every channel above 127) get WindowText and darker ones
			// HighlightText, to stay readable over the Highlight fill.
			if (clr.R > 127 && clr.G > 127 && clr.B > 127)
				return SystemColors.WindowText;
			else
				return SystemColors.HighlightText;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

			// With ClickWithLeftLink, a left press acts like a right press and raises LinkClicked
			// for the hovered link instead of selecting it.
			if (e.Button == MouseButtons.Right ||
                (linkSelectionBehavior == LinkSelectionBehavior.ClickWithLeftLink && e.Button == MouseButtons.Left))
			{
				if (LinkClicked != null && activeLink != null)
					LinkClicked(this, new ControlLinkClickedEventArgs(e, activeLink));
			}
			else if (e.Button==MouseButtons.Left)
			{
				lastClickLocation=e.Location;

				// Pressing outside every link rectangle clears the selection.
				selectedLink=null;

				foreach (Rectangle rect in this.linksRectangles.Keys)
				{
					if (rect.Contains(e.Location))
					{
						selectedLink=this.linksRectangles[rect];
						break;
					}
				}

				Invalidate();
			}
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick (e);

			if (this.LinkDoubleClicked != null && this.activeLink != null)
				this.LinkDoubleClicked(this, new ControlLinkClickedEventArgs(e, this.activeLink));
		}

		/// <summary>
		/// Draws str (or only measures it when onlymeasure is true) from startlocation and returns
		/// the point after it in endlocation, plus one rectangle for each line it drew. In
		/// single-line mode it draws a single clipped line with an end ellipsis. The return value
		/// is true on both paths.
		/// </summary>
		private bool drawTextBlock(Graphics g, Size blocksize, Font drawfont, string str,
									Color color, bool selected, bool onlymeasure, ref Point startlocation, out Point endlocation, out List<Rectangle> filledrects)
		{
			const TextFormatFlags measureTextFormat = TextFormatFlags.NoPrefix |
                                                 TextFormatFlags.NoPadding;

			const TextFormatFlags drawTextFormatWordBreak = TextFormatFlags.NoPrefix |
                                                     TextFormatFlags.NoPadding;

			const TextFormatFlags drawTextFormat = TextFormatFlags.VerticalCenter |
                                             TextFormatFlags.SingleLine |
                                             TextFormatFlags.NoPrefix |
                                             TextFormatFlags.EndEllipsis |
                                             TextFormatFlags.NoPadding;

			List<Rectangle> resultFilledrects=new List<Rectangle>();

			int subStringStart=0;
			Size proposedSize=new Size(int.MaxValue,int.MaxValue);

			Point currentPoint=startlocation;
			
			Size measureSize;

			if (!this.multiLine)
			{
				measureSize=TextRenderer.MeasureText(g, str, drawfont, proposedSize, measureTextFormat);

                if (!onlymeasure)
				{
					if (selected)
						g.FillRectangle(SystemBrushes.Highlight, new Rectangle(currentPoint, measureSize));

					TextRendererEx.DrawText(g, str, drawfont,
                        new Rectangle(currentPoint.X, currentPoint.Y, blocksize.Width - currentPoint.X,
                                      blocksize.Height - currentPoint.Y),
                        color, drawTextFormat);

					resultFilledrects.Add(new Rectangle(currentPoint.X, currentPoint.Y, measureSize.Width, drawfont.Height));
				}

				currentPoint.X += measureSize.Width;

				endlocation = currentPoint;
				filledrects = resultFilledrects;
				return true;
			}

			int fontheight=drawfont.Height;
			
			endlocation=currentPoint;
			
			bool stop=false;

			string workString=str;

			// Leading blanks are dropped when a block starts at the left edge, so wrapped lines
			// don't begin with spaces.
			if (currentPoint.X == 0)
				workString = workString.TrimStart();

			do
			{
				// Each pass grows the candidate line by one word: the prefix workString[0..pos) is
				// measured against the space left on the line.
				int pos=workString.IndexOfAny(new char[]{' ', '\n'}, subStringStart);
			
				bool currentIsNewLine=(pos>=0 && pos<workString.Length && workString[pos]=='\n');
			
				if (pos<0)
					pos=workString.Length;

				measureSize=TextRenderer.MeasureText(g, workString.Substring(0, pos), drawfont, proposedSize, measureTextFormat);
				
				if (currentIsNewLine || measureSize.IsEmpty && pos!=0 || measureSize.Width>blocksize.Width-currentPoint.X)
				{
					if (pos==workString.Length && currentPoint.Y>blocksize.Height)
						stop=true;
					else
					{
						// A first word wider than the whole line is kept on its own line, and an
						// explicit newline that fits ends the line just after it. Example: width
						// 100, "aa bb cc" where "aa bb" measures 65 and "aa bb cc" measures 105:
						// "aa bb " is drawn, "cc" moves to the next line and X ends at the width
						// of "cc".
						if (currentPoint.X==0 && subStringStart==0 || currentIsNewLine && measureSize.Width<=blocksize.Width-currentPoint.X)
						{
							subStringStart=pos+1;
							if (subStringStart>workString.Length)
								subStringStart--;
						}

						// With subStringStart 0 the block began mid-line and even its first word
						// does not fit, so nothing is drawn and the text moves on to the next
						// line.
						if (!onlymeasure && subStringStart>0)
						{
							if (selected && subStringStart>0)
								g.FillRectangle(SystemBrushes.Highlight, new Rectangle(currentPoint, measureSize));

							TextRendererEx.DrawText(g, workString.Substring(0, subStringStart), drawfont, currentPoint, color, drawTextFormatWordBreak);
                            resultFilledrects.Add(new Rectangle(currentPoint.X, currentPoint.Y, measureSize.Width, fontheight));
						}
						
						workString=workString.Substring(subStringStart);

						currentPoint.X=0;
						currentPoint.Y+=fontheight;

						// The caller's start point moves to the new line too, since the block
						// effectively begins there.
						if (subStringStart==0)
							startlocation=currentPoint;

						subStringStart=0;
					}
					endlocation=currentPoint;
				}
				else
				{
					if (pos==workString.Length)
					{
						if (!onlymeasure)
						{
							if (selected && workString.Length>0)
								g.FillRectangle(SystemBrushes.Highlight, new Rectangle(currentPoint, measureSize));

							TextRendererEx.DrawText(g, workString.Substring(0, workString.Length), drawfont, currentPoint, color, drawTextFormatWordBreak);
							resultFilledrects.Add(new Rectangle(currentPoint.X, currentPoint.Y, measureSize.Width, fontheight));
						}

						stop=true;
						currentPoint.X+=measureSize.Width;
					}
					else
						subStringStart=pos+1;
				}
			}while (!stop);

			endlocation=currentPoint;
			filledrects=resultFilledrects;

			return stop;
		
		}


		/// <summary>
		/// Only the end of each range is checked against the text length; paint, layout and sizing
		/// do nothing while any link overruns the text.
		/// </summary>
		private bool areAllLinkRangesValid()
		{
			foreach (Link link in this.Links)
			{
				if (link.From+link.Length>this.text.Length)
					return false;
			}
			return true;
		}
		
		protected override void OnPaint(PaintEventArgs e)
		{
			this.invertedColor=invertColor(this.linkColor);

			Graphics g = e.Graphics;

			base.OnPaint (e);

			if (this.Text == null || !this.DrawingEnabled || !areAllLinkRangesValid())
				return;

			int lastindex=0;
			
			this.linksRectangles.Clear();

            Font font;

		    // A visible scroll bar shifts drawing up by its Value, so scrolling is done simply by
		    // painting at a negative Y.
		    Point startlocation=new Point(0, this.vScrollBar.Visible?-this.vScrollBar.Value:0);
			List<Rectangle> rects;
			Point endlocation;

			// Gap text is drawn only when the next link starts after the previous one ended, so
			// links are expected in ascending, non-overlapping order.
			foreach (Link link in this.Links)
			{
				if (lastindex<link.From)
				{
					drawTextBlock(g, this.ClientSize, this.Font, this.text.Substring(lastindex, link.From-lastindex), this.useLinkColorForText?this.linkColor:this.ForeColor, false, false,
						ref startlocation, out endlocation, out rects);
					startlocation=endlocation;
				}

				bool selected=(link==this.selectedLink);

				Color drawcolor=selected?this.invertedColor:this.linkColor;

				//font drawing
				if (link==this.activeLink)
					font=fontUnderlined;
				else
					font=this.Font;
			
				//drawing
				string str=this.text.Substring(link.From, link.Length);
				Size sizeToDraw=new Size(this.ClientSize.Width-(this.vScrollBar.Visible?this.vScrollBar.Width+2:0), this.ClientSize.Height);
				drawTextBlock(g, sizeToDraw, font, str, drawcolor, selected, false, ref startlocation, out endlocation, out rects);
				startlocation=endlocation;
				// These rectangles feed every mouse hit test until the next paint.
				foreach (Rectangle rect in rects)
					this.linksRectangles.Add(rect, link);
				//drawing end

				lastindex=link.From+link.Length;
			}
			
			if (lastindex<this.Text.Length)
			{
				drawTextBlock(g, this.ClientSize, this.Font, this.text.Substring(lastindex), this.useLinkColorForText?this.linkColor:this.ForeColor, false, false, ref startlocation, out endlocation, out rects);
			}
		}


		ToolTipHelper toolTipHelper;

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			if (this.lastMousePosition == e.Location)
				return;

			lastMousePosition=e.Location;

			bool linkFound=false;
			Link prevActiveLink=activeLink;

			this.activeLinkRectangle=Rectangle.Empty;

			foreach (Rectangle rect in this.linksRectangles.Keys)
			{
				if (rect.Contains(e.Location))
				{
					activeLinkRectangle=rect;
					this.activeLink=this.linksRectangles[rect];

					linkFound=true;
					break;
				}
			}

			if (linkFound)
			{
				// Holding the left button while moving a drag distance starts a drag: listeners
				// first get a hover event with no link, then BeginLinkDrag. activeLink stays set
				// and the hover bookkeeping below is skipped.
				if (e.Button == MouseButtons.Left && this.BeginLinkDrag != null
                        && (Math.Abs(lastClickLocation.X - e.X) >= SystemInformation.DragSize.Width ||
						Math.Abs(lastClickLocation.Y - e.Y) >= SystemInformation.DragSize.Height))
				{
					if (this.LinkHovered != null)
						this.LinkHovered(this, new ControlLinkHoveredEventArgs(e, null, activeLinkRectangle));

					this.toolTipHelper.Hide();

					this.BeginLinkDrag(this, new ControlLinkBeginDrag(activeLink));

					return;
				}

				if (prevActiveLink != activeLink)
				{
					if (this.LinkHovered != null)
						this.LinkHovered(this, new ControlLinkHoveredEventArgs(e, activeLink, activeLinkRectangle));

					// The tooltip is placed at the top-left corner of the hovered rectangle; a
					// link with no tooltip text hides any tooltip still showing.
					if (!String.IsNullOrEmpty(this.activeLink.ToolTipText))
                    {
                        toolTipHelper.Show(activeLink.ToolTipText, activeLinkRectangle.Left,
                                           activeLinkRectangle.Top);
                    }
                    else
						this.toolTipHelper.Hide();

					this.Cursor=CommonUIUtils.HandCursor;
					this.Invalidate();
				}
			}
			else
			{
				if (prevActiveLink != null)
				{
					if (this.LinkHovered != null)
						this.LinkHovered(this, new ControlLinkHoveredEventArgs(e, null, Rectangle.Empty));

					this.toolTipHelper.Hide();

					this.Cursor=Cursors.Arrow;
					this.activeLink=null;
					this.Invalidate();
				}
			}
		}

	    protected override void OnMouseLeave(EventArgs e)
	    {
	        base.OnMouseLeave(e);
            
            Rectangle r = activeLinkRectangle;
            // The rectangle is shrunk by one pixel on each side, so a pointer on its edge counts
            // as outside and the tooltip is hidden.
            r.Inflate(-1, -1);

            if (!r.Contains(PointToClient(MousePosition)))
				this.toolTipHelper.Hide();

			if (this.activeLink!=null)
			{
				this.activeLink=null;
				this.Cursor=System.Windows.Forms.Cursors.Arrow;
				this.Invalidate();
				
				if (this.LinkHovered != null)
				{
					// The hover event is built from the current pointer position and buttons,
					// because OnMouseLeave receives no mouse arguments.
					Point location = this.PointToClient(Control.MousePosition);

					LinkHovered(this,
                                new ControlLinkHoveredEventArgs(
                                    new MouseEventArgs(Control.MouseButtons, 0, location.X, location.Y, 0), null,
                                    Rectangle.Empty));
				}
			}
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave (e);

			if (selectedLink != null)
			{
				selectedLink=null;
				Invalidate();
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);

			// Links.Contains stops a link that was removed after it was selected from being copied
			// through a stale range.
			if (e.KeyCode == Keys.C && e.Modifiers == Keys.Control && this.selectedLink != null &&  Links.Contains(this.selectedLink))
			{
				try
				{
                    ControlLinkCopyEventArgs args = new ControlLinkCopyEventArgs(this.selectedLink, this.text.Substring(this.selectedLink.From, this.selectedLink.Length));
                    if (this.LinkCopy != null)
						LinkCopy(this,args);

                    if (!String.IsNullOrEmpty(args.TextToCopy))
                        Clipboard.SetText(args.TextToCopy);
				}
				catch (ExternalException)
				{
				}
			}
		}

		protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
		{
			base.OnPreviewKeyDown(e);

			// Copy key combinations are marked as input keys so they reach OnKeyDown instead of
			// being taken by key preprocessing.
			if (e.KeyData.IsCopy())
				e.IsInputKey = true;
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout (e);

			int fonth=this.Font.Height;

			this.vScrollBar.Height = this.Height;
			this.vScrollBar.Location = new Point(this.Width-this.vScrollBar.Width, 0);
			// One arrow click scrolls one line and one page scrolls the control's height.
			this.vScrollBar.SmallChange = fonth;
			this.vScrollBar.LargeChange = this.Height;

			if (multiLine)
			{
				if (this.Text == null || this.Text.Trim()==String.Empty || !areAllLinkRangesValid())
				{
					this.vScrollBar.Visible = false;
					return;
				}

				Point pt;
					
				Graphics g = CreateGraphics();

				bool newVisible = this.vScrollBar.Visible;
				bool restart = true;
				// Showing the bar narrows the text, which can add lines, and hiding it widens the
				// text, so measuring repeats with the other visibility until the need matches the
				// visibility it was measured with.
				do
				{
					restart=true;
					pt = getLastLinkLocation(this.ClientSize, newVisible);
					bool needVScrollBar = pt.Y>(this.maxLines-1)*fonth;
					if (needVScrollBar != newVisible)
					{
						restart=false;
						newVisible=needVScrollBar;
					}
				} while (!restart);

				this.vScrollBar.Visible = newVisible;

				if (newVisible)
				{
					// Room for the last line plus 3 px: e.g. last Y 78 with 13 px lines gives 94.
					// Value is then clamped so the last page stays full.
					this.vScrollBar.Maximum = pt.Y + fonth + 3;
					if (this.vScrollBar.Value > this.vScrollBar.Maximum - this.vScrollBar.LargeChange)
						this.vScrollBar.Value = this.vScrollBar.Maximum - this.vScrollBar.LargeChange;
				}

				g.Dispose();
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);

			// Wrapping depends on the width, so the preferred size is reset on every resize.
			ResetPreferredSize();
		}

        protected override Size GetPreferredSizeInternal(Size proposedSize)
        {
            if (this.IsDisposed)
                return Size.Empty;

            int prefWidth = 0;
            int prefHeight = 0;

            if (this.multiLine)
            {
                // A width of 1 or less cannot wrap sensibly, so the last height measured at a real
                // width is reused.
                if (proposedSize.Width <= 1 && this.cachedPreferredHeight != 0)
                    return new Size(0, this.cachedPreferredHeight);

                if (fontHeightDirty)
                {
                    using (Graphics g = CreateGraphics())
                        fontHeight = TextRenderer.MeasureText(g, "Xy", this.Font, Size.Empty, TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding).Height;
                }

                if (this.Text == null || this.Text.Trim() == String.Empty || !areAllLinkRangesValid())
                    prefHeight = fontHeight;
                else
                {
                    Point pt;

                    bool newVisible = this.vScrollBar.Visible;

                    int fonth = this.Font.Height;

                    bool restart = true;
                    do
                    {
                        restart = true;
                        pt = getLastLinkLocation(proposedSize, newVisible);
                        // Same visibility fixed point as OnLayout, measured at the proposed size
                        // instead of ClientSize.
                        bool needVScrollBar = pt.Y > (this.maxLines - 1) * fonth;
                        if (needVScrollBar != newVisible)
                        {
                            restart = false;
                            newVisible = needVScrollBar;
                        }
                    } while (!restart);

                    // Height is capped at MaxLines lines plus 3 px: with 13 px lines and MaxLines
                    // 5, last Y 26 gives 42 and last Y 78 gives 68.
                    prefHeight = pt.Y == 0 ? fontHeight :
                                 Math.Min((this.maxLines - 1) * fonth, pt.Y) + fonth + 3;
                    this.cachedPreferredHeight = prefHeight;
                }
            }
            else
            {
                // Single-line mode asks for the measured text plus padding; the width is never
                // reported as 0.
                prefWidth = Padding.Horizontal;

                using (Graphics g = CreateGraphics())
                {
                    Size textsize = TextRenderer.MeasureText(g, this.Text, this.Font, Size.Empty, TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding);
                    prefHeight = textsize.Height + Padding.Vertical;
                    prefWidth += textsize.Width;
                }

                if (prefWidth == 0)
                    prefWidth = 1;
            }

            return new Size(prefWidth, prefHeight);
        }

		private void vScrollBar_ValueChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		private void vScrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			// Scroll positions snap down to whole lines: with a 13 px font, 30 becomes 26.
			e.NewValue = e.NewValue - (e.NewValue % this.Font.Height);
		}

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			// components owns the ToolTip created in InitializeComponent.
			if (disposing && components!=null)
				components.Dispose();
            
			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		    this.components = new System.ComponentModel.Container();
		    this.vScrollBar = new ControlScrollbar.ControlVScrollBar();
		    this.toolTip = new System.Windows.Forms.ToolTip(this.components);
		    this.SuspendLayout();
		    // 
		    // vScrollBar
		    // 
		    this.vScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
		    this.vScrollBar.Location = new System.Drawing.Point(234, 0);
		    this.vScrollBar.Name = "vScrollBar";
		    this.vScrollBar.Size = new System.Drawing.Size(17, 133);
		    this.vScrollBar.TabIndex = 0;
		    this.vScrollBar.Visible = false;
		    this.vScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar_Scroll);
		    this.vScrollBar.ValueChanged += new System.EventHandler(this.vScrollBar_ValueChanged);
		    // 
		    // ControlLinkLabel
		    // 
		    this.Controls.Add(this.vScrollBar);
		    this.DoubleBuffered = true;
		    this.Name = "ControlLinkLabel";
		    this.Size = new System.Drawing.Size(251, 133);
		    this.ResumeLayout(false);
		    this.PerformLayout();

		}
		#endregion
	}
}
