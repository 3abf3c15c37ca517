using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using System.Windows.Forms.VisualStyles;
using RenriVel.Mail;
using RenriVel.Common.UI.Controls.ControlScrollbar;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;

namespace RenriVel.Common.UI.Controls.ControlTextBox
{
    /// <summary>
    /// Communication control containing rich text box with additional features.
    /// </summary>
    public partial class ControlTextBox : PreferredSizeControl
    {
        #region Constants

        /// <summary>
        /// These are the Windows IME message ids and candidate-window notification codes that
        /// WndProc inspects. It uses them to keep IsComposing and ImeCompositionWindowShown current
        /// and to re-associate the saved input context when the window is activated for IME input.
        /// </summary>
        private const int WM_IME_SETCONTEXT = 0x0281;
        private const int WM_IME_STARTCOMPOSITION = 0x010D;
        private const int WM_IME_ENDCOMPOSITION = 0x010E;
        private const int WM_IME_NOTIFY = 0x0282;
        private const int IMN_CLOSECANDIDATE = 0x0004;
        private const int IMN_OPENCANDIDATE = 0x0005;

        /// <summary>
        /// The mouse wheel message is passed on to the child scroll bar window when it is visible,
        /// because the box paints its own content and does not scroll by itself.
        /// </summary>
        private const int WM_MOUSEWHEEL = 0x20A;

        /// <summary>
        /// Compared with SystemInformation.FontSmoothingType in OnPaint; when ClearType smoothing
        /// is active, the caret line is drawn one pixel further left.
        /// </summary>
        private const int FONTSMOOTHING_CLEARTYPE = 2;

        /// <summary>
        /// The window handle parameter is declared as int, so WndProc narrows the scroll bar's
        /// handle with ToInt32 before sending it the forwarded wheel message.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(int hWnd, int Msg, IntPtr wParam, IntPtr lParam);
        #endregion

        #region InputMethodEditor
        /// <summary>
        /// Called once in OnLoad; the returned context is kept in hImc and handed back to
        /// ImmAssociateContext whenever WM_IME_SETCONTEXT activates the window.
        /// </summary>
        [DllImport("Imm32.dll", EntryPoint = "ImmGetContext")]
        public static extern IntPtr ImmGetContext(IntPtr hWnd);
        /// <summary>
        /// Binds the saved IME context to this window again in WndProc, so composition works after
        /// the context was detached elsewhere.
        /// </summary>
        [DllImport("Imm32.dll", EntryPoint = "ImmAssociateContext")]
        public static extern IntPtr ImmAssociateContext(IntPtr hWnd, IntPtr hIMC);
        #endregion

        /// <summary>
        /// One set of flags serves every measure and draw call: block layout, line breaking, caret
        /// position and drawText. Widths measured during layout therefore match what is painted;
        /// changing a flag here changes both sides together. VerticalCenter and WordBreak apply to
        /// the rectangle handed to each draw call.
        /// </summary>
        private static readonly TextFormatFlags formatFlags = TextFormatFlags.NoPadding |
                                                             TextFormatFlags.PreserveGraphicsClipping |
                                                             TextFormatFlags.TextBoxControl |
                                                             TextFormatFlags.NoPrefix |
                                                             TextFormatFlags.ExpandTabs |
                                                             TextFormatFlags.WordBreak |
                                                             TextFormatFlags.VerticalCenter;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlTextBox"/> class.
        /// </summary>
        public ControlTextBox()
        {
            // InitializeComponent has to run first, because it creates the scroll bar, the three
            // timers and the context menu that the following lines and all later code use.
            InitializeComponent();

            // AutoSize makes the parent ask GetPreferredSizeInternal for the height: one line in
            // single-line mode, or up to MultilineMaxLinesCount rows in multiline mode.
            AutoSize = true;

            // With UserPaint and AllPaintingInWmPaint, OnPaint draws everything, background
            // included, and OptimizedDoubleBuffer paints into a back buffer so the frequent caret
            // and hover repaints do not flicker.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.Selectable, true);
            // ResizeRedraw repaints on every size change; the single-line text is centred
            // vertically and the multiline scroll bar moves, so a partial repaint would leave
            // stale pixels.
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true);

            Cursor = Cursors.IBeam;

            // In design mode the scroll bar cursor and the Fixed3D border are not forced, so the
            // values the designer serialises apply.
            if(!CommonUIUtils.DesignMode)
            {
                AllowDrop = false;

                scrollbar.Cursor = Cursors.Arrow;
                borderStyle = BorderStyle.Fixed3D;
            }
            // The caret timer starts disabled; startCaret turns it on only after the box gets
            // focus.
            timerCaret.Enabled = false;

            // A CaretBlinkTime of zero or less means no blinking: caretBlinkingEnabled stays
            // false, startCaret then only shows the caret, and the timer interval is left as it
            // is.
            if(SystemInformation.CaretBlinkTime > 0)
            {
                caretBlinkingEnabled = true;
                timerCaret.Interval = SystemInformation.CaretBlinkTime;
            }
            else
            {
                caretBlinkingEnabled = false;
            }
            // The list starts with one empty plain block, and the deletion paths add an empty
            // plain block back whenever the list drains. Code throughout indexes textBlocks[0] and
            // textBlocks[Count - 1] without checking the count.
            TextBlocksAdd(new PlainTextBlock(""));
            // The caret starts at offset 0 of that empty block; when selStart and selEnd are equal
            // there is no selection.
            selStart = selEnd = new TextPosition(textBlocks[0], 0);
            // firstVisiblePos is the horizontal scroll, in pixels, of the single-line view; 0
            // shows the text from its left edge.
            firstVisiblePos = 0;

            // invertedColor is the colour of text drawn over the selection highlight;
            // OnForeColorChanged computes it again.
            invertedColor = invertColor(ForeColor);

            // lineHeight is computed here once so that the first layout has a value; OnLayout
            // refreshes it from the current font.
            lineHeight = GetLineHeight();

            // The auto-scroll tick rate while dragging a selection follows the keyboard repeat
            // setting, computed in decimal and then truncated. KeyboardSpeed 31 gives 1000 / (33 *
            // 0.5) = 60.6, so 60 ms; KeyboardSpeed 0 gives 1000 / 1 = 1000 ms.
            timerScrollText.Interval = (int)(1000.0m / ((SystemInformation.KeyboardSpeed + 2) * 0.5m));

            // Hover colour for selectable blocks: the system highlight colour darkened.
            // OnSystemColorsChanged computes it again.
            mouseOverTextBlockColor = ColorMixer.ChangeLightness(SystemColors.Highlight, -0.3f);

            // foreColorPen draws the caret; OnForeColorChanged disposes it and makes a new one.
            foreColorPen = new Pen(this.ForeColor);

            // underlinedFont is what getFont returns for blocks whose renderer style includes
            // Underline; OnFontChanged rebuilds it from the new font.
            underlinedFont = FontCache.CreateFont(Font, FontStyle.Underline);
        }

        #endregion

        #region Overriden properties

        /// <summary>
        /// Gets or sets the background color for the control.
        /// </summary>
        [DefaultValue(typeof(Color), "ControlLightLight")]
        public override Color BackColor
        {
            // Both accessors of BackColor only pass through to the base property; the override
            // exists to attach the DefaultValue attribute that matches the colour
            // InitializeComponent sets.
            get
            {
                return base.BackColor;
            }
            
            set
            {
                base.BackColor = value;
            }            
        }
        
        /// <summary>
        /// Gets or sets the cursor that is displayed when the mouse pointer is over the control.
        /// </summary>
        [DefaultValue(typeof(Cursor), "IBeam")]
        public override Cursor Cursor
        {
            // Like BackColor, Cursor passes through and only adds the IBeam default that the
            // constructor sets.
            get
            {
                return base.Cursor;
            }
            
            set
            {
                base.Cursor = value;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the padding to be added to the underlying edit box.
        /// </summary>
        [DefaultValue(typeof(Padding), "3,0,3,0")]
        public virtual Padding TextPadding
        {
            get
            {
                return textPadding;
            }
            
            // Padding moves every block, because single-line blocks start at textPadding.Left and
            // multiline rows start at textPadding.Top + 1, so the layout is rebuilt before
            // repainting.
            set
            {
                textPadding = value;
                doLayout();
                Invalidate();
            }
        }        

        /// <summary>
		/// Gets or sets the current text in the <see cref="ControlTextBox"/>.
		/// </summary>
        /// <value>A String object representing the current text in the <see cref="ControlTextBox"/>.</value>
        [Browsable(true)]
        public override string Text
        {
            get
            {                
                return text;
            }
            
            // Setting Text replaces the whole content: blocks, undo history, caret and scroll
            // position. The new string then goes through the same insertion path as typing,
            // including line-break normalisation and, in derived boxes, parsing into blocks.
            set
            {
                // A null text is an empty one (Mono's window creation refuses a null caption).
                value ??= string.Empty;
                // Assigning an equal string does nothing, so the caret and undo history survive.
                // ReparseAll empties the field first, precisely so that this check fails.
                if(value != text)
                {
                    // BeginUpdate holds back the layout and repaint that insertText requests, so
                    // the new content is laid out and painted once at EndUpdate.
                    BeginUpdate();
                    // The undo history refers to content that is about to be replaced, so it is
                    // dropped.
                    resetUndo();
                    
                    // The field takes the raw value only for a moment; updateText inside
                    // insertText, and again below, overwrite it with the joined block texts. Text
                    // therefore returns the normalised content, for example with line breaks
                    // replaced.
                    text = value;
                    // TextBlocksClear reports the old content through OnTextDelete; then one empty
                    // plain block is added so that insertText has a block to insert into.
                    TextBlocksClear();
                    TextBlocksAdd(new PlainTextBlock());
                    
                    selStart = selEnd = new TextPosition(textBlocks[0], 0);
                    // Reset is the change type the TextChanged raised from insertText carries, so
                    // handlers can tell a full replacement from typing; it is set back to Other
                    // below.
                    textChangeType = TextChangeType.Reset;
                    // forceReparse makes insertText call tryParseTextInCurrentBlock even when the
                    // text holds no separator, so a derived box turns the whole new text into
                    // selectable blocks.
                    insertText(value, true);
                    
                    // The single-line view goes back to the beginning of the new text.
                    firstVisiblePos = 0;
                    
                    doLayout();
                    // updateText runs here as well, so an empty value, for which insertText
                    // returned without raising anything, still raises TextChanged with Reset.
                    updateText();
                    textChangeType = TextChangeType.Other;
                    
                    Invalidate();
                    EndUpdate();
                }
            }
        }

        /// <summary>
        /// Gets the absolute character index where the selection starts.
        /// </summary>
        [Browsable(false)]
        public int SelectionStart => Math.Min(getAbsoluteCharIndexFromTextPosition(selStart), getAbsoluteCharIndexFromTextPosition(selEnd));

        /// <summary>
        /// Selects the text between two absolute character indexes.
        /// </summary>
        public void SetSelection(int start, int end)
        {
            // Both indexes are mapped with getTextPositionFromAbsoluteCharIndex, which clamps
            // negative values to the start and values past the end to the end of the last block.
            // If start is greater than end, the selection runs backwards with the caret at end.
            setSelection(getTextPositionFromAbsoluteCharIndex(start), getTextPositionFromAbsoluteCharIndex(end));
        }

        /// <summary>
        /// Gets currently selected text.
        /// </summary>
        [Browsable(false)]
        public string SelectedText
        {
            get
            {
                return getSelectedText();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the control edits plain text or may contain rich content.
        /// </summary>
        protected virtual bool IsPlainTextBox
        {
            get
            {
                // The base box returns true: insertText never parses text into selectable blocks,
                // and addOrInsertTextBlock turns any block it is given into a plain one. Derived
                // boxes return false to keep rich blocks.
                return true;
            }
        }

        /// <summary>
        /// Gets or sets whether the border is drawn.
        /// </summary>
        [DefaultValue(true)]
        public bool DrawBorder
        {
            get
            {
                return drawBorder;
            }
            
            set
            {
                // Only a real change repaints; the border is drawn in OnPaint, and its two pixels
                // enter singlelineHeight at the next OnLayout.
                if(drawBorder != value)
                {
                    drawBorder = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a collection of <see cref="TextBlock">TextBlocks</see> the control contains.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList<TextBlock> TextBlocks
        {
            get
            {
                return textBlocks;
            }
            
            set
            {
                // Setting TextBlocks replaces the content wholesale, so the undo history for the
                // old blocks is dropped first.
                resetUndo();
                TextBlocksClear();
                                
                // Each incoming block is added as Copy(), a MemberwiseClone, so later edits in the
                // box do not change the caller's block objects. Reference fields such as the
                // MultilineLines list are shared between copy and original.
                foreach(TextBlock block in value)
                {
                    TextBlocksAdd(block.Copy());
                }
                
                doLayout();
                // ScrollToEnd(true) also moves the caret to the end of the last new block;
                // selStart and selEnd would otherwise still refer to the blocks just cleared.
                ScrollToEnd(true);
                updateText();
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the border type of the control.
        /// </summary>
        [DefaultValue(BorderStyle.Fixed3D)]
        public BorderStyle BorderStyle
        {
            get
            {
                return borderStyle;
            }
            
            set
            {
                // BorderStyle affects the border drawn in OnPaint and, for multiline boxes, how
                // far the scroll bar is inset.
                borderStyle = value;
                doLayout();
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets a text string which will replace new lines in copied text.
        /// </summary>
        [DefaultValue("")]
        public string ClipboardNewLineReplaceString
        {
            get
            {
                return clipboardNewLineReplaceString;
            }
            
            // unifyNewLines uses this string when the box does not accept Enter in multiline mode:
            // every line break in inserted or pasted text becomes this string. With the default
            // empty string the lines are joined.
            set
            {
                clipboardNewLineReplaceString = value;
            }
        }

        /// <summary>
        /// Text shown in <see cref="PlaceholderColor"/> while the textbox is empty.
        /// </summary>
        [DefaultValue(null)]
        public string PlaceholderText
        {
            get
            {
                return placeholderText;
            }

            set
            {
                // The placeholder is drawn in OnPaint only while Text is empty.
                placeholderText = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Setting PlaceholderColor does not repaint; the new colour shows at the next paint.
        /// </summary>
        public Color PlaceholderColor { get; set; } = SystemColors.GrayText;

        /// <summary>
        /// When set, each character is drawn and measured as a mask character (password box).
        /// </summary>
        [DefaultValue(false)]
        public bool UseSystemPasswordChar
        {
            get
            {
                return useSystemPasswordChar;
            }

            set
            {
                // maskText is applied wherever text is measured or drawn, so the masked characters
                // determine block widths at the next layout.
                useSystemPasswordChar = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Backing field for UseSystemPasswordChar, read by maskText.
        /// </summary>
        private bool useSystemPasswordChar;

        /// <summary>
        /// Returns the text as it is drawn: masked when <see cref="UseSystemPasswordChar"/> is set.
        /// </summary>
        private string maskText(string text)
        {
            // Each character, line breaks included, becomes one U+25CF, so the masked string has
            // the same length and character indexes map one to one, which caret placement and hit
            // testing rely on. "abc" becomes three dots; null passes through unchanged.
            return useSystemPasswordChar && text != null ? new string('\u25CF', text.Length) : text;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the textbox supports multiple lines of text
        /// or a single line of text.
        /// </summary>
        [DefaultValue(false)]
        public bool Multiline
        {
            get
            {
                return multiline;
            }
            
            set
            {
                // Setting Multiline does not lay out again; the new mode takes effect at the next
                // doLayout or OnLayout.
                multiline = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the textbox resizes itself automatically
        /// depending its state (single- or multi-lined).
        /// </summary>
        [DefaultValue(true)]
        public override bool AutoSize
        {
            get
            {
                return base.AutoSize;
            }
            
            set
            {
                // ResetPreferredSize makes the parent's layout ask GetPreferredSizeInternal again,
                // so switching AutoSize resizes the box at once.
                base.AutoSize = value;
                
                ResetPreferredSize();
            }
        }

        /// <summary>
        /// Gets a maximum count of lines if multiline is set to true.
        /// </summary>
        [DefaultValue(4)]
        public int MultilineMaxLinesCount
        {
            get
            {
                return multilineMaxLinesCount;
            }

            set
            {
                // Caps the height GetPreferredSizeInternal returns. When AutoSize is on,
                // layoutMultiline also compares the content height with this many rows to decide
                // whether the scroll bar is needed.
                multilineMaxLinesCount = value;
            }
        }        

        /// <summary>
        /// Gets ot protected sets caret position.
        /// </summary>
        [Browsable(false)]
        public TextPosition CaretPosition
        {
            get
            {
                // The caret is selEnd, the end that keys and the mouse move; selStart is the fixed
                // anchor of a selection.
                return selEnd;
            }
            
            protected set
            {
                // The setter collapses the selection to the given position and then scrolls it
                // into view.
                setSelection(value);
                scrollToCaret();
            }
        }

        /// <summary>
        /// Gets or sets whether to show context menu when mouse is right clicked or
        /// user presses the context menu key outside the textbox's padding.
        /// </summary>
        [DefaultValue(false)]        
        public bool DontShowContextMenuIfMouseOutOfPadding
        {
            get
            {
                // Read by OnMouseUp: when true, a right click to the left or right of the text
                // padding opens no context menu.
                return dontShowOutOfPaddingContextMenu;
                
            }
            set
            {
                dontShowOutOfPaddingContextMenu = value;
            }
        }

        /// <summary>
        /// Gets or sets separator characters that separates selectable text blocks.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public char[] SeparatorChars
        {
            get
            {
                return separatorChars;
            }
            
            set
            {
                // Only a different array clears the cached Separator and SeparatorWithSpace, which
                // are then rebuilt from its first character. Changing elements of the same array
                // in place keeps the old cache.
                if(separatorChars != value)
                {
                    separatorChars = value;
                    separator = null;
                    separatorWithSpace = null;
                }
            }
        }
        
        /// <summary>
        /// Gets defult separator character that is inserted between selectable text blocks.
        /// </summary>
        [Browsable(false)]
        public string Separator
        {
            get
            {
                // Separator is built once from the first element of SeparatorChars; with the
                // default { ';', ',' } it is ";". An empty array yields null.
                if(separator == null && separatorChars.Length > 0)
                {
                    separator = SeparatorChars[0].ToString();
                }
                return separator;
            }

        }
        
        /// <summary>
        /// Gets or sets separator characters concatenated with one space.
        /// Because only first character of <see cref="SeparatorChars"/> is used, it is not settable.
        /// </summary>
        protected internal string SeparatorWithSpace
        {
            get
            {
                // Trace: Separator ";" gives "; ". getSelectedText appends it after each
                // selectable block it copies; a null Separator keeps this null.
                if(separatorWithSpace == null && Separator != null)
                {
                    separatorWithSpace = string.Format("{0} ", Separator);
                }
                return separatorWithSpace;
            }
        }

        /// <summary>
        /// Gets whether a selectable text block is in edit mode.
        /// </summary>
        public bool EditingSelectableTextBlock
        {
            get
            {
                // While a selectable block is being edited, keys, Home/End, selection dragging and
                // Backspace stay inside that block.
                return editedTextBlock != null;                
            }
        }        

        /// <summary>
        /// Created lazily through the TextBlockRenderer property, so a derived class's
        /// GetTextBlockRenderer override runs after construction.
        /// </summary>
        private TextBlockRenderer textBlockRenderer;
        private TextBlockActionHandler textBlockActionHandler;

        /// <summary>
        /// Gets the renderer that draws the blocks' backgrounds, glyphs and colours; made once by GetTextBlockRenderer.
        /// </summary>
        internal TextBlockRenderer TextBlockRenderer => textBlockRenderer ?? (textBlockRenderer = GetTextBlockRenderer());

        /// <summary>
        /// Gets the handler that answers mouse actions on blocks; made once by GetTextBlockActionHandler.
        /// </summary>
        internal TextBlockActionHandler TextBlockActionHandler => textBlockActionHandler ?? (textBlockActionHandler = GetTextBlockActionHandler());

        /// <summary>
        /// Override point, called once on first use of TextBlockRenderer, so a derived box can
        /// supply its own drawing of block backgrounds, colours and fonts.
        /// </summary>
        protected virtual TextBlockRenderer GetTextBlockRenderer()
        {
            return new TextBlockRenderer(this);
        }

        /// <summary>
        /// Override point, called once on first use of TextBlockActionHandler; its mouse methods
        /// may consume clicks before the box handles them.
        /// </summary>
        protected virtual TextBlockActionHandler GetTextBlockActionHandler()
        {
            return new TextBlockActionHandler(this);
        }

        /// <summary>
        /// Records the block's text at entry, so cancelEdit(true) (Escape) can restore it. Passing
        /// null ends editing but leaves the saved text untouched.
        /// </summary>
        protected void setEditedTextBlock(TextBlock block)
        {
            editedTextBlock = block;
            if(block != null)
            {
                originalEditedTextBlockText = block.Text;
            }
        }

        /// <summary>
        /// Identity comparison; null matches when no block is being edited.
        /// </summary>
        protected internal bool isBlockBeingEdited(TextBlock block)
        {
            return editedTextBlock == block;
        }

        /// <summary>
        /// selectedTextBlocks is rebuilt by selectionChanged, so this reflects the last selection
        /// change.
        /// </summary>
        internal bool isTextBlockSelected(TextBlock block)
        {
            return selectedTextBlocks.Contains(block);
        }

        /// <summary>
        /// Converts layout coordinates to client coordinates by subtracting the horizontal scroll
        /// firstVisiblePos and the vertical scroll bar value. Example: Bounds.X 120 with
        /// firstVisiblePos 40 gives X 80.
        /// </summary>
        internal RectangleF getRelativeBlockBounds(TextBlock block)
        {
            return new RectangleF(block.Bounds.X - firstVisiblePos, block.Bounds.Y - scrollbar.Value, block.Bounds.Width, block.Bounds.Height);
        }

        /// <summary>
        /// Lets the renderer and action handler record an undo step before they change blocks.
        /// </summary>
        protected internal void SetUndo() => setUndo();

        /// <summary>
        /// Sets the text of <paramref name="block"/> and marks the block for layout.
        /// </summary>
        protected void changeTextBlockText(TextBlock block, string text)
        {
            // NeedsLayout makes layoutMultiline wrap every block again, not only this one, since
            // any flagged block forces a full pass.
            block.Text = text;
            block.NeedsLayout = true;
        }

        /// <summary>
        /// Gets the text position <paramref name="offset"/> characters after (or, when negative, before) <paramref name="textPos"/>.
        /// </summary>
        protected TextPosition getTextPositionRelative(TextPosition textPos, int offset)
        {
            // Goes through the absolute index, so the offset may cross block boundaries and is
            // clamped at both ends. With blocks "ab" and "cd", position ("cd", 0) with offset -1
            // gives absolute 1, which is ("ab", 1).
            return getTextPositionFromAbsoluteCharIndex(getAbsoluteCharIndexFromTextPosition(textPos) + offset);
        }

        /// <summary>
        /// Gets or sets style of selectable text blocks displayed in the control.
        /// </summary>
        [DefaultValue(TextBlockStyle.Bubble)]
        public TextBlockStyle SelectableTextBlockStyle
        {
            get
            {
                return selectableTextBlockStyle;
            }
            
            set
            {
                // Bubble adds insets, a rounded background and a close button to selectable
                // blocks; setting the style does not lay out again.
                selectableTextBlockStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the control should respond to the enter key.
        /// </summary>
        [DefaultValue(false)]
        public bool AllowEnterKey
        {
            get
            {
                return allowEnterKey;
            }
            
            set
            {
                // Read by IsInputChar, IsInputKey and OnKeyPress. unifyNewLines keeps line breaks
                // only when both this and Multiline are true.
                allowEnterKey = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the control should respond to the tab key.        
        /// </summary>
        [DefaultValue(false)]
        public bool AllowTabKey
        {
            get
            {
                return allowTabKey;
            }
            
            set
            {
                // Read by IsInputChar, IsInputKey and OnKeyPress; when false, Tab reaches the form
                // and a typed tab is dropped.
                allowTabKey = value;
            }
        }
        
        /// <summary>
        /// Gets value indicating whether it is possible to scroll vertically.
        /// </summary>
        public bool VScroll
        {
            get
            {
                // The scroll bar is shown only by layoutMultiline, when the content is taller than
                // the visible rows; single-line layout hides it.
                return scrollbar.Visible;
            }
        }
        
        /// <summary>
        /// Gets value of the vertical scrollbar.
        /// </summary>
        [Browsable(false)] public int VScrollValue
        {
            get
            {
                return scrollbar.Value;
            }
        }

        protected int FirstVisiblePosition
        {
            get
            {
                // Horizontal scroll offset in pixels for subclasses; subtract it from block X
                // coordinates to get client X.
                return firstVisiblePos;
            }
        }
        
        private bool showEllipsis;

        /// <summary>
        /// Whether text too long for the box ends in an ellipsis while the box is not being edited.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowEllipsis
        {
            get => showEllipsis;
            set { showEllipsis = value; Invalidate(); }
        }

        /// <summary>
        /// getBlockForeColor uses this colour while the box is disabled, unless it is Color.Empty.
        /// </summary>
        private Color disabledForeColor = Color.Empty;

        /// <summary>
        /// The text colour while the box is disabled; empty keeps the normal text colour.
        /// </summary>
        public Color DisabledForeColor
        {
            get => disabledForeColor;
            set { disabledForeColor = value; Invalidate(); }
        }

        /// <summary>
        /// Read in OnPaint only when the themed TextBoxRenderer is unavailable and the border style
        /// is FixedSingle.
        /// </summary>
        private bool allowRoundedCorners;

        /// <summary>
        /// Whether a single-line border is drawn with rounded corners.
        /// </summary>
        [DefaultValue(false)]
        public bool AllowRoundedCorners
        {
            get => allowRoundedCorners;
            set { allowRoundedCorners = value; Invalidate(); }
        }

        /// <summary>
        /// Whether the box may take its colours from the active theme; the colours set on the box
        /// are used either way.
        /// </summary>
        [DefaultValue(false)]
        public bool AllowThemeColors { get; set; }

        /// <summary>
        /// Fills the background in OnPaint's non-themed path while the box is disabled.
        /// </summary>
        private Color disabledBackColor = SystemColors.Control;

        /// <summary>
        /// The background of the box while it is disabled.
        /// </summary>
        public Color DisabledBackColor
        {
            get => disabledBackColor;
            set { disabledBackColor = value; Invalidate(); }
        }

        /// <summary>
        /// ReadOnly blocks typing, Delete, Backspace, cut and paste, and hides the caret; copying
        /// and selecting still work. The setter does not repaint.
        /// </summary>
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get
            {
                return readOnly;
            }
            
            set
            {
                readOnly = value;
            }
        }

        /// <summary>Whether right-to-left runs in the text are laid out right to left.</summary>
        [DefaultValue(true)]
        public bool AllowRTL { get; set; } = true;

        /// <summary>Colour of the text while the box is read-only.</summary>
        public Color ReadOnlyForeColor { get; set; } = SystemColors.GrayText;

        /// <summary>Colour of the background while the box is read-only.</summary>
        public Color ReadOnlyBackColor { get; set; } = SystemColors.Control;

        /// <summary>
        /// Width left for text when the vertical scroll bar is shown; End uses it to hit-test the
        /// right end of the current row.
        /// </summary>
        private int ClientWidth
        {
            get
            {
                return ClientSize.Width - (scrollbar.Visible ? scrollbar.Width : 0);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when selection is changed.
        /// </summary>
        public event EventHandler SelectionChanged
        {
            // Lock-free subscription: the current delegate is combined with the new handler and
            // swapped in with CompareExchange, retrying when another thread changed the field in
            // between.
            add
            {
                EventHandler handler = selectionChangedDelegate;                
                EventHandler currentValue;
                do
                {
                    currentValue = handler;
                    EventHandler newValue = (EventHandler)Delegate.Combine(currentValue, value);                    
                    handler = System.Threading.Interlocked.CompareExchange(ref selectionChangedDelegate, newValue, currentValue);                    
                } while(handler != currentValue);
            }
            // Same retry loop as add, with Delegate.Remove; removing a handler that is not
            // subscribed leaves the delegate unchanged.
            remove
            {
                EventHandler handler = selectionChangedDelegate;
                EventHandler currentValue;                
                do
                {
                    currentValue = handler;
                    EventHandler newValue = (EventHandler)Delegate.Remove(currentValue, value);                    
                    handler = System.Threading.Interlocked.CompareExchange(ref selectionChangedDelegate, newValue, currentValue);
                } while(handler != currentValue);
            }
        }        

        /// <summary>
        /// Occurs when the edit text changes.
        /// </summary>
        [Browsable(true)] public event EventHandler<TextChangedEventArgs> TextChanged
        {
            // Same compare-and-swap subscription as SelectionChanged, for the TextChanged field.
            add
            {
                EventHandler<TextChangedEventArgs> handler = this.textChangedDelegate;                
                EventHandler<TextChangedEventArgs> currentValue;
                
                do
                {
                    currentValue = handler;
                    EventHandler<TextChangedEventArgs> newValue = (EventHandler<TextChangedEventArgs>)Delegate.Combine(currentValue, value);                    
                    handler = System.Threading.Interlocked.CompareExchange(ref this.textChangedDelegate, newValue, currentValue);
                } while(handler != currentValue);
            }
            // Lock-free removal, retried until the swap succeeds.
            remove
            {
                EventHandler<TextChangedEventArgs> handler = this.textChangedDelegate;
                EventHandler<TextChangedEventArgs> currentValue;
                
                do
                {
                    currentValue = handler;
                    EventHandler<TextChangedEventArgs> newValue = (EventHandler<TextChangedEventArgs>)Delegate.Remove(currentValue, value);                    
                    handler = System.Threading.Interlocked.CompareExchange(ref this.textChangedDelegate, newValue, currentValue);
                } while(handler != currentValue);
            }
        }

        /// <summary>
        /// base.WndProc runs first, so the control handles every message normally; the checks below
        /// only forward or observe.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            
            if (m.Msg == WM_MOUSEWHEEL)
            {
                if ( scrollbar.Visible )
                {
                    // The wheel message is sent to the scroll bar window with the same parameters;
                    // the scroll bar moves and its ValueChanged handler repaints the text.
                    SendMessage( scrollbar.Handle.ToInt32(), m.Msg, m.WParam,
                        m.LParam );
                }
            }
                
            else if (m.Msg == WM_IME_SETCONTEXT)
            {
                // A WParam of 1 means the window is being activated for IME input; the context
                // saved in OnLoad is associated with it again.
                if (m.WParam.ToInt32() == 1)
                {
                    ImmAssociateContext(this.Handle, hImc);
                }
            }  
            else if (m.Msg == WM_IME_STARTCOMPOSITION)
            {
                // IsComposing is true from composition start to composition end, so subclasses can
                // tell that typed characters are still being composed.
                IsComposing = true;
            }
            else if (m.Msg == WM_IME_ENDCOMPOSITION)
            {
                IsComposing = false;
                // Ending the composition also clears the candidate-window flag, in case no close
                // notification arrived.
                ImeCompositionWindowShown = false;
            }
            else if (m.Msg == WM_IME_NOTIFY && (m.WParam.ToInt32() == IMN_OPENCANDIDATE || m.WParam.ToInt32() == IMN_CLOSECANDIDATE))
            {
                // An open-candidate notification sets the flag and a close-candidate notification
                // clears it; other IME notifications leave it as it was.
                ImeCompositionWindowShown = m.WParam.ToInt32() == IMN_OPENCANDIDATE;
            }
        }

        /// <summary>
        /// Gets whether an IME composition is in progress.
        /// </summary>
        protected bool IsComposing { get; private set; }

        /// <summary>
        /// Gets whether the IME shows its candidate window for the composition.
        /// </summary>
        protected bool ImeCompositionWindowShown { get; private set; }

        #endregion

        #region Private data

        /// <summary>
        /// Word boundaries for the whole-word expansion in setSelection while dragging after a
        /// double click.
        /// </summary>
        private readonly char[] wordDelimiters = new[] { '\n', '\t', '\r', ' ' };
        
        /// <summary>
        /// Serialises the thread-pool work items that startCaret and stopCaret queue, so each one
        /// reads enableCaret and posts its timer change in order.
        /// </summary>
        private object lockObject = new object();
        
        /// <summary>
        /// Cached joined text of all blocks; updateText rebuilds it, and the Text setter and
        /// ReparseAll also assign it directly.
        /// </summary>
        private string text = "";
        private bool caretBlinkingEnabled = true;
        /// <summary>
        /// IME context captured in OnLoad and re-associated in WndProc.
        /// </summary>
        private IntPtr hImc;

        private bool mouseOver;
        private bool caretVisible;
        /// <summary>
        /// layoutMultiline sets this around its one recursive pass, which it makes when the scroll
        /// bar visibility changes, so the nested call cannot recurse again.
        /// </summary>
        private bool performingSecondLayout;

        private bool drawBorder = true;
        private bool selectingText;
        private bool dontShowOutOfPaddingContextMenu;
        
        /// <summary>
        /// Set by End. A caret at a soft-wrap point is then placed at the end of the upper row
        /// instead of the start of the next; getLineIndexFromTextPos reads it, and every other move
        /// clears it.
        /// </summary>
        private bool showCursorAtLineEnd;
        /// <summary>
        /// Set when text changes, cleared at the end of layoutMultiline. While set, a block whose
        /// text and the available width are unchanged keeps its computed lines.
        /// </summary>
        private bool textChangedSinceLastLayout;

        /// <summary>
        /// Whether the pointer is over the close button of mouseOverTextBlock;
        /// drawTextBlockCloseButton uses it to choose the hover colour.
        /// </summary>
        private bool mouseOverCloseButton;

        /// <summary>
        /// Default row cap for the AutoSize height and the scroll bar decision.
        /// </summary>
        private int multilineMaxLinesCount = 4;
        /// <summary>
        /// The change type reported by the next TextChanged; set briefly to KeyPress or Reset
        /// around edits and back to Other afterwards.
        /// </summary>
        protected TextChangeType textChangeType = TextChangeType.Other;
        
        /// <summary>
        /// Set on mouse down over a selectable block and read on mouse up: a click on a block that
        /// is already selected enters edit mode, so the first click selects and a later click
        /// edits.
        /// </summary>
        private bool allowEditOnMouseUp;

        private bool allowEnterKey;
        private bool allowTabKey;
        
        /// <summary>
        /// True when a mouse down follows the previous one within the system double-click time and
        /// rectangle; selections made while it is set are widened to whole words.
        /// </summary>
        private bool selectingTextAfterDoubleClick;

        private BorderStyle borderStyle = BorderStyle.Fixed3D;
        
        private string clipboardNewLineReplaceString = string.Empty;

        /// <summary>
        /// Only the value until the first OnLayout, which computes it from the font, padding and
        /// border.
        /// </summary>
        private int singlelineHeight = 20;
        private Padding textPadding = new Padding(3, 0, 3, 0);
        /// <summary>
        /// Nesting depth of BeginUpdate; layout and painting are deferred while it is above zero.
        /// </summary>
        private int beginUpdateCounter;
        /// <summary>
        /// Set by OnPaint during an update, so EndUpdate repaints.
        /// </summary>
        private bool invalidatePending;
        /// <summary>
        /// Set by OnLayout during an update, so EndUpdate lays out.
        /// </summary>
        private bool layoutPending;

        private bool multiline;
        private string placeholderText;
        /// <summary>
        /// Ordered content; absolute character index n lies in the block where the running sum of
        /// earlier lengths passes n.
        /// </summary>
        protected List<TextBlock> textBlocks = new List<TextBlock>();
        /// <summary>
        /// Characters that end a token when a derived box parses text into blocks; the first one
        /// also supplies the canonical Separator.
        /// </summary>
        protected char[] separatorChars = new char[] { ';', ',' };

        /// <summary>
        /// Set by timerUndo after a two-second pause; shouldSetUndo then stores a new undo step
        /// before the next edit, so a burst of typing becomes one step.
        /// </summary>
        private bool storeUndoOnKeyDown;
        /// <summary>
        /// Each entry is a full copy of the block list; at most MAX_UNDO_STEPS entries are kept and
        /// the oldest is dropped first.
        /// </summary>
        private List<List<TextBlock>> undoTextBlocks = new List<List<TextBlock>>();
        private List<List<TextBlock>> redoTextBlocks = new List<List<TextBlock>>();

        private bool readOnly;

        /// <summary>
        /// Pen and brush for unselected bubble backgrounds in drawBackgroundForTextBlock.
        /// </summary>
        private Pen selectableBlockBorderPen = new Pen(Color.FromArgb(142, 182, 231));
        private Brush selectableBlockBackgroundBrush = new SolidBrush(Color.FromArgb(235, 245, 255));

        /// <summary>
        /// Pen and brush for bubble backgrounds of selected or edited blocks.
        /// </summary>
        private Pen selectableBlockSelectedBorderPen = new Pen(Color.FromArgb(108, 160, 210));
        private Brush selectableBlockSelectedBackgroundBrush = new SolidBrush(Color.FromArgb(210, 225, 240));

        /// <summary>
        /// The last typed character, passed in TextChangedEventArgs when the change type is
        /// KeyPress.
        /// </summary>
        private char keyPressChar;

        /// <summary>
        /// Text of the edited block at the moment editing began, restored by cancelEdit(true).
        /// </summary>
        private string originalEditedTextBlockText;

        /// <summary>
        /// Absolute character ranges of right-to-left runs in Text, rebuilt by updateRTLRanges;
        /// empty when AllowRTL is false. Caret placement, hit testing and selection drawing consult
        /// it.
        /// </summary>
        private List<TextRange> rtlRanges = new List<TextRange>();

        /// <summary>
        /// The selection split at right-to-left boundaries by selectionChanged; each entry is drawn
        /// as its own highlight.
        /// </summary>
        private List<TextRangeWithBoundaries> selectionRanges = new List<TextRangeWithBoundaries>();

        private EventHandler selectionChangedDelegate;
        private EventHandler<TextChangedEventArgs> textChangedDelegate;

        #endregion

        #region Private properties
        
        /// <summary>
        /// Height of one row, Font.Height + 2 by default; it converts between row numbers and
        /// pixels everywhere in layout, hit testing and scrolling.
        /// </summary>
        private int lineHeight;
        private int firstVisiblePos;

        /// <summary>
        /// Width used by the previous multiline layout; a change forces lines to be re-checked.
        /// </summary>
        private int lastLayoutedClientWidth;
        private int multilineLinesCount;
        
        /// <summary>
        /// TextPosition is a struct: assigning copies it, while setting CharIndex on the field
        /// itself (as moveRight does) changes the stored selection in place.
        /// </summary>
        protected TextPosition selStart;
        protected TextPosition selEnd;
        /// <summary>Whether blocks of this box are being dragged.</summary>
        protected bool dragging;

        /// <summary>The blocks being dragged, while <see cref="dragging"/>.</summary>
        protected List<TextBlock> draggedTextBlocks;

        /// <summary>Where dragged blocks would be dropped; null when not over this box.</summary>
        protected TextPosition? dragIndicatorPos;

        /// <summary>Sets where dragged blocks would be dropped and redraws the box.</summary>
        protected void SetDraggedIndicatorPosition(TextPosition position)
        {
            // Any value, null included, repaints at once, so the drop indicator follows the
            // pointer.
            dragIndicatorPos = position;
            Invalidate();
        }

        /// <summary>
        /// Created lazily by the selectionManager property and then kept for the life of the box.
        /// </summary>
        private TextSelectionManager selectionManagerInstance;

        /// <summary>
        /// The selection as one object, for the derived text boxes.
        /// </summary>
        protected TextSelectionManager selectionManager => selectionManagerInstance ??= new TextSelectionManager(this);

        /// <summary>
        /// Reads and sets the selection of its text box (start, end, the blocks and text they span), and steps
        /// a text position one character, or with Ctrl one word, to the left or right, as the arrow keys move
        /// the caret (for UI Automation's text ranges).
        /// </summary>
        protected internal sealed class TextSelectionManager
        {
            /// <summary>
            /// Reads and writes go straight to the owner's fields and methods; the manager keeps no
            /// state of its own.
            /// </summary>
            private readonly ControlTextBox owner;

            public TextSelectionManager(ControlTextBox owner)
            {
                this.owner = owner;
            }

            public TextPosition SelStart => owner.selStart;

            public TextPosition SelEnd => owner.selEnd;

            public List<TextBlock> GetSelectedTextBlocks() => owner.getSelectedTextBlocks();

            public string GetSelectedText() => owner.getSelectedText();

            /// <summary>
            /// Collapses the selection to one position through the owner's setSelection, which
            /// raises SelectionChanged when the position differs.
            /// </summary>
            public void SetSelection(TextPosition position) => owner.setSelection(position);

            /// <summary>
            /// Selects the block's whole text: from offset 0 to its length.
            /// </summary>
            public void SelectTextBlock(TextBlock block) => owner.setSelection(new TextPosition(block, 0), new TextPosition(block, block.Text.Length));

            /// <summary>
            /// With wholeWord it returns the Ctrl+Left stop from findDelimiterOnLeft; otherwise one
            /// character back, computed through the absolute index and clamped at 0. Absolute index
            /// 5 gives 4, and 0 stays 0. extendSelection does not enter the result.
            /// </summary>
            public TextPosition GetSelectionPivotLeft(bool extendSelection, bool wholeWord, TextPosition position)
            {
                return wholeWord
                    ? owner.findDelimiterOnLeft(position)
                    : owner.getTextPositionFromAbsoluteCharIndex(System.Math.Max(0, owner.getAbsoluteCharIndexFromTextPosition(position) - 1));
            }

            /// <summary>
            /// Mirror of the left pivot: the Ctrl+Right stop, or one character forward clamped at
            /// Text.Length.
            /// </summary>
            public TextPosition GetSelectionPivotRight(bool extendSelection, bool wholeWord, TextPosition position)
            {
                return wholeWord
                    ? owner.findDelimiterOnRight(position)
                    : owner.getTextPositionFromAbsoluteCharIndex(System.Math.Min(owner.Text.Length, owner.getAbsoluteCharIndexFromTextPosition(position) + 1));
            }
        }
        /// <summary>
        /// XOR-inverted foreground colour used for selected text.
        /// </summary>
        private Color invertedColor;
        
        /// <summary>
        /// Foreground of a hovered, unedited selectable block.
        /// </summary>
        private Color mouseOverTextBlockColor;
        
        /// <summary>
        /// Location of the last mouse down; OnMouseMove measures the drag threshold from it.
        /// </summary>
        private Point lastClickLocation;
        /// <summary>
        /// With lastMouseDownTime, the reference for the box's own double-click test in
        /// OnMouseDown.
        /// </summary>
        private Point lastMouseDownPoint;
        
        /// <summary>
        /// Block under the pointer while no button is pressed; it drives the hover colour and
        /// close-button highlight.
        /// </summary>
        private TextBlock mouseOverTextBlock;
        
        /// <summary>
        /// The selectable block in edit mode, or null; caret moves, deletion and selection are
        /// confined to it while set.
        /// </summary>
        protected TextBlock editedTextBlock;
        
        private TextBlockStyle selectableTextBlockStyle;
        private Font underlinedFont;
        private Pen foreColorPen;
        
        /// <summary>
        /// Blocks fully covered by the selection, rebuilt in selectionChanged.
        /// </summary>
        private IList<TextBlock> selectedTextBlocks = new List<TextBlock>();

        private string separator;
        private string separatorWithSpace;

        /// <summary>
        /// Starts at MinValue so the first click never counts as a double click.
        /// </summary>
        private DateTime lastMouseDownTime = DateTime.MinValue;
        #endregion

        #region Methods

        /// <summary>
        /// Adds text to control's edit box.
        /// </summary>
        /// <param name="text"><see cref="String"/> value that represents text to add.</param>
        /// <param name="insertToCaretPosition">If true, <paramref name="text"/> is added to the text edit position, otherwise at the end of text.</param>
        /// <param name="moveCaret">If true, the caret is moved to the end of the text as well.</param>
        public void AddText(string text, bool insertToCaretPosition, bool moveCaret = true)
        {
            // The caret path goes through insertText: line breaks are normalised, derived boxes
            // may parse the text, and the caret ends after the inserted text. The current
            // selection is not deleted first.
            if(insertToCaretPosition)
            {
                insertText(text);
            }
            else
            {
                // The append path adds the text verbatim, with no newline normalisation or
                // parsing: it is appended to the last block when that block is plain, or placed in
                // a new plain block after a selectable one.
                if(textBlocks[textBlocks.Count - 1] is PlainTextBlock)
                {
                    textBlocks[textBlocks.Count - 1].Text += text;
                }
                else
                {
                    TextBlocksAdd(new PlainTextBlock(text));
                }
                
                doLayout();
                updateText();
            }
            // The view scrolls to the end in both paths; moveCaret decides whether the caret also
            // moves there.
            ScrollToEnd(moveCaret);
            Invalidate();
        }

        /// <summary>
        /// Scrolls text to end and optionally moves caret at the end (if true).
        /// </summary>
        /// <param name="moveCaret">If true, caret is moved to the end of text as well.</param>
        public void ScrollToEnd(bool moveCaret)
        {
            if(multiline)
            {
                if(scrollbar.Visible)
                {
                    // Maximum - LargeChange is the scroll value at which the last page is visible.
                    scrollbar.Value = scrollbar.Maximum - scrollbar.LargeChange;
                    Invalidate();
                }            
            }
            else
            {
                // Single-line: scrolls so the last block's right edge sits at the right padding.
                // Last block Right 500, Width 300, horizontal padding 6 gives 206; text that fits
                // yields a negative value, clamped to 0.
                firstVisiblePos = Math.Max(textBlocks[textBlocks.Count - 1].Bounds.Right - Width + textPadding.Horizontal, 0);
            }
            
            if(moveCaret)
            {
                // The caret goes to the end of the last block.
                setSelection(new TextPosition(textBlocks[textBlocks.Count - 1], textBlocks[textBlocks.Count - 1].Text.Length));
            }
        }

        /// <summary>
        /// Absolute character index where the selection ends (the greater of its two ends).
        /// </summary>
        [Browsable(false)]
        public int SelectionEnd => System.Math.Max(getAbsoluteCharIndexFromTextPosition(selStart), getAbsoluteCharIndexFromTextPosition(selEnd));

        /// <summary>
        /// Moves text positions the way the arrow keys move the caret.
        /// </summary>
        internal TextSelectionManager SelectionManager => selectionManager;

        /// <summary>
        /// Selects all text in the edit box.
        /// </summary>
        public void SelectAll()
        {
            // The selection runs from offset 0 of the first block to the end of the last, so the
            // caret ends at the end.
            setSelection(new TextPosition(textBlocks[0], 0), new TextPosition(textBlocks[textBlocks.Count - 1], textBlocks[textBlocks.Count - 1].Text.Length));
        }
        
        /// <summary>
        /// Reparses all current text. This method is intended to call after outer changes that can affect all parts of text.
        /// </summary>
        public void ReparseAll()
        {
            // Empty text is skipped; for other text, clearing the field first makes the Text
            // setter's equality check fail, so the same string is parsed again from scratch. Undo
            // history and the caret are reset as for any Text assignment.
            if(!string.IsNullOrEmpty(Text))
            {
                string oldText = Text;
                this.text = string.Empty;
                Text = oldText;
            }
        }

        /// <summary>
        /// Begins an update operation.
        /// </summary>
        public void BeginUpdate()
        {
            // Calls nest; every BeginUpdate must be matched by one EndUpdate, and work deferred in
            // between is replayed only when the count returns exactly to zero.
            beginUpdateCounter++;
        }
        
        /// <summary>
        /// Ends an update operation.
        /// </summary>
        public void EndUpdate()
        {
            // OnLayout and OnPaint record deferred work in layoutPending and invalidatePending
            // while the count is above zero.
            beginUpdateCounter--;
            
            if(beginUpdateCounter == 0)
            {
                if(layoutPending)
                {
                    // base.PerformLayout raises OnLayout again, which now runs in full because the
                    // counter is zero.
                    base.PerformLayout();
                }
                
                if(invalidatePending)
                {
                    Invalidate();
                }
                
                // Both flags are cleared after the replay, so the next update starts clean.
                layoutPending = false;
                invalidatePending = false;
            }
        }
        #endregion

        #region Overriden methods

        /// <summary>
        /// Releases the unmanaged resources used by the control and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">Specifies whether to release managed resources.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the timers and the context menu created in InitializeComponent; the
            // scroll bar is a child control, which base.Dispose handles.
            if(disposing && components != null)
            {
                components.Dispose();
            }
            
            base.Dispose(disposing);
        }

        /// <summary>
        /// Raises the SystemColorsChanged event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnSystemColorsChanged( EventArgs e)
        {
            base.OnSystemColorsChanged(e);
            
            // The hover colour depends on the system highlight colour, so it is recomputed when
            // system colours change.
            mouseOverTextBlockColor = ColorMixer.ChangeLightness(SystemColors.Highlight, -0.3f);
        }
        
        /// <summary>
        /// Raises the MouseEnter event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            // mouseOver selects the Hot state of the themed border in OnPaint.
            mouseOver = true;
            Invalidate();
        }

        /// <summary>
        /// Raises the MouseLeave event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            // Leaving the box clears the hovered block, so no block keeps a hover colour, and
            // tells the action handler.
            mouseOver = false;
            mouseOverTextBlock = null;
            TextBlockActionHandler.MouseLeave();
            Invalidate();
        }
        
        /// <summary>
        /// Raises the Load event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            
            // The IME context is fetched here, once the window handle exists, for WndProc to
            // re-associate later.
            hImc = ImmGetContext(this.Handle);
        }

        /// <summary>
        /// Raises the GotFocus event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            // The caret is shown at once and starts blinking; the repaint shows the focused border
            // state.
            startCaret();
            Invalidate();
        }

        /// <summary>
        /// Raises the LostFocus event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            
            // If the selection lies inside the edited block, the caret returns to its start;
            // otherwise the selection collapses to the caret at selEnd. Either way no selection
            // stays highlighted after focus leaves.
            if(selStart.TextBlock == editedTextBlock && selEnd.TextBlock == editedTextBlock)
            {
                setSelection(new TextPosition(editedTextBlock, 0));
            }
            else
            {
                setSelection(selEnd);
            }
            // stopCaret hides the caret and turns the blink timer off through the thread pool.
            stopCaret();
            
            // Edit mode ends without cancelEdit, so text typed into the block stays.
            editedTextBlock = null;
            Invalidate();
        }

        /// <summary>
        /// Determines if a character is an input character that the control recognizes.
        /// </summary>
        /// <param name="charCode">Character to test.</param>
        /// <returns>true if the character should be sent directly to the control and not preprocessed; otherwise, false.</returns>
        protected override bool IsInputChar(char charCode)
        {
            // Printable characters are always input for the box; Enter and Tab are input only when
            // allowed, so otherwise the form gets them (accept button, focus move).
            if(!char.IsControl(charCode))
            {
                return true;
            }

            if(charCode == '\r')
            {
                return AllowEnterKey;
            }
            
            if(charCode == '\t')
            {
                return AllowTabKey;
            }
            
            return base.IsInputChar(charCode);
        }
        
        /// <summary>
        /// Determines whether the specified key is a regular input key or a special key that requires preprocessing.
        /// </summary>
        /// <param name="keyData">One of the System.Windows.Forms.Keys values.</param>
        /// <returns>true if the specified key is a regular input key; otherwise, false.</returns>
        protected override bool IsInputKey(Keys keyData)
        {
            // Same rule at the key level, so Enter and Tab reach OnKeyDown and OnKeyPress only
            // when allowed.
            if((keyData & Keys.KeyCode) == Keys.Enter)
            {
                return AllowEnterKey;
            }
            
            if((keyData & Keys.KeyCode) == Keys.Tab)
            {
                return AllowTabKey;
            }
            
            return base.IsInputKey(keyData);
        }
        
        /// <summary>
        /// Raises the ProcessCmdKey event.
        /// </summary>
        /// <param name="msg">Event arguments.</param>
        /// <param name="keyData">Processed key.</param>
        /// <returns>Value indicate whether event is handled and should not be handled somewhere else.</returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool handled = false;
            // KeyEventArgs splits keyData into KeyCode and Modifiers; the branches below compare
            // with them.
            KeyEventArgs keyArgs = new KeyEventArgs(keyData);

            // Plain or Ctrl+Delete; Shift+Delete is cut, handled further down.
            if(!readOnly && keyArgs.KeyCode == Keys.Delete && !keyArgs.Shift)
            {
                handled = true;
                
                showCursorAtLineEnd = false;

                // Ctrl+Delete first extends the selection to the next Ctrl+Right stop, so delete()
                // removes everything up to it.
                if(keyArgs.Modifiers == Keys.Control)
                {
                    moveRight(true, true);
                }

                // An undo step is stored before the change only when one is due: the history is
                // empty or typing paused long enough.
                if(shouldSetUndo())
                {
                    setUndo();
                }
                
                // With an empty selection delete() removes one step after the caret; otherwise it
                // removes the selection.
                delete();

                scrollToCaret();
            }
            else if ((keyArgs.KeyCode == Keys.C && keyArgs.Modifiers == Keys.Control) || (keyArgs.KeyCode == Keys.Insert && keyArgs.Control))
            {
                copySelectedTextToClipboard();
                handled = true;
            }
            else if (!readOnly && ((keyArgs.KeyCode == Keys.V && keyArgs.Modifiers == Keys.Control) || (keyArgs.KeyCode == Keys.Insert && keyArgs.Shift)))
            {
                handled = true;

                showCursorAtLineEnd = false;
                Paste();
            }
            else if (!readOnly && ((keyArgs.KeyCode == Keys.X && keyArgs.Modifiers == Keys.Control) || (keyArgs.KeyCode == Keys.Delete && keyArgs.Shift)))
            {
                handled = true;

                showCursorAtLineEnd = false;
                copySelectedTextToClipboard();
                deleteSelectedwithUndo();
            }
            else if (keyArgs.KeyCode == Keys.Z && keyArgs.Modifiers == Keys.Control)
            {
                handled = true;

                showCursorAtLineEnd = false;
                performUndo();
            }
            else if (keyArgs.KeyCode == Keys.Y && keyArgs.Modifiers == Keys.Control)
            {
                handled = true;

                showCursorAtLineEnd = false;
                performRedo();
            }
            else if(keyArgs.KeyCode == Keys.A && keyArgs.Modifiers == Keys.Control)
            {
                handled = true;

                if(editedTextBlock != null && selStart.TextBlock == selEnd.TextBlock && selEnd.TextBlock == editedTextBlock)
                {
                    setSelection(new TextPosition(editedTextBlock, 0), new TextPosition(editedTextBlock, editedTextBlock.Text.Length));
                }
                else
                {
                    SelectAll();
                }
            }
            else if(!readOnly && keyArgs.KeyCode == Keys.Back)
            {
                handled = true;

                showCursorAtLineEnd = false;
                // Equality of TextPosition compares block identity and offset, so a selection that
                // spans a block boundary counts as non-empty here.
                if(selEnd == selStart)
                {
                    int blockIndex = textBlocks.IndexOf(selStart.TextBlock);
                    
                    // Nothing happens at the very start: offset 0 of the edited block, or offset 0
                    // of the first block elsewhere.
                    if((selStart.TextBlock == editedTextBlock && selStart.CharIndex > 0) ||
                       (selStart.TextBlock != editedTextBlock && (blockIndex > 0 || selStart.CharIndex > 0)))
                    {
                        // Backspace is "step left, then delete forward". Caret at ("abc", 2):
                        // moveLeft goes to 1 and delete() removes 'b'. With Ctrl, moveLeft extends
                        // the selection to the previous word stop and delete() removes that
                        // selection.
                        if(keyArgs.Modifiers == Keys.Control)
                        {
                           moveLeft(true, true);
                        }
                        else
                        {
                            moveLeft(false, false);
                        }
                        
                        if(shouldSetUndo())
                        {
                            setUndo();
                        }                        
                        delete();                        
                    }                    
                }
                else
                {
                    // A non-empty selection is removed as a whole, with an undo step when one is
                    // due.
                    deleteSelectedwithUndo();
                }
            }
            // For a handled key the blink restarts, so the caret shows immediately, Refresh paints
            // synchronously, and returning true stops further processing, KeyPress included.
            if(handled)
            {
                if(Focused)
                {
                    startCaret();
                }
                
                this.Refresh();
                return true;
            }

            // Unhandled keys go on to the base class and then to the usual key events.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Processes a dialog key.
        /// </summary>
        /// <param name="keyData">One of the System.Windows.Forms.Keys values that represents the key to process.</param>
        /// <returns>true if the key was processed by the control; otherwise, false.</returns>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            bool handled = false;

            switch(keyData & Keys.KeyCode)
            {
                // Home and End work here rather than in OnKeyDown, so the box takes them before
                // the form does.
                case Keys.Home:
                    handled = true;
                    
                    // Inside an edited block Home goes to the block's start.
                    if (selStart.TextBlock == selEnd.TextBlock && selStart.TextBlock == editedTextBlock)
                    {
                        selEnd = new TextPosition(editedTextBlock, 0);
                    }
                    // Goto start of doc
                    else if(!multiline || (Control.ModifierKeys & Keys.Control) != 0)
                    {
                        // Single-line, or Ctrl+Home in multiline: the start of the whole text, and
                        // the multiline view scrolls to the top.
                        selEnd = new TextPosition(textBlocks[0], 0);
                        if(multiline)
                        {
                            scrollbar.Value = 0;
                        }
                    }
                    // Goto start of current line
                    else
                    {
                        // Start of the current row: a hit test at the left padding, half a row
                        // below the caret's top. With lineHeight 17 and caret Y 34 the test point
                        // is (padding, 42).
                        Point pos = getPosFromTextPos(selEnd);
                        selEnd = getTextPositionAtLocation(new Point(textPadding.Left, pos.Y + lineHeight / 2));
                    }

                    showCursorAtLineEnd = false;

                    // Select text
                    if((Control.ModifierKeys & Keys.Shift) != Keys.Shift)
                    {
                        // Without Shift the selection collapses to the new caret; with Shift
                        // selStart stays as the anchor.
                        selStart = selEnd;
                    }

                    // The single-line view scrolls back to the left edge.
                    firstVisiblePos = 0;
                    // The fields were set directly rather than through setSelection, so
                    // selectionChanged rebuilds the ranges and raises the event; the Refresh at
                    // the end paints.
                    selectionChanged();
                    break;
                case Keys.End:
                    handled = true;;

                    if (selStart.TextBlock == selEnd.TextBlock && selStart.TextBlock == editedTextBlock)
                    {
                        // Inside an edited block End goes to the block's end.
                        selEnd = new TextPosition(editedTextBlock, editedTextBlock.Text.Length);
                        
                        // Select text
                        if((Control.ModifierKeys & Keys.Shift) != Keys.Shift)
                        {
                            selStart = selEnd;
                        }
                    }
                    // Goto end of doc
                    else if(!multiline || (Control.ModifierKeys & Keys.Control) != 0)
                    {
                        // Single-line, or Ctrl+End: the end of the whole text. ScrollToEnd(true)
                        // also places the caret there; with Shift, ScrollToEnd(false) keeps the
                        // extended selection.
                        selEnd = new TextPosition(textBlocks[textBlocks.Count - 1], textBlocks[textBlocks.Count - 1].Text.Length);
                        // Select text
                        if((Control.ModifierKeys & Keys.Shift) != Keys.Shift)
                        {
                            selStart = selEnd;
                            ScrollToEnd(true);
                        }
						else
						{
							ScrollToEnd(false);
						}
                    }
                    // Goto end of current line
                    else
                    {
                        Point pos = getPosFromTextPos(selEnd);
                        // End of the current row: a hit test at the right edge of the text area
                        // (scroll bar excluded), half a row below the caret's top.
                        selEnd = getTextPositionAtLocation(new Point(ClientWidth - textPadding.Right, pos.Y + lineHeight / 2));

                        // Select text
                        if((Control.ModifierKeys & Keys.Shift) != Keys.Shift)
                        {
                            selStart = selEnd;
                        }
                    }

                    selectionChanged();
                    // Set after selectionChanged, so a caret landing on a soft-wrap point is drawn
                    // at the end of the upper row instead of the start of the next.
                    showCursorAtLineEnd = true;
                    break;
                case Keys.Left:
                    
                    // Shift extends the selection and Ctrl moves by word.
                    moveLeft((Control.ModifierKeys & Keys.Shift) != 0, (Control.ModifierKeys & Keys.Control) != 0);

                    handled = true;
                    break;
                case Keys.Right:
                    
                    moveRight((Control.ModifierKeys & Keys.Shift) != 0, (Control.ModifierKeys & Keys.Control) != 0);
                    
                    handled = true;
                    break;
                
                case Keys.Up:
                    // MoveUp and MoveDown are virtual and return whether the key was taken, so a
                    // subclass can use Up and Down for something else.
                    MoveUp();
                    
                    handled = true;
                    break;
                case Keys.Down:
                    MoveDown();
                    
                    handled = true;
                    break;

                // Scroll one page down. Selects text.
                case Keys.PageDown:
                    if(scrollbar.Visible)
                    {
                        // A page is Height / lineHeight rows: Height 100 with lineHeight 17 moves
                        // 5 rows. Without a scroll bar the key is still consumed but nothing
                        // moves.
                        moveDown((Control.ModifierKeys & Keys.Shift) != 0, Height / lineHeight);
                    }
                    
                    handled = true;
                    break;
                // Scroll one page up. Selects text.
                case Keys.PageUp:
                    handled = true;
                    
                    if(scrollbar.Visible)
                    {
                        moveUp((Control.ModifierKeys & Keys.Shift) != 0, Height / lineHeight);
                    }
                    
                    break;
                
                case Keys.Escape:
                    
                    // Escape is consumed only while editing a block, where it restores the block's
                    // original text; otherwise the form gets it, for a cancel button for example.
                    if(editedTextBlock != null)
                    {
                        cancelEdit(true);
                        handled = true;
                    }
                    
                    break;
            }
            // return true if key is handled and we don't want to process it somewhere else
            if(handled)
            {
                // Same ending as ProcessCmdKey: restart the blink, paint now, report handled.
                if(Focused)
                {
                    startCaret();
                }
                this.Refresh();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Raises the KeyDown event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Enter inside the edited block ends editing and keeps the typed text
            // (cancelEdit(false) selects the whole block); Handled stops the key from being typed.
            if(e.KeyCode == Keys.Enter)
            {
                if (this.selStart.TextBlock == this.selEnd.TextBlock && this.selStart.TextBlock == this.editedTextBlock)
                {
                    cancelEdit(false);
                    
                    this.Refresh();
                    e.Handled = true;
                }
            }
            
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Raises the KeyPress event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // The base runs before the read-only check, so KeyPress subscribers still see keys in
            // a read-only box.
            base.OnKeyPress(e);
            if (this.readOnly) return;

            keyPressChar = e.KeyChar;

            // Dropped: Enter and Tab unless allowed, every other control character (Backspace and
            // Ctrl combinations were handled in ProcessCmdKey), and any non-digit in numeric-only
            // mode, Enter and Tab included.
            if((keyPressChar == '\r' && !AllowEnterKey) ||
               (keyPressChar == '\t' && !AllowTabKey  ) ||
               (char.IsControl(keyPressChar) && keyPressChar != '\r' && keyPressChar != '\t' ) ||
               (AllowOnlyNumericInput && !char.IsDigit(keyPressChar)))
            {
                return;
            }

            showCursorAtLineEnd = false;
            
            // KeyPress makes the TextChanged raised by insertText carry the typed character.
            textChangeType = TextChangeType.KeyPress;

            // Grouping of typing into undo steps: when a step is due it is stored; otherwise the
            // timer is switched off and on, which restarts its two-second interval. Typing "abc"
            // quickly stores one step before 'a'; only after a two-second pause does the next key
            // store another.
            if(shouldSetUndo())
            {
                setUndo();
            }
            else
            {
                timerUndo.Enabled = false;
                timerUndo.Enabled = true;
            }
            
            // Typing over a selection replaces it: deleteSelected does nothing when the selection
            // is empty.
            deleteSelected();
            insertText(e.KeyChar.ToString());

            // Back to Other, so later updates do not report the typed character.
            textChangeType = TextChangeType.Other;
        
            // Handled stops the base handling from processing the character again.
            e.Handled = true;
        }

        /// <summary>
        /// Raises the KeyUp event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            // The context-menu key and Shift+F10 open the menu at the box's lower-left corner.
            if(e.KeyCode == Keys.Apps || (e.Modifiers == Keys.Shift && e.KeyCode == Keys.F10))
            {
                contextMenu.Show(this, 0, Height);
            }
        }

        /// <summary>
        /// Raises the MouseDown event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The hover state is cleared, so the next mouse move recomputes it.
            mouseOverTextBlock = null;
            lastClickLocation = e.Location;
            
            selectingText = false;
            allowEditOnMouseUp = false;
            
            // The box's own double-click test: a left press within the system double-click
            // rectangle and time of the previous press. While it holds, setSelection widens the
            // selection to whole words as the mouse drags.
            selectingTextAfterDoubleClick = (e.Button == MouseButtons.Left &&
                                            Math.Abs(lastMouseDownPoint.X - e.Location.X) < SystemInformation.DoubleClickSize.Width &&
                                            Math.Abs(lastMouseDownPoint.Y - e.Location.Y) < SystemInformation.DoubleClickSize.Height &&
                                            (DateTime.Now - lastMouseDownTime).TotalMilliseconds < SystemInformation.DoubleClickTime);

            // Time and point are recorded for the next press; the time is written again at the end
            // of the handler.
            lastMouseDownTime = DateTime.Now;
            lastMouseDownPoint = e.Location;
            
            TextBlockMouseEventArgs textBlockMouseEventArgs = null;
            TextBlock block;
            TextPosition textPos;
            
            if(e.Button == MouseButtons.Left)
            {
                block = findTextBlockAtPosition(e.Location);
                // The action handler can consume a press on a block; the box then changes neither
                // selection nor focus.
                if(block != null && TextBlockActionHandler.MouseDown(block, e.Location))
                {
                    base.OnMouseDown(e);
                    return;
                }
                // Pressing on a selectable block arms edit-on-release; branches below disarm it
                // when the press changes the selection.
                allowEditOnMouseUp = (block is SelectableTextBlock);
                
                if(block != null)
                {
                    // Block-relative coordinates: Bounds are in layout space, so the scroll
                    // offsets are added back. Click X 50, block Left 80, firstVisiblePos 40 gives
                    // X 10.
                    textBlockMouseEventArgs = new TextBlockMouseEventArgs(e.Button, e.Clicks, e.X - block.Bounds.Left + firstVisiblePos, e.Y - block.Bounds.Top + scrollbar.Value, e.Delta);
                    block.OnMouseDown(this, textBlockMouseEventArgs);
                }
            }
            
            // A block may set Handled to keep the box from placing the caret.
            if(textBlockMouseEventArgs == null || !textBlockMouseEventArgs.Handled)
            {
                if(e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
                {
                    textPos = getTextPositionAtLocation(e.Location);
                    
                    // Whether a non-empty selection existed before this press.
                    bool makingSelection = (areEqualTextPositions(selEnd, selStart) == false);
                    
                    // Empty branch: pressing on a selectable block that is already selected as a
                    // whole keeps the selection, so OnMouseMove can start a drag or OnMouseUp can
                    // enter edit mode.
                    if(makingSelection &&
                       selEnd.TextBlock == selStart.TextBlock && selEnd.TextBlock == textPos.TextBlock &&
                       selEnd.TextBlock != editedTextBlock && selEnd.TextBlock is SelectableTextBlock &&
                       textBlockContainsPosition(textPos.TextBlock, e.Location))
                    {}
                    // Click in edited text block
                    else if(textPos.TextBlock == editedTextBlock && textBlockContainsPosition(textPos.TextBlock, e.Location))
                    {
                        // Inside the edited block: a right click inside the current selection
                        // keeps it for the context menu; otherwise the caret moves, or with Shift
                        // the selection extends from the anchor.
                        if(!makingSelection || e.Button != MouseButtons.Right || !isPositionBetween(textPos, selStart, selEnd))
                        {
                            if((Control.ModifierKeys & Keys.Shift) == 0)
                            {
                                setSelection(textPos);
                            }
                            else
                            {
                                setSelection(selStart, textPos, selectingTextAfterDoubleClick);
                            }
                        }
                    }
                    else if(!areEqualTextPositions(selEnd, textPos) || makingSelection || selectingTextAfterDoubleClick)
                    {
                        // Any press that reaches here changes the selection, so edit-on-release is
                        // disarmed.
                        allowEditOnMouseUp = false;
                        TextPosition tmpStart = selStart;
                        
                        // Pressing on a selectable block (not the edited one) selects it whole and
                        // ends any edit.
                        if(textPos.TextBlock is SelectableTextBlock && textBlockContainsPosition(textPos.TextBlock, e.Location) && textPos.TextBlock != editedTextBlock)
                        {
                            editedTextBlock = null;
                            
                            if((Control.ModifierKeys & Keys.Shift) != 0) // Select from tmp editedTextBlock to selectableTextBlock
                            {
                                int tmpEditedBlockIndex = textBlocks.IndexOf(selStart.TextBlock);
                                int selectableBlockIndex = textBlocks.IndexOf(textPos.TextBlock);
                                // Shift-click on a block before the anchor ends the selection at
                                // the block's start. If a single selectable block was selected
                                // forwards, its end becomes the anchor, so that block stays inside
                                // the selection.
                                if(selectableBlockIndex < tmpEditedBlockIndex)
                                {
                                    textPos.CharIndex = 0;
                                    if(selEnd.TextBlock == selStart.TextBlock && selEnd.TextBlock is SelectableTextBlock && selEnd.CharIndex > selStart.CharIndex)
                                    {
                                        tmpStart = selEnd;
                                    }
                                }
                                else
                                {
                                    // Shift-click on a block after the anchor ends the selection
                                    // at the block's end.
                                    textPos.CharIndex = textPos.TextBlock.Text.Length;
                                }
                            }
                            else
                            {
                                // A left click, or a right click outside the selection, selects
                                // the block whole; a right click inside the selection keeps it and
                                // puts the caret at selEnd.
                                if(e.Button == MouseButtons.Left || !isPositionBetween(textPos, selStart, selEnd))
                                {
                                    tmpStart = new TextPosition(textPos.TextBlock, 0);
                                    textPos.CharIndex = textPos.TextBlock.Text.Length;
                                }
                                else
                                {
                                    textPos = selEnd;
                                }
                            }
                        }
                        else
                        {
                            // Shift-click outside the edited block clamps the selection to the
                            // edited block's end or start, depending on which side was clicked.
                            if( editedTextBlock != null && (selEnd.TextBlock == editedTextBlock || selStart.TextBlock == editedTextBlock) &&
                                (Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                            {
                                int clickedBlockIndex = textBlocks.IndexOf(textPos.TextBlock);
                                int tmpEditedBlockIndex = textBlocks.IndexOf(editedTextBlock);
                                    
                                textPos = new TextPosition(editedTextBlock, (clickedBlockIndex > tmpEditedBlockIndex) ? editedTextBlock.Text.Length : 0);
                            }
                            else
                            {
                                // A plain click ends edit mode and collapses the selection at the
                                // click point; a right click inside the selection keeps it. With
                                // Shift, tmpStart stays selStart, so the selection extends to the
                                // click.
                                if((Control.ModifierKeys & Keys.Shift) == 0)
                                {
                                    editedTextBlock = null;
                                    
                                    if(makingSelection && e.Button == MouseButtons.Right && isPositionBetween(textPos, selStart, selEnd) )
                                    {
                                        tmpStart = selStart;
                                        textPos = selEnd;
                                    }
                                    else
                                    {
                                        tmpStart = textPos;
                                    }
                                }
                            }
                        }
                        
                        // selectingTextAfterDoubleClick makes a double-click press select whole
                        // words.
                        setSelection(tmpStart, textPos, selectingTextAfterDoubleClick);
                    }
                }
            }
            
            // The box takes focus after the selection is placed, so OnGotFocus shows the caret at
            // its new position.
            Focus();

            base.OnMouseDown(e);
            
            lastMouseDownTime = DateTime.Now;
        }
        
        /// <summary>
        /// Raises the MouseUp event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            TextBlock block;
            TextBlockMouseEventArgs textBlockMouseEventArgs;
            
            if(e.Button == MouseButtons.Right)
            {
                // With DontShowContextMenuIfMouseOutOfPadding, the menu opens only when the
                // release X lies between the left padding and Width minus the right padding.
                if(!dontShowOutOfPaddingContextMenu || (e.X >= textPadding.Left && e.X <= Width - textPadding.Right))
                {
                    contextMenu.Show(this, e.Location);
                }
            }
            else if(e.Button == MouseButtons.Left)
            {
                block = findTextBlockAtPosition(e.Location);
                // The action handler may consume the release, in which case neither the close
                // button nor edit mode is processed.
                if(block != null && TextBlockActionHandler.MouseUp(block, e.Location))
                {
                    base.OnMouseUp(e);
                    return;
                }
                
                if(block != null)
                {
                    textBlockMouseEventArgs = new TextBlockMouseEventArgs(e.Button, e.Clicks, e.X - block.Bounds.Left + firstVisiblePos, e.Y - block.Bounds.Top + scrollbar.Value, e.Delta);
                    block.OnMouseUp(this, textBlockMouseEventArgs);
                }
                
                if(block is SelectableTextBlock)
                {
                    // A left release on the close button of an unedited bubble block removes that
                    // block, after recording an undo step.
                    if(selectableTextBlockStyle == TextBlockStyle.Bubble && isPointOnTextBlockCloseButton(block, e.Location) && block != editedTextBlock)
                    {
                        setUndo();
                        
                        int index = textBlocks.IndexOf(block);
                        if(index >= 0)
                        { 
                            TextBlocksRemoveAt(index);
                            
                            // The list must not drain, so an empty plain block takes the removed
                            // block's place if it was the last one.
                            if(textBlocks.Count == 0)
                            {
                                TextBlocksAdd(new PlainTextBlock());
                            }
                            doLayout();
                            updateText();
                            
                            // The caret goes to the start of the block that moved into the removed
                            // index, or to the first block when the removed one was last.
                            if(textBlocks.Count > index)
                            {
                                setSelection(new TextPosition(textBlocks[index], 0));
                            }
                            else
                            {
                                setSelection(new TextPosition(textBlocks[0], 0));
                            }
                        }
                    }
                    else if(allowEditOnMouseUp && selectedTextBlocks.Contains(block) && isPointOnText(block, e.Location))
                    {
                        editedTextBlock = block;
                        originalEditedTextBlockText = block.Text;
                        setSelection(getTextPositionAtLocation(e.Location));
                    }
                }
            }
            // The end of any button press ends drag selection and stops auto-scrolling.
            selectingTextAfterDoubleClick = false;
            timerScrollText.Enabled = false;
            selectingText = false;
            
            base.OnMouseUp(e);
            Invalidate();
        }
        
        /// <summary>
        /// Raises the MouseDoubleClick event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if(e.Button != MouseButtons.Left)
            {
                return;
            }
            // A double click is passed to a block only when the selection starts and ends in the
            // same non-plain block and the click lies within it; the action handler goes first and
            // may consume it.
            if(selStart.TextBlock == selEnd.TextBlock && !(selStart.TextBlock is PlainTextBlock) && textBlockContainsPosition(selStart.TextBlock, e.Location))
            {
                if(TextBlockActionHandler.MouseDoubleClick(selStart.TextBlock, e.Location))
                {
                    base.OnMouseDoubleClick(e);
                    return;
                }
                selStart.TextBlock.OnMouseDoubleClick(this, new TextBlockMouseEventArgs(e.Button, e.Clicks, e.X - selStart.TextBlock.Bounds.Left + firstVisiblePos, e.Y - selStart.TextBlock.Bounds.Top + scrollbar.Value, e.Delta));
            }            
            base.OnMouseDoubleClick(e);
        }
        
        /// <summary>
        /// Raises the MouseMove event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            
            object data;
            int oldBlockIndex, newBlockIndex;
            TextPosition tmpEndPos;
            
            if(Focused && e.Button == MouseButtons.Left)
            {
                // A drag starts only from a whole selectable block that is selected and not being
                // edited, and only once the pointer has moved the system drag distance from the
                // press.
                if(!selectingText && selStart != selEnd && selStart.TextBlock == selEnd.TextBlock && selStart.TextBlock is SelectableTextBlock && selStart.TextBlock != editedTextBlock )
                {
                    if(Math.Abs(lastClickLocation.X - e.X) >= SystemInformation.DragSize.Width || Math.Abs(lastClickLocation.Y - e.Y) >= SystemInformation.DragSize.Height)
                    {
                        // The block supplies the drag data; a null object means no drag starts,
                        // and the move is then ignored.
                        data = selStart.TextBlock.GetDataObject();
                        // While the drag runs, a drop on this box itself can tell which blocks it
                        // carries (draggedTextBlocks) and where they would go (dragIndicatorPos).
                        dragging = true;
                        draggedTextBlocks = new List<TextBlock> { selStart.TextBlock };
                        // DoDragDrop blocks until the drop ends. During the call, dragging and
                        // draggedTextBlocks describe the drag; they are reset right after.
                        DragDropEffects dropEffect = data != null ? DoDragDrop(data, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll) : DragDropEffects.None;
                        dragging = false;
                        draggedTextBlocks = null;
                        dragIndicatorPos = null;
                        // After a move the block leaves this box. When the block after it is
                        // plain, a separator at that block's start and the whitespace after it go
                        // first.
                        if(dropEffect == DragDropEffects.Move)
                        {
                            oldBlockIndex = textBlocks.IndexOf(selStart.TextBlock);
                            
                            if(oldBlockIndex >= 0 && textBlocks.Count > oldBlockIndex + 1 && textBlocks[oldBlockIndex + 1] is PlainTextBlock)
                            {
                                removeSeparator(new TextPosition(textBlocks[oldBlockIndex + 1], 0));
                            }
                            
                            TextBlocksRemove(selStart.TextBlock);
                            if(textBlocks.Count == 0)
                            {
                                TextBlocksAdd(new PlainTextBlock());
                            }
                            
                            // The caret goes to the end of the block that took the old index,
                            // clamped to the last block.
                            newBlockIndex = Math.Max(0, Math.Min(oldBlockIndex, textBlocks.Count - 1));
                            
                            selStart = selEnd = new TextPosition(textBlocks[newBlockIndex], textBlocks[newBlockIndex].Text.Length);

                            timerScrollText.Enabled = false;
                            selectingText = false;

                            doLayout();
                            Invalidate();
                            updateText();
                            
                            // If only whitespace remains after the move, Text is cleared, which
                            // also resets undo and the view.
                            if(Text.Trim() == string.Empty && Text != "")
                            {
                                Text = "";
                            }
                            return;
                        }
                        return;
                    }
                }
                
                // The old caret, compared below to tell whether the drag moved the selection.
                tmpEndPos = selEnd;
                
                if(selEnd.TextBlock == selStart.TextBlock && selEnd.TextBlock == editedTextBlock)
                {
                    // While a block is being edited, drag selection stays inside that block.
                    makeSelectionWithLimitToCurrentTextBlock(e.Location);
                }
                else
                {
                    makeSelection(e.Location);
                }

                // Auto-scroll runs while the pointer is on or past any padding edge; the bottom
                // test also uses textPadding.Top. The timer keeps extending the selection while
                // the pointer stays there.
                if(e.X <= textPadding.Left || e.X >= Width - textPadding.Right || e.Y <= textPadding.Top || e.Y >= Height - textPadding.Top)
                {
                    timerScrollText.Enabled = true;
                }
                else
                {
                    timerScrollText.Enabled = false;
                }
                
                // selectingText becomes true once a drag has moved the caret; mouse up and down
                // clear it.
                if(tmpEndPos != selEnd)
                {
                    if(!selectingText)
                    {
                        selectingText = true;
                    }
                }

            }
            else if(e.Button == MouseButtons.None)
            {
                // Hover tracking without buttons: repaint only when the hovered block or the
                // close-button state changes.
                bool mouseOver = false;
                TextBlock block = findTextBlockAtPosition(e.Location);
                if(block != null)
                {
                    bool onCloseButton = isPointOnTextBlockCloseButton(block, e.Location);
                    if(mouseOverTextBlock != block || mouseOverCloseButton != onCloseButton)
                    {
                        mouseOverCloseButton = onCloseButton;
                        mouseOver = true;
                    }
                    // The action handler gets every move over a block.
                    TextBlockActionHandler.MouseMove(block, e.Location);
                }
                else if(getIBeamRect().Contains(e.Location))
                {
                    // Outside every block but inside getIBeamRect the cursor returns to IBeam.
                    Cursor = Cursors.IBeam;
                }
                
                if(block != mouseOverTextBlock)
                {
                    mouseOverTextBlock = block;
                    mouseOver = true;
                }
                if(mouseOver)
                {
                    Invalidate();
                }
            }
        }
        
        /// <summary>
        /// A box that starts hidden has its window made early, when its text is first measured, before its parent has
        /// one; Mono leaves such a window outside the parent, so it is made again in the parent when first shown.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            // Recreating before the base call makes the window that becomes visible the new one,
            // created inside the parent.
            if (value && !Created && IsHandleCreated && Parent != null && Parent.IsHandleCreated)
                RecreateHandle();
            base.SetVisibleCore(value);
        }

        /// <summary>
        /// Raises the Layout event.
        /// </summary>
        /// <param name="levent">Event arguments.</param>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            // The base layout runs first; during BeginUpdate the block layout is deferred and
            // EndUpdate replays it.
            base.OnLayout(levent);
            
            if(beginUpdateCounter > 0)
            {
                 layoutPending = true;
                 return;
            }
            
            // The scroll bar follows the system width, which can change with display settings.
            scrollbar.Width = SystemInformation.VerticalScrollBarWidth;            
            
            lineHeight = GetLineHeight();
            
            // Single-line height: font height, four pixels, and vertical padding, plus two for a
            // border. Font.Height 15, no padding and a border gives 15 + 4 + 0 + 2 = 21.
            singlelineHeight = Font.Height + 4 + textPadding.Vertical;

            if(drawBorder && BorderStyle != BorderStyle.None)
            {
                singlelineHeight += 2;
            }            
            
            // Blocks are laid out with the new measurements.
            layoutTextBlocks();
        }

        /// <summary>
        /// Raises the FontChanged event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            
            // The underlined font must follow the new font, or underlined blocks would keep the
            // old size.
            underlinedFont =  FontCache.CreateFont(Font, FontStyle.Underline);

            // A new font changes every width, so all blocks are laid out again.
            doLayout();
        }

        /// <summary>
        /// Raises the ForeColorChanged event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            
            // The selection text colour is the XOR inverse of the foreground.
            invertedColor = invertColor(ForeColor);
            
            // The old pen is disposed before a new one is made for the new colour.
            if(foreColorPen != null)
            {
                foreColorPen.Dispose();
            }
            foreColorPen = new Pen(this.ForeColor);
        }

        /// <summary>
        /// Raises the Paint event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            
            // During BeginUpdate nothing is drawn; the flag makes EndUpdate invalidate once the
            // update ends.
            if(beginUpdateCounter > 0)
            {
                invalidatePending = true;
                return;
            }
    
            if(drawBorder && BorderStyle != BorderStyle.None)
            {
                // The themed renderer draws the background and border in one call; the state
                // priority is disabled, then read-only, then focused, then hot.
                if(TextBoxRenderer.IsSupported)
                {
                    TextBoxState tbstate = TextBoxState.Normal;
                    if (!Enabled)
                    {
                        tbstate = System.Windows.Forms.VisualStyles.TextBoxState.Disabled;
                    }
                    else if (readOnly)
                    {
                        tbstate = TextBoxState.Readonly;
                    }
                    else if(Focused)
                    {
                        tbstate = TextBoxState.Selected;
                    }
                    else if(mouseOver)
                    {
                        tbstate = TextBoxState.Hot;
                    }
                    
                    TextBoxRenderer.DrawTextBox(e.Graphics, ClientRectangle, tbstate);
                }
                else
                {
                    // Without themes, the background is filled with the disabled, read-only or
                    // window colour, then the border style is drawn on top.
                    using (var backBrush = new SolidBrush(!Enabled ? disabledBackColor : readOnly ? ReadOnlyBackColor : SystemColors.Window))
                        e.Graphics.FillRectangle(backBrush, ClientRectangle);
                    if(BorderStyle == BorderStyle.FixedSingle)
                    {
                        // The corner radius goes through ScaleUtils.Scale so it follows the
                        // control's scaling.
                        if (allowRoundedCorners)
                            e.Graphics.DrawRoundRectangle(SystemPens.ControlDarkDark, new Rectangle(0, 0, ClientRectangle.Width - 1, ClientRectangle.Height - 1), ScaleUtils.Scale(this, 4));
                        else
                            e.Graphics.DrawRectangle(SystemPens.ControlDarkDark, new Rectangle(0, 0, ClientRectangle.Width - 1, ClientRectangle.Height - 1));
                    }
                    else if(BorderStyle == BorderStyle.Fixed3D)
                    {
                        // Fixed3D draws the classic sunken border.
                        ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Sunken);
                    }
                }
            }
            
            // From here on everything is clipped to the text area: in single-line mode one
            // lineHeight tall at getSinglelineY, in multiline mode the padded client area.
            Rectangle innerTextRect = GetTextRectangle();
            e.Graphics.SetClip(innerTextRect);

            // The placeholder is drawn only when Text is empty, word-wrapped in multiline mode and
            // vertically centred in single-line mode.
            if(String.IsNullOrEmpty(Text) && !String.IsNullOrEmpty(placeholderText))
            {
                TextRenderer.DrawText(e.Graphics, placeholderText, Font, innerTextRect, PlaceholderColor,
                    TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis | (multiline ? TextFormatFlags.WordBreak : TextFormatFlags.VerticalCenter));
            }
            
            
            // <TextBlock, TextRect>
            Dictionary<TextBlock, Rectangle> textRects = new Dictionary<TextBlock, Rectangle>();
            
            // First pass: backgrounds and text. textRects keeps each drawn block's text rectangle,
            // so the second pass skips the blocks left out here.
            foreach(TextBlock block in textBlocks)
            {
                
                // Empty blocks are not drawn, except the edited one, which keeps its bubble while
                // its text is empty.
                if(String.IsNullOrEmpty(block.Text) && (block != editedTextBlock))
                {
                    continue;
                }
                
                Color blockForeColor = TextBlockRenderer.GetBlockForeColor(block);          
                // Bubble-style selectable blocks start their text three pixels into the bubble.
                int offsetSelectableBlocks = (block is SelectableTextBlock && selectableTextBlockStyle == TextBlockStyle.Bubble) ? 3 : 0;
                int blockTextOffset = block.TextOffset;
                Rectangle blockRect = block.Bounds;

                if(multiline)
                {
                    // Multiline blocks are shifted up by the scroll value into client space.
                    blockRect.Y -= scrollbar.Value;

                    textRects.Add(block, blockRect);
                    
                    // Blocks entirely above or below the client area are skipped, but still
                    // recorded for the second pass.
                    if(blockRect.Top > ClientRectangle.Bottom || blockRect.Bottom <= 0)
                    {
                        continue;
                    }
                        
                    for(int i = 0; i < block.MultilineLines.Count; i++)
                    {
                        Line line = block.MultilineLines[i];
                        Rectangle lineRect = getLineRectangle(block, i);
                        
                        // Rows entirely below the area, and rows whose top is at or above the
                        // client top while their bottom is not inside, are skipped; a row crossing
                        // the bottom edge is drawn and clipped.
                        if( lineRect.Bottom <= ClientRectangle.Top || lineRect.Bottom >= ClientRectangle.Bottom)
                        {
                            if(lineRect.Top >= ClientRectangle.Bottom)
                            {
                                continue;
                            }
                            if(lineRect.Top <= ClientRectangle.Top)
                            {
                                continue;
                            }
                        }
                        
                        TextBlockRenderer.DrawTextBlockBackground(e.Graphics, block, lineRect);
                        
                        Rectangle blockPartRect = lineRect;
                        // The row's Offset moves its text right, for the inset of a block's first
                        // row.
                        blockPartRect.X += line.Offset;
                        drawText(e.Graphics, line.Text, blockPartRect, blockForeColor, block);
                    }
                }
                else
                {
                    // Single-line: horizontal scroll applied. visibleBlockRect keeps the full
                    // block for the background, while blockRect is narrowed to where the text
                    // starts.
                    blockRect.X -= firstVisiblePos;
                    
                    Rectangle visibleBlockRect = blockRect;
                    
                    blockRect.X += blockTextOffset;
                    blockRect.Width -= blockTextOffset;
                    blockRect.X += offsetSelectableBlocks;
                    
                    textRects.Add(block, blockRect);
                    
                    // Blocks scrolled fully out to the left or right are skipped.
                    if(visibleBlockRect.Right < 0 || visibleBlockRect.Left > Width)
                    {
                        continue;
                    }
                    
                    TextBlockRenderer.DrawTextBlockBackground(e.Graphics, block, visibleBlockRect);
                    drawText(e.Graphics, block.Text, blockRect, blockForeColor, block);
                }
            }
            
            // The highlight is drawn over the text and redraws the selected part in the inverted
            // colour; nothing is highlighted in the designer.
            if(!areEqualTextPositions(selStart, selEnd) && !CommonUIUtils.DesignMode)
            {
                if(multiline)
                {
                    drawMultilineSelection(e.Graphics);
                }
                else
                {
                    drawSinglelineSelection(e.Graphics);
                }
            }
            
            
            Rectangle textRect;
            int offsetSelectableBlocksForeach;
            Rectangle blockBoundsWithoutClose;

            // Second pass, after the selection: block.Draw and the renderer's overlays (close
            // buttons, for example) stay on top of the highlight.
            foreach(TextBlock block in textBlocks)
            {
                if(!textRects.TryGetValue(block, out textRect))
                {
                    continue;
                }
                offsetSelectableBlocksForeach = (block is SelectableTextBlock && selectableTextBlockStyle == TextBlockStyle.Bubble) ? 3 : 0;

                // The area of the block's first row without the close button: from the text start
                // (bubble inset and first-row offset included) for the first row's text width, one
                // row tall. Single-line blocks without wrapped lines use the whole Bounds width.
                blockBoundsWithoutClose = new Rectangle(block.Bounds.Left + offsetSelectableBlocksForeach - firstVisiblePos + block.MultilineFirstLineOffset, block.Bounds.Top, block.MultilineLines.Count > 0 ? block.MultilineLines[0].TextWidth + block.MultilineLines[0].Offset : block.Bounds.Width, lineHeight - 2);
                
                blockBoundsWithoutClose.Y -= scrollbar.Value;
                
                block.Draw(e.Graphics, blockBoundsWithoutClose);
                TextBlockRenderer.DrawTextBlock(e.Graphics, block);
            }
            
            // The caret is drawn in the visible blink phase, when the box is editable and no
            // subclass hides it, and not while a range of selectable blocks is selected; the
            // highlight shows that selection.
            if((caretVisible && !readOnly && !shouldHideCaret()) &&
               !((selStart.TextBlock is SelectableTextBlock) && (selEnd.TextBlock is SelectableTextBlock) && (!areEqualTextPositions(selStart, selEnd))))
            {
                
                Point caretPos = getPosFromTextPos(selEnd);

                try
                {
                    // Reading FontSmoothingType can throw NotSupportedException; the caret is then
                    // not shifted.
                    if (SystemInformation.FontSmoothingType == FONTSMOOTHING_CLEARTYPE)
                        caretPos.X -= 1;
                }
                catch (NotSupportedException) { }

                // The caret never goes left of the left padding.
                int x = Math.Max(caretPos.X, textPadding.Left);
                // A caret at the start of an unedited selectable block moves left by the block's
                // TextOffset, to the outer edge of the block.
                if(selEnd.CharIndex == 0 && selEnd.TextBlock is SelectableTextBlock &&
                   selEnd.TextBlock != editedTextBlock)
                {
                    x = Math.Max(textPadding.Left, x - selEnd.TextBlock.TextOffset);
                }
                
                if(multiline)
                {
                    // In multiline mode the caret is drawn only when its whole row fits
                    // vertically, so it does not stick out of the top or bottom.
                    if(caretPos.Y >= ClientRectangle.Top)
                    {
                        if((caretPos.Y + lineHeight - 1) <= ClientRectangle.Bottom)
                        {
                            e.Graphics.DrawLine(foreColorPen, x, caretPos.Y, x, caretPos.Y + lineHeight - 1 - 2);
                        }
                    }
                }
                else
                {
                    // Single-line caret height. Font.Height 15, no padding, a border:
                    // singlelineHeight 21, lineHeight 17, block Y (21 - 17 + 2) / 2 = 3. With
                    // Height 21, height = min(17, 21 - 6) = 15 and y = max(3, 3) = 3, so the caret
                    // runs from Y 3 to 17.
                    int height = singlelineHeight - 2;
                    int y = caretPos.Y;

                    if (Height <= singlelineHeight)
                    {
                        height = Math.Min(Height - 2 - (this.drawBorder ? 2 : 0), Height - 2 * y);
                        y = Math.Max(y, (Height - height) / 2);
                    }
                    else if (drawBorder)
                    {
                        // A box taller than one line keeps the standard caret height, two pixels
                        // shorter when a border is drawn.
                        height -= 2;
                    }

                    e.Graphics.DrawLine(foreColorPen, x, y, x, y + height - 1);
                }
            }

            e.Graphics.ResetClip();
        }

        /// <summary>
        /// Raises the Resize event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            
            // After widening, the single-line scroll is pulled back so no blank space shows past
            // the end. Last block Right 400, new Width 350, horizontal padding 6: the limit is 56,
            // so firstVisiblePos 120 becomes 56.
            if(!multiline && textBlocks.Count > 0)
            {
                if(firstVisiblePos > (textBlocks[textBlocks.Count - 1].Bounds.Right - Width + textPadding.Horizontal))
                {
                    firstVisiblePos = Math.Max(textBlocks[textBlocks.Count - 1].Bounds.Right - Width + textPadding.Horizontal, 0);
                }
            }
            
            // The preferred size may depend on the new width, through wrapping in multiline mode.
            ResetPreferredSize();
        }

        /// <summary>
        /// Raises the DragEnter event.
        /// </summary>
        /// <param name="drgevent">Event arguments.</param>
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
            // Only string data is accepted; Ctrl held (KeyState bit 8) offers Copy, otherwise
            // Move.
            if(drgevent.Data.GetDataPresent(typeof(string)))
            {
                drgevent.Effect = (drgevent.KeyState & 8) != 0 ? DragDropEffects.Copy : DragDropEffects.Move;
            }
            else
            {
                drgevent.Effect = DragDropEffects.None;
            }
        }
        
        /// <summary>
        /// Raises the DragOver event.
        /// </summary>
        /// <param name="drgevent">Event arguments.</param>
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);
            
            // Checked again on every drag move, so pressing or releasing Ctrl during the drag
            // switches between copy and move.
            if(drgevent.Data.GetDataPresent(typeof(string)))
            {
                drgevent.Effect = (drgevent.KeyState & 8) != 0 ? DragDropEffects.Copy : DragDropEffects.Move;
            }
            else
            {
                drgevent.Effect = DragDropEffects.None;
            }
        }
        
        /// <summary>
        /// Calculates the size of a rectangular area into which the control fits.
        /// </summary>
        /// <param name="proposedSize">The size to fit the control within.</param>
        /// <returns>The size, in pixels, of a rectangular area into which the control fits.</returns>
        protected override Size GetPreferredSizeInternal(Size proposedSize)
        {
            // A disposed control reports an empty size, so no graphics object is created for it.
            if (IsDisposed)
                return Size.Empty;

            // A width of 0 means the box states no width preference; only the height is computed.
            int x = 0;
            int y = 0;
            if(multiline)
            {
                int totalLines;
                // A measuring pass (onlyMeasure true) counts the rows for the proposed size
                // without changing the blocks or the scroll bar.
                using(Graphics gr = CreateGraphics())
                {
                    layoutMultiline(gr, proposedSize, true, out totalLines);
                }
                
                // The content height is capped at MultilineMaxLinesCount rows. singlelineHeight
                // 21, lineHeight 17, 6 rows measured with a cap of 4: 21 + 5 * 17 = 106 against 21
                // + 3 * 17 = 72, so 72.
                int maxHeight = singlelineHeight + (totalLines - 1) * lineHeight;
                int minHeight = singlelineHeight + (multilineMaxLinesCount - 1) * lineHeight;
                y = Math.Min(maxHeight, minHeight);
            }
            else
            {
                y = singlelineHeight;
            }
            
            return new Size(x, y);
        }
        
        /// <summary>
        /// Raises the TextChanged event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected virtual void OnTextChanged(TextChangedEventArgs e)
        {
            // The delegate is copied to a local first, so a handler removed on another thread
            // between the check and the call cannot cause a null call.
            EventHandler<TextChangedEventArgs> handler = this.textChangedDelegate;
            
            if(handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises the SelectionChanged event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected virtual void OnSelectionChanged(EventArgs e)
        {
            // Same local copy as in OnTextChanged.
            EventHandler handler = this.selectionChangedDelegate;
            
            if(handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Occurs when a text block is deleted.
        /// </summary>
        /// <param name="pos">Position of deletion.</param>
        /// <param name="length">Length of deleted text.</param>
        protected virtual void OnTextDelete(TextPosition pos, int length)
        {}

        /// <summary>
        /// Occurs when a text is inserted or edited.
        /// </summary>
        /// <param name="pos">Position of insertion or edition.</param>
        /// <param name="length">Length of inserted or edited text.</param>
        protected virtual void OnTextInsert(TextPosition pos, int length)
        {}

        /// <summary>
        /// Called when text blocks change (not on insert or delete of plain text blocks).
        /// </summary>
        protected virtual void OnTextBlocksChange()
        {}
        
        /// <summary>
        /// Pasts data from the clipboard. Can be overriden to support custom pasting. If overriden and text was pasted already, return false to not paste text again.
        /// </summary>
        /// <returns>True if something was pasted, false otherwise.</returns>
        protected virtual bool PasteFromClipboard()
        {
            // The base box handles no formats of its own, so Paste falls through to plain
            // clipboard text.
            return false;
        }

        /// <summary>
        /// Pastes at the selection: a derived paste handler goes first, plain clipboard text is
        /// pasted only when that handler reports it pasted nothing.
        /// </summary>
        /// <returns>True if something was pasted.</returns>
        public virtual bool Paste()
        {
            // A read-only box pastes nothing and reports false.
            if (readOnly)
            {
                return false;
            }
            try
            {
                // A subclass that pasted its own format returns true and the plain-text paste is
                // skipped.
                if (PasteFromClipboard())
                {
                    return true;
                }
                if (Clipboard.ContainsText())
                {
                    // The selection is replaced: deleted with an undo step when one is due, then
                    // the text goes in through insertText, which normalises line breaks and may
                    // parse it.
                    deleteSelectedwithUndo();
                    insertText(pasteTextOverride(Clipboard.GetText()));
                    return true;
                }
            }
            catch (ExternalException)
            { }
            // A busy or failing clipboard throws ExternalException; it is swallowed and Paste
            // reports false.
            return false;
        }

        /// <summary>
        /// The area the text is drawn and clipped to.
        /// </summary>
        protected virtual Rectangle GetTextRectangle()
        {
            // Multiline: the padded client area, height reduced by the top padding and one pixel.
            // Single-line: one row of lineHeight at getSinglelineY. OnPaint clips to this
            // rectangle.
            if(multiline)
            {
                return new Rectangle(textPadding.Left, textPadding.Top, ClientRectangle.Width - textPadding.Horizontal, ClientRectangle.Height - textPadding.Top - 1);
            }
            return new Rectangle(textPadding.Left, getSinglelineY(), ClientRectangle.Width - textPadding.Horizontal, lineHeight);
        }

        /// <summary>
        /// Lets a subclass change clipboard text before it is pasted; by default it is pasted as it is.
        /// </summary>
        protected virtual string pasteTextOverride(string str)
        {
            // Override point applied by both paste paths before insertText.
            return str;
        }

        /// <summary>
        /// The data a copy of the selection puts on the clipboard: the selected text; a subclass
        /// adds formats of its own (the selected contacts, for example).
        /// </summary>
        protected virtual IDataObject GetDataObject()
        {
            // UnicodeText holds the same string SelectedText returns; copySelectedTextToClipboard
            // hands this object to the clipboard.
            return new DataObject(DataFormats.UnicodeText, SelectedText);
        }

        /// <summary>
        /// Moves the caret one line up (Up key); only a multiline box has lines to move through.
        /// </summary>
        /// <returns>True if the key was taken.</returns>
        public virtual bool MoveUp()
        {
            // The key is reported as taken even in single-line mode, so Up does not move focus or
            // reach the form.
            if (multiline)
            {
                moveUp((Control.ModifierKeys & Keys.Shift) != 0, 1);
            }
            return true;
        }

        /// <summary>
        /// Moves the caret one line down (Down key); only a multiline box has lines to move through.
        /// </summary>
        /// <returns>True if the key was taken.</returns>
        public virtual bool MoveDown()
        {
            // Like MoveUp, it reports the key as taken in single-line mode as well.
            if (multiline)
            {
                moveDown((Control.ModifierKeys & Keys.Shift) != 0, 1);
            }
            return true;
        }

        /// <summary>
        /// Gets or sets whether typed characters other than digits are dropped.
        /// </summary>
        [DefaultValue(false)]
        public virtual bool AllowOnlyNumericInput { get; set; }

        /// <summary>
        /// Runs several edits as one text change: TextChanged is raised once, after the last of
        /// them, instead of after each.
        /// </summary>
        protected void PerformTextOperation(Action operation)
        {
            // The depth counts nested operations; updateText only records a change while it is
            // above zero.
            textOperationDepth++;
            try
            {
                operation();
            }
            finally
            {
                // finally keeps the depth right when the operation throws; the event is then not
                // raised, because the exception passes the check below.
                textOperationDepth--;
            }
            // Only the outermost operation raises TextChanged, once, with the current change type
            // and no key character.
            if (textOperationDepth == 0 && textChangedInOperation)
            {
                textChangedInOperation = false;
                OnTextChanged(new TextChangedEventArgs(textChangeType, '\0'));
            }
        }

        /// <summary>
        /// Nesting depth of PerformTextOperation.
        /// </summary>
        private int textOperationDepth;
        /// <summary>
        /// Whether updateText ran during the current operation.
        /// </summary>
        private bool textChangedInOperation;

        /// <summary>
        /// Gets whether a <see cref="PerformTextOperation"/> is running.
        /// </summary>
        protected bool InsideTextOperation => textOperationDepth > 0;

        /// <summary>
        /// Lets a subclass hide the caret while it shows something in its place (for example an
        /// open drop-down); by default the caret is shown.
        /// </summary>
        protected virtual bool shouldHideCaret()
        {
            // Override point checked by OnPaint before drawing the caret.
            return false;
        }
        
        /// <summary>
        /// Gets height of one row of text.
        /// </summary>
        /// <returns>Height of one row of text.</returns>
        protected virtual int GetLineHeight()
        {
            // One row is the font height plus two pixels of spacing; every row calculation and the
            // scroll step use this value.
            return Font.Height + 2;
        }
        
        /// <summary>
        /// Clears the text block collection.
        /// </summary>
        protected virtual void TextBlocksClear()
        {
            // The removed text is reported once, as one deletion of the total length from the
            // start; nothing is reported when all blocks are empty.
            int length = 0;
            
            if(textBlocks.Count > 0)
            {
                foreach(TextBlock block in textBlocks)
                {
                    length += block.Text.Length;
                }

                if(length > 0)
                {
                    OnTextDelete(new TextPosition(textBlocks[0], 0), length);
                }
            }
            
            // Clearing does not re-add an empty block; callers add one right after.
            textBlocks.Clear();
        }

        /// <summary>
        /// Adds a text block at the end of the collection.
        /// </summary>
        /// <param name="textBlock">Text block to add.</param>
        protected virtual void TextBlocksAdd(TextBlock textBlock)
        {
            // OnTextInsert runs after the block is in the list, so an override can find its
            // position.
            textBlocks.Add(textBlock);
            OnTextInsert(new TextPosition(textBlock, 0), textBlock.Text.Length);
        }
        
        /// <summary>
        /// Adds a collection of text blocks to the end of the collection.
        /// </summary>
        /// <param name="blocks">Collection of text blocks to add.</param>
        protected virtual void TextBlocksAddRange(IEnumerable<TextBlock> blocks)
        {
            // One insert event covers all added blocks, with their total length, at the first
            // block; an empty range raises nothing. The blocks are enumerated twice, once by
            // AddRange and once here.
            textBlocks.AddRange(blocks);

            int totalTextLength = 0;
            TextBlock firstAddedBlock = null;

            foreach (TextBlock block in blocks)
            {
                totalTextLength += block.Text.Length;
                if (firstAddedBlock == null)
                {
                    firstAddedBlock = block;
                }
            }
            if (firstAddedBlock != null)
            {
                OnTextInsert(new TextPosition(firstAddedBlock, 0), totalTextLength);
            }
        }

        /// <summary>
        /// Adds a text block at specified position in the collection.
        /// </summary>
        /// <param name="pos">Position to insert text block to.</param>
        /// <param name="textBlock">Text block to insert.</param>
        protected virtual void TextBlocksInsert(int pos, TextBlock textBlock)
        {
            // Inserted first, then reported, as in TextBlocksAdd.
            textBlocks.Insert(pos,textBlock);
            OnTextInsert(new TextPosition(textBlock, 0), textBlock.Text.Length);
        }

        /// <summary>
        /// Adds a collection of text blocks at specified position in the collection.
        /// </summary>
        /// <param name="pos">Position to insert collection of text blocks to.</param>
        /// <param name="blocks">Collection of text blocks to insert.</param>
        protected virtual void TextBlocksInsertRange(int pos, IEnumerable<TextBlock> blocks)
        {
            // Same single event for the whole range as TextBlocksAddRange.
            textBlocks.InsertRange(pos, blocks);
            
            int totalTextLength = 0;
            TextBlock firstAddedBlock = null;
            
            foreach(TextBlock block in blocks)
            {
                totalTextLength += block.Text.Length;
                if(firstAddedBlock == null)
                {
                    firstAddedBlock = block;
                }
            }
            if(firstAddedBlock != null)
            {
                OnTextInsert(new TextPosition(firstAddedBlock, 0), totalTextLength);
            }
        }

        /// <summary>
        /// Removes a text block from the collection.
        /// </summary>
        /// <param name="textBlock">Text block to remove.</param>
        /// <returns>True if block is found and removed, false otherwise.</returns>
        protected virtual bool TextBlocksRemove(TextBlock textBlock)
        {
            // The deletion is reported while the block is still in the list; a block that is not
            // present raises no event and the method returns false.
            if(textBlocks.Contains(textBlock))
            {
                OnTextDelete(new TextPosition(textBlock, 0), textBlock.Text.Length);
            }
            
            if(textBlocks.Remove(textBlock))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes a text block at specified position from the collection.
        /// </summary>
        /// <param name="pos">Position of text block to remove.</param>
        protected virtual void TextBlocksRemoveAt(int pos)
        {
            // pos must be a valid index; the event is raised before the block is removed.
            OnTextDelete(new TextPosition(textBlocks[pos], 0), textBlocks[pos].Text.Length);
            textBlocks.RemoveAt(pos);
        }

        /// <summary>
        /// Replaces current text blocks with new ones (if they differ from the current).
        /// </summary>
        /// <param name="newBlocks">Array of text blocks to replace current with.</param>
        protected virtual void ReplaceTextBlocks(List<TextBlock> newBlocks)
        {
            // If the new blocks stand for the same texts as the current ones, nothing is replaced.
            // Layout and caret stay as they are.
            if(newBlocks.Count == textBlocks.Count)
            {
                // Blocks are compared pairwise with TextEquals; if every pair matches, nothing is
                // replaced, and the layout and caret stay as they are.
                bool textEquals = true;
                for(int i = 0; i < newBlocks.Count; i++)
                {
                    if(!newBlocks[i].TextEquals(textBlocks[i]))
                    {
                        textEquals = false;
                        break;
                    }
                }
                if(textEquals)
                {
                    return;
                }
            }
            
            // The selection is saved as absolute indexes, because its TextPositions refer to
            // blocks about to be removed.
            int selStartAbsoluteIndex = getAbsoluteCharIndexFromTextPosition(selStart);
            int selEndAbsoluteIndex = getAbsoluteCharIndexFromTextPosition(selEnd);
            
            TextBlocksClear();
            // The new blocks themselves become the content; they are not copied.
            TextBlocksAddRange(newBlocks);

            doLayout();
            
            // The selection is restored by index; indexes beyond the new text clamp to its end.
            selStart = getTextPositionFromAbsoluteCharIndex(selStartAbsoluteIndex);
            selEnd = getTextPositionFromAbsoluteCharIndex(selEndAbsoluteIndex);
            
            Invalidate();
            // Subclasses are told that the block structure changed.
            OnTextBlocksChange();
        }
        #endregion

        #region Private methods

        protected void doLayout()
        {
            // Every edit path ends up here: blocks get new bounds, and in multiline mode the row
            // count may change the height, so the preferred size is reset.
            layoutTextBlocks();
            
            if(multiline)
            {
                ResetPreferredSize();
            }
        }
                
        /// <summary>
        /// Height of one row of text, for the layouters.
        /// </summary>
        internal int GetLineHeightInternal() => lineHeight;

        /// <summary>
        /// Height of a single-line text box (the first row of a multi-line one), for the layouters.
        /// </summary>
        internal int GetSingleLineHeightInternal() => singlelineHeight;

        /// <summary>
        /// MultilineMaxLinesCount, with zero or less meaning no limit (int.MaxValue).
        /// </summary>
        internal int EffectiveMultilineMaxLinesCount => multilineMaxLinesCount > 0 ? multilineMaxLinesCount : int.MaxValue;

        /// <summary>
        /// Gets or sets the space kept free at the right end of the first line.
        /// </summary>
        [DefaultValue(0)]
        public int FirstLineRightPadding { get; set; }

        /// <summary>
        /// The vertical scroll bar's settings.
        /// </summary>
        internal ScrollInfo VScrollInfo => ScrollInfo.FromScrollBar(scrollbar);

        /// <summary>
        /// Same value as VScrollInfo, as a method.
        /// </summary>
        internal ScrollInfo GetScrollBarInfo() => VScrollInfo;

        /// <summary>
        /// Gives the vertical scroll bar the settings of <paramref name="info"/>, then repaints when
        /// <paramref name="invalidate"/>.
        /// </summary>
        internal void ApplyVScrollInfo(ScrollInfo info, bool invalidate)
        {
            // The scroll bar takes the values; the box repaints only when asked.
            info.ApplyToScrollBar(scrollbar);
            if (invalidate)
                Invalidate();
        }

        internal int getSinglelineY()
        {
            // When the box is at least one line tall, the row is centred within singlelineHeight.
            // singlelineHeight 21, no padding, lineHeight 17 gives (21 - 17 + 2) / 2 = 3.
            if (Height >= singlelineHeight)
            {
                return textPadding.Top + (singlelineHeight - textPadding.Vertical - lineHeight + 2) / 2;
            }
            else
            {
                // A box shorter than one line gets a negative Y, centring the row over the smaller
                // height; Height 15 with singlelineHeight 21 gives -3.
                return (Height - singlelineHeight) / 2;
            }
        }

        /// <summary>
        /// Calculates position of text blocks.
        /// </summary>
        private void layoutTextBlocks()
        {
            // A graphics object of the control is used only for measuring and is disposed at the
            // end.
            Graphics gr = CreateGraphics();
            
            if(multiline)
            {
                int linesCount;
                
                layoutMultiline(gr, base.ClientSize, false, out linesCount);
            }
            else
            {
                // Single-line layout places blocks left to right from the left padding, all in one
                // row.
                int x = textPadding.Left;
                int y = getSinglelineY();
                
                foreach(TextBlock block in textBlocks)
                {
                    int offset = block.TextOffset;
                    
                    // Width is measured without a wrapping limit and on masked text, so password
                    // boxes are measured with the mask character.
                    int width = System.Windows.Forms.TextRenderer.MeasureText(gr, maskText(block.Text), Font, new Size(int.MaxValue, int.MaxValue), formatFlags).Width;
                    
                    if((block is SelectableTextBlock) && (selectableTextBlockStyle == TextBlockStyle.Bubble))
                    {
                        // Bubble blocks are widened by 6 + 5 + 9 pixels around the text, get
                        // OffsetBehind 17, and leave a three-pixel gap before the next block.
                        block.Bounds = new Rectangle(x, y, width + offset + 6 + 5 + 9, (lineHeight - 2));
                        block.OffsetBehind = 17;
                        x += 3;
                    }
                    else
                    {
                        block.Bounds = new Rectangle(x, y, width + offset, (lineHeight - 2));
                    }
                    
                    // The next block starts at this block's right edge.
                    x += block.Bounds.Width;
                }
                
                // A single-line box never shows the scroll bar.
                scrollbar.Visible = false;
            }
            
            gr.Dispose();
        }

        /// <summary>
        /// Flows blocks like inline text: x is the pen position within the current row, relative to
        /// the left padding, and y the row top. Each block is wrapped into Lines and receives
        /// Bounds, MultilineLines and MultilineFirstLineOffset. With onlyMeasure
        /// (GetPreferredSizeInternal) it only counts rows and changes neither blocks nor the scroll
        /// bar. Afterwards it decides scroll bar visibility from the content height and runs once
        /// more when visibility changed.
        /// </summary>
        private void layoutMultiline(Graphics gr, Size clientSize, bool onlyMeasure, out int measuredLinesCount)
        {
            int x = 0;
            // Content starts one pixel below the top padding.
            int y = textPadding.Top + 1;
            
            measuredLinesCount = 1;
            
            // Usable width excludes the padding and the scroll bar as currently shown; when this
            // pass changes visibility, the second pass uses the new width.
            int clientWidth = clientSize.Width - textPadding.Horizontal - (scrollbar.Visible ? scrollbar.Width : 0);            
            // With no usable width nothing is laid out and the count stays at 1.
            if(clientWidth <= 0)
            {
                return;   
            }
            bool scrollbarVisible = scrollbar.Visible;

            // A single block flagged NeedsLayout forces all blocks to be wrapped again.
            bool needsNormalLayout = false;
            foreach(TextBlock block in textBlocks)
            {
                if(block.NeedsLayout)
                {
                    needsNormalLayout = true;
                    break;
                }
            }           
            
            foreach(TextBlock block in textBlocks)
            {
                // The flag is cleared as each block is handled.
                block.NeedsLayout = false;
                
                int blockTextOffset = block.TextOffset;
                int blockOffSetAfter = (block is SelectableTextBlock && selectableTextBlockStyle == TextBlockStyle.Bubble) ? 3 + 14 : 0;
                
                // Performance issue
                bool needsLayout = true;
                
                if(!needsNormalLayout)
                {
                    // Fast path: text changed somewhere, but this block's text and the width are
                    // as before, so its lines are kept.
                    if(textChangedSinceLastLayout && lastLayoutedClientWidth == clientWidth && block.LastLayoutedText == block.Text)
                    {
                        needsLayout = false;
                    }
                    else if(!textChangedSinceLastLayout && block.MultilineLines.Count > 0 && block.LastLayoutedText == block.Text)
                    {
                        // Possible grow
                        if(lastLayoutedClientWidth > clientWidth)
                        {
                            // The box got narrower: the lines are kept only if each still fits,
                            // the first measured against the space left in its row.
                            bool firstLine = true;
                            needsLayout = false;
                            
                            foreach(Line line in block.MultilineLines)
                            {
                                int spaceToTest = firstLine ? clientWidth - x : clientWidth;
                                
                                if(line.TextWidth + line.Offset > spaceToTest)
                                {
                                    needsLayout = true;
                                    break;
                                }
                                firstLine = false;
                            }
                        }
                        else
                        {
                            // Same or wider width: the lines are kept only if every line fits (the
                            // last one also with its space behind) and every line except the last
                            // ends at a real line break; a soft-wrapped line might now hold more
                            // text.
                            needsLayout = false;
                            
                            for(int j = 0; j < block.MultilineLines.Count; j++)
                            {
                                Line line = block.MultilineLines[j];
                                int spaceToTest = j == 0 ? clientWidth - x : clientWidth;
                                if(j == block.MultilineLines.Count - 1)
                                {
                                    spaceToTest -= blockOffSetAfter;
                                }


                                if(line.TextWidth + line.Offset > spaceToTest || (j < block.MultilineLines.Count - 1 && !line.EndsWithNewLine))
                                {
                                    needsLayout = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                
                List<Line> lines;
                
                // A block is also wrapped again when it starts at a different pen position than
                // last time.
                if(needsLayout || block.MultilineFirstLineOffset != x)
                {
                    int offset;
                    
                    int spaceToTest = clientWidth - x;

                    // Bubble blocks start their text three pixels into the bubble. If three pixels
                    // or less remain in the row, the first line is measured against the full
                    // width, and the block moves to a new row further down.
                    if(block is SelectableTextBlock && selectableTextBlockStyle == TextBlockStyle.Bubble)
                    {
                        offset = 3;
                        // handle block start at left align and 1 char remain in line state.
                        if(spaceToTest <= offset)
                        {
                            spaceToTest = clientWidth;
                        }
                        lines = getLines(gr, block, clientWidth, spaceToTest, blockTextOffset + offset, offset, blockOffSetAfter);
                    }
                    else
                    {
                        offset = 0;
                        
                        if(spaceToTest <= offset)
                        {
                            spaceToTest = clientWidth;
                        }
                        lines = getLines(gr, block, clientWidth, spaceToTest, blockTextOffset + offset, offset, blockOffSetAfter);
                    }
                    
                    // Only a real layout stores the new lines; a measuring pass keeps them local.
                    if(!onlyMeasure)
                    {
                        block.MultilineLines = lines;
                    }
                }
                else
                {
                    lines = block.MultilineLines;
                }
  
                
                // An empty first line without a line break means nothing fit in the rest of the
                // current row; the block moves to a new row and that empty line is dropped.
                bool firstLineNeedsNewLine = lines.Count > 1 && string.IsNullOrEmpty(lines[0].Text) && lines[0].NewLineLengthAfter == 0;
                
                // Width of the first line, plus the space behind when the block fits on one line.
                int blockWidth = lines[0].TextWidth + lines[0].Offset + ((lines.Count == 1) ? blockOffSetAfter : 0);
                
                // A block narrower than the row that does not fit in the rest of it starts a new
                // row. clientWidth 300, x 250, block width 80: 330 > 300 and 80 < 300, so the row
                // advances and x restarts at 0.
                if(firstLineNeedsNewLine || ((blockWidth + x > clientWidth) && (blockWidth < clientWidth)))
                {
                    y += lineHeight;
                    x = 0;
                    measuredLinesCount++;
                    
                    if(firstLineNeedsNewLine)
                    {
                        lines.RemoveAt(0);
                    }
                }
                
                // Each extra line of the block adds a row.
                measuredLinesCount += lines.Count - 1;
                
                if(!onlyMeasure)
                {
                    // A one-line block carries its position in Bounds.X, so the offset is 0. A
                    // multi-row block spans the full width from the left padding, and its first
                    // line's start is kept here.
                    block.MultilineFirstLineOffset = (lines.Count == 1) ? 0 : x;
                    // Bounds: a one-line block is as wide as its line plus the space behind; a
                    // multi-row block is the full width. The height is rows * lineHeight - 2.
                    block.Bounds = new Rectangle((lines.Count == 1 ? x + textPadding.Left : textPadding.Left), y, (lines.Count == 1 ? lines[0].TextWidth + lines[0].Offset + blockOffSetAfter : clientWidth), lines.Count * lineHeight - 2);
                    block.OffsetBehind = blockOffSetAfter;
                    block.LastLayoutedText = block.Text;
                }
                // After a multi-row block the pen is on its last row, measured from the left edge.
                if(lines.Count > 1)
                {
                    x = 0;
                }
                
                // The pen moves past the last line and the space behind it; y moves down by the
                // block's extra rows.
                x += lines[lines.Count - 1].TextWidth + lines[lines.Count - 1].Offset + blockOffSetAfter;
                
                y += (lines.Count - 1) * lineHeight;
                
                if(block is SelectableTextBlock && selectableTextBlockStyle == TextBlockStyle.Bubble)
                {
                    // Bubble blocks keep a three-pixel gap after them.
                    x += 3;
                }
            }
            
            bool needsRecalc = false;
            
            // Content height is singlelineHeight for the first row plus lineHeight per further
            // row. Visible height is the AutoSize cap of MultilineMaxLinesCount rows, or the
            // actual height without AutoSize.
            int localclientHeight = (singlelineHeight + (measuredLinesCount - 1) * lineHeight);
            int visibleHeight = AutoSize ? (singlelineHeight + (multilineMaxLinesCount - 1) * lineHeight) : Height;
            if(localclientHeight > visibleHeight)
            {
                // horizontal offset from border to scrollbar
                int heightOffset = 0;
                // The scroll bar is inset to sit inside the border: one pixel for FixedSingle, the
                // system 3D border height for Fixed3D.
                if (drawBorder)
                {
                    if (BorderStyle == BorderStyle.FixedSingle)
                    {
                        heightOffset = 1;
                    }
                    else if (BorderStyle == BorderStyle.Fixed3D)
                    {
                        heightOffset = SystemInformation.Border3DSize.Height;
                    }
                }
                
                if(!onlyMeasure)
                {
                    scrollbar.Width = SystemInformation.VerticalScrollBarWidth;
                    scrollbar.Left = ClientRectangle.Right - scrollbar.Width - heightOffset;
                    scrollbar.Height = ClientRectangle.Height - 2 * heightOffset;
                    scrollbar.Top = heightOffset;
                
                    // LargeChange is one page, the height minus vertical padding. Maximum adds the
                    // page's remainder modulo lineHeight, so the last page ends on a whole row.
                    // Height 72, no padding, lineHeight 17, content 106: Maximum 106 + 4 = 110,
                    // and the last page starts at 110 - 72 = 38.
                    int linesHeight = Height - textPadding.Vertical;
                
                    scrollbar.LargeChange = linesHeight;
                    scrollbar.Maximum = localclientHeight - textPadding.Vertical + linesHeight % lineHeight;
                    scrollbar.SmallChange = lineHeight;
                    // The current value is clamped into the new range.
                    scrollbar.Value = Math.Max(0, Math.Min(scrollbar.Value, localclientHeight - Height));
                }
                
                
                // The scroll bar appears: the usable width shrinks, so a second pass is needed,
                // and scrolling starts from the top.
                if(!scrollbarVisible)
                {
                    scrollbarVisible = true;
                    needsRecalc = true;
                    if(!onlyMeasure)
                    {
                        scrollbar.Value = 0;
                    }
                }
            }
            else
            {
                // The scroll bar disappears: the width grows, so a second pass wraps again, and
                // the scroll resets.
                if(scrollbarVisible)
                {
                    scrollbarVisible = false;
                    needsRecalc = true;
                    if(!onlyMeasure)
                    {
                        scrollbar.Value = 0;
                    }
                }
            }
            
            if(!onlyMeasure)
            {
                // Only a real layout stores the row count and the scroll bar visibility.
                multilineLinesCount = measuredLinesCount;
                scrollbar.Visible = scrollbarVisible;
            }
            
            // The text is now laid out for this width; the next pass can reuse lines of unchanged
            // blocks.
            textChangedSinceLastLayout = false;
            lastLayoutedClientWidth = clientWidth;
            
            // One extra pass with the new scroll bar state; the flag stops a third.
            if(needsRecalc && !performingSecondLayout)
            {
                performingSecondLayout = true;
                layoutMultiline(gr, clientSize, onlyMeasure, out measuredLinesCount);
                performingSecondLayout = false;
            }
        }

        /// <summary>
        /// Draws singleline text selection.
        /// </summary>
        private void drawSinglelineSelection(Graphics gr)
        {
            // Each selection piece is drawn separately, because right-to-left runs can make one
            // logical range visually discontinuous.
            foreach(TextRangeWithBoundaries range in selectionRanges)
            {
                TextPosition rangeStartPos = getTextPositionFromAbsoluteCharIndex(range.StartBoundary.CharIndex);
                TextPosition rangeEndPos = getTextPositionFromAbsoluteCharIndex(range.EndBoundary.CharIndex);
                
                // The x positions take the piece's right-to-left range into account, so start can
                // lie right of end; the two are ordered by x below.
                Point start = getPosFromTextPos(rangeStartPos, range.StartBoundary.TextRange);
                int x1 = start.X;
                int x2 = getPosFromTextPos(rangeEndPos, range.EndBoundary.TextRange).X;

                TextPosition minPos, maxPos;
                int minPosX, maxPosX;
                if(x1 <= x2)
                {
                    minPos = rangeStartPos;
                    maxPos = rangeEndPos;
                    minPosX = x1;
                    maxPosX = x2;
                }
                else
                {
                    minPos = rangeEndPos;
                    maxPos = rangeStartPos;
                    minPosX = x2;
                    maxPosX = x1;
                }
                
                // Walks all blocks in order; the flag is true from the block holding the left end
                // through the block holding the right end.
                bool bMinPosTextBlockFound = false;
            
                foreach(TextBlock block in textBlocks)
                {
                    Rectangle blockRect = block.Bounds;
                    blockRect.X -= firstVisiblePos;
    
                    int offsetSelectableBlocks = (block is SelectableTextBlock && selectableTextBlockStyle == TextBlockStyle.Bubble) ? 3 : 0;
                    int blockTextOffset = block.TextOffset;
                    blockRect.X += blockTextOffset + offsetSelectableBlocks;

                    if(!bMinPosTextBlockFound && block == minPos.TextBlock)
                    {
                        bMinPosTextBlockFound = true;
                    }
                    
                    if(blockRect.Right >= 0 && blockRect.Left <= Width)
                    {
                        // Non-bubble selectable blocks in the range get a full-width highlight.
                        if(block is SelectableTextBlock && selectableTextBlockStyle != TextBlockStyle.Bubble)
                        {
                            if(bMinPosTextBlockFound)
                            {
                                gr.FillRectangle(SystemBrushes.Highlight, blockRect);
                            }
                        }
                        
                        if(bMinPosTextBlockFound)
                        {
                            // The renderer can take over selection drawing for some blocks; the
                            // default highlight is drawn only when it allows.
                            if(TextBlockRenderer.ShouldDrawDefaultSelection(block))
                            {
                                Rectangle rect;
                                
                                // Four cases: both ends in this block, only the left end, only the
                                // right end, or a block wholly between them.
                                if(block == minPos.TextBlock && block == maxPos.TextBlock)
                                {
                                    rect = new Rectangle(minPosX, blockRect.Top, maxPosX - minPosX, blockRect.Height);
                                }
                                else if(block == minPos.TextBlock)
                                {
                                    rect = new Rectangle(minPosX, blockRect.Top, blockRect.Right - minPosX, blockRect.Height);
                                }
                                else if(block == maxPos.TextBlock)
                                {
                                    rect = new Rectangle(blockRect.Left, blockRect.Top, maxPosX - blockRect.Left, blockRect.Height);
                                }
                                else
                                {
                                    rect = blockRect;
                                }
                                
                                gr.FillRectangle(SystemBrushes.Highlight, rect);
                                
                                // Clipped to the highlight, the block's text is drawn again in the
                                // inverted colour, so only the selected characters change colour.
                                gr.SetClip(rect);
                                drawText(gr, block.Text, blockRect, invertedColor, block);
                                gr.ResetClip();
                            }
                        }
                    }
                    
                    // After the block holding the right end, no further blocks are highlighted.
                    if(bMinPosTextBlockFound && (block == maxPos.TextBlock))
                    {
                        bMinPosTextBlockFound = false;
                    }
                }
            }
        }
        
        /// <summary>
        /// Draws multiline text selection.
        /// </summary>
        private void drawMultilineSelection(Graphics gr)
        {
            // Multiline selection is drawn row by row for each selection piece.
            foreach(TextRangeWithBoundaries range in selectionRanges)
            {
                TextPosition rangeStartPos = getTextPositionFromAbsoluteCharIndex(range.StartBoundary.CharIndex);
                TextPosition rangeEndPos = getTextPositionFromAbsoluteCharIndex(range.EndBoundary.CharIndex);

                TextPosition minPos, maxPos;
                Point minCoords, maxCoords;

                Point start = getPosFromTextPos(rangeStartPos, range.StartBoundary.TextRange);
                Point end = getPosFromTextPos(rangeEndPos, range.EndBoundary.TextRange);
                
                // The ends are ordered on screen: start comes first when it is left of end on the
                // same or an earlier row, or on an earlier row at any x.
                if(start.X < end.X && start.Y <= end.Y || start.X >= end.X && start.Y < end.Y)
                {
                    minPos = rangeStartPos;
                    maxPos = rangeEndPos;
                    minCoords = start;
                    maxCoords = end;
                }
                else
                {
                    minPos = rangeEndPos;
                    maxPos = rangeStartPos;
                    minCoords = end;
                    maxCoords = start;
                }

                bool selectionNotVisible = false;
                
                bool bMinPosTextBlockFound = false;
                
                foreach(TextBlock block in textBlocks)
                {
                    int offsetSelectableBlocks = (block is SelectableTextBlock && selectableTextBlockStyle == TextBlockStyle.Bubble) ? 3 : 0;
                    int blockTextOffset = block.TextOffset;
                    
                    if(!bMinPosTextBlockFound && block == minPos.TextBlock)
                    {
                        bMinPosTextBlockFound = true;
                    }
                    
                    // lineStartIndex and previousCharsSum bound each row's characters within the
                    // block; line breaks after a row are added at the end of the iteration.
                    int lineStartIndex = 0;
                    
                    int previousCharsSum = 0;
                    for(int i = 0; i < block.MultilineLines.Count; i++)
                    {
                        Rectangle lineRect = getLineRectangle(block, i);
                        Line blockLine = block.MultilineLines[i];
                        
                        lineStartIndex = previousCharsSum;
                        previousCharsSum += blockLine.Text.Length;
                        
                        // Rows above the view are skipped; the first row below the view ends the
                        // whole walk.
                        if(lineRect.Bottom <= ClientRectangle.Top)
                        {
                            continue;
                        }
                        if(lineRect.Top >= ClientRectangle.Bottom)
                        {
                            selectionNotVisible = true;
                            break;
                        }
                        
                        if(i == 0)
                        {
                            // The first row starts at its first-line offset plus TextOffset; later
                            // rows start at the block's left edge.
                            lineRect.X = block.Bounds.X + block.MultilineFirstLineOffset + blockTextOffset;
                        }
                        
                        lineRect.X += offsetSelectableBlocks;

                        if(bMinPosTextBlockFound)
                        {
                            if(TextBlockRenderer.ShouldDrawDefaultSelection(block))
                            {
                                Rectangle rect = Rectangle.Empty;
                                
                                if(block == minPos.TextBlock && block == maxPos.TextBlock)
                                {
                                    // Both ends on this row, and on the same screen row: the
                                    // highlight spans between them.
                                    if(lineStartIndex <= minPos.CharIndex && minPos.CharIndex < previousCharsSum && lineStartIndex <= maxPos.CharIndex && maxPos.CharIndex <= previousCharsSum && minCoords.Y == maxCoords.Y)
                                    {
                                        rect = new Rectangle(minCoords.X, lineRect.Top, maxCoords.X - minCoords.X, lineRect.Height);
                                    }
                                    else
                                    {
                                        // A row lying wholly inside the selection is highlighted
                                        // to its end, from the left end on the block's first row.
                                        if(lineStartIndex >= minPos.CharIndex && (previousCharsSum < maxPos.CharIndex || (previousCharsSum == maxPos.CharIndex && previousCharsSum != block.Text.Length)))
                                        {
                                            int rectLeft = i == 0 ? minCoords.X : lineRect.Left;
                                            rect = new Rectangle(rectLeft, lineRect.Top, lineRect.Right - rectLeft, lineRect.Height);
                                        }
                                        else if(lineStartIndex <= minPos.CharIndex && minPos.CharIndex < previousCharsSum)
                                        {
                                            // The row holding the left end is highlighted from it
                                            // to the row's end.
                                            int rectLeft = minCoords.X;
                                            rect = new Rectangle(rectLeft, lineRect.Top, lineRect.Right - rectLeft, lineRect.Height);
                                        }
                                        else if(lineStartIndex <= maxPos.CharIndex && maxPos.CharIndex <= previousCharsSum)
                                        {
                                            // The row holding the right end is highlighted from
                                            // the row start to it.
                                            int rectLeft = lineRect.Left;
                                            rect = new Rectangle(rectLeft, lineRect.Top, maxCoords.X - rectLeft, lineRect.Height);
                                        }
                                    }
                                }
                                else if(block == minPos.TextBlock)
                                {
                                    // In the block holding only the left end, rows ending after
                                    // that position are highlighted: whole rows after it, and from
                                    // the position on its own row.
                                    if(previousCharsSum > minPos.CharIndex)
                                    {
                                        if(lineStartIndex >= minPos.CharIndex)
                                        {
                                            // On the first row the highlight also covers the
                                            // TextOffset area before the text.
                                            var rectLeft = i == 0 ? lineRect.Left - blockTextOffset : lineRect.Left;
                                            rect = new Rectangle(rectLeft, lineRect.Top, lineRect.Right - rectLeft, lineRect.Height);
                                        }
                                        else
                                        {
                                            var rectLeft = i == 0 ? minCoords.X - blockTextOffset : minCoords.X;
                                            rect = new Rectangle(rectLeft, lineRect.Top, lineRect.Right - rectLeft, lineRect.Height);
                                        }
                                    }
                                }
                                else if(block == maxPos.TextBlock)
                                {
                                    // In the block holding only the right end, rows starting
                                    // before that position are highlighted: whole rows, or up to
                                    // the position on its own row.
                                    if(lineStartIndex < maxPos.CharIndex)
                                    {
                                        if(previousCharsSum <= maxPos.CharIndex)
                                        {
                                            var rectLeft = i == 0 ? lineRect.Left - blockTextOffset : lineRect.Left;
                                            rect = new Rectangle(rectLeft, lineRect.Top, lineRect.Right - rectLeft, lineRect.Height);
                                        }
                                        else
                                        {
                                            var rectLeft = i == 0 ? lineRect.Left - blockTextOffset : lineRect.Left;
                                            rect = new Rectangle(rectLeft, lineRect.Top, maxCoords.X - rectLeft, lineRect.Height);
                                        }
                                    }
                                }
                                else
                                {
                                    // Blocks wholly between the ends are highlighted row by row.
                                    var rectLeft = i == 0 ? lineRect.Left - blockTextOffset : lineRect.Left;
                                    rect = new Rectangle(rectLeft, lineRect.Top, lineRect.Right - rectLeft, lineRect.Height);
                                }
                                
                                // Empty rectangles belong to rows outside the selection and are
                                // skipped.
                                if(!rect.IsEmpty)
                                {
                                    gr.FillRectangle(SystemBrushes.Highlight, rect);
                                    
                                    gr.SetClip(rect);
                                    
                                    drawText(gr, blockLine.Text, lineRect, invertedColor, block);
                                    
                                    gr.ResetClip();
                                }
                            }
                        }
                        // The line-break length is added after the comparisons, so the next row's
                        // start index skips the break characters.
                        previousCharsSum += blockLine.NewLineLengthAfter;
                    } //  End lines loop
                    
                    if(bMinPosTextBlockFound && (block == maxPos.TextBlock))
                    {
                        bMinPosTextBlockFound = false;
                    }
                    
                    // Blocks are laid out top to bottom, so once a row lies below the view the
                    // rest need not be checked.
                    if(selectionNotVisible)
                    {
                        break;
                    }
                } //  End text blocks loop
            } // End selectionRanges loop
        }

        /// <summary>
        /// Draws background for selectable text block.
        /// </summary>
        /// <param name="gr">Graphics.</param>
        /// <param name="block">Block to draw background.</param>
        /// <param name="blockRect">Block area occupied in this control.</param>
        internal void drawBackgroundForTextBlock(Graphics gr, TextBlock block, Rectangle blockRect)
        {
            // A rounded outline with arcs of 4 px diameter; the right and bottom edges are pulled
            // in one pixel, so the stroke stays inside the block rectangle.
            int r = 4;
            int yTop = blockRect.Top;
            int height = blockRect.Height - 1;
            int width = blockRect.Right-1;
                    
            // Selected and edited blocks use the selected pen and brush.
            bool blockSelected = selectedTextBlocks.Contains(block) || editedTextBlock == block;
            using(GraphicsPath path = new GraphicsPath())
            {
                path.AddArc(blockRect.Left, yTop, r, r, 180, 90);
                
                path.AddArc(width - r, yTop, r, r, 270, 90);
                
                path.AddArc(width - r, yTop + height - r, r, r, 0, 90);
                
                path.AddArc(blockRect.Left, yTop + height - r, r, r, 90, 90);
                
                path.CloseAllFigures();
                
                if(blockSelected)
                {
                    gr.FillPath(selectableBlockSelectedBackgroundBrush, path);
                    gr.DrawPath(selectableBlockSelectedBorderPen, path);
                }
                else
                {
                    gr.FillPath(selectableBlockBackgroundBrush, path);
                    gr.DrawPath(selectableBlockBorderPen, path);
                }
            }
        }
        
        /// <summary>
        /// Draws close button for selectable text block.
        /// </summary>
        /// <param name="gr">Graphics.</param>
        /// <param name="block">Block to draw close button.</param>
        internal void drawTextBlockCloseButton(Graphics gr, TextBlock block)
        {            
            // The button is an X of two diagonals across the close rectangle, drawn with a 2 px
            // pen.
            Rectangle r = getTextBlockCloseButtonRect(block);

            Color clr;
            
            // Colour by state: grey on the edited block, a darker tone while the pointer is over
            // the button, a lighter tone otherwise.
            if(block == editedTextBlock)
            {
                clr = Color.Gray;
            }
            else if(block == mouseOverTextBlock && mouseOverCloseButton)
            {
                clr = Color.FromArgb(132, 172, 221);
            }
            else
            {
                clr = Color.FromArgb(172, 192, 241);
            }
            
            using(Pen pen = new Pen(clr, 2.0f))
            {
                gr.DrawLine(pen, r.Left, r.Top, r.Right, r.Bottom);
                gr.DrawLine(pen, r.Right, r.Top, r.Left, r.Bottom);
            }            
        }

        /// <summary>
        /// Draws text.
        /// </summary>
        private void drawText(Graphics gr, string text, Rectangle rect, Color color, TextBlock block)
        {
            // Mono draws TextBoxControl text in whole lines only, and its line is taller than a block's Font.Height:
            // there the rectangle gets a full line's height, else the text box showed no text.
            if (Type.GetType("Mono.Runtime") != null)
                rect.Height = Math.Max(rect.Height, lineHeight);
            // The text is masked and drawn in the block's font (underlined when the renderer asks)
            // with the shared format flags, so it matches the widths measured in layout.
            TextRendererEx.DrawText(gr, maskText(text), getFont(block), rect, color, formatFlags);
        }

        /// <summary>
        /// Reverse lookup from an absolute character index (position) to
        /// a text block and its relative character index (position).
        /// </summary>
        /// <param name="charIndex">The character index (position) to search for.</param>
        protected internal TextPosition getTextPositionFromAbsoluteCharIndex(int charIndex)
        {
            // A boundary index goes to the end of the earlier block; see the overload.
            return getTextPositionFromAbsoluteCharIndex(charIndex, false);
        }

        protected TextPosition getTextPositionFromAbsoluteCharIndex(int charIndex, bool preferTextBlockBehind)
        {
            // Negative indexes clamp to the start of the first block.
            if(charIndex < 0)
            {
                return new TextPosition(textBlocks[0], 0);
            }
            int startIndex = 0;
            foreach(TextBlock block in textBlocks)
            {
                if(startIndex <= charIndex)
                {
                    // An index on a block boundary belongs to the end of the earlier block, unless
                    // preferTextBlockBehind asks for the start of the later one. Blocks "ab" and
                    // "cd", index 2: ("ab", 2) by default, ("cd", 0) with the flag.
                    if(charIndex < startIndex + block.Text.Length ||
                       (charIndex == startIndex + block.Text.Length && !preferTextBlockBehind))
                    {
                        return new TextPosition(block, charIndex - startIndex);
                    }
                }
                startIndex += block.Text.Length;
            }
            // Indexes past the end clamp to the end of the last block.
            return new TextPosition(textBlocks[TextBlocks.Count-1], textBlocks[TextBlocks.Count-1].Text.Length);
        }

        /// <summary>
        /// Gets an absolute character index for a text position, counting all text blocks.
        /// </summary>
        /// <param name="textPos">Text position which indexof is to be retrived.</param>
        /// <returns>Absolute char index for given text position.</returns>
        protected internal int getAbsoluteCharIndexFromTextPosition(TextPosition textPos)
        {
            // Sums the lengths of the blocks before the position's block. Blocks "ab", "cd",
            // position ("cd", 1) gives 3. A block not in the list yields 0.
            int pos = 0;
            foreach(TextBlock block in textBlocks)
            {
                if(block == textPos.TextBlock)
                {
                    return pos + textPos.CharIndex;
                }
                pos = pos + block.Text.Length;
            }
            
            return 0;
        }

        /// <summary>
        /// Gets text position from specified point coordinates.
        /// </summary>
        /// <param name="position">Point coordinates.</param>
        /// <returns>Text position in <paramref name="position"/>.</returns>
        protected TextPosition getTextPositionAtLocation(Point position)
        {
            // Callers that do not need the line flags share one discarded variable.
            bool __ = false;
            return getTextPositionAtLocation(position, out __, out __);
        }

        /// <summary>
        /// Gets text position from specified point coordinates.
        /// </summary>
        /// <param name="position">Point coordinates.</param>
        /// <param name="isFirstBlockOnLine">Value indicationg whether textblock is a first one on it's line.</param>
        /// <param name="isLastBlockOnLine">Value indicating whether textblock is a last one on it's line.</param>
        /// <returns>Text position in <paramref name="position"/>.</returns>
        protected TextPosition getTextPositionAtLocation(Point position, out bool isFirstBlockOnLine, out bool isLastBlockOnLine)
        {
            // A direct hit comes first; the search below runs only when the point lies on no
            // block.
            TextBlock block = findTextBlockAtPosition(position);
            isFirstBlockOnLine = isLastBlockOnLine = false;
            int charIndex = 0;
            
            if(multiline)
            {
                // Converted to layout coordinates, and clamped below the top padding so points
                // above the text map to the first row.
                position.Y += scrollbar.Value;
                position.Y = Math.Max(position.Y, (textPadding.Top + 1));
                
                if(block == null)
                {
                    foreach(TextBlock tmpBlock in textBlocks)
                    {
                        // Without a direct hit, the row under the point is searched: blocks whose
                        // vertical range covers Y, or the first block below it. A point at or left
                        // of the left padding takes the first such block; otherwise the search
                        // moves to later blocks on the row until one reaches X, so a point past a
                        // row's end lands on that row's last block.
                        if ((tmpBlock.Bounds.Top <= position.Y && position.Y <= tmpBlock.Bounds.Bottom) || tmpBlock.Bounds.Top > position.Y && block == null)
                        {
                            if(position.X <= textPadding.Left)
                            {
                                block = tmpBlock;
                                break;
                            }
                            else if(block != null)
                            {
                                if(block.MultilineLines.Count == 1)
                                {
                                    if(tmpBlock.Bounds.Right <= block.Bounds.Right)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        block = tmpBlock;
                                        if(block.Bounds.Right >= position.X)
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                    }
                                }
                                else
                                {
                                    block = tmpBlock;
                                    if(block.Bounds.Right >= position.X)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }
                            }
                            else
                            {
                                block = tmpBlock;
                                if(block.MultilineLines.Count == 1)
                                {
                                    if(block.Bounds.Right >= position.X)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }
                                else
                                {
                                    // For a multi-row block, the row under the point is computed;
                                    // on its last row a point beyond the text continues to later
                                    // blocks on that row.
                                    int clickedLineIndex = (position.Y - block.Bounds.Y) / lineHeight;
                                    if(clickedLineIndex == block.MultilineLines.Count - 1)
                                    {
                                        Line line = block.MultilineLines[block.MultilineLines.Count - 1];
                                        if(line.TextWidth + line.Offset + textPadding.Left >= position.X)
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            block = tmpBlock;
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        
                        if(block != null)
                        {
                            break;
                        }
                    }
                    
                    // A point below all text maps to the last block.
                    if(block == null)
                    {
                        block = textBlocks[textBlocks.Count - 1];
                        isLastBlockOnLine = true;
                    }
                }
                
                // Coordinates relative to the block, clamped at 0, give the character offset.
                charIndex = getCharIndexFromPos(
                    block,
                    new Point(
                        Math.Max(0, position.X - block.Bounds.Left),
                        Math.Max(0, position.Y - block.Bounds.Top)
                    )
                );
            }
            else
            {
                // Single-line: the point's x in content coordinates.
                int tmpX = position.X + firstVisiblePos;
                
                // A point on no block maps to the first block, or to the last block when it lies
                // right of the first block's right edge.
                if(block == null)
                {
                    block = textBlocks[0];
                    
                    if(block.Bounds.Right < tmpX)
                    {
                        block = textBlocks[textBlocks.Count - 1];
                    }
                }
                charIndex = getCharIndexFromPos(block, new Point(Math.Max(0, tmpX - block.Bounds.Left), Math.Max(0, position.Y + scrollbar.Value)));
            }
            
            if(block != null)
            {
                int blockIndex = textBlocks.IndexOf(block);
                
                // The flags compare Y with the neighbouring blocks' vertical ranges: a block is
                // first on its row when the previous block's range does not contain Y, and last
                // when the next block's does not. moveUp and moveDown use them to choose an edge.
                isFirstBlockOnLine = (blockIndex <= 0) ||
                                     (textBlocks[blockIndex - 1].Bounds.Top > position.Y) ||
                                     (position.Y > textBlocks[blockIndex - 1].Bounds.Bottom);
                isLastBlockOnLine  = ((blockIndex >= textBlocks.Count - 1) ||
                                     (textBlocks[blockIndex + 1].Bounds.Top > position.Y) ||
                                     (position.Y > textBlocks[blockIndex + 1].Bounds.Bottom));
            }
            
            return new TextPosition(block, charIndex);
        }

        /// <summary>
        /// Finds a textblock from the collection based on location.
        /// </summary>
        /// <param name="position">Point coordinates.</param>
        /// <returns>A textblock containing <paramref name="position"/> if found, null otherwise.</returns>
        protected TextBlock findTextBlockAtPosition(Point position)
        {
            // Multiline: converted to layout space and clamped to the padding. A multi-row block's
            // Bounds span the full width, so points before its first line's start or after its
            // last line's end are not on it.
            if(multiline)
            {
                position.Y += scrollbar.Value;
                position.Y = Math.Max(position.Y, textPadding.Top);
                position.X = Math.Max(position.X, textPadding.Left);
                foreach(TextBlock block in textBlocks)
                {
                    if(block.Bounds.Left <= position.X && position.X <= block.Bounds.Right && block.Bounds.Top <= position.Y && position.Y <= block.Bounds.Bottom)
                    {
                        if(position.Y < (block.Bounds.Top + lineHeight))
                        {
                            if(position.X < (block.Bounds.Left + block.MultilineFirstLineOffset))
                            {
                                continue;
                            }
                        }
                        
                        if(position.Y > (block.Bounds.Bottom - lineHeight))
                        {
                            if(position.X > (block.Bounds.Left + block.MultilineLines[block.MultilineLines.Count - 1].TextWidth + block.MultilineLines[block.MultilineLines.Count - 1].Offset + block.OffsetBehind))
                            {
                                continue;
                            }
                        }
                        
                        return block;
                    }
                }
            }
            else
            {
                // Single-line: only x matters, in content coordinates; edges count as inside, so a
                // point on a shared edge hits the earlier block.
                int x = position.X + firstVisiblePos;
                
                foreach(TextBlock block in textBlocks)
                {
                    if(block.Bounds.Left <= x && x <= block.Bounds.Right)
                    {
                        return block;
                    }
                }
            }
            return null;
        }
        
        /// <summary>
        /// Adds or inserts a text block into the collection depending on <paramref name="insert"/> value.
        /// </summary>
        /// <param name="newTextBlock">Text block to add or insert.</param>
        /// <param name="insert">Text is inserted at caret position if true, or added otherwise.</param>
        protected void addOrInsertTextBlock(TextBlock newTextBlock, bool insert)
        {
            List<TextBlock> list = new List<TextBlock>();
            
            // A plain box keeps only the text, so rich blocks never enter it.
            if(IsPlainTextBox)
            {
                list.Add(new PlainTextBlock(newTextBlock.Text));
            }
            else
            {
                list.Add(newTextBlock);
            }
            
            addOrInsertTextBlocks(list, insert);
        }

        /// <summary>
        /// Adds or inserts a collection of text blocks depending on <paramref name="insert"/> value.
        /// </summary>
        /// <param name="newTextBlocks">Collection of text blocks to add or insert.</param>
        /// <param name="insert">Text is inserted at caret position if true, or added otherwise.</param>
        protected internal void addOrInsertTextBlocks(List<TextBlock> newTextBlocks, bool insert)
        {
            // An empty list changes nothing.
            if(newTextBlocks.Count == 0)
            {
                return;
            }
            
            if(insert)
            {
                int prevCount = textBlocks.Count;
                int newIndex = textBlocks.IndexOf(CaretPosition.TextBlock);
                
                // Caret at a block's start inserts before the block; caret at its end inserts
                // after it.
                if(CaretPosition.CharIndex == 0)
                {
                    TextBlocksInsertRange(newIndex, newTextBlocks);
                }
                else if(CaretPosition.CharIndex == CaretPosition.TextBlock.Text.Length)
                {
                    TextBlocksInsertRange(newIndex + 1, newTextBlocks);
                }
                else
                {
                    // Caret in the middle splits the block: the left part stays in the existing
                    // object and the right part becomes a new plain block after the inserted ones.
                    // "hello" with the caret at 2 becomes "he", the new blocks, "llo".
                    string text = CaretPosition.TextBlock.Text;
                    CaretPosition.TextBlock.Text = text.Substring(0, CaretPosition.CharIndex);
                    
                    TextBlocksInsertRange(newIndex + 1, newTextBlocks);
                    
                    TextBlocksInsert(newIndex + 1 + newTextBlocks.Count, new PlainTextBlock(text.Substring(CaretPosition.CharIndex)));
                }
                
                // Counts the inserted blocks plus a split-off part.
                int itemsInserted = textBlocks.Count - prevCount;
                
                // Multiline: scroll by whole rows towards the last inserted block. Bottom 120,
                // Height 72, lineHeight 17: (int)(48 / 17.0 + 1) = 3 rows, so 51 pixels down,
                // clamped to the range.
                if(multiline)
                {
                    if(newTextBlocks[newTextBlocks.Count - 1].Bounds.Y <= textPadding.Top)
                    {
                        int vertScroll = (int)((textPadding.Top - newTextBlocks[newTextBlocks.Count - 1].Bounds.Y) / (double)lineHeight + 1) * lineHeight;
                        scrollbar.Value = Math.Max(0, scrollbar.Value - vertScroll);
                    }
                    else if(newTextBlocks[newTextBlocks.Count - 1].Bounds.Bottom >= Height)
                    {
                        int vertScroll = (int)((double)(newTextBlocks[newTextBlocks.Count - 1].Bounds.Bottom - Height) / lineHeight + 1) * lineHeight;
                        scrollbar.Value = Math.Min(scrollbar.Maximum - scrollbar.LargeChange + 1, scrollbar.Value + vertScroll);
                    }
                }
                else
                {
                    // Single-line: the last inserted block's right edge is scrolled to the right
                    // padding, clamped at 0.
                    firstVisiblePos = Math.Max(newTextBlocks[newTextBlocks.Count - 1].Bounds.Right - Width + textPadding.Horizontal, 0);
                }
                
                doLayout();
                updateText();

                // The caret goes to the end of the block at newIndex + itemsInserted, clamped to
                // the last block. Inserting one block after a caret at a block's end puts the
                // caret at the end of the new block.
                int selIndex = Math.Min(textBlocks.Count - 1, newIndex + itemsInserted);
                setSelection(new TextPosition(textBlocks[selIndex], textBlocks[selIndex].Text.Length));
            }
            else
            {
                // The append path adds the blocks at the end and moves the caret to the end.
                TextBlocksAddRange(newTextBlocks);
                
                doLayout();
                updateText();
                
                ScrollToEnd(true);
                Invalidate();
            }
        }

        /// <summary>
        /// Removes a collection of text blocks, or all the same as <paramref name="list"/> following separator textblocks if <paramref name="removeSeparators"/> is true.
        /// </summary>
        /// <param name="list">Collection of text blocks to remove.</param>
        /// <param name="removeSeparators">If true, separators between blocks and blocks themselves are removed.</param>
        protected internal void removeTextBlocks<TBlock>(List<TBlock> list, bool removeSeparators) where TBlock : TextBlock
        {
            if(list.Count == 0)
            {
                return;
            }
            
            // Whether the end of the text was in view before the removal; if so, the view stays
            // pinned to the end afterwards.
            bool lastCharVisible = isLastCharVisible();
            
            // <TextBlock, object>
            Dictionary<TextBlock, object> removedBlocks = new Dictionary<TextBlock, object>(list.Count);

            // The blocks to remove go into a dictionary used as a set, for quick lookup while
            // walking textBlocks.
            foreach(TBlock block in list)
            {
                removedBlocks[(TextBlock)block] = null;
            }
            
            int i = 0;
            bool removeFollowingSeparator = false;
            
            while(i < textBlocks.Count)
            {
                TextBlock curBlock = textBlocks[i];
                
                // A removed block leaves i unchanged, so the next block moves into slot i; the
                // caret goes to the end of the previous block.
                if(removedBlocks.ContainsKey(curBlock))
                {
                    removeFollowingSeparator = removeSeparators;
                    setSelectionAfterTextBlockRemove(i);
                    TextBlocksRemoveAt(i);
                }
                else
                {
                    // With removeSeparators, the first non-empty block after a removed one loses a
                    // leading separator and the whitespace after it. "; next" becomes "next", and
                    // caret offsets in it move left by 2, down to 0.
                    if(removeFollowingSeparator && curBlock.Text.Length > 0)
                    {
                        if(isSeparatorChar(curBlock.Text[0]))
                        {
                            int index = 1;
                            while(index < curBlock.Text.Length && Char.IsWhiteSpace(curBlock.Text[index]))
                            {
                                index++;
                            }
                            
                            if(index == curBlock.Text.Length)
                            {
                                setSelectionAfterTextBlockRemove(i);
                                TextBlocksRemoveAt(i);
                                // If only separator and whitespace remain, the block goes; i--
                                // cancels the i++ below so the next block is not skipped.
                                i--;
                            }
                            else
                            {
                                curBlock.Text = curBlock.Text.Substring(index);
                                
                                if(selStart.TextBlock.Equals(curBlock))
                                {
                                    selStart.CharIndex = selStart.CharIndex <= index ? 0 : selStart.CharIndex - index;
                                }
                                if(selEnd.TextBlock.Equals(curBlock))
                                {
                                    selEnd.CharIndex = selEnd.CharIndex <= index ? 0 : selEnd.CharIndex - index;
                                }
                            }
                        }
                        removeFollowingSeparator = false;
                    }
                    i++;
                }
            }
            
            // The list must not drain, so an empty plain block and a caret at its start are added.
            if(textBlocks.Count == 0)
            {
                TextBlocksAdd(new PlainTextBlock());
                selStart = selEnd = new TextPosition(textBlocks[0], 0);
            }
            
            // Plain blocks that have become neighbours are merged.
            mergeTextBlocks(textBlocks);
            
            doLayout();
            
            if(lastCharVisible)
            {
                ScrollToEnd(false);
            }
            
            Invalidate();
            selectionChanged();
            updateText();
        }
        
        private void scrollToCaret()
        {
            scrollToTextPos(selEnd);
        }

        private void setSelection(TextPosition position)
        {
            // Collapses the selection to one position.
            setSelection(position, position, false);
        }

        private void setSelection(TextPosition selStart, TextPosition selEnd)
        {
            setSelection(selStart, selEnd, false);
        }

        private void setSelection(TextPosition selStart, TextPosition selEnd, bool selectWholeWords)
        {
            // Whole-word widening for double-click drags, at both ends within their own blocks.
            // Forward, block "hello world", start 7, end 8: LastIndexOfAny from 6 finds the space
            // at 5, so start becomes 6; IndexOfAny from 8 finds nothing, so end becomes 11. The
            // selection is "world".
            if(selectWholeWords)
            {
                int newStart, newEnd;
                if(compareTextPositions(selStart, selEnd) <= 0)
                {
                    newStart = System.Math.Max(System.Math.Min(selStart.TextBlock.Text.Length - 1, selStart.TextBlock.Text.LastIndexOfAny(wordDelimiters, System.Math.Max(0, System.Math.Min(selStart.TextBlock.Text.Length - 1, selStart.CharIndex - 1))) + 1), 0);
                    
                    newEnd = selEnd.TextBlock.Text.IndexOfAny(wordDelimiters, System.Math.Max(0, System.Math.Min(selEnd.TextBlock.Text.Length - 1, selEnd.CharIndex)));
                    if(newEnd < 0)
                    {
                        newEnd = selEnd.TextBlock.Text.Length;
                    }
                    
                    selStart.CharIndex = newStart;
                    selEnd.CharIndex = System.Math.Min(selEnd.TextBlock.Text.Length, newEnd);
                }
                else
                {
                    // Backward selection: the same widening with the ends swapped, so the word at
                    // the caret and the word at the anchor are both covered.
                    newEnd = System.Math.Max(System.Math.Min(selEnd.TextBlock.Text.Length - 1, selEnd.TextBlock.Text.LastIndexOfAny(wordDelimiters, System.Math.Max(0, System.Math.Min(selEnd.TextBlock.Text.Length - 1, selEnd.CharIndex))) + 1), 0);

                    newStart = selStart.TextBlock.Text.IndexOfAny(wordDelimiters, System.Math.Max(0, System.Math.Min(selStart.TextBlock.Text.Length - 1, selStart.CharIndex)));
                    if(newStart < 0)
                    {
                        newStart = selStart.TextBlock.Text.Length;
                    }
                    
                    selEnd.CharIndex = newEnd;
                    selStart.CharIndex = System.Math.Min(selStart.TextBlock.Text.Length, newStart);
                }
            }
            
            // No change means no event and no repaint.
            if(this.selStart == selStart && this.selEnd == selEnd)
            {
                return;
            }
            
            // The parameters shadow the fields, so this. is needed here; selectionChanged then
            // rebuilds the drawable ranges and raises SelectionChanged.
            this.selStart = selStart;
            this.selEnd = selEnd;
            
            selectionChanged();
            
            Invalidate();
        }
        
        protected bool isSeparatorChar(char ch)
        {
            // Linear scan of separatorChars.
            bool result = false;
            
            foreach(char separator in separatorChars)
            {
                if(separator == ch)
                {
                    result = true;
                    break;
                }
            }
            
            return result;
        }
        
        private bool containsSeparator(string str)
        {
            // True when any separator character occurs in str; insertText uses it to decide
            // whether a derived box parses again.
            foreach(char separator in separatorChars)
            {
                if(str.Contains(separator.ToString()))
                {
                    return true;
                }
            }
            
            return false;
        }
        
        internal Rectangle getLineRectangle(TextBlock block, int lineIndex)
        {
            // An index outside the block's lines yields an empty rectangle.
            if(lineIndex < 0 || lineIndex > block.MultilineLines.Count - 1)
            {
                return Rectangle.Empty;
            }

            // A one-line block's row is its whole Bounds, shifted by the scroll.
            if(block.MultilineLines.Count == 1)
            {
                Rectangle rect = block.Bounds;
                rect.Y -= scrollbar.Value;
                return rect;
            }
            
            // One row of a multi-row block: Y plus the row offset, height one row minus two, the
            // first row starting at MultilineFirstLineOffset.
            Rectangle lineRect = block.Bounds;
            lineRect.Y -= scrollbar.Value;
            lineRect.Height = lineHeight - 2;

            lineRect.Y += lineIndex * lineHeight;
            if(lineIndex == 0)
            {
                lineRect.X = block.Bounds.Left + block.MultilineFirstLineOffset;
            }
            
            // The width covers the line's offset and text; selectable blocks add OffsetBehind on
            // the last row and three pixels on other rows.
            lineRect.Width = block.MultilineLines[lineIndex].Offset + block.MultilineLines[lineIndex].TextWidth;
            
            if(block is SelectableTextBlock)
            {
                if(lineIndex == block.MultilineLines.Count - 1)
                {
                    lineRect.Width += block.OffsetBehind;
                }
                else
                {
                    lineRect.Width += 3;
                }
            }
            
            return lineRect;
        }
        
        private Rectangle getTextBlockCloseButtonRect(TextBlock block)
        {
            // A 9 px square, 5 px from the right edge. For a one-row block: Bounds Right 200, Top
            // 3, Height 15, no scroll gives X 186 and Y 3 + 3 = 6.
            int ellipseSize = 9;

            if (!multiline || block.MultilineLines.Count == 1)
            {
                return new Rectangle(block.Bounds.Right - ellipseSize - 5 - firstVisiblePos, block.Bounds.Top + (block.Bounds.Height - ellipseSize) / 2 - scrollbar.Value, ellipseSize, ellipseSize);
            }
            if (block.MultilineLines.Count > 0)
            {
                // For a multi-row block the button sits at the right end of the last row, centred
                // in that row.
                Rectangle r = getLineRectangle(block, block.MultilineLines.Count - 1);
                return new Rectangle(r.Right - ellipseSize - 5, block.Bounds.Top + (block.MultilineLines.Count - 1) * lineHeight + (lineHeight - ellipseSize) / 2 - scrollbar.Value, ellipseSize, ellipseSize);
            }
            // A multiline block without lines has no button.
            return Rectangle.Empty;
        }

        private bool isPointOnTextBlockCloseButton(TextBlock block, Point location)
        {
            return getTextBlockCloseButtonRect(block).Contains(location);
        }
        
        private bool isPointOnText(TextBlock block, Point location)
        {
            if(!multiline)
            {
                // Single-line: the block's Bounds, in layout coordinates, are tested against the
                // point.
                return block.Bounds.Contains(location);
            }
            
            // Multiline: only one-row blocks are tested, with the space before the text and behind
            // it excluded, so clicks on a bubble's padding or close button do not count as on
            // text.
            if(multiline && block.MultilineLines.Count == 1)
            {
                Rectangle blockRect = block.Bounds;
                blockRect.Y -= scrollbar.Value;
                blockRect.X += block.TextOffset;
                blockRect.Width -= block.TextOffset + block.OffsetBehind;
                if((block is SelectableTextBlock) && (selectableTextBlockStyle == TextBlockStyle.Bubble) && !IsPlainTextBox)
                {
                    blockRect.X += 3;
                    blockRect.Width -= 3;
                }
                return blockRect.Contains(location);
            } 
            
            // Multi-row blocks report false, so OnMouseUp does not enter edit mode on them.
            return false;
        }
        
        internal Color getBlockForeColor(TextBlock block)
        {
            // Priority: the hover colour for an unedited selectable block under the pointer, then
            // a styled block's own colour, then the disabled, read-only or normal foreground.
            if( mouseOverTextBlock == block &&
                (block is SelectableTextBlock) &&
                (block != editedTextBlock))
            {
                return mouseOverTextBlockColor;
            }
            else
            {
                if(block is StyledTextBlock)
                {
                    if(!((StyledTextBlock)block).Color.IsEmpty)
                    {
                        return ((StyledTextBlock)block).Color;
                    }
                }
            }
            // DisabledForeColor applies only while disabled and not empty; ReadOnlyForeColor
            // applies while read-only.
            return !Enabled && !disabledForeColor.IsEmpty ? disabledForeColor : readOnly ? ReadOnlyForeColor : ForeColor;
        }

        private Font getFont(TextBlock block)
        {
            // The renderer decides the style, so subclasses can underline blocks without
            // StyledTextBlock.
            if((TextBlockRenderer.GetBlockFontStyle(block) & FontStyle.Underline) != 0)
            {
                    return underlinedFont;
            }
            
            return Font;
        }
        
        /// <summary>
        /// Retrieves a character index (position) for a specified textblock and coordinates relative to the block.
        /// </summary>
        /// <param name="textBlock">TextBlock representing given char index.</param>
        /// <param name="pos">Coordinates relative to the block.</param>
        /// <returns>Character index for <paramref name="textBlock"/> and <paramref name="pos"/> values.</returns>
        protected int getCharIndexFromPos(TextBlock textBlock, Point pos)
        {
            // Empty blocks, blocks without width and points left of the block all map to offset 0.
            if(textBlock.Text.Length == 0 || textBlock.Bounds.Width == 0 || pos.X < 0)
            {
                return 0;
            }
            
            Graphics gr = CreateGraphics();
            int charIndex;
            int lineIndex, lineStartIndex, lineStartIndexAbsolute, offset;

            if(multiline)
            {
                // Multiline: the row is Y / lineHeight clamped to the block's rows (Y 40 with
                // lineHeight 17 gives row 2). The hit is measured within that row's text, from its
                // absolute start so right-to-left ranges line up.
                lineIndex = Math.Max(Math.Min(pos.Y / lineHeight, textBlock.MultilineLines.Count - 1), 0);
                lineStartIndex = getLineStartCharIndex(textBlock, lineIndex);
                lineStartIndexAbsolute = getAbsoluteCharIndexFromTextPosition(new TextPosition(textBlock, lineStartIndex));
                // On the first row the TextOffset and first-line offset come before the text, so
                // they are subtracted from X.
                offset = lineIndex == 0 ? textBlock.TextOffset + textBlock.MultilineFirstLineOffset : 0;

                charIndex = getCharIndexInString(gr, textBlock.MultilineLines[lineIndex].Text, lineStartIndexAbsolute, pos.X - offset) + lineStartIndex;
            }
            else
            {
                // Single-line: only the TextOffset is subtracted.
                charIndex = getCharIndexInString(gr, textBlock, pos.X - textBlock.TextOffset);
            }
            
            gr.Dispose();

            // The result is clamped to the block's text length.
            return Math.Min(charIndex, textBlock.Text.Length);
        }
        
        /// <summary>
        /// Retrieves a pair of X and Y coordinates relative to control that tells where specified text position is located.
        /// </summary>
        /// <param name="textPos">Text position which point coordinates are to be retrieved.</param>
        /// <returns>Point structure containing X and Y coordinates for <paramref name="textPos"/>.</returns>
        protected Point getPosFromTextPos(TextPosition textPos)
        {
            TextRange? boundingRange = null;
            // The right-to-left run around the position, if any, is looked up only when the text
            // has such runs.
            if(rtlRanges.Count > 0)
            {
                int absoluteCharIndex = getAbsoluteCharIndexFromTextPosition(textPos);
                boundingRange = getRtlRangeAround(absoluteCharIndex);
            }
            return getPosFromTextPos(textPos, boundingRange);
        }
        
        protected Point getPosFromTextPos(TextPosition textPos, TextRange? boundingRTLRange)
        {
            
            // Empty or not yet laid-out blocks put the caret at the block's left edge and top.
            if(textPos.TextBlock.Text.Length == 0 || textPos.TextBlock.Bounds.IsEmpty)
            {
                return new Point(textPos.TextBlock.Bounds.Left - firstVisiblePos,
                                 textPos.TextBlock.Bounds.Y);
            }

            int x = 0;
            int y = textPos.TextBlock.Bounds.Y;
            int lineStart = 0;

            if(multiline)
            {
                // Multiline: the row holding the position gives y in client space and the start
                // index of the row's text.
                int lineIndex = getLineIndexFromTextPos(textPos);

                if(lineIndex >= 0)
                {
                    if(textPos.CharIndex > 0)
                    {
                        lineStart = getLineStartCharIndex(textPos.TextBlock, lineIndex);
                    }
                    
                    // The first row starts after the TextOffset and the first-line offset.
                    if(lineIndex == 0)
                    {
                        x += textPos.TextBlock.TextOffset + textPos.TextBlock.MultilineFirstLineOffset;
                    }

                    y = textPos.TextBlock.Bounds.Y + lineIndex * lineHeight - scrollbar.Value;
                }
            }
            else
            {
                // Single-line: the text starts after TextOffset.
                x += textPos.TextBlock.TextOffset;
            }

            // Inside a right-to-left run, x is the width of the row's text before the run plus
            // (run width minus width from run start to position), because later characters in the
            // run are drawn further left. The run's End is inclusive, hence End - start + 1
            // characters.
            if(boundingRTLRange.HasValue)
            {
                using (Graphics gr = CreateGraphics())
                {
                    int blockStart = getAbsoluteCharIndexFromTextPosition(new TextPosition(textPos.TextBlock, 0));
                    
                    TextRange rtlRange = new TextRange(boundingRTLRange.Value.Start - blockStart, boundingRTLRange.Value.End - blockStart);

                    if(rtlRange.Start > lineStart && textPos.TextBlock.Text.Length >= rtlRange.Start)
                    {
                        string textPart = textPos.TextBlock.Text.Substring(lineStart, rtlRange.Start - lineStart);
                        x += TextRenderer.MeasureText(gr, maskText(textPart), Font, this.Size, formatFlags).Width;
                    }
                    
                    int rangeStart = Math.Max(rtlRange.Start, 0);
                    
                    if(textPos.TextBlock.Text.Length > rangeStart)
                    {
                        int revertedTextPartWidth = TextRenderer.MeasureText(gr, maskText(textPos.TextBlock.Text.Substring(rangeStart, Math.Min(textPos.TextBlock.Text.Length - rangeStart, (rtlRange.End - rangeStart+1)))), Font, Size, formatFlags).Width;
                        
                        if(textPos.CharIndex > rangeStart)
                        {
                            x += revertedTextPartWidth - TextRenderer.MeasureText(gr, maskText(textPos.TextBlock.Text.Substring(rangeStart, textPos.CharIndex - rangeStart)), Font, Size, formatFlags).Width;
                        }
                    }
                }
            }
            else
            {
                // Left-to-right: x is the width of the row's text before the position.
                string textPart = textPos.TextBlock.Text.Substring(lineStart, Math.Max(0, Math.Min(textPos.CharIndex, textPos.TextBlock.Text.Length) - lineStart));
                using (Graphics gr = CreateGraphics())
                {
                    x += TextRenderer.MeasureText(gr, maskText(textPart), Font, new Size(int.MaxValue, int.MaxValue), formatFlags).Width;
                }
            }

            // Inside a bubble, or in the edited block, the caret moves past the three-pixel inset.
            if(selectableTextBlockStyle == TextBlockStyle.Bubble && textPos.TextBlock is SelectableTextBlock)
            {
                if(textPos.CharIndex > 0 || textPos.TextBlock == editedTextBlock)
                {
                    x += 3;
                }
            }
            
            // At the end of an unedited block the caret goes past the space behind the text, and
            // three more pixels for bubbles, to after the close button.
            if(textPos.CharIndex == textPos.TextBlock.Text.Length)
            {
                if(textPos.TextBlock.MultilineLines.Count > 0 || !multiline)
                {
                    if(textPos.TextBlock != editedTextBlock)
                    {
                        x += textPos.TextBlock.OffsetBehind;

                        if(selectableTextBlockStyle == TextBlockStyle.Bubble && textPos.TextBlock is SelectableTextBlock)
                        {
                            x += 3;
                        }
                    }
                }
            }
            
            // Block-relative x becomes client x: add the block's left edge, subtract the
            // horizontal scroll.
            return new Point(x + textPos.TextBlock.Bounds.Left - firstVisiblePos, y);
        }

        private bool textBlockContainsPosition(TextBlock block, Point position)
        {
            // Multiline: the full Bounds, shifted by the scroll, including parts of the rows
            // outside the block's text.
            if(multiline)
            {
                Rectangle blockRect = block.Bounds;
                blockRect.Y -= VScrollValue;
                return blockRect.Contains(position);
            }
            // Single-line: only x is checked, in content coordinates.
            int x = position.X + firstVisiblePos;

            if(block.Bounds.Left <= x && x <= block.Bounds.Right)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ctrl+Left stop from the caret.
        /// </summary>
        protected TextPosition findDelimiterOnLeft() => findDelimiterOnLeft(selEnd);

        /// <summary>
        /// The Ctrl+Left stop before <paramref name="selEnd"/>.
        /// </summary>
        protected TextPosition findDelimiterOnLeft(TextPosition selEnd)
        {
            // Walks left character by character across blocks. A selectable block is one stop: its
            // start when the caret is inside it, its end when it lies before. In plain text the
            // whitespace or punctuation just left of the caret is skipped, then the walk stops at
            // the start of the word. "foo bar|" stops at 4; "foo |bar" skips the space and reaches
            // the text start, 0.
            bool moveMade = false;
            bool spaceChars = false;
            
            TextPosition foundPos = selEnd;
            
            for(int i = textBlocks.IndexOf(selEnd.TextBlock); i >= 0; i--)
            {
                TextBlock block = textBlocks[i];
                
                if(block is SelectableTextBlock)
                {
                    if(block == selEnd.TextBlock && selEnd.CharIndex == 0)
                    {
                        continue;
                    }
                    
                    foundPos = new TextPosition(block, block == selEnd.TextBlock ? 0 : block.Text.Length);
                    
                    break;
                }
                
                bool loopBroken = false;
                int limit = (block == selEnd.TextBlock) ? System.Math.Min(selEnd.CharIndex - 1, block.Text.Length - 1) : block.Text.Length - 1;
                
                for(int j = limit; j >= 0; j--)
                {
                    // The first character of the first block sets the fallback stop, the text
                    // start.
                    if(j == 0 && i == 0)
                    {
                        foundPos = new TextPosition(block, 0);
                    }
                    
                    bool isLetterOrDigit = System.Char.IsLetterOrDigit(block.Text[j]);
                                            
                    if(char.IsWhiteSpace(block.Text[j]) && spaceChars)
                    {
                        continue;
                    }
                    
                    if(!isLetterOrDigit && moveMade)
                    {
                        continue;
                    }
                    
                    spaceChars = false;
                    
                    if(!isLetterOrDigit)
                    {
                        moveMade = false;
                        
                        // The character just left of the caret is not a stop: whitespace starts
                        // skipping spaces, punctuation starts skipping to a word.
                        if(selEnd.CharIndex == j + 1)
                        {
                            if(System.Char.IsWhiteSpace(block.Text[j]))
                            {
                                spaceChars = true;
                            }
                            else
                            {
                                moveMade = true;
                            }
                            continue;
                        }
                        
                        foundPos = new TextPosition(block, j + 1);
                        loopBroken = true;
                        break;
                    }
                    else if(moveMade)
                    {
                        foundPos = new TextPosition(block, j + 1);
                        loopBroken = true;
                        moveMade = false;
                        break;
                    }
                }
                
                if(loopBroken)
                {
                    break;
                }
            }
            
            return foundPos;
        }

        /// <summary>
        /// Ctrl+Right stop from the caret.
        /// </summary>
        protected TextPosition findDelimiterOnRight() => findDelimiterOnRight(selEnd);

        /// <summary>
        /// The Ctrl+Right stop after <paramref name="selEnd"/>.
        /// </summary>
        protected TextPosition findDelimiterOnRight(TextPosition selEnd)
        {
            // Mirror of findDelimiterOnLeft going right: whitespace after the caret is skipped and
            // the walk stops at the start of the next word. "foo| bar" (caret 3) stops at 4; a
            // caret at 0 also stops at 4.
            bool moveMade = false;
            bool spaceChars = false;
            
            TextPosition foundPos = selEnd;
            
            for(int i = textBlocks.IndexOf(selEnd.TextBlock); i <= textBlocks.Count - 1; i++)
            {
                TextBlock block = textBlocks[i];
                
                if(block is SelectableTextBlock)
                {
                    if(block == selEnd.TextBlock && selEnd.CharIndex == block.Text.Length)
                    {
                        continue;
                    }
                    
                    foundPos = new TextPosition(block, block == selEnd.TextBlock ? block.Text.Length : 0);
                    
                    break;
                }
                
                bool loopBroken = false;
                
                int limit = (block == selEnd.TextBlock) ? System.Math.Min(selEnd.CharIndex, block.Text.Length - 1) : 0;
                
                for(int j = limit; j <= block.Text.Length - 1; j++)
                {
                    // The last character of the last block sets the fallback stop, the end of the
                    // text.
                    if(j == block.Text.Length - 1 && i == textBlocks.Count - 1)
                    {
                        foundPos = new TextPosition(block, block.Text.Length);
                    }
                    
                    bool isLetterOrDigit = System.Char.IsLetterOrDigit(block.Text[j]);
                                            
                    if(char.IsWhiteSpace(block.Text[j]) && spaceChars)
                    {
                        continue;
                    }
                    
                    if(!isLetterOrDigit && moveMade)
                    {
                        continue;
                    }
                    
                    spaceChars = false;
                    
                    if(!isLetterOrDigit)
                    {
                        moveMade = false;
                        
                        if(char.IsWhiteSpace(block.Text[j]))
                        {
                            moveMade = true;
                            spaceChars = true;
                            continue;
                        }
                        
                        // Punctuation right at the caret is stepped over instead of being a stop,
                        // so repeated Ctrl+Right keeps moving.
                        if(areEqualTextPositions(selEnd, new TextPosition(block, j)))
                        {
                            moveMade = true;
                            continue;
                        }

                        foundPos = new TextPosition(block, j);
                        loopBroken = true;
                        break;
                    }
                    else if(moveMade)
                    {
                        foundPos = new TextPosition(block, j);
                        loopBroken = true;
                        moveMade = false;
                        break;
                    }
                }
                
                if(loopBroken)
                {
                    break;
                }
            }
            
            return foundPos;
        }

        /// <summary>
        /// Gets a line index from a character index (position) from a specified textposition.
        /// </summary>
        /// <param name="textPos">Text position to retrieve line index for.</param>
        /// <returns>Line index for <paramref name="textPos"/>.</returns>
        private int getLineIndexFromTextPos(TextPosition textPos)
        {
            // Finds the row holding an offset from the cumulative row lengths. Rows "abc " and
            // "def", offset 4: normally row 1, since 4 > 4 fails; with showCursorAtLineEnd, 4 >= 4
            // gives row 0.
            int charsSum = 0;
            for(int i = 0; i < textPos.TextBlock.MultilineLines.Count; i++)
            {
                charsSum += textPos.TextBlock.MultilineLines[i].Text.Length;

                if( !showCursorAtLineEnd &&
                    (charsSum > textPos.CharIndex ||
                    charsSum == textPos.TextBlock.Text.Length ||
                    (charsSum == textPos.CharIndex && isSpecialChar(textPos))) ||
                    (showCursorAtLineEnd && charsSum >= textPos.CharIndex)
                  )
                {
                    return i;
                }
                // Line-break characters after a row count towards the next row's start.
                charsSum += textPos.TextBlock.MultilineLines[i].NewLineLengthAfter;
            }

            // -1 when the block has no lines.
            return -1;
        }
        
        /// <summary>
        /// Gets a first character index (position) for specifiec line index in specified textblock.
        /// </summary>
        /// <param name="block">TextBlock to be searched for line start position.</param>
        /// <param name="lineIndex">Index of a line to get start position for.</param>
        /// <returns>Character index (position) of a first character of <paramref name="lineIndex"/>.</returns>
        private int getLineStartCharIndex(TextBlock block, int lineIndex)
        {
            int charIndex = 0;
            for(int i = 0; i < lineIndex; i++)
            {
                // Rows "abc" with a two-character break and "def": row 1 starts at 3 + 2 = 5.
                charIndex += block.MultilineLines[i].Text.Length + block.MultilineLines[i].NewLineLengthAfter;
            }
            return charIndex;
        }

        /// <summary>
        /// Calculates an array of <see cref="Line">Lines</see> for <see cref="TextBlock"/> and the other specified parameters.
        /// </summary>
        /// <param name="gr">Graphics.</param>
        /// <param name="block">Textblock which hold text to be split into lines.</param>
        /// <param name="firstLineSpace">Available room for first line.</param>
        /// <param name="firstLineOffset">Space in pixels that is offseted from the begin of first line.</param>
        /// <returns>List of lines that represent TextBlock Text fitted to given parameters.</returns>
        private List<Line> getLines(Graphics gr, TextBlock block, int clientWidth, int firstLineSpace, int firstLineOffset, int lineOffset, int lastLineOffsetBehind)
        {
            string blockText = block.Text;
            var lines = new List<Line>();
            
            // An empty block gets one empty line at the first-line offset.
            if(blockText.Length == 0)
            {
                lines.Add(new Line("", 0, lines.Count == 0 ? firstLineOffset : lineOffset));
                return lines;
            }

            int blockWidth = 1;
            bool measured = false;
            
            // Selectable blocks are not broken when they fit the full width with their offsets,
            // the space behind and 5 pixels; the cached width is reused when the text is
            // unchanged.
            if(block is SelectableTextBlock)
            {
                if(block.MultilineLines.Count == 1 && block.MultilineLines[0].Text == blockText)
                {
                    blockWidth = block.MultilineLines[0].TextWidth;
                }
                else
                {
                    blockWidth = System.Windows.Forms.TextRenderer.MeasureText(gr, maskText(blockText), Font, new Size(int.MaxValue, int.MaxValue), formatFlags).Width;
                    measured = true;
                }

                if(blockWidth + firstLineOffset + lastLineOffsetBehind + 5 <= clientWidth)
                {
                    lines.Add(new Line(blockText, blockWidth, firstLineOffset));
                    return lines;
                }
            }
            
            // Line breaks are counted at Environment.NewLine's length, the form unifyNewLines
            // stores them in.
            int newLineLength = System.Environment.NewLine.Length;

            // The text is split at '\r' and each paragraph trimmed of '\n', so each paragraph is
            // one hard line.
            var paragraphs = blockText.Split(new[] { '\r' });
            
            for(int paragraphIndex = 0; paragraphIndex < paragraphs.Length; paragraphIndex++)
            {
                string paragraph = paragraphs[paragraphIndex].Trim(new[] { '\n' });

                if(!measured)
                {
                    // Width is estimated from at most 512 characters, scaled linearly: 2000
                    // characters whose first 512 measure 3072 px are estimated at 2000 * 3072 /
                    // 512 = 12000 px.
                    int paragraphWidth = System.Windows.Forms.TextRenderer.MeasureText(gr, maskText(paragraph.Length > 512 ? paragraph.Substring(0, 512) : paragraph), Font, new Size(int.MaxValue, int.MaxValue), formatFlags).Width;
                    int estimatedPartWidth = Math.Min(paragraph.Length, 512);
                    blockWidth = estimatedPartWidth == paragraph.Length ? paragraphWidth : paragraph.Length * paragraphWidth / estimatedPartWidth;
                }
                
                // A paragraph of zero width is empty; it becomes one empty line that ends with a
                // break when the text holds more.
                if(blockWidth == 0)
                {
                    Line emptyLine = new Line(paragraph, 0);
                    emptyLine.EndsWithNewLine = blockText.Length > paragraph.Length;
                    emptyLine.NewLineLengthAfter = emptyLine.EndsWithNewLine ? newLineLength : 0;
                    
                    lines.Add(emptyLine);
                }
                else
                {
                    var processedCharsCount = 0;
                    bool firstLineInBlock = false;
                    bool newlineSignalsEndOfLines;

                    do
                    {
                        newlineSignalsEndOfLines = false;
                        
                        // The block's first line uses the space left in the current row; later
                        // lines use the full width.
                        var spaceToTest = lines.Count == 0 && !firstLineInBlock ? firstLineSpace : clientWidth;
                        
                        // No space left stops the loop, which could otherwise produce empty lines
                        // forever.
                        if(spaceToTest <= 0) // Fix for endless loop
                        {
                            break;
                        }

                        string paragraphToCheck = paragraph.Substring(processedCharsCount);
                        
                        // Estimated characters that fit, from the average width: 300 px for 100
                        // characters of 1200 px gives 25, capped to the last index.
                        int estimatedChar = System.Math.Min(spaceToTest * paragraph.Length / blockWidth, paragraphToCheck.Length - 1);
                        
                        Line line = getLine(gr, paragraphToCheck, block is SelectableTextBlock, estimatedChar, spaceToTest, clientWidth, lines.Count == 0 ? firstLineOffset : lineOffset, lineOffset);
                        
                        if(!String.IsNullOrEmpty(line.Text))
                        {
                            // The paragraph's last piece is retried with the space behind
                            // reserved; the result is taken when it still holds text.
                            if(processedCharsCount + line.Text.Length >= paragraph.Length && lineOffset != lastLineOffsetBehind)
                            {
                                Line testLine = getLine(gr, paragraphToCheck, block is SelectableTextBlock, estimatedChar, spaceToTest, clientWidth, lines.Count == 0 ? firstLineOffset : lineOffset, lastLineOffsetBehind);

                                if(!String.IsNullOrEmpty(testLine.Text))
                                {
                                    line = testLine;
                                }
                            }
                            
                            processedCharsCount += line.Text.Length;
                            // The paragraph's last line ends with a break if more paragraphs
                            // follow or the text ends with '\r'.
                            if(processedCharsCount >= paragraph.Length)
                            {
                                line.EndsWithNewLine = paragraphIndex < paragraphs.Length - 1 || blockText.EndsWith("\r");
                                line.NewLineLengthAfter = line.EndsWithNewLine ? newLineLength : 0;
                                newlineSignalsEndOfLines = true;
                            }

                            lines.Add(line);
                        }
                        else if( processedCharsCount >= paragraph.Length || firstLineInBlock )
                        {
                            // An empty result ends the paragraph when nothing is left, or when the
                            // retry at full width also gave nothing.
                            newlineSignalsEndOfLines = true;
                        }
                        else
                        {
                            // Nothing fit in the rest of the row: one retry with the full width,
                            // as the block's lines will start on a new row.
                            firstLineInBlock = true;
                        }
                    }
                    while(!newlineSignalsEndOfLines);
                }
            }
            
            if(lines.Count == 0)
            {
                lines.Add(new Line("", 0));
            }
            
            return lines;
        }

        /// <summary>
        /// Calculates a single <see cref="Line"/>.
        /// </summary>
        /// <param name="gr">Graphics.</param>
        /// <param name="text">Text to be accounted.</param>
        /// <param name="estimatedChar">Suggested index of the last character in line in the available place. Estimation helps to decrease number of steps at calculating.</param>
        /// <param name="spaceToTest">Available room for measured line.</param>
        /// <returns>Measured line.</returns>
        private Line getLine(Graphics gr, string text, bool isSelectableBlock, int estimatedChar, int spaceToTest, int clientWidth, int offset, int offsetBehind)
        {
            // Two phases: move the estimate back to a word end until the prefix fits, then grow
            // word by word while it still fits.
            estimatedChar = Math.Max(0, Math.Min(estimatedChar, text.Length - 1));
            
            int lineWidth;
            string lineText;
            
            do
            {
                bool skippingStarted = false;
                // Moves back from the estimate over the word it is in, then over the non-word
                // characters before it, stopping on the previous word's last character. "hello
                // world" with estimate 8 walks back to 4, giving "hello".
                while(estimatedChar >= 0)
                {
                    char ch = text[estimatedChar];
                    bool isBlockChar = System.Char.IsLetterOrDigit(ch) || System.Char.IsSymbol(ch);
                    
                    if(isBlockChar)
                    {
                        if(skippingStarted)
                        {
                            break;
                        }
                        estimatedChar--;
                    }
                    else
                    {
                        estimatedChar--;
                        skippingStarted = true;
                    }
                }
                
                lineText = estimatedChar >= 0 ? text.Substring(0, estimatedChar + 1) : string.Empty;
                lineWidth = System.Windows.Forms.TextRenderer.MeasureText(gr, maskText(lineText), Font, new Size(int.MaxValue, int.MaxValue), formatFlags).Width;
            }
            while(lineWidth > spaceToTest - offset - offsetBehind && estimatedChar > 0);

            int i = estimatedChar + 1;
            int prevLineWidth = lineWidth;
            string prevLineText = lineText;
            
            for(; i < text.Length; i++)
            {
                var ch = text[i];
                
                var isLast = i == text.Length - 1;
                var isBlockChar = System.Char.IsLetterOrDigit(ch) || System.Char.IsSymbol(ch);
                
                // Growth checks at each non-word character and at the last character. Inside
                // selectable blocks '@' and '.' count as word characters, so no break is made at
                // them.
                if (isLast || (!isBlockChar && !(isSelectableBlock && (ch == '@' || ch == '.'))))
                {
                    bool skipNonBlockChars = false;
                    
                    // At a non-word character, the prefix before it is accepted if it fits, and
                    // following non-alphanumeric characters are skipped.
                    if(!isBlockChar)
                    {
                        string tmpPartText = text.Substring(0, i);

                        if(prevLineText != tmpPartText)
                        {
                            int tmpWidth = System.Windows.Forms.TextRenderer.MeasureText(gr, maskText(tmpPartText), Font, new Size(int.MaxValue, int.MaxValue), formatFlags).Width;
                            if(tmpWidth + offset + offsetBehind < spaceToTest)
                            {
                                prevLineWidth = tmpWidth;
                                prevLineText = tmpPartText;
                                
                                i++;
                                for(; i < text.Length; i++)
                                {
                                    if(System.Char.IsLetterOrDigit(text[i]))
                                    {
                                        break;
                                    }
                                    skipNonBlockChars = true;
                                }
                                i--;
                            }
                        }
                    }
                    
                    isLast = i == text.Length - 1;
                    
                    string partText = text.Substring(0, i + 1);
                    int partWidth = System.Windows.Forms.TextRenderer.MeasureText(gr, maskText(partText), Font, new Size(int.MaxValue, int.MaxValue), formatFlags).Width;
                    
                    // Too wide: the last prefix that fit is returned. If nothing fit yet and the
                    // row is the full width, a word wider than the row is cut mid-word where it
                    // stops fitting.
                    if(partWidth + offset + offsetBehind > spaceToTest)
                    {
                        if(prevLineWidth > 0 || spaceToTest < clientWidth)
                        {
                            return new Line(prevLineText, prevLineWidth, offset);
                        }
                        else
                        {
                            if(partWidth - prevLineWidth > clientWidth || (skipNonBlockChars && !isLast))
                            {
                                string testPart = partText.Substring(prevLineText.Length);
                                int charIndex = System.Math.Max(getCharIndexInString(gr, testPart, (clientWidth - prevLineWidth) - offset - offsetBehind) - 1, 0);
                                return new Line(prevLineText + testPart.Substring(0, charIndex), (clientWidth - offset - offsetBehind), offset);
                            }
                        }
                    }
                    else if (isLast)
                    {
                        // The remaining text fits entirely.
                        return new Line(partText, partWidth, offset);
                    }
                    else
                    {
                        prevLineWidth = partWidth;
                        prevLineText = partText;
                    }
                }
            }
            
            // No break was found: the default Line, with null text, which callers treat as empty
            // through IsNullOrEmpty.
            return new Line();
        }
        
        private int getCharIndexInString(Graphics gr, string text, int pos)
        {
            // Maps a pixel x to an offset with no right-to-left ranges.
            return RtlTextUtils.GetCharIndexInString(Font, text, pos);
        }
        
        private int getCharIndexInString(Graphics gr, TextBlock textBlock, int pos)
        {
            // A block's text is measured from the block's absolute start, so right-to-left ranges
            // line up.
            return getCharIndexInString(gr, textBlock.Text, getAbsoluteCharIndexFromTextPosition(new TextPosition(textBlock, 0)), pos);
        }
        
        private int getCharIndexInString(Graphics gr, string text, int rangesOffset, int pos)
        {
            // rangesOffset places text within the whole text, so the right-to-left ranges apply at
            // the right positions.
            return RtlTextUtils.GetCharIndexInString(null, Font, rtlRanges, text, rangesOffset, pos);
        }

        /// <summary>
        /// Moves the caret one step (or one word) to the right, optionally extending the selection.
        /// </summary>
        /// <param name="shift">If true, selection is extended.</param>
        /// <param name="ctrl">If true, caret moves by words.</param>
        private void moveRight(bool shift, bool ctrl)
        {
            // The old ends are kept so SelectionChanged is raised only on a real change.
            TextPosition oldSelEnd = selEnd;
            TextPosition oldSelStart = selStart;
            
            // In the edited block the caret moves within that block only.
            if(selEnd.TextBlock == selStart.TextBlock && selStart.TextBlock == editedTextBlock)
            {
                if(selEnd.CharIndex < selEnd.TextBlock.Text.Length)
                {
                    selEnd.CharIndex = Math.Min(selEnd.CharIndex + getCharacterStep(selEnd, true), selEnd.TextBlock.Text.Length);
                }
            }
            else if(selectedTextBlocks.Contains(selEnd.TextBlock) && selEnd.TextBlock is SelectableTextBlock && !shift)
            {
                // A selected whole block without Shift: the caret goes to its end and the
                // selection collapses there.
                selEnd.CharIndex = selEnd.TextBlock.Text.Length;
            }
            else if(selEnd.CharIndex < selEnd.TextBlock.Text.Length)
            {
                // Inside a selectable block, one press jumps to its end; such blocks are single
                // units.
                if(selEnd.TextBlock is SelectableTextBlock)
                {
                    selEnd.CharIndex = selEnd.TextBlock.Text.Length;
                }
                else if(ctrl)
                {
                    selEnd = findDelimiterOnRight();
                }
                else
                {
                    // One step covers a line break or a surrogate pair, never half of either.
                    selEnd.CharIndex = Math.Min(selEnd.CharIndex + getCharacterStep(selEnd, true), selEnd.TextBlock.Text.Length);
                }
            }
            else
            {
                // At a block end the caret enters the next block: past a selectable block to its
                // end, or one step into a plain block. At the last block's end nothing moves.
                int blockIndex = textBlocks.IndexOf(selEnd.TextBlock);
                if(blockIndex < textBlocks.Count - 1)
                {
                    TextBlock nextBlock = textBlocks[blockIndex + 1];
                    if(nextBlock is SelectableTextBlock)
                    {
                        selEnd = new TextPosition(nextBlock, nextBlock.Text.Length);
                    }
                    else if(ctrl)
                    {
                        selEnd = findDelimiterOnRight();
                    }
                    else
                    {
                        selEnd = new TextPosition(nextBlock, 0);
                        // The end of one block and the start of the next are the same place, so
                        // one step over a block boundary also moves past the next block's first
                        // character. From "ab|" into "cd" the caret lands at ("cd", 1).
                        selEnd.CharIndex = Math.Min(nextBlock.Text.Length, getCharacterStep(selEnd, true));
                    }
                }
            }
            
            if(!shift)
            {
                selStart = selEnd;
            }
            
            showCursorAtLineEnd = false;
            // The caret scrolls into view after every move.
            scrollToCaret();
            
            if(oldSelEnd != selEnd || oldSelStart != selStart)
            {
                selectionChanged();
            }
        }

        /// <summary>
        /// Moves the caret one step (or one word) to the left, optionally extending the selection.
        /// </summary>
        /// <param name="shift">If true, selection is extended.</param>
        /// <param name="ctrl">If true, caret moves by words.</param>
        private void moveLeft(bool shift, bool ctrl)
        {
            // Old ends for the change check.
            TextPosition oldSelEnd = selEnd;
            TextPosition oldSelStart = selStart;
            
            // In the edited block the caret moves within that block only.
            if(selEnd.TextBlock == selStart.TextBlock && selStart.TextBlock == editedTextBlock)
            {
                if(selEnd.CharIndex > 0)
                {
                    selEnd.CharIndex = Math.Max(selEnd.CharIndex - getCharacterStep(selEnd, false), 0);
                }
            }
            else if(selectedTextBlocks.Contains(selStart.TextBlock) && selEnd.TextBlock is SelectableTextBlock && !shift)
            {
                // A selected whole block without Shift: the caret goes to its start.
                selEnd.CharIndex = 0;
            }
            else if(selEnd.CharIndex > 0)
            {
                if(selEnd.TextBlock is SelectableTextBlock)
                {
                    // Inside a selectable block, one press jumps to its start.
                    selEnd.CharIndex = 0;
                }
                else if(ctrl)
                {
                    selEnd = findDelimiterOnLeft();
                }
                else
                {
                    selEnd.CharIndex = Math.Max(selEnd.CharIndex - getCharacterStep(selEnd, false), 0);
                }
            }
            else
            {
                // At a block start the caret enters the previous block: before a selectable block
                // to its start, or one step back from the end of a plain block. ("cd", 0) after
                // "ab" becomes ("ab", 1).
                int blockIndex = textBlocks.IndexOf(selEnd.TextBlock);
                if(blockIndex > 0)
                {
                    TextBlock previousBlock = textBlocks[blockIndex - 1];
                    if(previousBlock is SelectableTextBlock)
                    {
                        selEnd = new TextPosition(previousBlock, 0);
                    }
                    else if(ctrl)
                    {
                        selEnd = findDelimiterOnLeft();
                    }
                    else
                    {
                        selEnd = new TextPosition(previousBlock, previousBlock.Text.Length);
                        selEnd.CharIndex = Math.Max(previousBlock.Text.Length - getCharacterStep(selEnd, false), 0);
                    }
                }
            }
            
            if(!shift)
            {
                selStart = selEnd;
            }
            
            showCursorAtLineEnd = false;
            scrollToCaret();
            
            if(oldSelEnd != selEnd || oldSelStart != selStart)
            {
                selectionChanged();
            }
        }

        /// <summary>
        /// Moves the caret up by the given number of lines.
        /// </summary>
        /// <param name="shift">If true, selection is extended.</param>
        /// <param name="linesCount">Number of lines to move.</param>
        private void moveUp(bool shift, int linesCount)
        {
            // Up does nothing while a block is being edited.
            if(selEnd.TextBlock == selStart.TextBlock && selStart.TextBlock == editedTextBlock)
            {
                return;
            }
            
            // When a single selectable block is selected forwards, its end becomes the anchor, so
            // Shift+Up keeps the whole block selected.
            TextPosition anchor = selStart;
            if(selEnd.TextBlock == selStart.TextBlock && selEnd.TextBlock is SelectableTextBlock && selEnd.CharIndex > selStart.CharIndex)
            {
                anchor = selEnd;
            }
            
            TextPosition oldSelEnd = selEnd;
            TextPosition oldSelStart = selStart;
            
            Point caretPos = getPosFromTextPos(selEnd);
            // Current row from the caret's Y plus the scroll: Y 20 with scroll 34 and lineHeight
            // 17 gives row 3. Row 0 cannot move up.
            int currentLine = ((scrollbar.Visible ? scrollbar.Value : 0) + caretPos.Y) / lineHeight;
            
            if(currentLine > 0)
            {
                bool isFirstBlockOnLine, isLastBlockOnLine;
                // The target point is half a row above the row linesCount up, at the caret's x.
                selEnd = getTextPositionAtLocation(new Point(caretPos.X, caretPos.Y - lineHeight * (linesCount - 1) - lineHeight / 2), out isFirstBlockOnLine, out isLastBlockOnLine);
                
                if(selEnd.TextBlock is SelectableTextBlock)
                {
                    // A selectable target snaps to its nearer edge; with Shift, the last block of
                    // a row takes its start.
                    if(caretPos.X - selEnd.TextBlock.Bounds.Left > selEnd.TextBlock.Bounds.Right - caretPos.X && (!shift || !isLastBlockOnLine))
                    {
                        selEnd.CharIndex = selEnd.TextBlock.Text.Length;
                    }
                    else
                    {
                        selEnd.CharIndex = 0;
                    }
                }
                
                // If the target lies above the padding, the view scrolls up by the rows moved.
                if(caretPos.Y - lineHeight * linesCount < textPadding.Top)
                {
                    scrollbar.Value = Math.Max(scrollbar.Value - lineHeight * linesCount, 0);
                }
                
                if(!shift)
                {
                    selStart = selEnd;
                }
                else
                {
                    selStart = anchor;
                }
                
                if(oldSelEnd != selEnd || oldSelStart != selStart)
                {
                    selectionChanged();
                }
            }
        }

        /// <summary>
        /// Moves the caret down by the given number of lines.
        /// </summary>
        /// <param name="shift">If true, selection is extended.</param>
        /// <param name="linesCount">Number of lines to move.</param>
        private void moveDown(bool shift, int linesCount)
        {
            // Down does nothing while a block is being edited.
            if(selEnd.TextBlock == selStart.TextBlock && selStart.TextBlock == editedTextBlock)
            {
                return;
            }
            
            // For a single block selected backwards, its start becomes the anchor.
            TextPosition anchor = selStart;
            if(selEnd.TextBlock == selStart.TextBlock && selEnd.TextBlock is SelectableTextBlock && selEnd.CharIndex < selStart.CharIndex)
            {
                anchor = selEnd;
            }
            
            TextPosition oldSelEnd = selEnd;
            TextPosition oldSelStart = selStart;
            
            Point caretPos = getPosFromTextPos(selEnd);
            // Rows in the whole content: Height plus the scrollable range, divided by lineHeight.
            // Height 72, Maximum 110, LargeChange 72: (72 + 39) / 17 = 6.
            int totalLines = (Height + (scrollbar.Visible ? scrollbar.Maximum - scrollbar.LargeChange + 1 : 0)) / lineHeight;
            int currentLine = ((scrollbar.Visible ? scrollbar.Value : 0) + caretPos.Y) / lineHeight;
            
            if(currentLine < totalLines - 1)
            {
                bool isFirstBlockOnLine, isLastBlockOnLine;
                // The target point is half a row below the row linesCount down.
                selEnd = getTextPositionAtLocation(new Point(caretPos.X, caretPos.Y + (int)(0.5 * lineHeight + lineHeight * linesCount)), out isFirstBlockOnLine, out isLastBlockOnLine);
                
                if(selEnd.TextBlock is SelectableTextBlock)
                {
                    // A selectable target snaps to its nearer edge; with Shift, the first block of
                    // a row takes its end.
                    if(caretPos.X - selEnd.TextBlock.Bounds.Left < selEnd.TextBlock.Bounds.Right - caretPos.X && (!shift || !isFirstBlockOnLine))
                    {
                        selEnd.CharIndex = 0;
                    }
                    else
                    {
                        selEnd.CharIndex = selEnd.TextBlock.Text.Length;
                    }
                }
                
                // If the target row would end below the box, the view scrolls down, clamped to the
                // last page.
                if(caretPos.Y + (linesCount + 1) * lineHeight > Height)
                {
                    scrollbar.Value = Math.Min(scrollbar.Value + lineHeight * linesCount, scrollbar.Maximum - scrollbar.LargeChange + 1);
                }
                
                if(!shift)
                {
                    selStart = selEnd;
                }
                else
                {
                    selStart = anchor;
                }
                
                if(oldSelEnd != selEnd || oldSelStart != selStart)
                {
                    selectionChanged();
                }
            }
        }

        /// <summary>
        /// Extends the selection up to the given location.
        /// </summary>
        /// <param name="pos">Point coordinates.</param>
        private void makeSelection(Point pos)
        {
            // The drag end under the pointer; nothing changes when it is the current end.
            TextPosition newEnd = getTextPositionAtLocation(pos);
            
            if(selEnd != newEnd)
            {
                // A selectable block is included whole: the end goes to its start or its end,
                // depending on the direction from the anchor.
                if(newEnd.TextBlock is SelectableTextBlock)
                {
                    int startBlockIndex = textBlocks.IndexOf(selStart.TextBlock);
                    int newEndBlockIndex = textBlocks.IndexOf(newEnd.TextBlock);
                    
                    if(newEndBlockIndex == startBlockIndex)
                    {
                        // Within the anchor's block, the end goes to the block's end when the
                        // anchor is at its start or the pointer is right of it, otherwise to its
                        // start.
                        newEnd.CharIndex = (selStart.CharIndex <= 0 || pos.X >= selStart.TextBlock.Bounds.Right) ? newEnd.TextBlock.Text.Length : 0;
                    }
                    else if(newEndBlockIndex > startBlockIndex)
                    {
                        newEnd.CharIndex = newEnd.TextBlock.Text.Length;
                    }
                    else
                    {
                        newEnd.CharIndex = 0;
                    }
                }
                
                // Double-click drags widen to whole words; the view follows the caret.
                setSelection(selStart, newEnd, selectingTextAfterDoubleClick);
                scrollToTextPos(selEnd);
            }
        }

        /// <summary>
        /// Extends the selection up to the given location, staying inside the current text block.
        /// </summary>
        /// <param name="pos">Point coordinates.</param>
        private void makeSelectionWithLimitToCurrentTextBlock(Point pos)
        {
            TextPosition newEnd = getTextPositionAtLocation(pos);
            
            if(selEnd != newEnd)
            {
                // Drag selection is clamped to the current block: further left clamps to its
                // start, further right to its end.
                if(textBlocks.IndexOf(newEnd.TextBlock) < textBlocks.IndexOf(selEnd.TextBlock))
                {
                    newEnd = new TextPosition(selEnd.TextBlock, 0);
                }
                else if(textBlocks.IndexOf(newEnd.TextBlock) > textBlocks.IndexOf(selEnd.TextBlock))
                {
                    newEnd = new TextPosition(selEnd.TextBlock, selEnd.TextBlock.Text.Length);
                }
                
                setSelection(selStart, newEnd, selectingTextAfterDoubleClick);
                scrollToTextPos(selEnd);
            }
        }

        /// <summary>
        /// Scrolls the content so that the given text position is visible.
        /// </summary>
        /// <param name="textPos">Text position to scroll to.</param>
        private void scrollToTextPos(TextPosition textPos)
        {
            Point pos = getPosFromTextPos(textPos);
            
            if(multiline)
            {
                // Multiline: whole-row scrolling. pos.Y -5 with top padding 0 and lineHeight 17
                // scrolls (5 / 17 + 1) * 17 = 17 px up.
                if(pos.Y <= textPadding.Top && scrollbar.Visible)
                {
                    int vertScroll = ((textPadding.Top - pos.Y) / lineHeight + 1) * lineHeight;
                    scrollbar.Value = Math.Max(0, scrollbar.Value - vertScroll);
                }
                else if(pos.Y + lineHeight >= Height && scrollbar.Visible)
                {
                    // Scrolling down is clamped at Maximum - LargeChange, the last page.
                    int vertScroll = ((pos.Y + lineHeight - Height) / lineHeight + 1) * lineHeight;
                    scrollbar.Value = Math.Min(scrollbar.Maximum - scrollbar.LargeChange, scrollbar.Value + vertScroll);
                }
            }
            else
            {
                if(pos.X <= textPadding.Left)
                {
                    // Single-line: at least 50 px at a time, so the view does not creep a few
                    // pixels per character; left is clamped at 0.
                    firstVisiblePos = Math.Max(firstVisiblePos - Math.Max(50, textPadding.Left - pos.X), 0);
                }
                else if(pos.X >= Width - textPadding.Horizontal)
                {
                    // Right is clamped so the last block's right edge stops at the right padding.
                    firstVisiblePos = Math.Min(firstVisiblePos + Math.Max(50, pos.X - Width + textPadding.Horizontal), textBlocks[textBlocks.Count - 1].Bounds.Right - Width + textPadding.Horizontal);
                }
            }
        }

        /// <summary>
        /// Ends editing of a selectable text block.
        /// </summary>
        /// <param name="revertChanges">If true, original text of the block is restored.</param>
        private void cancelEdit(bool revertChanges)
        {
            if(editedTextBlock != null)
            {
                // Escape passes true and restores the original text; Enter passes false and keeps
                // the edit.
                if(revertChanges)
                {
                    editedTextBlock.Text = originalEditedTextBlockText;
                }
                
                doLayout();
                updateText();
                
                // The block ends up selected whole, then edit mode ends.
                setSelection(new TextPosition(editedTextBlock, 0), new TextPosition(editedTextBlock, editedTextBlock.Text.Length));
                editedTextBlock = null;
                Invalidate();
            }
        }

        /// <summary>
        /// Deletes the next character or the selected text.
        /// </summary>
        private void delete()
        {
            if(selEnd == selStart)
            {
                // Whether the end of the text was in view, so the view stays pinned to the end.
                bool lastCharVisible = isLastCharVisible();
                
                deleteNextChar(selStart);
                // The deletion can leave two plain blocks side by side, so they are merged before
                // layout.
                mergeTextBlocks(textBlocks);
                doLayout();
                
                if(lastCharVisible)
                {
                    ScrollToEnd(false);
                }
                
                Invalidate();
                selectionChanged();
                updateText();
            }
            else
            {
                deleteSelected();
            }
        }

        /// <summary>
        /// Deletes a character (or a whole selectable block) following the given position.
        /// </summary>
        /// <param name="textPos">Text position to delete from.</param>
        private void deleteNextChar(TextPosition textPos)
        {
            // In the edited block one step is removed within the block only; at its end nothing is
            // removed.
            if(textPos.TextBlock == editedTextBlock)
            {
                if(textPos.CharIndex < textPos.TextBlock.Text.Length)
                {
                    int step = getCharacterStep(textPos, true);
                    textPos.TextBlock.Text = textPos.TextBlock.Text.Remove(textPos.CharIndex, step);
                    OnTextDelete(textPos, step);
                }
                return;
            }
            
            int blockIndex = textBlocks.IndexOf(textPos.TextBlock);
            
            // A caret on an unedited selectable block deletes the block whole, moves the caret
            // after the previous block, and removes the separator that followed.
            if(textPos.TextBlock is SelectableTextBlock)
            {
                TextBlocksRemove(textPos.TextBlock);
                setSelectionAfterTextBlockRemove(blockIndex);
                removeSeparator(selStart);
            }
            else
            {
                // Plain text: one step, which may reach into following blocks when the caret is at
                // the block's end.
                int step = getCharacterStep(textPos, true);
                
                if(textPos.CharIndex + step <= textPos.TextBlock.Text.Length)
                {
                    deleteRange(textPos, new TextPosition(textPos.TextBlock, textPos.CharIndex + step));
                }
                else
                {
                    // Trace: caret at the end of "ab" with step 1 gives 1 remaining; next block
                    // "cd": charsSum 2 >= 1, so deleteRange from ("ab", 2) to ("cd", 1) removes
                    // 'c'. A selectable block reached this way is removed whole.
                    int remainingChars = textPos.CharIndex + step - textPos.TextBlock.Text.Length;
                    int charsSum = 0;
                    int previousCharsSum = 0;
                    
                    for(int i = blockIndex + 1; i < textBlocks.Count; i++)
                    {
                        charsSum += textBlocks[i].Text.Length;
                        
                        if(charsSum >= remainingChars)
                        {
                            if(textBlocks[i] is SelectableTextBlock)
                            {
                                TextBlocksRemoveAt(i);
                                setSelectionAfterTextBlockRemove(i);
                                removeSeparator(selStart);
                                break;
                            }
                            
                            deleteRange(textPos, new TextPosition(textBlocks[i], charsSum - textBlocks[i].Text.Length - previousCharsSum + remainingChars));
                            break;
                        }
                        
                        previousCharsSum += textBlocks[i].Text.Length;
                    }
                }
            }
            
            // The list must not drain.
            if(textBlocks.Count == 0)
            {
                TextBlocksAdd(new PlainTextBlock());
                selStart = selEnd = new TextPosition(textBlocks[0], 0);
            }
        }

        /// <summary>
        /// Deletes selected text and stores an undo record if needed.
        /// </summary>
        protected void deleteSelectedwithUndo()
        {
            // An undo step is stored first when one is due; the deletion itself follows.
            if(shouldSetUndo())
            {
                setUndo();
            }
            deleteSelected();
        }

        /// <summary>
        /// Deletes selected text.
        /// </summary>
        protected void deleteSelected()
        {
            // An empty selection deletes nothing.
            if(selEnd == selStart)
            {
                return;
            }
            
            // Whether the end was in view, so the view stays pinned to the end.
            bool lastCharVisible = isLastCharVisible();
            
            deleteRange(selStart, selEnd);
            doLayout();
            
            if(lastCharVisible)
            {
                ScrollToEnd(false);
            }
            
            Invalidate();
            selectionChanged();
            updateText();
        }

        /// <summary>
        /// Deletes text between two text positions.
        /// </summary>
        /// <param name="start">First boundary.</param>
        /// <param name="end">Second boundary.</param>
        protected void deleteRange(TextPosition start, TextPosition end)
        {
            // Either argument order works; positions in blocks not in the list do nothing.
            int startBlockIndex = textBlocks.IndexOf(start.TextBlock);
            int endBlockIndex = textBlocks.IndexOf(end.TextBlock);
            
            if(startBlockIndex < 0 || endBlockIndex < 0)
            {
                return;
            }
            
            // Blocks strictly between the ends are removed, from the higher index down so the
            // lower indexes stay valid.
            for(int i = Math.Max(startBlockIndex, endBlockIndex) - 1; i > Math.Min(startBlockIndex, endBlockIndex); i--)
            {
                TextBlocksRemoveAt(i);
            }
            
            if(textBlocks.Count == 0)
            {
                TextBlocksAdd(new PlainTextBlock());
                selEnd = selStart = new TextPosition(textBlocks[0], 0);
                return;
            }
            
            bool removeSeparatorAfter = false;
            TextPosition newCaretPos;
            bool setCaret = false;
            
            if(startBlockIndex == endBlockIndex)
            {
                // Same block: the text between the two offsets is cut. A selectable block partly
                // cut in a rich box also loses the separator after it.
                int fromIndex = Math.Min(start.CharIndex, end.CharIndex);
                int toIndex = Math.Max(start.CharIndex, end.CharIndex);
                
                start.TextBlock.Text = start.TextBlock.Text.Substring(0, fromIndex) + start.TextBlock.Text.Substring(toIndex);
                OnTextDelete(start, toIndex - fromIndex);
                
                newCaretPos = new TextPosition(start.TextBlock, fromIndex);
                setCaret = true;
                
                if(!IsPlainTextBox && start.TextBlock is SelectableTextBlock)
                {
                    removeSeparatorAfter = true;
                }
            }
            else if(startBlockIndex < endBlockIndex)
            {
                // Forward across blocks: the end block keeps its tail, the start block its head.
                // ("abc", 1) to ("xyz", 2) leaves "a" and "z".
                int oldLength = end.TextBlock.Text.Length;
                end.TextBlock.Text = end.TextBlock.Text.Substring(end.CharIndex);
                OnTextDelete(new TextPosition(end.TextBlock, 0), oldLength - end.TextBlock.Text.Length);
                
                oldLength = start.TextBlock.Text.Length;
                start.TextBlock.Text = start.TextBlock.Text.Substring(0, start.CharIndex);
                OnTextDelete(start, oldLength - start.TextBlock.Text.Length);
                
                newCaretPos = start;
                setCaret = true;
            }
            else
            {
                // Backward across blocks: the same with the roles swapped; the caret goes to end.
                int oldLength = start.TextBlock.Text.Length;
                start.TextBlock.Text = start.TextBlock.Text.Substring(start.CharIndex);
                OnTextDelete(new TextPosition(start.TextBlock, 0), oldLength - start.TextBlock.Text.Length);
                
                oldLength = end.TextBlock.Text.Length;
                end.TextBlock.Text = end.TextBlock.Text.Substring(0, end.CharIndex);
                OnTextDelete(end, oldLength - end.TextBlock.Text.Length);
                
                newCaretPos = end;
                setCaret = true;
            }
            
            // Selectable blocks emptied at either end are removed, unless both ends are in the
            // edited block; the caret then goes after the previous block instead of the cut point.
            if(start.TextBlock != editedTextBlock || end.TextBlock != editedTextBlock)
            {
                int removedBlockIndex = -1;
                
                if(start.TextBlock.Text.Length == 0 && start.TextBlock is SelectableTextBlock)
                {
                    removedBlockIndex = startBlockIndex;
                    TextBlocksRemove(start.TextBlock);
                }
                
                if(end.TextBlock.Text.Length == 0 && end.TextBlock is SelectableTextBlock)
                {
                    removedBlockIndex = endBlockIndex;
                    TextBlocksRemove(end.TextBlock);
                }
                
                if(removedBlockIndex >= 0)
                {
                    setSelectionAfterTextBlockRemove(removedBlockIndex);
                    setCaret = false;
                }
            }
            
            if(setCaret)
            {
                selStart = selEnd = newCaretPos;
            }
            
            if(textBlocks.Count == 0)
            {
                TextBlocksAdd(new PlainTextBlock());
                selEnd = selStart = new TextPosition(textBlocks[0], 0);
            }
            else
            {
                // Plain blocks now side by side are merged; the caret is remapped in
                // mergeTextBlocks.
                mergeTextBlocks(textBlocks);
            }
            
            // The separator after the cut selectable block and its whitespace go.
            if(removeSeparatorAfter)
            {
                removeSeparator(selStart);
            }
        }

        /// <summary>
        /// Gets the number of characters the caret moves over in one step (new lines and surrogate pairs count as one step).
        /// </summary>
        /// <param name="pos">Current text position.</param>
        /// <param name="moveForward">True when moving forward, false when moving backward.</param>
        /// <returns>Number of characters in one step.</returns>
        private int getCharacterStep(TextPosition pos, bool moveForward)
        {
            // Works on the whole Text with the absolute index, so steps cross block boundaries.
            bool lineEndFound = false;
            int step = 0;
            int absoluteIndex = getAbsoluteCharIndexFromTextPosition(pos);
            
            if(moveForward)
            {
                // Forward: up to NewLine.Length consecutive line-break characters form one step.
                // With "\r\n" line breaks, "a\r\nb" at index 1 gives 2; a lone '\n' gives 1.
                while(isLineEndChar(Text, absoluteIndex + step) && step < Environment.NewLine.Length)
                {
                    lineEndFound = true;
                    step++;
                }
                
                if(!lineEndFound)
                {
                    // Otherwise a surrogate pair is one step of 2, and anything else a step of 1.
                    step += (absoluteIndex + step < Text.Length && char.IsSurrogatePair(Text, absoluteIndex + step)) ? 2 : 1;
                }
            }
            else
            {
                // Backward: line-break characters before the position are counted the same way.
                while(isLineEndChar(Text, absoluteIndex - step - 1) && step < Environment.NewLine.Length)
                {
                    lineEndFound = true;
                    step++;
                }
                
                if(!lineEndFound)
                {
                    // A surrogate pair ending just before the position is stepped over as 2.
                    if(absoluteIndex + step - 2 >= 0 && char.IsSurrogatePair(Text, absoluteIndex + step - 2))
                    {
                        step += 2;
                    }
                    else
                    {
                        step++;
                    }
                }
            }
            
            return step;
        }

        /// <summary>
        /// Removes a separator character and following white space at the given position.
        /// </summary>
        /// <param name="textPos">Text position of the separator.</param>
        private void removeSeparator(TextPosition textPos)
        {
            // The whole text is built to look ahead past block boundaries.
            int absolutePos = getAbsoluteCharIndexFromTextPosition(textPos);
            
            StringBuilder allText = new StringBuilder();
            foreach(TextBlock block in textBlocks)
            {
                allText.Append(block.Text);
            }
            
            string str = allText.ToString();
            
            // A separator at the position is deleted, then the whitespace after it, always from
            // the same position. Dropping one leading character of str each time keeps
            // str[absolutePos] on the character that now follows the caret.
            if(str.Length > absolutePos && isSeparatorChar(str[absolutePos]))
            {
                deleteNextChar(textPos);
                str = str.Substring(1);
                
                while(str.Length > absolutePos && char.IsWhiteSpace(str[absolutePos]))
                {
                    deleteNextChar(textPos);
                    str = str.Substring(1);
                }
            }
            
            // Neighbouring plain blocks are merged and laid out, whether or not a separator was
            // found.
            mergeTextBlocks(textBlocks);
            doLayout();
        }

        /// <summary>
        /// Merges neighbouring plain text blocks while they stay shorter than <see cref="PLAINTEXT_SPLIT_LENGTH"/>.
        /// </summary>
        /// <param name="textBlocks">Collection of text blocks to merge.</param>
        private void mergeTextBlocks(List<TextBlock> textBlocks)
        {
            // Walks from the end, joining each plain block with the plain block after it while
            // their combined length stays below PLAINTEXT_SPLIT_LENGTH (255). "abc" then "de": a
            // caret at ("de", 1) becomes ("abc" + "de", 4).
            TextBlock nextPlainBlock = null;
            
            for(int i = textBlocks.Count - 1; i >= 0; i--)
            {
                TextBlock block = textBlocks[i];
                
                if(block is PlainTextBlock)
                {
                    if(nextPlainBlock == null)
                    {
                        nextPlainBlock = block;
                    }
                    else
                    {
                        if(block.Text.Length + nextPlainBlock.Text.Length < PLAINTEXT_SPLIT_LENGTH)
                        {
                            string originalText = block.Text;
                            block.Text += nextPlainBlock.Text;
                            
                            if(selStart.TextBlock == nextPlainBlock)
                            {
                                selStart = new TextPosition(block, selStart.CharIndex + originalText.Length);
                            }
                            if(selEnd.TextBlock == nextPlainBlock)
                            {
                                selEnd = new TextPosition(block, selEnd.CharIndex + originalText.Length);
                            }
                            
                            textBlocks.Remove(nextPlainBlock);
                        }
                        nextPlainBlock = block;
                    }
                }
                else
                {
                    // A non-plain block breaks the run, so plain blocks on either side of it are
                    // never merged.
                    nextPlainBlock = null;
                }
            }
            
            // Subclasses are told even when nothing was merged, and also when the list passed in
            // is a temporary one.
            OnTextBlocksChange();
        }

        /// <summary>
        /// Removes separator blocks placed between two selectable text blocks.
        /// </summary>
        /// <param name="textBlocks">Collection of text blocks.</param>
        private void removeSeparatorsBetweenSelectableBlocks(List<TextBlock> textBlocks)
        {
            // A plain block holding only a separator (with whitespace) between two selectable
            // blocks is removed; walking backwards keeps later indexes valid.
            for(int i = textBlocks.Count - 1; i >= 0; i--)
            {
                TextBlock block = textBlocks[i];
                
                if(block is PlainTextBlock && block.Text.Trim().Length == 1 && isSeparatorChar(block.Text.Trim()[0]) &&
                   i < textBlocks.Count - 1 && textBlocks[i + 1] is SelectableTextBlock &&
                   i > 0 && textBlocks[i - 1] is SelectableTextBlock)
                {
                    textBlocks.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Places the caret after a text block was removed.
        /// </summary>
        /// <param name="removedTextBlockIndex">Index of the removed text block.</param>
        private void setSelectionAfterTextBlockRemove(int removedTextBlockIndex)
        {
            // The caret goes to the end of the block before the removed index, or to the start of
            // the first block when index 0 was removed; an index past the end uses the last block.
            if(textBlocks.Count > 0)
            {
                if(removedTextBlockIndex <= 0)
                {
                    selEnd = selStart = new TextPosition(textBlocks[0], 0);
                    return;
                }
                
                removedTextBlockIndex = Math.Min(removedTextBlockIndex, textBlocks.Count);
                selEnd = selStart = new TextPosition(textBlocks[removedTextBlockIndex - 1], textBlocks[removedTextBlockIndex - 1].Text.Length);
            }
        }
        #endregion

        #region Events & timers

        private void timerCaret_Tick(object sender, EventArgs e)
        {
            // Each tick flips the visible phase; OnPaint draws the caret only in the visible
            // phase.
            caretVisible = !caretVisible;
            Invalidate();
        }

        private void startCaret()
        {
            // The caret shows immediately; the blink starts only when enabled and the box is
            // editable.
            caretVisible = true;
            
            if(caretBlinkingEnabled && !readOnly)
            {
                enableCaret = true;
                // The timer is enabled from a thread-pool item marshalled back with SafeInvoke.
                // The item checks enableCaret under the lock, so a stopCaret that follows quickly
                // leaves the timer off.
                System.Threading.ThreadPool.QueueUserWorkItem((param0) =>
                  {
                      lock(lockObject)
                      {
                          if(enableCaret)
                          {
                              Marshalling.SafeInvoke(this, new MethodInvoker(delegate() {timerCaret.Enabled = true;}));
                          }
                      }
                  });
            }
        }
        
        private void stopCaret()
        {
            caretVisible = false;
            // enableCaret is cleared here, on the calling thread, before the item is queued, so a
            // pending start item sees false and does nothing.
            enableCaret = false;
            
            System.Threading.ThreadPool.QueueUserWorkItem((param0) =>
            {
                lock(lockObject)
                {
                    if(!enableCaret)
                    {
                        Marshalling.SafeInvoke(this, new MethodInvoker(delegate() {timerCaret.Enabled = false;}));
                    }
                }
            });
        }
        
        /// <summary>Copies the selected text to the clipboard.</summary>
        public void Copy() => copySelectedTextToClipboard();

        private void copySelectedTextToClipboard()
        {
            // An empty selection leaves the clipboard unchanged.
            if(string.IsNullOrEmpty(SelectedText))
            {
                return;
            }

            try
            {
                // true keeps the data on the clipboard after the application exits; a busy
                // clipboard throws ExternalException, which is ignored.
                Clipboard.SetDataObject(GetDataObject(), true);
            }
            catch (ExternalException)
            { }

        }

        private void updateText()
        {
            updateText(true);
        }

        /// <summary>
        /// Updates Text property after modifications in text blocks.
        /// </summary>
        /// <param name="updateRtlRanges">If true, updates right-to-left ranges indexes in current text.</param>
        private void updateText(bool updateRtlRanges)
        {
            StringBuilder newText = new StringBuilder();
            StringBuilder copyText = new StringBuilder();
            
            foreach(TextBlock block in textBlocks)
            {
                newText.Append(block.Text);
                copyText.Append(block.Text);

                if(block is SelectableTextBlock)
                {
                    copyText.Append(Separator);
                }
            }
            
            // The cached Text becomes the joined block texts.
            text = newText.ToString();

            // Marks the layout so that lines of blocks whose text is unchanged can be reused.
            textChangedSinceLastLayout = true;
            
            if(updateRtlRanges)
            {
                // Right-to-left ranges are found again in the new text.
                this.updateRTLRanges();
            }
            
            // Inside PerformTextOperation the event is only recorded and raised once at the end.
            if (textOperationDepth > 0)
            {
                textChangedInOperation = true;
                return;
            }
            // The typed character is passed only for KeyPress changes; other changes pass '\0'.
            OnTextChanged(new TextChangedEventArgs(textChangeType, (textChangeType == TextChangeType.KeyPress) ? keyPressChar : '\0'));
        }
        
        private string unifyNewLines(string str)
        {
            bool removeNewLineAtTheEnd = false;
            // Multiline with Enter allowed: every break form becomes Environment.NewLine;
            // "a\rb\nc" becomes "a", break, "b", break, "c".
            if(allowEnterKey && multiline)
            {
                str = str.Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", System.Environment.NewLine);
            }
            else
            {
                //When pasting, user maybe pasted enter as last character
                //Remove that character
                while(str.EndsWith("\r\n"))
                {
                    // Otherwise line breaks are stripped at both ends first; the flag records that
                    // one was stripped, at the end or by the trim below.
                    str = str.Substring(0, str.Length - 2);
                    removeNewLineAtTheEnd = true;
                }
                while (str.StartsWith("\r\n"))
                {
                    str = str.Substring(2);
                }
                string newLineTrimmed = str.Trim('\r', '\n');
                if (newLineTrimmed != str)
                {
                    str = newLineTrimmed;
                    removeNewLineAtTheEnd = true;
                }
                // Inner breaks become ClipboardNewLineReplaceString and tabs are removed. With "
                // ": "a\r\nb\r\n" becomes "a b" and then, because a break was stripped, "a b ".
                // With the default empty string, "a\r\nb" becomes "ab".
                str = str.Replace("\r\n", clipboardNewLineReplaceString).Replace("\r", clipboardNewLineReplaceString).Replace("\n", clipboardNewLineReplaceString).Replace("\t", "");
                //Restore newline replacement at the end
                if(removeNewLineAtTheEnd) str += clipboardNewLineReplaceString;
            }
            return str;
        }
        
        /// <summary>
        /// Inserts text to text edit box.
        /// </summary>
        /// <param name="str">Text to insert.</param>
        protected void insertText(string str)
        {
            insertText(str, false);
        }

        /// <summary>
        /// Inserts text to text edit box.
        /// </summary>
        /// <param name="str">Text to insert.</param>
        /// <param name="forceReparse">Force selectable text parsing in text blocks.</param>
        private void insertText(string str, bool forceReparse)
        {
            // Normalised first; a string that becomes empty inserts nothing and raises no event.
            str = unifyNewLines(str);

            if(string.IsNullOrEmpty(str))
            {
                return;
            }

            // Marks the layout as following a text change.
            textChangedSinceLastLayout = true;
            
            // A caret on the edge of an unedited selectable block is moved into a plain neighbour
            // first.
            beforeInsertString(str);
            
            // Blocks longer than this after the insert are split into pieces of
            // PLAINTEXT_SPLIT_LENGTH characters.
            int maxBlockLength = 382;
            
            // The offset is clamped to the block length before inserting.
            string newText = selStart.TextBlock.Text.Insert(System.Math.Min(selStart.CharIndex, selStart.TextBlock.Text.Length), str);
            // The caret's absolute index before the insert; parsing and splitting rebuild blocks,
            // so the caret is restored from this index.
            int oldAbsoluteCharIndex = getAbsoluteCharIndexFromTextPosition(selStart);
            selStart.TextBlock.Text = newText;
            
            // insertPos is a copy taken before the offset advances, so the event reports where the
            // text went in.
            TextPosition insertPos = selStart;
            
            selStart.CharIndex += str.Length;
            
            if(!IsPlainTextBox)
            {
                // A derived box parses after a separator, a space, or when forced; text longer
                // than one character parses the whole block.
                if(containsSeparator(str) || str == " " || forceReparse)
                {
                    if(selStart.TextBlock is PlainTextBlock)
                    {
                        tryParseTextInCurrentBlock(str.Length > 1);
                    }
                }
            }
            
            // Subclasses hear of the insertion at its original position.
            OnTextInsert(insertPos, str.Length);
            
            if(newText.Length > maxBlockLength)
            {
                splitTextInBlock(selStart.TextBlock);
            }

            // The caret goes after the inserted text by absolute index: caret at 3, "xy" inserted,
            // caret at 5.
            selStart = getTextPositionFromAbsoluteCharIndex(oldAbsoluteCharIndex + str.Length);
            doLayout();
            // The selection collapses; text is never left selected after an insert.
            selEnd = selStart;
            scrollToCaret();
            Invalidate();
            
            selectionChanged();
            
            updateText(true);
        }

        /// <summary>
        /// Splits a textblock if it exceeds 382 characters.
        /// </summary>
        /// <param name="block">Block containing more than 382 characters of text.</param>
        private void splitTextInBlock(TextBlock block)
        {
            // The original block keeps the first piece; the others are inserted after it directly,
            // without OnTextInsert, since insertText already reported the text.
            List<TextBlock> newBlocks = new List<TextBlock>(splitTextIntoBlocks(block.Text));

            if (newBlocks.Count > 1)
            {
                block.Text = newBlocks[0].Text;
                int blockIndex = textBlocks.IndexOf(block);
                if (blockIndex >= 0)
                {
                    for (int i = 1; i < newBlocks.Count; i++)
                    {
                        textBlocks.Insert(blockIndex + i, newBlocks[i]);
                    }
                }
                OnTextBlocksChange();
            }
        }

        protected void replaceText(int startCharIndex, int length, string newText)
        {
            newText = unifyNewLines(newText);

            // The range is given in absolute characters; deleteRange leaves the caret at the cut
            // point, where insertText then inserts. A zero length only moves the caret.
            TextPosition start = getTextPositionFromAbsoluteCharIndex(startCharIndex);
            TextPosition end = getTextPositionFromAbsoluteCharIndex(startCharIndex + length);
            deleteRange(start, end);
            if (!string.IsNullOrEmpty(newText))
            {
                insertText(newText);
            }
        }

        /// <summary>
        /// Called before a string is inserted. If the caret is at a selectable text block that is not edited,
        /// the caret is moved to a neighbouring plain text block, which is created if needed.
        /// </summary>
        /// <param name="str">String that (in base class) is inserted into text.</param>
        protected virtual void beforeInsertString(string str)
        {
            // Typing must not change a selectable block's text: at its start the caret moves to
            // the end of the previous plain block, otherwise to the start of the next, with an
            // empty plain block created when none is there.
            if(selStart.TextBlock != editedTextBlock && selStart.TextBlock is SelectableTextBlock)
            {
                int blockIndex = textBlocks.IndexOf(selStart.TextBlock);
                if(selStart.CharIndex == 0)
                {
                    if(blockIndex > 0 && textBlocks[blockIndex - 1] is PlainTextBlock)
                    {
                        selStart = new TextPosition(textBlocks[blockIndex-1], textBlocks[blockIndex-1].Text.Length);
                    }
                    else
                    {
                        TextBlock tmp = new PlainTextBlock();
                        TextBlocksInsert(blockIndex, tmp);
                        selStart = new TextPosition(tmp, 0);
                    }
                }
                else
                {
                    if(blockIndex < textBlocks.Count - 1 && textBlocks[blockIndex + 1] is PlainTextBlock)
                    {
                        selStart = new TextPosition(textBlocks[blockIndex + 1], 0);
                    }
                    else
                    {
                        TextBlock tmp = new PlainTextBlock();
                        TextBlocksInsert(blockIndex + 1, tmp);
                        selStart = new TextPosition(tmp, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Tries to parse selectable text blocks in current text block.
        /// </summary>
        /// <param name="parseWholeBlock">True if whole text block should be checked for selectable text blocks, False if only separator and caret position should be checked.</param>
        /// <returns>True if selectable text block is found, false otherwise.</returns>
        protected bool tryParseTextInCurrentBlock(bool parseWholeBlock)
        {
            // Layout first, so positions are current.
            doLayout();

            // The caret's absolute index, to place it again after the block is replaced.
            int caretPos = getAbsoluteCharIndexFromTextPosition(selStart);

            if(selStart.TextBlock is PlainTextBlock)
            {
                int oldTextLength = selStart.TextBlock.Text.Length;
                
                // Only the current plain block is parsed: around the caret, or the whole block
                // when asked. Neighbouring plain pieces are merged and lone separators between
                // selectable blocks dropped.
                List<TextBlock> newTextBlocks = parseTextToBlocks(selStart.TextBlock.Text, selStart.CharIndex, parseWholeBlock);
                mergeTextBlocks(newTextBlocks);
                removeSeparatorsBetweenSelectableBlocks(newTextBlocks);
                
                // A lone separator after the last selectable block is dropped, so typing ";" after
                // a finished token does not leave a separator block.
                if(newTextBlocks.Count >= 2 && newTextBlocks[newTextBlocks.Count - 1] is PlainTextBlock && newTextBlocks[newTextBlocks.Count - 2] is SelectableTextBlock && newTextBlocks[newTextBlocks.Count - 1].Text.Trim().Length == 1 && isSeparatorChar(newTextBlocks[newTextBlocks.Count - 1].Text.Trim()[0]))
                {
                    newTextBlocks.RemoveAt(newTextBlocks.Count - 1);
                }
                
                doLayout();

                // The block is replaced only when parsing changed something: several blocks,
                // different text, or a selectable block.
                if(newTextBlocks.Count > 1 || (newTextBlocks.Count == 1 && (newTextBlocks[0].Text != selStart.TextBlock.Text || newTextBlocks[0] is SelectableTextBlock))) // Pasted separator
                {
                    int newTextLength = 0;
                    foreach(TextBlock newBlock in newTextBlocks)
                    {
                        newTextLength += newBlock.Text.Length;
                    }
                    
                    int oldIndex = textBlocks.IndexOf(selStart.TextBlock);
                    TextBlocksRemoveAt(oldIndex);
                    TextBlocksInsertRange(oldIndex, newTextBlocks);
                    
                    mergeTextBlocks(textBlocks);
                    doLayout();

                    // The caret moves by the length difference between old and new blocks; if
                    // parsing removed 2 characters, the caret moves 2 left.
                    selStart = selEnd = getTextPositionFromAbsoluteCharIndex(caretPos + newTextLength - oldTextLength);
                    
                    oldIndex = textBlocks.IndexOf(selStart.TextBlock);
                    
                    doLayout();
                    updateText();
                    selectionChanged();
                    
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>    
        /// Clears undo and redo store buffers and stops undo buffer timer.
        /// </summary>
        public void resetUndo()
        {
            // Both histories go and the grouping timer stops; the next edit stores a step, since
            // the history is empty.
            undoTextBlocks.Clear();
            redoTextBlocks.Clear();
            
            timerUndo.Enabled = false;
            storeUndoOnKeyDown = false;
        }

        /// <summary>
        /// Adds new undo record.
        /// </summary>
        protected void setUndo()
        {
            // Storing a step ends the current typing group.
            storeUndoOnKeyDown = false;
            timerUndo.Enabled = false;

            // The last snapshot is compared with the current blocks element by element with !=,
            // and storing is skipped when nothing differs.
            if(undoTextBlocks.Count > 0)
            {
                var lastBlocks = undoTextBlocks[undoTextBlocks.Count - 1];
                
                if(lastBlocks.Count == textBlocks.Count)
                {
                    var textEquals = true;
                    
                    for(var i = 0; i < textBlocks.Count; i++)
                    {
                        if(lastBlocks[i] != textBlocks[i])
                        {
                            textEquals = false;
                            break;
                        }
                    }
                    
                    if(textEquals)
                    {
                        return;
                    }
                }
            }
            
            // At MAX_UNDO_STEPS (32) the oldest step is dropped.
            if(undoTextBlocks.Count == MAX_UNDO_STEPS)
            {
                undoTextBlocks.RemoveAt(0);
            }
            
            // The snapshot holds Copy() of each block, so later edits do not change it.
            List<TextBlock> tmp = new List<TextBlock>();
            foreach(TextBlock block in textBlocks)
            {
                tmp.Add(block.Copy());
            }
            undoTextBlocks.Add(tmp);

            // A new edit makes the redo history invalid.
            redoTextBlocks.Clear();
        }
                
        private void performUndo()
        {
            if(undoTextBlocks.Count > 0)
            {
                // The current state goes to redo before the undo snapshot replaces it.
                List<TextBlock> tmp = new List<TextBlock>();
                foreach(TextBlock block in textBlocks)
                {
                    tmp.Add(block.Copy());
                }
                redoTextBlocks.Add(tmp);

                // ReplaceTextBlocks keeps the caret by absolute index; the snapshot's blocks
                // become the live blocks and the entry is removed.
                ReplaceTextBlocks(undoTextBlocks[undoTextBlocks.Count - 1]);
                
                undoTextBlocks.RemoveAt(undoTextBlocks.Count - 1);
                // The selection collapses at selStart.
                setSelection(selStart);
                
                updateText();
            }
        }
                
        private void performRedo()
        {
            if(redoTextBlocks.Count > 0)
            {
                // Mirror of undo: the current state goes to undo, the last redo snapshot becomes
                // live.
                List<TextBlock> tmp = new List<TextBlock>();
                foreach(TextBlock block in textBlocks)
                {
                    tmp.Add(block.Copy());
                }
                undoTextBlocks.Add(tmp);

                ReplaceTextBlocks(redoTextBlocks[redoTextBlocks.Count - 1]);

                redoTextBlocks.RemoveAt(redoTextBlocks.Count - 1);
                setSelection(selStart);
                
                updateText();
            }
        }

        private void timerUndo_Tick(object sender, EventArgs e)
        {
            // A two-second pause in typing makes the next edit store a new undo step.
            storeUndoOnKeyDown = true;
        }
        
        private bool shouldSetUndo()
        {
            // The first edit stores a step when the history is empty; later ones only after a
            // pause.
            if(undoTextBlocks.Count == 0 || storeUndoOnKeyDown)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Compares two text positions.
        /// </summary>
        /// <param name="tp1">First text position.</param>
        /// <param name="tp2">Second text position.</param>
        /// <returns>0 if text positions are equal, -1 if <paramref name="tp1"/> is less than <paramref name="tp2"/>, 1 otherwise.</returns>
        private int compareTextPositions(TextPosition tp1, TextPosition tp2)
        {
            // Equal positions compare 0.
            if(tp1 == tp2)
            {
                return 0;
            }
            
            int blockIndex1 = textBlocks.IndexOf(tp1.TextBlock);
            int blockIndex2 = textBlocks.IndexOf(tp2.TextBlock);

            // The end of block i and the start of block i + 1 are the same place, so they compare
            // equal.
            if(blockIndex1 == blockIndex2 - 1)
            {
                if(tp1.CharIndex == tp1.TextBlock.Text.Length && tp2.CharIndex == 0)
                {
                    return 0;
                }
            }
            else if(blockIndex2 == blockIndex1 - 1)
            {
                if(tp2.CharIndex == tp2.TextBlock.Text.Length && tp1.CharIndex == 0)
                {
                    return 0;
                }
            }
            
            // In the same block offsets decide; other blocks compare by their index in the list.
            if(blockIndex1 == blockIndex2)
            {
                if(tp1.CharIndex >= tp2.CharIndex)
                {
                    return 1;
                }
                return -1;
            }
            
            if(blockIndex1 >= blockIndex2)
            {
                return 1;
            }
            return -1;
        }

        /// <summary>
        /// Tries to determine if two text position are equal.
        /// </summary>
        /// <param name="tp1">First text position.</param>
        /// <param name="tp2">Second text position.</param>
        /// <returns>True if two text positions are equal, false otherwise.</returns>
        protected bool areEqualTextPositions(TextPosition tp1, TextPosition tp2)
        {
            // Equal here also covers the end of one block and the start of the next.
            return compareTextPositions(tp1, tp2) == 0;
        }

        /// <summary>
        /// Override point: a derived box returns a selectable block for a text part; the base
        /// accepts nothing.
        /// </summary>
        protected virtual bool TryParseToBlock(string text, out TextBlock block)
        {
            block = null;
            return false;
        }

        protected virtual List<TextBlock> parseTextToBlocks(string text, int positionInsideText, bool parseWholeText)
        {
            var blocks = new List<TextBlock>();
            
            int beginningIndex = 0;
            int i = 0;
            
            bool anyBlockFound = false;
            
            if(!parseWholeText)
            {
                // Caret mode: a caret at the end steps back one, and one more when the last
                // character is a separator, so a separator just typed is not taken as the split
                // point.
                if(text.Length > 0 && positionInsideText == text.Length)
                {
                    positionInsideText--;
                    if(text.Length > 1 && isSeparatorChar(text[text.Length - 1]))
                    {
                        positionInsideText--;
                    }
                }
                
                // The text up to and including the last separator before the caret becomes one
                // plain block, and parsing continues after it.
                i = text.LastIndexOfAny(separatorChars, Math.Min(positionInsideText, text.Length - 1));
                
                if(i >= 0)
                {
                    i++;
                    blocks.Add(new PlainTextBlock(text.Substring(0, i)));
                    
                    beginningIndex = i;
                    anyBlockFound = true;
                }
                else
                {
                    i = 0;
                }
            }
            
            // Parses from i; in caret mode this returns after the first part.
            parseTextToBlocksInternal(text, i, anyBlockFound, parseWholeText, blocks, ref beginningIndex);
            
            if(!parseWholeText)
            {
                // When more than one character remains after the first part, it is appended as one
                // plain block.
                if(beginningIndex < text.Length - 1)
                {
                    blocks.Add(new PlainTextBlock(text.Substring(beginningIndex)));
                }
            }
            
            return blocks;
        }

        /// <summary>
        /// Splits <paramref name="text"/> from <paramref name="start"/> into blocks at the separators,
        /// adding them to <paramref name="newTextBlocks"/>; <paramref name="lastTokenStart"/> is where
        /// the part being read began, and <paramref name="skipWhitespace"/> says whether whitespace
        /// there still belongs to the separator before it. Without <paramref name="parseWholeText"/>
        /// it returns after the first part.
        /// </summary>
        protected virtual void parseTextToBlocksInternal(string text, int start, bool skipWhitespace, bool parseWholeText, List<TextBlock> newTextBlocks, ref int lastTokenStart)
        {
            // At each separator, or at the last character, the part since lastTokenStart is
            // offered to TryParseToBlock; if refused, it becomes a plain block.
            for(int i = start; i < text.Length; i++)
            {
                // Separator found
                if(this.isSeparatorChar(text[i]) || i == text.Length - 1)
                {
                    // The part excludes the separator but includes a last character that is not
                    // one.
                    string part = text.Substring(lastTokenStart, (this.isSeparatorChar(text[i]) ? i - lastTokenStart : i - lastTokenStart + 1));
                    TextBlock newBlock;
                    if(TryParseToBlock(part, out newBlock))
                    {
                        newTextBlocks.Add(newBlock);
                    }
                    else if(part.Length > 0)
                    {
                        newTextBlocks.Add(new PlainTextBlock(part));
                    }
                    if(this.isSeparatorChar(text[i]))
                    {
                        // Every separator is replaced by the canonical Separator, so with the
                        // defaults ',' becomes ';'.
                        newTextBlocks.Add(new PlainTextBlock(this.Separator)); // Add separator block
                    }

                    skipWhitespace = true;
                    lastTokenStart = i + 1;

                    // In caret mode, parsing stops after the first part. The rest is added as a
                    // plain block by parseTextToBlocks.
                    if(!parseWholeText) // Finish
                    {
                        return;
                    }
                }
                else
                {
                    // After a separator, whitespace is skipped; the run of whitespace becomes its
                    // own plain block when the next non-whitespace character starts a new part.
                    // Whole-text "a, b" gives "a", ";", " b".
                    if(skipWhitespace && !Char.IsWhiteSpace(text[i]))
                    {
                        string part = text.Substring(lastTokenStart, i - lastTokenStart);
                        newTextBlocks.Add(new PlainTextBlock(part));

                        lastTokenStart = i;
                        skipWhitespace = false;
                    }
                }
            }
        }

        protected void selectionChanged()
        {
            // The ranges are rebuilt even for an empty selection, so a cleared selection draws
            // nothing.
            selectionRanges.Clear();

            if(!areEqualTextPositions(selStart, selEnd))
            {
                int startAbsoluteIndex = getAbsoluteCharIndexFromTextPosition(selStart);
                int endAbsoluteIndex = getAbsoluteCharIndexFromTextPosition(selEnd);
                
                if(startAbsoluteIndex > endAbsoluteIndex)
                {
                    int tmp = startAbsoluteIndex;
                    startAbsoluteIndex = endAbsoluteIndex;
                    endAbsoluteIndex = tmp;
                }
                
                // Without right-to-left runs the selection is one range.
                if(rtlRanges.Count == 0)
                {
                    selectionRanges.Add(new TextRangeWithBoundaries(new TextRangeBoundary(null, startAbsoluteIndex), new TextRangeBoundary(null, endAbsoluteIndex)));
                }
                else
                {
                    TextRange? startRange = getRtlRangeAround(startAbsoluteIndex);
                    TextRange? endRange = getRtlRangeAround(endAbsoluteIndex);
                    
                    TextRangeBoundary startRangeBoundary = getRtlRangeBoundaryBehind(startAbsoluteIndex);
                    TextRangeBoundary endRangeBoundary = getRtlRangeBoundaryInFront(endAbsoluteIndex);
                    
                    // If range count one, or rtl selection starts in a rtl range, and ends before rtl boundary
                    if(startRangeBoundary == null || endRangeBoundary == null || endRangeBoundary.CharIndex <= startRangeBoundary.CharIndex)
                    {
                        selectionRanges.Add(new TextRangeWithBoundaries(new TextRangeBoundary(startRange, startAbsoluteIndex), new TextRangeBoundary(endRange, endAbsoluteIndex)));
                    }
                    else
                    {
                        selectionRanges.Add(new TextRangeWithBoundaries(new TextRangeBoundary(startRange, startAbsoluteIndex), new TextRangeBoundary(startRange, startRangeBoundary.CharIndex + 1)));

                        if(startRangeBoundary.TextRange != null && endRangeBoundary.TextRange != null && (!startRangeBoundary.TextRange.Equals(endRangeBoundary.TextRange) || (startRangeBoundary.CharIndex != endRangeBoundary.CharIndex && startRangeBoundary.CharIndex != endRangeBoundary.CharIndex - 1)))
                        {
                            selectionRanges.Add(new TextRangeWithBoundaries(new TextRangeBoundary(null, startRangeBoundary.CharIndex + 1), new TextRangeBoundary(null, endRangeBoundary.CharIndex)));
                        }

                        selectionRanges.Add(new TextRangeWithBoundaries(new TextRangeBoundary(endRange, endRangeBoundary.CharIndex), new TextRangeBoundary(endRange, endAbsoluteIndex)));
                    }
                }
            }
            
            // selectedTextBlocks is rebuilt before the event, so handlers see the current blocks.
            selectedTextBlocks = getSelectedTextBlocks();
            
            OnSelectionChanged(EventArgs.Empty);
        }

        private bool isPositionBetween(TextPosition testPosition, TextPosition boundary1, TextPosition boundary2)
        {
            // A position equal to both ends lies between them.
            if(testPosition == boundary1 && testPosition == boundary2)
            {
                return true;
            }
            
            int boundaryIndex1 = textBlocks.IndexOf(boundary1.TextBlock);
            int boundaryIndex2 = textBlocks.IndexOf(boundary2.TextBlock);
            int testPosIndex = textBlocks.IndexOf(testPosition.TextBlock);
            
            // The boundaries are ordered by block index first; the offset checks are inclusive at
            // both ends.
            if(boundaryIndex1 > boundaryIndex2)
            {
                int tmpindex = boundaryIndex1;
                boundaryIndex1 = boundaryIndex2;
                boundaryIndex2 = tmpindex;
                
                TextPosition tmp = boundary1; boundary1 = boundary2; boundary2 = tmp;
            }
            
            if(boundaryIndex1 < testPosIndex && testPosIndex < boundaryIndex2)
            {
                return true;
            }
            else
            {
                if(boundaryIndex1 < boundaryIndex2)
                {
                    if(testPosIndex == boundaryIndex1)
                    {
                        if(testPosition.CharIndex >= boundary1.CharIndex)
                        {
                            return true;
                        }
                    }
                    else if(testPosIndex == boundaryIndex2)
                    {
                        if(testPosition.CharIndex <= boundary2.CharIndex)
                        {
                            return true;
                        }
                    }
                }
                else if(boundaryIndex1 == boundaryIndex2 && boundaryIndex1 == testPosIndex)
                {
                    return ((boundary1.CharIndex <= testPosition.CharIndex && testPosition.CharIndex <= boundary2.CharIndex) || (boundary2.CharIndex <= testPosition.CharIndex && testPosition.CharIndex <= boundary1.CharIndex));
                }
            }
            
            return false;
        }

        /// <summary>
        /// Calculates list of selected text blocks for current selection.
        /// </summary>
        protected List<TextBlock> getSelectedTextBlocks()
        {
            // Blocks fully covered by the selection: the end blocks count only when the selection
            // covers them to their far edges, and blocks in between always count.
            List<TextBlock> retVal = new List<TextBlock>();
            
            if(areEqualTextPositions(selStart, selEnd))
            {
                return retVal;
            }
            
            int startBlockIndex = textBlocks.IndexOf(selStart.TextBlock);
            int endBlockIndex = textBlocks.IndexOf(selEnd.TextBlock);
            if(startBlockIndex < 0 || endBlockIndex < 0)
            {
                return retVal;
            }
            
            if(startBlockIndex == endBlockIndex)
            {
                // Within one block, the block counts only when the whole text is selected, in
                // either direction.
                if((selStart.CharIndex == 0 && selEnd.CharIndex == selEnd.TextBlock.Text.Length) || (selEnd.CharIndex == 0 && selStart.CharIndex == selStart.TextBlock.Text.Length))
                {
                    retVal.Add(selStart.TextBlock);
                }
            }
            else if(startBlockIndex < endBlockIndex)
            {
                if(selStart.CharIndex == 0)
                {
                    retVal.Add(selStart.TextBlock);
                }
                for(int i = startBlockIndex + 1; i < endBlockIndex; i++)
                {
                    retVal.Add(textBlocks[i]);
                }
                if(selEnd.CharIndex == selEnd.TextBlock.Text.Length)
                {
                    retVal.Add(selEnd.TextBlock);
                }
            }
            else
            {
                if(selEnd.CharIndex == 0)
                {
                    retVal.Add(selEnd.TextBlock);
                }
                for(int i = endBlockIndex + 1; i < startBlockIndex; i++)
                {
                    retVal.Add(textBlocks[i]);
                }
                if(selStart.CharIndex == selStart.TextBlock.Text.Length)
                {
                    retVal.Add(selStart.TextBlock);
                }
            }
            
            return retVal;
        }

        /// <summary>
        /// Gets currently selected text.
        /// </summary>
        /// <returns>Currently selected text.</returns>
        private string getSelectedText()
        {
            // Text between the ends in either direction; an empty selection gives "".
            if(areEqualTextPositions(selStart, selEnd))
            {
                return string.Empty;
            }
            
            int startBlockIndex = textBlocks.IndexOf(selStart.TextBlock);
            int endBlockIndex = textBlocks.IndexOf(selEnd.TextBlock);
            if(startBlockIndex < 0 || endBlockIndex < 0)
            {
                return string.Empty;
            }
            
            if(startBlockIndex == endBlockIndex)
            {
                int firstIndex = Math.Min(selStart.CharIndex, selEnd.CharIndex);
                // Within one block the count is clamped to the text left.
                int count = Math.Min(selStart.TextBlock.Text.Length - firstIndex, Math.Abs(selStart.CharIndex - selEnd.CharIndex));
                
                return selStart.TextBlock.Text.Substring(firstIndex, count);
            }
            
            string firstBlockStr;
            string lastBlockStr;
            
            if(startBlockIndex < endBlockIndex)
            {
                firstBlockStr = selStart.TextBlock.Text.Substring(Math.Min(selStart.CharIndex, selStart.TextBlock.Text.Length));
                lastBlockStr = selEnd.TextBlock.Text.Substring(0, Math.Min(selEnd.TextBlock.Text.Length, selEnd.CharIndex));
            }
            else
            {
                firstBlockStr = selEnd.TextBlock.Text.Substring(Math.Min(selEnd.CharIndex, selEnd.TextBlock.Text.Length));
                lastBlockStr = selStart.TextBlock.Text.Substring(0, Math.Min(selStart.TextBlock.Text.Length, selStart.CharIndex));
            }
            
            StringBuilder retVal = new StringBuilder();
            retVal.Append(firstBlockStr);
            
            TextBlock tmpFirstBlock = startBlockIndex < endBlockIndex ? selStart.TextBlock : selEnd.TextBlock;
            // Each selectable block is followed by SeparatorWithSpace: blocks "A" and "B", both
            // selectable and fully selected, give "A; B".
            if(tmpFirstBlock is SelectableTextBlock && endBlockIndex != startBlockIndex)
            {
                retVal.Append(SeparatorWithSpace);
            }
            
            for(int i = Math.Min(startBlockIndex, endBlockIndex) + 1; i < Math.Max(startBlockIndex, endBlockIndex); i++)
            {
                retVal.Append(textBlocks[i].Text);

                if(textBlocks[i] is SelectableTextBlock)
                {
                    retVal.Append(SeparatorWithSpace);
                }
            }
            
            retVal.Append(lastBlockStr);
            
            return retVal.ToString();
        }
        
        protected virtual Rectangle getIBeamRect()
        {
            // Override point: the area where the pointer goes back to IBeam when it is over no
            // block.
            return ClientRectangle;            
        }
        
        private bool isLastCharVisible()
        {
            // Multiline: the end is visible without a scroll bar, or at the maximum value.
            // Single-line: visible when the last block's right edge, after the scroll, is within
            // the width.
            return multiline
                ? (!scrollbar.Visible || scrollbar.Value == scrollbar.Maximum)
                : textBlocks[textBlocks.Count - 1].Bounds.Right - firstVisiblePos <= Width - textPadding.Left;
        }

        private void timerScrollText_Tick(object sender, EventArgs e)
        {
            // Each tick extends the selection to the current pointer position; scrollToTextPos
            // inside scrolls the view, so holding the button outside keeps scrolling.
            if(selEnd.TextBlock == selStart.TextBlock && selEnd.TextBlock == editedTextBlock)
            {
                makeSelectionWithLimitToCurrentTextBlock(PointToClient(Control.MousePosition));
            }
            else
            {
                makeSelection(PointToClient(Control.MousePosition));
            }
        }
        
        private void scrollbar_Scroll(object sender, ScrollEventArgs e)
        {
            // Scroll positions snap to whole rows: 40 with a 17 px step becomes 34.
            e.NewValue = e.NewValue - e.NewValue % scrollbar.SmallChange;
        }
        
        private void scrollbar_ValueChanged(object sender, EventArgs e)
        {
            // Scrolling repaints the text at its new offset.
            Invalidate();
        }

        /// <summary>
        /// Updates locations of right-to-left ranges.
        /// </summary>
        private void updateRTLRanges()
        {
            // Recomputed from the whole Text; with AllowRTL false the list is empty and every path
            // treats the text as left-to-right.
            this.rtlRanges = AllowRTL ? new List<TextRange>(RtlTextUtils.GetRtlRanges(this.Text)) : new List<TextRange>();
        }

        /// <summary>
        /// Gets a range that contains a character located at specified position. Position is calculated from the begining of this control (takes all text blocks into account).
        /// </summary>
        /// <param name="absolutePosition">Position of a character to find range for.</param>
        /// <returns>A range containing given character position.</returns>
        protected TextRange? getRtlRangeAround(int absolutePosition)
        {
            // A position at the very end is treated as the last character, so a caret at the end
            // belongs to a trailing right-to-left run.
            if(absolutePosition == text.Length && absolutePosition > 0)
            {
                absolutePosition --;
            }

            foreach(TextRange range in rtlRanges)
            {
                if(range.IsPositionInside(absolutePosition))
                {
                    return range;
                }
            }
            
            return null;
        }
        
        /// <summary>
        /// Gets a range which is first in front of given position, i.e. is located before it.
        /// </summary>
        /// <param name="absolutePosition">Position to check.</param>
        /// <returns>Next range in front of given position, or null if there is not such a range.</returns>
        /// <remarks>For example, for given range boundaries: [{7,10}, {15,20}], calling this method with parameter set to 16, returs TextRange {15, 20}.</remarks>
        protected TextRange? getRtlRangeInFront(int absolutePosition)
        {
            // Relies on the ranges being in ascending order: the last range starting at or before
            // the position.
            TextRange? prevRange = null;
            foreach(TextRange range in rtlRanges)
            {
                if(absolutePosition < range.Start)
                {
                    return prevRange;
                }
                prevRange = range;
            }
            
            return prevRange;
        }
        
        /// <summary>
        /// Gets a range which is located after given position.
        /// </summary>
        /// <param name="absolutePosition">Position to check.</param>
        /// <returns>Next range to the given position, or null if there is no such a range.</returns>
        protected TextRange? getRtlRangeBehind(int absolutePosition)
        {
            // First range starting after the position, in ascending order.
            foreach(TextRange range in rtlRanges)
            {
                if(absolutePosition < range.Start)
                {
                    return range;
                }
            }
            
            return null;
        }

        /// <summary>
        /// Gets a boundary of a range before given position.
        /// </summary>
        /// <param name="absolutePos">Position to search range for.</param>
        /// <returns>Right-to-left range boundary in front of given position.</returns>
        protected TextRangeBoundary getRtlRangeBoundaryInFront(int absolutePos)
        {
            // Inside a run the boundary is its start; otherwise it is just past the previous run,
            // End + 1.
            TextRange? range = getRtlRangeAround(absolutePos);
            
            if(range != null)
            {
                return new TextRangeBoundary(range, range.Value.Start);
            }
            
            range = getRtlRangeInFront(absolutePos);
            if(range != null)
            {
                return new TextRangeBoundary(range, range.Value.End + 1);
            }
            return null;
        }
        
        /// <summary>
        /// Gets a boundary of a range behind given position.
        /// </summary>
        /// <param name="absolutePos">Position to search range for.</param>
        /// <returns>Right-to-left range boundary behind of given position.</returns>
        protected TextRangeBoundary getRtlRangeBoundaryBehind(int absolutePos)
        {
            // Inside a run the boundary is its end; otherwise it is just before the next run,
            // Start - 1.
            TextRange? range = getRtlRangeAround(absolutePos);
            
            if(range != null)
            {
                return new TextRangeBoundary(range, range.Value.End);
            }
            range = getRtlRangeBehind(absolutePos);
            if(range != null)
            {
                return new TextRangeBoundary(range, range.Value.Start - 1);
            }
            return null;
        }

        /// <summary>
        /// Cuts pieces of at least PLAINTEXT_SPLIT_LENGTH characters: after the first space at or
        /// beyond index 255, or hard at 255 when no space follows. 600 characters without spaces
        /// give 255, 255 and 90.
        /// </summary>
        protected static IEnumerable<TextBlock> splitTextIntoBlocks(string text)
        {
            List<TextBlock> result = new List<TextBlock>();
            
            string rest = text;
            while(rest.Length > PLAINTEXT_SPLIT_LENGTH)
            {
                int index = rest.IndexOf(' ', PLAINTEXT_SPLIT_LENGTH);
                string part;
                if(index == -1)
                {
                    part = rest.Substring(0, PLAINTEXT_SPLIT_LENGTH);
                }
                else
                {
                    part = rest.Substring(0, index + 1);
                }
                
                result.Add(new PlainTextBlock(part));
                
                rest = rest.Substring(part.Length);
            }
            
            if(rest.Length > 0)
            {
                result.Add(new PlainTextBlock(rest));
            }
                    
            return result;
        }

        private static Color invertColor(Color clr)
        {
            // XOR of the RGB bits keeps alpha: white becomes black, and (10, 20, 30) becomes (245,
            // 235, 225).
            return Color.FromArgb(clr.ToArgb() ^ 0x00FFFFFF);
        }
        
        private static bool isSpecialChar(TextPosition pos)
        {
            return isSpecialChar(pos.TextBlock.Text, pos.CharIndex);
        }

        private static bool isSpecialChar(string text, int charIndex)
        {
            // Carriage return, line feed and tab are the special characters; out-of-range indexes
            // give false.
            return text.Length > 0 && charIndex >= 0 && charIndex < text.Length && (text[charIndex] == '\r' || text[charIndex] == '\n' || text[charIndex] == '\t');
        }

        private static bool isLineEndChar(string text, int charIndex)
        {
            // Any character of Environment.NewLine counts, so both '\r' and '\n' do when it is
            // "\r\n".
            if(text.Length > 0 && charIndex >= 0 && charIndex < text.Length)
            {
                return Environment.NewLine.Contains(text[charIndex].ToString());
            }
            return false;
        }

        #endregion

        private void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Copy, Cut and Delete need a non-empty selection; Paste needs clipboard text, and a
            // busy clipboard counts as none.
            toolStripMenuItemCopy.Enabled = toolStripMenuItemCut.Enabled = toolStripMenuItemDelete.Enabled = selEnd != selStart;
            bool containsText;
            try
            {
                containsText = Clipboard.ContainsText();
            }
            catch (ExternalException)
            {
                containsText = false;
            }
            toolStripMenuItemPaste.Enabled = containsText;
            
            // Undo and Redo items show only with history; their separator shows when either does.
            toolStripMenuItemUndo.Visible = undoTextBlocks.Count > 0;
            toolStripMenuItemRedo.Visible = redoTextBlocks.Count > 0;
            toolStripSeparatorUndoRedo.Visible = undoTextBlocks.Count > 0 || redoTextBlocks.Count > 0;

            // A subclass adjusts the menu last.
            onContextMenuOpening();
        }
        
        protected virtual void onContextMenuOpening()
        {}

        private void toolStripMenuItemCut_Click(object sender, EventArgs e)
        {
            // Same as Ctrl+X: copy, then delete with undo.
            copySelectedTextToClipboard();
            deleteSelectedwithUndo();
        }
        
        private void toolStripMenuItemCopy_Click(object sender, EventArgs e)
        {
            copySelectedTextToClipboard();
        }
        
        private void toolStripMenuItemPaste_Click(object sender, EventArgs e)
        {
            try
            {
                // Same as Paste's plain-text path, but without the subclass hook, and a clipboard
                // failure shows an error message instead of being ignored.
                if (Clipboard.ContainsText())
                {
                    deleteSelectedwithUndo();
                    insertText(pasteTextOverride(Clipboard.GetText()));
                }
            }
            catch (ExternalException)
            {
                MessageBox.Show(RenriVel.Resources.UI.Forms.PasteOperationFailed, RenriVel.Resources.UI.Forms.PasteFailed, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        private void toolStripMenuItemDelete_Click(object sender, EventArgs e)
        {
            deleteSelectedwithUndo();
        }
        
        private void toolStripMenuItemSelectAll_Click(object sender, EventArgs e)
        {
            // Same rule as Ctrl+A: inside an edited block only its text is selected.
            if(editedTextBlock != null && selStart.TextBlock == selEnd.TextBlock && selEnd.TextBlock == editedTextBlock)
            {
                setSelection(new TextPosition(editedTextBlock, 0), new TextPosition(editedTextBlock, editedTextBlock.Text.Length));
            }
            else
            {
                SelectAll();
            }
        }
        
        private void toolStripMenuItemUndo_Click(object sender, EventArgs e)
        {
            performUndo();
        }
        
        private void toolStripMenuItemRedo_Click(object sender, EventArgs e)
        {
            performRedo();
        }

        #region Private members
        
        /// <summary>
        /// The menu items are protected so subclasses can change or hide them.
        /// </summary>
        protected ToolStripMenuItemEx toolStripMenuItemCut;
        protected ToolStripMenuItemEx toolStripMenuItemCopy;
        protected ToolStripMenuItemEx toolStripMenuItemDelete;
        protected ToolStripMenuItemEx toolStripMenuItemSelectAll;
        protected ToolStripMenuItemEx toolStripMenuItemPaste;
        protected ToolStripSeparator toolStripSeparatorSelectAll;
        protected ToolStripSeparator toolStripSeparatorIM;
        protected ToolStripMenuItemEx toolStripMenuItemUndo;
        protected ToolStripMenuItemEx toolStripMenuItemRedo;
        
        private ToolStripSeparator toolStripSeparatorUndoRedo;
        /// <summary>
        /// Caret blink timer, enabled and disabled through startCaret and stopCaret.
        /// </summary>
        private Timer timerCaret;
        /// <summary>
        /// Auto-scroll timer for selection dragged past the edges.
        /// </summary>
        private Timer timerScrollText;
        /// <summary>
        /// Child scroll bar; its Value is the vertical scroll, in pixels, for multiline mode.
        /// </summary>
        private ControlVScrollBar scrollbar;
        private ToolStripSeparator toolStripSeparatorCutCopyPaste;
        protected ContextMenuStripEx contextMenu;
        /// <summary>
        /// Undo grouping timer; its two-second interval is set in InitializeComponent.
        /// </summary>
        private Timer timerUndo;

        /// <summary>
        /// Read by the caret work items under lockObject.
        /// </summary>
        private bool enableCaret;
        private IContainer components;

        #region Private code

        /// <summary>
        /// Builds the timers, context menu and scroll bar; timerUndo's 2000 ms interval is the
        /// pause that starts a new undo step.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlTextBox));
            this.timerCaret = new System.Windows.Forms.Timer(this.components);
            this.timerScrollText = new System.Windows.Forms.Timer(this.components);
            this.contextMenu = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
            this.toolStripMenuItemUndo = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripMenuItemRedo = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripSeparatorUndoRedo = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemCut = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripMenuItemCopy = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripMenuItemPaste = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripMenuItemDelete = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripSeparatorCutCopyPaste = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparatorIM = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemSelectAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripSeparatorSelectAll = new System.Windows.Forms.ToolStripSeparator();
            this.scrollbar = new RenriVel.Common.UI.Controls.ControlScrollbar.ControlVScrollBar();
            this.timerUndo = new System.Windows.Forms.Timer(this.components);
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // timerCaret
            // 
            this.timerCaret.Tick += new System.EventHandler(this.timerCaret_Tick);
            // 
            // timerScrollText
            // 
            this.timerScrollText.Tick += new System.EventHandler(this.timerScrollText_Tick);
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemUndo,
            this.toolStripMenuItemRedo,
            this.toolStripSeparatorUndoRedo,
            this.toolStripMenuItemCut,
            this.toolStripMenuItemCopy,
            this.toolStripMenuItemPaste,
            this.toolStripMenuItemDelete,
            this.toolStripSeparatorCutCopyPaste,
            this.toolStripSeparatorIM,
            this.toolStripMenuItemSelectAll,
            this.toolStripSeparatorSelectAll});
            this.contextMenu.Name = "contextMenu";
            resources.ApplyResources(this.contextMenu, "contextMenu");
            this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
            // 
            // toolStripMenuItemUndo
            // 
            this.toolStripMenuItemUndo.Name = "toolStripMenuItemUndo";
            resources.ApplyResources(this.toolStripMenuItemUndo, "toolStripMenuItemUndo");
            this.toolStripMenuItemUndo.Click += new System.EventHandler(this.toolStripMenuItemUndo_Click);
            // 
            // toolStripMenuItemRedo
            // 
            this.toolStripMenuItemRedo.Name = "toolStripMenuItemRedo";
            resources.ApplyResources(this.toolStripMenuItemRedo, "toolStripMenuItemRedo");
            this.toolStripMenuItemRedo.Click += new System.EventHandler(this.toolStripMenuItemRedo_Click);
            // 
            // toolStripSeparatorUndoRedo
            // 
            this.toolStripSeparatorUndoRedo.Name = "toolStripSeparatorUndoRedo";
            resources.ApplyResources(this.toolStripSeparatorUndoRedo, "toolStripSeparatorUndoRedo");
            // 
            // toolStripMenuItemCut
            // 
            this.toolStripMenuItemCut.Name = "toolStripMenuItemCut";
            resources.ApplyResources(this.toolStripMenuItemCut, "toolStripMenuItemCut");
            this.toolStripMenuItemCut.Click += new System.EventHandler(this.toolStripMenuItemCut_Click);
            // 
            // toolStripMenuItemCopy
            // 
            this.toolStripMenuItemCopy.Name = "toolStripMenuItemCopy";
            resources.ApplyResources(this.toolStripMenuItemCopy, "toolStripMenuItemCopy");
            this.toolStripMenuItemCopy.Click += new System.EventHandler(this.toolStripMenuItemCopy_Click);
            // 
            // toolStripMenuItemPaste
            // 
            this.toolStripMenuItemPaste.Name = "toolStripMenuItemPaste";
            resources.ApplyResources(this.toolStripMenuItemPaste, "toolStripMenuItemPaste");
            this.toolStripMenuItemPaste.Click += new System.EventHandler(this.toolStripMenuItemPaste_Click);
            // 
            // toolStripMenuItemDelete
            // 
            this.toolStripMenuItemDelete.Name = "toolStripMenuItemDelete";
            resources.ApplyResources(this.toolStripMenuItemDelete, "toolStripMenuItemDelete");
            this.toolStripMenuItemDelete.Click += new System.EventHandler(this.toolStripMenuItemDelete_Click);
            // 
            // toolStripSeparatorCutCopyPaste
            // 
            this.toolStripSeparatorCutCopyPaste.Name = "toolStripSeparatorCutCopyPaste";
            resources.ApplyResources(this.toolStripSeparatorCutCopyPaste, "toolStripSeparatorCutCopyPaste");
            // 
            // toolStripSeparatorIM
            // 
            this.toolStripSeparatorIM.Name = "toolStripSeparatorIM";
            resources.ApplyResources(this.toolStripSeparatorIM, "toolStripSeparatorIM");
            // 
            // toolStripMenuItemSelectAll
            // 
            this.toolStripMenuItemSelectAll.Name = "toolStripMenuItemSelectAll";
            resources.ApplyResources(this.toolStripMenuItemSelectAll, "toolStripMenuItemSelectAll");
            this.toolStripMenuItemSelectAll.Click += new System.EventHandler(this.toolStripMenuItemSelectAll_Click);
            // 
            // toolStripSeparatorSelectAll
            // 
            this.toolStripSeparatorSelectAll.Name = "toolStripSeparatorSelectAll";
            resources.ApplyResources(this.toolStripSeparatorSelectAll, "toolStripSeparatorSelectAll");
            // 
            // scrollbar
            // 
            resources.ApplyResources(this.scrollbar, "scrollbar");
            this.scrollbar.Name = "scrollbar";
            this.scrollbar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollbar_Scroll);
            this.scrollbar.ValueChanged += new System.EventHandler(this.scrollbar_ValueChanged);
            // 
            // timerUndo
            // 
            this.timerUndo.Interval = 2000;
            this.timerUndo.Tick += new System.EventHandler(this.timerUndo_Tick);
            // 
            // ControlTextBox
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ContextMenuStrip = this.contextMenu;
            this.Controls.Add(this.scrollbar);
            this.Name = "ControlTextBox";
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

    }

        #region Nested types

        /// <summary>
        /// Event arguments class to be used on TextChanged event.
        /// </summary>
        public class TextChangedEventArgs : EventArgs
        {
            /// <summary>
            /// The change kind; Reset marks a Text assignment and KeyPress marks typing.
            /// </summary>
            private TextChangeType type;
            
            /// <summary>
            /// The typed character for KeyPress changes, otherwise '\0'.
            /// </summary>
            private char keyPressChar;
            
            /// <summary>
            /// Gets a type of the event.
            /// </summary>
            public TextChangeType Type
            {
                get
                {
                    return type;
                }
            }
            
            /// <summary>
            /// In case if <see cref="Type"/> is KeyPress, gets pressed character.
            /// </summary>
            public char KeyPressChar
            {
                get
                {
                    return keyPressChar;
                }
            }
            
            /// <summary>
            /// Initializes a new instance of the TextChangedEventArgs class.
            /// </summary>
            /// <param name="type">Event TextChangedEventArgs.Type.</param>
            /// <param name="keyPressChar">KeyPressChar value.</param>
            public TextChangedEventArgs(TextChangeType type, char keyPressChar)
            {
                this.type = type;
                this.keyPressChar = keyPressChar;
            }
        }

        /// <summary>
        /// Mouse eventarguments with mouse coordinates relative to textblocks.
        /// </summary>
        public class TextBlockMouseEventArgs : MouseEventArgs
        {
            /// <summary>
            /// A block sets Handled in OnMouseDown to keep the box from moving the caret.
            /// </summary>
            private bool handled;
            
            /// <summary>
            /// Gets or sets a value indicating whether the event is handled or not.
            /// </summary>
            public bool Handled
            {
                get
                {
                    return handled;
                }

                set
                {
                    handled = value;
                }
            }
            
            public TextBlockMouseEventArgs(MouseButtons button, int clicks, int x, int y, int delta) : base(button, clicks, x, y, delta)
            {}
        }
        #endregion

        #region Public members

    partial class ControlTextBox
    {
        /// <summary>
        /// Limit for merging plain blocks and the piece size for splitting long text.
        /// </summary>
        protected const int PLAINTEXT_SPLIT_LENGTH = 255;

        private const int LINE_VERTICAL_SPACE = 2;
        private const int SELECTABLETEXTBLOCK_PADDING = 3;
        private const int SELECTABLETEXTBLOCK_PADDING_RIGHT = 5;
        private const int SELECTABLETEXTBLOCK_CLOSE_SIZE = 9;
        /// <summary>
        /// Undo history length; the oldest step is dropped beyond it.
        /// </summary>
        private const int MAX_UNDO_STEPS = 32;
        private const int SINGLELINE_ADDITION = 4;
    }

        /// <summary>
        /// A value type: copies are independent, so changing CharIndex on a copy does not move the
        /// selection, while changing it on the selStart or selEnd field does.
        /// </summary>
        public struct TextPosition
        {
            private TextBlock textBlock;
            private int charIndex;

            /// <summary>
            /// Gets textblock where TextPositon is located.
            /// </summary>
            public TextBlock TextBlock
            {
                get
                {
                    // The block reference; equality compares it by identity.
                    return this.textBlock;
                }
            }
            
            /// <summary>
            /// Gets or sets charindex of TextPosition.
            /// </summary>
            public int CharIndex
            {
                get
                {
                    return this.charIndex;
                }

                set
                {
                    this.charIndex = value;
                }
            }
                        
            /// <summary>
            /// Initializes a new instance of the TextPosition class.
            /// </summary>
            /// <param name="textBlock">TextBlock parameter.</param>
            /// <param name="charIndex">CharIndex parameter.</param>
            public TextPosition(TextBlock textBlock, int charIndex)
            {
                this.textBlock = textBlock;
                this.charIndex = charIndex;
            }
            
            /// <summary>
            /// Determines whether two text positions are equal.
            /// </summary>
            /// <param name="tp1">First text position.</param>
            /// <param name="tp2">Second text position.</param>
            /// <returns>True if two text positions are equal, false otherwise.</returns>
            public static bool operator == (TextPosition tp1, TextPosition tp2)
            {
                // == compares the block reference and the offset. Positions at the end of one
                // block and the start of the next are not ==, but areEqualTextPositions treats
                // them as equal.
                return tp1.Equals(tp2);
            }

            /// <summary>
            /// Determines whether two text positions are not equal.
            /// </summary>
            /// <param name="tp1">First text position.</param>
            /// <param name="tp2">Second text position.</param>
            /// <returns>True if two text positions are not equal, false otherwise.</returns>
            public static bool operator != (TextPosition tp1, TextPosition tp2)
            {
                return !tp1.Equals(tp2);
            }

            /// <summary>
            /// Gets a hashcode of this text position.
            /// </summary>
            /// <returns>Hashcode of this text position.</returns>
            public override int GetHashCode()
            {
                // The hash uses only the offset; equal positions have equal offsets, so the hash
                // is consistent with Equals.
                return this.CharIndex;
            }

            /// <summary>
            /// Determines whether current instance of <see cref="TextPosition"/> equals another object.
            /// </summary>
            /// <param name="obj">Other object to test.</param>
            /// <returns>True if current instance of <see cref="TextPosition"/> equals <paramref name="obj"/>, false otherwise.</returns>
            public override bool Equals(object obj)
            {
                if(obj is TextPosition)
                {
                    TextPosition tp = (TextPosition)obj;
                    return tp.CharIndex == this.CharIndex && tp.TextBlock == this.TextBlock;
                }
                // Non-TextPosition objects fall back to the base equality.
                return base.Equals (obj);
            }
        }

        /// <summary>
        /// One wrapped row of a block: its text, measured width, left offset, and whether a line
        /// break follows.
        /// </summary>
        public struct Line
        {
            private string text;
            private int textWidth;
            private int offset;
            private int newLineLengthAfter;
            private bool endsWithNewLine;

            /// <summary>
            /// Gets <see cref="String"/> value of current line.
            /// </summary>
            public string Text
            {
                get
                {
                    return text; 
                }
            }
            
            /// <summary>
            /// Gets width of current line.
            /// </summary>
            public int TextWidth
            {
                get
                {
                    return textWidth; 
                }
            }
            
            /// <summary>
            /// Gets graphical offset of first character of current line.
            /// </summary>
            public int Offset
            {
                get
                {
                    return offset; 
                }
            }

            /// <summary>
            /// Gets the length of the text of current line.
            /// </summary>
            public int Length => text.Length;

            /// <summary>
            /// A line without text.
            /// </summary>
            public static readonly Line Empty = new Line(string.Empty, 0);
            
            /// <summary>
            /// Gets or sets a new line length after current Line. Zero indicates that newline separation character is not found.
            /// </summary>
            public int NewLineLengthAfter
            {
                get
                {
                    return newLineLengthAfter; 
                }

                set
                {
                    newLineLengthAfter = value; 
                }
            }
            
            /// <summary>
            /// Gets or sets a value indicating whether line ends with newline separator character.
            /// </summary>
            public bool EndsWithNewLine
            {
                get
                {
                    return endsWithNewLine;                 
                }
                
                set
                {
                    endsWithNewLine = value;
                }
            }
            
            /// <summary>
            /// Initializes a new instance of the Line class with <paramref name="text"/> and <paramref name="textWidth"/>.
            /// </summary>
            /// <param name="text">Text parameter.</param>
            /// <param name="textWidth">TextWidth parameter.</param>
            public Line(string text, int textWidth)
            {
                this.text = text;
                this.textWidth = textWidth;
                
                offset = 0;
                newLineLengthAfter = 0;
                endsWithNewLine = false;
            }
            
            /// <summary>
            /// Initializes a new instance of the Line class with <paramref name="text"/>, <paramref name="textWidth"/> and <paramref name="offset"/>.
            /// </summary>
            /// <param name="text">Text parameter.</param>
            /// <param name="textWidth">TextWidth parameter.</param>
            /// <param name="offset">Offset parameter.</param>
            public Line(string text, int textWidth, int offset) : this(text, textWidth)
            {
                this.offset = offset;
            }

            /// <summary>
            /// Initializes a new instance of the Line class with the <paramref name="length"/> characters of <paramref name="text"/> from <paramref name="startIndex"/>.
            /// </summary>
            public Line(string text, int startIndex, int length, float textWidth, int offset = 0) : this(text.Substring(startIndex, length), (int)textWidth, offset)
            {
            }
        }
        
        /// <summary>
        /// Bubble draws selectable blocks with a rounded background, insets and a close button;
        /// Underline draws them without those.
        /// </summary>
        public enum TextBlockStyle
        {
            Bubble,
            Underline
        }
        
        /// <summary>
        /// The change kind reported by TextChanged.
        /// </summary>
        public enum TextChangeType
        {
            DragDrop,
            KeyPress,
            Other,
            /// <summary>The whole text was replaced (Text set).</summary>
            Reset
        }

        /// <summary>
        /// Base of all content pieces; besides the text it carries the layout state the box
        /// computes.
        /// </summary>
        public abstract class TextBlock
        {
            /// <summary>
            /// Never null by default; PlainTextBlock's constructor assigns its argument directly.
            /// </summary>
            string text = string.Empty;

            /// <summary>
            /// Layout position in content coordinates, before scrolling.
            /// </summary>
            Rectangle bounds;
            /// <summary>
            /// Where the first row starts within a multi-row block's full-width Bounds.
            /// </summary>
            int multilineFirstLineOffset;
            List<Line> multilineLines;
            /// <summary>
            /// Space reserved after the text, such as a bubble's close button.
            /// </summary>
            int offsetBehind;
            /// <summary>
            /// Text at the last layout; layoutMultiline reuses lines while it equals Text.
            /// </summary>
            string lastLayoutedText;
            bool needsLayout;

            /// <summary>
            /// Gets or sets text of the <see cref="TextBlock"/>.
            /// </summary>
            public string Text
            {
                get
                {
                    return text;
                }
                set
                {
                    text = value;
                }
            }
            
            /// <summary>
            /// Gets or sets the measurements of the displayed text that the layouters keep between passes.
            /// </summary>
            internal TextBlockCachedExtents CachedObject { get; set; }

            /// <summary>
            /// Gets a value indicating whether the text ends with a line break.
            /// </summary>
            public bool TextEndsWithNewLine => text.EndsWith(Environment.NewLine, StringComparison.Ordinal);

            /// <summary>
            /// Gets or sets a value indicating whether TextBlock needs layout.
            /// </summary>
            internal bool NeedsLayout
            {
                get
                {
                    return needsLayout;
                }
                
                set
                {
                    needsLayout = value;
                }
            }
            
            /// <summary>
            /// Gets or sets last layouted text.
            /// </summary>
            internal string LastLayoutedText
            {
                get
                {
                    return lastLayoutedText;
                }
                
                set
                {
                    lastLayoutedText = value;
                }
            }
            
            /// <summary>
            /// Gets or sets a <see cref="Rectangle"/> for current <see cref="TextBlock"/>.
            /// </summary>
            public Rectangle Bounds
            {
                get
                {
                    return bounds;
                }

                set
                {
                    bounds = value;
                }
            }
            
            /// <summary>
            /// Gets or sets first line offset for current <see cref="TextBlock"/>.
            /// </summary>
            public int MultilineFirstLineOffset
            {
                get
                {
                    return multilineFirstLineOffset;
                }
                
                set
                {
                    multilineFirstLineOffset = value;
                }
            }
            
            /// <summary>
            /// Gets or sets horizontal space behind last line of <see cref="TextBlock"/>.
            /// </summary>
            public int OffsetBehind
            {
                get
                {
                    return offsetBehind;
                }
                set
                {
                    offsetBehind = value;
                }
            }
            
            /// <summary>
            /// Gets or sets a collection of <see cref="Line"/>s, if current <see cref="TextBlock"/> spans more than one line.
            /// </summary>
            public List<Line> MultilineLines
            {
                get
                {
                    // When no lines were assigned, a new empty list is returned each time, so
                    // changes to it are not kept.
                    return multilineLines ?? new List<Line>();
                }
                
                set
                {
                    multilineLines = value;
                }
            }

            /// <summary>
            /// Gets a horizontal offset of drawn text blocks.
            /// </summary>
            public virtual int TextOffset
            {
                get
                {
                    return 0;
                }
            }
            
            /// <summary>
            /// Occurs when a mouse button was released over the TextBlock.
            /// </summary>
            /// <param name="sender">Event sender.</param>
            /// <param name="e">Event data.</param>
            /// <remarks>Should be overriden in descendant classes.</remarks>
            public virtual void OnMouseUp(object sender, TextBlockMouseEventArgs e)
            {}
            
            /// <summary>
            /// Occurs when a mouse button was pressed over the TextBlock.
            /// </summary>
            /// <param name="sender">Event sender.</param>
            /// <param name="e">Event data.</param>
            /// <remarks>Should be overriden in descendant classes.</remarks>
            public virtual void OnMouseDown(object sender, TextBlockMouseEventArgs e)
            {}
            
            /// <summary>
            /// Occurs when a mouse double clicked over the TextBlock.
            /// </summary>
            /// <param name="sender">Event sender.</param>
            /// <param name="e">Event data.</param>
            /// <remarks>Should be overriden in descendant classes.</remarks>
            public virtual void OnMouseDoubleClick(object sender, TextBlockMouseEventArgs e)
            {}
            
            /// <summary>
            /// Draws the text block.
            /// </summary>
            /// <param name="g">Graphics.</param>
            /// <param name="blockClientRect">Area to draw.</param>
            /// <remarks>Should be overriden in descendant classes.</remarks>
            public virtual void Draw(Graphics g, Rectangle blockClientRect)
            {}
            
            /// <summary>
            /// Gets an object to be dragged when dragging the <see cref="TextBlock"/>.
            /// </summary>
            /// <returns>An object to be dragged.</returns>
            /// <remarks>Should be overriden in descendant classes.</remarks>
            public virtual object GetDataObject()
            {
                return null;
            }

            /// <summary>
            /// Whether <paramref name="block"/> stands for the same text as this block, so one may
            /// stay in place of the other; by default the texts are compared.
            /// </summary>
            public virtual bool TextEquals(TextBlock block)
            {
                // Equal texts by default; ReplaceTextBlocks uses it to skip replacing identical
                // content.
                return block != null && block.Text == Text;
            }
            
            /// <summary>
            /// Returns a copy of this <see cref="TextBlock"/>.
            /// </summary>
            public TextBlock Copy()
            {
                // MemberwiseClone: a shallow copy, so the MultilineLines list and CachedObject are
                // shared with the original.
                return (TextBlock) base.MemberwiseClone();
            }
        }

        /// <summary>
        /// <see cref="TextBlock"/> containing plain text.
        /// </summary>
        public class PlainTextBlock : TextBlock
        {
            /// <summary>
            /// Initializes a new instance of the PlainTextBlock class.
            /// </summary>
            /// <param name="text">Text of the <see cref="TextBlock"/> being constructed.</param>
            public PlainTextBlock(string text)
            {
                // The argument is stored as given.
                Text = text;
            }
            
            public PlainTextBlock()
            {
                // An empty block, used as the placeholder when the list would otherwise drain.
                Text = "";
            }
        }

        /// <summary>
        /// <see cref="TextBlock"/> containing styled text.
        /// </summary>
        public class StyledTextBlock : TextBlock
        {
            private bool underlined;
            /// <summary>
            /// The cursor a block asks for when hovered; Hand by default.
            /// </summary>
            private Cursor cursor = Cursors.Hand;
            /// <summary>
            /// Empty means getBlockForeColor falls back to the box's colours.
            /// </summary>
            private Color color = Color.Empty;
            
            /// <summary>
            /// Gets or sets whether text is stylized as hyperlink.
            /// </summary>
            public bool Underlined
            {
                get
                {
                    return underlined;
                }
                
                set
                {
                    underlined = value;
                }
            }
            
            /// <summary>
            /// Gets or sets cursor that is displayed when mouse is over the block.
            /// </summary>
            public Cursor Cursor
            {
                get
                {
                    return cursor;
                }

                set
                {
                    cursor = value;
                }
            }
            
            /// <summary>
            /// Gets or sets color of text in the block.
            /// </summary>
            public Color Color
            {
                get
                {
                    return color;
                }
                
                set
                {
                    color = value;
                }
            }
        }
        
        /// <summary>
        /// A base class that serves as a discriminator for textblocks that can be selected (eg. e-mails, links, phones).
        /// </summary>
        public abstract class SelectableTextBlock : TextBlock
        {}

        /// <summary>
        /// One end of a selection piece: an absolute character index and the right-to-left range it
        /// belongs to, if any.
        /// </summary>
        public class TextRangeBoundary
        {
            private TextRange? textRange;
            private int charIndex;
            
            public TextRange? TextRange
            {
                get
                {
                    return textRange;
                }
            }

            public int CharIndex
            {
                get
                {
                    return charIndex;
                }
            }
            
            /// <summary>
            /// Initializes a new instance of the <see cref="TextRangeBoundary"/> class.
            /// </summary>
            /// <param name="textRange">Text range which is starts or ends with character at <paramref name="charIndex"/> position.</param>
            /// <param name="charIndex">Index of a first or last character of given text range.</param>
            public TextRangeBoundary(TextRange? textRange, int charIndex)
            {
                this.textRange = textRange;
                this.charIndex = charIndex;
            }
        }

        /// <summary>
        /// This class is used specifically to describe right-to-left ranges selection - numbers and right-to-left texts need to be separated.
        /// </summary>
        public class TextRangeWithBoundaries
        {
            /// <summary>
            /// A selection piece from selectionChanged, drawn by the selection methods.
            /// </summary>
            private TextRangeBoundary start;
            private TextRangeBoundary end;
            
            public TextRangeBoundary StartBoundary
            {
                get
                {
                    return start;
                }
            }
            
            public TextRangeBoundary EndBoundary
            {
                get
                {
                    return end;
                }
            }
            
            public TextRangeWithBoundaries(TextRangeBoundary start, TextRangeBoundary end)
            {
                this.start = start;
                this.end = end;
            }
        }
        #endregion
}
