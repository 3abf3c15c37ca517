/*
 * A single-line label whose text the user can select with the mouse or keyboard, copy, and see
 * marked by a caret. Setting Text removes line breaks, resets the selection and recomputes the
 * scroll state. That state is visibleStartIndex and its pixel offset, the ellipsis flag,
 * lastVisibleCharIndex and visibleTextWidth, and it is always recomputed in that order because
 * each value is measured from the one before. Mouse, keys and the scroll timer change the
 * selection indexes and the scroll position, then call Invalidate. OnPaint draws the text from
 * visibleStartIndex, overlays the selection highlight, then draws the caret.
 */
using System;
using System.Windows.Forms.VisualStyles; 
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Utils.Text;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Common.UI.Controls
{
    public class SelectableLabel : SingleLineLabel
	{
        /// <summary>
        /// Right-to-left runs of Text, rebuilt by checkRTLRanges each time Text is set and read
        /// when mapping between pixels and character indexes.
        /// </summary>
        private List<TextRange> rtlRanges = new List<TextRange>();
		/// <summary>
		/// True only when AutoEllipsis is on and the text from visibleStartIndex is wider than the
		/// control; it decides how findLastVisibleChar searches and whether drag selection is
		/// capped.
		/// </summary>
		private bool endElipsisVisible = false;
		/// <summary>
		/// Pixel width of "...", reserved at the right edge while the ellipsis shows; measured
		/// again when the font changes.
		/// </summary>
		private int endElipsisWidth = 0;
		private bool mouseDown = false;
		/// <summary>
		/// This time and the point below belong to the previous mouse press, and OnMouseDown
		/// compares them with the next press to detect a double click.
		/// </summary>
		private DateTime lastMouseDownTime = DateTime.MinValue;
		private Point lastMouseDownPoint = new Point();
        /// <summary>
        /// Word boundaries for double-click selection; the Text setter strips '\r' and '\n', so
        /// space and tab are the ones that can occur.
        /// </summary>
        private readonly char[] wordDelimiters = new char[] {'\n', '\t', '\r', ' '};
        /// <summary>
        /// True while a press counts as the second click of a double click, so setSelection snaps
        /// to word bounds until the mouse is released.
        /// </summary>
        private bool selectingTextAfterDoubleClick = false;
        /// <summary>
        /// Index of the first character drawn at the left edge; characters before it are scrolled
        /// out of view.
        /// </summary>
        private int visibleStartIndex = 0;
		/// <summary>
		/// Pixel width of Text before visibleStartIndex, kept in step by setVisibleStartIndex and
		/// used to map x positions left of the control.
		/// </summary>
		private int visibleStartIndexPosition = 0;
		/// <summary>
		/// Last character that fits before the ellipsis, or the last character of Text when no
		/// ellipsis shows.
		/// </summary>
		private int lastVisibleCharIndex = 0;
		/// <summary>
		/// Width of the visible text; tryScrollText scrolls right only when the pointer is past it.
		/// </summary>
		private int visibleTextWidth = 0;
		private bool showCaret = true;
        /// <summary>
        /// Base flags for every measure and draw; OnPaint adds alignment and ellipsis flags to a
        /// copy.
        /// </summary>
        private TextFormatFlags formatFlags = TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding | TextFormatFlags.TextBoxControl;
        private VerticalAlignment verticalTextAlignment = VerticalAlignment.Center;
		/// <summary>
		/// selectionStart is the anchor and selectionEnd the moving end, so selectionEnd may be
		/// smaller; caretPos follows selectionEnd.
		/// </summary>
		private int selectionStart = 0;
		private int selectionEnd = 0;
		private int caretPos = 0;
        private bool caretVisible = false;
        private bool caretBlinkingEnabled = false;
        private System.Windows.Forms.Timer timerCaret;
        private System.Windows.Forms.Timer timerScrollText;
        private System.ComponentModel.IContainer components;
        private ContextMenuStripEx menuText;
        private System.Windows.Forms.ToolStripMenuItem menuItem_Context_Copy;
        private System.Windows.Forms.ToolStripMenuItem menuItem_Context_SelectAll;

        [Browsable(false)]
		public string SelectedText{
			get{               
				// Orders the two indexes because a selection may run backward; for example start 7
				// and end 3 give Substring(3, 4).
				var start = Math.Min(this.selectionStart, this.selectionEnd);
                var end = Math.Max(this.selectionStart, this.selectionEnd);

                if (end - start > 0) {
					return Text.Substring(start, end - start);
				} else {
					return string.Empty;
				}
			}
		}

        [Browsable(false), SuppressMessage("Sonar", "< All of the getters and setters require specific implementation. >", Justification = "< Reviewed. >")]
        [DefaultValue(0)]
		public int SelectionStart{
			get {
				return selectionStart;
			}
			set{
				selectionStart = value;
				this.Invalidate();
			}
		}

        [Browsable(false), SuppressMessage("Sonar", "< All of the getters and setters require specific implementation. >", Justification = "< Reviewed. >")]
        [DefaultValue(0)]
		public int SelectionEnd{
			get{
				return selectionEnd;
			}
			set{
				selectionEnd = value;
				this.Invalidate();
			}
		}

        [SuppressMessage("Sonar", "< All of the getters and setters require specific implementation. >", Justification = "< Reviewed. >")]
        [DefaultValue(true)]
		public bool ShowCaret{
			get{
				return showCaret;
			}
			set{
				showCaret = value;
                // The blink timer runs only while focused and only when blinking and showCaret are
                // both on.
                timerCaret.Enabled = Focused ? (caretBlinkingEnabled & showCaret) : false;
                if (!showCaret) {
					caretVisible = false;
				}
			}
		}

        [SuppressMessage("Sonar", "< All of the getters and setters require specific implementation. >", Justification = "< Reviewed. >")]
        [DefaultValue(typeof(VerticalAlignment), "Center")]
		public VerticalAlignment VerticalTextAlignment{
			get{
				return verticalTextAlignment;
			}
			set{
				// Only stored; it takes effect on the next repaint.
				verticalTextAlignment = value;                
			}
		}

        public override string Text
        {
            get
            {
                return base.Text;
            }
            [param: AllowNull]
            set
            {
                // Indexes are reset first because the old values may lie past the end of the new
                // text.
                selectionStart = 0;
				selectionEnd = 0;
				caretPos = 0;
                // Keeps the text on one line, so "a\r\nb" becomes "ab"; null passes through
                // unchanged.
                base.Text = value != null ? value.Replace("\r\n", "").Replace("\r", "").Replace("\n", "") : null;
                // RTL ranges come first because findLastVisibleChar maps positions through them,
                // and the scroll reset must precede the ellipsis check, which measures from
                // visibleStartIndex.
                checkRTLRanges();
                setVisibleStartIndex(0);
				checkEndElipsisVisible();
                findLastVisibleChar();
			}
		}

		/// <summary>
		/// Returning false keeps the system focus rectangle from being drawn.
		/// </summary>
		protected override bool ShowFocusCues
		{
			get
			{
				return false;
			}			
		}

		public SelectableLabel() {
            InitializeComponent();

            // With UserPaint, OnPaint does all drawing; Selectable lets the control take focus and
            // receive keys.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, true);

            Cursor = Cursors.IBeam;
			// Shows '&' literally, in line with the NoPrefix flag used for drawing.
			UseMnemonic = false;

            // The ShowCaret setter uses timerCaret, so InitializeComponent must run first; the
            // timer then stays off until focus arrives.
            ShowCaret = true;
            timerCaret.Enabled = false;
            if (SystemInformation.CaretBlinkTime > 0) //can be -1 if no blink supported
			{
				caretBlinkingEnabled = true;
				timerCaret.Interval = SystemInformation.CaretBlinkTime;
            }
			else
			{
				caretBlinkingEnabled = false;
            }
			
			// Measured here once; OnFontChanged measures it again.
			endElipsisWidth = TextRenderer.MeasureText("...", Font, Size, this.formatFlags).Width;
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        /// <summary>
        /// Places the caret at the end without scrolling the view.
        /// </summary>
        public void SelectAll()
        {
            selectionStart = 0;
            selectionEnd = Text.Length;
            caretPos = selectionEnd;
            Invalidate();
        }

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			// A new size changes what fits, so the view returns to the start of the text and the
			// ellipsis and last visible character are recomputed.
			setVisibleStartIndex(0);
			checkEndElipsisVisible();
			findLastVisibleChar();
		}

		protected override void OnFontChanged(System.EventArgs e)
		{
			base.OnFontChanged(e);
			// Grows the control so the font fits; it never shrinks it.
			if (Height < Font.Height){
				Height = Font.Height;
			}
			endElipsisWidth = TextRenderer.MeasureText("...", Font, Size, this.formatFlags).Width;
			checkEndElipsisVisible();                 
			findLastVisibleChar();
		}

		/// <summary>
		/// Measures the text from visibleStartIndex with no format flags; for example 300 px of
		/// text in a 200 px control sets the flag.
		/// </summary>
		private void checkEndElipsisVisible(){
			var measure = Text.Substring(visibleStartIndex);
			if (AutoEllipsis)
			{
				
				var textWidth = TextRenderer.MeasureText(measure, Font).Width;
				endElipsisVisible = textWidth > Width;
			} else {
				endElipsisVisible = false;
			}
		}

		/// <summary>
		/// With no ellipsis the whole text counts as visible. Otherwise it starts at the character
		/// under Width minus the ellipsis width and steps back until the substring from
		/// visibleStartIndex up to that index fits. For example, with Width 200 and ellipsis 12 it
		/// looks for the first prefix of at most 188 px. If none fits, both fields keep their
		/// earlier values.
		/// </summary>
		private void findLastVisibleChar()
		{
			if (!endElipsisVisible) {
				lastVisibleCharIndex = Text.Length - 1;
				visibleTextWidth = TextRenderer.MeasureText(Text, Font).Width;
				return;
			}
			
			var currentIndex = getCharIndexFromPos(Width - endElipsisWidth);
			while (currentIndex >= visibleStartIndex ) {
				var measureWidth = TextRenderer.MeasureText(Text.Substring(visibleStartIndex, currentIndex - visibleStartIndex), Font).Width;
				if (measureWidth <= Width - endElipsisWidth) {
					lastVisibleCharIndex = currentIndex;
					visibleTextWidth = measureWidth;
					return;
				}
				currentIndex--;
			}
		}

		/// <summary>
		/// Measures only when the index changes; the cached width lets getCharIndexFromPos map
		/// positions left of the control.
		/// </summary>
		private void setVisibleStartIndex(int newValue)
		{
			if (visibleStartIndex != newValue)
			{
				visibleStartIndex = newValue;
				visibleStartIndexPosition = TextRenderer.MeasureText(Text.Substring(0, visibleStartIndex), Font).Width;
			}	
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
            // Takes focus so keys and the caret work after a click.
            Focus();
            // A press counts as a double click when it falls within DoubleClickSize and
            // DoubleClickTime of the previous press.
            selectingTextAfterDoubleClick = (Math.Abs(lastMouseDownPoint.X - e.Location.X) < SystemInformation.DoubleClickSize.Width)
                                            & (Math.Abs(lastMouseDownPoint.Y - e.Location.Y) < SystemInformation.DoubleClickSize.Height)
                                            & ((DateTime.Now - lastMouseDownTime).TotalMilliseconds < SystemInformation.DoubleClickTime);
            lastMouseDownTime = DateTime.Now;
            lastMouseDownPoint = e.Location;

			if (e.Button == MouseButtons.Left)
			{
				mouseDown = true;
                var charIndex = getCharIndexFromPos(e.X);
                // On a double click the anchor from the first click is kept and the selection
                // grows to word bounds; otherwise it collapses to the clicked character.
                if (selectingTextAfterDoubleClick)
                    setSelection(selectionStart, charIndex, selectingTextAfterDoubleClick);
                
				else 
					setSelection(charIndex, charIndex, selectingTextAfterDoubleClick);
				
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
             // Ends word mode and drag scrolling, and setCaret moves the caret to selectionEnd.
             selectingTextAfterDoubleClick = false;
            timerScrollText.Enabled = false;
			setCaret();
			mouseDown = false;
			base.OnMouseUp(e);
			Invalidate();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (mouseDown) {
				var charIndex = getCharIndexFromPos(e.X);
				if (selectionEnd != charIndex) {
					// With the ellipsis shown, the end is capped at lastVisibleCharIndex + 1 so
					// the selection stops short of the "...". Past either visible edge the scroll
					// timer starts and one step runs at once; inside the view the timer stops.
					setSelection(selectionStart, endElipsisVisible ? Math.Min(this.lastVisibleCharIndex + 1, charIndex) : charIndex, selectingTextAfterDoubleClick);
					if (charIndex > this.lastVisibleCharIndex )
					{ 
						if (!timerScrollText.Enabled)
						{
							timerScrollText.Enabled = true;
							tryScrollText();
						}
					} else if (charIndex < visibleStartIndex)
					{
						if (!timerScrollText.Enabled)
						{
							timerScrollText.Enabled = true;
							tryScrollText();
						}
					} else {
						timerScrollText.Enabled = false;
					}
					this.Invalidate();
				}
			}
		}
        
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
            // The copy key is consumed even when nothing is selected.
            if (keyData.IsCopy())
            {
                if (!string.IsNullOrEmpty(this.SelectedText))
                {
                    CommonUIUtils.SetTextToClipboard(this.SelectedText);
                }
                return true;
            }

            if (keyData.IsSelectAll())
            {
                this.SelectAll();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Strips modifiers from the key; Shift is read from ModifierKeys instead.
			var key = keyData & Keys.KeyCode;

			if (key == Keys.Left || key == Keys.Home)
			{
				// Home goes to 0 and Left one back, never below 0; a caret left of the view
				// scrolls so that it becomes the first visible character.
				caretPos = key == Keys.Home ? 0 : Math.Max(caretPos - 1, 0);
				selectionEnd = this.caretPos;
				if (this.caretPos < this.visibleStartIndex){
					setVisibleStartIndex(caretPos);
					checkEndElipsisVisible();
					findLastVisibleChar();
				}
				// Without Shift the selection collapses to the caret; with Shift the anchor stays
				// and the selection extends.
				if ((ModifierKeys & Keys.Shift) != Keys.Shift) selectionStart = caretPos;
				setCaret();
				this.Invalidate();
				return true;
			}

			if (key == Keys.Right || key == Keys.End)
			{
				// End goes to the text length and Right one forward, capped at the length.
				caretPos = key == Keys.End ? Text.Length : Math.Min(caretPos + 1, Text.Length);
				selectionEnd = this.caretPos;
				// Scrolls only when the caret has passed the last visible character and the
				// remaining text is wider than the control, by the overshoot; for example start 0,
				// last visible 20 and caret 21 give start 1.
				if (this.caretPos > this.lastVisibleCharIndex && Text.Length > visibleStartIndex + 1) {
					if (TextRenderer.MeasureText(Text.Substring(visibleStartIndex), Font).Width > Width){
						setVisibleStartIndex(visibleStartIndex + caretPos - lastVisibleCharIndex);
						checkEndElipsisVisible();
						findLastVisibleChar();
					}
				}
				if ((ModifierKeys & Keys.Shift) != Keys.Shift) selectionStart = caretPos;
				setCaret();
				this.Invalidate();
				return true;
			}
		    
			return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// The caret always follows selectionEnd, and when shown it becomes visible at once and the
		/// blink timer restarts.
		/// </summary>
		private void setCaret()
		{
			caretPos = selectionEnd;
			if (this.showCaret) {
				caretVisible = true;
				if (caretBlinkingEnabled)
				{
					timerCaret.Enabled = true;
				}    
			} 
		}
        
        protected override void OnPaint(PaintEventArgs e)
		{
			// In the designer the base painting is used.
			if (CommonUIUtils.DesignMode)
			{
				base.OnPaint(e);
                return;
			}
			var flags = formatFlags;
			
            if (verticalTextAlignment == VerticalAlignment.Center)
				flags |= TextFormatFlags.VerticalCenter;
			else if (verticalTextAlignment == VerticalAlignment.Bottom)
				flags |= TextFormatFlags.Bottom;
			
            if (AutoEllipsis)
				flags |= TextFormatFlags.EndEllipsis;
			
            // Draws the text normally, fills the selection rectangle, then redraws the text
            // clipped to that rectangle in a contrasting color; PreserveGraphicsClipping makes the
            // second draw honor SetClip.
            if (selectionStart != selectionEnd)
            {
                flags |= TextFormatFlags.PreserveGraphicsClipping;

                var leftX = getPosFromCharIndex(selectionStart);
                var rightX = getPosFromCharIndex(selectionEnd);
              
                // A backward selection gives a left edge greater than the right edge, so they are
                // swapped.
                if (leftX > rightX)
                {
                    (leftX, rightX) = (rightX, leftX);
                }
                var text = Text.Substring(visibleStartIndex);
                var startX = Math.Max(leftX, 0);
                TextRendererEx.DrawText(e.Graphics, text, Font, ClientRectangle, ForeColor, flags);
                // The highlight is drawn only when part of the selection is on screen: it starts
                // left of 0 and ends past 0, or it starts within 0 to Width.
                if ((leftX <= 0 && 0 < rightX) || (leftX < Width && leftX >= 0))
                {
                    var selectRect = new Rectangle(new Point(startX, 0), new Size(rightX - startX, Height));
                    using (var backBrush = new SolidBrush(SystemColors.Highlight))
                    {
                        e.Graphics.FillRectangle(backBrush, selectRect);
                    }
                    e.Graphics.SetClip(selectRect);
                    var invertedColor = invertColor(ForeColor);
                    TextRendererEx.DrawText(e.Graphics, text, Font, ClientRectangle, invertedColor, flags);
                    e.Graphics.ResetClip();
                }
            }
			else
				TextRendererEx.DrawText(e.Graphics, Text.Substring(this.visibleStartIndex), Font, this.ClientRectangle, this.ForeColor, flags);
			// The caret is hidden while dragging.
			if (caretVisible && !mouseDown)
			{
				var caretPosition = getPosFromCharIndex(caretPos);
				using (var pen = new Pen(ForeColor))
				{
					e.Graphics.DrawLine(pen, 
					                    new Point(caretPosition, 0),
                        				new Point(caretPosition, this.Height));
				}
			}
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			// The caret shows at once and starts blinking only when blinking is supported and
			// enabled.
			if (caretBlinkingEnabled & showCaret) {
				timerCaret.Enabled = true;
				caretVisible = true;
			}
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			caretVisible = false;
			timerCaret.Enabled = false;
			// Losing focus clears the selection.
			this.selectionStart = 0;
			this.selectionEnd = 0;
			this.Invalidate();
		}

		/// <summary>
		/// Non-negative positions are measured in at most 1024 characters from visibleStartIndex
		/// and made absolute by adding that index. Negative positions, left of the control, are
		/// shifted by the scrolled-out width and looked up in the whole text. Empty text gives 0.
		/// </summary>
		public int getCharIndexFromPos(int pos)
		{
            if (string.IsNullOrEmpty(Text))
                return 0;

			if (pos >= 0)
            {
                string textSpan;
				if (Text.Length - this.visibleStartIndex > 1024)
					textSpan = Text.Substring(this.visibleStartIndex, 1024);
				else
					textSpan = Text.Substring(this.visibleStartIndex);
                return RtlTextUtils.GetCharIndexInString(null, Font, rtlRanges, textSpan.AsSpan(), visibleStartIndex, pos) + visibleStartIndex;
            }

            return RtlTextUtils.GetCharIndexInString(null, Font, rtlRanges, Text.AsSpan(), visibleStartIndex, visibleStartIndexPosition + pos);
		}

		/// <summary>
		/// Returns the x of an index relative to the visible start, negative when the index is
		/// scrolled out to the left; indexes past the end are clamped to the length. Inside an RTL
		/// run the offset counts back from the run's right end: with a run 60 px wide and 20 px
		/// before the index, it lies 40 px past the run's start.
		/// </summary>
		private int getPosFromCharIndex(int index)
		{
            if (string.IsNullOrEmpty(Text))
                return 0;
			if (index >= Text.Length)
				index = Text.Length;
			int pos = 0;
            var rtlRange = getRtlRange(index);
            if (rtlRange != null)
            {
                pos = TextRenderer.MeasureText(rtlRange.Value.Start >= visibleStartIndex ?
                    Text.Substring(visibleStartIndex, rtlRange.Value.Start - visibleStartIndex) :
                    Text.Substring(rtlRange.Value.Start, visibleStartIndex - rtlRange.Value.Start),
				Font, Size, formatFlags).Width;
                var width = TextRenderer.MeasureText(Text.Substring(rtlRange.Value.Start, rtlRange.Value.End - rtlRange.Value.Start), Font, Size, formatFlags).Width;
                pos += width - TextRenderer.MeasureText(Text.Substring(rtlRange.Value.Start, index - rtlRange.Value.Start),
                Font, Size, formatFlags).Width;
            }
            else pos = TextRenderer.MeasureText((index) >= visibleStartIndex ?
                        Text.Substring(visibleStartIndex, index - visibleStartIndex) :
                        Text.Substring(index, visibleStartIndex - index),
                Font, Size, formatFlags).Width;
            if (index < visibleStartIndex)
                return -pos;
            return pos;
		}

		/// <summary>
		/// Light colors, with every channel above 127, get WindowText and all others get
		/// HighlightText; for example white text gets WindowText.
		/// </summary>
		private Color invertColor(Color clr){
			if (clr.R > 127 && clr.G > 127 && clr.B > 127) {
				return SystemColors.WindowText;
			} else {
				return SystemColors.HighlightText;
			}
		}


		/// <summary>
		/// Creates both timers and the context menu inside components, so Dispose releases them.
		/// The scroll interval follows the keyboard repeat speed: a speed of 31 gives 1000 / 16.5,
		/// about 60 ms, and a speed of 0 gives 1000 ms.
		/// </summary>
		[MemberNotNull(nameof(components), nameof(timerCaret), nameof(menuText), nameof(menuItem_Context_Copy), nameof(menuItem_Context_SelectAll), nameof(timerScrollText))]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            timerCaret = new System.Windows.Forms.Timer(components);
            menuText = new ContextMenuStripEx(components);
            menuItem_Context_Copy = new System.Windows.Forms.ToolStripMenuItem();
            menuItem_Context_SelectAll = new System.Windows.Forms.ToolStripMenuItem();
            SuspendLayout();
            menuText.SuspendLayout();
            // 
            // menuText
            // 
            menuText.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Context_Copy, menuItem_Context_SelectAll });
            menuText.Name = "menuText";
            menuText.Opening += menuText_Opening;
            // 
            // menuItem_Context_Copy
            // 
            menuItem_Context_Copy.Name = "menuItem_SubjectAndDate_Copy";
            menuItem_Context_Copy.Text = RenriVel.Common.UI.Resources.Controls_base.Copy;
            menuItem_Context_Copy.Click += menuItemCopy_Click;
            // 
            // menuItem_Context_SelectAll
            // 
            menuItem_Context_SelectAll.Name = "menuItem_SubjectAndDate_SelectAll";
            menuItem_Context_SelectAll.Text = RenriVel.Common.UI.Resources.Controls_base.SelectAll;
            menuItem_Context_SelectAll.Click += menuItemSelectAll_Click;
            // 
            // SelectableLabel
            // 
            ContextMenuStrip = menuText;
            // 
            // timerCaret
            // 
            timerCaret.Tick += timerCaret_Tick;
            // 
            // timerScrollText
            // 
            timerScrollText = new System.Windows.Forms.Timer(components);
            timerScrollText.Tick += timerScrollText_Tick;
            timerScrollText.Enabled = false;
            try
            {
                timerScrollText.Interval = (int)(1000 / ((SystemInformation.KeyboardSpeed + 2) * 0.5m));
            }
            catch (NotImplementedException) //for mono
            {
                timerScrollText.Interval = 100;
            }
            menuText.ResumeLayout();
            ResumeLayout(false);
        }

        void menuItemSelectAll_Click(object sender, EventArgs e)
        {
            SelectAll();
        }

        /// <summary>
        /// Copies only when something is selected.
        /// </summary>
        private void menuItemCopy_Click(object sender, EventArgs e)
        {
            if (this != null &&
                !string.IsNullOrEmpty(this.SelectedText))
            {
                CommonUIUtils.SetTextToClipboard(this.SelectedText);
            }
        }

        /// <summary>
        /// Refreshes item states each time the menu opens: Copy needs a selection and Select All
        /// needs text.
        /// </summary>
        private void menuText_Opening(object? sender, CancelEventArgs e)
        {
            if (this != null)
            {
                menuItem_Context_Copy.Enabled = SelectedText.Length > 0;
                menuItem_Context_SelectAll.Enabled = Text.Length > 0;
            }
        }

        private void timerScrollText_Tick(object sender, EventArgs e)
		{
			tryScrollText();
		}

		/// <summary>
		/// Each tick flips the caret and repaints, which makes it blink.
		/// </summary>
		private void timerCaret_Tick(object sender, EventArgs e)
		{
			caretVisible = !caretVisible;
			this.Invalidate();
		}

		/// <summary>
		/// Reads the current pointer position. Left of the control it scrolls back one character
		/// and ends the selection at the new first visible character. Right of the visible text it
		/// scrolls forward one character, if the remaining text is still wider than the control,
		/// and ends the selection at the last visible character, plus one when no ellipsis shows.
		/// Each timer tick runs one step.
		/// </summary>
		private void tryScrollText(){
			var pos = this.PointToClient(Control.MousePosition).X;
			if (pos < 0)
			{
				setVisibleStartIndex(Math.Max(0, visibleStartIndex - 1));
				selectionEnd = visibleStartIndex;
				checkEndElipsisVisible();
				findLastVisibleChar();
			} else if (pos > visibleTextWidth)
			{
				if (Text.Length > this.visibleStartIndex + 1) {
					if (TextRenderer.MeasureText(Text.Substring(visibleStartIndex), Font).Width > Width){
						setVisibleStartIndex(visibleStartIndex + 1);
						checkEndElipsisVisible();
						findLastVisibleChar();
						selectionEnd = endElipsisVisible ? this.lastVisibleCharIndex : this.lastVisibleCharIndex + 1;
					}	
				}
			}
			this.Invalidate();
		}

		/// <summary>
		/// Forward word snapping moves the start just past the previous delimiter and the end to
		/// the next delimiter or the text end. In "foo bar baz", start and end 5 give start 4 and
		/// end 7, which is "bar". A backward selection mirrors this.
		/// </summary>
		private void setSelection(int start, int end, bool selectWords) {
			selectionStart = start;
			selectionEnd = end;
			if (selectWords)
			{
                if (selectionStart <= selectionEnd)
                {
                    var leftSeparatorIndex = Text.LastIndexOfAny(this.wordDelimiters,
                        Math.Max(0, Math.Min(Text.Length - 1, selectionStart - 1)));
                    var rightSeparatorIndex = Text.IndexOfAny(this.wordDelimiters,
                        Math.Max(0, Math.Min(Text.Length - 1, selectionEnd)));
                    if (rightSeparatorIndex < 0) rightSeparatorIndex = Text.Length;
                    selectionStart = Math.Max(Math.Min(Text.Length - 1, leftSeparatorIndex + 1), 0);
                    selectionEnd = Math.Min(Text.Length, rightSeparatorIndex);
                }
                else 
                {
                    var rightSeparatorIndex = Text.LastIndexOfAny(this.wordDelimiters,
                        Math.Max(0, Math.Min(Text.Length - 1, selectionEnd)));
                    var leftSeparatorIndex = Text.IndexOfAny(this.wordDelimiters,
                        Math.Max(0, Math.Min(Text.Length - 1, selectionStart)));
                    if (leftSeparatorIndex < 0) leftSeparatorIndex = Text.Length;
                    selectionEnd = Math.Max(Math.Min(Text.Length - 1, rightSeparatorIndex + 1), 0);
                    selectionStart = Math.Min(Text.Length, leftSeparatorIndex);
                }
			}
			this.Invalidate();
		}

        private void checkRTLRanges()
        {
            rtlRanges.Clear();
            rtlRanges.AddRange(RtlTextUtils.GetRtlRanges(Text));
        }

        /// <summary>
        /// Returns the first range containing the position, or null.
        /// </summary>
        private TextRange? getRtlRange(int textPosition)
        {
            foreach (var rtlRange in rtlRanges)
            {
                if (rtlRange.IsPositionInside(textPosition))
                {
                    return rtlRange;
                }
            }
            return null;
        }
    }
}
