/*
 * Provides a single-line WinForms label whose text the user can focus, select with the mouse or
 * keyboard, and copy. Assigned text has its line breaks removed. A horizontal scroll offset
 * (visibleStartIndex, plus its pixel width visibleStartIndexPosition) decides which part is drawn.
 * Each change to that offset is followed by CheckEndElipsisVisible and then FindLastVisibleChar,
 * which work out whether an end ellipsis shows and which character is the last one before it.
 * Mouse and key handlers move selectionStart, selectionEnd and caretPos, converting between pixel
 * x and character index through getCharIndexFromPos and getPosFromCharIndex, both of which account
 * for right-to-left runs. One timer blinks the caret and another keeps scrolling while a drag is
 * held past an edge.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using RenriVel.Common.UI;
using System.ComponentModel;
using RenriVel.Common.UI.Controls;
using TextRange = RenriVel.Common.UI.TextRange;
using System.Windows.Forms.VisualStyles;

namespace RenriVel.UI.Controls
{
    public class SelectableLabel : Label
    {
        /// <summary>
        /// Right-to-left runs of Text, rebuilt by CheckRTLRanges each time Text is set; getRtlRange
        /// searches it to choose how an index maps to a pixel position.
        /// </summary>
        private List<TextRange> rtlRanges = new List<TextRange>();
        /// <summary>
        /// Characters that setSelection treats as word boundaries when a double-click drag extends
        /// the selection to whole words.
        /// </summary>
        private readonly char[] wordDelimiters = { '\n', '\t', '\r', ' ' };
        /// <summary>
        /// True only when AutoEllipsis is on and the text from visibleStartIndex onward is wider
        /// than the control; FindLastVisibleChar and the drag clamp in OnMouseMove depend on it.
        /// </summary>
        private bool endElipsisVisible;
        /// <summary>
        /// Pixel width of "..." in the current font, measured in the constructor and again in
        /// OnFontChanged.
        /// </summary>
        private int endElipsisWidth;
        /// <summary>
        /// Index of the first character drawn, i.e. the horizontal scroll offset; set through
        /// SetVisibleStartIndex so visibleStartIndexPosition stays in step with it.
        /// </summary>
        private int visibleStartIndex;
        /// <summary>
        /// Pixel width of the text before visibleStartIndex; getCharIndexFromPos adds it to
        /// negative x values to reach characters scrolled out to the left.
        /// </summary>
        private int visibleStartIndexPosition;
        /// <summary>
        /// Last character that fits before the ellipsis, or Text.Length - 1 when no ellipsis is
        /// shown.
        /// </summary>
        private int lastVisibleCharIndex;
        /// <summary>
        /// Width of the shown text; tryScrollText scrolls right only when the mouse is past this
        /// width.
        /// </summary>
        private int visibleTextWidth;

        /// <summary>
        /// Set by a left-button press and cleared on release; drag selection happens only while it
        /// is set, and OnPaint hides the caret meanwhile.
        /// </summary>
        private bool mouseDown;
        private bool showCaret = true;
        /// <summary>
        /// selectionStart is the anchor and selectionEnd the moving end; they may be in either
        /// order, so readers take the min and max.
        /// </summary>
        private int selectionStart;
        private int selectionEnd;

        /// <summary>
        /// Character index where the caret is drawn; setCaret copies selectionEnd into it.
        /// </summary>
        private int caretPos;
        private bool caretVisible;
        /// <summary>
        /// False when the system caret blink time is zero or less; the caret timer is then never
        /// enabled.
        /// </summary>
        private bool caretBlinkingEnabled;

        /// <summary>
        /// The previous press point and time let OnMouseDown detect a second press, which switches
        /// the drag to word selection.
        /// </summary>
        private Point lastMouseDownPoint;
        private DateTime lastMouseDownTime = DateTime.MinValue;
        private bool selectingTextAfterDoubleClick;

        /// <summary>
        /// Base flags used for measuring and drawing; NoPrefix keeps '&amp;' literal and NoPadding
        /// drops the extra side space TextRenderer would otherwise add.
        /// </summary>
        private TextFormatFlags formatFlags =
            TextFormatFlags.NoPadding |
            TextFormatFlags.NoPrefix |
            TextFormatFlags.TextBoxControl;

        private VerticalAlignment verticalTextAlignment = VerticalAlignment.Center;

        /// <summary>
        /// Last factor passed to ScaleControl; a repeated call with the same factor is skipped.
        /// </summary>
        private SizeF scaleFactor;

        [Browsable(false)]
        public string SelectedText
        {
            get
            {
                // The selection may run backwards; with start 7 and end 3 this returns
                // Substring(3, 4).
                int selStart = Math.Min(selectionStart, selectionEnd);
                int selEnd = Math.Max(selectionStart, selectionEnd);
                if (selEnd - selStart > 0)
                {
                    return Text.Substring(selStart, selEnd - selStart);
                }
                return String.Empty;
            }
        }

        [Browsable(false)]
        public int SelectionStart
        {
            get { return selectionStart; }
            // Stored as given, without clamping or moving the caret; only a repaint follows.
            set
            {
                selectionStart = value;
                Invalidate();
            }
        }

        [Browsable(false)]
        public int SelectionEnd
        {
            get { return selectionEnd; }
            set
            {
                selectionEnd = value;
                Invalidate();
            }
        }

        [DefaultValue(true)]
        public bool ShowCaret
        {
            get { return showCaret; }
            set
            {
                showCaret = value;
                // The blink timer runs only while focused, blinking is enabled and the caret is
                // shown.
                timerCaret.Enabled = Focused ? caretBlinkingEnabled & showCaret : false;
                // Cleared at once so the next paint draws no caret.
                if (!showCaret)
                {
                    caretVisible = false;
                }
            }
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Selection and caret are reset first so old indexes cannot exceed the new text
                // length.
                selectionStart = 0;
                selectionEnd = 0;
                caretPos = 0;
                // Line breaks are removed, not replaced by spaces: "ab\r\ncd" becomes "abcd".
                base.Text = value.Replace("\r\n", "").Replace("\r", "").Replace("\n", "");
                // The order matters: RTL ranges feed the position mapping, the scroll goes back to
                // the start, and only then can the ellipsis and the last visible character be
                // worked out.
                CheckRTLRanges();
                SetVisibleStartIndex(0);
                CheckEndElipsisVisible();
                FindLastVisibleChar();
            }
        }

        [DefaultValue(VerticalAlignment.Center)]
        public VerticalAlignment VerticalTextAlignment
        {
            get { return verticalTextAlignment; }
            set
            {
                // Only stored; no repaint is requested, so it shows at the next paint.
                verticalTextAlignment = value;
            }
        }

        public SelectableLabel()
        {
            InitializeComponent();

            // ResizeRedraw repaints on every resize, Selectable lets the label take focus and
            // keys, and the paint styles route all drawing through the double-buffered OnPaint.
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            Cursor = Cursors.IBeam;
            // Keeps '&' from being treated as a mnemonic marker.
            UseMnemonic = false;

            // The ShowCaret setter touches timerCaret, so InitializeComponent has to run first;
            // the timer is then switched off until the control gets focus.
            ShowCaret = true;
            timerCaret.Enabled = false;

            // A blink time of zero or less means no blinking, so a shown caret stays steady.
            if (SystemInformation.CaretBlinkTime > 0)
            {
                caretBlinkingEnabled = true;
                timerCaret.Interval = SystemInformation.CaretBlinkTime;
            }
            else
            {
                caretBlinkingEnabled = false;
            }
            endElipsisWidth = TextRenderer.MeasureText("...", Font, Size, formatFlags).Width;
        }

        #region Designer
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timerCaret;
        private System.Windows.Forms.Timer timerScrollText;
        private RenriVel.Common.UI.Controls.ContextMenuStripEx2 menuText;
        private ToolStripMenuItem menuItem_Context_Copy;
        private ToolStripMenuItem menuItem_Context_SelectAll;

        protected override void Dispose(bool disposing)
        {
            // components owns both timers and the context menu created in InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Anchors the selection at 0, ends it at Text.Length and puts the caret at the end.
        /// </summary>
        public void SelectAll()
        {
            selectionStart = 0;
            selectionEnd = Text.Length;
            caretPos = selectionEnd;
            Invalidate();
        }

        /// <summary>
        /// Any layout pass scrolls back to the start of the text and recomputes the ellipsis state.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            SetVisibleStartIndex(0);
            CheckEndElipsisVisible();
            FindLastVisibleChar();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // Grows the height to fit one line of the new font; it never shrinks it.
            if (Height < Font.Height)
            {
                Height = Font.Height;
            }
            endElipsisWidth = TextRenderer.MeasureText("...", Font, Size, formatFlags).Width;
            CheckEndElipsisVisible();
            FindLastVisibleChar();
        }

        /// <summary>
        /// Measures only the part from visibleStartIndex onward, so scrolling right can make the
        /// ellipsis go away.
        /// </summary>
        private void CheckEndElipsisVisible()
        {
            string visiblePart = Text.Substring(visibleStartIndex);

            if (AutoEllipsis)
            {
                int textWidth = TextRenderer.MeasureText(visiblePart, Font).Width;
                endElipsisVisible = textWidth > Width;
            }
            else
            {
                endElipsisVisible = false;
            }
        }

        /// <summary>
        /// With an ellipsis, walks back from the character under x = Width - endElipsisWidth until
        /// the text from visibleStartIndex up to i fits. For example, Width 100 and an ellipsis of
        /// 12 give a limit of 88. If no i fits, the previous values remain.
        /// </summary>
        private void FindLastVisibleChar()
        {
            if (!endElipsisVisible)
            {
                // Without an ellipsis, the whole text counts as visible and its width is measured
                // from index 0.
                lastVisibleCharIndex = Text.Length - 1;
                visibleTextWidth = TextRenderer.MeasureText(Text, Font).Width;
                return;
            }

            for (int i = getCharIndexFromPos(Width - endElipsisWidth); i >= visibleStartIndex; i--)
            {
                int textWidth = TextRenderer.MeasureText(Text.Substring(visibleStartIndex, i - visibleStartIndex), Font).Width;

                if (textWidth <= Width - endElipsisWidth)
                {
                    lastVisibleCharIndex = i;
                    visibleTextWidth = textWidth;
                    break;
                }
            }
        }

        private void SetVisibleStartIndex(int newValue)
        {
            // Measures only when the value changes, since each measure needs a Graphics from
            // CreateGraphics.
            if (visibleStartIndex != newValue)
            {
                visibleStartIndex = newValue;
                using (Graphics graphics = CreateGraphics())
                {
                    visibleStartIndexPosition = TextRenderer.MeasureText(graphics, Text.Substring(0, visibleStartIndex), Font).Width;
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Focusing first starts the caret through OnGotFocus before the selection is set.
            Focus();

            // A press counts as a double-click when it falls within the system double-click
            // rectangle and time of the previous press; presses of any button update that record.
            selectingTextAfterDoubleClick = Math.Abs(lastMouseDownPoint.X - e.Location.X) < SystemInformation.DoubleClickSize.Width && Math.Abs(lastMouseDownPoint.Y - e.Location.Y) < SystemInformation.DoubleClickSize.Height && (DateTime.Now - lastMouseDownTime).TotalMilliseconds < SystemInformation.DoubleClickTime;
            lastMouseDownTime = DateTime.Now;
            lastMouseDownPoint = e.Location;

            if (e.Button == MouseButtons.Left)
            {
                mouseDown = true;

                var charInd = getCharIndexFromPos(e.X);
                // A double-click keeps the current anchor and extends to whole words; a single
                // click collapses the selection to the clicked index.
                if (selectingTextAfterDoubleClick)
                {
                    setSelection(selectionStart, charInd, selectingTextAfterDoubleClick);
                }
                else
                {
                    setSelection(charInd, charInd, selectingTextAfterDoubleClick);
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Ends word mode and auto-scroll, then places the caret at selectionEnd; the repaint
            // shows the caret that was hidden during the drag.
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

            if (mouseDown)
            {
                int charIndex = getCharIndexFromPos(e.X);
                if (selectionEnd != charIndex)
                {
                    // With an ellipsis, the moving end is clamped to one past the last visible
                    // character, so the selection cannot reach text hidden under the "...".
                    setSelection(selectionStart, endElipsisVisible ? Math.Min(lastVisibleCharIndex+1, charIndex) : charIndex, selectingTextAfterDoubleClick);

                    // Leaving the visible range on either side starts the scroll timer and scrolls
                    // once at once; moving back inside stops it.
                    if (charIndex > lastVisibleCharIndex)
                    {
                        if (!timerScrollText.Enabled)
                        {
                            timerScrollText.Enabled = true;
                            tryScrollText();
                        }
                    }
                    else if (charIndex < visibleStartIndex)
                    {
                        if (!timerScrollText.Enabled)
                        {
                            timerScrollText.Enabled = true;
                            tryScrollText();
                        }
                    }
                    else
                    {
                        timerScrollText.Enabled = false;
                    }

                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Ctrl+C and Ctrl+Insert copy, Ctrl+A selects all; both return true, marking the key
        /// handled even when nothing is selected.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            KeyEventArgs ke = new KeyEventArgs(keyData);
            //copy
            if ((ke.KeyCode == Keys.C && ke.Modifiers == Keys.Control) || (ke.KeyCode == Keys.Insert && ke.Modifiers == Keys.Control))
            {
                if (!String.IsNullOrEmpty(SelectedText))
                {
                    try
                    {
                        Clipboard.SetText(SelectedText);
                    }
                    catch (ExternalException)
                    {
                        //Do nothing if clipboard is busy
                    }
                }
                return true;
            }
            //selectAll
            else if (ke.KeyCode == Keys.A && ke.Modifiers == Keys.Control)
            {
                SelectAll();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // The arrow, Home and End keys are dialog keys, so they are caught here; the modifier
            // bits are masked off and Shift is read from ModifierKeys instead.
            Keys key = (keyData & Keys.KeyCode);

            //the left and Home keys
            if (key == Keys.Left || key == Keys.Home)
            {
                // Home jumps to 0; Left steps back one character but not below 0.
                caretPos = key == Keys.Home ? 0 : Math.Max(caretPos - 1, 0);
                // The moving end follows the caret; the anchor is handled below depending on
                // Shift.
                selectionEnd = caretPos;

                // When the caret moves left of the visible part, the text scrolls so the caret's
                // character becomes the first one drawn.
                if (caretPos < visibleStartIndex)
                {
                    SetVisibleStartIndex(caretPos);
                    CheckEndElipsisVisible();
                    FindLastVisibleChar();
                }

                //If Shift isn't pressed
                if ((ModifierKeys & Keys.Shift) != Keys.Shift)
                {
                    // Without Shift the anchor joins the caret and the selection collapses; with
                    // Shift it stays, extending the selection.
                    selectionStart = caretPos;
                }
                setCaret();
                Invalidate();

                return true;
            }

            //the right and End keys
            if (key == Keys.Right || key == Keys.End)
            {
                // End goes to Text.Length, just past the last character; Right steps one and is
                // capped there.
                caretPos = key == Keys.End ? Text.Length : Math.Min(caretPos + 1, Text.Length);
                selectionEnd = caretPos;
                if (caretPos > lastVisibleCharIndex)
                {
                    if (Text.Length > visibleStartIndex + 1)
                    {
                        if (TextRenderer.MeasureText(Text.Substring(visibleStartIndex), Font).Width > Width)
                        {
                            // Scrolls by how far the caret overshot: visible start 5, last visible
                            // 20 and caret 22 give a new start of 7.
                            SetVisibleStartIndex(visibleStartIndex + caretPos - lastVisibleCharIndex);
                            CheckEndElipsisVisible();
                            FindLastVisibleChar();
                        }
                    }
                }

                //If Shift isn't pressed
                if ((ModifierKeys & Keys.Shift) != Keys.Shift)
                {
                    selectionStart = caretPos;
                }
                setCaret();
                Invalidate();

                return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        private void setCaret()
        {
            // The caret follows the moving end; making it visible at once keeps it from staying
            // hidden mid-blink after a move.
            caretPos = selectionEnd;

            if (showCaret)
            {
                caretVisible = true;

                if (caretBlinkingEnabled)
                {
                    timerCaret.Enabled = true;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Under the designer, the plain Label painting is used.
            if (UIUtils.DesignMode)
            {
                base.OnPaint(e);
                return;
            }

            TextFormatFlags textFormatFlags = formatFlags;

            if (verticalTextAlignment == VerticalAlignment.Center)
            {
                textFormatFlags |= TextFormatFlags.VerticalCenter;
            }
            else if (verticalTextAlignment == VerticalAlignment.Bottom)
            {
                textFormatFlags |= TextFormatFlags.Bottom;
            }

            if (AutoEllipsis)
            {
                textFormatFlags |= TextFormatFlags.EndEllipsis;
            }

            // The visible text is drawn normally, then the selection rectangle is filled and the
            // text is drawn again clipped to it in a contrasting colour, so only the selected
            // glyphs change colour.
            if (selectionStart != selectionEnd)
            {
                textFormatFlags |= TextFormatFlags.PreserveGraphicsClipping;
                // Positions are relative to visibleStartIndex and are negative for indexes
                // scrolled out to the left.
                int left = getPosFromCharIndex(selectionStart);
                int right = getPosFromCharIndex(selectionEnd);
                if (left > right)
                {
                    int temp = left;
                    left = right;
                    right = temp;
                }

                string visiblePart = Text.Substring(visibleStartIndex);

                // Clamping to 0 makes the highlight start at the left edge when the selection
                // begins off-screen.
                int selLeft = Math.Max(left, 0);
                TextRendererEx.DrawText(e.Graphics,
                                        visiblePart,
                                        Font,
                                        ClientRectangle,
                                        ForeColor,
                                        textFormatFlags);
                // The highlight is drawn only if the selection covers x = 0 or starts within the
                // control width.
                if ((left <= 0 && 0 < right) || (left < Width && left >= 0))
                {
                    Rectangle selRect = new Rectangle(new Point(selLeft, 0), new Size(right - selLeft, Height));
                    e.Graphics.FillRectangle(new SolidBrush(SystemColors.Highlight), selRect);

                    e.Graphics.SetClip(selRect);
                    Color invertedColor = invertColor(ForeColor);
                    TextRendererEx.DrawText(e.Graphics,
                                            visiblePart,
                                            Font,
                                            ClientRectangle,
                                            invertedColor,
                                            textFormatFlags);
                    e.Graphics.ResetClip();
                }
            }
            else
            {
                TextRendererEx.DrawText(e.Graphics,
                                        Text.Substring(visibleStartIndex),
                                        Font,
                                        ClientRectangle,
                                        ForeColor,
                                        textFormatFlags);
            }

            // No caret during a drag or during the off phase of a blink.
            if (caretVisible && !mouseDown)
            {
                //Draw caret
                int caretX = getPosFromCharIndex(caretPos);
                e.Graphics.DrawLine(new Pen(ForeColor), new Point(caretX, 0), new Point(caretX, Height));
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // The caret appears on focus only when blinking is enabled and ShowCaret is on.
            if (caretBlinkingEnabled & showCaret)
            {
                timerCaret.Enabled = true;
                caretVisible = true;
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            caretVisible = false;
            timerCaret.Enabled = false;
            // Losing focus clears the selection and hides the caret; caretPos is kept.
            selectionStart = 0;
            selectionEnd = 0;
            Invalidate();
        }

        /// <summary>
        /// Maps a client x to an index into Text, returning 0 for empty text. For x ≥ 0, at most
        /// 1024 characters from visibleStartIndex are measured and the offset is added. For
        /// negative x, the whole Text is passed with x shifted by visibleStartIndexPosition so
        /// scrolled-out characters can be reached.
        /// </summary>
        public int getCharIndexFromPos(int pos)
        {
            if (Text.Length == 0)
            {
                return 0;
            }
            using (Graphics graphics = CreateGraphics())
            {
                if (pos >= 0)
                {
                    string neededPartOfText;
                    if (Text.Length - visibleStartIndex > 1024)
                    {
                        neededPartOfText = Text.Substring(visibleStartIndex, 1024);
                    }
                    else
                    {
                        neededPartOfText = Text.Substring(visibleStartIndex);
                    }

                    return RtlTextUtils.GetCharIndexInString(graphics, Font, rtlRanges, neededPartOfText, visibleStartIndex, pos) + visibleStartIndex;
                }

                return RtlTextUtils.GetCharIndexInString(graphics, Font, rtlRanges, Text, visibleStartIndex, visibleStartIndexPosition + pos);
            }
        }

        /// <summary>
        /// Maps an index to an x relative to the first visible character. The index is capped at
        /// Text.Length, and indexes before visibleStartIndex give negative results.
        /// </summary>
        private int getPosFromCharIndex(int index)
        {
            if (Text.Length == 0)
            {
                return 0;
            }

            if (index >= Text.Length)
            {
                index = Text.Length;
            }

            int pos = 0;
            // Inside an RTL run the glyphs go right to left, so x is the width before the run plus
            // the run width minus the width from run start to index. For example, 50 + 40 - 12 =
            // 78.
            TextRange? rtlRange = getRtlRange(index);
            if (rtlRange.HasValue)
            {
                using (Graphics graphics = CreateGraphics())
                {
                    string subStr;
                    if (rtlRange.Value.Start >= visibleStartIndex)
                    {
                        subStr = Text.Substring(visibleStartIndex, rtlRange.Value.Start - visibleStartIndex);
                    }
                    else
                    {
                        subStr = Text.Substring(rtlRange.Value.Start, visibleStartIndex - rtlRange.Value.Start);
                    }

                    pos = TextRenderer.MeasureText(graphics, subStr, Font, Size, formatFlags).Width;
                    int rtlRangeWidth = TextRenderer.MeasureText(graphics, Text.Substring(rtlRange.Value.Start, rtlRange.Value.End - rtlRange.Value.Start), Font, Size, formatFlags).Width;
                    pos += rtlRangeWidth - TextRenderer.MeasureText(graphics, Text.Substring(rtlRange.Value.Start, index - rtlRange.Value.Start), Font, Size, formatFlags).Width;
                }
            }
            else
            {
                string subStr;
                if (index >= visibleStartIndex)
                {
                    subStr = Text.Substring(visibleStartIndex, index - visibleStartIndex);
                }
                else
                {
                    subStr = Text.Substring(index, visibleStartIndex - index);
                }
                using (Graphics graphics = CreateGraphics())
                {
                    pos = TextRenderer.MeasureText(graphics, subStr, Font, Size, formatFlags).Width;
                }
            }
            // The measured width lies to the left of the visible start, so it is negated.
            if (index < visibleStartIndex)
            {
                return -pos;
            }
            return pos;
        }

        /// <summary>
        /// Picks a text colour for use over the highlight: WindowText when all three channels of
        /// the fore colour exceed 127, otherwise HighlightText.
        /// </summary>
        private Color invertColor(Color clr)
        {
            if (clr.R > 127 && clr.G > 127 && clr.B > 127)
            {
                return SystemColors.WindowText;
            }
            return SystemColors.HighlightText;
        }

        /// <summary>
        /// Builds both timers and the Copy/Select All context menu inside components. The scroll
        /// interval follows KeyboardSpeed: 0 gives 1000 / ((0 + 2) * 0.5) = 1000 ms and 31 gives
        /// about 60 ms, with 100 ms as the fallback when NotImplementedException is thrown.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            timerCaret = new System.Windows.Forms.Timer(components);
            menuText = new RenriVel.Common.UI.Controls.ContextMenuStripEx2(components);
            menuItem_Context_Copy = new System.Windows.Forms.ToolStripMenuItem();
            menuItem_Context_SelectAll = new System.Windows.Forms.ToolStripMenuItem();
            SuspendLayout();
            menuText.SuspendLayout();

            menuText.Items.AddRange(new ToolStripItem[] {
                                                            menuItem_Context_Copy,
                                                            menuItem_Context_SelectAll,});
            menuText.Name = "menuText";
            menuText.Opening += menuText_Opening;

            menuItem_Context_Copy.Name = "menuItem_SubjectAndDate_Copy";
            menuItem_Context_Copy.Text = Resources.UI.Controls_base.Copy;
            menuItem_Context_Copy.Click += menuItemCopy_Click;

            menuItem_Context_SelectAll.Name = "menuItem_SubjectAndDate_SelectAll";
            menuItem_Context_SelectAll.Text = Resources.UI.Controls_base.SelectAll;
            menuItem_Context_SelectAll.Click += menuItemSelectAll_Click;

            ContextMenuStrip = menuText;

            timerCaret.Tick += timerCaret_Tick;
            //
            // timerScrollText
            //
            timerScrollText = new System.Windows.Forms.Timer(components);
            timerScrollText.Tick += timerScrollText_Tick;
            timerScrollText.Enabled = false;
            try
            {
                timerScrollText.Interval = (int) (1000m / ((SystemInformation.KeyboardSpeed + 2) * 0.5m));
            }
            catch (NotImplementedException)
            {
                timerScrollText.Interval = 100;
            }
            menuText.ResumeLayout();
            ResumeLayout(false);
        }

        private void menuItemSelectAll_Click(object sender, EventArgs e)
        {
            if (this != null)
            {
                SelectAll();
            }
        }

        /// <summary>
        /// Copies the selection from the context menu; a clipboard failure is ignored.
        /// </summary>
        private void menuItemCopy_Click(object sender, EventArgs e)
        {
            if (this != null)
            {
                try
                {
                    if (!string.IsNullOrEmpty(SelectedText))
                    {
                        Clipboard.SetText(SelectedText);
                    }
                }
                catch (ExternalException)
                {
                    //do nothing if Clipboard set fails
                }
            }
        }

        /// <summary>
        /// Runs as the menu opens: Copy is enabled only with a selection, Select All only with
        /// text.
        /// </summary>
        private void menuText_Opening(object sender, CancelEventArgs e)
        {
            if (this != null)
            {
                menuItem_Context_Copy.Enabled = SelectedText.Length > 0;
                menuItem_Context_SelectAll.Enabled = Text.Length > 0;
            }
        }

        /// <summary>
        /// Each tick scrolls one more character while the drag stays past an edge.
        /// </summary>
        private void timerScrollText_Tick(object sender, EventArgs e)
        {
            tryScrollText();
        }

        /// <summary>
        /// Flips the caret on each blink interval and repaints.
        /// </summary>
        private void timerCaret_Tick(object sender, EventArgs e)
        {
            caretVisible = !caretVisible;
            Invalidate();
        }

        /// <summary>
        /// Reads the live cursor position so that timer ticks, which carry no mouse data, can use
        /// it. Left of the control, it scrolls back one character and moves selectionEnd to the new
        /// first character. Right of the shown text, it scrolls forward one when the rest still
        /// overflows.
        /// </summary>
        private void tryScrollText()
        {
            int mousePosX = PointToClient(MousePosition).X;

            if (mousePosX < 0)
            {
                SetVisibleStartIndex(Math.Max(0, visibleStartIndex - 1));
                selectionEnd = visibleStartIndex;
                CheckEndElipsisVisible();
                FindLastVisibleChar();
            }

            else if (mousePosX > visibleTextWidth)
            {
                using (Graphics graphics = CreateGraphics())
                {
                    if (Text.Length > visibleStartIndex + 1)
                    {
                        if (TextRenderer.MeasureText(graphics, Text.Substring(visibleStartIndex), Font).Width > Width)
                        {
                            SetVisibleStartIndex(visibleStartIndex + 1);
                            CheckEndElipsisVisible();
                            FindLastVisibleChar();
                            // With an ellipsis the end stops on the last visible character;
                            // without one it goes just past it.
                            selectionEnd = endElipsisVisible ? lastVisibleCharIndex : lastVisibleCharIndex + 1;
                        }
                    }
                }
            }
            Invalidate();
        }

        /// <summary>
        /// With selectWords, both ends grow to word boundaries. For "one two three" with anchor 5
        /// and end 9, left is the space at 3 and no delimiter follows 9, so the selection becomes
        /// 4..13, "two three".
        /// </summary>
        private void setSelection(int start, int end, bool selectWords)
        {
            selectionStart = start;
            selectionEnd = end;

            if (selectWords)
            {
                if (selectionStart <= selectionEnd)
                {
                    int left = Text.LastIndexOfAny(wordDelimiters, Math.Max(0, Math.Min(Text.Length - 1, selectionStart - 1)));
                    int right = Text.IndexOfAny(wordDelimiters, Math.Max(0, Math.Min(Text.Length - 1, selectionEnd)));
                    if (right < 0)
                    {
                        right = Text.Length;
                    }
                    selectionStart = Math.Max(Math.Min(Text.Length - 1, left + 1), 0);
                    selectionEnd = Math.Min(Text.Length, right);
                }
                else
                {
                    // When the moving end lies left of the anchor, the roles swap: selectionEnd
                    // goes to its word start and selectionStart to its word end.
                    int left = Text.LastIndexOfAny(wordDelimiters, Math.Max(0, Math.Min(Text.Length - 1, selectionEnd)));
                    int right = Text.IndexOfAny(wordDelimiters, Math.Max(0, Math.Min(Text.Length - 1, selectionStart)));
                    if (right < 0)
                    {
                        right = Text.Length;
                    }
                    selectionEnd = Math.Max(Math.Min(Text.Length - 1, left + 1), 0);
                    selectionStart = Math.Min(Text.Length, right);
                }
            }

            Invalidate();
        }

        private void CheckRTLRanges()
        {
            // Replaces the list rather than editing it, so stale ranges from the old text cannot
            // remain.
            rtlRanges = new List<TextRange>(RtlTextUtils.GetRtlRanges(Text));
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            // The same factor is not applied twice, which would scale the control again.
            if (scaleFactor == factor)
                return;

            base.ScaleControl(factor, specified);
            scaleFactor = factor;
        }

        /// <summary>
        /// Returns the first RTL range containing the position, or null when the position is in
        /// left-to-right text.
        /// </summary>
        private TextRange? getRtlRange(int textPosition)
        {
            foreach (TextRange range in rtlRanges)
            {
                if (range.IsPositionInside(textPosition))
                {
                    return range;
                }
            }

            return null;
        }
    }
}
